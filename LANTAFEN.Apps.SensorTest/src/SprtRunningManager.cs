/*
 * Runs SPRT sensor tests in two modes: comparison against a reference channel, and fixed-point
 * reading of one DUT on function channel Ref1. It works through the shared ScanScheduler and
 * FunctionManager singletons and files readings in testData. A run applies channel configurations
 * first, then subscribes scan events and starts reference reading. Scan callbacks track reference
 * stability in statistics[0] and switch to test reading once the reference is stable. Each
 * averaged reading is stored per DUT, and when the last channel of CurrentScanList reports, the
 * run either finishes or moves on to the next running setpoint. Progress and ReadProgress are the
 * shared state every handler checks; the static StartCompareRunning drives the setup dialogs,
 * while the check and save methods verify and persist the collected data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Core.Module;

using LANTAFEN.Apps;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Running;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Module.Electric;
using LANTAFEN.TempControllers;
using LANTAFEN.UI.TempControllers;
using LANTAFEN.UI.Components;
using SelreFen.Formulae.Temperature.RTDS;
using LANTAFEN.UI.Base;
using System.Threading;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Uses reading state inherited from SensorTestManager (refChannels, statistics, testData,
    /// Progress) and overrides its start, stop and scan handling for SPRT setpoints.
    /// </summary>
    public class SprtRunningManager : SensorTestManager
    {               
        /// <summary>
        /// Function channel Ref1 is the only channel scanned in fixed-point runs and backs the
        /// electrical reference built for non-comparison setpoints. The field is static and read
        /// once when the class is initialised, so every manager shares it.
        /// </summary>
        private static LANTAFEN.Module.Channels.FunctionChannel TestChannel = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref1;
        /// <summary>
        /// Ref2 is configured as the standard-resistor channel in fixed-point runs when
        /// EnableStandardRes is on.
        /// </summary>
        private static LANTAFEN.Module.Channels.FunctionChannel chRs = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2;

        /// <summary>
        /// DUT of a fixed-point run. It stays null until Start or StartFixedRoot2Test receives a
        /// TestChannelInfo, and ApplyFixedTestChannelSettings does nothing while it is null.
        /// </summary>
        protected TestChannelInfo _currentRunningUUT=null;
        /// <summary>
        /// SPRT测试信息
        /// </summary>
        public SprtDUTConfig SprtDutTestConfig 
        {
            // The as-cast yields null when the task's DUT config is not an SprtDUTConfig; members
            // below dereference it without a check, so the task must hold an SprtDUTConfig.
            get { return TaskInfo.Config.TestChannelInfoConfig as SprtDUTConfig; }
        }

        public TestChannelInfo CurrentRunningUUT
        {
            get { return _currentRunningUUT; }
            set { _currentRunningUUT = value; }
        }

        public override int CurrentSetpointIndex
        {
            get
            {
                return base.CurrentSetpointIndex;
            }
            // The field is assigned before CurrentSetpoint is consulted. Comparison setpoints go
            // through the base setter with the same value. Any other case, including a null
            // CurrentSetpoint, replaces refChannels with a single electrical reference on Ref1
            // bound to CurrentRunningUUT; StartFixedRoot2Test later overwrites index 0 of that
            // one-element array.
            protected set
            {
                _currentSetpointIndex = value;
                if (CurrentSetpoint != null
                     && CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
                {
                    base.CurrentSetpointIndex = value;
                }
                else
                {
                    refChannels = new RunningRefChannel[] { new RunningRefElecChannel(TestChannel,CurrentRunningUUT) };                    
                }
            }
        }

        /// <summary>
        /// Set by StartFixedRoot2Test and, in comparison runs, from each running setpoint's IsRoot2
        /// as the run advances. It is passed to every testData.AddPoint to choose the root-2 data
        /// set. It also selects SelfHeatStabilizingTime instead of the residence time as the
        /// threshold for reaching Stabilizing.
        /// </summary>
        private bool _isRoot2Test = false;
        /// <summary>
        /// 是否处于2倍恒流容差验证
        /// </summary>
        public bool IsRoot2Test
        {
            get { return _isRoot2Test; }
            private set { _isRoot2Test = value; }
        }

        /// <summary>
        /// Running setpoints of a comparison run, assigned only by StartCompareRunning; the
        /// RunningIndex of its last entry marks where the run ends.
        /// </summary>
        List<RunningSetpointInfo> runningPoints = new List<RunningSetpointInfo>();

        /// <summary>
        /// Re-entry guard around the end-of-pass block in Entity_OnFunctionScanChannelChanged.
        /// </summary>
        private bool listLastLocker = false;

        /// <summary>
        /// testData is always cleared and initialised from the task, then replaced wholesale when
        /// earlier data is passed in, and WithLastRunningData records that case. statistics gets
        /// two slots: slot 0 holds reference stability data, and slot 1 is reset only by
        /// StartCompareRefReading.
        /// </summary>
        public SprtRunningManager(TaskInfo task,TestData data)
        {
            TaskInfo = task;
            testData.Clear();
            statistics = new StatisticsData[2];
            testData.InitializeTestData(TaskInfo);
            this.WithLastRunningData = false;
            if (data != null)
            {
                this.testData = data;
                this.WithLastRunningData = true;
            }
        }

        /// <summary>
        /// Builds one config list and one settings entry per channel for a comparison setpoint,
        /// then applies them all in a single FunctionManager call and returns its result. Entries
        /// are written in the order standard resistor (Ref2), reference, then each DUT, so when two
        /// entries share a channel key the later one wins. isRoot2 reaches only DUT channels with
        /// an SPRT config.
        /// </summary>
        private bool ApplyCompareTestChannelSettings(bool isRoot2)
        {
            Dictionary<LANTAFEN.Module.Channels.FunctionChannel, FunctionConfigList> channelsConfigList = new Dictionary<LANTAFEN.Module.Channels.FunctionChannel, FunctionConfigList>();
            Dictionary<LANTAFEN.Module.Channels.FunctionChannel, FunctionChannelSettings> channelsSettings = new Dictionary<LANTAFEN.Module.Channels.FunctionChannel, FunctionChannelSettings>();

            // Only the first reference channel of the current setpoint is configured. It is looked
            // up by CurrentSetpoint.SetpointInfo.Index, so CurrentSetpoint must be non-null here.
            TestChannelInfo chRef = this.TaskInfo.Config.SetpointsInfo.GetSetpointRefChannels(CurrentSetpoint.SetpointInfo.Index)[0];
            // With a standard resistor, Ref2 gets a fresh NumValue standard-resistance config in
            // auto range. The reference RTD config and the DUT SPRT configs below switch to
            // proportion mode to match.
            if (SprtDutTestConfig.EnableStandardRes)
            {
                StandardResistanceConfig funcConfig =
                    ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.NumValue) as StandardResistanceConfig;
                funcConfig.IsAutoRange = true;
                funcConfig.IsSuperThermometer = false;

                FunctionConfigList newConfigList = FunctionManager.Entity.Ref2.InternalChannel.FuncConfigList.Clone();
                newConfigList.CurrentFunctionConfigType = ElectricalFunctionType.NumValue;
                newConfigList.SetFunctionConfig(funcConfig);

                channelsConfigList[FunctionManager.Entity.Ref2] = newConfigList;

                FunctionChannelSettings settings = FunctionManager.Entity.Ref2.ChannelSettings;
                settings.FunctionChannelConfig.Enabled = true;
                channelsSettings[FunctionManager.Entity.Ref2] = settings;
            }
            // A reference whose ChannelIndex is 500 or more gets no electrical configuration in
            // this method.
            if (chRef.ChannelIndex < 500)
            {
                LANTAFEN.Module.Channels.FunctionChannel realCh = chRef.GetRefChannel(TestSensorType.SPRT);
                FunctionConfigList newConfigList0 = realCh.InternalChannel.FuncConfigList.Clone();

                // These assignments change chRef.EConfig in place before it is copied into the
                // cloned list.
                chRef.EConfig.IsAutoRange = true;
                if (chRef.EConfig is RTDConfig)
                {
                    (chRef.EConfig as RTDConfig).IsSuperThermometer = false;
                    (chRef.EConfig as RTDConfig).IsProportion = SprtDutTestConfig.EnableStandardRes;
                }
                newConfigList0.SetFunctionConfig(chRef.EConfig);
                newConfigList0.CurrentFunctionConfigType = chRef.EConfig.ElectricalFuncType;

                channelsConfigList[realCh] = newConfigList0;

                FunctionChannelSettings settings0 = realCh.ChannelSettings;
                settings0.FunctionChannelConfig.Enabled = true;
                channelsSettings[realCh] = settings0;
            }

            // Each DUT's stored config (ch.Value) is switched to auto range in place, then set
            // into a clone of its channel's config list.
            foreach (var ch in TaskInfo.ChannelUutConfigs)
            {
                FunctionConfigList newConfigList = ch.Key.InternalChannel.FuncConfigList.Clone();

                ch.Value.IsAutoRange = true;

                newConfigList.SetFunctionConfig(ch.Value);
                newConfigList.CurrentFunctionConfigType = ch.Value.ElectricalFuncType;
                // Only SPRT configs get the root-2 current flag and the fixed R400 sensor name;
                // other DUT function types are applied with no change except auto range.
                if (newConfigList.CurrentFunctionConfig is SPRTConfig)
                {
                    (newConfigList.CurrentFunctionConfig as SPRTConfig).IsSquareRooting2Current = isRoot2;
                    (newConfigList.CurrentFunctionConfig as SPRTConfig).IsSuperThermometer = false;
                    (newConfigList.CurrentFunctionConfig as SPRTConfig).IsProportion = SprtDutTestConfig.EnableStandardRes;
                    //执行统一的方式，在调用SPRT场合，明文指定传感器的类型
                    (newConfigList.CurrentFunctionConfig as SPRTConfig).SensorName = RTD.RTD_R400.Name;
                }
                channelsConfigList[ch.Key] = newConfigList;

                FunctionChannelSettings settings = ch.Key.ChannelSettings;
                settings.FunctionChannelConfig.Enabled = true;

                channelsSettings[ch.Key] = settings;
            }
            // SystemSettings.FilterWindow is a global setting, taken here from the DUT config
            // before the channels are applied.
            SystemSettings.FilterWindow = SprtDutTestConfig.FilterWindow;
            return FunctionManager.Entity.ApplyChannelSettings(channelsConfigList, channelsSettings, false);
        }

        /// <summary>
        /// Fixed-point counterpart: configures Ref1 as a four-wire PRT-type SPRTConfig on range
        /// index 0 with auto range, plus Ref2 as a standard resistor when enabled, and applies both
        /// in one call. Returns false without touching any channel when CurrentRunningUUT is null.
        /// </summary>
        private bool ApplyFixedTestChannelSettings(bool isRoot2)
        {
            if (CurrentRunningUUT != null)
            {
                FunctionChannel realCh = FunctionManager.Entity.Ref1;

                Dictionary<FunctionChannel, FunctionConfigList> channelsConfigList = new Dictionary<FunctionChannel, FunctionConfigList>();
                Dictionary<FunctionChannel, FunctionChannelSettings> channelsSettings = new Dictionary<FunctionChannel, FunctionChannelSettings>();
                FunctionConfigList newConfigList = realCh.InternalChannel.FuncConfigList.Clone();
                SPRTConfig config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.PRT) as SPRTConfig;
                config.Wire = Wires.Four;
                byte rangeIndex = 0;
                config.ElectricalRangeIndex = rangeIndex;
                config.IsAutoRange = true;
                config.IsProportion = false;
                // Here the standard resistor is used through the super-thermometer flag, and
                // proportion mode stays off. The comparison path does the reverse:
                // super-thermometer off, proportion set by EnableStandardRes.
                config.IsSuperThermometer = SprtDutTestConfig.EnableStandardRes;
                config.IsSquareRooting2Current = isRoot2;
                //执行统一的方式，在调用SPRT场合，明文指定传感器的类型
                config.SensorName = RTD.RTD_R400.Name;
                newConfigList.SetFunctionConfig(config);
                newConfigList.CurrentFunctionConfigType = config.ElectricalFuncType;
                channelsConfigList[realCh] = newConfigList;

                FunctionChannelSettings settings = realCh.ChannelSettings;
                settings.FunctionChannelConfig.Enabled = true;
                channelsSettings[realCh] = settings;

                if (SprtDutTestConfig.EnableStandardRes)
                {
                    FunctionConfigList newConfigList2 = chRs.InternalChannel.FuncConfigList.Clone();
                    StandardResistanceConfig config2 = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.NumValue) as StandardResistanceConfig;
                    config2.IsAutoRange = true;
                    // Ref2's config also carries the super-thermometer flag and the same root-2
                    // current flag as Ref1.
                    config2.IsSuperThermometer = true;
                    config2.IsSquareRooting2Current = isRoot2;
                    newConfigList2.SetFunctionConfig(config2);
                    newConfigList2.CurrentFunctionConfigType = ElectricalFunctionType.NumValue;
                    channelsConfigList[chRs] = newConfigList2;

                    FunctionChannelSettings settings2 = chRs.ChannelSettings;
                    settings2.FunctionChannelConfig.Enabled = true;
                    channelsSettings[chRs] = settings2;
                }
                SystemSettings.FilterWindow = SprtDutTestConfig.FilterWindow;
                return FunctionManager.Entity.ApplyChannelSettings(channelsConfigList, channelsSettings, false);
            }
            else
                return false;
        }


        /// <summary>
        /// Sets the DUT only when runningUUT is a TestChannelInfo; otherwise the previous DUT is
        /// kept. It then sets the starting setpoint, whose setter may rebuild refChannels, before
        /// running the comparison start.
        /// </summary>
        public override bool Start(object runningUUT, int startIndex)
        {
            if (runningUUT is TestChannelInfo)
            {
                CurrentRunningUUT = runningUUT as TestChannelInfo;
            }
            CurrentSetpointIndex = startIndex;
            return Start(); 
        }

        /// <summary>
        /// Always takes the comparison path. It applies comparison settings without root-2 current
        /// and, if they applied, resets loop and trip, subscribes scan events, marks data unsavable
        /// and begins reference reading. When applying fails it returns false with no events
        /// subscribed.
        /// </summary>
        public override bool Start()
        {
            if (ApplyCompareTestChannelSettings(false))
            {
                _currentLoopIndex = 0;
                _tripIndex = 0;
                RegisterEvents(true);
                dataSavable = false;

                SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                SystemSettings.FilterWindow = SprtDutTestConfig.FilterWindow;
                // The int cast drops any fractional part if the config holds a non-integer value.
                SystemSettings.Nplc = (int)SprtDutTestConfig.Nplc;
                StartCompareRefReading();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Unsubscribes scan events, stops the scan, sets Progress to Stop and ReadProgress to
        /// Waiting, sets setpoint and loop indexes to -1 and reports them, then stops the
        /// temperature controller. A controller with ControllerInfo is stopped through its
        /// heat-source entry; one without is stopped through its service.
        /// </summary>
        public override void Stop()
        {
            RegisterEvents(false);
            ScanScheduler.Entity.StopScan();
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.Stop;
            ReadProgress = ReadingProgress.Waiting;
            // Setting -1 goes through the overridden setter, so refChannels is rebuilt for Ref1
            // unless CurrentSetpoint still reports a comparison setpoint.
            CurrentSetpointIndex = -1;
            _currentLoopIndex = -1;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);

            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hs = this.TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    SensorTestManager.StopControllerConnection(hs, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }
        }

        /// <summary>
        /// Ends a comparison pass without leaving the setpoint. Unlike Stop, it also unsubscribes
        /// the reference source events, leaves CurrentSetpointIndex unchanged and sets ReadProgress
        /// to Stabilizing; only the loop index goes to -1.
        /// </summary>
        public void CompareStop()
        {
            RegisterEvents(false);
            RegisterRefSourceEvents(ReferenceChannel, false);

            ScanScheduler.Entity.StopScan();
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.Stop;
            ReadProgress = ReadingProgress.Stabilizing;

            _currentLoopIndex = -1;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);

            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hs=this.TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    SensorTestManager.StopControllerConnection(hs, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }          
        }

        /// <summary>
        /// Same sequence as Stop, except that Progress becomes Complete.
        /// </summary>
        public override void Complete()
        {
            RegisterEvents(false);

            ScanScheduler.Entity.StopScan();
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.Complete;
            ReadProgress = ReadingProgress.Waiting;
            CurrentSetpointIndex = -1;
            _currentLoopIndex = -1;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);

            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hs = this.TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    SensorTestManager.StopControllerConnection(hs, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }
        }

        /// <summary>
        /// Starts a fixed-point run on one DUT. Both branches set the DUT and setpoint, apply
        /// fixed-point settings (root-2 current only when isRoot2), reset loop and trip, subscribe
        /// events and start reference reading on Ref1. The normal branch also rebuilds
        /// refChannels[0] from a clone of the DUT with ChannelIndex 1 and sets FilterWindow and
        /// Nplc; the root-2 branch keeps the reference the index setter built.
        /// </summary>
        public bool StartFixedRoot2Test(object runningUUT, int startIndex, bool isRoot2)
        {
            IsRoot2Test = isRoot2;
            if (IsRoot2Test)
            {
                if (runningUUT is TestChannelInfo)
                {
                    CurrentRunningUUT = runningUUT as TestChannelInfo;
                }
                CurrentSetpointIndex = startIndex;
                if (ApplyFixedTestChannelSettings(isRoot2))
                {
                    _currentLoopIndex = 0;
                    _tripIndex = 0;
                    RegisterEvents(true);
                    dataSavable = false;

                    SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                    StartRefReading();
                    return true;
                }
                else
                    return false;
            }
            else
            {
                if (runningUUT is TestChannelInfo)
                {
                    CurrentRunningUUT = runningUUT as TestChannelInfo;
                }
                CurrentSetpointIndex = startIndex;
                if (ApplyFixedTestChannelSettings(false))
                {
                    // ApplyFixedTestChannelSettings returns true only when CurrentRunningUUT is
                    // set, so the clone always has a source. For a non-comparison setpoint,
                    // refChannels[0] exists because the setter built a one-element array.
                    TestChannelInfo tci1 = CurrentRunningUUT.Clone();
                    tci1.ChannelIndex = 1;
                    refChannels[0] = RunningRefChannel.CreateRunningRefChannel(tci1, TestSensorType.SPRT);

                    _currentLoopIndex = 0;
                    _tripIndex = 0;
                    RegisterEvents(true);
                    dataSavable = false;

                    SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                    SystemSettings.FilterWindow = SprtDutTestConfig.FilterWindow;
                    SystemSettings.Nplc = (int)SprtDutTestConfig.Nplc;
                    StartRefReading();
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Entry point for a comparison run of one setpoint; the caller's manager is passed by ref.
        /// Nothing happens when no running setpoint equals sp. Otherwise the reference/DUT
        /// arrangement wizard runs on a clone of the config, the clone is saved, and testManager is
        /// replaced by a new manager built from it that keeps the old TestData. Comparison settings
        /// are applied and the modal test form shown only after the module check and the pre-run
        /// dialog both pass.
        /// </summary>
        public static void StartCompareRunning(ref SprtRunningManager testManager, SetpointInfo sp)
        {            
            // Matching uses Equals, so a setpoint with several running passes, for example a
            // normal and a root-2 pass, yields several entries, and their order decides where the
            // run starts and ends.
            List<RunningSetpointInfo> runningPoints = testManager.TaskInfo.RunningSetpoints.RunningPoints.FindAll(x => x.SetpointInfo.Equals(sp));
            if (runningPoints.Count > 0)
            {
                TestConfig copiedConfig = testManager.TaskInfo.Config.Clone();
                if (StepTestSettings(ref copiedConfig, TestStep.SelectRef, sp))
                {
                    TestConfig.Save(copiedConfig);
                    var oldTestManager=testManager;
                    // The caller's variable now points to the new manager; the old one is disposed
                    // below, after its TestData has been handed over.
                    testManager = new SprtRunningManager(new TaskInfo(copiedConfig), testManager.TestData);
                    //出现运行设定点集和添加备用对应检定点设定点为null则无法开始运行。
                    //无备用的对应检定点添加则不可进入检定点运行故此存在
                    testManager.runningPoints = runningPoints;
                    // The run starts at the first matching running point.
                    // Entity_OnFunctionScanChannelChanged then steps the index by one until it
                    // reaches the RunningIndex of the last entry in runningPoints.
                    testManager.CurrentSetpointIndex = runningPoints[0].RunningIndex;
                    testManager._currentLoopIndex = 0;
                    testManager._tripIndex = 0;
                    oldTestManager.Dispose();
                    oldTestManager = null;
                    // If the module check or the pre-run dialog fails, the new config has already
                    // been saved and testManager replaced, but no channels are applied and no form
                    // is shown.
                    if (CheckOnlineFunctionModules(copiedConfig,sp))
                    {
                        if (PreTestRunning(copiedConfig,sp))
                        {
                            testManager.ApplyCompareTestChannelSettings(false);

                            SensorSPRTTestForm testForm = new SensorSPRTTestForm(testManager, runningPoints);
                            Control oldMainWinParentCtrl = null;
                            try
                            {
                                // The shared status bar is moved into the test form while it is
                                // open and put back after ShowDialog returns.
                                oldMainWinParentCtrl = ucStatusBar.Entity.Parent;
                                ucStatusBar.Entity.Parent = testForm;

                                testForm.ShowDialog();

                                // Loop and trip are reset after the form closes, so the manager
                                // the caller holds starts again from zero.
                                testManager._currentLoopIndex = 0;
                                testManager._tripIndex = 0;
                                ucStatusBar.Entity.Parent = oldMainWinParentCtrl;
                            }
                            finally
                            {
                                if (testForm != null) testForm.Dispose();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true without checking hardware when the task is SPRT and has no comparison
        /// setpoint. Otherwise every nonzero module index that sp uses must belong to an installed
        /// module whose electric category matches TestModuleCategory. Example: indexes {0, 2, 3}
        /// with module 3 absent → 0 is skipped, 2 passes, 3 returns false.
        /// </summary>
        private static bool CheckOnlineFunctionModules(TestConfig config, SetpointInfo sp)
        {
            List<FunctionModule> modules = FunctionManager.Entity.GetAllModules();            
            bool showWarning;
            if (config.TestChannelInfoConfig.TestType == TestSensorType.SPRT)
            {
                showWarning = null != config.SetpointsInfo.SetpointsInfo.Find(x => x.TestMethod == SPRTTestMethod.ComparisonMethod);
            }
            else
                showWarning = true;

            if (!showWarning)
            {
                return true;
            }
            else
                foreach (byte moduleIndex in config.TestModules(sp.Index))
                {
                    if (moduleIndex != 0)
                    {
                        //如果有模块未安装，返回
                        FunctionModule module = modules.Find(x => x.ModuleIndex == moduleIndex);
                        if (module == null)
                        {
                            return false;
                        }
                        //如果通道类型不匹配
                        if (module.ElectricModule.Category != config.TestChannelInfoConfig.TestModuleCategory)
                            return false;
                    }
                }
            return true;
        }
        /// <summary>
        /// Shows the pre-run dialog for the setpoint and returns true only when it closes with OK;
        /// a null config returns false without showing it.
        /// </summary>
        private static bool PreTestRunning(TestConfig config, SetpointInfo setpoint)
        {
            if (config == null) return false;
            bool flag = false;

            PreRunTestForm _form = new PreRunTestForm(config,setpoint.Index);
            try
            {
                if (_form.ShowDialog() == DialogResult.OK)
                {
                    flag = true;
                }
            }
            finally
            {
                if (_form != null) _form.Dispose();
            }

            return flag;
        }
        
        /// <summary>
        /// 测试设置窗口 循环调用直到成功返回或取消
        /// </summary>
        /// <param name="config"></param>
        /// <param name="step"></param>
        /// <param name="setpoint"></param>
        /// <returns></returns>
        private static bool StepTestSettings(ref TestConfig config,TestStep step, SetpointInfo setpoint)
        {
            // The reference step on OK moves on to the DUT step. The DUT step returns true on OK,
            // goes back to the reference step on No and returns false on Cancel. Each OK or No
            // first copies the form's Config into config.TestChannelInfoConfig. At the reference
            // step, No keeps those edits but returns false. Trace: Ref OK → DUT No → Ref OK → DUT
            // OK returns true, with the call stack two levels deeper for each step back.
            bool flag = false;

            if (config == null || config.TestChannelInfoConfig == null)
            {
                return false;
            }
            DialogResult dlt = DialogResult.Cancel;
            switch (step)
            {
                case TestStep.SelectRef:
                    using (ChannelsModuleArrangeForm arrangeForm = new ChannelsModuleArrangeForm(ArrangeType.Reference,config.TestChannelInfoConfig,setpoint))
                    {
                        dlt = arrangeForm.ShowDialog();
                        if (dlt == DialogResult.OK || dlt == DialogResult.No)
                        {
                            flag = true;
                            config.TestChannelInfoConfig = arrangeForm.Config;
                        }
                    }
                    if (flag)
                    {
                        switch (dlt)
                        {
                            case DialogResult.OK:
                                return StepTestSettings(ref config, TestStep.DUTArrange,setpoint);
                        }
                    }
                    break;
                case TestStep.DUTArrange:
                    using (ChannelsModuleArrangeForm arrangeForm = new ChannelsModuleArrangeForm(ArrangeType.DUT, config.TestChannelInfoConfig,setpoint))
                    {
                        dlt = arrangeForm.ShowDialog();
                        if (dlt == DialogResult.OK || dlt == DialogResult.No)
                        {
                            flag = dlt == DialogResult.OK;
                            config.TestChannelInfoConfig = arrangeForm.Config;
                        }
                    }
                    switch (dlt)
                    {
                        case DialogResult.OK:
                            return true;
                        case DialogResult.No:

                            return StepTestSettings(ref config, TestStep.SelectRef,setpoint);
                        case DialogResult.Cancel:
                            return false;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Ends a fixed-point scan: stops scanning, allows saving, sets Complete and Waiting,
        /// resets setpoint index, loop and trip to 0, and clears CurrentScanList.
        /// </summary>
        protected override void CompeleteScan()
        {            
            ScanScheduler.Entity.StopScan();
            dataSavable = true;
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.Complete;
            ReadProgress = ReadingProgress.Waiting;
            CurrentSetpointIndex = 0;
            _currentLoopIndex = 0;
            _tripIndex = 0;
            CurrentScanList = new List<LANTAFEN.Module.Channels.FunctionChannel>();
        }

        /// <summary>
        /// Ends a comparison pass. It works like CompeleteScan, but also unsubscribes the reference
        /// source events, sets ReadProgress to Stabilizing and leaves CurrentSetpointIndex where it
        /// is.
        /// </summary>
        protected void CompeleteCompareScan()
        {
            RegisterRefSourceEvents(ReferenceChannel, false);
            ScanScheduler.Entity.StopScan();
            dataSavable = true;
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.Complete;
            ReadProgress = ReadingProgress.Stabilizing;
            _currentLoopIndex = 0;
            _tripIndex = 0;
            CurrentScanList = new List<LANTAFEN.Module.Channels.FunctionChannel>();
        }

        /// <summary>
        /// The next-setpoint step here only ends the current comparison pass; it does not advance
        /// the index.
        /// </summary>
        public override void NextSetpointStep()
        {
            CompeleteCompareScan();
        }

        public override void PrevSetpointStep()
        {

            // Picks the stop that matches the current setpoint's method; CurrentSetpoint must be
            // non-null.
            if (CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
            {
                CompareStop();
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Reference reading for fixed-point runs: only statistics[0] is reset and only Ref1 is
        /// scanned. Progress becomes RefReading before the scan starts, so the first events are
        /// handled as reference data. The controller is started even when the running setpoint is
        /// missing, but then no scan is started.
        /// </summary>
        private void StartRefReading()
        {
            for (int i = 0; i < 1; i++)
            {
                if (statistics[i] != null)
                {
                    statistics[i].Clear();
                }
                statistics[i] = new StatisticsData();
            }
            List<FunctionChannel> chs = new List<FunctionChannel>();
            chs.Add(TestChannel);

            ScanScheduler.Entity.StopScan();
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.RefReading;
            ReadProgress = ReadingProgress.Waiting;

            StartNewControllerConnection();
            StartControl();

            // 100 ms pause after control starts and before the new scan begins.
            Thread.Sleep(100);
            RunningSetpointInfo sp = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            if (sp != null)
            {
                ScanScheduler.Entity.StartScan(0, 1, sp.SetpointInfo.SampleInterval, chs.ToArray());
            }
            // Baseline for the time deltas the stability statistics record with each reference
            // reading.
            refLastUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Reference reading for comparison runs: resets both statistics slots and takes the
        /// current setpoint's reading reference channels, leaving refChannels unchanged when that
        /// list is empty. It scans the function channels related to those references, plus Ref2
        /// when a standard resistor is enabled and the reference is an electrical RTD channel. The
        /// scan uses interval 0 and ReadProgress is Stabilizing.
        /// </summary>
        private void StartCompareRefReading()
        {
            for (int i = 0; i < 2; i++)
            {
                if (statistics[i] != null)
                {
                    statistics[i].Clear();
                }
                statistics[i] = new StatisticsData();
            }
            List<FunctionChannel> chs = new List<FunctionChannel>();
            List<RunningRefChannel> rchs = TaskInfo.GetReadingRefenceChannels(CurrentSetpoint.SetpointInfo.Index);
            if (rchs.Count > 0)
            {
                refChannels = rchs.ToArray();
            }

            chs.AddRange(TaskInfo.GetRelationFunctionChs(rchs.ToArray()));

            // Only a temperature-source reference has its source events subscribed; CompareStop
            // and CompeleteCompareScan unsubscribe them.
            if (ReferenceChannel is RunningRefTempSource)
            {
                RegisterRefSourceEvents(ReferenceChannel, true);
            }

            if (TaskInfo.Config.TestChannelInfoConfig.EnableStandardRes
                && (ReferenceChannel is RunningRefElecChannel)                
                && (ReferenceChannel.ChTestInfo.EConfig is RTDConfig))
            {
                chs.Add(FunctionManager.Entity.Ref2);
            }
            ScanScheduler.Entity.StopScan();
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.RefReading;
            ReadProgress = ReadingProgress.Stabilizing;

            StartNewControllerConnection();
            StartControl();

            Thread.Sleep(100);            
            ScanScheduler.Entity.StartScan(0, 1, 0, chs.ToArray());
            refLastUpdateTime = DateTime.Now;
        }

        public override void StartTestReading()
        {
            List<FunctionChannel> chs = new List<FunctionChannel>();
            // Fixed-point setpoints scan Ref1 only. Comparison setpoints scan the channels
            // TaskInfo lists for the setpoint, using the return-trip list when TripIndex is not 0.
            if (CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
            {
                chs.Add(TestChannel);               

            }
            else
            {
                bool isReturnTrip = TripIndex != 0;
                TaskInfo.GetReadingChannels(CurrentSetpoint.SetpointInfo.Index, out chs,isReturnTrip);                

            }
            // CurrentScanList records the list so the reading handler can recognise the last
            // channel of a pass.
            CurrentScanList = chs;
            Progress = LANTAFEN.Apps.SensorTest.RunningProgress.TestReading;
            // Progress is already TestReading when PreReadRefDatas runs and before any event from
            // the new scan arrives.
            PreReadRefDatas();
            // Stop, pause and restart run on a separate foreground thread, so this method, which
            // is called from scan and reference handlers, returns before the scheduler restarts.
            // Being foreground, the thread keeps the process alive until it finishes. The scan is
            // started with first argument 1 (reference reading passes 0) and the task's ScanCount
            // as its count.
            new Thread(() =>
                {
                    ScanScheduler.Entity.StopScan();
                    Thread.Sleep(100);
                    RunningSetpointInfo sp = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                    if (sp != null)
                    {
                        ScanScheduler.Entity.StartScan(1, TaskInfo.RunningInfo.ScanCount, sp.SetpointInfo.SampleInterval, chs.ToArray());
                    }
                }) { IsBackground = false }.Start();

        }

        private void PreReadRefDatas()
        {
            // Only for a comparison setpoint with a temperature-source reference: the source's
            // current temperature is stored once at the start of test reading. It goes under the
            // reference id as a normal reading and under every DUT id with the standard flag set,
            // the same way scanned electrical reference readings are filed.
            if (CurrentSetpoint != null && CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
            {
                if (ReferenceChannel != null && ReferenceChannel is RunningRefTempSource)
                {
                    TestChannelInfo ch = ReferenceChannel.ChTestInfo;
                    // Both values of the cell are the reference's PVTemperature.
                    DataCell data = new DataCell(ReferenceChannel.PVTemperature, ReferenceChannel.PVTemperature);
                    testData.AddPoint(ch.Id.ToString(), CurrentSetpoint.SetpointInfo.Index, _currentLoopIndex,
                        TripIndex == 0, data, false, IsRoot2Test);
                    foreach (TestChannelInfo ch1 in TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo)
                        testData.AddPoint(ch1.Id.ToString(), CurrentSetpoint.SetpointInfo.Index, _currentLoopIndex,
                            TripIndex == 0, data, true, IsRoot2Test);
                    SetTestRefReadingDataReceived(CurrentSetpointIndex, CurrentLoopIndex, TripIndex, ReferenceChannel, data);
                }
            }
        }
        public override bool CheckTestData()
        {
            // True only when, for every running setpoint and every DUT, both the reading
            // collection and the standard collection (third argument true) exist and are
            // non-empty; the first gap returns false. With no DUTs or no running setpoints the
            // result is true.
            List<string> dutIds = TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ConvertAll(x => x.Id.ToString());
            for (int i = 0; i < TaskInfo.RunningSetpoints.Count; i++)
            {
                foreach (string id in dutIds)
                {
                    DataCollection dataCollection = TestData.GetTestResult(id, TaskInfo.RunningSetpoints.GetSetpoint(i).SetpointInfo.Index, false, false);
                    DataCollection standardCollection = TestData.GetTestResult(id, TaskInfo.RunningSetpoints.GetSetpoint(i).SetpointInfo.Index, true, false);
                    if (dataCollection != null && standardCollection != null)
                    {
                        DataCell[] dataCell = dataCollection.GetAllDataCell();
                        DataCell[] standardCell = standardCollection.GetAllDataCell();
                        if (dataCell != null && dataCell.Length > 0 
                            && standardCell != null && standardCell.Length > 0)
                        {
                            continue;
                        }
                    }
                    return false;
                }
            }
            return true;
        }

        public bool CheckReadingData()
        {
            // Returns true as soon as one DUT has complete data across all running setpoints, and
            // false when none does. isLost starts true for each DUT and is cleared by the first
            // missing set, which also breaks the setpoint loop; each continue moves on to the next
            // setpoint. When the config says a setpoint has root-2 data, the root-2 collections
            // (last argument true) must also be non-empty.
            List<string> dutIds = TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ConvertAll(x => x.Id.ToString());
            foreach (string id in dutIds)
            {
                bool isLost = true;
                for (int i = 0; i < TaskInfo.RunningSetpoints.Count; i++)
                {
                    RunningSetpointInfo setpoint = TaskInfo.RunningSetpoints.GetSetpoint(i);
                    // Fixed-point setpoints take the standard from the DUT's own standard
                    // collection.
                    if (setpoint.SetpointInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
                    {
                        DataCollection dataCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, false, false);
                        DataCollection standardCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, true, false);
                        if (dataCollection != null && standardCollection != null)
                        {
                            DataCell[] dataCell = dataCollection.GetAllDataCell();
                            DataCell[] standardCell = standardCollection.GetAllDataCell();
                            if (dataCell != null && dataCell.Length > 0
                                && standardCell != null && standardCell.Length > 0)
                            {
                                if (SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(
                                    TaskInfo.RunningSetpoints.GetSetpoint(i).SetpointInfo,
                                    TaskInfo.Config.SetpointsInfo))
                                {
                                    DataCollection root2DataCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, false, true);
                                    DataCollection root2StandardCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, true, true);
                                    if (root2DataCollection == null || root2StandardCollection == null)
                                    {
                                        isLost = false;
                                        break;
                                    }
                                    if (root2DataCollection != null && root2StandardCollection != null)
                                    {
                                        DataCell[] root2DataCell = root2DataCollection.GetAllDataCell();
                                        DataCell[] root2StandardCell = root2StandardCollection.GetAllDataCell();
                                        if (root2DataCell != null && root2DataCell.Length > 0
                                            && root2StandardCell != null && root2StandardCell.Length > 0)
                                        {
                                            continue;
                                        }
                                        isLost = false;
                                        break;
                                    }
                                }
                                else
                                    continue;
                            }
                            else
                            {
                                isLost = false;
                                break;
                            }
                        }
                        else
                        {
                            isLost = false;
                            break;
                        }
                    }
                    else
                    {
                        // Comparison readings are checked against the electrical reference stored
                        // under REF1CHANNEL_NAME, read as a normal, non-standard collection.
                        string fixedCh = TestData.REF1CHANNEL_NAME;
                        DataCollection dataCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, false, false);
                        DataCollection standardCollection = TestData.GetTestResult(fixedCh.ToString(), setpoint.SetpointInfo.Index, false, false);
                        if (dataCollection != null && standardCollection != null)
                        {
                            DataCell[] dataCell = dataCollection.GetAllDataCell();
                            DataCell[] standardCell = standardCollection.GetAllDataCell();
                            if (dataCell != null && dataCell.Length > 0
                                && standardCell != null && standardCell.Length > 0)
                            {
                                if (SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(
                                    setpoint.SetpointInfo,
                                    TaskInfo.Config.SetpointsInfo))
                                {
                                    DataCollection root2DataCollection = TestData.GetTestResult(id, setpoint.SetpointInfo.Index, false, true);
                                    DataCollection root2StandardCollection = TestData.GetTestResult(fixedCh.ToString(), setpoint.SetpointInfo.Index, false, true);
                                    if (root2DataCollection == null || root2StandardCollection == null)
                                    {
                                        isLost = false;
                                        break;
                                    }
                                    if (root2DataCollection != null && root2StandardCollection != null)
                                    {
                                        DataCell[] root2DataCell = root2DataCollection.GetAllDataCell();
                                        DataCell[] root2StandardCell = root2StandardCollection.GetAllDataCell();
                                        if (root2DataCell != null && root2DataCell.Length > 0
                                            && root2StandardCell != null && root2StandardCell.Length > 0)
                                        {
                                            continue;
                                        }
                                        isLost = false;
                                        break;
                                    }
                                }
                                else
                                    continue;
                            }
                            else
                            {
                                isLost = false;
                                break;
                            }
                        }
                        else
                        {
                            isLost = false;
                            break;
                        }
                    }
                }
                if (isLost)
                {
                    return true;
                }
            }
            return false;
        }
        #region 测试数据保存与分析
        /// <summary>
        /// 获取测试结果列表
        /// </summary>
        /// <returns></returns>
        public override List<DUTResults> GetTestReaingResults()
        {
            // chRefs is keyed by position in the setpoint list: comparison setpoints map to their
            // reference channels, and others map to a one-element array holding null.
            List<DUTResults> rows = new List<DUTResults>();
            DUTConfig dutInfo = TaskInfo.Config.TestChannelInfoConfig;
            Dictionary<int, TestChannelInfo[]> chRefs = new Dictionary<int, TestChannelInfo[]>();
            for (int i = 0; i < TaskInfo.Config.SetpointsInfo.Count; i++)
            {
                SetpointInfo sp = TaskInfo.Config.SetpointsInfo.GetSetpoint(i);
                if (sp.TestMethod == SPRTTestMethod.ComparisonMethod)
                {
                    chRefs[i] = TaskInfo.Config.SetpointsInfo.GetSetpointRefChannels(i);
                }
                else
                    chRefs[i] = new TestChannelInfo[] { null };
            }            
            foreach (var item in dutInfo.TestChannelsInfo)
            {
                // Only DUTs that pass testData.CheckDataCount for the setpoints, loop count and
                // config become DUTSprtResults. Each is built from four GetChannelResults sets,
                // one for each combination of the two flags; other DUTs are left out.
                if (testData.CheckDataCount(item.Id.ToString(), TaskInfo.Config.SetpointsInfo,
                    TaskInfo.RunningInfo.LoopCount, SprtDutTestConfig))
                {
                    DUTResults dutResult = new DUTSprtResults(chRefs, item, 
                        TaskInfo.RunningInfo, 
                        testData.GetChannelResults(item.Id.ToString(), true,false),
                        testData.GetChannelResults(item.Id.ToString(), false,false),
                        testData.GetChannelResults(item.Id.ToString(), true,true),
                        testData.GetChannelResults(item.Id.ToString(), false,true),false,
                        TaskInfo.Config.SetpointsInfo);
                    rows.Add(dutResult);
                }
            }
            return rows;
        }

        /// <summary>
        /// 测试结果保存
        /// </summary>
        /// <param name="coefficientResults">置零后系数计算结果</param>
        /// <param name="saveLocal">保存本地与否</param>
        /// <param name="saveUDisk">保存U盘与否</param>
        /// <returns></returns>
        public override bool ResultSave(Dictionary<ushort, CoefficientResult> coefficientResults, bool saveLocal, bool saveUDisk)
        {            
            // A run that is still reading is stopped first. A pending temp-data writer thread is
            // then aborted, with any exception ignored, before results are gathered.
            if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.RefReading || Progress == LANTAFEN.Apps.SensorTest.RunningProgress.TestReading)
            {
                this.Stop();
            }
            if (thReadingWriter != null)
            {
                try
                {
                    thReadingWriter.Abort();
                }
                catch { }
                finally
                {
                    thReadingWriter = null;
                }
            }
            List<DUTResults> testResults = GetTestReaingResults();
            bool flag = true;
            // Each file type is written only when requested; flag ends false if any requested
            // write failed, and the temp file is deleted only while flag is still true.
            List<SEPBDataSaveModel> sepbResult = DataStorageHelper.Entity.GetPBFiles(TaskInfo.Config, testResults, coefficientResults);
            //save sepb rule file on local harddisk
            if (saveLocal)
            {
                flag = flag && DataStorageHelper.Entity.WriteToPBFiles(sepbResult, TaskInfo.Config);
            }
            //save report file on u disk           
            if (saveUDisk)
            {
                // The write call comes before && flag, so the CSV write still runs after a failed
                // local write.
                flag = DataStorageHelper.Entity.WriteToCSVFiles(sepbResult, TaskInfo.Config) && flag;
            }
            //删除临时文件
            if (flag)
            {
                DataStorageHelper.Entity.DeleteTempFile(TaskInfo.Config.ConfigFileName);
            }
            return flag;
        }
        #endregion

        public override int GetTestRowIndex(int spIndex, int loopIndex, int tripIndex)
        {
            // Comparison setpoints use row 0, or row 1 for a root-2 pass; fixed-point setpoints
            // use their RunningIndex; an unknown index gives -1. Example: a comparison setpoint
            // with IsRoot2 → 1; a fixed-point setpoint with RunningIndex 4 → 4.
            RunningSetpointInfo sp= TaskInfo.RunningSetpoints.GetSetpoint(spIndex);
            if (sp != null)
            {
                if (sp.SetpointInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
                {
                    if (sp.IsRoot2)
                    {
                        return 1;
                    }
                    else
                        return 0;
                }
                else
                    return sp.RunningIndex;
            }
            else
                return -1;
        }
        protected override void RegisterEvents(bool value)
        {
            // Each handler is removed before it is added, so repeated calls with true still leave
            // a single subscription. Removing a handler that is not attached has no effect, and
            // delegates made from the same instance method compare equal, so a new delegate
            // removes the old one.
            if (value)
            {
                ScanScheduler.Entity.OnScanSchedulerChannelChanged -= new OnScanSchedulerChannelChangedEventHandler(Entity_OnFunctionScanChannelChanged);
                ScanScheduler.Entity.OnScanSchedulerChannelChanged += new OnScanSchedulerChannelChangedEventHandler(Entity_OnFunctionScanChannelChanged);

                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged -= new OnScanSchedulerChannelProgressChangedEventHandler(Entity_OnFunctionScanChannelProgressChanged);
                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged += new OnScanSchedulerChannelProgressChangedEventHandler(Entity_OnFunctionScanChannelProgressChanged);
            }
            else
            {
                ScanScheduler.Entity.OnScanSchedulerChannelChanged -= new OnScanSchedulerChannelChangedEventHandler(Entity_OnFunctionScanChannelChanged);
                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged -= new OnScanSchedulerChannelProgressChangedEventHandler(Entity_OnFunctionScanChannelProgressChanged);
            }

            if (value)
            {
                LANTAFEN.Module.Channels.FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
                LANTAFEN.Module.Channels.FunctionManager.Entity.OnScanDataReceived += new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);                
            }
            else
            {
                LANTAFEN.Module.Channels.FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
        }

        private void Entity_OnScanDataReceived(object sender, List<FunctionChannel> channels)
        {
            // During test reading only the first channel of each batch is checked. If its name
            // contains the reference's name (a substring match), its trimmed sensor value and PV,
            // with TV and FV or NaN when absent, become the reference's process values.
            if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.TestReading && channels.Count>0)
            {
                FunctionChannel item= channels[0];
                var data = new DataCell(item.InternalChannel.SensorTrimmedVar, item.PV);
                if (ReferenceChannel != null && item.Name.Contains(ReferenceChannel.Name))
                {
                    double tv = item.TV != null ? item.TV.Value : double.NaN;
                    double fv = item.FV != null ? item.FV.Value : double.NaN;
                    ReferenceChannel.SetProcessValues(data.TempValueCelsius, data.ElectricalValue, tv, fv);                    
                }
            }
        }

        private void Entity_OnFunctionScanChannelProgressChanged(SchedulerProgress progress)
        {

            // ReadProgress follows the scheduler only during test reading; during reference
            // reading the stability logic sets it.
            if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.TestReading)
            {
                switch (progress)
                {
                    case SchedulerProgress.Reading:
                        ReadProgress = ReadingProgress.Reading;
                        break;
                    case SchedulerProgress.Stabilizing:
                        ReadProgress = ReadingProgress.Stabilizing;
                        break;
                    case SchedulerProgress.Waiting:
                        ReadProgress = ReadingProgress.Waiting;
                        break;
                }
            }
        }

        /// <summary>
        /// Main reading handler, called with the channel whose scan just finished and its samples.
        /// pvs and svs are averaged; e.g. PVs 0.01 and 0.03 give 0.02. The cell pairs the averaged
        /// trimmed sensor value with a temperature: the channel's own PV when it is the electrical
        /// reference's channel, otherwise the reference's latest temperature in °C. So each DUT
        /// reading carries the reference temperature at that moment.
        /// </summary>
        private void Entity_OnFunctionScanChannelChanged(LANTAFEN.Module.Channels.FunctionChannel preChannel, List<TVar> pvs, List<TVar> svs)
        {
            // A batch with no channel or no PV samples is ignored.
            if (preChannel != null && pvs.Count > 0)
            {
                double pv = pvs.ConvertAll(x => x.Value).Average();
                double sv = svs.ConvertAll(x => x.Value).Average();
                TVar pvTemp = new TVar(preChannel.PV.Unit, preChannel.PV.Digits, preChannel.PV.Decimals, pv);
                TVar stdTemp = new TVar(TemperatureUnit.C, ReferenceChannel.PV.Digits, ReferenceChannel.PV.Decimals, ReferenceChannel.PVTemperature);
                TVar svTemp = new TVar(preChannel.InternalChannel.SensorTrimmedVar.Unit, preChannel.InternalChannel.SensorTrimmedVar.Digits, preChannel.InternalChannel.SensorTrimmedVar.Decimals, sv);
                DataCell newData;
                if (ReferenceChannel is RunningRefElecChannel
                    && (preChannel).Equals((ReferenceChannel as RunningRefElecChannel).RunningChannel))
                {
                    newData = new DataCell(svTemp, pvTemp);
                }
                else 
                {
                    newData = new DataCell(svTemp, stdTemp);
                }
                if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.RefReading)
                {
                    // During reference reading only the reference's own scans feed stability; data
                    // from other channels goes to SetTestChannelDataReceived without being stored.
                    if (preChannel.Name.Equals(ReferenceChannel.Name))
                    {
                        double tv = preChannel.TV != null ? preChannel.TV.Value : double.NaN;
                        double fv = preChannel.FV != null ? preChannel.FV.Value : double.NaN;
                        ReferenceChannel.SetProcessValues(newData.TempValueCelsius, newData.ElectricalValue, tv, fv);
                        statistics[0].AddPoint(preChannel.UpdateTime - refLastUpdateTime, newData.TempValueCelsius);
                        refLastUpdateTime = preChannel.UpdateTime;
                        //判断是否达到稳定
                        RunningSetpointInfo setpoint = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                        // StabilityTime is in minutes and ResidenceSeconds in seconds;
                        // GetStandardDeviationStable also outputs stableTime, which the branch
                        // below compares.
                        TimeSpan stabilityTime = new TimeSpan(0, setpoint.SetpointInfo.StabilityTime, 0);
                        int residenceTimeSpan = Convert.ToInt32(setpoint.SetpointInfo.ResidenceSeconds);
                        double stableTime = 0;
                        bool isStable = statistics[0].GetStandardDeviationStable(stabilityTime, setpoint.SetpointInfo.StabilityTolerance,
                            setpoint.SetpointInfo.ResidenceSeconds, out stableTime);
                        // While still Waiting, ReadProgress moves to Stabilizing once stableTime
                        // exceeds SelfHeatStabilizingTime in a root-2 test, or the residence
                        // seconds otherwise; e.g. with residence 300, a stableTime of 300.5
                        // switches it.
                        if (ReadProgress == ReadingProgress.Waiting)
                        {
                            if (IsRoot2Test)
                            {
                                if (stableTime > SprtDutTestConfig.SelfHeatStabilizingTime)
                                {
                                    ReadProgress = ReadingProgress.Stabilizing;
                                }
                            }
                            else
                            {
                                if (stableTime > residenceTimeSpan)
                                {
                                    ReadProgress = ReadingProgress.Stabilizing;
                                }
                            }
                        }
                        // Once stable, StartTestReading sets Progress to TestReading, so the next
                        // events take the test-reading branch.
                        if (isStable)
                        {
                            ReferenceChannel.SetRefStable(true);
                            StartTestReading();
                        }
                        else
                        {
                            ReferenceChannel.SetRefStable(false);
                        }
                    }
                    else //在参考读取时，如果有DUT有数据，发送参考读数测试时
                    {
                        SetTestChannelDataReceived(CurrentSetpointIndex, CurrentLoopIndex, preChannel, newData);
                    }
                }
                else if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.TestReading)
                {
                    var sprtDutTestConfig = this.TaskInfo.Config.TestChannelInfoConfig as SprtDUTConfig;
                    if (CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
                    {
                        // DUTs are found by the channel's internal index in
                        // SprtDutTestConfig.TestChannels and stored as normal readings.
                        if (SprtDutTestConfig.TestChannels.ContainsKey(
                            preChannel.InternalChannel.InternalChannelIndex))
                        {
                            TestChannelInfo ch = SprtDutTestConfig.TestChannels[
                                preChannel.InternalChannel.InternalChannelIndex];
                            testData.AddPoint(ch.Id.ToString(), CurrentSetpoint.SetpointInfo.Index,
                                _currentLoopIndex,
                                TripIndex == 0, newData,false, IsRoot2Test);

                            SetTestReadingDataReceived(CurrentSetpointIndex, CurrentLoopIndex, TripIndex, preChannel, newData);
                        }
                        else if (ReferenceChannel is RunningRefElecChannel 
                            && (ReferenceChannel as RunningRefElecChannel).RunningChannel.Equals(preChannel))
                        {
                            // The electrical reference's reading is stored under REF1CHANNEL_NAME
                            // and also as the standard value of every DUT, which is what
                            // CheckReadingData and CheckTestData look up.
                            testData.AddPoint(TestData.REF1CHANNEL_NAME, CurrentSetpoint.SetpointInfo.Index, _currentLoopIndex,
                                TripIndex == 0, newData, false, IsRoot2Test);
                            foreach (TestChannelInfo ch in TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo)
                                testData.AddPoint(ch.Id.ToString(), CurrentSetpoint.SetpointInfo.Index, _currentLoopIndex,
                                    TripIndex == 0, newData, true, IsRoot2Test);
                            SetTestRefReadingDataReceived(CurrentSetpointIndex, CurrentLoopIndex, TripIndex, ReferenceChannel, newData);
                        }
                    }
                    else if (CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
                    {
                        // Fixed-point readings are filed under CurrentRunningUUT, since only Ref1
                        // is scanned in that mode.
                        testData.AddPoint(CurrentRunningUUT.Id.ToString(), CurrentSetpoint.SetpointInfo.Index,
                                _currentLoopIndex,
                                TripIndex == 0, newData,false, IsRoot2Test);
                        SetTestReadingDataReceived(CurrentSetpointIndex, CurrentLoopIndex, TripIndex, preChannel, newData);

                    }

                    // When the last channel of CurrentScanList reports, the pass ends. The guard
                    // blocks a second entry while this block runs. Readings so far are written to
                    // the temp file on a background thread, kept in thReadingWriter so ResultSave
                    // can abort it, and loop and trip return to 0.
                    if (preChannel.Equals(CurrentScanList.Last())&&!listLastLocker)
                    {
                        listLastLocker = true;
                        thReadingWriter = new Thread(delegate()
                        {
                            DataStorageHelper.Entity.WriteTempReadingData(TaskInfo.Config.ConfigFileName, testData);
                            
                        });
                        thReadingWriter.IsBackground = true;
                        thReadingWriter.Start();
                        _tripIndex = 0;
                        _currentLoopIndex = 0;
                        // Fixed-point runs complete after one pass. Comparison runs complete when
                        // the current running index equals the last runningPoints entry's
                        // RunningIndex. E.g. with entries 3, 4, 5: at 3 and 4 the index steps by
                        // one, settings are reapplied for the new root-2 flag and reference
                        // reading restarts; at 5 the scan completes.
                        if (CurrentSetpoint.SetpointInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
                        {
                            CompeleteScan();
                        }
                        else
                        {
                            RunningSetpointInfo lastRunningSetpoint = runningPoints.Last();
                            if (CurrentSetpoint.RunningIndex == lastRunningSetpoint.RunningIndex)
                            {
                                CompeleteCompareScan();
                            }
                            else
                            {
                                // Moving to the next running setpoint also sets IsRoot2Test from
                                // it, so readings taken after this are filed under the root-2 data
                                // set, and read at the root-2 current, whenever that setpoint is a
                                // root-2 pass.
                                CurrentSetpointIndex+=1;
                                this.IsRoot2Test = CurrentSetpoint.IsRoot2;
                                ApplyCompareTestChannelSettings(IsRoot2Test);
                                StartCompareRefReading();
                                
                            }
                        }
                        // The new indexes are reported on every path, including after completion.
                        SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);

                        listLastLocker = false;
                        
                    }
                }
            }
        }

        protected override void ch_OnFunctionValueReceived(RunningRefChannel ch)
        {
            // During reference reading, each update from the reference adds a statistics point.
            // Stability is judged by GetStable against the running setpoint's target, target
            // tolerance and stability tolerance over StabilityTime minutes. Test reading starts
            // only after the reference has stayed stable longer than ResidenceSeconds: e.g. with
            // residence 300, nothing happens at 250 s of stability, and at 301 s StartTestReading
            // runs.
            if (Progress == LANTAFEN.Apps.SensorTest.RunningProgress.RefReading)
            {
                TVar pv = new TVar(ch.PV.Unit, ch.PV.Digits, ch.PV.Decimals, ch.PV.Value);
                // The PV fills both halves of the cell.
                DataCell newData = new DataCell(pv, pv);
                if (ch.Name.Equals(ReferenceChannel.Name))
                {
                    double tv = ch.TV != null ? ch.TV.Value : double.NaN;
                    double fv = ch.FV != null ? ch.FV.Value : double.NaN;                    
                    statistics[0].AddPoint(ch.UpdateTime - refLastUpdateTime, newData.TempValueCelsius);
                    refLastUpdateTime = ch.UpdateTime;
                    RunningSetpointInfo sp = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                    TimeSpan stabilityTime = new TimeSpan(0, sp.SetpointInfo.StabilityTime, 0);
                    if (statistics[0].GetStable(stabilityTime, sp.Setpoint, sp.SetpointInfo.TargetTolerance, sp.SetpointInfo.StabilityTolerance))
                    {
                        ReferenceChannel.SetRefStable(true);
                        if (ReferenceChannel.StabledTime.TotalSeconds > sp.SetpointInfo.ResidenceSeconds)
                        {
                            StartTestReading();
                        }
                    }
                    else
                    {
                        ReferenceChannel.SetRefStable(false);
                    }                    
                }
            }
        }

        public static bool ResultSave(TaskInfo task, List<DUTResults> results,
            Dictionary<string, CoefficientResult> coefficientResults,
            Dictionary<string, double> selfHeadtResult,
            Dictionary<string, CoefficientResult> zeroPowerCoefficientsResults,
            bool saveLocal, bool saveUDisk)
        {
            // Static save for results computed elsewhere: builds the PB models including
            // self-heating and zero-power coefficient results, writes the requested local and U
            // disk files, and returns false if any requested write failed.
            bool flag = true;
            List<SEPBDataSaveModel> sepbResult = DataStorageHelper.Entity.GetPBFiles(
                task.Config, results, coefficientResults, 
                selfHeadtResult,zeroPowerCoefficientsResults);
            //save sepb rule file on local harddisk
            if (saveLocal)
            {
                flag = DataStorageHelper.Entity.WriteToPBFiles(sepbResult, task.Config);
            }
            //save report file on u disk           
            if (saveUDisk)
            {
                flag = DataStorageHelper.Entity.WriteToCSVFiles(sepbResult, task.Config) && flag;
            }
            //删除临时文件
            if (flag)
            {
                // The temp file is removed only when every DUT has an entry in coefficientResults
                // keyed by its id string; otherwise it is kept.
                bool isFullyResutls = true;
                foreach (TestChannelInfo dut in task.Config.TestChannelInfoConfig.TestChannelsInfo)
                {
                    if (!coefficientResults.ContainsKey(dut.Id.ToString()))
                    {
                        isFullyResutls = false;
                        break;
                    }
                }
                if(isFullyResutls)
                    DataStorageHelper.Entity.DeleteTempFile(task.Config.ConfigFileName);
            }
            return flag;
        }
    }                
}
