using System;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using SelreFen.Conversion;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    /// <summary>
    /// Edits the timing and stability tolerance that SetpointInfoForm applies to every setpoint.
    /// The values are read back after OK; the tolerance is a Celsius difference shown in the
    /// system unit.
    /// </summary>
    public class SetpointInfoApplyForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liStabilityTol;
        private ucListItem liStabilityTime;
        private ucListItem liResidenceTime;
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;

        public uint ResidenceSeconds { get; private set; }
        public int StabilityTime { get; private set; }
        public double StabilityTolerance { get; private set; }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public SetpointInfoApplyForm(uint residenceSeconds, int stabilityTime, double stabilityTolerance)
        {
            InitializeComponent();
            ResidenceSeconds = residenceSeconds;
            StabilityTime = stabilityTime;
            StabilityTolerance = stabilityTolerance;
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;

            SuspendLayout();
            liStabilityTol.TailAdditionalText = "Ω";
            liStabilityTime.TailAdditionalText = "min";
            liResidenceTime.TailAdditionalText = "min";
            liStabilityTol.TailText = TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(StabilityTolerance, sysUnit), 5, false);
            liStabilityTime.TailText = TextConverter.Format((float)StabilityTime, 1, false);
            liResidenceTime.TailText = TextConverter.Format(ResidenceSeconds / 60d, 1, false);
            ResumeLayout(false);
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
            this.liResidenceTime = NewItem("Initial Waiting Time", "LANTAFEN_Apps_SensorTest_InitialWaitingTime", 75, liResidenceTime_Tapped);
            this.liStabilityTol = NewItem("Stability Tolerance", "LANTAFEN_Controller_StabilityTolerance", 155, liStabilityTol_Tapped);
            this.liStabilityTime = NewItem("Stability Time", "LANTAFEN_Controller_StabilityTime", 235, liStabilityTime_Tapped);
            this.SuspendLayout();
            this.titleBar.Image = null;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liStabilityTime);
            this.Controls.Add(this.liStabilityTol);
            this.Controls.Add(this.liResidenceTime);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointInfoApplyForm";
            this.ResumeLayout(false);
        }

        private static ucListItem NewItem(string head, string keyword, int top, EventHandler tapped)
        {
            ucListItem item = new ucListItem();
            item.HeadText = head;
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new System.Drawing.Point(5, top);
            item.Size = new System.Drawing.Size(1150, 80);
            item.Tapped += tapped;
            return item;
        }

        /// <summary>
        /// Asks for a number between low and high; returns false when the box is cancelled.
        /// </summary>
        private bool AskValue(ucListItem item, int decimals, double low, double high, double value, string unit, out double result)
        {
            using (NumericBox nBox = new NumericBox())
            {
                nBox.Title = item.HeadText;
                nBox.Decimals = decimals;
                nBox.LowLimit = low;
                nBox.HighLimit = high;
                nBox.Value = value;
                if (decimals == 0) nBox.Style = TextStyle.Numeric;
                nBox.Message = string.Format("({0}~{1}){2}", low, high, unit);
                result = value;
                if (nBox.ShowDialog() != DialogResult.OK) return false;
                result = nBox.Value;
                item.TailText = nBox.ValueText;
                return true;
            }
        }

        private void liStabilityTol_Tapped(object sender, EventArgs e)
        {
            double v;
            if (AskValue(liStabilityTol, 5, 1e-5, 1, TemperatureUnit.ConvertDiffFromCelsius(StabilityTolerance, sysUnit), "Ω", out v))
                StabilityTolerance = TemperatureUnit.ConvertDiffToCelsius(v, sysUnit);
        }

        private void liStabilityTime_Tapped(object sender, EventArgs e)
        {
            double v;
            if (AskValue(liStabilityTime, 0, 1, 120, StabilityTime, "min", out v))
                StabilityTime = Convert.ToInt32(v);
        }

        private void liResidenceTime_Tapped(object sender, EventArgs e)
        {
            double v;
            if (AskValue(liResidenceTime, 0, 0, 120, ResidenceSeconds / 60d, "min", out v))
                ResidenceSeconds = Convert.ToUInt32(v * 60);
        }
    }
}
