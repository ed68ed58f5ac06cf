/*
 * Holds a sensor test's channel setup and turns it into the function channels and electrical
 * configs that a run reads. The setup is a list of reference channels plus a dictionary of DUT
 * channels keyed by channel index. Derived sensor types override the virtual defaults, such as
 * sensor type, range, setpoints, offered sensor types and coefficient results, and build their
 * Clone from these two shared collections. Most readers go through TestChannelsInfo, which
 * rebuilds a fixed-order list from the dictionary on each access, so samples, results and readings
 * follow SortChannels order. StartConfigEdit records the current file name, then walks the user
 * through a chain of modal dialogs that may replace and save the caller's TestConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SelreFen.Application.Core;
using LANTAFEN.Resources;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Apps.SensorTest.UI;
using Newtonsoft.Json;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    /// <summary>
    /// Base class of the DUT configs
    /// </summary>
    public abstract class DUTConfig
    {
        /// <summary>
        /// 
        /// <para>Get DUT Type</para>
        /// </summary>
        [JsonIgnore]
        public virtual TestSensorType TestType
        {
            get
            {
                return TestSensorType.RTD;
            }
        }

        /// <summary>
        /// Base defaults that derived configs override where their sensor differs: up to 8
        /// references, a Meter module category, and neither references nor coefficients computable.
        /// </summary>
        [JsonIgnore]
        public virtual int SupportReferenceCount
        {
            get
            {
                return 8;
            }
        }

        [JsonIgnore]
        public virtual LANTAFEN.Module.Electric.ModuleCategory TestModuleCategory
        {
            get
            {
                return ModuleCategory.Meter;
            }
        }

        [JsonIgnore]
        public virtual bool IsReferenceComputable
        {
            get
            {
                return false;
            }
        }

        [JsonIgnore]
        public virtual bool IsCoefficientComputable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Derived configs supply the default setpoints for a range, the default range with its
        /// error data, and a copy of themselves.
        /// </summary>
        public abstract List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh);

        public abstract void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo);

        public abstract DUTConfig Clone();

        /// <summary>
        /// <para>Get reference temp channels</para>
        /// <para>获取参考通道</para>
        /// </summary>
        public List<TestChannelInfo> RefChannels
        {
            get
            {
                return this.refChannels;
            }
        }

        /// <summary>
        /// 
        /// <para>Add reference channel</para>
        /// <para>添加一个参考通道</para>
        /// </summary>
        public void AddRefChannels(TestChannelInfo chRef)
        {
            // A channel already in the list, as judged by Contains, is not added again, so adding
            // the same channel twice leaves one entry.
            if (!this.refChannels.Contains(chRef))
            {
                this.refChannels.Add(chRef);
            }
        }

        /// <summary>
        ///  
        /// <para>Keep the reference channel in ascending</para>
        /// </summary>
        public void SortRefChannels()
        {
            // Sorts by ChannelIndex ascending, then moves the highest-indexed channel to the front
            // if it is a temp source channel; e.g. indices 103, 101, 600, where 600 is a temp
            // source, become 600, 101, 103.
            this.refChannels = this.refChannels.OrderBy<TestChannelInfo, ushort>((TestChannelInfo x) => x.ChannelIndex).ToList<TestChannelInfo>();
            int num = this.refChannels.Count;
            // The num > 0 check keeps an empty list from being indexed at -1.
            if (num > 0 && TestChannelInfo.IsTempSourceChannel(this.refChannels[num - 1]))
            {
                TestChannelInfo item = this.refChannels[num - 1];
                this.refChannels.Remove(item);
                this.refChannels.Insert(0, item);
            }
        }
        /// <summary>
        /// 
        /// <para>Add the default temp reference trigger by user</para>
        /// <para>添加用户触发的系统默认参考通道</para>
        /// </summary>
        /// <param name="tempCh">the temp channelInfo</param>
        public void AddDefaultTempRefChannel(TestChannelInfo tempCh)
        {
            if (!this.refChannels.Contains(tempCh))
            {
                // Only temp source channels are accepted here; any other channel is not added and
                // no error is raised.
                if (TestChannelInfo.IsTempSourceChannel(tempCh))
                    this.refChannels.Add(tempCh);
            }
        }

        /// <summary>
        /// 
        /// <para>Remove the channel from reference channels</para>
        /// <para>从参考通道内移除该通道</para>
        /// </summary>
        public void RemoveRefChannel(TestChannelInfo chRef)
        {
            if(this.refChannels.Contains(chRef))
                this.refChannels.Remove(chRef);
        }

        /// <summary>
        /// 
        /// <para>Get special reference channel info</para>
        /// </summary>
        /// <returns>null if chIndex is not exist.</returns>
        public TestChannelInfo GetRefChannelInfo(ushort chIndex)
        {
            // Linear search that returns the first reference with this index, or null when none
            // matches.
            TestChannelInfo info = null;
            foreach (TestChannelInfo testChannelInfo in this.refChannels)
            {
                if (testChannelInfo.ChannelIndex == chIndex)
                {
                    info = testChannelInfo;
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// 
        /// <para>Get the number of modules</para>
        /// <para>获取模块数</para>
        /// </summary>
        public byte ModuleCount
        {
            get
            {
                return this._moduleCount;
            }
            set
            {
                this._moduleCount = value;
            }
        }
        /// <summary>
        /// 
        /// <para>Enable Standard Resistor</para>
        /// <para>是否启用标准电阻</para>
        /// </summary>
        public bool EnableStandardRes
        {
            get
            {
                return this._enableStandardRes;
            }
            set
            {
                this._enableStandardRes = value;
            }
        }
        /// <summary>
        /// 
        /// <para>Get the channels that test needs.</para>
        /// <para>获取该测试DUT所需要的源通道</para>
        /// </summary>
        public virtual Dictionary<ushort, TestChannelInfo> TestChannels
        {
            get
            {
                return this._testChannels;
            }
            set
            {
                this._testChannels = value;
            }
        }

        /// <summary>
        /// 
        /// <para>Get the channels as sort</para>
        /// </summary>
        public virtual List<TestChannelInfo> TestChannelsInfo
        {
            get
            {
                // A new list is built from TestChannels on every get, so adding to or removing
                // from the returned list does not change TestChannels, and the setter discards
                // what it is given.
                List<TestChannelInfo> chInfos = SortChannels(this.TestChannels);
                return chInfos;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// 
        /// <para>The test is with tolerance calculation.</para>
        /// <para>该测试是否启用误差计算</para>
        /// </summary>
        [JsonIgnore]
        public bool WithTolerance
        {
            get
            {
                bool result = false;
                // Becomes true as soon as any test channel has tolerance on; an empty dictionary
                // gives false.
                foreach (TestChannelInfo channelInfo in this.TestChannels.Values)
                {
                    if (channelInfo.WithTolerance)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// 
        /// <para>Whether the test needs a pre-test</para>
        /// </summary>
        [JsonIgnore]
        public virtual bool NeedPreTest
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// cachce data
        /// </summary>
        protected List<TestChannelInfo> refChannels = new List<TestChannelInfo>();
        /// <summary>
        /// A config starts with one module unless a caller or Clone sets another count.
        /// </summary>
        protected byte _moduleCount = 1;

        /// <summary>
        /// Test channels are keyed by ChannelIndex, and SetTestChannelInfo relies on that key
        /// matching the info's own index.
        /// </summary>
        private Dictionary<ushort, TestChannelInfo> _testChannels = new Dictionary<ushort, TestChannelInfo>();
        protected bool _withTolerance = false;
        protected bool _enableStandardRes = false;

        public DUTConfig()
        {
        }
        /// <summary>
        /// 
        /// <para>List all sample names, used by data analysis form.</para>
        /// </summary>
        public List <string> GetSampleList()
        {
            List<string> snames = new List<string>();
            foreach (TestChannelInfo info in this.TestChannelsInfo)
            {
                // Names follow SortChannels order, so their positions line up with other lists
                // built from TestChannelsInfo.
                snames.Add(info.GetChannelName(this.TestType));
            }
            return snames;
        }

        /// <summary>
        /// The config's file name when the edit began: the file that OK on the last step replaces.
        /// </summary>
        protected string editedFileName;

        /// <summary>
        /// 
        ///<para>StartConfigEdit,return true means test is started</para>
        /// <para>is start the test</para>
        /// </summary>
        public virtual bool StartConfigEdit(ref TestConfig config)
        {
            // The name must be stored before StepTestSettings runs, because its last step reads
            // this field. The result is true only when the whole dialog chain ends with OK on the
            // last step.
            editedFileName = config.ConfigFileName;
            return StepTestSettings(ref config, TestStep.SelectRef);
        }


        /// <summary>
        /// 
        /// Get the channels that test dut needs.
        /// </summary>
        /// <param name="configs"> The conbimation of funcChannel and its config</param>
        public virtual void GetRunningUutChannelsConfig(out Dictionary<FunctionChannel, ElectricalFuncConfig> configs)
        {
            // Iterates the dictionary itself, not the sorted list, so the order is not
            // SortChannels order; keys that FunctionManager maps to no function channel are left
            // out.
            configs = new Dictionary<FunctionChannel, ElectricalFuncConfig>();
            foreach (var kvp in this.TestChannels)
            {
                FunctionChannel funcCh = FunctionManager.Entity.GetChannel(kvp.Key);

                if (funcCh != null)
                {
                    configs[funcCh] = kvp.Value.EConfig;
                }
            }
        }

        /// <summary>
        /// 
        /// <para>Get the channels and its configurations that test std channel needs.</para>
        /// </summary>
        /// <param name="configs">conbitation of FunctionChannel and its config</param>
        /// <param name="settings">the settings of the reference channels</param>
        public void GetRefRunningChannelConfig(out Dictionary<FunctionChannel, ElectricalFuncConfig> configs, out Dictionary<FunctionChannel, FunctionChannelSettings> settings)
        {
            configs = new Dictionary<FunctionChannel, ElectricalFuncConfig>();
            settings = new Dictionary<FunctionChannel, FunctionChannelSettings>();
            // Works on an array copy of the reference list. Channels that are null, have an index
            // of 500 or more, or yield no function channel are skipped.
            TestChannelInfo[] chInfos = this.refChannels.ToArray();
            foreach (TestChannelInfo channel in chInfos)
            {
                if (channel != null && channel.ChannelIndex < 500)
                {
                    FunctionChannel funcCh = channel.GetRefChannel(this.TestType);
                    if (funcCh != null)
                    {
                        FunctionChannelSettings sttCh = funcCh.ChannelSettings;
                        // Each reference channel's settings are marked enabled before being
                        // returned alongside its electrical config.
                        sttCh.FunctionChannelConfig.Enabled = true;
                        settings[funcCh] = sttCh;
                        configs[funcCh] = channel.EConfig;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// <para>Get the channels that need to got reading.</para>
        /// </summary>
        public List<FunctionChannel> GetRunningTestChannels()
        {
            List<FunctionChannel> channels = new List<FunctionChannel>();
            // Uses sorted DUT order; entries whose GetTestChannel gives null are left out, so the
            // result can be shorter than TestChannelsInfo.
            foreach (TestChannelInfo channel in this.TestChannelsInfo)
            {
                FunctionChannel funcCh = channel.GetTestChannel(this.TestType);

                if (funcCh != null)
                {
                    channels.Add(funcCh);
                }
            }
            return channels;
        }
        /// <summary>
        /// 
        /// <para>Sort the channels</para>
        /// </summary>
        protected static List<TestChannelInfo> SortChannels(Dictionary<ushort, TestChannelInfo> data)
        {
            List<TestChannelInfo> chInfos = new List<TestChannelInfo>();
            // Walks a fixed grid: for i = 1..4 and j = 1..10 it checks i*100+j and then that index
            // plus 10, giving the order 101, 111, 102, 112, … 110, 120, 201, 211, and so on. Keys
            // outside 101–120, 201–220, 301–320 and 401–420 are never returned. For keys {205,
            // 111, 101} the result is 101, 111, 205.
            for (int i = 1; i <= 4; i++)
            {
                for (int j = 1; j <= 10; j++)
                {
                    ushort sIndex = Convert.ToUInt16(i * 100 + j);
                    if (data.ContainsKey(sIndex))
                    {
                        chInfos.Add(data[sIndex]);
                    }
                    ushort chIndex = Convert.ToUInt16(sIndex + 10);
                    if (data.ContainsKey(chIndex))
                    {
                        chInfos.Add(data[chIndex]);
                    }
                }
            }
            return chInfos;
        }

        /// <summary>
        /// 
        /// <para>Get the show data for the channel, it is a not empty one. 
        /// And need to pass into the setting UI.
        /// </para>
        /// </summary>
        /// <param name="channel">the channel unique for DUTTest</param>
        public virtual TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            // A missing channel yields a fresh TestChannelInfo that is not stored; edits to it
            // persist only after SetTestChannelInfo.
            if (this.TestChannels.ContainsKey(channel))
            {
                return this.TestChannels[channel];
            }
            else
            {
                TestChannelInfo info = new TestChannelInfo(channel);
                return info;
            }
        }

        /// <summary>
        /// 
        /// <para>Get the show data for the channel, null if the channel has none.</para>
        /// </summary>
        /// <param name="channel">the channel unique for DUTTest</param>
        public virtual TestChannelInfo GetChannelInfo(ushort channel)
        {
            if (this.TestChannels.ContainsKey(channel))
            {
                return this.TestChannels[channel];
            }
            else
                return null;
        }

        /// <summary>
        /// 
        /// <para>Delete the data by index.</para>
        /// </summary>
        public virtual void DeleteChannelInfo(ushort channel)
        {
            if (this.TestChannels.ContainsKey(channel))
            {
                this.TestChannels.Remove(channel);
            }
        }

        /// <summary>
        /// 
        /// <para>Set value for specific channel</para>
        /// </summary>
        public virtual void SetTestChannelInfo(TestChannelInfo info)
        {
            // Adds a new entry, or replaces an existing one, under the info's own ChannelIndex.
            this.TestChannels[info.ChannelIndex] = info;
        }

        /// <summary>
        /// Builds the read order. Forward puts reference channels first, skipping null ones and
        /// indices of 500 or more, then the DUT channels. Reverse is the exact mirror: with
        /// references R1, R2 and DUT channels D1, D2, forward gives R1, R2, D1, D2 and reverse
        /// gives D2, D1, R2, R1.
        /// </summary>
        public virtual void GetReadingTestChannels(TestChannelInfo[] chRefInfos, bool isReverse, out List<FunctionChannel> readingChs)
        {
            readingChs = new List<FunctionChannel>();
            List<FunctionChannel> dutCh = GetRunningTestChannels();
            if (!isReverse)
            {
                foreach (TestChannelInfo channel in chRefInfos)
                {
                    if (channel != null && channel.ChannelIndex < 500)
                    {
                        FunctionChannel funcCh = channel.GetRefChannel(this.TestType);
                        readingChs.Add(funcCh);
                    }
                }
                readingChs.AddRange(dutCh);
            }
            else
            {
                for (int i = dutCh.Count - 1; i >= 0; i--)
                {
                    readingChs.Add(dutCh[i]);
                }

                for (int i = chRefInfos.Length - 1; i >= 0; i--)
                {
                    TestChannelInfo channel = chRefInfos[i];
                    if (channel != null && channel.ChannelIndex < 500)
                    {
                        FunctionChannel funcCh = channel.GetRefChannel(this.TestType);
                        readingChs.Add(funcCh);
                    }
                }
            }
        }

        public bool IsChannelRef(ushort chIndex)
        {
            // Linear scan over a copy of the references that passes over null entries.
            TestChannelInfo[] refChs = this.refChannels.ToArray();
            foreach (TestChannelInfo refCh in refChs)
            {
                if (refCh != null && refCh.ChannelIndex == chIndex)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 
        /// <para>Update standard resistor props which were taken from hardware.</para>
        /// </summary>
        public virtual void UpdateStandardRes()
        {
        }

        /// <summary>
        /// 
        /// <para>Is test setting contains enough reference channels.</para>
        /// </summary>
        public bool IsTestRefEnough()
        {
            // One reference channel is enough for a base config.
            return this.refChannels.Count > 0;
        }


        /// <summary>
        /// 
        /// <para>Check the overlap refchannels.</para>
        /// </summary>
        public void CheckChannelOverlap()
        {
            // Any channel used as a reference is removed from the test channels, so a reference
            // wins over a DUT on the same index.
            TestChannelInfo[] refChs = this.refChannels.ToArray();

            foreach (TestChannelInfo refCh in refChs)
            {
                if (refCh != null && this.TestChannels.ContainsKey(refCh.ChannelIndex))
                {
                    this.DeleteChannelInfo(refCh.ChannelIndex);
                }
            }
        }

        protected Dictionary<ushort, TestChannelInfo> DicChannelsClone()
        {
            // Each value goes through Clone under the same key, so the new dictionary does not
            // share TestChannelInfo entries with this config.
            Dictionary<ushort, TestChannelInfo> tis = new Dictionary<ushort, TestChannelInfo>();
            foreach (var pair in this.TestChannels)
            {
                tis[pair.Key] = pair.Value.Clone();
            }
            return tis;
        }

        protected List<TestChannelInfo> ListChannelsClone()
        {
            // Clones the test channels in SortChannels order.
            List<TestChannelInfo> tis = new List<TestChannelInfo>();
            foreach (TestChannelInfo info in this.TestChannelsInfo)
            {
                tis.Add(info.Clone());
            }
            return tis;
        }

        public virtual bool SelectedBeforeSetting(TestConfig config)
        {
            // Base configs need no selection before the settings dialogs.
            return true;
        }

        /// <summary>
        /// 
        /// <para>Get the dutType used to create TestChannelInfoConfig</para>
        /// <param name="arrangeType">get the Reference dut or Other dut</param>
        /// </summary>
        public virtual List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            // The base list is the same seven types for every arrangeType, returned as a new list
            // on each call.
            List<SelectedSensorType> altertiveTypes = new List<SelectedSensorType>();
            altertiveTypes.Add(SelectedSensorType.RTD);
            altertiveTypes.Add(SelectedSensorType.SPRT);
            altertiveTypes.Add(SelectedSensorType.CVD);
            altertiveTypes.Add(SelectedSensorType.CustomRTD);
            altertiveTypes.Add(SelectedSensorType.StandardTC);
            altertiveTypes.Add(SelectedSensorType.TC);
            altertiveTypes.Add(SelectedSensorType.Thermistor);
            return altertiveTypes;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="isWithRef2">be with ref2?</param>
        public virtual List<DUTResults> GetTestReadingResults(bool isWithRef2, TestRunningInfo runningInfo, SetpointsList setpointsInfo, RunningSetpointList runningSetpoints, TestData testData)
        {
            List<DUTResults> results = new List<DUTResults>();
            Dictionary<int, TestChannelInfo[]> setpointsChannelInfos = new Dictionary<int, TestChannelInfo[]>();
            // Maps each setpoint index from 0 to Count-1 to the reference channels used at that
            // setpoint.
            int i = 0;
            for (; i < setpointsInfo.Count; i++)
            {
                TestChannelInfo[] channels = setpointsInfo.GetSetpointRefChannels(i);
                setpointsChannelInfos[i] = channels;
            }

            // Creates one DUTTestResults per DUT channel in sorted order. Each gets the shared
            // REF1 and REF2 result series plus its own series, looked up by its Id as a string.
            foreach (TestChannelInfo dutChannel in this.TestChannelsInfo)
            {
                DUTResults dutTest = new DUTTestResults
                    (isWithRef2,
                    setpointsChannelInfos,
                    dutChannel,
                    this.TestType,
                    runningInfo,
                    testData.GetChannelResults(TestData.REF1CHANNEL_NAME, false, false),
                    testData.GetChannelResults(TestData.REF2CHANNEL_NAME, false, false),
                    testData.GetChannelResults(dutChannel.Id.ToString(), false, false),
                    dutChannel.WithTolerance,
                    setpointsInfo);
                results.Add(dutTest);
            }
            return results;
        }

        /// <summary>
        /// Base configs have no calculator and an empty coefficient map; derived configs override
        /// these.
        /// </summary>
        public virtual PRTCoefficientCalculator GetCalculator()
        {
            return null;
        }

        public virtual Dictionary<ushort, CoefficientResult> GetCoefficientResults(SetpointsList setpoints, List<DUTResults> results, PRTCoefficientCalculator calculator)
        {
            Dictionary<ushort, CoefficientResult> coe = new Dictionary<ushort, CoefficientResult>();
            return coe;
        }


        #region private funcs

        /// <summary>
        /// Runs the edit wizard by recursion through SelectRef, SelectDUT, SetpointsEdit,
        /// TestRunningInfo and TestInfo. OK moves to the next step and No to the previous one, each
        /// as a nested call whose result is returned. The final result is true only when TestInfo
        /// ends with OK; Cancel, or any unhandled dialog result, gives false.
        /// </summary>
        private bool StepTestSettings(ref TestConfig config, TestStep step)
        {
            bool okForNextStep = false;
            // A null config or null channel config stops the wizard before any dialog opens.
            if (config == null || config.TestChannelInfoConfig == null)
                return false;
            DialogResult diaResult = DialogResult.Cancel;
            switch (step)
            {
                case TestStep.SelectRef:
                    using(ChannelsModuleArrangeForm channelsArrangeForm = new ChannelsModuleArrangeForm(ArrangeType.Reference, config.TestChannelInfoConfig))
                    {
                        diaResult = channelsArrangeForm.ShowDialog();
                        // On the first step only OK keeps the form's channel config. Since there
                        // is no earlier step, any other result ends the wizard with false.
                        if (diaResult == DialogResult.OK)
                        {
                            okForNextStep = true;
                            config.TestChannelInfoConfig = channelsArrangeForm.Config;
                        }
                    }
                    if (okForNextStep)
                    {
                        return StepTestSettings(ref config, TestStep.SelectDUT);
                    }
                    else
                        return okForNextStep;
                case TestStep.SelectDUT:
                    using (ChannelsModuleArrangeForm channelsArrangeForm = new ChannelsModuleArrangeForm(ArrangeType.DUT, config.TestChannelInfoConfig))
                    {
                        diaResult = channelsArrangeForm.ShowDialog();
                        // Both OK and No copy the form's result into config, so edits survive
                        // going back; on Cancel nothing is copied.
                        if (diaResult == DialogResult.OK || diaResult == DialogResult.No)
                        {
                            okForNextStep = diaResult == DialogResult.OK;
                            config.TestChannelInfoConfig = channelsArrangeForm.Config;
                        }
                    }

                    switch (diaResult)
                    {
                        case DialogResult.OK:
                            return StepTestSettings(ref config, TestStep.SetpointsEdit);
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.SelectRef);
                        case DialogResult.Cancel:
                            return false;
                    }
                    break;
                case TestStep.SetpointsEdit:
                    using (SetpointEditForm fEdit = new SetpointEditForm(config))
                    {
                        diaResult = fEdit.ShowDialog();
                        if (diaResult == DialogResult.OK || diaResult == DialogResult.No)
                        {
                            okForNextStep = diaResult == DialogResult.OK;
                            config.SetpointsInfo = fEdit.SetpointsInfo;
                        }
                    }

                    switch (diaResult)
                    {
                        case DialogResult.OK:
                            return StepTestSettings(ref config, TestStep.TestRunningInfo);
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.SelectDUT);
                        case DialogResult.Cancel:
                            return false;
                    }
                    break;
                case TestStep.TestRunningInfo:
                    using (RunningInfoSettingsForm runningInfoForm = new RunningInfoSettingsForm(config))
                    {
                        diaResult = runningInfoForm.ShowDialog();
                        if (diaResult == DialogResult.OK || diaResult == DialogResult.No)
                        {
                            okForNextStep = diaResult == DialogResult.OK;
                            // This step replaces the whole config object with the form's result,
                            // and through ref also the caller's variable.
                            config = runningInfoForm.RunningInfo;
                        }
                    }

                    switch (diaResult)
                    {
                        case DialogResult.OK:
                            return StepTestSettings(ref config, TestStep.TestInfo);
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.SetpointsEdit);
                        case DialogResult.Cancel:
                            return false;
                    }
                    break;
                case TestStep.TestInfo:
                    // The old file name is the one captured when the edit began, because the user
                    // may rename the config (and Back renews its time) and the old file is deleted
                    // only on OK.
                    string previousFileName = editedFileName;
                    using (TestConfigSettingsForm infoForm = new TestConfigSettingsForm(config))
                    {
                        infoForm.Title = StringsManager.GetString("LANTAFEN_Apps_ConfigSettings");
                        diaResult = infoForm.ShowDialog();
                        switch (diaResult)
                        {
                            case DialogResult.OK:
                                // An empty previous name means there is no earlier file to delete.
                                // The old file is looked up as ConfigDicPath\name.json; a failed
                                // delete is ignored and the save still runs.
                                if (!string.IsNullOrEmpty(previousFileName))
                                {
                                    try
                                    {
                                        string fileName = string.Format("{0}\\{1}.json", TestConfig.ConfigDicPath, previousFileName);
                                        File.Delete(fileName);
                                    }
                                    catch { }
                                }
                                // The access time is stamped before Save, and only OK saves;
                                // afterwards the caller's config becomes the form's
                                // TestConfigInfo.
                                config.TestLastAccessedTime = DateTimeEx.Now.DateTime;
                                TestConfig.Save(config);
                                okForNextStep = true;
                                config = infoForm.TestConfigInfo;
                                break;
                            case DialogResult.No:
                                // Going back also stamps the time and keeps the form's edits
                                // before returning to TestRunningInfo.
                                config.TestLastAccessedTime = DateTimeEx.Now.DateTime;
                                config = infoForm.TestConfigInfo;
                                break;
                        }
                    }
                    switch (diaResult)
                    {
                        case DialogResult.OK:
                            return true;
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.TestRunningInfo);
                        case DialogResult.Cancel:
                            return false;
                    }
                    break;
            }
            // Reached when a step's dialog returns a result its switch does not handle, or for a
            // step not listed.
            return false;
        }
        #endregion
    }
}
