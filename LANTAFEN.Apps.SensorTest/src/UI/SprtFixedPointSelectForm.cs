using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Picks the SPRT coefficient sets for the negative and the positive temperature range, from
    /// the sets SPRTCalItemInfo offers for the given range (Celsius). The picks are read back from
    /// SelectedNegativeInfo and SelectedPositiveInfo after OK.
    /// </summary>
    public class SprtFixedPointSelectForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListComboItem liNegative;
        private ucListComboItem liPositive;
        private readonly List<SPRTCalItemInfo> negItems;
        private readonly List<SPRTCalItemInfo> posItems;

        public SprtFixedPointSelectForm(double rangeLow, double rangeHigh, SPRTCoefficientType negType, SPRTCoefficientType posType)
        {
            InitializeComponent();
            negItems = SPRTCalItemInfo.GetItems(false, rangeLow, rangeHigh);
            posItems = SPRTCalItemInfo.GetItems(true, rangeLow, rangeHigh);

            SuspendLayout();
            liNegative.OptionsTexts = negItems.ConvertAll(x => string.Format("{0} {1}", x.ItemDescription, x.CalibrationRangeText)).ToArray();
            liPositive.OptionsTexts = posItems.ConvertAll(x => string.Format("{0} {1}", x.ItemDescription, x.CalibrationRangeText)).ToArray();
            liNegative.SelectedIndex = Math.Max(0, negItems.FindIndex(x => x.CoefficientType == negType));
            liPositive.SelectedIndex = Math.Max(0, posItems.FindIndex(x => x.CoefficientType == posType));
            ResumeLayout(false);
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// A set the range does not offer leaves the current pick unchanged.
        /// </summary>
        public SPRTCalItemInfo SelectedNegativeInfo
        {
            get { return negItems[liNegative.SelectedIndex]; }
            set { if (negItems.Contains(value)) liNegative.SelectedIndex = negItems.IndexOf(value); }
        }

        public SPRTCalItemInfo SelectedPositiveInfo
        {
            get { return posItems[liPositive.SelectedIndex]; }
            set { if (posItems.Contains(value)) liPositive.SelectedIndex = posItems.IndexOf(value); }
        }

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
            this.liNegative = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.liPositive = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.SuspendLayout();
            this.titleBar.Image = null;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            this.liNegative.Border = true;
            this.liNegative.HeadText = "Negative Range";
            this.liNegative.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_NegativeRange";
            this.liNegative.Location = new System.Drawing.Point(5, 75);
            this.liNegative.Name = "liNegative";
            this.liNegative.Size = new System.Drawing.Size(1150, 80);
            this.liPositive.Border = true;
            this.liPositive.HeadText = "Positive Range";
            this.liPositive.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_PositiveRange";
            this.liPositive.Location = new System.Drawing.Point(5, 155);
            this.liPositive.Name = "liPositive";
            this.liPositive.Size = new System.Drawing.Size(1150, 80);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liPositive);
            this.Controls.Add(this.liNegative);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SprtFixedPointSelectForm";
            this.ResumeLayout(false);
        }
    }
}
