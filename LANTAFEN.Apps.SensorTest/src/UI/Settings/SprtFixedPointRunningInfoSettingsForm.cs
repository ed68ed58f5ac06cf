/*
 * Edits the TestConfig handed to the constructor through a touch-style settings page and writes
 * every confirmed change straight into that object's TestRunningInfo, SetpointsInfo or channel
 * config. The constructor fills each row from the config, then shows, hides and restacks rows by
 * the runtime type of TestChannelInfoConfig: an SprtDUTConfig gets the filter and NPLC rows, an
 * RtdDUTConfig gets the standard-resistance buttons, and any other type gets neither. Each row
 * handler opens a NumericBox or selection form and writes the result back only when that dialog
 * returns OK. Choosing a standard resistor also saves its id and value through GlobalSettings. The
 * bottom toolbar button closes the page with OK.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Enums;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.Protocols;

#endregion

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public partial class SprtFixedPointRunningInfoSettingsForm : ucForm
    {
        /// <summary>
        /// Background of the section header label, applied in the constructor so the label is drawn
        /// opaque over it.
        /// </summary>
        private readonly Color HeadBackColor = Color.FromArgb(0x29, 0x4E, 0x6F);
        /// <summary>
        /// The initializer is only a default; the constructor overwrites it with the system-wide
        /// temperature unit.
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;

        public SprtFixedPointRunningInfoSettingsForm(TestConfig config)
        {
            InitializeComponent();
            RunningInfo = config;
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;

            // Batches the many visibility, position and font changes below into one layout pass,
            // ended by ResumeLayout at the end of the constructor.
            SuspendLayout();
            Title = StringsManager.GetString("LANTAFEN_Apps_Self_TestInfo");

            lblSamplingHead.Transparent = false;
            lblSamplingHead.BackColor = HeadBackColor;
            lblSamplingHead.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);

            btnRsEnable.Font = btnRsEConfig.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);

            // Index 0 means Bidirectional and every other order shows as index 1, matching
            // liRoundTrip_OnOptionsSelectedChanged, which writes Linear for index 1.
            liRoundTrip.SelectedIndex = RunningInfo.TestRunningInfo.SampleOrder == OrderType.Bidirectional ? 0 : 1;
            liLoopCount.TailText = RunningInfo.TestRunningInfo.LoopCount.ToString();

            liChannelDelay.TailText = RunningInfo.SetpointsInfo.AllSampleInterval.ToString();
            liChannelDelay.TailAdditionalText = "s";
            liSample.TailText = RunningInfo.TestRunningInfo.ScanCount.ToString();

            // SPRT channels use only sample count, filter window and NPLC, so the other rows and
            // both resistance buttons are hidden.
            if (RunningInfo.TestChannelInfoConfig is SprtDUTConfig)
            {
                var sprtConfig = RunningInfo.TestChannelInfoConfig as SprtDUTConfig;
                liRoundTrip.Visible = false;
                liLoopCount.Visible = false;
                liChannelDelay.Visible = false;

                // Restacks the visible rows directly under the header: the header ends at
                // 75+45=120, so liSample spans 120–200, liFilter 200–280 and liNplc 280–360.
                liSample.Top = lblSamplingHead.Bottom;

                btnRsEConfig.Visible = false;
                btnRsEnable.Visible = false;
                liFilter.Visible = true;
                liNplc.Visible = true;

                liFilter.Top = liSample.Bottom;
                liNplc.Top = liFilter.Bottom;

                liFilter.TailText = sprtConfig.FilterWindow.ToString();
                // M60Hz selects option 1 and any other value option 0, the same mapping
                // liNplc_OnOptionsSelectedChanged uses in reverse.
                liNplc.SelectedIndex = sprtConfig.Nplc == NPLCType.M60Hz ? 1 : 0;
            }
            else if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
            {
                var rtdConfig = RunningInfo.TestChannelInfoConfig as RtdDUTConfig;
                btnRsEnable.Visible = true;
                // The resistance config button is shown only while the standard resistor is
                // enabled, and btnRsEnable_Tapped keeps this rule when the toggle changes.
                btnRsEnable.Checked = rtdConfig.EnableStandardRes;
                if (rtdConfig.EnableStandardRes)
                {
                    btnRsEConfig.Visible = true;
                    btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"),
                                                      rtdConfig.StandardResEConfigDetail);
                }
                else
                {
                    btnRsEConfig.Visible = false;
                }
            }
            else
            {
                btnRsEConfig.Visible = false;
                btnRsEnable.Visible = false;
            }

            // With no DialogResult on the bottom button, closing goes through BottomButton_Tapped,
            // which sets the form's result to OK.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;
            btnPrev.Image = ImagesManager.AutoStep_PrevStep;
            // The previous-step button carries DialogResult.No, so the caller can tell going back
            // from confirming.
            btnPrev.DialogResult = DialogResult.No;

            ResumeLayout(false);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edits the scan count as a whole number from 1 to 999; for example, confirming 25 stores
        /// 25 in ScanCount and shows "25" in the row. Cancelling changes neither.
        /// </summary>
        private void liSample_Tapped(object sender, EventArgs e)
        {
            using (var numbox = new NumericBox())
            {
                numbox.Title = liSample.HeadText;
                numbox.Value = RunningInfo.TestRunningInfo.ScanCount;
                numbox.LowLimit = 1;
                numbox.HighLimit = 999;
                numbox.Style = TextStyle.Text;
                numbox.Decimals = 0;
                numbox.Message = string.Format("({0}~{1})", numbox.LowLimit, numbox.HighLimit);
                if (numbox.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.TestRunningInfo.ScanCount = Convert.ToUInt16(numbox.Value);
                    liSample.TailText = numbox.ValueText;
                }
            }
        }

        /// <summary>
        /// Same pattern as liSample_Tapped for the sample interval, here in seconds from 1 to 3600
        /// and stored as UInt32.
        /// </summary>
        private void liChannelDelay_Tapped(object sender, EventArgs e)
        {
            using (var numbox = new NumericBox())
            {
                numbox.Title = liChannelDelay.HeadText;
                numbox.Value = RunningInfo.SetpointsInfo.AllSampleInterval;
                numbox.LowLimit = 1;
                numbox.HighLimit = 3600;
                numbox.Style = TextStyle.Text;
                numbox.Decimals = 0;
                numbox.Message = string.Format("({0}~{1})s", numbox.LowLimit, numbox.HighLimit);
                if (numbox.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.SetpointsInfo.AllSampleInterval = Convert.ToUInt32(numbox.Value);
                    liChannelDelay.TailText = numbox.ValueText;
                }
            }
        }

        private void liRoundTrip_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            RunningInfo.TestRunningInfo.SampleOrder = liRoundTrip.SelectedIndex == 0
                                                          ? OrderType.Bidirectional
                                                          : OrderType.Linear;
        }

        /// <summary>
        /// Edits the repeat count, limited to 1–10 and stored as UInt16; the value is loaded after
        /// the limits are set.
        /// </summary>
        private void liLoopCount_Tapped(object sender, EventArgs e)
        {
            using (var numbox = new NumericBox())
            {
                numbox.Title = liLoopCount.HeadText;
                numbox.Decimals = 0;
                numbox.Style = TextStyle.Text;
                numbox.LowLimit = 1;
                numbox.HighLimit = 10;

                numbox.Message = string.Format("({0}~{1})", numbox.LowLimit, numbox.HighLimit);

                numbox.Value = RunningInfo.TestRunningInfo.LoopCount;
                if (numbox.ShowDialog() == DialogResult.OK)
                {
                    RunningInfo.TestRunningInfo.LoopCount = Convert.ToUInt16(numbox.Value);
                    liLoopCount.TailText = numbox.ValueText;
                }
            }
        }

        /// <summary>
        /// Lets the user pick only a standard resistance function. After OK, an empty
        /// StandardResistance config is created and the selection form fills it by ref.
        /// </summary>
        private void btnRsEConfig_Tapped(object sender, EventArgs e)
        {
            var selected = new List<SelectedSensorType>
                               {
                                   SelectedSensorType.StandardResistance
                               };
            using (var rtdForm = new DissectFunctionSelectForm(selected))
            {
                rtdForm.lblTitle.Text = StringsManager.GetString("Standard_Resistance");
                if (rtdForm.ShowDialog() == DialogResult.OK)
                {
                    var newConfig =
                        ElectricalFuncConfig.GetEmtryConfig(
                            ElectricalFunctionType.StandardResistance);

                    rtdForm.SetFunctionConfigInfo(ref newConfig);
                    // Only an RTD channel keeps the new config. Then the button text is refreshed
                    // and the resistor's id and value are saved as global settings. For any other
                    // channel type the filled config is dropped.
                    if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
                    {
                        (RunningInfo.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfig =
                            newConfig as StandardResistanceConfig;
                        btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"),
                                                      (RunningInfo.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfigDetail);
                        var rsConfig = newConfig as StandardResistanceConfig;
                        var set = new GlobalSettings { RsId = rsConfig.Id, RsValue = rsConfig.ResValue };

                        GlobalSettings.SaveSettings(set);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the button's Checked state into the RTD config, then shows the config button and
        /// refreshes its text, or hides it, to match.
        /// </summary>
        private void btnRsEnable_Tapped(object sender, EventArgs e)
        {
            if (RunningInfo.TestChannelInfoConfig is RtdDUTConfig)
            {
                var rtdConfig = RunningInfo.TestChannelInfoConfig as RtdDUTConfig;
                rtdConfig.EnableStandardRes = btnRsEnable.Checked;
                btnRsEConfig.Visible = rtdConfig.EnableStandardRes;
                if (rtdConfig.EnableStandardRes)
                {
                    btnRsEConfig.Text = string.Format("{0} : {1}", StringsManager.GetString("Standard_Resistance"),
                                                      rtdConfig.StandardResEConfigDetail);
                }
            }
        }

        /// <summary>
        /// Acts only for SPRT channels. It edits the filter window in the range 1–999 and stores it
        /// as an int.
        /// </summary>
        private void liFilter_Tapped(object sender, EventArgs e)
        {
            if (RunningInfo.TestChannelInfoConfig is SprtDUTConfig)
            {
                using (var numbox = new NumericBox())
                {
                    numbox.Style = TextStyle.Text;
                    numbox.Value = (RunningInfo.TestChannelInfoConfig as SprtDUTConfig).FilterWindow;
                    numbox.LowLimit = 1;
                    numbox.HighLimit = 999;
                    numbox.Title = liFilter.HeadText;
                    numbox.Message = string.Format("({0} ~ {1})", numbox.LowLimit, numbox.HighLimit);

                    if (numbox.ShowDialog() == DialogResult.OK)
                    {
                        (RunningInfo.TestChannelInfoConfig as SprtDUTConfig).FilterWindow = (int)numbox.Value;
                        liFilter.TailText = numbox.ValueText;
                    }
                }
            }
        }

        private void liNplc_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            if (RunningInfo.TestChannelInfoConfig is SprtDUTConfig)
            {
                var sprtConfig = RunningInfo.TestChannelInfoConfig as SprtDUTConfig;
                // Option 0 stores M50Hz and option 1 stores M60Hz.
                sprtConfig.Nplc = liNplc.SelectedIndex == 0 ? NPLCType.M50Hz : NPLCType.M60Hz;
            }
        }
    }
}
