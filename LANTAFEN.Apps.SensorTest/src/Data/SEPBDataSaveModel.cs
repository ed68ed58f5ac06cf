/*
 * Holds one saved sensor test run as a protobuf-net contract: test metadata, reference and UUT
 * channel identities, setpoint values, raw reading sets, tolerance errors and coefficients. Each
 * of the two building constructors copies from a TestConfig plus a result object. The first also
 * takes self-heating and zero-power inputs and, for a SprtDUTConfig, per-setpoint long-lead data;
 * the second records per-setpoint second-reference details and sets Version to 1. Per-setpoint
 * details live in dictionaries keyed by setpoint index, and scalar fields such as IsRef1Online
 * summarize them. The ProtoMember numbers are the stored field tags, so changing or reusing one
 * breaks reading files already saved.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.DataManager;
using LANTAFEN.StandardResistanceLib;
using System.Text.RegularExpressions;

namespace LANTAFEN.Apps.SensorTest.Data
{

    /// <summary>
    /// 温度传感器模块的保存数据序列化对象。
    /// </summary>
    [ProtoContract]
    public class SEPBDataSaveModel : IPBDataModel
    {
        /// <summary>
        /// Empty constructor used when protobuf-net rebuilds an instance from a file; property
        /// initializers still run, so TestName, Operator and Note start empty and LastUpdateTime
        /// starts at the current time until stored values overwrite them.
        /// </summary>
        public SEPBDataSaveModel() { }
        /// <summary>
        /// Precondition: result.ChannelRefs must have a non-null array for every index from 0 to
        /// config.SetpointsInfo.Count - 1, or the reference loop throws. This constructor does not
        /// assign Version, which stays 0, and leaves UUTUnitName, UUTElecUnitName and
        /// IsWithRef2Standard at their defaults.
        /// </summary>
        public SEPBDataSaveModel(TestConfig config, DUTResults result, CoefficientResult coe, double selfHeat, CoefficientResult coZp)
        {
            FileGuid = Guid.NewGuid();
            SaveType = config.TestChannelInfoConfig.TestType;
            this.TestName = config.ConfigName;
            this.Operator = config.Operator;
            this.LastUpdateTime = config.LastUpdateTime;
            this.Note = config.Note;
            this.LabTemperature = config.LabTemperature;
            this.LabHumidity = config.LabHumidity;

            //设置是否带容差
            this.IsWithTolerance = result.WithTolerance;

            // All per-setpoint dictionaries are keyed by setpoint index. Only the ref1 ones are
            // filled below; the ref2 ones, IsRefWithCjcs and RefElecUnitNames stay empty, and
            // IsRef2WithCjcs and IsRef1IsTempSources are not created here, so they remain null.
            this.IsRef1Onlines = new Dictionary<int, bool>();
            this.Ref1SensorNames = new Dictionary<int, string>();
            this.Ref1SensorSNs = new Dictionary<int, string>();
            this.IsRefWithCjcs = new Dictionary<int, bool>();
            this.IsRef2Onlines = new Dictionary<int, bool>();
            this.Ref2SensorNames = new Dictionary<int, string>();
            this.Ref2SensorSNs = new Dictionary<int, string>();
            this.RefElecUnitNames = new Dictionary<int, string>();

            //设置控温恒源
            this.IsControllerOnline = false;
            // The controller counts as online as soon as the config maps at least one setpoint to
            // a temperature source; otherwise ControllerSN stays null.
            if (config.SetPointRelationTemperatureSource != null && config.SetPointRelationTemperatureSource.Count > 0)
            {
                this.IsControllerOnline = true;
                this.ControllerSN = config.SetPointRelationTemperatureSource.Values.ToArray();
            }

            //设置标准器在线信息
            this.IsRefWithCjc = false;  //标准器当前的冷端补偿状态
            this.IsRef1Online = false;
            this.IsMultiReference = false;
            string RootSN = string.Empty;
            string RootName = string.Empty;
            bool isRootOnline = false;
            // Walks every setpoint and takes the reference from the first slot of its channel
            // array. For example, with reference serials A, A, B at setpoints 0, 1, 2, A becomes
            // the root and the B at index 2 sets IsMultiReference.
            for (int i = 0; i < config.SetpointsInfo.Count; i++)
            {
                TestChannelInfo[] channels = result.ChannelRefs[i];
                if (channels.Length > 0 && channels[0] != null)
                {
                    // The first online reference becomes the root. If it only appears at i > 0, an
                    // earlier setpoint had no reference, and that also counts as multiple
                    // references.
                    if (string.IsNullOrEmpty(RootSN))
                    {
                        RootSN = channels[0].SensorSN;
                        RootName = channels[0].SensorName;
                        isRootOnline = true;
                        if (i > 0)
                        {
                            this.IsMultiReference = true;
                        }
                    }
                    this.IsRef1Onlines[i] = true;
                    this.Ref1SensorNames[i] = channels[0].SensorName;
                    this.Ref1SensorSNs[i] = channels[0].SensorSN;

                    // Once IsMultiReference is true, this comparison is skipped, since the flag
                    // can only rise.
                    if (!IsMultiReference)
                    {
                        if (!RootSN.Equals(channels[0].SensorSN))
                        {
                            this.IsMultiReference = true;
                        }
                    }
                }
                else
                {
                    // Offline setpoints still get entries, so every index from 0 to Count - 1
                    // exists in these three dictionaries.
                    this.IsRef1Onlines[i] = false;
                    this.Ref1SensorNames[i] = string.Empty;
                    this.Ref1SensorSNs[i] = string.Empty;
                }
            }
            // Key 0 exists whenever there is at least one setpoint. isRootOnline is true if any
            // setpoint had a reference, so these summary fields describe the first online
            // reference, not necessarily the one at setpoint 0.
            if (this.IsRef1Onlines != null && this.IsRef1Onlines.ContainsKey(0))
            {
                this.IsRef1Online = isRootOnline;
                this.Ref1SensorName = RootName;
                this.Ref1SensorSN = RootSN;
            }


            //设置被检通道在线信息
            this.UUTSensorName = result.TestChannel.SensorName;
            this.UUTSensorSN = result.TestChannel.SensorSN;
            // This constructor does not read the UUT channel's CJC or raw-value state and always
            // stores false.
            this.IsUUTWithCjc = false;
            this.IsUUTWithRawValue = false;

            //系统当前温度单位
            this.SystemTEMPUnitName = SystemSettings.SystemTemperatureUnit.Name;

            //设置点温度信息
            this.SetPointCount = config.SetpointsInfo.Count;

            //测量时间配置信息
            this.ReadingCount = config.TestRunningInfo.ReadingCount;

            // A non-null tempChannelConfig gates both the long-lead data block and the standard
            // resistance block below.
            SprtDUTConfig tempChannelConfig = null;
            if (config.TestChannelInfoConfig is SprtDUTConfig)
            {
                tempChannelConfig = config.TestChannelInfoConfig as SprtDUTConfig;
            }

            //设置温度信息
            this.SetPointsValue = new List<double>();
            // Only the numeric Setpoint of each result entry is kept; the full SetpointInfo
            // objects are saved separately from the config at the end.
            foreach (SetpointInfo info in result.SetPointsValue)
            {
                this.SetPointsValue.Add(info.Setpoint);
            }

            //接收实际的采集的数据集合
            this.DataRef = new List<PBData>();
            this.DataRef2 = new List<PBData>();
            this.DataTest = new List<PBData>();
            // Each reading collection in the result is wrapped in its own PBData, one per
            // collection, keeping the result's order.
            for (int j = 0; j < result.DataRef.Count(); j++)
            {
                PBData data = new PBData(result.DataRef[j]);
                this.DataRef.Add(data);
            }

            // When the second reference is disabled, DataRef2 stays an empty list even if the
            // result holds data for it.
            if (config.IsRef2StandardEnable)
            {
                for (int j = 0; j < result.DataRef2.Count(); j++)
                {
                    PBData data = new PBData(result.DataRef2[j]);
                    this.DataRef2.Add(data);
                }
            }

            for (int j = 0; j < result.DataTest.Count(); j++)
            {
                PBData data = new PBData(result.DataTest[j]);
                this.DataTest.Add(data);
            }

            // These three lists are created for every configuration, so they are empty rather than
            // null when the channel is not a SprtDUTConfig or the result is not DUTSprtResults.
            DataTestRoot = new List<PBData>();
            DataRefRoot = new List<PBData>();
            IsRoot2TestEnable = new List<bool>();

            if (tempChannelConfig != null && result is DUTSprtResults)
            {
                DUTSprtResults sprtResult = result as DUTSprtResults;
                // Adds exactly one entry per setpoint to each of the three lists, so index temp in
                // IsRoot2TestEnable, DataRefRoot and DataTestRoot always refers to the same
                // setpoint.
                for (int temp = 0; temp < config.SetpointsInfo.Count; temp++)
                {
                    PBData refdata = new PBData();
                    PBData datatest = new PBData();
                    SetpointInfo info = config.SetpointsInfo.GetSetpoint(temp);
                    // For a setpoint with long-lead data, the result entry at the same index is
                    // copied when it exists; otherwise an empty PBData is stored.
                    if (tempChannelConfig.IsCurrentSetpointWithRoot2Data(info, config.SetpointsInfo))
                    {
                        IsRoot2TestEnable.Add(true);
                        // Example: with 3 setpoints and only 2 entries in sprtResult.DataRefRoot,
                        // setpoint 2 gets new PBData(new DataCell[0]) instead of throwing.
                        refdata = sprtResult.DataRefRoot.Count > temp ? new PBData(sprtResult.DataRefRoot[temp]) : new PBData(new DataCell[0]);
                        datatest = sprtResult.DataTestRoot.Count > temp ? new PBData(sprtResult.DataTestRoot[temp]) : new PBData(new DataCell[0]);
                        DataRefRoot.Add(refdata);
                        DataTestRoot.Add(datatest);
                    }
                    else
                    {
                        IsRoot2TestEnable.Add(false);
                        // Setpoints without long-lead data still get an entry with empty arrays,
                        // which keeps the index alignment with the setpoint list.
                        refdata.Data = new DataCellPB[0];
                        datatest.Data = new DataCellPB[0];
                        DataRefRoot.Add(refdata);
                        DataTestRoot.Add(datatest);
                    }
                }
            }

            //保存系数信息
            if (coe != null)
            {
                // If no coefficient is passed, BaseCoe stays null.
                this.BaseCoe = coe;
            }

            //自热补偿
            if (!double.IsNaN(selfHeat))
            {
                // NaN is the "no self-heating" marker: it turns EnableSelfHeat off, and SelfHeat
                // is then stored as NaN as well.
                this.EnableSelfHeat = true;
                this.SelfHeat = selfHeat;
            }
            else
            {
                this.EnableSelfHeat = false;
                this.SelfHeat = double.NaN;
            }

            //零功率补偿
            if (coZp != null)
            {
                // A null zero-power coefficient leaves EnableZeroPower false and ZeroCoefficient
                // null.
                this.EnableZeroPower = true;
                this.ZeroCoefficient = coZp;
            }

            //是否带容差信息
            if (result.WithTolerance)
            {
                // Without tolerance, an empty list is stored, so ErrorTemp is never null after
                // construction.
                this.ErrorTemp = result.ErrorTemp;
            }
            else
            {
                this.ErrorTemp = new List<TestError>();
            }

            // Both values come from the config's setpoint collection, not from the result.
            this.ErrorInfo = config.SetpointsInfo.ErrorInfo;
            this.SetpointsInfo = config.SetpointsInfo.SetpointsInfo;

            this.ChannelName = result.TestChannel.GetChannelName(result.TestType);

            //标准电阻
            if (tempChannelConfig != null)
            {
                // Only a SprtDUTConfig reaches here. For any other channel type, EnableStandardRes
                // stays false and StandardResInfo stays null.
                this.EnableStandardRes = tempChannelConfig.EnableStandardRes;
                if (this.EnableStandardRes)
                {
                    this.StandardResInfo = tempChannelConfig.StandardResEConfig.ResInfo;
                }
                else
                {
                    this.StandardResInfo = null;
                }
            }
        }
        /// <summary>
        /// Precondition as in the other constructor: data.ChannelRefs needs an array for every
        /// setpoint index. It also reads a second reference from slot 1 of each array, and it never
        /// fills the long-lead lists, which stay null.
        /// </summary>
        public SEPBDataSaveModel(TestConfig config, DUTTestResults data, CoefficientResult coefficient)
        {
            //新数据为2.0
            this.Version = 1;

            FileGuid = Guid.NewGuid();
            SaveType = config.TestChannelInfoConfig.TestType;
            this.TestName = config.ConfigName;
            this.Operator = config.Operator;
            this.LastUpdateTime = config.LastUpdateTime;
            this.Note = config.Note;
            this.LabTemperature = config.LabTemperature;
            this.LabHumidity = config.LabHumidity;

            //获取被检通道的单位信息
            this.UUTUnitName = data.TestChannel.GetChannelUnit(SystemSettings.SystemTemperatureUnit);
            this.UUTElecUnitName = data.TestChannel.GetElecUnit().Name;

            //设置控温恒源
            this.IsControllerOnline = false;
            if (config.SetPointRelationTemperatureSource != null && config.SetPointRelationTemperatureSource.Count > 0)
            {
                this.IsControllerOnline = true;
                this.ControllerSN = config.SetPointRelationTemperatureSource.Values.ToArray();
            }

            //设置标准器在线信息
            this.IsWithRef2Standard = config.IsRef2StandardEnable;
            this.IsRef1Online = false;
            this.IsRef1Onlines = new Dictionary<int, bool>();
            this.Ref1SensorNames = new Dictionary<int, string>();
            this.Ref1SensorSNs = new Dictionary<int, string>();
            this.IsRefWithCjcs = new Dictionary<int, bool>();
            this.IsRef2Onlines = new Dictionary<int, bool>();
            this.Ref2SensorNames = new Dictionary<int, string>();
            this.Ref2SensorSNs = new Dictionary<int, string>();
            this.IsRef2WithCjcs = new Dictionary<int, bool>();
            this.RefElecUnitNames = new Dictionary<int, string>();
            this.IsRef1IsTempSources = new Dictionary<int, bool>();
            this.IsMultiReference = false;
            string RootSN = string.Empty;
            string RootName = string.Empty;
            // The false on the earlier line is overwritten here. The flag starts from the config's
            // own setting and the loop below can only raise it.
            this.IsMultiReference = config.IsMultiReference;
            for (int i = 0; i < config.SetpointsInfo.Count; i++)
            {
                TestChannelInfo[] channels = data.ChannelRefs[i];

                if (channels.Length > 0 && channels[0] != null)
                {
                    if (string.IsNullOrEmpty(RootSN))
                    {
                        RootSN = channels[0].SensorSN;
                    }
                    this.IsRef1Onlines[i] = true;
                    this.Ref1SensorNames[i] = channels[0].SensorName;
                    this.Ref1SensorSNs[i] = channels[0].SensorSN;
                    this.IsRef1IsTempSources[i] = TestChannelInfo.IsTempSourceChannel(channels[0]);
                    this.IsRefWithCjcs[i] = channels[0].WithCJC;
                    this.RefElecUnitNames[i] = channels[0].GetElecUnit().Name;
                    // IsRef1WithCjc acts as an OR over setpoints: it becomes true once any
                    // setpoint's first reference has CJC and never goes back to false.
                    if (!this.IsRef1WithCjc) this.IsRef1WithCjc = channels[0].WithCJC;
                }
                else
                {
                    // An offline setpoint gets no key in IsRef1IsTempSources or RefElecUnitNames,
                    // so readers of those two dictionaries must check ContainsKey.
                    this.IsRef1Onlines[i] = false;
                    this.Ref1SensorNames[i] = string.Empty;
                    this.Ref1SensorSNs[i] = string.Empty;
                    this.IsRefWithCjcs[i] = false;
                }

                if (channels.Length > 1 && channels[1] != null)
                {
                    if (string.IsNullOrEmpty(RootName))
                    {
                        RootName = channels[1].SensorSN;
                    }
                    this.IsRef2Onlines[i] = true;
                    this.Ref2SensorNames[i] = channels[1].SensorName;
                    this.Ref2SensorSNs[i] = channels[1].SensorSN;
                    this.IsRef2WithCjcs[i] = channels[1].WithCJC;
                    // Same OR pattern as IsRef1WithCjc, applied to the second reference.
                    if (!this.IsRef2WithCjc) this.IsRef2WithCjc = channels[1].WithCJC;
                    // A second reference online at any setpoint marks the run as multi-reference,
                    // whatever the config said.
                    if (!this.IsMultiReference)
                    {
                        this.IsMultiReference = true;
                    }
                }
                else
                {
                    // An offline second reference gets no key in IsRef2WithCjcs.
                    this.IsRef2Onlines[i] = false;
                    this.Ref2SensorNames[i] = string.Empty;
                    this.Ref2SensorSNs[i] = string.Empty;
                }
            }
            // Setpoint 0 always gets an IsRef1Onlines entry when there is at least one setpoint.
            // However, RefElecUnitNames gets key 0 only when setpoint 0 had an online reference,
            // so otherwise RefElecUnitName is left null.
            if (this.IsRef1Onlines.ContainsKey(0))
            {
                this.RefElecUnitName = this.RefElecUnitNames.ContainsKey(0) ? this.RefElecUnitNames[0] : null;
                // IsRefWithCjcs[0] is always present here, because both branches of the loop write
                // the CJC flag for every index.
                this.IsRefWithCjc = IsRefWithCjcs[0];
                this.IsRef1Online = this.IsRef1Onlines[0];
                this.Ref1SensorName = this.Ref1SensorNames[0];
                this.Ref1SensorSN = this.Ref1SensorSNs[0];
            }


            // The ref2 summary fields always take setpoint 0. If setpoint 0 had no second
            // reference, they hold false and empty strings even when later setpoints had one.
            if (this.IsRef2Onlines.ContainsKey(0))
            {
                this.IsRef2Online = this.IsRef2Onlines[0];
                this.Ref2SensorName = this.Ref2SensorNames[0];
                this.Ref2SensorSN = this.Ref2SensorSNs[0];
            }


            //设置被检通道在线信息
            this.UUTSensorName = data.TestChannel.SensorName;
            this.UUTSensorSN = data.TestChannel.SensorSN;
            this.IsUUTWithCjc = data.TestChannel.WithCJC; //被检传感器当前的冷端补偿状态
            this.IsUUTWithRawValue = data.TestChannel.GetWithRawValue();
            //设置是否带容差		
            this.IsWithTolerance = data.WithTolerance;

            //系统当前温度单位
            this.SystemTEMPUnitName = SystemSettings.SystemTemperatureUnit.Name;

            //设置温度信息
            this.SetPointsValue = new List<double>();
            foreach (SetpointInfo info in data.SetPointsValue)
            {
                this.SetPointsValue.Add(info.Setpoint);
            }

            //设置点信息
            this.SetPointCount = config.SetpointsInfo.Count;

            //测量时间配置信息
            this.ReadingCount = config.TestRunningInfo.ReadingCount;

            //接收实际的采集的数据集合
            this.DataRef = new List<PBData>();
            this.DataRef2 = new List<PBData>();
            this.DataTest = new List<PBData>();

            for (int j = 0; j < data.DataRef.Count(); j++)
            {
                PBData datarefitem = new PBData(data.DataRef[j]);
                this.DataRef.Add(datarefitem);
            }

            // As in the other constructor, DataRef2 stays empty unless the config enables the
            // second reference.
            if (config.IsRef2StandardEnable)
            {
                for (int j = 0; j < data.DataRef2.Count(); j++)
                {
                    PBData datarefitem = new PBData(data.DataRef2[j]);
                    this.DataRef2.Add(datarefitem);
                }
            }

            for (int j = 0; j < data.DataTest.Count(); j++)
            {
                PBData datatestitem = new PBData(data.DataTest[j]);
                this.DataTest.Add(datatestitem);
            }




            //是否带容差信息
            if (data.WithTolerance)
            {
                // The empty-list fallback guarantees ErrorTemp is not null.
                this.ErrorTemp = data.ErrorTemp;
            }
            else
            {
                this.ErrorTemp = new List<TestError>();
            }

            //设置系数信息
            if (coefficient != null)
            {
                this.BaseCoe = coefficient;
            }

            // This path has no self-heating or zero-power inputs. NaN and null are stored, and
            // EnableSelfHeat and EnableZeroPower keep their default of false.
            this.SelfHeat = double.NaN;
            this.ZeroCoefficient = null;

            this.ErrorInfo = config.SetpointsInfo.ErrorInfo;
            this.SetpointsInfo = config.SetpointsInfo.SetpointsInfo;

            this.ChannelName = data.TestChannel.GetChannelName(data.TestType);
            // Here the standard resistance block applies to an RtdDUTConfig, while the other
            // constructor applies it to a SprtDUTConfig. Other types leave EnableStandardRes
            // false.
            RtdDUTConfig tempChannelConfig = null;
            if (config.TestChannelInfoConfig is RtdDUTConfig)
            {
                tempChannelConfig = config.TestChannelInfoConfig as RtdDUTConfig;
            }

            //标准电阻
            if (tempChannelConfig != null)
            {
                this.EnableStandardRes = tempChannelConfig.EnableStandardRes;
                if (this.EnableStandardRes)
                {
                    this.StandardResInfo = tempChannelConfig.StandardResEConfig.ResInfo;
                }
                else
                {
                    this.StandardResInfo = null;
                }
            }
        }

        /// <summary>
        /// 测试配置名称
        /// </summary>
        [ProtoMember(1)]
        public string TestName { get; set; } = string.Empty;

        /// <summary>
        /// 操作员
        /// </summary>
        string _operator = string.Empty;
        [ProtoMember(2)]
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        DateTime lastUpdateTime = DateTime.Now;
        /// <summary>
        /// Defaults to the creation time, but both constructors overwrite it with the config's
        /// LastUpdateTime; PBFileName and CSVFileName format this value.
        /// </summary>
        [ProtoMember(3)]
        public DateTime LastUpdateTime
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        string note = string.Empty;
        [ProtoMember(4)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// 设定温度点个数
        /// </summary>
        [ProtoMember(5)]
        public int SetPointCount { get; set; }

        /// <summary>
        /// 测量次数
        /// </summary>
        [ProtoMember(6)]
        public int ReadingCount { get; set; }

        /// <summary>
        /// 是否在线 通道ref1
        /// </summary>
        [ProtoMember(7)]
        public bool IsRef1Online { get; set; }

        /// <summary>
        /// The first constructor stores the first setpoint that had any reference; the second
        /// stores setpoint 0, which is empty when that setpoint had none.
        /// </summary>
        [ProtoMember(8)]
        public string Ref1SensorName { get; set; }

        [ProtoMember(9)]
        public string Ref1SensorSN { get; set; }

        /// <summary>
        /// 是否在线 通道ref2
        /// </summary>
        [ProtoMember(10)]
        public bool IsRef2Online { get; set; }

        [ProtoMember(11)]
        public string Ref2SensorName { get; set; }

        [ProtoMember(12)]
        public string Ref2SensorSN { get; set; }

        /// <summary>
        /// The first constructor always leaves this false; the second copies setpoint 0's reference
        /// CJC flag.
        /// </summary>
        [ProtoMember(13)]
        public bool IsRefWithCjc { get; set; }

        [ProtoMember(14)]
        public bool IsControllerOnline { get; set; }

        /// <summary>
        /// Holds the values of the config's setpoint-to-source map; null when IsControllerOnline is
        /// false.
        /// </summary>
        [ProtoMember(15)]
        public string[] ControllerSN { get; set; }

        [ProtoMember(16)]
        public string UUTSensorName { get; set; }

        [ProtoMember(17)]
        public string UUTSensorSN { get; set; }

        /// <summary>
        /// Only the second constructor reads this from the channel; the first stores false.
        /// </summary>
        [ProtoMember(18)]
        public bool IsUUTWithCjc { get; set; }

        [ProtoMember(19)]
        public bool IsUUTWithRawValue { get; set; }

        /// <summary>
        /// 是不是带长引线对比测试标志，用来判断被检的长引线通道是否出现
        /// </summary>
        [ProtoMember(20)]
        public List<bool> IsRoot2TestEnable { get; set; }

        /// <summary>
        /// True only when the first constructor received a non-NaN self-heating value.
        /// </summary>
        [ProtoMember(21)]
        public bool EnableSelfHeat { get; set; }

        [ProtoMember(22)]
        public bool EnableZeroPower { get; set; }

        /// <summary>
        /// 系统温度单位 
        /// </summary>
        [ProtoMember(23)]
        public string SystemTEMPUnitName { get; set; }

        /// <summary>
        /// 标准器电单位
        /// </summary>
        [ProtoMember(24)]
        public string RefElecUnitName { get; set; }

        /// <summary>
        /// 被检通道单位
        /// </summary>
        [ProtoMember(25)]
        public string UUTUnitName { get; set; }

        /// <summary>
        /// 被检通道电单位
        /// </summary>
        [ProtoMember(26)]
        public string UUTElecUnitName { get; set; }

        /// <summary>
        /// 设定点温度值集合
        /// </summary>
        [ProtoMember(27)]
        public List<double> SetPointsValue { get; set; }

        /// <summary>
        /// 接受所有测量次数的实际采集的数据集合
        /// </summary>
        [ProtoMember(28)]
        public List<PBData> DataRef { get; set; }

        /// <summary>
        /// 接受所有测量次数的实际采集的数据集合
        /// </summary>
        [ProtoMember(29)]
        public List<PBData> DataTest { get; set; }

        /// <summary>
        /// 接受所有测量次数的长引线实际采集的数据集合
        /// </summary>
        [ProtoMember(30)]
        public List<PBData> DataRefRoot { get; set; }

        /// <summary>
        /// 接受所有测量次数的长引线实际采集的数据集合
        /// </summary>
        [ProtoMember(31)]
        public List<PBData> DataTestRoot { get; set; }

        [ProtoMember(32)]
        public bool IsWithTolerance { get; set; }

        [ProtoMember(33)]
        public List<TestError> ErrorTemp { get; set; }

        /// <summary>
        /// NaN means no self-heating value was stored; check EnableSelfHeat before using it.
        /// </summary>
        [ProtoMember(34)]
        public double SelfHeat { get; set; }

        /// <summary>
        /// Null when the constructor received no coefficient.
        /// </summary>
        [ProtoMember(35)]
        public CoefficientResult BaseCoe { get; set; }

        /// <summary>
        /// Non-null only when the first constructor received a zero-power coefficient.
        /// </summary>
        [ProtoMember(36)]
        public CoefficientResult ZeroCoefficient { get; set; }

        /// <summary>
        /// 保存的类型, 因为已经改成了通用的结果类了，无法从结果类得到通道的保存类型
        /// </summary>
        [ProtoMember(37)]
        public TestSensorType SaveType { get; set; }

        /// <summary>
        /// 文件唯一标识符号
        /// </summary>
        [ProtoMember(38)]
        public Guid FileGuid { get; set; }

        /// <summary>
        /// 误差按温度区域保存的信息
        /// </summary>
        [ProtoMember(39)]
        public TestErrorDataInfo ErrorInfo { get; set; }

        /// <summary>
        /// 测试温度点对象，由被检对象的个数所决定
        /// </summary>
        [ProtoMember(40)]
        public List<SetpointInfo> SetpointsInfo { get; set; }

        /// <summary>
        /// 打印保存文件时需要显示的类型
        /// </summary>
        [ProtoMember(41)]
        public string ChannelName { get; set; }

        /// <summary>
        /// 标识是否使用标准电阻
        /// </summary>
        [ProtoMember(42)]
        public bool EnableStandardRes { get; set; }

        /// <summary>
        /// 使用标准电阻进行测量时，保存下来被使用的标准电阻的ID和修正值
        /// </summary>
        [ProtoMember(43)]
        public StandardResInfo StandardResInfo { get; set; }

        /// <summary>
        /// 保存的数据实验室温度值
        /// </summary>
        [ProtoMember(44)]
        public double LabTemperature { get; set; } 

        /// <summary>
        /// 保存的数据实验室湿度
        /// </summary>
        [ProtoMember(45)]
        public double LabHumidity { get; set; }

        /// <summary>
        /// 测试文件名。PB格式
        /// </summary>
        public string PBFileName
        {
            get
            {
                // This format always gives 19 characters, so the time segment always has the
                // prefix 19.
                string tempTime = this.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                // Each field is preceded by its length. With UUT serial "AB7" and operator "op1",
                // the name starts "3_AB7_3_op1_19_". This lets the name be split back into fields
                // even if a field contains '_'. UUTSensorSN, Operator and ChannelName must be
                // non-null or this getter throws.
                List<string> fileNameComNameTempList = new List<string>() {
                        this.UUTSensorSN.Length.ToString(),
                        this.UUTSensorSN,
                        this.Operator.Length.ToString(),
                        this.Operator,
                        tempTime.Length.ToString(),
                        tempTime,
                        this.ChannelName.ToString()
                    };
                string nowFileName = string.Join(Convert.ToString('_'), fileNameComNameTempList.ToArray());
                // The replacement swaps one character for one character, so the length prefixes
                // computed before it still match. Only the characters listed in the pattern are
                // replaced.
                nowFileName = Regex.Replace(nowFileName, @"[/<>:""?]", @"-");
                return string.Format("{0}.pb", nowFileName);
            }
        }

        /// <summary>
        /// 测试文件名。CSV格式
        /// </summary>
        public string CSVFileName
        {
            get
            {
                string tempTime = this.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                // Unlike PBFileName, this has no length prefixes, no channel name and no character
                // replacement, and it also needs UUTSensorSN and Operator to be non-null for the
                // join to give a usable name.
                List<string> fileNameComNameTempList = new List<string>() {
                        this.UUTSensorSN,
                        this.Operator,
                        tempTime,
                };
                string nowFileName = string.Join(Convert.ToString('_'), fileNameComNameTempList.ToArray());
                return string.Format("{0}.csv", nowFileName);
            }
        }

        /// <summary>
        /// 标识是否具有多个标准器
        /// </summary>
        [ProtoMember(60)]
        public bool IsMultiReference { get; set; }

        /// <summary>
        /// 标准器1的电单位。用于多标准器。
        /// </summary>
        [ProtoMember(61)]
        public Dictionary<int, string> RefElecUnitNames { get; set; }

        /// <summary>
        /// 各设定点标识是否在线 通道ref1
        /// </summary>
        [ProtoMember(62)]
        public Dictionary<int, bool> IsRef1Onlines { get; set; }

        /// <summary>
        /// 各设定点的标准器1
        /// </summary>
        [ProtoMember(63)]
        public Dictionary<int, string> Ref1SensorNames { get; set; }

        /// <summary>
        /// 各设定点的标准器1SN
        /// </summary>
        [ProtoMember(64)]
        public Dictionary<int, string> Ref1SensorSNs { get; set; }

        /// <summary>
        /// 各设定点标识是否在线 通道ref2
        /// </summary>
        [ProtoMember(65)]
        public Dictionary<int, bool> IsRef2Onlines { get; set; }

        /// <summary>
        /// 各设定点指示标准器2
        /// </summary>
        [ProtoMember(66)]
        public Dictionary<int, string> Ref2SensorNames { get; set; }

        /// <summary>
        /// 各设定点指示标准器2SN
        /// </summary>
        [ProtoMember(67)]
        public Dictionary<int, string> Ref2SensorSNs { get; set; }

        /// <summary>
        /// 各设定标准器是否启用冷端补偿
        /// </summary>
        [ProtoMember(68)]
        public Dictionary<int, bool> IsRefWithCjcs { get; set; }

        /// <summary>
        /// 标准器1是不是控温炉
        /// </summary>
        [ProtoMember(69)]
        public bool Ref1IsTempController { get; set; }

        /// <summary>
        /// 保存模式的版本。1 表示2.0起之后的版本
        /// </summary>
        [ProtoMember(100)]
        public int Version { get; set; }

        /// <summary>
        /// 含有辅助器
        /// </summary>
        [ProtoMember(101)]
        public bool IsWithRef2Standard { get; set; }

        /// <summary>
        /// 辅助器的数据
        /// </summary>
        [ProtoMember(102)]
        public List<PBData> DataRef2 { get; set; }

        /// <summary>
        /// 标准器1的冷端补偿状态
        /// </summary>
        [ProtoMember(103)]
        public bool IsRef1WithCjc { get; set; }

        /// <summary>
        /// 标准器2的冷端补偿状态
        /// </summary>
        [ProtoMember(104)]
        public bool IsRef2WithCjc { get; set; }

        /// <summary>
        /// 各设定点标准器2是否启用冷端补偿
        /// </summary>
        [ProtoMember(105)]
        public Dictionary<int, bool> IsRef2WithCjcs { get; set; }

        /// <summary>
        /// 各设定点标准器1是否为温度源
        /// </summary>
        [ProtoMember(106)]
        public Dictionary<int, bool> IsRef1IsTempSources { get; set; }
    }
}
