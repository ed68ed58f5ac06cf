/*
 * Defines the older form of the sensor-test configuration: a shared abstract base holding
 * reference channels, test channels keyed by channel number, module count and a standard-resistor
 * flag, plus a thermocouple subclass. UpdateToVersion1 rewrites old channel numbers in place into
 * the module-based scheme (100 plus position, plus 10 for the second slot), and PraseNewVersion
 * then copies the settings into the matching ConfigNew type. Run UpdateToVersion1 first so that
 * both the ConfigNew copy and SortChannels see the new-style keys.
 */
using System;
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using Newtonsoft.Json;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// 测试配置通用类
    /// </summary>
    public abstract class DUTConfig
    {
        #region 测试通道相关变量
        /// <summary>
        /// Keyed by an int measurement channel; each value is an array of reference channels for
        /// that channel.
        /// </summary>
        private Dictionary<int, TestChannelInfo[]> _relationRefChannels = new Dictionary<int, TestChannelInfo[]>();
        /// <summary>
        /// AR/CH1 通道索引
        /// </summary>
        protected TestChannelInfo _channelRef1;
        private TestChannelInfo _channelRef2;

        public TestChannelInfo ChannelRef1
        {
            get { return _channelRef1; }
            set { _channelRef1 = value; }
        }

        public TestChannelInfo ChannelRef2
        {
            get { return _channelRef2; }
            set { _channelRef2 = value; }
        }

        /// <summary>
        /// Holds only ChannelRef1, even when it is null; subclasses can override this to add more
        /// references.
        /// </summary>
        [JsonIgnore]
        protected virtual List<TestChannelInfo> ChannelRefs
        {
            get
            {
                List<TestChannelInfo> ls = new List<TestChannelInfo>();
                ls.Add(ChannelRef1);
                return ls;
            }
        }
        /// <summary>
        /// 每个测量通道对应的AR/Ch1 和 AR/CH2 通道
        /// </summary>
        public Dictionary<int, TestChannelInfo[]> RelationRefChannels { get { return _relationRefChannels; } set { _relationRefChannels = value; } }

        /// <summary>
        /// 排序后的测试通道
        /// </summary>
        public virtual List<TestChannelInfo> TestChannelsInfo
        {
            // The list is rebuilt by SortChannels on every read, so changes to the returned list
            // are not written back to TestChannels.
            get
            {
                List<TestChannelInfo> ls = SortChannels(TestChannels);
                return ls;
            }
            set
            {
                //由于排序方法是静态方法，暂不支持排序后生成Dictionary。
            }
        }
        /// <summary>
        /// The base type reports RTD. UpdateToVersion1 branches on this value, and it only treats a
        /// config as StandardTC when a subclass overrides it.
        /// </summary>
        [JsonIgnore]
        public virtual TestSensorType TestType { get { return TestSensorType.RTD; } }
        #endregion

        #region RTD/TC/TRM/R 测试通道配置项
        /// <summary>
        /// 模块数量，目前大于4的情况下有Bug, 不予分组
        /// </summary>
        protected byte _moduleCount = 1;
        /// <summary>
        /// 模块数量包括 A ~ F共6组
        /// </summary>
        public byte ModuleCount { get { return _moduleCount; } set { _moduleCount = value; } }

        /// <summary>
        /// 是否启用外部标准电阻
        /// </summary>
        protected bool _enableStandardRes = false;

        public bool EnableStandardRes { get { return _enableStandardRes; } set { _enableStandardRes = value; } }

        /// <summary>
        /// 测试通道信息集,可更改
        /// </summary>
        private Dictionary<ushort, TestChannelInfo> _testChannels = new Dictionary<ushort, TestChannelInfo>();

        public virtual Dictionary<ushort, TestChannelInfo> TestChannels { get { return _testChannels; } set { _testChannels = value; } }

        /// <summary>
        /// 是否采用容差进行判断
        /// </summary>
        protected bool _withTolerance = false;
        /// <summary>
        /// 是否采用容差进行判断
        /// </summary>
        [JsonIgnore]
        public bool WithTolerance
        {
            // This is true as soon as any channel has tolerance enabled, and false when
            // TestChannels is empty. It does not read the _withTolerance field.
            get
            {
                bool withTolerance = false;
                foreach(var item in TestChannels.Values)
                {
                    if(item.WithTolerance)
                    {
                        withTolerance = true;
                        break;
                    }
                }
                return withTolerance;
            }
        }

        /// <summary>
        /// 是否需要进行预测试的启动
        /// </summary>
        [JsonIgnore]
        public virtual bool NeedPreTest { get { return true; } }
        #endregion

        /// <summary>
        /// 对测试通道进行排序返回
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected static List<TestChannelInfo> SortChannels(Dictionary<ushort, TestChannelInfo> data)
        {
            // Channels are returned module by module, with the two slots of each position
            // interleaved. For module 1 the order is 101, 111, 102, 112 and so on up to 110, 120.
            // Only modules 1 to 4 and keys m01 to m20 are visited, so any other key (such as 501
            // or 121) is left out of the result.
            List<TestChannelInfo> ls = new List<TestChannelInfo>();
            for (int moduleIndex = 1; moduleIndex <= 4; ++moduleIndex)
            {
                for (int i = 1; i <= 10; ++i)
                {
                    ushort ch = Convert.ToUInt16(moduleIndex * 100 + i);
                    if (data.ContainsKey(ch))
                    {
                        ls.Add(data[ch]);
                    }
                    ushort ch2 = Convert.ToUInt16(ch + 10);
                    if (data.ContainsKey(ch2))
                    {
                        ls.Add(data[ch2]);
                    }
                }
            }
            return ls;
        }

        /// <summary>
        /// 从配置文件的老版本中，更新为新版本
        /// </summary>
        internal void UpdateToVersion1()
        {
            // A reference index below 1 means no external channel was set, so it is pointed at the
            // internal reference channel.
            if (ChannelRef1 != null)
            {
                if (ChannelRef1.ChannelIndex < 1)
                {
                    ChannelRef1.ChannelIndex = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref1.InternalChannel.InternalChannelIndex;
                }
                else
                {
                    // For StandardTC the last digit is kept: an old index of 3 or 13 becomes 103.
                    // Every other sensor type is fixed to 101.
                    switch (TestType)
                    {
                        case TestSensorType.StandardTC:
                            ChannelRef1.ChannelIndex = Convert.ToUInt16(100 + ChannelRef1.ChannelIndex % 10);
                            break;
                        default:
                            ChannelRef1.ChannelIndex = 101;
                            break;
                    }
                }
            }

            // Old keys encode the position in the tens digit and the slot in the units digit. A
            // units digit of 0 selects the first slot, and any other digit selects the second slot
            // (+10). For example, 30 becomes 103, and 31 or 35 becomes 113.
            if (TestChannels != null && TestChannels.Count > 0)
            {
                Dictionary<ushort, TestChannelInfo> tmp = new Dictionary<ushort, TestChannelInfo>();
                foreach (var item in TestChannels)
                {
                    // Keys of 2560 or more make key/10 too large for a byte, and Convert.ToByte
                    // then throws an OverflowException.
                    byte i = Convert.ToByte(item.Key / 10);
                    bool oddNum = item.Key % 10 == 0;
                    // Positions above 10 are skipped, so their channels are missing from the
                    // rebuilt dictionary.
                    if (i > 10) continue;
                    ushort ch = Convert.ToUInt16(100 + i + (oddNum ? 0 : 10));
                    item.Value.ChannelIndex = ch;
                    // Several old keys can map to one new key (31 and 32 both give 113). The entry
                    // enumerated last replaces the others.
                    tmp[ch] = item.Value;
                }
                // The dictionary is replaced, not edited in place, so a key is never changed while
                // the old dictionary is being enumerated.
                TestChannels = tmp;
            }

            // This branch runs after TestChannels has been remapped, so the collision check below
            // compares against new-style keys.
            if (TestType == TestSensorType.StandardTC)
            {
                #region Update Channel Ref
                var cfg = this as StandardTCDUTConfig;
                if (cfg.ChannelRef2 != null)
                {
                    if (cfg.ChannelRef2.ChannelIndex > 10)
                    { 
                        //新的ListChannelsIndex，不更新AR/Ch2
                    }
                    else if (cfg.ChannelRef2.ChannelIndex < 1)
                    {
                        cfg.ChannelRef2.ChannelIndex = LANTAFEN.Module.Channels.FunctionManager.Entity.Ref1.InternalChannel.InternalChannelIndex;
                    }
                    else
                    {
                        // An old AR/CH2 index of 2 becomes 102. If a test channel already uses
                        // 102, it moves to the second slot, 112.
                        ushort ch = Convert.ToUInt16(100 + cfg.ChannelRef2.ChannelIndex);
                        if (TestChannels != null && TestChannels.ContainsKey(ch)){ ch = Convert.ToUInt16(ch + 10); }
                        cfg.ChannelRef2.ChannelIndex = ch;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// The subtype is chosen by the first matching type check, and the method returns null when
        /// none match. A type that derives from another listed type must be checked before it, or
        /// it would take the base branch.
        /// </summary>
        public ConfigNew.DUTConfig PraseNewVersion()
        {
            ConfigNew.DUTConfig newConfig = null;
            if (this is SprtDUTConfig)
            {
                var cfg = this as SprtDUTConfig;
                newConfig = new ConfigNew.SprtDUTConfig()
                {
                    EnableSelfHeat = cfg.EnableSelfHeat,
                    EnableZeroPower = cfg.EnableSelfHeat,
                    FilterWindow = cfg.FilterWindow,
                    NegCoefficientType = cfg.NegCoefficientType,
                    Nplc = cfg.Nplc,
                    PosCoefficientType = cfg.PosCoefficientType,
                    SelfHeatStabilizingTime = cfg.SelfHeatStabilizingTime,
                    R0SelectedIndex = cfg.R0SelectedIndex,
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    StandardResEConfig = cfg.StandardResEConfig,
                    TestChannels = cfg.TestChannels,
                    TestChannelsInfo = cfg.TestChannelsInfo,
                };
                // The references are appended in order, ChannelRef1 and then ChannelRef2, and null
                // ones are skipped, so RefChannels gains zero to two entries.
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is RtdDUTConfig)
            {
                // Besides the shared settings, only the R0 choice and the standard-resistor
                // configuration are carried over for RTD.
                var cfg = this as RtdDUTConfig;
                newConfig = new ConfigNew.RtdDUTConfig()
                {
                    R0SelectedIndex = cfg.R0SelectedIndex,
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    StandardResEConfig = cfg.StandardResEConfig,
                    TestChannels = cfg.TestChannels,
                    TestChannelsInfo = cfg.TestChannelsInfo,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is StandardTCDUTConfig)
            {
                // Besides the shared settings, only MarkSensor and StabilityRef are carried over
                // for StandardTC; TestChannelsInfo is not copied.
                var cfg = this as StandardTCDUTConfig;
                newConfig = new ConfigNew.StandardTCDUTConfig()
                {
                    MarkSensor = cfg.MarkSensor,
                    StabilityRef = cfg.StabilityRef,
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    TestChannels = cfg.TestChannels,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is TCDUTConfig)
            {
                // TC copies only MarkSensor beyond the module count, standard-resistor flag and
                // channels.
                var cfg = this as TCDUTConfig;
                newConfig = new ConfigNew.TCDUTConfig()
                {
                    MarkSensor = cfg.MarkSensor,
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    TestChannels = cfg.TestChannels,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is ThermistorDUTConfig)
            {
                // Thermistor, transmitter and combination configs carry over only the shared
                // settings and their reference channels.
                var cfg = this as ThermistorDUTConfig;
                newConfig = new ConfigNew.ThermistorDUTConfig()
                {
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    TestChannels = cfg.TestChannels,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is TransmitterDUTConfig)
            {
                var cfg = this as TransmitterDUTConfig;
                newConfig = new ConfigNew.TransmitterDUTConfig()
                {
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    TestChannels = cfg.TestChannels,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            else if (this is CombinationDUTConfig)
            {
                var cfg = this as CombinationDUTConfig;
                newConfig = new ConfigNew.CombinationDUTConfig()
                {
                    ModuleCount = cfg.ModuleCount,
                    EnableStandardRes = cfg.EnableStandardRes,
                    TestChannels = cfg.TestChannels,
                };
                if (cfg._channelRef1 != null) { newConfig.RefChannels.Add(cfg._channelRef1); }
                if (cfg._channelRef2 != null) { newConfig.RefChannels.Add(cfg._channelRef2); }
            }
            return newConfig;
        }

    }
    /// <summary>
    /// 热电偶测试配置
    /// </summary>
    public class TCDUTConfig : DUTConfig
    {
        /// <summary>
        /// This override makes UpdateToVersion1 use the default reference mapping (101) and not the
        /// StandardTC one.
        /// </summary>
        [JsonIgnore]
        public override TestSensorType TestType { get { return TestSensorType.TC; } }

        /// <summary>
        /// 标记传感器
        /// </summary>
        protected string _markSensor = ((TemperatureSensor)TC.S).Name;
        /// <summary>
        /// The default value is the Name of the TC.S sensor, reached by casting it to
        /// TemperatureSensor.
        /// </summary>
        public string MarkSensor { get { return _markSensor; } set { _markSensor = value; } }
    }
}
