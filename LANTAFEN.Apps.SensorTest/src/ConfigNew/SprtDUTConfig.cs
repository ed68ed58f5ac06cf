/*
 * Holds the settings for testing an SPRT as a DUT, on top of the RTD configuration: the
 * coefficient types, the self-heat and zero-power options, the filter window and the NPLC. The
 * chosen positive and negative coefficient types decide which fixed points are measured.
 * GetCoefficientPointsType turns them into an ordered run that returns to TPW after each point,
 * and the default setpoints are built from that run. Per-channel settings are kept twice, in the
 * TestChannelsInfo list and in the inherited TestChannels dictionary keyed by channel index; the
 * set and delete methods keep the two in step, with channel index 0 marking an entry that has no
 * channel. After a run, the readings of the reference channel and of each DUT are split into
 * normal and Root2 data by the running setpoints' flags and wrapped in DUTSprtResults. Editing
 * runs through a chain of dialogs in StepTestSettings, where OK moves forward, No moves back and
 * Cancel stops, and the last step saves the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric.Enums;
using LANTAFEN.Resources;
using LANTAFEN.Windows;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.Conversion;
using LANTAFEN.Apps.SensorTest.Task;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class SprtDUTConfig : RtdDUTConfig
    {
        public const string EMTRY_REF_NAME = "Reference";

        /// <summary>
        /// Default positive coefficient type. With the default negative type a4b4,
        /// GetCoefficientPointsType gives TPW, Zn, TPW, Sn, TPW, In, TPW, Hg, TPW, Ar, TPW, eleven
        /// points in all.
        /// </summary>
        SPRTCoefficientType _posCoefficientType = SPRTCoefficientType.a8b8;

        /// <summary>
        /// Default negative coefficient type. a4b4 adds the Hg and Ar points; a5b5 adds Hg, plus Ga
        /// unless the positive type is a11.
        /// </summary>
        SPRTCoefficientType _negCoefficientType = SPRTCoefficientType.a4b4;

        /// <summary>
        /// When true and zero power is off, only the first RTP setpoint also takes Root2 data (see
        /// IsCurrentSetpointWithRoot2Data).
        /// </summary>
        bool _enableSelfHeat = false;

        uint _selfHeatStabilizingTime = 60;

        /// <summary>
        /// Takes precedence over self heat: when true, every setpoint takes Root2 data.
        /// </summary>
        bool _enableZeroPower = false;

        int _filterWindow = 1;

        /// <summary>
        /// Starts at Power60. The Nplc setter never stores NPLCType.None, so once set through the
        /// property this field keeps a real NPLC value.
        /// </summary>
        NPLCType _nplc = NPLCType.Power60;

        /// <summary>
        /// One entry per channel configuration, kept in step with the inherited TestChannels
        /// dictionary. Entries whose ChannelIndex is 0 stay in this list but are not assigned to
        /// any channel.
        /// </summary>
        List<TestChannelInfo> _testChannelsInfo = new List<TestChannelInfo>();


        public SprtDUTConfig()
        {
        }

        public override TestSensorType TestType
        {
            get
            {
                return TestSensorType.SPRT;
            }
        }
        /// <summary>
        /// Both computable flags are fixed at true for this sensor type.
        /// </summary>
        public override bool IsReferenceComputable
        {
            get { return true; }
        }

        public override bool IsCoefficientComputable
        {
            get { return true; }
        }

        public SPRTCoefficientType PosCoefficientType
        {
            get { return _posCoefficientType; }
            set { _posCoefficientType = value; }
        }
        public SPRTCoefficientType NegCoefficientType
        {
            get { return _negCoefficientType; }
            set { _negCoefficientType = value; }
        }

        /// <summary>
        /// Computed on each get, so it is kept out of JSON; every call returns a new list that
        /// holds only the SPRT method.
        /// </summary>
        [JsonIgnore]
        public override List<IndexingMethod> TestMethods
        {
            get
            {
                List<IndexingMethod> methods = new List<IndexingMethod>();
                methods.Add(IndexingMethod.SPRT);
                return methods;
            }
        }

        /// <summary>
        /// Get or set enable self heat
        /// </summary>
        public bool EnableSelfHeat
        {
            get { return _enableSelfHeat; }
            set { _enableSelfHeat = value; }
        }

        /// <summary>
        /// Get or set self heat stabilizing time
        /// </summary>
        public uint SelfHeatStabilizingTime
        {
            get { return _selfHeatStabilizingTime; }
            set { _selfHeatStabilizingTime = value; }
        }

        /// <summary>
        /// Get or set enable 0 Power
        /// </summary>
        public bool EnableZeroPower
        {
            get { return _enableZeroPower; }
            set { _enableZeroPower = value; }
        }

        /// <summary>
        /// Get or set filter window
        /// </summary>
        public int FilterWindow
        {
            get { return _filterWindow; }
            set { _filterWindow = value; }
        }

        /// <summary>
        /// Get or set Nplc
        /// </summary>
        public NPLCType Nplc
        {
            get { return _nplc; }
            set
            {
                // A None value is dropped and the previous setting stays. For example, Power60
                // followed by None leaves Power60.
                if (!value.Equals(NPLCType.None))
                {
                    _nplc = value;
                }
            }
        }

        /// <summary>
        /// List<TestChannelInfo>
        /// </summary>
        public override List<TestChannelInfo> TestChannelsInfo
        {
            get { return _testChannelsInfo; }
            set { _testChannelsInfo = value; }
        }

        public override bool NeedPreTest
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only one reference is supported, which matches GetTestReadingResults reading just the
        /// REF1 channel.
        /// </summary>
        public override int SupportReferenceCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Builds the list from the current coefficient types. Each point type from
        /// GetCoefficientPointsType is mapped to its default value by FixedPoints, so TPW's value
        /// repeats once for each return to it: six times with the default types.
        /// </summary>
        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            List<double> setpoints = new List<double>();
            setpoints.AddRange(GetCoefficientPointsType(PosCoefficientType, NegCoefficientType).ConvertAll<double>(
                x => FixedPoints.GetPointDefaultPoint(x)));
            return setpoints;
        }

        /// <summary>
        /// Takes the coefficient types as arguments instead of reading the properties. Each
        /// SetpointInfo gets its position in the sequence as its index and keeps its point type, so
        /// repeated TPW entries stay apart by index (0, 2, 4 … for a8b8 with a4b4).
        /// </summary>
        public List<SetpointInfo> GetDefaultSetpointsInfo(SPRTCoefficientType posCoe, SPRTCoefficientType negCoe)
        {
            List<TestPointType> types = GetCoefficientPointsType(posCoe, negCoe);
            List<SetpointInfo> spList = new List<SetpointInfo>();
            for (int index = 0; index < types.Count; index++)
            {
                SetpointInfo info = new SetpointInfo(FixedPoints.GetPointDefaultPoint(types[index]), index) { PointType = types[index] };
                spList.Add(info);
            }
            return spList;
        }

        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            // The range is fixed at 0.01 to 419.527 whatever the coefficient types are. The error
            // info is the first entry of the page loaded for the RTD type and the "PRT" mark, so
            // that page must hold at least one entry.
            rangeHigh = 419.527;
            rangeLow = 0.01;
            errorInfo = ErrorDataInfoHelper.Entity.LoadPageByMark(TestSensorType.RTD, "PRT", 0, 1)[0];
        }

        /// <summary>
        /// posCoe∈{a11, a10, a9b9, a8b8, a7b7c7, a6b6c6d}
        /// negCoe∈{a5b5, a4b4}
        /// </summary>
        /// <param name="posCoe"></param>
        /// <param name="negCoe"></param>
        /// <returns></returns>
        public static List<TestPointType> GetCoefficientPointsType(SPRTCoefficientType posCoe, SPRTCoefficientType negCoe)
        {
            // The run starts at TPW. Positive points are then added before negative points, and
            // every point is followed by a return to TPW.
            List<TestPointType> points = new List<TestPointType>();
            //QPW
            points.Add(TestPointType.TPW);

            List<TestPointType> posPoints = new List<TestPointType>();
            List<TestPointType> negPoints = new List<TestPointType>();
            // The positive cases fall through with goto, so each wider type adds its own point and
            // then every point of the narrower types down to a9b9; for example, a6b6c6d gives Ag,
            // Al, Zn, Sn, In. a10 and a11 stand alone with In and Ga, and any other value adds
            // nothing.
            switch (posCoe)
            {
                case SPRTCoefficientType.a6b6c6d:
                    posPoints.Add(TestPointType.Ag_FP);
                    goto case SPRTCoefficientType.a7b7c7;
                case SPRTCoefficientType.a7b7c7:
                    posPoints.Add(TestPointType.Al_FP);
                    goto case SPRTCoefficientType.a8b8;
                case SPRTCoefficientType.a8b8:
                    posPoints.Add(TestPointType.Zn_FP);
                    goto case SPRTCoefficientType.a9b9;
                case SPRTCoefficientType.a9b9:
                    posPoints.Add(TestPointType.Sn_FP);
                    posPoints.Add(TestPointType.In_FP);
                    break;
                case SPRTCoefficientType.a10:
                    posPoints.Add(TestPointType.In_FP);
                    break;
                case SPRTCoefficientType.a11:
                    posPoints.Add(TestPointType.Ga_TP);
                    break;
                default:
                    break;
            }

            // Adds the negative points; any other value, such as a positive type, adds none.
            switch (negCoe)
            {
                case SPRTCoefficientType.a4b4:
                    negPoints.Add(TestPointType.Hg_TP);
                    negPoints.Add(TestPointType.Ar_TP);
                    break;
                case SPRTCoefficientType.a5b5:
                    // Ga is skipped when a11 has already measured it, so a11 with a5b5 gives TPW,
                    // Ga, TPW, Hg, TPW without a second Ga.
                    if (posCoe != SPRTCoefficientType.a11)
                        negPoints.Add(TestPointType.Ga_TP);
                    negPoints.Add(TestPointType.Hg_TP);
                    break;
                default:
                    break;
            }

            foreach (var point in posPoints)
            {
                points.Add(point);
                points.Add(TestPointType.TPW);
            }
            foreach (var point in negPoints)
            {
                points.Add(point);
                points.Add(TestPointType.TPW);
            }
            return points;
        }

        /// <summary>
        /// posCoe∈{a11, a10, a9b9, a8b8, a7b7c7, a6b6c6d}
        /// negCoe∈{a5b5, a4b4}
        /// </summary>
        /// <param name="posCoe">>=11,>=10,>=9,>=8,>=7,>=6,NONE</param>
        /// <param name="negCoe">4,5</param>
        /// <returns></returns>
        public static List<TestPointType> GetContainsPointsType(SPRTCoefficientType posCoe, SPRTCoefficientType negCoe)
        {
            // Lists the fixed points a coefficient pair covers, without the TPW returns: positive
            // points from the highest down, then one TPW, then the negative points. Every positive
            // case ends with Ga, so a8b8 with a4b4 gives Zn, Sn, In, Ga, TPW, Hg, Ar; an unknown
            // positive type leaves just TPW and the negatives.
            List<TestPointType> points = new List<TestPointType>();

            switch (posCoe)
            {
                case SPRTCoefficientType.a6b6c6d:
                    {
                        points.Add(TestPointType.Ag_FP);
                        points.Add(TestPointType.Al_FP);
                        points.Add(TestPointType.Zn_FP);
                        points.Add(TestPointType.Sn_FP);
                        points.Add(TestPointType.In_FP);
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                case SPRTCoefficientType.a7b7c7:
                    {
                        points.Add(TestPointType.Al_FP);
                        points.Add(TestPointType.Zn_FP);
                        points.Add(TestPointType.Sn_FP);
                        points.Add(TestPointType.In_FP);
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                case SPRTCoefficientType.a8b8:
                    {
                        points.Add(TestPointType.Zn_FP);
                        points.Add(TestPointType.Sn_FP);
                        points.Add(TestPointType.In_FP);
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                case SPRTCoefficientType.a9b9:
                    {
                        points.Add(TestPointType.Sn_FP);
                        points.Add(TestPointType.In_FP);
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                case SPRTCoefficientType.a10:
                    {
                        points.Add(TestPointType.In_FP);
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                case SPRTCoefficientType.a11:
                    {
                        points.Add(TestPointType.Ga_TP);
                    }
                    break;
                default:
                    break;
            }
            points.Add(TestPointType.TPW);
            // There is no default branch, so any other negative value adds nothing after TPW.
            switch (negCoe)
            {
                case SPRTCoefficientType.a5b5:
                    points.Add(TestPointType.Hg_TP);
                    break;
                case SPRTCoefficientType.a4b4:
                    points.Add(TestPointType.Hg_TP);
                    points.Add(TestPointType.Ar_TP);
                    break;
            }
            return points;
        }

        /// <summary>
        /// Returns the stored info for a channel that has one. Otherwise it returns a new four-wire
        /// resistance info that is not added to TestChannels or TestChannelsInfo, so it stays out
        /// of the config unless it is passed to SetTestChannelInfo.
        /// </summary>
        public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            if (TestChannels.ContainsKey(channel))
            {
                return TestChannels[channel];
            }
            else
            {
                TestChannelInfo info = new TestChannelInfo(channel)
                {
                    EConfig = ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.Resistance)
                };
                info.EConfig.Wire = LANTAFEN.Module.Electric.Wires.Four;
                return info;
            }
        }

        public override void GetRunningUutChannelsConfig(out Dictionary<FunctionChannel, ElectricalFuncConfig> configs)
        {
            configs = new Dictionary<FunctionChannel, ElectricalFuncConfig>();
            // An empty list skips the loop and yields an empty dictionary. Channels that
            // FunctionManager can't resolve are left out, so the result can hold fewer entries
            // than TestChannels.
            if (TestChannelsInfo.Count > 0)
            {
                foreach (KeyValuePair<ushort, TestChannelInfo> sdCh in TestChannels)
                {
                    FunctionChannel function = FunctionManager.Entity.GetChannel(sdCh.Key);
                    if (function != null)
                    {
                        configs[function] = sdCh.Value.EConfig;

                    }
                }
            }
        }

        /// <summary>
        /// 设置每个通道的数据
        /// </summary>
        /// <param name="info"></param>
        public override void SetTestChannelInfo(TestChannelInfo info)
        {
            // Entries are matched by Id. An older entry with the same Id is removed from the list,
            // and also from the dictionary if it had a channel, so the new info replaces it.
            TestChannelInfo oldInfo = TestChannelsInfo.Find(x => x.Id.Equals(info.Id));
            if (oldInfo != null)
            {
                TestChannelsInfo.Remove(oldInfo);
                //从记录通道中删除
                if (oldInfo.ChannelIndex != 0 && TestChannels.ContainsKey(oldInfo.ChannelIndex))
                {
                    TestChannels.Remove(oldInfo.ChannelIndex);
                }
            }
            //STRP时，如requestID 相同，应删除通道的测试数据
            if (TestChannels.ContainsKey(info.ChannelIndex) == true)
            {
                TestChannelInfo existingInfo = TestChannels[info.ChannelIndex];
                //清除通道的requestID
                existingInfo.ChannelIndex = 0;
                TestChannelInfo reqInfo = TestChannelsInfo.Find(x => x.Id.Equals(info.Id));
                if (reqInfo != null)
                {
                    reqInfo.ChannelIndex = 0;
                }
            }

            // The info is added to the list and then mapped in the dictionary; an info with
            // ChannelIndex 0 is stored under key 0.
            TestChannelsInfo.Add(info);
            //获取测试通道的数据
            TestChannels[info.ChannelIndex] = info;
        }

        /// <summary>
        /// 删除单个通道的数据
        /// </summary>
        /// <param name="channel"></param>
        public override void DeleteChannelInfo(ushort channel)
        {
            //从记录测试通道中删除
            if (TestChannels.ContainsKey(channel))
            {
                TestChannels.Remove(channel);
            }
            TestChannelInfo oldInfo = TestChannelsInfo.Find(x => x.ChannelIndex == channel);
            if (oldInfo != null)
            {
                oldInfo.ChannelIndex = 0;
            }
        }

        /// <summary>
        /// 当前点是否需要Root2数据
        /// </summary>
        /// <param name="spInfo"></param>
        /// <param name="spList">SetpointsList()</param>
        /// <returns></returns>
        public bool IsCurrentSetpointWithRoot2Data(SetpointInfo spInfo, SetpointsList spList)
        {
            // Zero power is checked first, so with both options on, every setpoint takes Root2
            // data and not just the first RTP.
            if (EnableZeroPower)
                return true;
            else if (EnableSelfHeat)
                return spList.IsFirstRtp(spInfo);
            else
                return false;
        }

        public override bool SelectedBeforeSetting(TestConfig config)
        {
            return true;
        }

        public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            // In the DUT arrangement, this config can be swapped for PRT or SPRT; other
            // arrangements use the base list.
            if (arrangeType.Equals(ArrangeType.DUT))
            {
                List<SelectedSensorType> list = new List<SelectedSensorType>();
                list.Add(SelectedSensorType.PRT);
                list.Add(SelectedSensorType.SPRT);
                return list;
            }
            else
            {
                return base.GetAlternateTypes(arrangeType);
            }
        }

        public override List<DUTResults> GetTestReadingResults(bool isWithRef2, TestRunningInfo runningInfo, SetpointsList setpointsInfo, RunningSetpointList runningSetpoints, TestData testData)
        {
            List<DUTResults> results = new List<DUTResults>();
            //Root1
            DataCollection[] refRes = testData.GetChannelResults(TestData.REF1CHANNEL_NAME, false, false);
            DataCollection[] refRoot1, refRoot2;
            SeparateSetpointRoot2Data(refRes, runningSetpoints, out refRoot1, out refRoot2);

            //Reference channel references
            Dictionary<int, TestChannelInfo[]> dicRef = new Dictionary<int, TestChannelInfo[]>();
            // Maps each setpoint's position to its reference channels, so each result can look
            // them up per setpoint.
            for (int i = 0; i < setpointsInfo.Count; i++)
            {
                TestChannelInfo[] refs = setpointsInfo.GetSetpointRefChannels(i);
                dicRef[i] = refs;
            }
            foreach (TestChannelInfo info in TestChannelsInfo)
            {
                //Set Root1
                DataCollection[] sdRes = testData.GetChannelResults(info.Id.ToString(), false, false);
                DataCollection[] sdRoot1, sdRoot2;
                SeparateSetpointRoot2Data(sdRes, runningSetpoints, out sdRoot1, out sdRoot2);
                DUTResults result = new DUTSprtResults(dicRef, info, runningInfo, refRoot1, sdRoot1, refRoot2, sdRoot2, info.WithTolerance, setpointsInfo);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Splits readings by position: allData[i] belongs to running setpoint i, and readings for
        /// setpoints flagged IsRoot2 go to dataRoot. With flags F, T, F, T and three readings, data
        /// is d0, d2 and dataRoot is d1; readings past rsList.Count are dropped, and setpoints
        /// without a reading are skipped.
        /// </summary>
        private static void SeparateSetpointRoot2Data(DataCollection[] allData, RunningSetpointList rsList, out DataCollection[] data, out DataCollection[] dataRoot)
        {
            List<DataCollection> dataList = new List<DataCollection>();
            List<DataCollection> rootList = new List<DataCollection>();
            for (int i = 0; i < rsList.Count; i++)
            {
                if (rsList.GetSetpoint(i).IsRoot2)
                {
                    if (i < allData.Length)
                        rootList.Add(allData[i]);
                }
                else
                {
                    if (i < allData.Length)
                        dataList.Add(allData[i]);
                }
            }
            data = dataList.ToArray();
            dataRoot = rootList.ToArray();
        }

        /// <summary>
        /// Keeps the loaded file name for the TestInfo step, then starts the dialog chain at DUT
        /// selection. The result is true only when the chain ends with a save.
        /// </summary>
        public override bool StartConfigEdit(ref TestConfig config)
        {
            editedFileName = config.ConfigFileName;
            return StepTestSettings(ref config, TestStep.SelectDUT);
        }
        /// <summary>
        /// Runs one step and recurses into the next or previous one, so the return value is that of
        /// the last step reached. The dialog's edited config is taken over before moving on, and
        /// Cancel returns false.
        /// </summary>
        bool StepTestSettings(ref TestConfig config, TestStep step)
        {
            bool result = false;
            // Without a config or its channel info config, no dialog opens.
            if (config == null || config.TestChannelInfoConfig == null)
            {
                return false;
            }
            DialogResult afterAction = DialogResult.Cancel;
            switch (step)
            {
                // Only OK leads on. This first step has no Back, so No or Cancel ends the edit
                // with false.
                case TestStep.SelectDUT: //选择通道
                    using (FixedUUTEditForm dialog = new FixedUUTEditForm(config))
                    {

                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            result = true;
                            config = dialog.Config;
                        }

                    }
                    if (result)
                    {
                        return StepTestSettings(ref config, TestStep.SetpointsEdit);
                    }
                    return result;

                case TestStep.SetpointsEdit:
                    using (FixedSetpointsEditForm dialog = new FixedSetpointsEditForm(config))
                    {

                        // The edits are kept on No as well, so going back doesn't discard the
                        // setpoints already entered.
                        afterAction = dialog.ShowDialog();
                        if (afterAction == DialogResult.OK || afterAction == DialogResult.No)
                        {
                            result = afterAction == DialogResult.OK;
                            config = dialog.Config;
                        }
                    }
                    switch (afterAction)
                    {
                        case DialogResult.OK:
                            // A reference channel is only chosen when at least one setpoint uses
                            // the comparison method; otherwise the reference step is skipped.
                            if (config.SetpointsInfo.SetpointsInfo.Find(x => x.TestMethod.Equals(SPRTTestMethod.ComparisonMethod)) != null)
                            {
                                return StepTestSettings(ref config, TestStep.SelectRef);
                            }
                            else
                            {
                                return StepTestSettings(ref config, TestStep.TestRunningInfo);
                            }
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.SelectDUT);
                        case DialogResult.Cancel:
                            return false;
                        default:
                            break;
                    }
                    break;
                case TestStep.SelectRef: //选择通道
                    // Only the channel info config is replaced here. On Cancel, result stays false
                    // and the method returns false after the switch.
                    using (ChannelsModuleArrangeForm dialog = new ChannelsModuleArrangeForm(ArrangeType.Reference, config.TestChannelInfoConfig))
                    {
                        afterAction = dialog.ShowDialog();
                        if (afterAction == DialogResult.OK || afterAction == DialogResult.No)
                        {
                            result = true;
                            config.TestChannelInfoConfig = dialog.Config;
                        }

                    }
                    if (result)
                    {
                        switch (afterAction)
                        {
                            case DialogResult.OK:
                                return StepTestSettings(ref config, TestStep.TestRunningInfo);
                            case DialogResult.No:
                                return StepTestSettings(ref config, TestStep.SetpointsEdit);
                        }
                    }
                    break;
                // This step shows no dialog and returns false.
                case TestStep.DUTArrange:
                    break;
                case TestStep.TestRunningInfo: //测试运行参数
                    using (SprtFixedPointRunningInfoSettingsForm dialog = new SprtFixedPointRunningInfoSettingsForm(config))
                    {
                        afterAction = dialog.ShowDialog();
                        if (afterAction == DialogResult.OK || afterAction == DialogResult.No)
                        {
                            result = afterAction == DialogResult.OK;
                            config = dialog.RunningInfo;
                        }
                    }
                    switch (afterAction)
                    {
                        case DialogResult.OK:
                            return StepTestSettings(ref config, TestStep.TestInfo);
                        // Back goes to the step shown before: reference selection if any setpoint
                        // uses the comparison method, otherwise setpoint editing.
                        case DialogResult.No:
                            List<SetpointInfo> spInfoList = config.SetpointsInfo.SetpointsInfo;
                            if (spInfoList.Find(x => x.TestMethod.Equals(SPRTTestMethod.ComparisonMethod)) != null)
                            {
                                return StepTestSettings(ref config, TestStep.SelectRef);
                            }
                            else
                            {
                                return StepTestSettings(ref config, TestStep.SetpointsEdit);
                            }
                        case DialogResult.Cancel:
                            return false;
                        default:
                            break;
                    }
                    break;
                case TestStep.TestInfo:
                    // The file name is the one read when the edit began. If the user renames the
                    // test (or goes Back, which renews its time), the old file is deleted before
                    // saving. A failed delete is ignored so that the save still goes ahead.
                    string fileName = editedFileName;
                    using (TestConfigSettingsForm dialog = new TestConfigSettingsForm(config))
                    {
                        dialog.Title = StringsManager.GetString("LANTAFEN_Apps_ConfigSettings");
                        afterAction = dialog.ShowDialog();
                        if (afterAction == DialogResult.OK)
                        {
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                try
                                {
                                    string path = string.Format("{0}\\{1}.json", TestConfig.ConfigDicPath, fileName);
                                    System.IO.File.Delete(path);
                                }
                                catch { }
                            }
                            // Save is called on config before config is replaced by the dialog's
                            // TestConfigInfo, which is what the ref parameter then returns.
                            config.TestLastAccessedTime = SelreFen.Application.Core.DateTimeEx.Now.DateTime;
                            TestConfig.Save(config);
                            result = true;
                            config = dialog.TestConfigInfo;
                        }
                        else if (afterAction == DialogResult.No)
                        {
                            config.TestLastAccessedTime = SelreFen.Application.Core.DateTimeEx.Now.DateTime;
                            config = dialog.TestConfigInfo;
                        }
                    }
                    switch (afterAction)
                    {
                        case DialogResult.OK:
                            return true;
                        case DialogResult.No:
                            return StepTestSettings(ref config, TestStep.TestRunningInfo);
                        case DialogResult.Cancel:
                            return false;
                        default:
                            break;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Reference channels are cloned one by one, and the channels are copied through
        /// DicChannelsClone and ListChannelsClone. The standard resistance config is cloned only
        /// when it is set, and the remaining settings are copied as values.
        /// </summary>
        public override DUTConfig Clone()
        {
            List<TestChannelInfo> refChannelList = new List<TestChannelInfo>();
            foreach (TestChannelInfo item in RefChannels)
            {
                refChannelList.Add(item.Clone());
            }
            SprtDUTConfig config = new SprtDUTConfig()
            {
                refChannels = refChannelList,
                ModuleCount = this.ModuleCount,
                TestChannels = this.DicChannelsClone(),
                TestChannelsInfo = this.ListChannelsClone(),
                EnableStandardRes = this.EnableStandardRes,
                StandardResEConfig = this.StandardResEConfig == null ? null : this.StandardResEConfig.Clone() as StandardResistanceConfig,
                R0SelectedIndex = this.R0SelectedIndex,
                PosCoefficientType = this.PosCoefficientType,
                NegCoefficientType = this.NegCoefficientType,
                EnableSelfHeat = this.EnableSelfHeat,
                SelfHeatStabilizingTime = this.SelfHeatStabilizingTime,
                EnableZeroPower = this.EnableZeroPower,
                FilterWindow = this.FilterWindow,
                Nplc = this.Nplc
            };
            return config;
        }
    }
}
