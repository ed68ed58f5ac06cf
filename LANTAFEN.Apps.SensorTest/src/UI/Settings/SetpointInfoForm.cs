/*
 * Edits the parameters of one temperature setpoint picked from a list: fixed-point temperature,
 * stability tolerance, stability time and initial waiting time. The constructor copies the
 * caller's setpoints into a new list, shows them in a paged list box on the left and fills the
 * detail rows for the current setpoint. Tapping a row opens a numeric dialog, converts the entry
 * from the system temperature unit back to Celsius and writes it straight into the current
 * SetpointInfo. Clicking another list entry changes which setpoint the rows show. The apply button
 * copies the current timing and tolerance values to every setpoint in the list, which callers read
 * through SetpointsInfoList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using SelreFen.Conversion;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Application.Core;


namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public class SetpointInfoForm : ucForm
    {
        #region private
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liPointValue;
        private ucListItem liStabilityTol;
        private ucListItem liStabilityTime;
        private ucListItem liResidenceTime;
        private ucToolButton btnApply;
        /// <summary>
        /// The setpoint whose values the detail rows show and edit. List entries are compared to it
        /// by reference to decide the highlight and the tail arrow.
        /// </summary>
        private SetpointInfo currentSetpoint;
        private ucListBox lbxPoints = new ucListBox();
        /// <summary>
        /// Static, so a single brush built from the theme's focused text colour is shared by every
        /// instance and used for the current entry's text.
        /// </summary>
        private static SolidBrush selectedBrush = new SolidBrush(LANTAFEN.Resources.ThemesManager.Theme.TabControlFocusedForeClr);
        #endregion
        /// <summary>
        /// The constructor replaces this with the system temperature unit. Every value shown is
        /// converted from Celsius into this unit, and every entry is converted back.
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Celsius bounds of the setpoint range, used only as dialog limits when the point type is
        /// Unknow.
        /// </summary>
        private readonly double _rangeLow;
        private readonly double _rangeHigh;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnApply = new LANTAFEN.Windows.Forms.ucToolButton();
            this.liPointValue = new LANTAFEN.Windows.Forms.ucListItem();
            this.liStabilityTol = new LANTAFEN.Windows.Forms.ucListItem();
            this.liStabilityTime = new LANTAFEN.Windows.Forms.ucListItem();
            this.liResidenceTime = new LANTAFEN.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.LocalizableTitleKeyword = "LANTAFEN_SetpointInfo";
            this.titleBar.Image = null;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Setpoint Information";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnApply);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnApply
            // 
            this.btnApply.IsDownBorder = true;
            this.btnApply.Location = new System.Drawing.Point(10, 120);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(100, 100);
            this.btnApply.TabIndex = 2;
            this.btnApply.TransParent = true;
            this.btnApply.Tapped += new System.EventHandler(this.btnApply_Tapped);
            // 
            // liPointValue
            // 
            this.liPointValue.HeadText = "Fixed Point Temperature";
            this.liPointValue.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_FixedPointTemperature";
            this.liPointValue.Location = new System.Drawing.Point(345, 75);
            this.liPointValue.Name = "liPointValue";
            this.liPointValue.Size = new System.Drawing.Size(810, 80);
            this.liPointValue.TabIndex = 2;
            this.liPointValue.Text = "ucListItem1";
            this.liPointValue.Tapped += new System.EventHandler(this.liPointValue_Tapped);
            // 
            // liStabilityTol
            // 
            this.liStabilityTol.HeadText = "Stability Tolerance";
            this.liStabilityTol.LocalizableHeadTextKeyword = "LANTAFEN_Controller_StabilityTolerance";
            this.liStabilityTol.Location = new System.Drawing.Point(344, 235);
            this.liStabilityTol.Name = "liStabilityTol";
            this.liStabilityTol.Size = new System.Drawing.Size(810, 80);
            this.liStabilityTol.TabIndex = 2;
            this.liStabilityTol.Text = "ucListItem1";
            this.liStabilityTol.Tapped += new System.EventHandler(this.liStabilityTol_Tapped);
            // 
            // liStabilityTime
            // 
            this.liStabilityTime.HeadText = "Stability Time";
            this.liStabilityTime.LocalizableHeadTextKeyword = "LANTAFEN_Controller_StabilityTime";
            this.liStabilityTime.Location = new System.Drawing.Point(345, 315);
            this.liStabilityTime.Name = "liStabilityTime";
            this.liStabilityTime.Size = new System.Drawing.Size(810, 80);
            this.liStabilityTime.TabIndex = 2;
            this.liStabilityTime.Text = "ucListItem1";
            this.liStabilityTime.Tapped += new System.EventHandler(this.liStabilityTime_Tapped);
            // 
            // liResidenceTime
            // 
            this.liResidenceTime.HeadText = "Initial Waiting Time";
            this.liResidenceTime.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_InitialWaitingTime";
            this.liResidenceTime.Location = new System.Drawing.Point(345, 155);
            this.liResidenceTime.Name = "liResidenceTime";
            this.liResidenceTime.Size = new System.Drawing.Size(810, 80);
            this.liResidenceTime.TabIndex = 13;
            this.liResidenceTime.Text = "ucListItem1";
            this.liResidenceTime.Tapped += new System.EventHandler(this.liResidenceTime_Tapped);
            // 
            // SetpointInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liStabilityTime);
            this.Controls.Add(this.liStabilityTol);
            this.Controls.Add(this.liPointValue);
            this.Controls.Add(this.liResidenceTime);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointInfoForm";
            this.Text = "SetpointInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public SetpointInfoForm(SetpointsList spList, SetpointInfo setpoint, double rangeLow, double rangeHigh)
        {
            InitializeComponent();

            spsInfoList = new List<SetpointInfo>();
            // The new list holds the same SetpointInfo objects as spList, because SetpointInfo is
            // a class, so edits made here also change the caller's objects. Only list membership
            // is separate. Array.Copy takes spList.Count elements from SetpointsInfo.
            SetpointInfo[] spList1 = new SetpointInfo[spList.Count];
            Array.Copy(spList.SetpointsInfo.ToArray(), spList1, spList.Count);
            spsInfoList=spList1.ToList();

            // A setpoint not already present, matched by Index, is appended so it can appear and
            // be selected in the list.
            if (spsInfoList.FindIndex(x => x.Index == setpoint.Index) < 0)
            {
                spsInfoList.Add(setpoint);
            }
            

            currentSetpoint = setpoint;
            _rangeHigh = rangeHigh;
            _rangeLow = rangeLow;
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            this.SuspendLayout();
            this.btnApply.Image = LANTAFEN.Resources.ImagesManager.File_SelectAll;

            liPointValue.TailAdditionalText = sysUnit.Name;
            liStabilityTol.TailAdditionalText = "Ω";
            liStabilityTime.TailAdditionalText = "min";
            liResidenceTime.TailAdditionalText = "min";


            lbxPoints.Size = new Size(335, 720);
            lbxPoints.Location = new Point(0, 75);
            lbxPoints.ItemHeight = 70;
            // The list box is paged: it gets the item count here and asks lbxPoints_GetPageData
            // for items on demand.
            this.lbxPoints.TotalItemCount = spsInfoList.Count;
            lbxPoints.ItemStyle = ListItemStyle.LargeText;
            this.lbxPoints.GetData += lbxPoints_GetPageData;
            this.lbxPoints.DrawItem += lbxPoints_DrawItem;
            this.lbxPoints.OnItemClicked += lbxPoints_OnItemClicked;
            this.lbxPoints.GetTailImage += lbxPoints_GetTailImage;
            this.lbxPoints.Parent = this;
            lbxPoints.BackColor = LANTAFEN.Resources.ThemesManager.Theme.TabControlBackClr;
            lbxPoints.ForeColor = LANTAFEN.Resources.ThemesManager.Theme.TabControlForeClr;

            // Fills the detail rows before layout resumes, so the form opens showing the setpoint
            // that was passed in.
            this.OnPointChanned(currentSetpoint);

            this.ResumeLayout(false);

        }

        
        public List<SetpointInfo> SetpointsInfoList
        {
            get { return spsInfoList; }
        }





        private List<SetpointInfo> spsInfoList = new List<SetpointInfo>();
        #region ListBox 

        private List<object> lbxPoints_GetPageData(int index, int count)
        {
            int totalCount = spsInfoList.Count;
            // Clamps the last page to the items that remain. With 7 setpoints, index 5 and count 5
            // give takeCount 2.
            int takeCount = index + count > totalCount ? totalCount - index : count;
            List<SetpointInfo> list = spsInfoList.GetRange(index, takeCount);
            List<object> listObject = list.ConvertAll(x => x as object);
            return listObject;
        }
        private void lbxPoints_DrawItem(Graphics g, LBItem lbItem)
        {
            SetpointInfo setpoint = lbItem.BindingContext as SetpointInfo;
            Brush focusedBackBrush;
            // Both the highlight and the focused text colour depend on reference equality with
            // currentSetpoint.
            if (setpoint == currentSetpoint)
            {
                focusedBackBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr);
                g.FillRectangle(focusedBackBrush, lbItem.Rect);
                focusedBackBrush.Dispose();
            }
            // The text rectangle stops 10 pixels short of the item's right edge. The separator
            // line is drawn 2 pixels above the bottom edge.
            Rectangle cRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            Font cRectFont = lbItem.TextFont;
            Font secondFont = lbItem.SecondTextFont;
            Brush txtBrush = lbItem.TextBrush;
            if (setpoint == currentSetpoint)
                txtBrush = selectedBrush;
            // Each entry reads as the point type description followed by the setpoint in the
            // system unit, with 4 decimals and the unit name.
            g.DrawString(string.Format("{0}({1} {2})", setpoint.PointType.GetEnumDescription(), 
                TextConverter.Format(sysUnit.ConvertFromCelsius(setpoint.Setpoint), 4, false), 
                sysUnit.Name),
                cRectFont, txtBrush,
                new RectangleF(cRect.Left + 4, cRect.Top, cRect.Width, cRect.Height),
                ucGenericPageList<SetpointInfo, SetpointInfo>.MiddleLeftFormat);
            Pen pen = new Pen(LANTAFEN.Resources.ThemesManager.Theme.TabControlSeparateLineClr);
            g.DrawLine(pen, cRect.X + 1, cRect.Bottom - 2, cRect.X + cRect.Width - 1, cRect.Bottom - 2);
            pen.Dispose();
        }

        private Image lbxPoints_GetTailImage(LBItem lbItem)
        {
            SetpointInfo setpoint = lbItem.BindingContext as SetpointInfo;
            return setpoint == currentSetpoint ? ImagesManager.TabControlArrow : null;
        }

        private void lbxPoints_OnItemClicked(LBItem lbItem)
        {
            SetpointInfo setpoint = lbItem.BindingContext as SetpointInfo;

            // Detail rows are reloaded only for a different setpoint. The list is repainted either
            // way, so the highlight and arrow move to the clicked entry.
            if (currentSetpoint != setpoint)
            {
                currentSetpoint = setpoint;
                OnPointChanned(setpoint);
            }
            lbxPoints.Update();
        }
        #endregion



        private void OnPointChanned(SetpointInfo sp)
        {
            currentSetpoint = sp;
            // The setpoint is an absolute temperature and goes through ConvertFromCelsius. The
            // tolerance is a difference and goes through ConvertDiffFromCelsius. Residence is
            // stored in seconds and shown in minutes: 90 seconds reads as 1.5.
            liPointValue.TailText = TextConverter.Format(sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint), 4, false);
            liStabilityTol.TailText = TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(currentSetpoint.StabilityTolerance, sysUnit), 5, false);
            liStabilityTime.TailText = TextConverter.Format((float)currentSetpoint.StabilityTime, 1, false);
            liResidenceTime.TailText = TextConverter.Format(currentSetpoint.ResidenceSeconds / 60d, 1, false);
        }

        private double DisplayToCelsius(double value)
        {
            // Turns an absolute display-unit temperature into Celsius. It removes the unit's value
            // at 0 °C, then converts the remaining difference. In Fahrenheit, 212 minus 32 leaves
            // 180, which converts to 100 °C.
            return TemperatureUnit.ConvertDiffToCelsius(value - sysUnit.ConvertFromCelsius(0), sysUnit);
        }

        private void liPointValue_Tapped(object sender, EventArgs e)
        {
            NumericBox nBox;
            // A recognised fixed-point type limits entry to its default point ±0.5 °C, converted
            // to the system unit. An Unknow type is limited to the range given to the constructor
            // instead.
            if (currentSetpoint.PointType != TestPointType.Unknow)
            {
                using (nBox = new LANTAFEN.UI.Components.NumericBox())
                {
                    nBox.Title = liPointValue.HeadText;
                    nBox.Value = Math.Round(sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint), 4);
                    nBox.Decimals = 4;
                    double dpoint = FixedPoints.GetPointDefaultPoint(currentSetpoint.PointType);
                    nBox.LowLimit = sysUnit.ConvertFromCelsius(dpoint - 0.5);
                    nBox.HighLimit = sysUnit.ConvertFromCelsius(dpoint + 0.5);
                    nBox.Message = string.Format("({0}~{1}){2}", nBox.LowLimit, nBox.HighLimit, sysUnit.Name);
                    if (nBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The row shows the dialog's text as entered, while the stored value is
                        // converted back to Celsius.
                        liPointValue.TailText = nBox.ValueText;
                        currentSetpoint.Setpoint = DisplayToCelsius(nBox.Value);
                    }
                }
                
            }
            else 
            {
                using (nBox = new LANTAFEN.UI.Components.NumericBox())
                {
                    nBox.Title = liPointValue.HeadText;
                    nBox.Value = Math.Round(sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint), 4);
                    nBox.Decimals = 4;
                    nBox.LowLimit = sysUnit.ConvertFromCelsius(_rangeLow);
                    nBox.HighLimit = sysUnit.ConvertFromCelsius(_rangeHigh);
                    nBox.Message = string.Format("({0}~{1}){2}", nBox.LowLimit, nBox.HighLimit, sysUnit.Name);
                    if (nBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        liPointValue.TailText = nBox.ValueText;
                        currentSetpoint.Setpoint = DisplayToCelsius(nBox.Value);
                    }
                }
            }
          
        }

        private void liStabilityTol_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nBox = new LANTAFEN.UI.Components.NumericBox())
            {
                nBox.Title = liStabilityTol.HeadText;

                nBox.Decimals = 5;
                // The limits 1e-5 to 1 apply in display units. The entry is stored as a Celsius
                // difference, with no zero offset.
                nBox.LowLimit = (double)1e-5;
                nBox.HighLimit = (double)1;
                
               
                nBox.Value = TemperatureUnit.ConvertDiffFromCelsius(currentSetpoint.StabilityTolerance, sysUnit);
                nBox.Message = string.Format("({0}~{1}){2}", nBox.LowLimit, nBox.HighLimit, "Ω");
                if (nBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentSetpoint.StabilityTolerance = TemperatureUnit.ConvertDiffToCelsius(nBox.Value, sysUnit);
                    liStabilityTol.TailText = nBox.ValueText;
                }
            }
        }

        private void liStabilityTime_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nBox = new LANTAFEN.UI.Components.NumericBox())
            {
                nBox.Title = liStabilityTime.HeadText;

                // Whole minutes from 1 to 120, stored as an integer without conversion.
                nBox.Decimals = 0;
                nBox.Value = (double)currentSetpoint.StabilityTime;
                nBox.LowLimit =1;
                nBox.HighLimit = 120;
                nBox.Style = TextStyle.Numeric;
                nBox.Message = string.Format("({0}~{1}){2}", nBox.LowLimit, nBox.HighLimit, "min");
                if (nBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentSetpoint.StabilityTime = Convert.ToInt32(nBox.Value);
                    liStabilityTime.TailText = nBox.ValueText;
                }
            }
        }

        private void liResidenceTime_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nBox = new LANTAFEN.UI.Components.NumericBox())
            {
                nBox.Title = liResidenceTime.HeadText;
                nBox.Style = TextStyle.Numeric;
                nBox.Decimals = 0;
                nBox.LowLimit = 0;
                nBox.HighLimit = 120;
                // The dialog works in minutes from 0 to 120, while the setpoint stores seconds, so
                // an entry of 5 is saved as 300.
                nBox.Value = (double)currentSetpoint.ResidenceSeconds/60;
                nBox.Message = string.Format("({0}~{1}){2}",  nBox.LowLimit, nBox.HighLimit, "min");
                if (nBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    currentSetpoint.ResidenceSeconds = Convert.ToUInt32(nBox.Value * 60);
                    liResidenceTime.TailText = nBox.ValueText;
                }
            }
        }

        private void btnApply_Tapped(object sender, EventArgs e)
        {
            // The apply dialog starts with the current setpoint's residence, stability time and
            // tolerance. On OK, its three results overwrite those fields on every setpoint in
            // SetpointsInfoList, including the current one.
            using (SetpointInfoApplyForm spForm = new LANTAFEN.Apps.SensorTest.UI.Settings.SetpointInfoApplyForm(currentSetpoint.ResidenceSeconds, currentSetpoint.StabilityTime, currentSetpoint.StabilityTolerance))
            {
                spForm.Title = titleBar.Title;
                if (spForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    foreach(SetpointInfo spInfo in SetpointsInfoList)
                    {
                        spInfo.ResidenceSeconds = spForm.ResidenceSeconds;
                        spInfo.StabilityTime = spForm.StabilityTime;
                        spInfo.StabilityTolerance = spForm.StabilityTolerance;
                        // Refreshes the detail rows from currentSetpoint, which by now holds the
                        // applied values.
                        OnPointChanned(currentSetpoint);
                    }
                }
            }
        }
    }
}
