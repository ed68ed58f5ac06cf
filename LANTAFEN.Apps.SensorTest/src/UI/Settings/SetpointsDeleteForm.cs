/*
 * Lets the user pick setpoints to delete from a grid of index buttons. The constructor copies the
 * given setpoints into Points and calls ShowPoints, which builds one button per setpoint in list
 * order. Each button shows its value converted from Celsius to the system unit. The select-all
 * button checks or unchecks every button. The bottom toolbar button removes the checked setpoints
 * from Points, using each button's position as the list index, and callers read Points once the
 * form's result is OK.
 */
namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using SelreFen.Conversion;
    using LANTAFEN.Core.Settings;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using LANTAFEN.Apps.SensorTest.ConfigNew;
    using SelreFen.Application.Core;

    public class SetpointsDeleteForm : ucForm
    {
        #region Private Fields

        /// <summary>
        /// Both constructors overwrite these defaults; the shorter one passes a minimum of 2.
        /// </summary>
        private readonly int minPointNumber = 2;
        private readonly int maxPointNumber = 20;

        private bool isAllSelected = false;

        private List<SetpointInfo> _Points = new List<SetpointInfo>();
        private string _RangeText = String.Empty;
        private int _Decimals;

        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;

        private List<ucIndexButton> indexButtons = new List<ucIndexButton>();

        #endregion Private Fields

        #region Public Properties

        public List<SetpointInfo> Points
        {
            get { return _Points; }
            set { _Points = value; }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Requires at least 2 setpoints to remain after deletion.
        /// </summary>
        public SetpointsDeleteForm(string rangeText, int decimals, int maxPointNumber, List<SetpointInfo> points)
            : this(rangeText, decimals, 2, maxPointNumber, points) { }

        public SetpointsDeleteForm(string rangeText, int decimals, int minCount, int maxCount, List<SetpointInfo> points)
        {
            InitializeComponent();
            sysUnit = SystemSettings.SystemTemperatureUnit;
            this._Decimals = decimals;
            this._RangeText = rangeText;
            this.minPointNumber = minCount;
            this.maxPointNumber = maxCount;

            SuspendLayout();
            // Copies into the form's own list, so the removals in BottomButton_Click leave the
            // caller's list object unchanged.
            Points.Clear();
            Points.AddRange(points.ToArray());
            ShowPoints(Points.ConvertAll(x => sysUnit.ConvertFromCelsius(x.Setpoint)), _Decimals);

            btnSelectAll.Image = isAllSelected ? ImagesManager.File_SelectAll : ImagesManager.File_UnSelectAll;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            // With no DialogResult on the button, tapping it sets no result; BottomButton_Click
            // sets OK only when the check passes.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            ResumeLayout(false);
        }

        #endregion Public Constructors

        #region Private Methods

        private void BottomButton_Click(object sender, EventArgs e)
        {
            List<ucIndexButton> selectedButtons = indexButtons.FindAll(indexButton => indexButton.Checked);
            // Example: 5 setpoints with 4 checked and a minimum of 2 leaves 1, so the error is
            // shown and nothing is removed.
            if (indexButtons.Count - selectedButtons.Count < minPointNumber)
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Step_Setpoints_Delete_Failed_Msg"), StringsManager.GetString("LANTAFEN_Step_Setpoints_Delete_Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Walks backwards so each RemoveAt leaves the lower, still unchecked indexes pointing
            // at the same setpoints. Button i matches Points[i] because ShowPoints built the
            // buttons in list order.
            for (int i = indexButtons.Count - 1; i >= 0; i--)
            {
                if (indexButtons[i].Checked)
                    Points.RemoveAt(i);
            }
            DialogResult = DialogResult.OK;
        }

        private void ShowPoints(List<double> points, int decimals)
        {
            int buttonHeight = 120;//适应6寸
            int buttonWidth = 260;//适应6寸
            // While below the maximum, one extra slot is counted; it only affects the column count
            // and centering, and no button is created for it.
            int pointCount = points.Count < maxPointNumber ? points.Count + 1 : points.Count;
            int maxRowsPerCol = 5; //最多显示行数
            // Ceiling of pointCount / 5, used as the number of columns: 7 setpoints with a maximum
            // of 20 give 8 slots and 2 columns.
            int pageCount = (pointCount % maxRowsPerCol > 0) ? (pointCount / maxRowsPerCol) + 1 : (pointCount / maxRowsPerCol); //按页显示,页数
            pnlPoints.Controls.Clear();
            int i = 0;
            int rowCount = 0;
            int columnCount = 0;
            const int spaceX = 25;
            const int spaceY = 21;
            // For 2 columns: (1165 - 520 - 25) / 2 = 310. A single column is centered on 1280
            // instead, giving 510.
            int initX = (1165 - pageCount * buttonWidth - (pageCount - 1) * spaceX) / 2;//添加滚动条偏移
            if (pageCount == 1) initX = (1280 - buttonWidth) / 2;

            foreach (double point in points)
            {
                ucIndexButton pointButton = null;
                // Reuses buttons already in indexButtons and creates the rest, so indexButtons[i]
                // belongs to point i.
                if (i >= indexButtons.Count)
                {
                    pointButton = new ucIndexButton();
                    pointButton.Name = String.Format("btnPoint{0}", i);
                    pointButton.Border = true;
                    pointButton.AutoAdjustmentFont = true;
                    indexButtons.Add(pointButton);
                }
                else
                {
                    pointButton = indexButtons[i];
                }
                pointButton.Tag = i;
                // Each column step is 285 pixels across and each row step 141 down, starting 22
                // from the panel top.
                pointButton.Location = new System.Drawing.Point((spaceX + buttonWidth) * columnCount + initX, 22 + (spaceY + buttonHeight) * rowCount); //坐标
                pointButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);//尺寸
                pointButton.IndexText = String.Format("({0})", i + 1);
                pointButton.Text = TextConverter.Format(point, decimals);
                pointButton.ButtonStyle = IndexButtonStyle.Delete;
                // Setting Parent adds the button to the panel that was emptied above.
                pointButton.Parent = pnlPoints;

                i += 1;
                // Fills columns top to bottom: i = 6 gives row 1 of column 1.
                rowCount = i % maxRowsPerCol;
                columnCount = i / maxRowsPerCol;
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Every button takes the new state, whatever its current check state.
            isAllSelected = !isAllSelected;
            btnSelectAll.Image = isAllSelected ? ImagesManager.File_SelectAll : ImagesManager.File_UnSelectAll;

            for (int i = 0; i < indexButtons.Count; i++)
            {
                indexButtons[i].Checked = isAllSelected;
            }
        }

        #endregion Private Methods

        #region AutoGeneratedCode

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 1280x800 borderless form with the title bar on top, the points panel below it
        /// and, on the right, the toolbar holding the select-all button; the bottom button's
        /// handler is attached in the constructor instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnSelectAll = new LANTAFEN.Windows.Forms.ucToolButton();
            this.pnlPoints = new LANTAFEN.Windows.Forms.ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "LANTAFEN_Setpoint_Delete";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Delete Setpoints";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnSelectAll);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.IsDownBorder = true;
            this.btnSelectAll.Location = new System.Drawing.Point(10, 120);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(100, 100);
            this.btnSelectAll.TabIndex = 3;
            this.btnSelectAll.TextHeight = 80;
            this.btnSelectAll.TransParent = true;
            this.btnSelectAll.Tapped += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // pnlPoints
            // 
            this.pnlPoints.AutoScroll = true;
            this.pnlPoints.Location = new System.Drawing.Point(0, 72);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new System.Drawing.Size(1160, 728);
            this.pnlPoints.TransParent = true;
            // 
            // SetpointsDeleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.pnlPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointsDeleteForm";
            this.Text = "SetpointsDeleteForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnSelectAll;
        private ucPanel pnlPoints;

        #endregion AutoGeneratedCode
    }
}
