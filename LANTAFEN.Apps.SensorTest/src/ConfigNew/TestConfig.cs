/*
 * Holds one sensor-test configuration (descriptive text, lab conditions, the device-under-test
 * channel setup, setpoints, heat sources and run settings) and stores it as JSON files in one
 * profiles directory. Setpoints are built lazily from the device config's default range, and most
 * channel and setpoint queries are passed on to the device config or the setpoints list.
 * CreateTestConfig picks a device-config subtype and preset tolerances for each sensor type. Save
 * writes the object with embedded type names. Load checks every "$type" entry before deserializing
 * and converts files in the older Config.TestConfig format. GetAllConfig lists saved files from
 * their names alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANTAFEN.TempControllers.Services;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Module.Channels;
using System.IO;
using LANTAFEN.DataManager;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    /// <summary>
    /// 测试配置信息类, 包含了校准配置的所有信息.
    /// </summary>
    public class TestConfig
    {
        /// <summary>
        /// 测试配置最新的的版本为2
        /// </summary>
        public const int LastVersion = 2;

        private string configName = string.Empty;//配置名称
        private string creator = string.Empty;//配置创建者
        private string configNote = string.Empty;//配置简单的备注信息
        private string testName = string.Empty;//配置的测试通道名称信息
        private string _operator = string.Empty;//实验人员
        /// <summary>
        /// Starts as NaN, not zero, so an unset lab temperature reads as NaN.
        /// </summary>
        private double _labTemperature = double.NaN;//实验室的温度值
        private double _labHumidity = double.NaN;//实验室的湿度值

        /// <summary>
        /// Marked JsonIgnore on its property, so it is not written to file. A deserialized object
        /// gets DateTime.Now from this initializer instead of the saved time.
        /// </summary>
        private DateTime lastUpdateTime = DateTime.Now;//配置最近的一次修改时间
        private string note = string.Empty;//对此配置的完整详细记录，测试前可以写明测试要求，测试的时间和测试人员，测试后也可以作为测试报告记录其中
        private bool saveToUDisk = false;//是否自动保存到U盘中，如果用户选择此值为true，则该配置的测试结果及测试 报告会自动保存到连接的U盘中

        private SetpointsList _setpointsInfo = null;//测试设定点
        private bool _isAutoSave = false;//此配置是否自动保存数据到配置文件中
        private bool isRef2StandardEnable = false;//是否需要向下溯源的功能
        private bool isMultiReference = false;//是否是用多温区的方式进行试验
        private HeatSourceList _heatSourcesList = new HeatSourceList();//保存的物理热源信息，如果用的是非温度控制的方式进行测量，该变量可以为空
        private DUTConfig _testChannelInfo;//测试被检的通道信息
        private TestRunningInfo _testRunningInfo = new TestRunningInfo();//测试运行信息.
        private DateTime _testLastAccessedTime = DateTime.Now;//测试配置最近一次的访问时间.

        /// <summary>
        /// 配置名称
        /// </summary>
        public string ConfigName
        {
            get { return configName; }
            set { configName = value; }
        }


        /// <summary>
        /// 配置创建者
        /// </summary>
        public string Creator
        {
            get { return creator; }
            set { creator = value; }
        }

        /// <summary>
        /// 配置简单的备注信息
        /// </summary>
        public string ConfigNote
        {
            get { return configNote; }
            set { configNote = value; }
        }

        /// <summary>
        /// 配置的测试通道名称信息
        /// </summary>
        public string TestName
        {
            get { return testName; }
            set { testName = value; }
        }

        /// <summary>
        /// 实验人员
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// 实验室的温度值
        /// </summary>
        public double LabTemperature
        {
            get { return _labTemperature; }
            set { _labTemperature = value; }
        }

        /// <summary>
        /// 实验室的湿度值
        /// </summary>
        public double LabHumidity
        {
            get { return _labHumidity; }
            set { _labHumidity = value; }
        }

        /// <summary>
        /// 配置最近的一次修改时间
        /// </summary>
        [JsonIgnore]
        public DateTime LastUpdateTime
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }

        /// <summary>
        /// 对此配置的完整详细记录，测试前可以写明测试要求，测试的时间和测试人员，测试后也可以作为测试报告记录其中
        /// </summary>
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// 是否自动保存到U盘中，如果用户选择此值为true，则该配置的测试结果及测试 报告会自动保存到连接的U盘中
        /// </summary>
        public bool SaveToUDisk
        {
            get { return saveToUDisk; }
            set { saveToUDisk = value; }
        }

        /// <summary>
        /// Not persisted (JsonIgnore). Only Clone copies it, so it must be set again after Load.
        /// </summary>
        string taskDicPath;

        [JsonIgnore]
        public string TaskDicPath
        {
            get { return taskDicPath; }
            set { taskDicPath = value; }
        }

        /// <summary>
        /// 此配置是否自动保存数据到配置文件中，如果是自动保存，那么该配置在任何时候都会自动保存最新的配置信息,
        /// 如果不是自动保存，那么该配置只有在手动保存的时候才会进行保存.
        /// </summary>
        public bool IsAutoSave
        {
            get { return _isAutoSave; }
            set { _isAutoSave = value; }
        }

        /// <summary>
        /// 是否需要向下溯源的功能
        /// </summary>
        public bool IsRef2StandardEnable
        {
            get { return isRef2StandardEnable; }
            set { isRef2StandardEnable = value; }
        }

        /// <summary>
        /// 是否是用多温区的方式进行试验
        /// </summary>
        public bool IsMultiReference { get => isMultiReference; set => isMultiReference = value; }

        /// <summary>
        /// 测试设定点
        /// </summary>
        public SetpointsList SetpointsInfo
        {
            // Lazy build. With a device config, the range and error data come from GetDefaultRange
            // and the points from GetDefaultSetpoints. Without one, the list is empty. A list
            // built while TestChannelInfoConfig was still null stays empty after a device config
            // is assigned, until UpdateDefaultSetpoint replaces it. Because the serializer reads
            // this getter, Save always writes a non-null setpoints list.
            get
            {
                //设定点可能存在空值, 需要处理.
                if (_setpointsInfo == null)
                {
                    if (this.TestChannelInfoConfig != null)
                    {
                        double rangeLow, rangeHigh;
                        DITErrorDataInfo errorData;
                        TestChannelInfoConfig.GetDefaultRange(out rangeLow, out rangeHigh, out errorData);
                        _setpointsInfo = new SetpointsList(errorData)
                        {
                            SetpointsInfo = SetpointsList.GetDefaultPoints(TestChannelInfoConfig.GetDefaultSetpoints(rangeLow, rangeHigh)),
                            RangeLow = rangeLow,
                            RangeHigh = rangeHigh
                        };
                    }
                    else
                    {
                        _setpointsInfo = new SetpointsList();
                    }
                }
                return _setpointsInfo;
            }
            set
            {
                // Null is accepted and simply sends the next read back into the lazy build above.
                _setpointsInfo = value;
            }
        }

        /// <summary>
        /// 保存的物理热源信息，如果用的是非温度控制的方式进行测量，该变量可以为空
        /// </summary>
        public HeatSourceList HeatSourcesList
        {
            // Starts as an empty list rather than null, because Clone and UpdateTemperatureSource
            // call members on it without a null check.
            get { return _heatSourcesList; }
            set { _heatSourcesList = value; }
        }

        /// <summary>
        /// 测试被检的通道信息
        /// </summary>
        public DUTConfig TestChannelInfoConfig
        {
            get { return _testChannelInfo; }
            set { _testChannelInfo = value; }
        }

        /// <summary>
        /// 测试运行信息.
        /// </summary>
        public TestRunningInfo TestRunningInfo
        {
            get { return _testRunningInfo; }
            set { _testRunningInfo = value; }
        }

        /// <summary>
        /// 测试配置最近一次的访问时间.
        /// </summary>
        public DateTime TestLastAccessedTime
        {
            get { return _testLastAccessedTime; }
            set { _testLastAccessedTime = value; }
        }

        /// <summary>
        /// 此配置的配置文件名
        /// </summary>
        [JsonIgnore]
        public string ConfigFileName
        {
            get
            {
                // The format always yields 19 characters, so the length field written for it is
                // always "19".
                string timeValue = TestLastAccessedTime.ToString("yyyy-MM-dd-HH-mm-ss");
                List<string> names = new List<string>();
                // Each part is preceded by its length, and all parts are joined with '_'. For
                // example, ConfigName "Cal" and Creator "ab" give "3_Cal_2_ab_19_" followed by the
                // timestamp. The lengths keep the parts recoverable even when a name itself
                // contains '_'. A null ConfigName or Creator throws here. Since the timestamp
                // comes from TestLastAccessedTime, changing that time changes the file name, so
                // Save then writes a new file instead of replacing the old one.
                names.Add(this.ConfigName.Length.ToString());
                names.Add(this.ConfigName);
                names.Add(this.Creator.Length.ToString());
                names.Add(this.Creator);
                names.Add(timeValue.Length.ToString());
                names.Add(timeValue);
                string retString = string.Join(Convert.ToString('_'), names.ToArray());
                return retString;
            }
        }

        /// <summary>
        /// 通道个数的字符串列表
        /// </summary>
        [JsonIgnore]
        public List<string> SampleList
        {
            get
            {
                // Throws NullReferenceException when no device config is set. JsonIgnore keeps the
                // serializer from reading it.
                return TestChannelInfoConfig.GetSampleList();
            }
        }

        /// <summary>
        /// Set only by Load, after a file in the older format has been converted. Not persisted.
        /// </summary>
        bool isUpdateToNew;

        [JsonIgnore]
        public bool IsUpdateToNew
        {
            get { return isUpdateToNew; }
            set { isUpdateToNew = value; }
        }

        /// <summary>
        /// 获取设定点和对应的温度源的关系
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, string> SetPointRelationTemperatureSource
        {
            // Rebuilt on each read and queries ControllerTable once for every setpoint that has a
            // source.
            get
            {
                Dictionary<int, string> value = new Dictionary<int, string>();
                foreach (SetpointInfo getInfo in this.SetpointsInfo.SetpointsInfo)
                {
                    // Keys are setpoint Index values and values are controller serial numbers. If
                    // two setpoints share an Index, the later one wins.
                    string getSourceGuid = getInfo.RelationTempSource;
                    if (!string.IsNullOrEmpty(getSourceGuid))
                    {
                        // A source string that is not a GUID makes the Guid constructor throw. The
                        // empty catch also absorbs lookup failures, so such setpoints are just
                        // left out of the result.
                        try
                        {
                            DIControllerInfo controllerInfo = ControllerTable.LoadBinaryData(new Guid(getSourceGuid));
                            if (controllerInfo != null)
                            {
                                value[getInfo.Index] = controllerInfo.SN;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                return value;
            }
        }


        /// <summary>
        /// Defaults to LastVersion, so the parameterless constructor (used by the JSON deserializer
        /// and by Load's conversion) also produces version 2. A Version value stored in the file
        /// overwrites it during deserialization.
        /// </summary>
        private int _version = LastVersion;

        /// <summary>
        /// 配置的版本值
        /// </summary>
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public TestConfig()
        {

        }

        public TestConfig(int version)
        {
            this.Version = version;
        }

        /// <summary>
        /// 返回自动生成的通道对应
        /// </summary>
        /// <returns></returns>
        public RunningRefChannel[] GetRefRunningChannel()
        {
            // Covers every reference channel of the device config, not just those for one
            // setpoint. Null entries are skipped, and each running channel is created with the
            // config's TestType.
            TestChannelInfo[] refChs = this.TestChannelInfoConfig.RefChannels.ToArray();
            List<RunningRefChannel> retChs = new List<RunningRefChannel>();
            foreach (TestChannelInfo getCh in refChs)
            {
                if (getCh != null)
                {
                    retChs.Add(RunningRefChannel.CreateRunningRefChannel(getCh, this.TestChannelInfoConfig.TestType));
                }
            }
            return retChs.ToArray();
        }

        /// <summary>
        /// 选取这个设定点对应温区的标准通道.
        /// </summary>
        /// <param name="spIndex"></param>
        /// <returns></returns>
        public TestChannelInfo[] GetSetpointRefChannels(int spIndex)
        {
            // Which channels are returned depends on the setpoints list, which is built lazily on
            // this call if needed.
            return this.SetpointsInfo.GetSetpointRefChannels(spIndex);
        }

        /// <summary>
        /// Same conversion as GetRefRunningChannel, but limited to the reference channels of one
        /// setpoint's temperature zone.
        /// </summary>
        public RunningRefChannel[] GetSetpoingRunningRefChannels(int spIndex)
        {
            TestChannelInfo[] refChs = this.GetSetpointRefChannels(spIndex);
            List<RunningRefChannel> retChs = new List<RunningRefChannel>();
            foreach (TestChannelInfo getCh in refChs)
            {
                if (getCh != null)
                {
                    retChs.Add(RunningRefChannel.CreateRunningRefChannel(getCh, this.TestChannelInfoConfig.TestType));
                }
            }
            return retChs.ToArray();
        }

        /// <summary>
        /// 获取配置选中的测试通道
        /// </summary>
        /// <returns></returns>
        public List<FunctionChannel> GetTestChannels()
        {
            return TestChannelInfoConfig.GetRunningTestChannels();
        }

        /// <summary>
        /// A negative setpointIndex selects all reference channels of the device config. Any other
        /// value selects only that setpoint's reference channels. The result comes back through
        /// readingChs from GetReadingTestChannels.
        /// </summary>
        public void GetReadingChannels(int setpointIndex, out List<FunctionChannel> readingChs, bool isReverse)
        {
            TestChannelInfo[] refChs = null;
            //如果是设定点的index小于0, 那么就读取三等标准器通道;
            if (setpointIndex < 0)
                refChs = this.TestChannelInfoConfig.RefChannels.ToArray();
            else
                refChs = GetSetpointRefChannels(setpointIndex);

            TestChannelInfoConfig.GetReadingTestChannels(refChs, isReverse, out readingChs);
        }

        /// <summary>
        /// 更新用户选择的被检对象后, 需要重新计算默认的设定点.
        /// </summary>
        public void UpdateDefaultSetpoint()
        {
            // Replaces the whole setpoints list, so per-point settings made earlier are lost. The
            // new list is assigned before UpdateAllPoints so the defaults fill the new object and
            // not a lazily built one. Requires a non-null TestChannelInfoConfig.
            double rangeLow, rangeHigh;
            DITErrorDataInfo errorData;
            TestChannelInfoConfig.GetDefaultRange(out rangeLow, out rangeHigh, out errorData);
            this.SetpointsInfo = new SetpointsList(errorData) { RangeLow = rangeLow, RangeHigh = rangeHigh };
            this.SetpointsInfo.UpdateAllPoints(TestChannelInfoConfig.GetDefaultSetpoints(rangeLow, rangeHigh));
        }

        //根据值域上下限重新设置设定点
        public void InitializeSetpoints()
        {
            // Unlike UpdateDefaultSetpoint, this keeps the current RangeLow/RangeHigh and error
            // data and only regenerates the points inside that range.
            this.SetpointsInfo.UpdateAllPoints(TestChannelInfoConfig.GetDefaultSetpoints(this.SetpointsInfo.RangeLow, this.SetpointsInfo.RangeHigh));
        }

        /// <summary>
        /// 设置所有设定点的信息.
        /// </summary>
        /// <param name="setpoints"></param>
        public void UpdateAllSetpoints(List<SetpointInfo> setpoints)
        {
            this.SetpointsInfo.UpdateAllPoints(setpoints);
        }

        /// <summary>
        /// 根据指定的设定点和被检标准器, 获取需要加载的温控器模块列表
        /// </summary>
        /// <param name="setpointIndex"></param>
        /// <returns></returns>
        public List<byte> TestModules(int setpointIndex)
        {
            // Module numbers are channel numbers divided by 100 with integer division, so channel
            // 312 gives module 3. The list keeps first-seen order with no duplicates: test-channel
            // modules first, then modules of this setpoint's reference channels. Keys of 25600 or
            // more make Convert.ToByte throw OverflowException.
            List<byte> retValue = new List<byte>();
            foreach (KeyValuePair<ushort, TestChannelInfo> getCh in (this.TestChannelInfoConfig.TestChannels))
            {
                byte moduleIndex = Convert.ToByte(getCh.Key / 100);
                if (!retValue.Contains(moduleIndex))
                {
                    retValue.Add(moduleIndex);
                }
            }
            TestChannelInfo[] refChs = GetSetpointRefChannels(setpointIndex);
            foreach (TestChannelInfo getCh in refChs)
            {
                if (getCh != null)
                {
                    // Only reference channels numbered below 500 add a module. Channels 500 and up
                    // are left out of the list.
                    if (getCh.ChannelIndex < 500)
                    {
                        byte moduleIndex = Convert.ToByte(getCh.ChannelIndex / 100);
                        if (!retValue.Contains(moduleIndex))
                        {
                            retValue.Add(moduleIndex);
                        }
                    }
                }
            }
            return retValue;
        }

        public HeatSourceInfo GetHeatSourceInfo(SetpointInfo spInfo)
        { 
            // Looks up by the setpoint's RelationTempSource string, the same field that
            // SetPointRelationTemperatureSource reads as a GUID.
            return this.HeatSourcesList.GetHeatSource(spInfo.RelationTempSource); 
        }

        /// <summary>
        /// 更新配置文件中所有依赖的温度源.
        /// </summary>
        /// <param name="sources"></param>
        public void UpdateTemperatureSource(Dictionary<int, HeatSourceInfo> sources)
        {
            // Both are updated from the same dictionary, so the setpoints and the heat-source list
            // stay in step.
            this.SetpointsInfo.UpdateTemperatureSource(sources);
            this.HeatSourcesList.UpdateHeatSourceInfo(sources);
        }

        /// <summary>
        /// 克隆一份完整配置.
        /// </summary>
        /// <returns></returns>
        public TestConfig Clone()
        {
            // The clone always gets LastVersion. The setpoints are taken from the field, so a list that was never built stays
            // unbuilt and is made lazily from the cloned DUT config. A null TestChannelInfoConfig
            // throws here.
            TestConfig config = new TestConfig(TestConfig.LastVersion)
            {
                ConfigName = this.ConfigName,
                Creator = this.Creator,
                ConfigNote = this.ConfigNote,
                IsAutoSave = this.IsAutoSave,
                IsRef2StandardEnable = this.IsRef2StandardEnable,
                IsMultiReference = this.IsMultiReference,
                HeatSourcesList = this.HeatSourcesList.Clone(),
                LabHumidity = this.LabHumidity,
                LabTemperature = this.LabTemperature,
                LastUpdateTime = this.LastUpdateTime,
                Note = this.Note,
                Operator = this.Operator,
                SaveToUDisk = this.SaveToUDisk,
                SetpointsInfo = this._setpointsInfo,
                TaskDicPath = this.TaskDicPath,
                TestChannelInfoConfig = this.TestChannelInfoConfig.Clone(),
                TestLastAccessedTime = this.TestLastAccessedTime,
                TestName = this.TestName,
                TestRunningInfo = this.TestRunningInfo.Clone()
            };
            // The heat sources, device config and run info are copied through their own Clone
            // methods, so editing them on the copy leaves this object unchanged.
            return config;
        }

        /// <summary>
        /// 判断所以用到的通道是否能支持选中的设定点.
        /// </summary>
        /// <returns></returns>
        public bool PreSetupSelected()
        {
            // Passes the whole configuration so the device config can check its channels against
            // the setpoints. Throws when no device config is set.
            return TestChannelInfoConfig.SelectedBeforeSetting(this);
        }

        /// <summary>
        /// 修改在国家溯源情况下的三等标准器
        /// </summary>
        public void UpdateStandardRes()
        {
            // Delegates entirely to the device config. Nothing on this object changes directly.
            this.TestChannelInfoConfig.UpdateStandardRes();
        }

        #region 将配置写回到文件或者从文件中读取

        /// <summary>
        /// 将配置写到文件
        /// </summary>
        /// <param name="config"></param>
        public static void Save(TestConfig config)
        {
            // Every exception is swallowed, so a failed write looks the same to the caller as a
            // successful one.
            try
            {
                if (config == null)
                    return;

                string saveDic = ConfigDicPath;
                // The directory is created on first save. The file name comes from ConfigFileName,
                // so a name or creator that is null makes the method return without writing
                // anything.
                if (!Directory.Exists(saveDic))
                    Directory.CreateDirectory(saveDic);
                string saveFileName = string.Format("{0}\\{1}.json", ConfigDicPath, config.ConfigFileName);

                using (StreamWriter writer = new StreamWriter(saveFileName, false, Encoding.UTF8))
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings();
                    // TypeNameHandling.All writes a "$type" entry for each object. This is what
                    // lets Load restore the concrete DUTConfig subclass (RtdDUTConfig,
                    // SprtDUTConfig and so on) behind the TestChannelInfoConfig property.
                    settings.TypeNameHandling = TypeNameHandling.All;
                    writer.Write(JsonConvert.SerializeObject(config, Formatting.Indented, settings));
                    writer.Flush();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 读取文件并解码成配置信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static TestConfig Load(string fileName)
        {
            try
            {
                // A missing file, a file rejected by the type check, and any exception that
                // reaches the outer catch all produce a fresh empty configuration, so the caller
                // cannot tell these cases from one another.
                if (!File.Exists(fileName))
                    return new TestConfig(TestConfig.LastVersion);

                using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
                {
                    string value = reader.ReadToEnd();
                    // Parsing runs before deserialization. Invalid JSON throws and ends in the
                    // outer catch. Any "$type" outside the set allowed by IsKnownType makes the
                    // whole file be treated as missing.
                    if (!HasOnlyKnownTypes(JToken.Parse(value)))
                        return new TestConfig(TestConfig.LastVersion);
                    TestConfig testConfig = null;
                    JsonSerializerSettings settings = new JsonSerializerSettings();
                    settings.TypeNameHandling = TypeNameHandling.All;
                    try
                    {
                        // Deserialization uses the parameterless constructor, so fields missing
                        // from the file keep their initializer values, such as Version 2 and the
                        // current time for LastUpdateTime.
                        testConfig = JsonConvert.DeserializeObject<TestConfig>(value, settings);
                        if (testConfig == null)
                        {
                            testConfig = new TestConfig(TestConfig.LastVersion);
                        }
                    }
                    catch(Exception ex)
                    {
                        //如果是最新版本读取失败, 那么就使用旧版本来读取.
                        LANTAFEN.Apps.SensorTest.Config.TestConfig oldConfig = 
                            JsonConvert.DeserializeObject<LANTAFEN.Apps.SensorTest.Config.TestConfig>(value, settings);
                        // If the older format yields null, testConfig is still null here and the
                        // method returns null. If the older format also throws, the outer catch
                        // returns an empty configuration.
                        if (oldConfig != null)
                        {
                            // Files older than version 1 are first brought to version 1 in the
                            // older model, and then mapped field by field to the new types.
                            if (oldConfig.Version != 1)
                                LANTAFEN.Apps.SensorTest.Config.TestConfig.ParseVersion(ref oldConfig, 0, 1);

                            //这里使用改值来更新到配置文件.
                            testConfig = new TestConfig()
                            {
                                configName = oldConfig.ConfigName, 
                                configNote = oldConfig.ConfigNote, 
                                creator = oldConfig.Creator, 
                                testName = oldConfig.TestName,
                                Operator = oldConfig.Operator,
                                LabHumidity = oldConfig.LabHumidity,
                                LabTemperature = oldConfig.LabTemperature,
                                Note = oldConfig.Note,
                                saveToUDisk = oldConfig.SaveToUDisk,
                                _isAutoSave = oldConfig.IsAutoSave,
                                SetpointsInfo = oldConfig.SetpointsInfo.PraseToNewVersion(),
                                _heatSourcesList = oldConfig.HeatSourcesList.PraseNewInfo(),
                                _testChannelInfo = oldConfig.TestChannelInfo.PraseNewVersion(),
                                _testRunningInfo = new TestRunningInfo()
                                { LoopCount = oldConfig.TestRunningInfo.LoopCount,
                                    SampleOrder = oldConfig.TestRunningInfo.SampleOrder,
                                    ScanCount = oldConfig.TestRunningInfo.ScanCount
                                },
                                lastUpdateTime = oldConfig.LastUpdateTime,
                                TestLastAccessedTime = oldConfig.TestLastAccessedTime
                            };
                            // Marks the result as converted from the older format. Load does not
                            // write it back itself.
                            testConfig.IsUpdateToNew = true;
                            return testConfig;
                        }
                    }
                    return testConfig;
                }
            }
            catch (Exception ex)
            {
                return new TestConfig(TestConfig.LastVersion);
            }
        }

        /// <summary>
        /// Walks every property nested in the token tree and checks only the ones named "$type". A
        /// non-string value, a name that resolves to null, or a type rejected by IsKnownType fails
        /// the check. An exception thrown while resolving a name reaches Load's outer catch. A
        /// token without children, or a tree with no "$type" at all, passes.
        /// </summary>
        private static bool HasOnlyKnownTypes(JToken token)
        {
            JContainer container = token as JContainer;
            if (container == null)
                return true;
            foreach (JProperty property in container.Descendants().OfType<JProperty>())
            {
                if (property.Name != "$type")
                    continue;
                if (property.Value.Type != JTokenType.String)
                    return false;
                Type type = ResolveType((string)property.Value);
                if (type == null || !IsKnownType(type))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Splits an assembly-qualified name at the first comma outside square brackets. For
        /// example, "System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib" splits
        /// into that generic type name and "mscorlib", because the inner comma sits at depth 2.
        /// Without a top-level comma, the name is bound with no assembly.
        /// </summary>
        private static Type ResolveType(string name)
        {
            int depth = 0;
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '[')
                    depth++;
                else if (name[i] == ']')
                    depth--;
                else if (name[i] == ',' && depth == 0)
                    return new DefaultSerializationBinder().BindToType(name.Substring(i + 1).Trim(), name.Substring(0, i).Trim());
            }
            return new DefaultSerializationBinder().BindToType(null, name.Trim());
        }

        private static bool IsKnownType(Type type)
        {
            // Arrays are judged by their element type, and generic types need every type argument
            // to pass as well, so a List of an allowed class passes but a Dictionary with a
            // rejected argument fails.
            if (type.IsArray)
                return IsKnownType(type.GetElementType());
            if (type.IsGenericType && !type.GetGenericArguments().All(IsKnownType))
                return false;
            // Types from assemblies outside the Global Assembly Cache are accepted, as are
            // primitives, enums and string. A GAC type passes only if it is in one of the two
            // collection namespaces or is a value type in the System namespace, such as DateTime
            // or Guid.
            if (!type.Assembly.GlobalAssemblyCache || type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            return type.Namespace == "System.Collections.Generic"
                || type.Namespace == "System.Collections.ObjectModel"
                || (type.IsValueType && type.Namespace == "System");
        }

        /// <summary>
        /// 返回所有的配置信息
        /// </summary>
        /// <returns></returns>
        public static List<TestConfigSimple> GetAllConfig()
        {
            // Reads only file names, never file contents. Files whose names
            // FileResultItem.ResolveFileInfo cannot split are skipped, and a missing directory
            // gives an empty list.
            List<TestConfigSimple> retConfigs = new List<TestConfigSimple> ();
            
            if (Directory.Exists(ConfigDicPath))
            {
                DirectoryInfo getDic = new DirectoryInfo(ConfigDicPath);
                FileInfo[] allFiles = getDic.GetFiles();
                // Sorted by file creation time, newest first. The list therefore reflects when
                // each file was written, not the TestLastAccessedTime inside it.
                allFiles = allFiles.OrderBy(x => x.CreationTime).Reverse().ToArray();
                if (allFiles != null && allFiles.Length > 0)
                {
                    string configName;
                    string configCreator;
                    DateTime createTime;
                    foreach (FileInfo getFile in allFiles)
                    {
                        // Removes the extension before the name is split, so only the
                        // "length_part" sequence built by ConfigFileName is passed to the
                        // resolver. The returned item still keeps the full file name.
                        string fileName = getFile.Name.Substring(0, getFile.Name.LastIndexOf(getFile.Extension));
                        if (FileResultItem.ResolveFileInfo(fileName, out configName, out configCreator, out createTime))
                        {
                            TestConfigSimple simpleConfig = new TestConfigSimple
                            {
                                ConfigName = configName, 
                                Creator = configCreator, 
                                FileNameWithoutDic = getFile.Name, 
                                IFileInfo = getFile
                            };
                            retConfigs.Add(simpleConfig);
                        }
                    }
                }
            }
            return retConfigs;
        }

        /// <summary>
        /// 配置文件所在的路径
        /// </summary>
        internal static string ConfigDicPath = string.Format("{0}\\Applications\\Profiles\\SensorTest",
                                            SelreFen.OS.Utility.StartupPath);
        #endregion

        /// <summary>
        /// 根据用户选择的被检对象创建一个空的操作记录结构.
        /// </summary>
        /// <param name="sensorType"></param>
        /// <returns></returns>
        public static TestConfig CreateTestConfig(TestSensorType sensorType)
        {
            // Each case assigns a DUTConfig subtype first, because UpdateDefaultSetpoint and the
            // lazy SetpointsInfo build both read it. A sensor type with no case leaves the device
            // config null, and most channel methods then throw.
            TestConfig currentTestConfig = new TestConfig(TestConfig.LastVersion);
            //根据用户选择的被检对象进行配置
            switch (sensorType)
            {
                case TestSensorType.RTD:
                    // No setpoints are built here. They are built on first access from the RTD
                    // config's default range.
                    currentTestConfig.TestChannelInfoConfig = new RtdDUTConfig();
                    break;
                case TestSensorType.SPRT:
                    currentTestConfig.TestChannelInfoConfig = new SprtDUTConfig();
                    // SPRT setpoints are built from the config's negative and positive coefficient
                    // types instead of the default range, and no default points are generated.
                    currentTestConfig.SetpointsInfo = new SetpointsList(
                        (currentTestConfig.TestChannelInfoConfig as SprtDUTConfig).NegCoefficientType,
                        (currentTestConfig.TestChannelInfoConfig as SprtDUTConfig).PosCoefficientType);
                    currentTestConfig.SetpointsInfo.AllStabilityTolerance = 0.03;
                    currentTestConfig.SetpointsInfo.AllStabilityTime = 10;
                    currentTestConfig.SetpointsInfo.AllResidenceSeconds = 0;
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.SPRT);
                    break;
                case TestSensorType.TC:
                    currentTestConfig.TestChannelInfoConfig = new TCDUTConfig();
                    // The points are built first, so that the All* setters below apply to a list
                    // that is already filled. The values are per-type presets: target tolerance 5,
                    // stability tolerance 0.2, stability time 1.
                    currentTestConfig.UpdateDefaultSetpoint();
                    currentTestConfig.SetpointsInfo.AllTargetTolerance = 5;
                    currentTestConfig.SetpointsInfo.AllStabilityTolerance = 0.2;
                    currentTestConfig.SetpointsInfo.AllStabilityTime = 1;
                    currentTestConfig.SetpointsInfo.AllSampleInterval = 0;
                    currentTestConfig.SetpointsInfo.AllResidenceSeconds = 0;
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.TC);
                    break;
                case TestSensorType.StandardTC:
                    currentTestConfig.TestChannelInfoConfig = new StandardTCDUTConfig();
                    // Uses the same preset values as the TC case.
                    currentTestConfig.UpdateDefaultSetpoint();
                    currentTestConfig.SetpointsInfo.AllTargetTolerance = 5;
                    currentTestConfig.SetpointsInfo.AllStabilityTolerance = 0.2;
                    currentTestConfig.SetpointsInfo.AllStabilityTime = 1;
                    currentTestConfig.SetpointsInfo.AllSampleInterval = 0;
                    currentTestConfig.SetpointsInfo.AllResidenceSeconds = 0;
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.StandardTC);
                    break;
                case TestSensorType.Thermistor:
                    currentTestConfig.TestChannelInfoConfig = new ThermistorDUTConfig();
                    // Uses tighter presets than the thermocouple cases: target tolerance 0.2,
                    // stability tolerance 0.02, stability time 10.
                    currentTestConfig.UpdateDefaultSetpoint();
                    currentTestConfig.SetpointsInfo.AllTargetTolerance = 0.2;
                    currentTestConfig.SetpointsInfo.AllStabilityTolerance = 0.02;
                    currentTestConfig.SetpointsInfo.AllStabilityTime = 10;
                    currentTestConfig.SetpointsInfo.AllSampleInterval = 0;
                    currentTestConfig.SetpointsInfo.AllResidenceSeconds = 0;
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.Thermistor);
                    break;
                case TestSensorType.Transmitter:
                    currentTestConfig.TestChannelInfoConfig = new TransmitterDUTConfig();
                    // Uses the same tolerances as TC, but with a stability time of 10.
                    currentTestConfig.UpdateDefaultSetpoint();
                    currentTestConfig.SetpointsInfo.AllTargetTolerance = 5;
                    currentTestConfig.SetpointsInfo.AllStabilityTolerance = 0.2;
                    currentTestConfig.SetpointsInfo.AllStabilityTime = 10;
                    currentTestConfig.SetpointsInfo.AllSampleInterval = 0;
                    currentTestConfig.SetpointsInfo.AllResidenceSeconds = 0;
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.Transmitter);
                    break;
                case TestSensorType.Combination:
                    currentTestConfig.TestChannelInfoConfig = new CombinationDUTConfig();
                    // Default points are built, but no tolerance or timing presets are set, so the
                    // SetpointsList defaults stay in place.
                    currentTestConfig.UpdateDefaultSetpoint();
                    currentTestConfig.TestRunningInfo = new TestRunningInfo(TestSensorType.Combination);
                    break;
            }
            return currentTestConfig;
        }
    }
}
