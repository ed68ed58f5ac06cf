/*
 * Abstract base for running a sensor test: it holds the task being run, the current setpoint and
 * its reference channels, the progress states, the temperature controller in use and the recorded
 * test data, and it reports changes through its events. When CurrentSetpointIndex is set, the
 * reference channels for that point are looked up again; StartNewControllerConnection then chooses
 * or connects the controller tied to that point, and assigning CurrentController re-points those
 * reference channels at it. StartControl sends the point's setpoint to the controller, waiting
 * first if a connection is still being made. Subclasses supply the run sequence, the reading
 * handlers and the result rows, while this class applies channel settings, saves results and lays
 * out reading data per setpoint. Set CurrentSetpointIndex before switching controllers, or the
 * previous point's reference channels get the new source.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.UI.Components;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;

namespace LANTAFEN.Apps.SensorTest
{
    #region SensorTestManager类
    /// <summary>
    /// Subclasses implement starting, stopping, stepping between setpoints, reading handlers and
    /// result extraction; the shared controller switching, settings application, saving and event
    /// raising live here.
    /// </summary>
    public abstract class SensorTestManager
    {
        protected TaskInfo _taskInfo;
        /// <summary>
        /// Must be set before CurrentSetpointIndex, CurrentSetpoint, StartControl or
        /// StartNewControllerConnection are used, since they dereference it without a null check.
        /// </summary>
        public TaskInfo TaskInfo
        {
            get { return _taskInfo; }
            protected set { _taskInfo = value; }
        }

        /// <summary>
        /// Starts empty, so both reference properties return null until a setpoint has been
        /// selected; the CurrentSetpointIndex setter replaces the whole array.
        /// </summary>
        protected RunningRefChannel[] refChannels = new RunningRefChannel[] { };
        public RunningRefChannel ReferenceChannel
        {
            get { return refChannels.Length > 0 ? refChannels[0] : null; }
        }
        public RunningRefChannel Reference2Channel
        {
            get { return refChannels.Length > 1 ? refChannels[1] : null; }
        }

        protected RunningProgress progress = RunningProgress.Stop;
        public RunningProgress Progress
        {
            get { return progress; }
            // Raises OnRunningProgressChanged on every assignment, even when the value is
            // unchanged, unlike ReadProgress.
            protected set
            {
                progress = value;
                if (OnRunningProgressChanged != null)
                {
                    OnRunningProgressChanged(progress);
                }
            }
        }
        public abstract bool Start(object obj, int index);
        public abstract bool Start();
        public abstract void Stop();
        public abstract void Complete();
        protected abstract void CompeleteScan();
        public abstract void PrevSetpointStep();
        public abstract void NextSetpointStep();
        /// <summary>
        /// ResultSave aborts this thread and sets it to null before writing results.
        /// </summary>
        protected System.Threading.Thread thReadingWriter;

        protected ReadingProgress _readProgress = ReadingProgress.Stabilizing;
        public ReadingProgress ReadProgress
        {
            get { return _readProgress; }
            // Raises OnReadingProgressChanged only when the value actually changes, so repeated
            // assignments of the same state stay silent.
            protected set
            {
                if (value != _readProgress)
                {
                    _readProgress = value;

                    if (OnReadingProgressChanged != null)
                    {
                        OnReadingProgressChanged(_readProgress);
                    }
                }
            }
        }

        #region 当前正在运行的点相关的属性
        protected int _currentSetpointIndex = 0;
        public virtual int CurrentSetpointIndex
        {
            get { return _currentSetpointIndex; }
            // The stored index is read back through CurrentSetpoint, and the reference channels
            // are fetched by that setpoint's SetpointInfo.Index, not by the running index; with no
            // setpoint the lookup uses -1. Example: running index 3 whose SetpointInfo.Index is 1
            // loads the reference channels of setpoint 1.
            protected set
            {
                _currentSetpointIndex = value;
                int spindex = CurrentSetpoint != null ? CurrentSetpoint.SetpointInfo.Index : -1;
                refChannels = this.TaskInfo.GetSetpointRunningRefChannels(spindex);
            }
        }
        /// <summary>
        /// Looked up afresh on each read from the current index; the CurrentSetpointIndex setter
        /// treats a null result as no setpoint.
        /// </summary>
        public RunningSetpointInfo CurrentSetpoint
        {
            get
            {
                return TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            }
        }
        /// <summary>
        /// Loop and trip positions are only readable from outside; subclasses advance the backing
        /// fields and report them through SetRunningIndexChanged.
        /// </summary>
        protected int _currentLoopIndex = 0;
        public int CurrentLoopIndex { get { return _currentLoopIndex; } }
        protected int _tripIndex = 0;
        public int TripIndex { get { return _tripIndex; } }
        #endregion 当前正在运行的点相关的属性

        #region 保存数据相关的属性和方法
        protected TestData testData = new TestData();
        public TestData TestData { get { return testData; } }
        protected StatisticsData[] statistics = new StatisticsData[2];

        /// <summary>
        /// 是否包含上次运行结果数据
        /// </summary>
        public bool WithLastRunningData { get; set; }

        public bool DataSavable { get { return dataSavable; } }
        /// <summary>
        /// Read-only to callers; subclasses decide when data may be saved.
        /// </summary>
        protected bool dataSavable = false;
        #endregion 保存数据相关的属性和方法

        #region 扫描相关的属性和方法
        /// <summary>
        /// Replaced as a whole through the setter; the getter hands out the live list.
        /// </summary>
        protected List<FunctionChannel> _currentScanList = new List<FunctionChannel>();
        /// <summary>
        /// 当前参与扫描的所有功能通道
        /// </summary>
        public List<FunctionChannel> CurrentScanList
        {
            get { return _currentScanList; }
            set { _currentScanList = value; }
        }
        #endregion

        #region 温度控制器相关的属性和方法
        ITempController _currentController = null;
        public ITempController CurrentController
        {
            get { return _currentController; }
            // Order matters here: listeners are told first, then the current reference channels
            // are pointed at the new controller, which may be null.
            private set
            {
                _currentController = value;
                if (OnRunningControllerChanged != null)
                {
                    OnRunningControllerChanged(_currentController);
                }
                if (ReferenceChannel != null)
                    ReferenceChannel.UpdateCurrentTempSource(_currentController);
                if (Reference2Channel != null)
                    Reference2Channel.UpdateCurrentTempSource(_currentController);
            }
        }
        protected DateTime refLastUpdateTime = DateTime.Now;
        protected double sResValue = 1d;

        private bool _isSaved = false;
        public bool IsSaved
        {
            get
            {
                return _isSaved;
            }
            set
            {
                _isSaved = value;
            }
        }
        #endregion

        protected SensorTestManager()
        {
        }

        /// <summary>
        /// True by default; StartNewControllerConnection clears it while it connects a new
        /// controller, and StartControl waits on it.
        /// </summary>
        protected bool IsControllerInitializeFinished = true;
        /// <summary>
        /// 启动控制
        /// </summary>
        protected void StartControl()
        {
            // The point is captured now, so the waiting thread below still sends this point's
            // setpoint even if the index moves on meanwhile.
            RunningSetpointInfo runningPoint = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            if (!IsControllerInitializeFinished)
            {
                // Foreground thread that polls every 100 ms until the connection attempt finishes;
                // it keeps the process alive until it has sent the target or found no controller.
                new System.Threading.Thread(() =>
                {
                    while (!IsControllerInitializeFinished)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    if (CurrentController != null)
                    {
                        // A 200 ms pause precedes every SetTarget, on both the waiting thread and
                        // the direct path; on the direct path it blocks the caller.
                        System.Threading.Thread.Sleep(200);
                        CurrentController.SetTarget(runningPoint.Setpoint, TemperatureUnit.C);
                    }
                })
                { IsBackground = false }.Start();
            }
            else
            {
                // Without a controller nothing is sent and no error is reported.
                if (CurrentController != null)
                {
                    System.Threading.Thread.Sleep(200);
                    CurrentController.SetTarget(runningPoint.Setpoint, TemperatureUnit.C);
                }
            }
        }

        /// <summary>
        /// 切换温度控制器
        /// </summary>
        protected ServiceError StartNewControllerConnection()
        {
            // Filled only by StartService; connection errors inside TryConnect are shown in
            // message boxes there and do not reach this return value.
            ServiceError serviceErr = null;
            RunningSetpointInfo runningPoint = TaskInfo.RunningSetpoints.GetSetpoint(CurrentSetpointIndex);
            // Heat sources are keyed by the point's RunningIndex; with no entry the else branch
            // stops the current controller and leaves none selected.
            if (TaskInfo.RunningPointRelationTemperatureSource.ContainsKey(runningPoint.RunningIndex))
            {
                HeatSourceInfo heatInfo = TaskInfo.RunningPointRelationTemperatureSource[runningPoint.RunningIndex];
                ControllerInfo cInfo = null;
                // The controller record is only used to tell whether one exists for this heat
                // source; the later matches all compare heatInfo.Id as strings.
                if (heatInfo != null &&
                    !string.IsNullOrEmpty(heatInfo.Id.ToString()))
                {
                    DIControllerInfo di = ControllerTable.LoadBinaryData(heatInfo.Id);
                    if (di != null)
                    {
                        cInfo = new ControllerInfo(di);
                    }
                }
                if (cInfo != null)
                {
                    // Ids are matched as case-insensitive strings, and the current service must
                    // still be in the connected list for the controller to be kept.
                    if (CurrentController != null &&
                        CurrentController.ControllerInfo != null &&
                        CurrentController.ControllerInfo.Id.ToString().Equals(heatInfo.Id.ToString(), StringComparison.OrdinalIgnoreCase) &&
                        TempControlServiceManager.ConnectedServices.Contains(CurrentController.Service))
                    {
                        // Same controller id as the heat source of this point, still connected (a stop ends
                        // its service, and the next start connects anew): reassigning raises
                        // OnRunningControllerChanged again and re-points the reference channels at
                        // the controller, without reconnecting.
                        CurrentController = _currentController;
                    }
                    else
                    {
                        // A different controller is needed, so the old one is shut down first:
                        // with a heat source entry it is left at its post-test target or in
                        // measure mode before its service stops; without ControllerInfo its
                        // service is simply stopped.
                        if (CurrentController != null)
                        {
                            if (CurrentController.ControllerInfo != null)
                            {
                                HeatSourceInfo cHeatInfo = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                                StopControllerConnection(cHeatInfo, CurrentSetpoint.SetpointInfo.Index, CurrentController);
                            }
                            else
                            {
                                TempControlServiceManager.StopService(CurrentController.Service);
                            }
                        }

                        // An already connected service for the wanted id is reused instead of
                        // connecting a second time.
                        if (TempControlServiceManager.ConnectedServices.Find(x => x.Controller.ControllerInfo.Id.ToString().Equals(heatInfo.Id.ToString(), StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            CurrentController = TempControlServiceManager.ConnectedServices.Find(x => x.Controller.ControllerInfo.Id.ToString().Equals(heatInfo.Id.ToString(), StringComparison.OrdinalIgnoreCase)).Controller;
                        }
                        else
                        {
                            // Cleared before connecting so StartControl defers SetTarget to a
                            // waiting thread. It is set back to true once the attempt ends; on
                            // any failure no controller is left current, so nothing is sent.
                            IsControllerInitializeFinished = false;
                            // All controller records, from 0 up to the total count, are loaded and
                            // searched for the heat source id.
                            int count = ControllerTable.GetTotalCount();
                            List<ControllerInfo> controllerInfos = ControllerInfoManager.Load(0, count);
                            ControllerInfo cs = controllerInfos.Find(x => x.Id.ToString().Equals(heatInfo.Id.ToString(), StringComparison.OrdinalIgnoreCase));
                            if (cs != null)
                            {
                                ITempControlService newCService = null;
                                // TryConnect shows a waiting dialog and error boxes, so this
                                // method must be called where modal dialogs can be shown.
                                if (TryConnect(cs, out newCService))
                                {
                                    if (TempControlServiceManager.StartService(newCService, ref serviceErr))
                                    {
                                        CurrentController = newCService.Controller;
                                        IsControllerInitializeFinished = true;
                                    }
                                }
                            }
                            // Reached when no record matched, the connection failed or the service
                            // did not start: no controller stays current and waiting StartControl
                            // threads are released to send nothing.
                            if (!IsControllerInitializeFinished)
                            {
                                CurrentController = null;
                                IsControllerInitializeFinished = true;
                            }
                        }
                    }
                }
                else
                {
                    // The point names a heat source but no controller record exists for it, so the
                    // current controller is released and cleared.
                    if (CurrentController != null)
                    {
                        if (CurrentController.ControllerInfo != null)
                        {
                            HeatSourceInfo cHeatInfo = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                            StopControllerConnection(cHeatInfo, CurrentSetpoint.SetpointInfo.Index, CurrentController);
                        }
                        else
                        {
                            TempControlServiceManager.StopService(CurrentController.Service);
                        }
                    }
                    CurrentController = null;
                }
            }
            else
            {
                if (CurrentController != null)
                {
                    if (CurrentController.ControllerInfo != null)
                    {
                        HeatSourceInfo cHeatInfo = TaskInfo.Config.HeatSourcesList.GetHeatSource(CurrentController.ControllerInfo.Id);
                        StopControllerConnection(cHeatInfo, -1, CurrentController);
                    }
                    else
                    {
                        TempControlServiceManager.StopService(CurrentController.Service);
                    }
                }
                CurrentController = null;
            }
            return serviceErr;
        }

        /// <summary>
        /// A NaN or infinite SetTargetAfterTest means no target after the test, so the controller
        /// is put into measure mode; any finite value is sent in °C. Then the service is stopped.
        /// With a null heat source nothing is sent and the service is left running.
        /// </summary>
        protected static void StopControllerConnection(HeatSourceInfo cHeatInfo, int spIndex, ITempController controller)
        {
            if (cHeatInfo != null)
            {
                if (double.IsNaN(cHeatInfo.SetTargetAfterTest) || double.IsInfinity(cHeatInfo.SetTargetAfterTest))
                {
                    controller.SetMeasure();
                }
                else
                {
                    controller.SetTarget(cHeatInfo.SetTargetAfterTest, TemperatureUnit.C);
                }
                TempControlServiceManager.StopService(controller.Service);
            }
        }
        /// <summary>
        /// Returns true at once, before the scan even begins; the work runs on a foreground thread,
        /// and a null task makes that thread do nothing.
        /// </summary>
        public static bool PreRunTest(TaskInfo task, int setpointIndex)
        {
            new Thread(() =>
            {
                if (task != null)
                {
                    List<LANTAFEN.Module.Channels.FunctionChannel> chs = new List<LANTAFEN.Module.Channels.FunctionChannel>();
                    // Collects the reading channels for the given setpoint, then starts one scan
                    // over them with fixed arguments.
                    task.GetReadingChannels(setpointIndex, out chs, false);
                    LANTAFEN.Module.Scheduler.ScanScheduler.Entity.StartScan(1, 1, 0, chs.ToArray());
                }
            })
            { IsBackground = false }.Start();
            return true;
        }

        /// <summary>
        /// Builds two maps keyed by function channel, the function config list to use and the
        /// channel settings with Enabled set, then applies them all in one call. Entries are
        /// written in order: standard resistor, test channels, reference channels; a later entry
        /// for the same channel replaces an earlier one, so a reference channel on Ref2 overrides
        /// the standard resistor config.
        /// </summary>
        public static bool ApplyChannelsSettings(TaskInfo task, int setpointIndex)
        {
            if (task != null)
            {
                Dictionary<FunctionChannel, FunctionConfigList> funcConfigs = new Dictionary<FunctionChannel, FunctionConfigList>();
                Dictionary<FunctionChannel, FunctionChannelSettings> settings = new Dictionary<FunctionChannel, FunctionChannelSettings>();
                RunningRefChannel[] chs = task.GetSetpointRunningRefChannels(setpointIndex);

                // Only an RTD test with the standard resistor enabled puts Ref2 into TYPE_RDTR2
                // with auto range and without super thermometer mode.
                if (task.Config.TestChannelInfoConfig is RtdDUTConfig &&
                    task.Config.TestChannelInfoConfig.EnableStandardRes)
                {
                    StandardResistanceConfig sresConfig = ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.TYPE_RDTR2) as StandardResistanceConfig;
                    sresConfig.IsAutoRange = true;
                    sresConfig.IsSuperThermometer = false;

                    // The config list is cloned and changed before it is handed over through
                    // funcConfigs; the channel's own list is not edited here.
                    FunctionConfigList sFileList = FunctionManager.Entity.Ref2.InternalChannel.FuncConfigList.Clone();
                    sFileList.CurrentFunctionConfigType = LANTAFEN.Module.Electric.ElectricalFunctionType.TYPE_RDTR2;
                    sFileList.SetFunctionConfig(sresConfig);
                    funcConfigs[FunctionManager.Entity.Ref2] = sFileList;
                    //重置setting参数
                    FunctionChannelSettings sRes2Setting = FunctionManager.Entity.Ref2.ChannelSettings;
                    // Enabled is set on the object ChannelSettings returns, before
                    // ApplyChannelSettings runs.
                    sRes2Setting.FunctionChannelConfig.Enabled = true;
                    settings[FunctionManager.Entity.Ref2] = sRes2Setting;
                }

                // The RTD flags below are written into the task's own ChannelUutConfigs entries,
                // so they stay changed after this call.
                foreach (KeyValuePair<FunctionChannel, ElectricalFuncConfig> uut in task.ChannelUutConfigs)
                {
                    FunctionConfigList sFileList = uut.Key.InternalChannel.FuncConfigList.Clone();
                    // For RTD tests, super thermometer mode is switched off and IsProportion
                    // follows EnableStandardRes; other configs pass through unchanged.
                    if (task.Config.TestChannelInfoConfig is RtdDUTConfig &&
                        uut.Value is RTDConfig)
                    {
                        (uut.Value as RTDConfig).IsSuperThermometer = false;
                        (uut.Value as RTDConfig).IsProportion = task.Config.TestChannelInfoConfig.EnableStandardRes;
                    }
                    sFileList.SetFunctionConfig(uut.Value);
                    sFileList.CurrentFunctionConfigType = uut.Value.ElectricalFuncType;
                    funcConfigs[uut.Key] = sFileList;
                    //重置setting参数
                    FunctionChannelSettings setting = uut.Key.ChannelSettings;
                    setting.FunctionChannelConfig.Enabled = true;
                    settings[uut.Key] = setting;
                }

                // Null entries and reference channels that are not RunningRefElecChannel, or that
                // have no running channel, are skipped.
                foreach (RunningRefChannel chInfo in chs)
                {
                    if (chInfo != null)
                    {
                        if (chInfo is RunningRefElecChannel)
                        {
                            LANTAFEN.Module.Channels.FunctionChannel refCh = (chInfo as RunningRefElecChannel).RunningChannel;
                            if (refCh != null)
                            {
                                // The same RTD flag changes as for test channels, written into the
                                // reference channel's own EConfig.
                                if (task.Config.TestChannelInfoConfig is RtdDUTConfig &&
                                    chInfo.ChTestInfo.EConfig is RTDConfig)
                                {
                                    (chInfo.ChTestInfo.EConfig as RTDConfig).IsSuperThermometer = false;
                                    (chInfo.ChTestInfo.EConfig as RTDConfig).IsProportion = task.Config.TestChannelInfoConfig.EnableStandardRes;
                                }
                                FunctionConfigList refFileList = refCh.InternalChannel.FuncConfigList.Clone();
                                refFileList.CurrentFunctionConfigType = chInfo.ChTestInfo.EConfig.ElectricalFuncType;
                                refFileList.SetFunctionConfig(chInfo.ChTestInfo.EConfig);
                                funcConfigs[refCh] = refFileList;

                                //重置setting参数
                                FunctionChannelSettings setting = refCh.ChannelSettings;
                                setting.FunctionChannelConfig.Enabled = true;
                                settings[refCh] = setting;
                            }
                        }
                    }
                }
                // The result of applying both maps is returned; a null task returns false without
                // touching any channel.
                return FunctionManager.Entity.ApplyChannelSettings(funcConfigs, settings, false);
            }
            return false;
        }

        /// <summary>
        /// Saving first stops a run that is still reading and aborts the writer thread, ignoring
        /// any exception from Abort, so no readings are added while files are built.
        /// </summary>
        public virtual bool ResultSave(Dictionary<ushort, CoefficientResult> coefficientResults, bool saveLocal, bool saveUDisk)
        {
            if (Progress == RunningProgress.RefReading || Progress == RunningProgress.TestReading)
            {
                Stop();
            }
            if (thReadingWriter != null)
            {
                try { thReadingWriter.Abort(); }
                catch { }
                finally { thReadingWriter = null; }
            }
            // Rows come from the subclass and are turned into file models together with the given
            // coefficient results.
            List<DUTResults> results = GetTestReaingResults();
            List<SEPBDataSaveModel> files = DataStorageHelper.Entity.GetPBFiles(this.TaskInfo.Config, results, coefficientResults);
            // success starts true and can only turn false: each requested write that fails clears
            // it. With both flags false nothing is written and true is returned.
            bool success = true;
            if (saveLocal)
            {
                success = DataStorageHelper.Entity.WriteToPBFiles(files, this.TaskInfo.Config) ? success : false;
            }
            if (saveUDisk)
            {
                success = DataStorageHelper.Entity.WriteToCSVFiles(files, this.TaskInfo.Config) ? success : false;
            }
            // The temp file is deleted only when every requested write succeeded, so a failed save
            // leaves it in place.
            if (success)
            {
                DataStorageHelper.Entity.DeleteTempFile(this.TaskInfo.Config.ConfigFileName);
            }
            return success;
        }

        public abstract List<DUTResults> GetTestReaingResults();

        /// <summary>
        /// Every channel gets exactly one array per running setpoint: missing collections become
        /// empty arrays and extra ones are ignored. Example: 5 setpoints with 3 stored collections
        /// gives indexes 0 to 2 with data and 3 and 4 empty.
        /// </summary>
        public void GetTestReadingData(out Dictionary<string, List<DataCell[]>> dataRef, out Dictionary<string, List<DataCell[]>> dataTest)
        {
            dataRef = new Dictionary<string, List<DataCell[]>>();
            dataTest = new Dictionary<string, List<DataCell[]>>();

            // Both reference channels are always filled in, even when the point uses only one
            // reference; an unused one yields only empty arrays.
            DataCollection[] refRes1Values = testData.GetChannelResults(TestData.REF1CHANNEL_NAME, false, false);
            DataCollection[] refRes2Values = testData.GetChannelResults(TestData.REF2CHANNEL_NAME, false, false);
            dataRef[TestData.REF1CHANNEL_NAME] = new List<DataCell[]>();
            for (int i = 0; i < TaskInfo.RunningSetpoints.Count; i++)
            {
                if (refRes1Values.Length > i)
                {
                    dataRef[TestData.REF1CHANNEL_NAME].Add(refRes1Values[i].GetAllDataCell());
                }
                else dataRef[TestData.REF1CHANNEL_NAME].Add(new DataCell[0]);
            }
            dataRef[TestData.REF2CHANNEL_NAME] = new List<DataCell[]>();
            for (int i = 0; i < TaskInfo.RunningSetpoints.Count; i++)
            {
                if (refRes2Values.Length > i)
                {
                    dataRef[TestData.REF2CHANNEL_NAME].Add(refRes2Values[i].GetAllDataCell());
                }
                else dataRef[TestData.REF2CHANNEL_NAME].Add(new DataCell[0]);
            }

            Dictionary<ushort, TestChannelInfo> tChInfos = TaskInfo.Config.TestChannelInfoConfig.TestChannels;
            foreach (KeyValuePair<ushort, TestChannelInfo> kp in tChInfos)
            {
                // Output keys are display names built from the test type, while the stored data is
                // looked up by the channel Id; two channels with the same name leave only the
                // later one.
                string ckey = kp.Value.GetChannelName(TaskInfo.Config.TestChannelInfoConfig.TestType);

                dataTest[ckey] = new List<DataCell[]>();
                DataCollection[] tRes1Values = testData.GetChannelResults(kp.Value.Id.ToString(), false, false);
                for (int i = 0; i < TaskInfo.RunningSetpoints.Count; i++)
                {
                    if (tRes1Values.Length > i)
                    {
                        dataTest[ckey].Add(tRes1Values[i].GetAllDataCell());
                    }
                    else dataTest[ckey].Add(new DataCell[0]);
                }
            }
        }
        public virtual int GetTestRowIndex(int spIndex, int loopIndex, int tripIndex)
        {
            return this.TaskInfo.GetTestRowIndex(spIndex, loopIndex, tripIndex);
        }
        /// <summary>
        /// Gives 0 for the first reference channel and 1 for the second, matched with ==, but only
        /// for the current setpoint. Any other setpoint, or a channel not in the array, returns -1;
        /// the second slot is checked only when exactly two channels exist.
        /// </summary>
        public virtual int GetRefColumnIndex(int spIndex, RunningRefChannel ch)
        {
            if (spIndex == CurrentSetpointIndex)
            {
                if (refChannels.Length > 0)
                {
                    if (refChannels[0] == ch)
                    {
                        return 0;
                    }
                    else if (refChannels.Length == 2 && refChannels[1] == ch)
                    {
                        return 1;
                    }
                }
            }
            return -1;
        }

        protected abstract void RegisterEvents(bool value);
        public abstract void StartTestReading();
        public abstract bool CheckTestData();

        /// <summary>
        /// Only unregisters events through the subclass; it does not stop a controller or a running
        /// scan.
        /// </summary>
        public void Dispose()
        {
            RegisterEvents(false);
        }

        /// <summary>
        /// Connection modes other than network, COM and USB return false with no service and no
        /// message shown.
        /// </summary>
        private bool TryConnect(ControllerInfo controllerInfo, out ITempControlService service)
        {
            switch (controllerInfo.ConnectionSetting.ConnectionMode)
            {
                case ConnectionMode.NETWORK:
                    return TryConnect_Network(controllerInfo, out service);
                case ConnectionMode.COM:
                    return TryConnect_Serial(controllerInfo, out service);
                case ConnectionMode.USB:
                    return TryConnect_USB(controllerInfo, out service);
            }
            service = null;
            return false;
        }

        /// <summary>
        /// An empty IP address shows an error and fails before any connecting dialog opens.
        /// </summary>
        private bool TryConnect_Network(ControllerInfo controllerInfo, out ITempControlService service)
        {
            service = null;
            LANTAFEN.TempControllers.TCPConnectionSetting setting = controllerInfo.ConnectionSetting as LANTAFEN.TempControllers.TCPConnectionSetting;
            if (string.IsNullOrEmpty(setting.IpAddress))
            {
                IMessageBox.Show(LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources_IPAddressEmpty"), LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            ITempControlService theService = null;
            ServiceError serviceErr = null;
            // The lambda runs under a waiting dialog; its result decides the outcome. OK means the
            // service was created and connected; Abort means creation or connection failed, with
            // serviceErr describing why when known.
            DialogResult resultCode = IWaitingMessageBox.Show(LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources_Connecting"), LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), (msgBox) =>
            {
                IComm comm = controllerInfo.ConnectionSetting.CreateCommClient();
                ServiceIdentifier id = controllerInfo.ServiceIdentifier;
                if (id.ServiceStub != null && comm != null)
                {
                    theService = id.ServiceStub.CreateService(controllerInfo, comm, controllerInfo.ConnectionSetting);
                    if (theService != null)
                    {
                        if (TempControlServiceManager.ConnectService(theService, ref serviceErr))
                        {
                            return DialogResult.OK;
                        }
                        else return DialogResult.Abort;
                    }
                    else serviceErr = new ServiceError("Temperature_Sources_ERR_Connection_ConnectFailed");
                }
                else
                {
                    if (id.ServiceStub == null) serviceErr = new ServiceError("Temperature_Sources_ERR_ProductModelNotSupport");
                    else if (comm == null) serviceErr = new ServiceError("Temperature_Sources_ERR_NetworkNotSupport");
                }
                return DialogResult.Abort;
            });
            // Only on OK is the service passed out; on Abort the error, if any, is shown, and on
            // every other result the created controller is disposed without a message.
            if (resultCode == DialogResult.OK)
            {
                service = theService;
                return true;
            }
            else if (resultCode == DialogResult.Abort)
            {
                if (serviceErr != null) IMessageBox.Show(serviceErr.Message, LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
            else
            {
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same flow as the network variant, without the address check; a missing comm client
        /// reports serial as unsupported.
        /// </summary>
        private bool TryConnect_Serial(ControllerInfo controllerInfo, out ITempControlService service)
        {
            service = null;
            SerialConnectionSetting setting = controllerInfo.ConnectionSetting as SerialConnectionSetting;
            ITempControlService theService = null;
            ServiceError serviceErr = null;
            DialogResult resultCode = IWaitingMessageBox.Show(LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources_Connecting"), LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), (msgBox) =>
            {
                IComm comm = controllerInfo.ConnectionSetting.CreateCommClient();
                ServiceIdentifier id = controllerInfo.ServiceIdentifier;
                if (id.ServiceStub != null && comm != null)
                {
                    theService = id.ServiceStub.CreateService(controllerInfo, comm, controllerInfo.ConnectionSetting);
                    if (theService != null)
                    {
                        if (TempControlServiceManager.ConnectService(theService, ref serviceErr))
                            return DialogResult.OK;
                        else return DialogResult.Abort;
                    }
                    else serviceErr = new ServiceError("Temperature_Sources_ERR_Connection_ConnectFailed");
                }
                else
                {
                    if (id.ServiceStub == null) serviceErr = new ServiceError("Temperature_Sources_ERR_ProductModelNotSupport");
                    else if (comm == null) serviceErr = new ServiceError("Temperature_Sources_ERR_SerialNotSupport");
                }
                return DialogResult.Abort;
            });
            if (resultCode == DialogResult.OK)
            {
                service = theService;
                return true;
            }
            else if (resultCode == DialogResult.Abort)
            {
                if (serviceErr != null) IMessageBox.Show(serviceErr.Message, LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
            else
            {
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Same flow as the serial variant, including the serial-unsupported message when no comm
        /// client can be created.
        /// </summary>
        private bool TryConnect_USB(ControllerInfo controllerInfo, out ITempControlService service)
        {
            service = null;
            USBComConnectionSetting setting = controllerInfo.ConnectionSetting as USBComConnectionSetting;
            ITempControlService theService = null;
            ServiceError serviceErr = null;
            DialogResult resultCode = IWaitingMessageBox.Show(LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources_Connecting"), LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), (msgBox) =>
            {
                IComm comm = controllerInfo.ConnectionSetting.CreateCommClient();
                ServiceIdentifier id = controllerInfo.ServiceIdentifier;
                if (id.ServiceStub != null && comm != null)
                {
                    theService = id.ServiceStub.CreateService(controllerInfo, comm, controllerInfo.ConnectionSetting);
                    if (theService != null)
                    {
                        if (TempControlServiceManager.ConnectService(theService, ref serviceErr))
                            return DialogResult.OK;
                        else return DialogResult.Abort;
                    }
                    else serviceErr = new ServiceError("Temperature_Sources_ERR_Connection_ConnectFailed");
                }
                else
                {
                    if (id.ServiceStub == null) serviceErr = new ServiceError("Temperature_Sources_ERR_ProductModelNotSupport");
                    else if (comm == null) serviceErr = new ServiceError("Temperature_Sources_ERR_SerialNotSupport");
                }
                return DialogResult.Abort;
            });
            if (resultCode == DialogResult.OK)
            {
                service = theService;
                return true;
            }
            else if (resultCode == DialogResult.Abort)
            {
                if (serviceErr != null) IMessageBox.Show(serviceErr.Message, LANTAFEN.Resources.StringsManager.GetString("Temperature_Sources"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
            else
            {
                if (theService != null) theService.Controller.Dispose();
                return false;
            }
        }

        #region 监听事件相关
        /// <summary>
        /// The reference stable flag is reset on every call, whether registering or not. Removing
        /// the handler before adding it keeps repeated registration from subscribing twice.
        /// </summary>
        protected void RegisterRefSourceEvents(RunningRefChannel ch, bool value)
        {
            if (ch != null)
            {
                ch.SetRefStable(false);
                if (value)
                {
                    ch.OnFunctionValueReceived -= ch_OnFunctionValueReceived;
                    ch.OnFunctionValueReceived += ch_OnFunctionValueReceived;
                }
                else
                {
                    ch.OnFunctionValueReceived -= ch_OnFunctionValueReceived;
                }
            }
        }
        #endregion

        #region  事件处理相关

        /// <summary>
        /// 参考通道数据接收事件
        /// </summary>
        protected abstract void ch_OnFunctionValueReceived(RunningRefChannel ch);

        /// <summary>
        /// These helpers raise their events only when there are subscribers, so subclasses can call
        /// them unconditionally.
        /// </summary>
        protected void SetTestChannelDataReceived(int currentSetpointIndex, int loopIndex, FunctionChannel chRef, DataCell value)
        {
            if (OnTestChannelDataReceived != null)
            {
                OnTestChannelDataReceived(currentSetpointIndex, loopIndex, chRef, value);
            }
        }

        protected void SetTestReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, FunctionChannel chTest, DataCell value)
        {
            if (OnTestReadingDataReceived != null)
            {
                OnTestReadingDataReceived(currentSetpointIndex, loopIndex, tripIndex, chTest, value);
            }
        }

        protected void SetTestRefReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, RunningRefChannel chRef, DataCell value)
        {
            if (OnTestRefReadingDataReceived != null)
            {
                OnTestRefReadingDataReceived(currentSetpointIndex, loopIndex, tripIndex, chRef, value);
            }
        }

        /// <summary>
        /// The repeat count is passed through as the loop position that listeners receive.
        /// </summary>
        protected void SetRunningIndexChanged(int currentSetpointIndex, int currentRepeat, int tripIndex)
        {
            if (OnRunningIndexChanged != null)
            {
                OnRunningIndexChanged(currentSetpointIndex, currentRepeat, tripIndex);
            }
        }
        #endregion

        #region 事件相关
        /// <summary>
        /// Raised through the Set helpers above; Progress, ReadProgress and CurrentController raise
        /// their own events from their setters.
        /// </summary>
        public event OnRefReadingDataReceivedEventHandler OnTestChannelDataReceived;
        public event OnTestReadingDataReceivedEventHandler OnTestReadingDataReceived;
        public event OnTestRefReadingDataReceivedEventHandler OnTestRefReadingDataReceived;
        public event OnRunningProgressChangedEventHandler OnRunningProgressChanged;
        public event OnRunningIndexChangedEventHandler OnRunningIndexChanged;
        public event OnReadingProgressChangedEventHandler OnReadingProgressChanged;
        public event OnRunningControllerChangedEventHandler OnRunningControllerChanged;
        #endregion
    }
    #endregion SensorTestManager类
}
