/*
 * Runs a pre-run test of sensor channels and shows its live readings and result. The constructor
 * builds a map from numeric keys to channel display controls: the two REF displays, plus one
 * display set per module, each module on its own tab. On load, the form applies channel settings
 * behind a waiting box, subscribes to scan scheduler status, starts the pre-run, binds every
 * display to its function channel and flags the displays used by the task. When the scheduler
 * reports InScan while the test is running, the readings are checked and a success or error
 * message is shown; closing undoes the subscription and bindings and stops the scan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LANTAFEN;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using SelreFen.Application.Core;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.OS;
using LANTAFEN.Apps.SensorTest.UI.Running;
using LANTAFEN.UI.Base;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class PreRunTestForm : ucForm
    {
        private readonly TaskInfo task = null;
        /// <summary>
        /// Keys 1 and 2 hold the REF displays; module displays use module number times 100 plus the
        /// display's channel key, so module 1 channel 3 is 103. These keys are passed straight to
        /// FunctionManager.Entity.GetChannel on load.
        /// </summary>
        private Dictionary<ushort, ucRunTestChannel> testChs = new Dictionary<ushort, ucRunTestChannel>();
        private Dictionary<byte, ucRunTestModule> testModules = new Dictionary<byte, ucRunTestModule>();
        /// <summary>
        /// Displays the task actually uses for the current setpoint, filled on load; closing walks
        /// this list to unregister and unbind them.
        /// </summary>
        private List<ucRunTestChannel> ucTests = new List<ucRunTestChannel>();
        /// <summary>
        /// Stays -1 when the single-argument constructor is used; every SensorTestManager and task
        /// call receives it unchanged.
        /// </summary>
        private readonly int CurrentSetpointIndex = -1;
        /// <summary>
        /// Starts true because loading the form starts the pre-run; the restart button and the
        /// first InScan status report set it back to false.
        /// </summary>
        private bool isRunning = true;

        public PreRunTestForm(TestConfig config)
            : this(config, -1)
        {
        }

        public PreRunTestForm(TestConfig config, int setpointIndex)
        {
            InitializeComponent();

            CurrentSetpointIndex = setpointIndex;

            // The task must exist before InitializeModuleConfig runs, because that method reads
            // the module count from task.Config.
            task = new TaskInfo(config);

            // The stop image matches isRunning being true initially; the button swaps between stop
            // and restart images as isRunning toggles.
            btnRestart.Image = ImagesManager.Stop;


            SuspendLayout();
            InitializeModuleConfig();

            toolBar.BottomButton.Enabled = !isRunning;
            lblMessage.Font = new Font("Lucida Sans Unicode", 20, FontStyle.Bold);
            lblMessage.ForeColor = ThemesManager.Theme.InfoTextClr;
            lblMessage.BackColor = Color.FromArgb(0, 128, 255);
            ResumeLayout(false);
        }

        private void InitializeModuleConfig()
        {
            // REF keys 1 and 2 stay below 100, so they never collide with module keys, which start
            // at 100.
            testChs[1] = this.rtcREF1;
            testChs[2] = this.rtcREF2;
            testModules[1] = this.ucRunTestModule1;
            foreach (KeyValuePair<byte, ucRunTestChannel> ch in ucRunTestModule1.Channels)
            {
                // Module 1 uses the designer-built control, so its keys are 100 plus each channel
                // key, e.g. channel 5 becomes 105.
                ushort index = Convert.ToUInt16(100 + ch.Key);
                testChs[index] = ch.Value;
            }
            // A module count of 0 or 1 adds nothing. Modules 2 and up each get a new tab page and
            // module control, built with the same geometry as the designer's first page.
            if (task.Config.TestChannelInfoConfig.ModuleCount > 1)
            {
                for (byte moduleIndex = 2; moduleIndex <= task.Config.TestChannelInfoConfig.ModuleCount; moduleIndex++)
                {
                    ucTabPage ucTab = new ucTabPage();
                    ucTab.Location = new Point(1, 55);
                    ucTab.Size = new Size(1158, 440);
                    ucTab.TitleText = moduleIndex.ToString();

                    tabControl.TabPages.Add(ucTab);

                    ucRunTestModule ucTest = new ucRunTestModule();
                    ucTest.Location = new Point(5, 5);
                    ucTest.Size = new Size(1135, 430);
                    ucTest.Parent = ucTab;
                    testModules[moduleIndex] = ucTest;
                    foreach (KeyValuePair<byte, ucRunTestChannel> ch in ucTest.Channels)
                    {
                        // For example, module 3 channel 12 gets key 312.
                        ushort index = Convert.ToUInt16(moduleIndex * 100 + ch.Key);
                        testChs[index] = ch.Value;
                    }
                }
            }
        }

        private void PreRunTestForm_Load(object sender, EventArgs e)
        {
            // The lambda returns Cancel when applying settings fails. Any result other than OK
            // leaves the form without a subscription or a started test, with the displays unbound.
            var result = IWaitingMessageBox.Show(StringsManager.GetString("LANTAFEN_ChannelSetting_Setting"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), "Abort", false,
                (a) =>
                {
                    if (!SensorTestManager.ApplyChannelsSettings(task, CurrentSetpointIndex))
                    {
                        return DialogResult.Cancel;
                    }
                    return DialogResult.OK;
                });

            if (result != DialogResult.OK) return;

            //============================= 初始化 =============================

            ScanScheduler.Entity.OnScanSchedulerStatusChanged -= new OnScanSchedulerStatusChangedEventHandler(Entity_OnFunctionScanStatusChanged);
            // Removing the handler before adding it keeps a repeated load from attaching it twice.
            ScanScheduler.Entity.OnScanSchedulerStatusChanged += new OnScanSchedulerStatusChangedEventHandler(Entity_OnFunctionScanStatusChanged);

            // Starts the pre-run; later scheduler status changes arrive in
            // Entity_OnFunctionScanStatusChanged.
            SensorTestManager.PreRunTest(task, CurrentSetpointIndex);

            rtcREF1.Cha = FunctionManager.Entity.Ref1;
            rtcREF2.Cha = FunctionManager.Entity.Ref2;

            // Transmitter tests bind one AI channel per display. Other tests bind an RTD pair,
            // where the B channel's key is the A key plus 10, e.g. 103 and 113.
            if (task.Config.TestChannelInfoConfig.TestType == TestSensorType.Transmitter)
            {
                foreach (KeyValuePair<ushort, ucRunTestChannel> testCh in testChs)
                {
                    testCh.Value.Cha = FunctionManager.Entity.GetChannel(testCh.Key);
                    testCh.Value.Category = ModuleCategory.AI;
                    testCh.Value.BindingObject = task;
                    testCh.Value.RunSetpointIndex = CurrentSetpointIndex;
                }
            }
            else
            {
                foreach (KeyValuePair<ushort, ucRunTestChannel> testCh in testChs)
                {
                    testCh.Value.Cha = FunctionManager.Entity.GetChannel(testCh.Key);
                    testCh.Value.Chb = FunctionManager.Entity.GetChannel(Convert.ToUInt16(testCh.Key + 10));
                    testCh.Value.Category = ModuleCategory.RTD;
                    testCh.Value.BindingObject = task;
                    testCh.Value.RunSetpointIndex = CurrentSetpointIndex;
                }
            }

            var allChannels = task.GetAllChannels(CurrentSetpointIndex);


            foreach (var channel in allChannels)
            {
                // REF channels go to rtcREF1 when ChannelIndex is 1 and to rtcREF2 for any other
                // index.
                if (channel.Module.ElectricModule.Category == ModuleCategory.REF)
                {
                    if (channel.ChannelIndex == 1)
                    {
                        ucTests.Add(rtcREF1);
                    }
                    else
                    {
                        ucTests.Add(rtcREF2);
                    }
                }
                else
                {
                    // GetChAIndex maps a B-side index back to its display's A key, so a display
                    // serving both channels of a pair is added once. An index with no entry in
                    // testChs makes the indexer throw KeyNotFoundException.
                    if (!ucTests.Contains(testChs[GetChAIndex(channel.InternalChannel.InternalChannelIndex)]))
                    {
                        ucTests.Add(testChs[GetChAIndex(channel.InternalChannel.InternalChannelIndex)]);
                    }
                }
            }

            foreach (var u in ucTests)
            {
                // Paired with RegisterEvents(false) when the form closes.
                u.RegisterEvents(true);
                u.IsInUsed = true;
                // A and B are flagged separately, so a display shows as used on only the side
                // whose channel is in the task's list.
                if (u.Cha != null && allChannels.Contains(u.Cha))
                {
                    u.IsInUsedA = true;
                }
                if (u.Chb != null && allChannels.Contains(u.Chb))
                {
                    u.IsInUsedB = true;
                }
                u.Invalidate();
            }
        }

        void Entity_OnFunctionScanStatusChanged(SchedulerStatus status)
        {
            UIHelper.UIThread(this, () =>
            {
                // The isRunning guard makes the check run once per run; a restart sets it true
                // again, so the next InScan report checks the readings again.
                if (status == SchedulerStatus.InScan
                    && isRunning)
                {
                    isRunning = false;
                    lblMessage.Visible = isRunning;
                    toolBar.BottomButton.Enabled = !isRunning;
                    btnRestart.Image = ImagesManager.Restart;

                    List<string> errors = new List<string>();

                    if (CheckReadingData(ref errors))
                    {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_PreRunSuccess"), titleBar.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        IMessageBox.Show(string.Format("{0}\r\n{1}",
                            StringsManager.GetString("LANTAFEN_Apps_SensorTest_PreRunFailed"),
                            string.Join("\r\n", errors.ToArray())), titleBar.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }, () =>
            {
                ScanScheduler.Entity.OnScanSchedulerStatusChanged -= new OnScanSchedulerStatusChangedEventHandler(Entity_OnFunctionScanStatusChanged);
            });
        }

        /// <summary>
        /// The caller's list is replaced by a new one. A channel fails when its PV is null (scan
        /// error) or is NaN or infinite (data error). Resistance-type functions also fail when
        /// their trimmed sensor value, converted to ohms, is below 0.5. The method returns true
        /// only when no errors were found.
        /// </summary>
        bool CheckReadingData(ref List<string> errors)
        {
            errors = new List<string>();
            List<FunctionChannel> channels = task.GetAllChannels(CurrentSetpointIndex);

            foreach (FunctionChannel channel in channels)
            {
                if (channel.PV == null)
                {
                    errors.Add(string.Format("{0}:{1}",
                          channel.Name,
                          StringsManager.GetString("Diagnosis_SetScanError")));
                    continue;
                }
                else
                    if (double.IsNaN(channel.PV.Value)
                   || double.IsInfinity(channel.PV.Value))
                {
                    errors.Add(string.Format("{0}:{1}",
                            channel.Name,
                            StringsManager.GetString("LANTAFEN_Apps_SensorTest_PreRunMsgDataError")));
                    continue;
                }
                // Only the resistance group adds a check here; every other case, including
                // default, passes the channel.
                switch (channel.InternalChannel.Function.ElectricalFuncType)
                {
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.X01R:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.AIAITransmitter:
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.PT100:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.RTDTransmitter:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.Resistance:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.TransmitterHARTessential:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.TransmitterDeviceTemperature:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.TransmitterHARTplus:
                        // The value is converted to ohms before the comparison, so 0.3 ohm, or
                        // 0.0003 when given in kilohms, fails.
                        if (Unit.Convert(channel.InternalChannel.SensorTrimmedVar.Value, channel.InternalChannel.SensorTrimmedVar.Unit, ElectricUnit.ohm) < 0.5)
                        {
                            errors.Add(string.Format("{0}:{1}",
                                channel.Name,
                                StringsManager.GetString("LANTAFEN_Apps_SensorTest_PreRunMsgDataError")));
                            continue;
                        }
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.AI116:
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.NoCategory:
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.PowerSupply24V:
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.REF1:
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.REF2:
                        break;
                    case LANTAFEN.Module.Electric.ElectricalFunctionType.ExtCurrentSupplyPass:
                        break;
                    default:
                        break;
                }
            }
            // Long lists are cut for the message box; for example, 8 errors keep the first 5, and
            // "......" is appended, giving 6 entries.
            if (errors.Count > 5)
            {
                errors.RemoveRange(5, errors.Count - 5);
                errors.Add("......");
            }
            return errors.Count == 0;
        }

        private void PreRunTestForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The handler is detached before StopScan, so a status change raised while stopping
            // does not start a reading check on displays that are being unbound.
            ScanScheduler.Entity.OnScanSchedulerStatusChanged -= new OnScanSchedulerStatusChangedEventHandler(Entity_OnFunctionScanStatusChanged);

            foreach (var t in ucTests)
            {
                t.RegisterEvents(false);
                t.Cha = null;
                t.Chb = null;
            }

            ScanScheduler.Entity.StopScan();
        }

        /// <summary>
        /// Stopping calls StopScan and shows the restart image. Restarting calls PreRunTest again
        /// and sets isRunning, so the next InScan report runs a new reading check.
        /// </summary>
        private void btnRestart_Tapped(object sender, EventArgs e)
        {
            if (isRunning)
            {
                isRunning = false;
                ScanScheduler.Entity.StopScan();
                btnRestart.Image = ImagesManager.Restart;
            }
            else
            {
                SensorTestManager.PreRunTest(task, CurrentSetpointIndex);
                isRunning = true;
                btnRestart.Image = ImagesManager.Stop;
            }
            lblMessage.Visible = isRunning;
            toolBar.BottomButton.Enabled = !isRunning;
        }

        /// <summary>
        /// Subtracts 10 when the last two digits exceed 10, so 113 becomes 103 while 105, 110 and
        /// the REF keys 1 and 2 stay unchanged.
        /// </summary>
        private static ushort GetChAIndex(ushort chIndex)
        {
            chIndex = chIndex % 100 > 10 ? Convert.ToUInt16(chIndex - 10) : chIndex;
            return chIndex;
        }
    }
}
