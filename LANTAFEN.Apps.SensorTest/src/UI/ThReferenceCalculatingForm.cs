/*
 * Collects the settings for a thermistor coefficient calculator: either the beta method with a
 * reference setpoint index, or the polynomial method with an order from 3 to 6 and Steinhart-Hart
 * on or off. The constructor prefills these from an existing calculator's type and values. The
 * event handlers write each change back to the public properties, and the selected tab doubles as
 * the calculator type.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class ThReferenceCalculatingForm : ucForm
    {
        /// <summary>
        /// Index into the setpoint list used as the beta reference; it must be a valid index
        /// because the constructor reads that setpoint to build its label.
        /// </summary>
        public int RnIndex
        {
            get { return _RnIndex; }
            set { _RnIndex = value; }
        }
        /// <summary>
        /// Stored as the order itself (3 to 6), while the combo holds the order minus 3 as its
        /// index.
        /// </summary>
        public int PowerOfPolynomial
        {
            get { return _powerOfPolynomial; }
            set {  _powerOfPolynomial = value; }
        }
        public bool IsSteinhartHart
        {
            get{ return _isSteinhartHart; }
            set{ _isSteinhartHart = value;}
        }
        /// <summary>
        /// 0 means the beta tab and 1 the polynomial tab, matching the tab control's SelectedIndex.
        /// </summary>
        public int CalculatorSelectedType
        {
            get { return _calculatorSelectedType; }
            set { _calculatorSelectedType = value; }
        }

        ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;
        private int _RnIndex = 0;
        private int _powerOfPolynomial = 3;
        private bool _isSteinhartHart = false;
        private int _calculatorSelectedType = 0;
        LANTAFEN.Windows.Forms.ucTabControl tabControl;
        LANTAFEN.Windows.Forms.ucTabPage pgNTC;
        LANTAFEN.Windows.Forms.ucTabPage pgSteinhartHart;
        LANTAFEN.Windows.Forms.ucListItem liRnIndex;
        LANTAFEN.Windows.Forms.ucListOptionsItem liSHEnable;
        LANTAFEN.Windows.Forms.ucListComboItem liSHPower;
        private LANTAFEN.Apps.SensorTest.ConfigNew.SetpointsList _setpoints;
        private TemperatureUnit sysUnit = TemperatureUnit.C;

        public ThReferenceCalculatingForm(LANTAFEN.Apps.SensorTest.ConfigNew.SetpointsList setpoints, LANTAFEN.Apps.SensorTest.Data.ThermistorCoefficientCalculator calculator)
        {
            InitializeComponent();
            _setpoints = setpoints;
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            // A null calculator keeps the defaults: index 0, order 3, Steinhart-Hart off and the
            // beta tab.
            if (calculator == null) { }
            else if (calculator is LANTAFEN.Apps.SensorTest.Data.BetaThCoefficientCalculator)
            {
                _RnIndex = (calculator as LANTAFEN.Apps.SensorTest.Data.BetaThCoefficientCalculator).ZeroPointIndex;
                this.CalculatorSelectedType = 0;
            }
            else if (calculator is LANTAFEN.Apps.SensorTest.Data.NTCSH3CoefficientCalculator)
            {
                LANTAFEN.Apps.SensorTest.Data.NTCSH3CoefficientCalculator ntcsh3cc = (calculator as LANTAFEN.Apps.SensorTest.Data.NTCSH3CoefficientCalculator);
                _powerOfPolynomial = ntcsh3cc.PowerOfPolynomial;
                _isSteinhartHart = ntcsh3cc.IsSteinhartHart;
                this.CalculatorSelectedType = 1;
                // Runs after InitializeComponent has attached the tab handler, so the handler also
                // sets the type, to the same value 1.
                tabControl.SelectedIndex = 1;
            }
            this.SuspendLayout();
            // The setpoint is held in Celsius and converted to the system unit before formatting,
            // giving a label such as "value No.2" for RnIndex 2.
            this.liRnIndex.TailText = string.Format("{0} No.{1}", SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.GetSetpoint(RnIndex).Setpoint), 4), RnIndex);
            // Option 0 is ON and option 1 is OFF, so true maps to 0.
            this.liSHEnable.SelectedIndex = IsSteinhartHart ? 0 : 1;
            // For example, order 5 selects index 2, the "5" entry.
            this.liSHPower.SelectedIndex = PowerOfPolynomial - 3;
            this.ResumeLayout(false);
        }

        private void liRnIndex_Tapped(object sender, System.EventArgs e)
        {
            List<string> titles = new List<string>();
            for (int i = 0; i < _setpoints.Count; i++)
            {
                // Built in setpoint order with the same format as the constructor's label, so list
                // position i is setpoint index i and titles[i] can be reused as the label.
                titles.Add(string.Format("{0} No.{1}", SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.GetSetpoint(i).Setpoint), 4), i));
            }
            using (LANTAFEN.UI.Components.RadioListForm form = new LANTAFEN.UI.Components.RadioListForm(liRnIndex.HeadText, titles.ToArray(), RnIndex, false))
            {
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only an OK result changes the index; a cancelled dialog keeps the previous
                    // choice and label.
                    RnIndex = form.SelectedIndex;
                    liRnIndex.TailText = titles[RnIndex];
                }
            }
        }

        private void liSHPower_OnOptionsSelectedChanged(object sender, System.EventArgs e)
        {
            // Inverse of the constructor's mapping: index 0 to 3 gives order 3 to 6.
            this.PowerOfPolynomial = liSHPower.SelectedIndex + 3;
        }

        private void liSHEnable_OnOptionsSelectedChanged(object sender, System.EventArgs e)
        {
            // Index 0 is the ON option.
            this.IsSteinhartHart = liSHEnable.SelectedIndex == 0;
        }
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.CalculatorSelectedType = tabControl.SelectedIndex;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, never from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.tabControl = new LANTAFEN.Windows.Forms.ucTabControl();
            this.pgNTC = new LANTAFEN.Windows.Forms.ucTabPage();
            this.liRnIndex = new LANTAFEN.Windows.Forms.ucListItem();
            this.pgSteinhartHart = new LANTAFEN.Windows.Forms.ucTabPage();
            this.liSHEnable = new LANTAFEN.Windows.Forms.ucListOptionsItem();
            this.liSHPower = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.tabControl.SuspendLayout();
            this.pgNTC.SuspendLayout();
            this.pgSteinhartHart.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            //
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // tabControl
            //
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.pgNTC);
            this.tabControl.Controls.Add(this.pgSteinhartHart);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1160, 800);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // pgNTC
            //
            this.pgNTC.AutoScroll = true;
            this.pgNTC.Controls.Add(this.liRnIndex);
            this.pgNTC.LocalizableTitleKeyword = "LANTAFEN_Sensor_NTC_ApproximationMethods";
            this.pgNTC.Location = new System.Drawing.Point(1, 55);
            this.pgNTC.Name = "pgNTC";
            this.pgNTC.Size = new System.Drawing.Size(1158, 745);
            this.pgNTC.TitleText = "β exponential";
            // 
            // liRnIndex
            //
            this.liRnIndex.HeadText = "Rn";
            this.liRnIndex.LocalizableHeadTextKeyword = "";
            this.liRnIndex.Location = new System.Drawing.Point(5, 5);
            this.liRnIndex.Name = "liRnIndex";
            this.liRnIndex.Size = new System.Drawing.Size(1148, 80);
            this.liRnIndex.TabIndex = 0;
            this.liRnIndex.Text = "ucListItem1";
            this.liRnIndex.Tapped += new System.EventHandler(this.liRnIndex_Tapped);
            // 
            // pgSteinhartHart
            //
            this.pgSteinhartHart.AutoScroll = true;
            this.pgSteinhartHart.Controls.Add(this.liSHEnable);
            this.pgSteinhartHart.Controls.Add(this.liSHPower);
            this.pgSteinhartHart.LocalizableTitleKeyword = "LANTAFEN_Sensor_Polynomial";
            this.pgSteinhartHart.Location = new System.Drawing.Point(1, 55);
            this.pgSteinhartHart.Name = "pgSteinhartHart";
            this.pgSteinhartHart.Size = new System.Drawing.Size(1158, 745);
            this.pgSteinhartHart.TitleText = "Polynomial";
            // 
            // liSHEnable
            //
            this.liSHEnable.HeadText = "Steinhart-Hart";
            this.liSHEnable.LocalizableHeadTextKeyword = "LANTAFEN_Sensor_NTC_SteinhartHart";
            this.liSHEnable.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_On",
        "LANTAFEN_Off"};
            this.liSHEnable.Location = new System.Drawing.Point(5, 85);
            this.liSHEnable.Name = "liSHEnable";
            this.liSHEnable.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liSHEnable.Size = new System.Drawing.Size(1148, 80);
            this.liSHEnable.TabIndex = 0;
            this.liSHEnable.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSHEnable_OnOptionsSelectedChanged);
            // 
            // liSHPower
            //
            this.liSHPower.Location = new System.Drawing.Point(5, 5);
            this.liSHPower.Size = new System.Drawing.Size(1148, 80);
            this.liSHPower.HeadText = "Order(n)";
            this.liSHPower.LocalizableHeadTextKeyword = "LANTAFEN_Sensor_NTC_Order";
            this.liSHPower.OptionsTexts = new string[] { "3", "4", "5", "6" };
            this.liSHPower.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liSHPower_OnOptionsSelectedChanged);
            // 
            // ThReferenceCalculatingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ThReferenceCalculateingForm";
            this.Text = "ThReferenceCalculateingForm";
            this.tabControl.ResumeLayout(false);
            this.pgNTC.ResumeLayout(false);
            this.pgSteinhartHart.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
