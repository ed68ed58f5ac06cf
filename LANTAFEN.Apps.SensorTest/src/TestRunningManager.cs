/*
 * Runs a sensor test task as a sequence of setpoints. At each setpoint it scans the reference
 * channels until their temperature statistics are judged stable for longer than the residence
 * time, then scans the reading channels for the configured number of loops (plus a reverse trip
 * per loop when sampling is bidirectional), then moves to the next setpoint. Control passes
 * through event handlers from ScanScheduler, FunctionManager and reference channel objects, and
 * Progress (RefReading or TestReading) decides how each event's data is used. The handlers share
 * CurrentSetpointIndex, _currentLoopIndex, _tripIndex, statistics, refLastUpdateTime,
 * CurrentScanList and testData. Start must come first; Stop, Complete or finishing the last
 * setpoint releases the temperature controller.
 */
using System;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Module.Channels;
using System.Threading;
using LANTAFEN.Core.Module;
using System.Collections.Generic;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Apps.SensorTest.Task;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric;
using SelreFen.Application.Core;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.TempControllers;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Core.Settings;
using System.Collections.Concurrent;
using LANTAFEN.Windows.Forms;
using SelreFen.OS;

namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Drives the setpoint, loop and trip sequence on top of the indices, reference channels,
    /// controller handling and notification helpers it inherits from SensorTestManager.
    /// </summary>
    public class TestRunningManager:SensorTestManager
    {
        /// <summary>
        /// Form passed to the constructor; when a setpoint's last loop finishes, NextSetpointStep
        /// is marshalled through UIHelper.UIThread onto this form.
        /// </summary>
        private ucForm testForm = null;
        /// <summary>
        /// Set for the duration of the end-of-scan-list step in Entity_OnFunctionScanChannelChanged
        /// so that step cannot start a second write or advance the indices twice while it is
        /// running; cleared when it returns.
        /// </summary>
        private bool listLastLocker = false;

        /// <summary>
        /// 量测运作管理类构造方法
        /// </summary>
        /// <param name="task">任务</param>
        public TestRunningManager(TaskInfo task,TestData data,ucForm form)
        {
            // Order matters: SetSensorTestConfig clears and rebuilds testData from the task, and
            // only afterwards can InitializeTestData replace it with previous data; swapping the
            // two calls would wipe the supplied data.
            SetSensorTestConfig(task);
            InitializeTestData(data);
            testForm = form;
        }

        /// <summary>
        /// 设置量测任务
        /// </summary>
        /// <param name="task">任务</param>
        private void SetSensorTestConfig(TaskInfo task)
        {
            this.TaskInfo = task;
            testData.Clear();
            // Two slots, index 0 for the first reference and index 1 for the second; they stay
            // null until StartRefReading fills them with new StatisticsData objects.
            statistics = new StatisticsData[2];
            // The reference channel list is taken from setpoint 0 once here, and
            // ApplyTestChannelSettings configures this same list for every setpoint.
            refChannels = this.TaskInfo.GetSetpointRunningRefChannels(0);
            testData.InitializeTestData(this.TaskInfo);
            // Default for a fresh run; InitializeTestData turns it on only when earlier data is
            // passed in.
            WithLastRunningData = false;
        }

        /// <summary>
        /// 使用上次的量测数据
        /// </summary>
        /// <param name="data">量测数据</param>
        private void InitializeTestData(TestData data)
        {
            // With null data the freshly initialized testData is kept and WithLastRunningData
            // stays false.
            if (data != null)
            {
                testData = data;
                WithLastRunningData = true;
            }
        }

        /// <summary>
        /// 开始量测
        /// </summary>
        /// <param name="obj">Object对象</param>
        /// <param name="index">索引值</param>
        /// <returns>成功与否</returns>
        public override bool Start(object obj, int index)
        {
            // Both arguments are ignored; this overload behaves exactly like the parameterless
            // Start.
            return Start();
        }

        /// <summary>
        /// 开始量测
        /// </summary>
        /// <returns>成功与否</returns>
        public override bool Start()
        {
            // Handlers are attached before any scanning begins, so the first readings produced by
            // StartRefReading are not lost.
            RegisterEvents(true);
            //开始量测前的初始化
            CurrentSetpointIndex = 0;
            // A run always begins at setpoint 0, loop 0 and trip 0 (the forward trip), and
            // listeners are told about these indices before reference reading starts.
            _currentLoopIndex = 0;
            _tripIndex = 0;
            // Stays false for the whole run; only CompeleteScan, after the last setpoint, sets it
            // to true.
            dataSavable = false;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
            SystemSettings.Nplc = 1000; //精度是在0.001的
            SystemSettings.FilterWindow = 1;
            //开始读取量测基准温度
            StartRefReading();
            // Reports success as soon as reference reading has been started; the sequence then
            // continues entirely through the event handlers.
            return true;
        }

        /// <summary>
        ///  停止量测
        /// </summary>
        public override void Stop()
        {
            // All scanner and reference-source handlers are detached before the scan is stopped
            // and the indices reset, so late events no longer reach this object.
            RegisterEvents(false);
            RegisterRefSourceEvents(ReferenceChannel, false);
            RegisterRefSourceEvents(Reference2Channel, false);
            //停止通道扫描
            ScanScheduler.Entity.StopScan();
            // With Progress at Stop, every handler gated on RefReading or TestReading ignores
            // incoming data.
            Progress = RunningProgress.Stop;
            ReadProgress = ReadingProgress.Stabilizing;
            // -1 means no active setpoint or loop; the trip index keeps its current value.
            CurrentSetpointIndex = -1;
            _currentLoopIndex = -1;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
            // The controller is released through its heat-source entry when it carries controller
            // info, and otherwise by stopping its service directly.
            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hi = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    StopControllerConnection(hi, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }
        }

        /// <summary>
        /// Ends the run much like Stop, but stops FunctionCalibrationHelper's scan instead of
        /// ScanScheduler's and leaves Progress unchanged.
        /// </summary>
        public override void Complete()
        {
            RegisterEvents(false);
            RegisterRefSourceEvents(ReferenceChannel, false);
            RegisterRefSourceEvents(Reference2Channel, false);
            FunctionCalibrationHelper.Entity.StopScan();
            ReadProgress = ReadingProgress.Stabilizing;
            CurrentSetpointIndex = -1;
            _currentLoopIndex = -1;
            SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hi = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    StopControllerConnection(hi, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }
        }

        /// <summary>
        /// 应用ChannelSettings
        /// </summary>
        /// <returns>成功与否</returns>
        private bool ApplyTestChannelSettings()
        {
            //applysettings with config
            RunningSetpointInfo rsi = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            // When there is no running setpoint at CurrentSetpointIndex, nothing is applied and
            // false is returned.
            if (rsi != null)
            {
                // Both maps are keyed by channel. A channel assigned again in a later loop
                // overwrites its earlier entry, so for a channel that is both a UUT and a
                // reference, the reference settings are the ones applied.
                Dictionary<FunctionChannel, FunctionConfigList> funcCfgs = new Dictionary<FunctionChannel, FunctionConfigList>();
                Dictionary<FunctionChannel, FunctionChannelSettings> chSettings = new Dictionary<FunctionChannel, FunctionChannelSettings>();

                //先设置标准通道
                if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig && (TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig).EnableStandardRes)
                {
                    //暂时使用自动档位
                    StandardResistanceConfig stdCfg = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardResistance) as StandardResistanceConfig;
                    // The standard resistor on Ref2 is set to auto range and not a super
                    // thermometer, and the changes go into a clone of Ref2's function config list
                    // that ApplyChannelSettings later applies.
                    stdCfg.IsAutoRange = true;
                    stdCfg.IsSuperThermometer = false;
                    FunctionConfigList cfgList = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2.InternalChannel.FuncConfigList.Clone();
                    cfgList.CurrentFunctionConfigType = ElectricalFunctionType.StandardResistance;
                    cfgList.SetFunctionConfig(stdCfg);
                    funcCfgs[LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2] = cfgList;
                    FunctionChannelSettings s = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2.ChannelSettings;
                    s.FunctionChannelConfig.Enabled = true;
                    chSettings[LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2] = s;
                }
                // Each UUT channel gets a clone of its own config list holding its task config as
                // the current function. In an RTD task, an RTD config's IsProportion is made to
                // mirror EnableStandardRes.
                foreach (KeyValuePair<FunctionChannel, ElectricalFuncConfig> kv in TaskInfo.ChannelUutConfigs)
                {
                    if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig && kv.Value as RTDConfig != null)
                    {
                        ((RTDConfig)kv.Value).IsProportion = TaskInfo.Config.TestChannelInfoConfig.EnableStandardRes;
                    }
                    FunctionConfigList cfgList = kv.Key.InternalChannel.FuncConfigList.Clone();
                    cfgList.SetFunctionConfig(kv.Value);
                    cfgList.CurrentFunctionConfigType = kv.Value.ElectricalFuncType;
                    // The root-2 current flag comes from the current setpoint, so it can differ
                    // between setpoints and is re-applied each time StartRefReading runs this
                    // method.
                    if (cfgList.CurrentFunctionConfig is RTDConfig)
                        (cfgList.CurrentFunctionConfig as RTDConfig).IsSquareRooting2Current = rsi.IsRoot2;
                    if (cfgList.CurrentFunctionConfig is StandardResistanceConfig)
                        (cfgList.CurrentFunctionConfig as StandardResistanceConfig).IsSquareRooting2Current = rsi.IsRoot2;
                    funcCfgs[kv.Key] = cfgList;
                    FunctionChannelSettings s = kv.Key.ChannelSettings;
                    s.FunctionChannelConfig.Enabled = true;
                    chSettings[kv.Key] = s;
                }

                //设置参考通道
                foreach (RunningRefChannel rrc in refChannels)
                {
                    if (rrc != null && rrc as RunningRefElecChannel != null)
                    {
                        FunctionChannel ch = (rrc as RunningRefElecChannel).RunningChannel;
                        if (ch != null)
                        {
                            // For an RTD reference in an RTD task, the reference's own EConfig is
                            // modified (super thermometer off, IsProportion following
                            // EnableStandardRes) before it is placed in the cloned list.
                            if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig && rrc.ChTestInfo.EConfig is RTDConfig)
                            {
                                ((RTDConfig)rrc.ChTestInfo.EConfig).IsSuperThermometer = false;
                                ((RTDConfig)rrc.ChTestInfo.EConfig).IsProportion = TaskInfo.Config.TestChannelInfoConfig.EnableStandardRes;
                            }
                            FunctionConfigList cfgList = ch.InternalChannel.FuncConfigList.Clone();
                            cfgList.SetFunctionConfig(rrc.ChTestInfo.EConfig);
                            cfgList.CurrentFunctionConfigType = rrc.ChTestInfo.EConfig.ElectricalFuncType;
                            if (cfgList.CurrentFunctionConfig is RTDConfig)
                                (cfgList.CurrentFunctionConfig as RTDConfig).IsSquareRooting2Current = rsi.IsRoot2;
                            if (cfgList.CurrentFunctionConfig is StandardResistanceConfig)
                                (cfgList.CurrentFunctionConfig as StandardResistanceConfig).IsSquareRooting2Current = rsi.IsRoot2;
                            funcCfgs[ch] = cfgList;
                            FunctionChannelSettings s = ch.ChannelSettings;
                            s.FunctionChannelConfig.Enabled = true;
                            chSettings[ch] = s;
                        }
                    }
                }
                SystemSettings.FilterWindow = 1; //解决扫描只有一个值的情况
                // All collected configs and channel settings are applied in a single call, and
                // that call's result is this method's result.
                return FunctionManager.Entity.ApplyChannelSettings(funcCfgs, chSettings, false);
            }
            else return false;
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        /// <param name="value">True为注册事件</param>
        protected override void RegisterEvents(bool value)
        {
            // Each handler is removed before it is added. Removing a handler that is not attached
            // does nothing in C#, so repeated calls with true still leave exactly one subscription
            // per event.
            if (value)
            {
                ScanScheduler.Entity.OnScanSchedulerChannelChanged -= Entity_OnFunctionScanChannelChanged;
                ScanScheduler.Entity.OnScanSchedulerChannelChanged += Entity_OnFunctionScanChannelChanged;
                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged -= Entity_OnFunctionScanChannelProgressChanged;
                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged += Entity_OnFunctionScanChannelProgressChanged;
                FunctionManager.Entity.OnScanDataReceived -= Entity_OnScanDataReceived;
                FunctionManager.Entity.OnScanDataReceived += Entity_OnScanDataReceived;
            }
            else
            {
                ScanScheduler.Entity.OnScanSchedulerChannelChanged -= Entity_OnFunctionScanChannelChanged;
                ScanScheduler.Entity.OnScanSchedulerChannelProgressChanged -= Entity_OnFunctionScanChannelProgressChanged;
                FunctionManager.Entity.OnScanDataReceived -= Entity_OnScanDataReceived;
            }
        }

        /// <summary>
        /// 扫描器Progress事件
        /// </summary>
        /// <param name="progress">SchedulerProgress扫描器的进度</param>
        private void Entity_OnFunctionScanChannelProgressChanged(SchedulerProgress progress)
        {
            // Scheduler progress is translated into ReadProgress only while test channels are
            // being read. During reference reading, or in any other state, ReadProgress is left
            // unchanged here.
            if (Progress == RunningProgress.TestReading)//如果扫描运行到测试阶段
            {
                // SchedulerProgress values not listed below leave ReadProgress unchanged.
                switch (progress)
                {
                    case SchedulerProgress.Stable:
                       ReadProgress = ReadingProgress.Reading;
                        break;
                    case SchedulerProgress.Prepare:
                       ReadProgress = ReadingProgress.Stabilizing;
                        break;
                    case SchedulerProgress.Wait:
                        ReadProgress = ReadingProgress.Waiting;
                        break;
                }
            }            
        }
        /// <summary>
        /// Handles a value update from a reference channel object. It acts only during RefReading,
        /// where it feeds the same stability and residence check that the scanner handler uses for
        /// electrical references.
        /// </summary>
        protected override void ch_OnFunctionValueReceived(RunningRefChannel ch)
        {
            if (Progress == RunningProgress.RefReading)
            {
                // Both DataCell arguments are the same TVar, built from the channel's PV with the
                // PV's unit, digits and decimals.
                TVar tvSV = new TVar(ch.PV.Unit, ch.PV.Digits, ch.PV.Decimals, ch.PV.Value);
                DataCell temp = new DataCell(tvSV, tvSV);
                // ReferenceChannel is dereferenced before any null check, so a first reference
                // must exist whenever this handler runs during reference reading.
                if (ch.Name.Equals(ReferenceChannel.Name))
                {
                    double tv = ch.TV == null ? double.NaN : ch.TV.Value;
                    double fv = ch.FV == null ? double.NaN : ch.FV.Value;                    
                    // The interval is measured from refLastUpdateTime, which both references
                    // share, so it is the time since the last update of either reference. For
                    // example, ref1 at 10 s, ref2 at 12 s and ref1 again at 15 s gives ref1 an
                    // interval of 3 s.
                    statistics[0].AddPoint(ch.UpdateTime - this.refLastUpdateTime, temp.TempValueCelsius);
                    this.refLastUpdateTime = ch.UpdateTime;
                    RunningSetpointInfo rs = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                    // TimeSpan(hours, minutes, seconds) makes StabilityTime a number of minutes; a
                    // StabilityTime of 10 gives GetStable a 10-minute window.
                    TimeSpan design = new TimeSpan(0, rs.SetpointInfo.StabilityTime, 0);
                    int residenceTime = Convert.ToInt32(rs.SetpointInfo.ResidenceSeconds);
                    // GetStable receives the window, the setpoint value and the target and
                    // stability tolerances; how it combines them is decided inside StatisticsData.
                    if (statistics[0].GetStable(design, rs.Setpoint, rs.SetpointInfo.TargetTolerance, rs.SetpointInfo.StabilityTolerance))
                    {
                        // Once stable, test reading starts only when this reference's StabledTime
                        // exceeds ResidenceSeconds. With a second reference, that one must also be
                        // Stable and past ResidenceSeconds; with ResidenceSeconds 300, both must
                        // have been stable for more than 300 s.
                        ReferenceChannel.SetRefStable(true);
                        if (Reference2Channel != null)
                        {
                            if (ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds && Reference2Channel.Stable && Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                            {
                                // StartTestReading switches Progress to TestReading before it
                                // returns, so later reference updates no longer enter this block
                                // and cannot start test reading a second time.
                                StartTestReading();
                            }
                        }
                        else
                        {
                            if (ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                            {
                                StartTestReading();
                            }
                        }
                    }
                    else
                    {
                        // A false result from GetStable clears the reference's stable flag.
                        ReferenceChannel.SetRefStable(false);
                    }
                  
                }
                else if (Reference2Channel != null && ch.Name.Equals(Reference2Channel.Name))
                {
                    double tv = ch.TV == null ? double.NaN : ch.TV.Value;
                    double fv = ch.FV == null ? double.NaN : ch.FV.Value;                    
                    // Uses statistics[1] but the same shared refLastUpdateTime, so the interval
                    // again runs from the last update of either reference.
                    statistics[1].AddPoint(ch.UpdateTime - this.refLastUpdateTime, temp.TempValueCelsius);
                    this.refLastUpdateTime = ch.UpdateTime;
                    RunningSetpointInfo rs = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                    TimeSpan design = new TimeSpan(0, rs.SetpointInfo.StabilityTime, 0);
                    // Mirrors the first-reference branch with the roles of the two references
                    // exchanged.
                    if (statistics[1].GetStable(design, rs.Setpoint, rs.SetpointInfo.TargetTolerance, rs.SetpointInfo.StabilityTolerance))
                    {
                        Reference2Channel.SetRefStable(true);
                        if (ReferenceChannel != null)
                        {
                            if (Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds && Reference2Channel.Stable && ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                            {
                                StartTestReading();
                            }
                        }
                        else
                        {
                            if (Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                            {
                                StartTestReading();
                            }
                        }
                    }
                    else
                    {
                        Reference2Channel.SetRefStable(false);
                    }                
                }
            }
        }

        /// <summary>
        /// 扫描器Channel事件
        /// </summary>
        /// <param name="preChannel">FunctionChannel扫描通道</param>
        /// <param name="pvs">client SVs</param>
        private void Entity_OnFunctionScanChannelChanged(FunctionChannel preChannel,List<TVar> pvs, List<TVar> svs)
        {
            // The scanner reports the channel it has just finished, together with the PV and SV
            // values collected on it. A null channel or an empty PV list produces nothing.
            if(preChannel!=null&&pvs.Count>0)
            {
                // A channel named "REF2" is reduced to the mean of its SV values, stored in
                // sResValue; no DataCell or test data comes from it. For example, SVs 100.01 and
                // 100.03 store 100.02.
                if(preChannel.Name.Equals("REF2"))
                {
                    this.sResValue = svs.ConvertAll<double>((TVar x) => { return x.Value; }).Average();
                }
                else
                {
                    // The PV mean is formatted like the channel's PV and the SV mean like the
                    // sensor trimmed var. For example, PVs 25.010 and 25.030 give 25.020.
                    double meanPVValue = pvs.ConvertAll<double>((TVar x) => { return x.Value; }).Average();
                    double meanSVValue =svs.ConvertAll<double>((TVar x) => { return x.Value; }).Average();
                    TVar tvSV =  new TVar(preChannel.PV.Unit, preChannel.PV.Digits, preChannel.PV.Decimals, meanPVValue);
                    TVar tvSensor =  new TVar(preChannel.InternalChannel.SensorTrimmedVar.Unit, preChannel.InternalChannel.SensorTrimmedVar.Digits, preChannel.InternalChannel.SensorTrimmedVar.Decimals, meanSVValue);
                    //封装成原始DataCell对象
                    DataCell temp = new DataCell(tvSensor, tvSV);
                    if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                    {
                        RtdDUTConfig config = TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                        TestChannelInfo ctc = TaskInfo.Config.GetSetpointRefChannels(CurrentSetpoint.SetpointInfo.Index)[0];
                    }
                    // For thermocouple functions, the function's cold-junction temperature is
                    // copied into the cell.
                    if (preChannel.InternalChannel.Function is TCFunction)
                    {
                        temp.CJCValueCelsius = (preChannel.InternalChannel.Function as TCFunction).CJCCelsius;
                    }
                    //开始读取Reference
                    if (Progress == RunningProgress.RefReading)
                    {
                        // During reference reading, the two reference channels update their
                        // process values and stability statistics, and every other scanned channel
                        // goes to the final else branch.
                        if (preChannel.Name.Equals(ReferenceChannel.Name))
                        {
                            double tv =  preChannel.TV == null ? double.NaN : preChannel.TV.Value;
                            double fv =  preChannel.FV == null ? double.NaN : preChannel.FV.Value;
                            if (tvSensor != null)
                            {
                                // SV units of kohm and Mohm are reported on the reference as ohm;
                                // any other unit is passed through unchanged.
                                if (tvSensor.Unit == ElectricUnit.kohm || tvSensor.Unit == ElectricUnit.Mohm)
                                    ReferenceChannel.SetSVUnit(ElectricUnit.ohm);
                                else ReferenceChannel.SetSVUnit(tvSensor.Unit);

                            }                            
                            ReferenceChannel.SetProcessValues(temp.TempValueCelsius, temp.ElectricalValue, tv, fv);
                            // Same shared-timestamp interval rule as in
                            // ch_OnFunctionValueReceived.
                            statistics[0].AddPoint(preChannel.UpdateTime - this.refLastUpdateTime, temp.TempValueCelsius);
                            this.refLastUpdateTime = preChannel.UpdateTime;
                            //判断是恒温获得是平衡和基准温度获得是平衡，开始下一步骤
                            if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                            {
                                RtdDUTConfig config = TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                                TestChannelInfo[] ctcs = TaskInfo.Config.GetSetpointRefChannels(CurrentSetpoint.SetpointInfo.Index);
                                if (config.EnableStandardRes && !ctcs[0].ChannelIndex.Equals(LANTAFEN.Module.Channels.FunctionManager.Entity.Ref1.InternalChannel.InternalChannelIndex))
                                {
                                }
                            }
                            RunningSetpointInfo rs = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                            TimeSpan design = new TimeSpan(0, rs.SetpointInfo.StabilityTime, 0);
                            int residenceTime = Convert.ToInt32(rs.SetpointInfo.ResidenceSeconds);
                            // Same stability and residence rule as in ch_OnFunctionValueReceived:
                            // both references, when present, must be stable past ResidenceSeconds
                            // before StartTestReading runs.
                            if (statistics[0].GetStable(design, rs.Setpoint, rs.SetpointInfo.TargetTolerance, rs.SetpointInfo.StabilityTolerance))
                            {
                                ReferenceChannel.SetRefStable(true);
                                if (Reference2Channel != null)
                                {
                                    if (ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds && Reference2Channel.Stable && Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                                    {
                                        StartTestReading();
                                    }
                                }
                                else
                                {
                                    if (ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                                    {
                                        StartTestReading();
                                    }
                                }
                            }
                            else
                            {
                                ReferenceChannel.SetRefStable(false);
                            }
                        }
                        else if (Reference2Channel != null && preChannel.Name.Equals(Reference2Channel.Name))
                        {
                            double tv = preChannel.TV == null ? double.NaN : preChannel.TV.Value;
                            double fv = preChannel.FV == null ? double.NaN : preChannel.FV.Value;
                            if (tvSensor != null)
                            {
                                if (tvSensor.Unit == ElectricUnit.kohm || tvSensor.Unit == ElectricUnit.Mohm)
                                    Reference2Channel.SetSVUnit(ElectricUnit.ohm);
                                else Reference2Channel.SetSVUnit(tvSensor.Unit);

                            }
                            // Second reference: units, process values, statistics[1] and the
                            // stability check follow the first reference's steps.
                            Reference2Channel.SetProcessValues(temp.TempValueCelsius, temp.ElectricalValue, tv, fv);
                            statistics[1].AddPoint(preChannel.UpdateTime - this.refLastUpdateTime, temp.TempValueCelsius);
                            this.refLastUpdateTime = preChannel.UpdateTime;
                            RunningSetpointInfo rs = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
                            TimeSpan design = new TimeSpan(0, rs.SetpointInfo.StabilityTime, 0);
                            int residenceTime = Convert.ToInt32(rs.SetpointInfo.ResidenceSeconds);
                            if (statistics[1].GetStable(design, rs.Setpoint, rs.SetpointInfo.TargetTolerance, rs.SetpointInfo.StabilityTolerance))
                            {
                                Reference2Channel.SetRefStable(true);
                                if (ReferenceChannel != null)
                                {
                                    if (Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds && Reference2Channel.Stable && ReferenceChannel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                                    {
                                        StartTestReading();
                                    }
                                }
                                else
                                {
                                    if (Reference2Channel.StabledTime.TotalSeconds > rs.SetpointInfo.ResidenceSeconds)
                                    {
                                        StartTestReading();
                                    }
                                }
                            }
                            else
                            {
                                Reference2Channel.SetRefStable(false);
                            }
                        }
                        else
                        {
                            // Non-reference channels scanned during reference reading are passed
                            // to SetTestChannelDataReceived only and are not stored in testData.
                            SetTestChannelDataReceived(CurrentSetpointIndex, CurrentLoopIndex, preChannel, temp);
                        }
                    }
                    else if (Progress == RunningProgress.TestReading)  //开始读取UUT
                    {
                        //收集数据
                        
                        if(TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                        {
                            RtdDUTConfig config = TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                        }
                        // A scanned channel whose internal index matches one of the current
                        // setpoint's reference channels is stored under REF1 or REF2; any other
                        // channel is looked up among the test channels.
                        List<TestChannelInfo> ctcs = TaskInfo.Config.GetSetpointRefChannels(CurrentSetpoint.SetpointInfo.Index).ToList();
                        if (ctcs.Find((TestChannelInfo x) => { return x != null && x.ChannelIndex == preChannel.InternalChannel.InternalChannelIndex; }) != null)
                        {
                            TestChannelInfo ctc = ctcs.Find((TestChannelInfo x) => { return x.ChannelIndex == preChannel.InternalChannel.InternalChannelIndex; });
                            if (ReferenceChannel != null && preChannel.Name.Equals(ReferenceChannel.Name))
                            {
                                // The fourth argument is true only on trip 0; the two trailing
                                // false arguments are passed unchanged.
                                testData.AddPoint(TestData.REF1CHANNEL_NAME, this.CurrentSetpointIndex, this._currentLoopIndex, TripIndex == 0, temp, false, false);
                                SetTestRefReadingDataReceived(this.CurrentSetpointIndex, this.CurrentLoopIndex, this.TripIndex, ReferenceChannel, temp);
                            }
                            else if (Reference2Channel != null && preChannel.Name.Equals(Reference2Channel.Name))
                            {
                                testData.AddPoint(TestData.REF2CHANNEL_NAME, this.CurrentSetpointIndex, this._currentLoopIndex, TripIndex == 0, temp, false, false);
                                SetTestRefReadingDataReceived(this.CurrentSetpointIndex, this.CurrentLoopIndex, this.TripIndex, Reference2Channel, temp);
                            }
                        }
                        else
                        {
                            // A channel that matches neither a reference nor a test channel is not
                            // recorded.
                            if (TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.Find((TestChannelInfo x) => { return x.ChannelIndex == preChannel.InternalChannel.InternalChannelIndex; }) != null)
                            {
                                TestChannelInfo ch = TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.Find((TestChannelInfo x) => { return x.ChannelIndex == preChannel.InternalChannel.InternalChannelIndex; });
                                testData.AddPoint(ch.Id.ToString(), this.CurrentSetpointIndex, this._currentLoopIndex, TripIndex == 0, temp, false, false);
                                SetTestReadingDataReceived(this.CurrentSetpointIndex, this.CurrentLoopIndex, this.TripIndex, preChannel, temp);
                                // A temperature-source reference has its current PVTemperature
                                // stored as a reference point each time a test channel is
                                // recorded, so three test channels in one pass add three REF1
                                // points.
                                if (ReferenceChannel != null && ReferenceChannel is RunningRefTempSource)
                                {
                                    //温度源的Reference
                                    TestChannelInfo ch1 = ReferenceChannel.ChTestInfo;
                                    DataCell dc = new DataCell(ReferenceChannel.PVTemperature, ReferenceChannel.PVTemperature);
                                    testData.AddPoint(TestData.REF1CHANNEL_NAME, this.CurrentSetpointIndex, this._currentLoopIndex, TripIndex == 0, dc, false, false);
                                    SetTestRefReadingDataReceived(this.CurrentSetpointIndex, this.CurrentLoopIndex, this.TripIndex, ReferenceChannel, dc);
                                }
                                if (Reference2Channel != null && Reference2Channel is RunningRefTempSource)
                                {
                                    TestChannelInfo ch1 = Reference2Channel.ChTestInfo;
                                    DataCell dc = new DataCell(Reference2Channel.PVTemperature, Reference2Channel.PVTemperature);
                                    testData.AddPoint(TestData.REF2CHANNEL_NAME, this.CurrentSetpointIndex, this._currentLoopIndex, TripIndex == 0, dc, false, false);
                                    SetTestRefReadingDataReceived(this.CurrentSetpointIndex, this.CurrentLoopIndex, this.TripIndex, Reference2Channel, dc);
                                }
                            }
                        }
                        // The end-of-pass step runs when the finished channel is the last element
                        // of CurrentScanList. Enumerable.Last throws on an empty list, so the list
                        // must not be empty when TestReading data arrives.
                        if (preChannel.Equals(CurrentScanList.Last())&&!listLastLocker)
                        {
                            listLastLocker = true;
                            // testData is written to the task's config file on a background
                            // thread, so the handler goes on to the next pass without waiting; a
                            // background thread does not keep the process alive.
                            thReadingWriter = new Thread(delegate()
                            {
                                DataStorageHelper.Entity.WriteTempReadingData(this.TaskInfo.Config.ConfigFileName, testData);
                            });
                            thReadingWriter.IsBackground = true;
                            thReadingWriter.Start();
                            // With bidirectional sampling, forward trip 0 is followed by reverse
                            // trip 1 at the same loop index, and only after that does the loop
                            // count advance.
                            if(this.TaskInfo.RunningInfo.SampleOrder == OrderType.Bidirectional && TripIndex == 0)
                            {
                                _tripIndex = 1;
                                StartTestReading();
                                SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                            }
                            else
                            {
                                _tripIndex = 0;
                                _currentLoopIndex++;//tripIndex =0 然后算第几次试验 
                                // With LoopCount 3, bidirectional sampling gives six passes (loops
                                // 0 to 2, each forward and reverse) and unidirectional sampling
                                // three, before moving to the next setpoint.
                                if (!(CurrentLoopIndex < this.TaskInfo.RunningInfo.LoopCount))//当前设定点循环次数
                                {
                                    _currentLoopIndex = 0;
                                    // After a 100 ms pause the scan is stopped, and
                                    // NextSetpointStep is run through the UI helper on testForm.
                                    // Any exception from these steps is caught and discarded.
                                    Thread.Sleep(100);
                                    try
                                    {
                                        ScanScheduler.Entity.StopScan();

                                        // NextSetpointStep either starts reference reading for the
                                        // next setpoint or, after the last one, calls
                                        // CompeleteScan.
                                        UIHelper.UIThread(testForm, delegate
                                        {
                                            NextSetpointStep();
                                        });
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // Another loop at the same setpoint: after a brief pause, the
                                    // reading channels for trip 0 are scanned again.
                                    Thread.Sleep(100);
                                    StartTestReading();
                                    SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                                }
                            }
                            // Released only after the next pass or setpoint step has been
                            // triggered.
                            listLastLocker = false;
                        }
                    }                   
                }
            }
        }       
        /// <summary>
        /// 扫描通道艽蔚北患付男藕
        /// </summary>
        /// <param name="sender">ScanResultInfo对象</param>
        /// <param name="channels">list，FunctionChannel集合</param>
        private void Entity_OnScanDataReceived(object sender, List<FunctionChannel> channels)
        {
            // During TestReading, only the first channel of each received batch is used to refresh
            // the references' process values; the other channels in the list are ignored.
            if (Progress == RunningProgress.TestReading && channels.Count > 0)
            {
                FunctionChannel preChannel = channels[0];
                    DataCell temp = new DataCell(preChannel.InternalChannel.SensorTrimmedVar, preChannel.PV);
                    // Matching uses Contains, so it is enough for the reference's name to appear
                    // within the scanned channel's name. ReferenceChannel must be non-null here.
                    if (preChannel.Name.Contains(ReferenceChannel.Name))
                    {
                        if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                        {
                            RtdDUTConfig config = TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                            TestChannelInfo ctc = ReferenceChannel.ChTestInfo;
                        }
                        if (preChannel.InternalChannel.Function is TCFunction)
                        {
                            temp.CJCValueCelsius = (preChannel.InternalChannel.Function as TCFunction).CJCCelsius;
                        }
                        double tv = (preChannel.TV == null) ? double.NaN : preChannel.TV.Value;
                        double fv = preChannel.FV==null?double.NaN:preChannel.FV.Value;
                        ReferenceChannel.SetProcessValues(temp.TempValueCelsius, temp.ElectricalValue, tv, fv);
                    }
                    if (Reference2Channel!=null && preChannel.Name.Contains(Reference2Channel.Name))
                    {
                        // The second reference receives the same cell's temperature and electrical
                        // values, plus the channel's TV and FV or NaN when they are null.
                        Reference2Channel.SetProcessValues(temp.TempValueCelsius, temp.ElectricalValue, preChannel.TV == null ? double.NaN : preChannel.TV.Value, preChannel.FV == null ? double.NaN : preChannel.FV.Value);
                    }
            }
        }
        /// <summary>
        /// 开始读取基准温控
        /// </summary>
        private void StartRefReading()
        {
            // Both slots get new StatisticsData objects (old ones are cleared first), so stability
            // at each setpoint is judged only on data collected since this call.
            for (int i = 0; i < 2;i++ )
            {
                if (statistics[i] != null)
                {
                    statistics[i].Clear();
                }
                statistics[i] = new StatisticsData();
            }
            List<FunctionChannel> chs = new List<FunctionChannel>();
            // Null references are skipped. Electrical references are added to the scan list, while
            // temperature-source references only get their events registered and are not scanned.
            List<RunningRefChannel> runningRefs = new List<RunningRefChannel>() { ReferenceChannel, Reference2Channel };//基准通道
            foreach (RunningRefChannel rrc in runningRefs)
            {
                if (rrc != null)
                {
                    if (rrc as RunningRefElecChannel != null)
                    {
                        chs.Add((rrc as RunningRefElecChannel).RunningChannel);
                    }
                    else if (rrc as RunningRefTempSource != null)
                    {
                        RegisterRefSourceEvents(rrc, true);
                    }
                }
            }

            // Ref2 is scanned only in an RTD task with the standard resistor enabled and an
            // electrical first reference using an RTD config. ApplyTestChannelSettings configures
            // Ref2 as a standard resistor under the first two conditions alone.
            if (TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig && (TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig).EnableStandardRes && ReferenceChannel as RunningRefElecChannel != null && ReferenceChannel.ChTestInfo.EConfig as RTDConfig != null)
            {
                chs.Add(FunctionManager.Entity.Ref2);
            }

            // Order: stop any running scan, apply channel settings, and set Progress to RefReading
            // before the controller and the scan start, so the first readings are treated as
            // reference data.
            ScanScheduler.Entity.StopScan();
            ApplyTestChannelSettings();
            Progress = RunningProgress.RefReading;
            ReadProgress = ReadingProgress.Stabilizing;          
            StartNewControllerConnection();//如果Control没有打开那么久开启
            StartControl();//开始控制目标温度

            Thread.Sleep(100);
            // Reference reading starts the scan with fixed arguments 0, 1 and 0, while Start1
            // passes 1, the run's ScanCount and the setpoint's SampleInterval.
            ScanScheduler.Entity.StartScan((byte)0, (ushort)1, 0, chs.ToArray());
            // The interval clock restarts here, so the first reference interval of a setpoint is
            // not measured from the previous setpoint's last reading.
            this.refLastUpdateTime = DateTime.Now;    
        }
        /// <summary>
        /// 开始read数据 第一步开启这个
        /// </summary>
        public override void StartTestReading()
        {
            // True on the reverse trip; GetReadingChannels uses it to produce that trip's channel
            // list.
            bool flag = TripIndex != 0;

            List<FunctionChannel> chs = new List<FunctionChannel>();
            this.TaskInfo.GetReadingChannels(CurrentSetpoint.SetpointInfo.Index, out chs, flag);

            // The end-of-pass check in Entity_OnFunctionScanChannelChanged compares each finished
            // channel with the last element of this list.
            CurrentScanList = chs;
            // Set on the calling thread before the scan restarts, so the reference handlers stop
            // calling StartTestReading immediately.
            Progress = RunningProgress.TestReading;

            // Restarting on a separate thread lets the calling event handler return without
            // waiting for the stop, the 100 ms pause and the new scan. As a foreground thread it
            // keeps the process alive until it finishes.
            Thread thScan = new Thread(new ThreadStart(Start1))
            {
                IsBackground = false
            };
            thScan.Start();
        }

        void Start1()
        {
            // Stops the running scan, waits 100 ms, then starts a scan of CurrentScanList. If
            // there is no running setpoint at the current index, the scan stays stopped.
            ScanScheduler.Entity.StopScan();
            Thread.Sleep(100);

            RunningSetpointInfo rs = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            if (rs != null)
            {
                ScanScheduler.Entity.StartScan(
                   (byte)1,
                   TaskInfo.RunningInfo.ScanCount,
                   rs.SetpointInfo.SampleInterval,
                   CurrentScanList.ToArray());
            }
        }

        /// <summary>
        /// 完成扫描
        /// </summary>
        protected override void CompeleteScan()
        {
            // Reached after the last setpoint: data becomes savable, the controller is released,
            // Progress becomes Complete, the indices are reset to -1, -1 and 0, and the scan list
            // is emptied.
            ScanScheduler.Entity.StopScan();
            dataSavable = true;
            if (CurrentController != null)
            {
                if (CurrentController.ControllerInfo != null)
                {
                    HeatSourceInfo hi = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                    StopControllerConnection(hi, -1, CurrentController);
                }
                else
                {
                    TempControlServiceManager.StopService(CurrentController.Service);
                }
            }
            Progress = RunningProgress.Complete;
            ReadProgress = ReadingProgress.Stabilizing;
            CurrentSetpointIndex = -1;
            _currentLoopIndex = -1;
            _tripIndex = 0;
            CurrentScanList = new List<FunctionChannel>();
        }

        public override void NextSetpointStep()
        {
            int i = this.CurrentSetpointIndex;
            // With 3 setpoints, index 1 moves to 2 and starts reference reading again, while index
            // 2 fails 3 < 3 and completes the run instead.
            if (i + 1 < this.TaskInfo.RunningSetpoints.Count)
            {
                this.CurrentSetpointIndex = this.CurrentSetpointIndex + 1;
                this._currentLoopIndex = 0;
                _tripIndex = 0;
                SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                StartRefReading();
            }
            else
            {
                this.CompeleteScan();
            }
        }

        public override void PrevSetpointStep()
        {
            int i = this.CurrentSetpointIndex;
            // Setpoint 0 has no predecessor, so stepping back from it stops the run.
            if (i - 1 >= 0)
            {
                this.CurrentSetpointIndex = this.CurrentSetpointIndex - 1;
                this._currentLoopIndex = 0;
                _tripIndex = 0;
                SetRunningIndexChanged(CurrentSetpointIndex, _currentLoopIndex, _tripIndex);
                StartRefReading();
            }
            else
            {
                Stop();
            }
        }

        public override bool CheckTestData()
        {
            // Every test channel id must have at least as many DataCollections in TestsData as
            // there are running setpoints, and each must pass CheckTestData for loop indices 0 to
            // LoopCount-1. The first failure returns false, and with no test channels the result
            // is true.
            List<string> tests = this.TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ConvertAll(x => x.Id.ToString());
            int setpointsCount = this.TaskInfo.RunningSetpoints.Count;
            int loopsCount = this.TaskInfo.RunningInfo.LoopCount;

            foreach (string strId in tests)
            {
                if (this.TestData.TestsData.ContainsKey(strId))
                {
                    DataCollection[] dcs = this.TestData.TestsData[strId];
                    if (dcs.Length >= setpointsCount)
                    {
                        // Every collection for the id is checked, including any beyond the number
                        // of running setpoints.
                        foreach (DataCollection dc in dcs)
                        {
                            for (int i = 0; i < loopsCount; i++)
                            {
                                if (!dc.CheckTestData(i)) return false;
                            }
                        }
                        continue;
                    }
                }
                // Reached when the id is missing or has too few collections.
                return false;
            }
            return true;
        }


        public override List<DUTResults> GetTestReaingResults()
        {
            List<DUTResults> result = new List<DUTResults>();
            DUTConfig config = this.TaskInfo.Config.TestChannelInfoConfig;
            // The result comes entirely from the DUT config, which receives the Ref2-standard
            // flag, the running info, both setpoint lists and testData; the empty list created
            // just above is replaced.
            result = config.GetTestReadingResults(this.TaskInfo.Config.IsRef2StandardEnable, this.TaskInfo.RunningInfo, 
                this.TaskInfo.Config.SetpointsInfo, this.TaskInfo.RunningSetpoints, this.testData);
            return result;
        }
    }
}
