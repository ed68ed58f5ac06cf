/*
 * Lets the user edit the stability and sampling settings of a TestConfig, working directly on the
 * object passed to the constructor. The constructor fills each list item from SetpointsInfo and
 * TestRunningInfo, then hides and restacks controls to match the DUT config type. Each tap handler
 * opens a NumericBox with fixed limits and, on OK, writes the value back and refreshes the item's
 * tail text. Temperature values are kept in Celsius and shown in the system unit. The bottom
 * toolbar button closes the form with OK only after the standard resistance check passes, and
 * btnPrev closes it with No.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.UI;
using LANTAFEN.UI.Components;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class RunningInfoSettingsForm : ucForm
    {
        private readonly Color HeadBackColor = Color.FromArgb(41, 78, 111);
        /// <summary>
        /// Starts as Celsius but is replaced in the constructor by the system unit. Every
        /// temperature conversion in the form uses it in both directions.
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Holds the caller's TestConfig rather than a copy. Handlers use it without null checks,
        /// so config must not be null.
        /// </summary>
        private TestConfig _runningInfo = null;

        public RunningInfoSettingsForm(TestConfig config)
        {
            // Must run first so that every control exists before the lines below set it.
            InitializeComponent();
            RunningInfo = config;
            // Read before any conversion below so that tail texts and dialog limits use the system
            // unit.
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            // Layout is suspended while items are hidden and moved, and resumed at the end of the
            // constructor.
            SuspendLayout();
            Title = StringsManager.GetString("LANTAFEN_Apps_Self_TestInfo");
            lblSamplingHead.BackColor = lblStabilityHead.BackColor = HeadBackColor;
            lblStabilityHead.Font = lblSamplingHead.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            btnRsEConfig.Font = btnRsEnable.Font = new System.Drawing.Font("Lucida Sans Unicode", 18f, System.Drawing.FontStyle.Bold);

            liStabilityTime.TailText = RunningInfo.SetpointsInfo.AllStabilityTime.ToString();
            liStabilityTime.TailAdditionalText = "min";

            // The tolerance is stored in Celsius and converted as a temperature difference for
            // display.
            liStabilityTolerance.TailText = TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(RunningInfo.SetpointsInfo.AllStabilityTolerance, sysUnit), 5, false);
            liStabilityTolerance.TailAdditionalText = sysUnit.Name;

            liTargetTolerance.TailText = TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(RunningInfo.SetpointsInfo.AllTargetTolerance, sysUnit), 3, false);
            liTargetTolerance.TailAdditionalText = sysUnit.Name;

            liResidenceTime.TailText = RunningInfo.SetpointsInfo.AllResidenceSeconds.ToString();
            liResidenceTime.TailAdditionalText = "s";

            // Index 0 is the first option ("Enable") and means Bidirectional. Any other order
            // shows index 1 ("Disable").
            liRoundTrip.SelectedIndex = RunningInfo.TestRunningInfo.SampleOrder == OrderType.Bidirectional ? 0 : 1;

            liLoopCount.TailText = RunningInfo.TestRunningInfo.LoopCount.ToString();

            liChannelDelay.TailText = RunningInfo.SetpointsInfo.AllSampleInterval.ToString();
            liChannelDelay.TailAdditionalText = "s";
            liFilter.TailText = RunningInfo.TestRunningInfo.ScanCount.ToString();

            // SPRT channels keep only stability tolerance, stability time and sample number. Each
            // shown item is stacked under the one before it by setting its Top to that item's
            // Bottom. Example: the head's Bottom is 75+45=120, so tolerance moves to 120 and time
            // to 190, the sampling head to 260 and the filter to 305.
            if (RunningInfo.TestChannelInfoConfig is SprtDUTConfig)
            {
                liTargetTolerance.Visible = false;

                liStabilityTolerance.Top = lblStabilityHead.Bottom;
                // For SPRT the tolerance is shown in ohms as stored, with no unit conversion.
                liStabilityTolerance.TailText = TextConverter.Format(RunningInfo.SetpointsInfo.AllStabilityTolerance, 5, false);
                liStabilityTolerance.TailAdditionalText = "Ω";

                liStabilityTime.Top = liStabilityTolerance.Bottom;

                liResidenceTime.Visible = false;
                lblSamplingHead.Top = liStabilityTime.Bottom;

                liRoundTrip.Visible = false;
                liLoopCount.Visible = false;
                liChannelDelay.Visible = false;
                liFilter.Top = lblSamplingHead.Bottom;

                btnRsEConfig.Visible = false;
                btnRsEnable.Visible = false;
            }
            else if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
            {
                RtdDUTConfig rtdConfig = RunningInfo.TestChannelInfoConfig as RtdDUTConfig;
                // The enable button is shown only when the host supports high precision. Its
                // checked state and the config button still follow EnableStandardRes.
                btnRsEnable.Visible = LANTAFEN.Core.Settings.LANTAFENHost.IsSupportHighPrecision;
                btnRsEnable.Checked = rtdConfig.EnableStandardRes;
                if (rtdConfig.EnableStandardRes)
                {
                    btnRsEConfig.Visible = true;
                    btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"), rtdConfig.StandardResEConfigDetail);
                }
                else
                {
                    btnRsEConfig.Visible = false;
                }
            }
            else
            {
                // All other config types have no standard resistance option.
                btnRsEConfig.Visible = false;
                btnRsEnable.Visible = false;
            }
            // With DialogResult None, tapping the bottom button does not close the form by itself.
            // BottomButton_Tapped decides whether to close.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;

            btnPrev.Image = ImagesManager.AutoStep_PrevStep;
            // Lets the caller tell a step back (No) apart from the OK that BottomButton_Tapped
            // sets.
            btnPrev.DialogResult = DialogResult.No;
            ResumeLayout(false);
        }

        public string Title
        {
            set { titleBar.Title = value; }
            get { return titleBar.Title; }
        }

        /// <summary>
        /// Edits are written into this object as soon as each dialog returns OK, so they remain in
        /// it whatever result the form closes with.
        /// </summary>
        public TestConfig RunningInfo
        {
            set { _runningInfo = value; }
            get { return _runningInfo; }
        }

        /// <summary>
        /// For an RTD channel with standard resistance enabled, a missing StandardResEConfig or
        /// ResInfo shows a warning and keeps the form open. In every other case the form closes
        /// with OK.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
            {
                RtdDUTConfig config = RunningInfo.TestChannelInfoConfig as RtdDUTConfig;
                if (config.EnableStandardRes && (config.StandardResEConfig == null || config.StandardResEConfig.ResInfo == null))
                {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgLackStandardRs"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The dialog works in the system unit. The limits are 0.001 to 20 °C, converted and
        /// rounded to 4 decimals. On OK the value is converted back to Celsius before it is stored.
        /// </summary>
        private void liTargetTolerance_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liTargetTolerance.HeadText;
                nb.Decimals = 4;
                nb.Value = TemperatureUnit.ConvertDiffFromCelsius(RunningInfo.SetpointsInfo.AllTargetTolerance, sysUnit);
                nb.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(0.001, sysUnit), 4);
                nb.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(20, sysUnit), 4);
                nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, sysUnit.Name);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.SetpointsInfo.AllTargetTolerance = TemperatureUnit.ConvertDiffToCelsius(nb.Value, sysUnit);
                    // Shows the dialog's own text, not the TextConverter formatting the
                    // constructor used.
                    liTargetTolerance.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// SPRT tolerance is edited in ohms between 0.00001 and 1 with no conversion. Otherwise the
        /// upper limit of 10 °C is converted to the system unit, while the lower limit of 0.01 is
        /// used as is.
        /// </summary>
        private void liStabilityTolerance_Tapped(object sender, EventArgs e)
        {
            if (_runningInfo.TestChannelInfoConfig is SprtDUTConfig)
            {
                using (var nb = new NumericBox())
                {
                    nb.Title = liStabilityTolerance.HeadText;
                    nb.Decimals = 5;
                    nb.LowLimit = 0.00001;
                    nb.HighLimit = 1;
                    nb.Value = RunningInfo.SetpointsInfo.AllStabilityTolerance;
                    nb.Message = string.Format("({0}~{1})Ω", nb.LowLimit, nb.HighLimit);

                    if (nb.ShowDialog() == DialogResult.OK)
                    {
                        RunningInfo.SetpointsInfo.AllStabilityTolerance = nb.Value;
                        liStabilityTolerance.TailText = nb.ValueText;
                    }
                }
            }
            else
            {
                using (var nb = new NumericBox())
                {
                    nb.Title = liStabilityTolerance.HeadText;
                    nb.Decimals = 2;
                    nb.LowLimit = 0.01;
                    nb.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(10, sysUnit), 4);
                    nb.Value = TemperatureUnit.ConvertDiffFromCelsius(RunningInfo.SetpointsInfo.AllStabilityTolerance, sysUnit);
                    nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, sysUnit.Name);

                    if (nb.ShowDialog() == DialogResult.OK)
                    {
                        RunningInfo.SetpointsInfo.AllStabilityTolerance = TemperatureUnit.ConvertDiffToCelsius(nb.Value, sysUnit);
                        liStabilityTolerance.TailText = nb.ValueText;
                    }
                }
            }
        }

        /// <summary>
        /// Whole minutes from 1 to 120, stored as an int.
        /// </summary>
        private void liStabilityTime_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liStabilityTime.HeadText;
                nb.Decimals = 0;
                nb.Value = RunningInfo.SetpointsInfo.AllStabilityTime;
                nb.LowLimit = 1;
                nb.HighLimit = 120;
                nb.Style = TextStyle.Numeric;
                nb.Message = string.Format("({0}~{1})min", nb.LowLimit, nb.HighLimit);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.SetpointsInfo.AllStabilityTime = Convert.ToInt32(nb.Value);
                    liStabilityTime.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// Repeat count from 1 to 10. It is stored as UInt16, which covers that range.
        /// </summary>
        private void liLoopCount_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liLoopCount.HeadText;
                nb.Decimals = 0;
                nb.Style = TextStyle.Numeric;
                nb.LowLimit = 1;
                nb.HighLimit = 10;
                nb.Message = string.Format("({0}~{1})", nb.LowLimit, nb.HighLimit);
                nb.Value = RunningInfo.TestRunningInfo.LoopCount;

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.TestRunningInfo.LoopCount = Convert.ToUInt16(nb.Value);
                    liLoopCount.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// Residence time from 0 to 7200 seconds. Zero is allowed, and the value is stored as
        /// UInt32.
        /// </summary>
        private void liResidenceTime_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liResidenceTime.HeadText;
                nb.Style = TextStyle.Numeric;
                nb.Decimals = 0;
                nb.LowLimit = 0;
                nb.HighLimit = 7200;
                nb.Value = RunningInfo.SetpointsInfo.AllResidenceSeconds;
                nb.Message = string.Format("({0}~{1})s", nb.LowLimit, nb.HighLimit);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.SetpointsInfo.AllResidenceSeconds = Convert.ToUInt32(nb.Value);
                    liResidenceTime.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// Index 0 becomes enum value 1, and any other index becomes 0. This agrees with the
        /// constructor's mapping only while Bidirectional has the value 1.
        /// </summary>
        private void liRoundTrip_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            RunningInfo.TestRunningInfo.SampleOrder = (OrderType)((liRoundTrip.SelectedIndex == 0) ? 1 : 0);
        }

        /// <summary>
        /// Delay between channels from 0 to 3600 seconds, stored as UInt32.
        /// </summary>
        private void liChannelDelay_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liChannelDelay.HeadText;
                nb.Value = RunningInfo.SetpointsInfo.AllSampleInterval;
                nb.LowLimit = 0;
                nb.HighLimit = 3600;
                nb.Style = TextStyle.Numeric;
                nb.Decimals = 0;
                nb.Message = string.Format("({0}~{1})s", nb.LowLimit, nb.HighLimit);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.SetpointsInfo.AllSampleInterval = Convert.ToUInt32(nb.Value);
                    liChannelDelay.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// Copies the button's checked state into the RTD config and shows the config button only
        /// while it is enabled. Nothing changes for any other config type.
        /// </summary>
        private void btnRsEnable_Tapped(object sender, EventArgs e)
        {
            if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
            {
                RtdDUTConfig config = RunningInfo.TestChannelInfoConfig as RtdDUTConfig;
                config.EnableStandardRes = btnRsEnable.Checked;
                btnRsEConfig.Visible = config.EnableStandardRes;
                if (config.EnableStandardRes)
                {
                    btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"), config.StandardResEConfigDetail);
                }
            }
        }

        /// <summary>
        /// Opens the function select form limited to the standard resistance type. On OK, the form
        /// fills an empty StandardResistance config through the ref parameter.
        /// </summary>
        private void btnRsEConfig_Tapped(object sender, EventArgs e)
        {
            List<LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType> monitorChannelSensorCategories = new List<LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType>();
            monitorChannelSensorCategories.Add(LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType.StandardResistance);

            using (var fsForm = new DissectFunctionSelectForm(monitorChannelSensorCategories))
            {
                fsForm.lblTitle.Text = StringsManager.GetString("Standard_Resistance");
                if (fsForm.ShowDialog() == DialogResult.OK)
                {
                    LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig funcCfgInfo = LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.StandardResistance);

                    fsForm.SetFunctionConfigInfo(ref funcCfgInfo);

                    // The filled config is stored on the RTD channel, and the button text is
                    // refreshed from its detail.
                    if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
                    {
                        (RunningInfo.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfig = funcCfgInfo as LANTAFEN.Module.Electric.FunctionConfig.StandardResistanceConfig;
                        btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"), (RunningInfo.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfigDetail);

                        var rsConfig = funcCfgInfo as LANTAFEN.Module.Electric.FunctionConfig.StandardResistanceConfig;
                        // Only RsId and RsValue are set on the new GlobalSettings before it is
                        // passed to SaveSettings.
                        LANTAFEN.Core.Settings.GlobalSettings tmp = new LANTAFEN.Core.Settings.GlobalSettings()
                        {
                            RsId = rsConfig.Id,
                            RsValue = rsConfig.ResValue,
                        };
                        LANTAFEN.Core.Settings.GlobalSettings.SaveSettings(tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Sample count from 1 to 999, stored as UInt16 in ScanCount.
        /// </summary>
        private void liFilter_Tapped(object sender, EventArgs e)
        {
            using (var nb = new NumericBox())
            {
                nb.Title = liFilter.HeadText;
                nb.Value = RunningInfo.TestRunningInfo.ScanCount;
                nb.LowLimit = 1;
                nb.HighLimit = 999;
                nb.Style = TextStyle.Numeric;
                nb.Decimals = 0;
                nb.Message = string.Format("({0}~{1})", nb.LowLimit, nb.HighLimit);

                if (nb.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.TestRunningInfo.ScanCount = Convert.ToUInt16(nb.Value);
                    liFilter.TailText = nb.ValueText;
                }
            }
        }
    }
}
