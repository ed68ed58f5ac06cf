/*
 * Configures a device under test that uses resistance thermometers. The indexing method of each
 * test channel decides three things: which default setpoints are proposed, which coefficient
 * calculator is built, and how setpoint indices are split before fitting coefficients.
 * GetCalculator should run before GetCoefficientResults, because a null calculator yields an empty
 * result. The optional standard-resistor configuration is refreshed from global settings whenever
 * it is read without an Id, and this refresh also happens when the object is cloned. Reading
 * channels are ordered with the standard resistor first, then reference and test channels forward
 * or reversed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Module.Electric;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Channels;
using Newtonsoft.Json;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class RtdDUTConfig : DUTConfig
    {
        /// <summary>
        /// May be null until UpdateStandardRes creates it or a deserialized or cloned value is
        /// assigned.
        /// </summary>
        protected StandardResistanceConfig _standardResElecConfig = null;
        private int _r0SelectedIndex = 0;

        public RtdDUTConfig()
        {
        }

        public override TestSensorType TestType
        {
            get { return TestSensorType.RTD; }
        }

        public override bool IsReferenceComputable
        {
            get
            {
                return true;
            }
        }

        public override bool IsCoefficientComputable
        {
            get
            {
                return true;
            }
        }

        public StandardResistanceConfig StandardResEConfig
        {
            get
            {
                // Reading the property has a side effect: a configuration without an Id loads
                // global settings into itself before it is returned.
                if (_standardResElecConfig != null && string.IsNullOrEmpty(_standardResElecConfig.Id))
                    _standardResElecConfig.SetGlobalSettings(GlobalSettings.LoadSettings());
                return _standardResElecConfig;
            }
            set
            {
                _standardResElecConfig = value;
            }
        }

        /// <summary>
        /// Derived only for display and excluded from JSON. It returns an empty string when the
        /// configuration or its resistor info is missing.
        /// </summary>
        [JsonIgnore]
        public string StandardResEConfigDetail
        {
            get
            {
                if (StandardResEConfig != null && StandardResEConfig.ResInfo != null)
                {
                    return string.Format("{0},{1}", StandardResEConfig.ResInfo.Name, StandardResEConfig.ResInfo.SN);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Holds one entry per test channel in dictionary order, with duplicates kept, so callers
        /// only test membership with Contains.
        /// </summary>
        [JsonIgnore]
        public virtual List<Enum.IndexingMethod> TestMethods
        {
            get
            {
                List<Enum.IndexingMethod> methods = new List<Enum.IndexingMethod>();
                foreach (var item in this.TestChannels.Values)
                {
                    methods.Add(item.IndexMethod);
                }
                return methods;
            }
        }

        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            List<Enum.IndexingMethod> testMethods = this.TestMethods;

            // SPRT is checked before CVD here. GetCalculator checks CVD first.
            if (testMethods.Contains(Enum.IndexingMethod.SPRT))
            {
                SPRTCoefficientType posCoefficient = SPRTCoefficientType.None;
                SPRTCoefficientType negCoefficient = SPRTCoefficientType.None;

                // Each threshold is a fixed-point temperature plus 10 (TPW plus 5). A fixed point
                // therefore joins the positive subrange only when rangeHigh exceeds it by that
                // margin. For example, rangeHigh 500 passes 429.527 (Zn plus 10) and selects
                // a7b7c7, while 425 selects a8b8.
                if (rangeHigh > 670.323)
                    posCoefficient = SPRTCoefficientType.a6b6c6d;
                else if (rangeHigh > 429.527)
                    posCoefficient = SPRTCoefficientType.a7b7c7;
                else if (rangeHigh > 241.928)
                    posCoefficient = SPRTCoefficientType.a8b8;
                else if (rangeHigh > 166.5985)
                    posCoefficient = SPRTCoefficientType.a9b9;
                else if (rangeHigh > 39.7646)
                    posCoefficient = SPRTCoefficientType.a10;
                else if (rangeHigh > 5.01)
                    posCoefficient = SPRTCoefficientType.a11;

                // The same margin applies below zero: -48.8344 is Hg minus 10 and -4.99 is TPW
                // minus 5. So rangeLow -50 gives a4b4, -20 gives a5b5, and -3 leaves None.
                if (rangeLow < -48.8344)
                    negCoefficient = SPRTCoefficientType.a4b4;
                else if (rangeLow < -4.99)
                    negCoefficient = SPRTCoefficientType.a5b5;

                // The chosen subranges expand to their point types, and each type becomes its
                // temperature. Types without a case in FixedPoints become NaN.
                List<TestPointType> points = SprtDUTConfig.GetCoefficientPointsType(posCoefficient, negCoefficient);
                List<double> setpoints = points.ConvertAll<double>(x => FixedPoints.GetPointDefaultPoint(x));

                List<double> escapedSetpoints = new List<double>();
                foreach (var setpoint in setpoints)
                {
                    // The rounded value is compared with the range, and any out-of-range point is
                    // clamped to the nearest bound. For example, Zn 419.527 rounds to 420, and
                    // with rangeHigh 400 it becomes 400. Ga 29.7646 rounds to 30 and becomes 29.9
                    // when rangeHigh is 29.9.
                    double escaped = Math.Round(setpoint);
                    if (escaped < rangeLow)
                        escapedSetpoints.Add(rangeLow);
                    else if (escaped > rangeHigh)
                        escapedSetpoints.Add(rangeHigh);
                    else
                    {
                        // Points near zero keep their exact value, so TPW stays 0.01 instead of
                        // rounding to 0. All other points use the whole-degree value.
                        if (setpoint >= -4.99 && setpoint <= 0.01)
                            escapedSetpoints.Add(setpoint);
                        else
                            escapedSetpoints.Add(escaped);
                    }

                }
                return escapedSetpoints;
            }
            else if (testMethods.Contains(Enum.IndexingMethod.CVD))
            {
                // These fixed CVD setpoints ignore rangeHigh, and a negative range only adds the
                // -182.96 point in front.
                if (rangeLow >= 0)
                {
                    List<double> setpoints = new List<double>();
                    setpoints.Add(0);//cvd
                    setpoints.Add(100);//cvd
                    setpoints.Add(419.53);//cvd
                    return setpoints;
                }
                else
                {
                    List<double> setpoints = new List<double>();
                    setpoints.Add(-182.96);//nvcsl-5
                    setpoints.Add(0);//nvcsl-5
                    setpoints.Add(100);//nvcsl-5
                    setpoints.Add(419.53);//nvcsl-5
                    return setpoints;
                }
            }
            else
            {
                // Generic fallback: the low bound, 0 if the range goes below zero, 100 if it goes
                // above 100, then the high bound. For example, -50..200 gives -50, 0, 100, 200.
                List<double> setpoints = new List<double>();
                setpoints.Add(rangeLow);
                if (rangeLow < 0) //下限小于0，设置一个0度的点
                {
                    setpoints.Add(0);
                }
                if (rangeHigh > 100) //上限大于100，设置一个100度的点
                {
                    setpoints.Add(100);
                }
                setpoints.Add(rangeHigh);
                return setpoints;
            }

        }

        /// <summary>
        /// Indexing [0] assumes the loaded tolerance page has at least one entry. An empty page
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            //设置默认值范围
            rangeLow = -200;
            rangeHigh = 850;
            //读取允差
            errorInfo = ErrorDataInfoHelper.Entity.LoadPageByMark(Enum.TestSensorType.RTD, "PRT", 0, 1)[0];
        }

        /// <summary>
        /// An unknown channel gets a new four-wire RTD placeholder that is not added to
        /// TestChannels, so repeated calls return separate objects.
        /// </summary>
        public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            if (TestChannels.ContainsKey(channel))
            {
                return TestChannels[channel];
            }
            else
            {
                var channelInfo = new TestChannelInfo(channel) { EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD) };//通道信息中的电气功能和参考通道的电气功能含义不一样 所用用的也不一样
                channelInfo.EConfig.Wire = Wires.Four;//四线

                return channelInfo;
            }
        }

        /// <summary>
        /// A DUT arrangement offers PRT, RTD and CustomRTD. Every other arrangement uses the base
        /// list.
        /// </summary>
        public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            if (arrangeType == ArrangeType.DUT)
            {
                List<SelectedSensorType> types = new List<SelectedSensorType>();
                types.Add(SelectedSensorType.PRT);
                types.Add(SelectedSensorType.RTD);
                types.Add(SelectedSensorType.CustomRTD);
                return types;
            }
            else
            {
                return base.GetAlternateTypes(arrangeType);
            }
        }

        /// <summary>
        /// CVD wins when both methods are present. With neither method the result is null, and
        /// GetCoefficientResults then returns an empty dictionary.
        /// </summary>
        public override PRTCoefficientCalculator GetCalculator()
        {
            PRTCoefficientCalculator calculator = null;
            if (this.TestMethods.Contains(Enum.IndexingMethod.CVD))
            {
                calculator = new CVDCoefficientCalculator();
            }
            else if (this.TestMethods.Contains(Enum.IndexingMethod.SPRT))
            {
                calculator = new SPRTCoefficientCalculator();
            }

            return calculator;
        }

        /// <summary>
        /// Splits the setpoint indices into R0, negative and positive groups, using either CVD
        /// rules or SPRT subranges, then fits each channel's results.
        /// </summary>
        public override Dictionary<ushort, CoefficientResult> GetCoefficientResults(SetpointsList setpoints, List<DUTResults> results, PRTCoefficientCalculator calculator)
        {
            Dictionary<ushort, CoefficientResult> res = new Dictionary<ushort, CoefficientResult>();
            if (calculator != null)
            {
                if (this.TestMethods.Contains(Enum.IndexingMethod.CVD))
                {
                    List<int> negIndex = new List<int>(), posIndex = new List<int>(), r0Index = new List<int>();
                    ReferenceCalculatingForm.SeparationCVDSetpoints(setpoints, out r0Index, out negIndex, out posIndex);
                    res = ComputeCoefficientResults(results, calculator, r0Index, negIndex, posIndex);
                }
                else if (this.TestMethods.Contains(Enum.IndexingMethod.SPRT))
                {
                    // For SPRT, the first item found for the setpoint range sets each side's
                    // coefficient type, or None when nothing is found. The type is written into
                    // the calculator before the indices are split with it.
                    List<SPRTCalItemInfo> negItems = SPRTCalItemInfo.GetItems(false, setpoints.RangeLow, setpoints.RangeHigh);
                    List<SPRTCalItemInfo> posItems = SPRTCalItemInfo.GetItems(true, setpoints.RangeLow, setpoints.RangeHigh);
                    SPRTCoefficientType negType = (calculator as SPRTCoefficientCalculator).NegCoefficient = negItems.Count > 0 ? negItems[0].CoefficientType : SPRTCoefficientType.None;
                    SPRTCoefficientType posType = (calculator as SPRTCoefficientCalculator).PosCoefficient = posItems.Count > 0 ? posItems[0].CoefficientType : SPRTCoefficientType.None;
                    List<int> negIndex = new List<int>(), posIndex = new List<int>(), r0Index = new List<int>();
                    ReferenceCalculatingForm.SeparationSprtSetpoints(negType, posType, setpoints, out r0Index, out negIndex, out posIndex);
                    res = ComputeCoefficientResults(results, calculator, r0Index, negIndex, posIndex);
                }
            }
            return res;
        }

        /// <summary>
        /// Each result must be a DUTTestResults, because the foreach casts every element
        /// explicitly. The results are keyed by channel index, so a later result for the same
        /// channel replaces an earlier one.
        /// </summary>
        public static Dictionary<ushort, CoefficientResult> ComputeCoefficientResults(List<DUTResults> results, PRTCoefficientCalculator calculator, List<int> r0PointsIndex, List<int> negPointsIndex, List<int> posPointsIndex)
        {
            Dictionary<ushort, CoefficientResult> res = new Dictionary<ushort, CoefficientResult>();
            foreach (DUTTestResults result in results)
            {

                double[] coefficients;
                List<ResidualInfo> residualInfos;
                string[] paramsDescription;
                // The index lists refer to positions in this point-value array, so its order must
                // match the setpoint order they were built from.
                calculator.GetCoefficients(result.GetPointsValue().ToArray(), negPointsIndex, posPointsIndex, r0PointsIndex, out paramsDescription, out coefficients, out residualInfos);
                CoefficientResult coefResult = new CoefficientResult()
                {
                    Param = coefficients,
                    ParamDescription = paramsDescription,
                    Residuals = residualInfos
                };
                res[result.TestChannel.ChannelIndex] = coefResult;
            }
            return res;
        }

        /// <summary>
        /// Builds the order in which channels are read. Null reference channels and those with
        /// index 500 or above are skipped.
        /// </summary>
        public override void GetReadingTestChannels(TestChannelInfo[] chRefs, bool isReverse, out List<FunctionChannel> readingChs)
        {
            readingChs = new List<FunctionChannel>();
            List<FunctionChannel> testChs = GetRunningTestChannels();

            FunctionChannel refChStandartRes = null;
            // When the standard resistor is enabled, Ref2 is added first, and it stays first in
            // both directions.
            if (this.EnableStandardRes)
            {
                refChStandartRes = FunctionManager.Entity.Ref2;
                readingChs.Add(refChStandartRes);
            }

            if (!isReverse)
            {
                foreach (var refCh in chRefs)
                {
                    if (refCh != null && refCh.ChannelIndex < 500)
                    {
                        FunctionChannel ch = refCh.GetRefChannel(this.TestType);
                        readingChs.Add(ch);
                    }
                }
                readingChs.AddRange(testChs);
            }
            else
            {
                // In reverse, the whole sequence is mirrored. For example, with references [A, B]
                // and tests [T1, T2], the order is T2, T1, B, A, after Ref2 if it is enabled.
                for (int i = testChs.Count - 1; i >= 0; i--)
                {
                    readingChs.Add(testChs[i]);
                }
                for (int i = chRefs.Length - 1; i >= 0; i--)
                {
                    TestChannelInfo refCh = chRefs[i];
                    if (refCh != null && refCh.ChannelIndex < 500)
                    {
                        FunctionChannel ch = refCh.GetRefChannel(this.TestType);
                        readingChs.Add(ch);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes an existing standard-resistor configuration in place, or builds one from
        /// global settings when none exists.
        /// </summary>
        public override void UpdateStandardRes()
        {
            if (this.StandardResEConfig != null)
            {
                this.StandardResEConfig.SetGlobalSettings(GlobalSettings.LoadSettings());
            }
            else
            {
                this.StandardResEConfig = StandardResistanceConfig.GetGlobalRsSettings(GlobalSettings.LoadSettings(), false, 0);
            }
        }

        /// <summary>
        /// Reference channels, test channels and the standard-resistor configuration are cloned
        /// rather than shared. Reading StandardResEConfig here can trigger its global-settings
        /// refresh on the source object.
        /// </summary>
        public override DUTConfig Clone()
        {
            var refChs = new List<TestChannelInfo>();
            foreach (var ch in this.RefChannels) refChs.Add(ch.Clone());
            return new RtdDUTConfig()
            {
                refChannels = refChs,
                ModuleCount = this.ModuleCount,
                TestChannels = this.DicChannelsClone(),
                EnableStandardRes = this.EnableStandardRes,
                StandardResEConfig = StandardResEConfig == null ? null : (StandardResEConfig as ElectricalFuncConfig).Clone() as StandardResistanceConfig,
                R0SelectedIndex = this.R0SelectedIndex
            };
        }

        /// <summary>
        /// Plain stored index with no range check. Clone copies it.
        /// </summary>
        public int R0SelectedIndex
        {
            get { return this._r0SelectedIndex; }
            set { this._r0SelectedIndex = value; }
        }
    }
}
