/*
 * Wraps a TestConfig for one test run and takes snapshots when it is constructed: the test channel
 * array, the per-channel UUT configuration dictionary filled by the channel config, the running
 * setpoint list, and a map from each running point's index to its heat source. Most other members
 * delegate to the config. GetAllChannels and GetReadingRefenceChannels combine reference channels
 * with test channels. GetTestRowIndex maps a setpoint, loop and trip to a flat row number.
 */
namespace LANTAFEN.Apps.SensorTest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LANTAFEN.Apps.SensorTest.ConfigNew;
    using LANTAFEN.Apps.SensorTest.Task;
    using LANTAFEN.Module.Channels;
    using LANTAFEN.Module.Electric.FunctionConfig;

    public class TaskInfo
    {
        private TestConfig _config;
        public TestConfig Config { get { return _config; } }

        private FunctionChannel[] _testChannels;
        public FunctionChannel[] TestChannels
        {
            get { return _testChannels; }
        }
        /// <summary>
        /// 获取所有设定点对应的通道 包含参考
        /// </summary>
        public List<FunctionChannel> GetAllChannels(int setpointIndex)
        {
            var channels = new List<LANTAFEN.Module.Channels.FunctionChannel>();
            // The list is built in order: reference-linked devices first, then the standard
            // resistor when an RTD config enables it, then each test channel not already in the
            // list.
            channels.AddRange(GetRelationFunctionChs(GetSetpointRunningRefChannels(setpointIndex)));
            if (Config.TestChannelInfoConfig is RtdDUTConfig)
            {
                var config = Config.TestChannelInfoConfig as RtdDUTConfig;
                if (config.EnableStandardRes)
                {
                    channels.Add(FunctionManager.Entity.Ref2);
                }
            }

            foreach (var ch in TestChannels)
            {
                if (!channels.Contains(ch))
                {
                    channels.Add(ch);
                }
            }
            return channels;
        }
        /// <summary>
        /// 参考通道中的测试设备
        /// </summary>
        public static List<LANTAFEN.Module.Channels.FunctionChannel> GetRelationFunctionChs(RunningRefChannel[] refChs)
        {
            var channels = new List<LANTAFEN.Module.Channels.FunctionChannel>();
            foreach (var refch in refChs)
            {
                // Only electrical reference channels whose RunningChannel is set contribute. Other
                // reference types and null running channels are skipped, so the result can be
                // shorter than refChs or empty.
                if (refch is RunningRefElecChannel && (refch as RunningRefElecChannel).RunningChannel != null)
                {
                    channels.Add((refch as RunningRefElecChannel).RunningChannel);
                }
            }
            return channels;
        }
        /// <summary>
        /// 被测通道配置信息
        /// </summary>
        private Dictionary<FunctionChannel, ElectricalFuncConfig> _channelUutConfigs = new Dictionary<FunctionChannel, ElectricalFuncConfig>();
        /// <summary>
        /// 被测通道配置信息
        /// </summary>
        public Dictionary<FunctionChannel, ElectricalFuncConfig> ChannelUutConfigs { get { return _channelUutConfigs; } }
        /// <summary>
        /// 开始参数
        /// </summary>
        public TestRunningInfo RunningInfo { get { return Config.TestRunningInfo; } }
        private RunningSetpointList _runningSetpoints;
        public RunningSetpointList RunningSetpoints
        {
            get { return _runningSetpoints; }
            private set { _runningSetpoints = value; }
        }
        private Dictionary<int, HeatSourceInfo> _runningPointRelationTemperatureSource = new Dictionary<int, HeatSourceInfo>();
        public Dictionary<int, HeatSourceInfo> RunningPointRelationTemperatureSource
        {
            get { return _runningPointRelationTemperatureSource; }
            set { _runningPointRelationTemperatureSource = value; }
        }
        public TaskInfo(TestConfig config)
        {
            _config = config;
            _testChannels = Config.GetTestChannels().ToArray();
            // The out parameter replaces the dictionary created by the field initializer, so
            // ChannelUutConfigs returns whatever the config produced.
            Config.TestChannelInfoConfig.GetRunningUutChannelsConfig(out _channelUutConfigs);
            RunningSetpoints = new RunningSetpointList(_config);
            // The map is cleared and then rebuilt from the running points. A later point with the
            // same RunningIndex overwrites an earlier one.
            RunningPointRelationTemperatureSource.Clear();
            foreach (var point in RunningSetpoints.RunningPoints)
            {
                RunningPointRelationTemperatureSource[point.RunningIndex]= point.HeatSourceInfo;
            }
        }

        public int GetTestRowIndex(int spIndex, int loopIndex, int tripIndex)
        {
            // Rows are grouped by setpoint, then by loop, then by trip, and bidirectional sampling
            // gives two trips per loop. For example, with LoopCount 3 and bidirectional sampling,
            // spIndex 1, loopIndex 2 and tripIndex 1 give 1*3*2 + 2*2 + 1 = 11.
            int tripCount = RunningInfo.SampleOrder == OrderType.Bidirectional ? 2 : 1;
            return spIndex * RunningInfo.LoopCount * tripCount + loopIndex * tripCount + tripIndex;
        }

        public void SaveTempSourceConfig(Dictionary<int, HeatSourceInfo> setpointRelations)
        {
            // Updates the config's temperature source mapping and then saves the whole config.
            // This instance's RunningPointRelationTemperatureSource dictionary is not changed
            // here.
            Config.UpdateTemperatureSource(setpointRelations);
            TestConfig.Save(Config);
        }


        public void GetReadingChannels(int setpointIndex, out List<FunctionChannel> readingChannels, bool isReverse)
        {
            Config.GetReadingChannels(setpointIndex, out readingChannels, isReverse);
        }

        public RunningRefChannel[] GetSetpointRunningRefChannels(int setpointIndex)
        {
            // A negative setpoint index returns every reference channel of the config instead of
            // those for one setpoint.
            if (setpointIndex < 0)
            {
                return GetAllReferenceChannels();
            }
            return Config.GetSetpoingRunningRefChannels(setpointIndex);
        }

        public RunningRefChannel[] GetAllReferenceChannels()
        {
            return Config.GetRefRunningChannel();
        }
        /// <summary>
        /// 通道参考中用于进行稳态判断的数据 
        /// </summary>
        public List<RunningRefChannel> GetReadingRefenceChannels(int setpointIndex)
        {
            List<RunningRefChannel> readingRefChs = new List<RunningRefChannel>();

            var refChs = GetSetpointRunningRefChannels(setpointIndex);
            // For standard thermocouple tests, StabilityRef picks from the first two reference
            // slots. Both takes each non-null slot; SingleA prefers slot 0 and falls back to slot
            // 1; SingleB does the reverse. Any other value leaves the list empty.
            if (Config.TestChannelInfoConfig.TestType == Enum.TestSensorType.StandardTC)
            {
                var stConffig = Config.TestChannelInfoConfig as StandardTCDUTConfig;
                switch (stConffig.StabilityRef)
                {
                    case Enum.StabilityReference.Both:
                        if (refChs.Length > 0 && refChs[0] != null)
                            readingRefChs.Add(refChs[0]);
                        if (refChs.Length > 1 && refChs[1] != null)
                            readingRefChs.Add(refChs[1]);
                        break;
                    case Enum.StabilityReference.SingleA:
                        if (refChs.Length > 0 && refChs[0] != null)
                            readingRefChs.Add(refChs[0]);
                        else if (refChs.Length > 1 && refChs[1] != null)
                            readingRefChs.Add(refChs[1]);
                        break;
                    case Enum.StabilityReference.SingleB:
                        if (refChs.Length > 1 && refChs[1] != null)
                            readingRefChs.Add(refChs[1]);
                        else if (refChs.Length > 0 && refChs[0] != null)
                            readingRefChs.Add(refChs[0]);
                        break;
                }
            }
            else
            {
                // Other sensor types use only the first reference slot. An empty array or a null
                // first slot gives an empty list.
                if (refChs.Length > 0 && refChs[0] != null)
                    readingRefChs.Add(refChs[0]);
            }

            return readingRefChs;
        }

    }
}
