/*
 * Configures a device under test of the standard thermocouple kind: it fixes the test type,
 * supplies default setpoints, range and error data from the chosen thermocouple, orders the
 * channels to read around up to two reference channels, and builds one result object per test
 * channel from stored readings. SelectedBeforeSetting sets TestSensor through a dialog and then
 * refreshes the default setpoints, and both GetDefaultSetpoints and GetDefaultRange read that
 * sensor. GetCoefficientResults only yields parameters for DUTStandardTCResults, which
 * GetTestReadingResults produces. Clone copies reference channels one by one, the test channel
 * dictionary, module count, MarkSensor and StabilityRef.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class StandardTCDUTConfig : TCDUTConfig
    {
        #region Property

        /// <summary>
        /// Excluded from JSON; every instance reports StandardTC whatever is stored.
        /// </summary>
        [JsonIgnore]
        public override TestSensorType TestType
        {
            get
            {
                return TestSensorType.StandardTC;
            }
        }

        /// <summary>
        /// GetReadingTestChannels reads only the first two entries of the reference array, whatever
        /// this count allows.
        /// </summary>
        public override int SupportReferenceCount
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// True here; GetCoefficientResults copies ParamDescription and ParamValues from each
        /// standard-thermocouple result.
        /// </summary>
        public override bool IsCoefficientComputable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Starts at Both; Clone carries the current value into the copy.
        /// </summary>
        private StabilityReference _stabilityRef = StabilityReference.Both;
        public StabilityReference StabilityRef { get { return _stabilityRef; } set { _stabilityRef = value; } }

        #endregion Property

        #region Method

        /// <summary>
        /// The range arguments are not consulted; only TestSensor's name decides. S, R, any other
        /// name and an unset sensor all get 419.527, 660.323 and 1084.62, the Zn_FP, Al_FP and
        /// Cu_FP values in FixedPoints; B gets 1100 to 1500 in steps of 100. Each call returns a
        /// new list.
        /// </summary>
        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            if (TestSensor != null)
            {
                switch (TestSensor.Name)
                {
                    case "S":
                    case "R":
                        return new List<double>() { 419.527, 660.323, 1084.62 };

                    case "B":
                        return new List<double>() { 1100, 1200, 1300, 1400, 1500 };
                }
            }
            return new List<double>() { 419.527, 660.323, 1084.62 };
        }

        /// <summary>
        /// With no TestSensor the range and the error lookup use the K thermocouple's TMin, TMax
        /// and name instead.
        /// </summary>
        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            var Sensor = TestSensor;
            if (Sensor == null)
            {
                Sensor = SelreFen.Formulae.Temperature.TCS.TC.K;
            }
            rangeLow = Sensor.TMin;
            rangeHigh = Sensor.TMax;

            List<DITErrorDataInfo> infos = DITErrorDataInfo.fixedErrors.ToList();
            // Mark.Contains is a substring test, so a mark such as "S,R" matches sensor name "S"
            // and also "R"; the first match in fixedErrors wins.
            errorInfo = infos.Find(x => x.Mark.Contains(Sensor.Name) && x.Category == Enum.TestSensorType.StandardTC);
            if (errorInfo == null)
            {
                // Used when no StandardTC entry matches; note its category is TC and its mark is
                // "S,R" regardless of the sensor.
                errorInfo = new DITErrorDataInfo("", "Ⅰ", "S,R", TestSensorType.TC, false, new double[] { 0, 1100, 1600 }, new string[] {
                   "± (1+0*|t|) °C","± (-2.3+0.003*|t|) °C" },new string[] {
                   "± (1) °C","± (-2.3+0.003*|t|) °C" });
            }
        }

        /// <summary>
        /// Forward order is reference 1, the test channels, reference 2; reverse order mirrors it.
        /// Example: references on channels 3 and 4 and test channels A, B, C give 3, A, B, C, 4
        /// forward and 4, C, B, A, 3 reversed. A reference that is null or has ChannelIndex 500 or
        /// above is left out, while the test channels are still added.
        /// </summary>
        public override void GetReadingTestChannels(TestChannelInfo[] chRefInfos, bool isReverse, out List<LANTAFEN.Module.Channels.FunctionChannel> readingChs)
        {
            readingChs = new List<LANTAFEN.Module.Channels.FunctionChannel>();
            List<LANTAFEN.Module.Channels.FunctionChannel> testChs = GetRunningTestChannels();

            if (!isReverse)
            {
                if (chRefInfos.Length > 0)
                {
                    if (chRefInfos[0] != null && chRefInfos[0].ChannelIndex < 500)
                    {
                        readingChs.Add((chRefInfos[0].GetRefChannel(TestType)));
                    }
                }
                readingChs.AddRange(testChs);
                if (chRefInfos.Length > 1)
                {
                    if (chRefInfos[1] != null && chRefInfos[1].ChannelIndex < 500)
                    {
                        LANTAFEN.Module.Channels.FunctionChannel fc = chRefInfos[1].GetRefChannel(TestType);
                        readingChs.Add(fc);
                    }
                }
            }
            else
            {
                if (chRefInfos.Length > 1)
                {
                    if (chRefInfos[1] != null && chRefInfos[1].ChannelIndex < 500)
                    {
                        LANTAFEN.Module.Channels.FunctionChannel fc = chRefInfos[1].GetRefChannel(TestType);
                        readingChs.Add(fc);
                    }
                }
                // Walks the running test channels backwards so the reverse list is the exact
                // mirror of the forward one.
                for (int i = testChs.Count - 1; i >= 0; i--)
                {
                    readingChs.Add(testChs[i]);
                }
                if (chRefInfos.Length > 0)
                {
                    if (chRefInfos[0] != null && chRefInfos[0].ChannelIndex < 500)
                    {
                        readingChs.Add(chRefInfos[0].GetRefChannel(TestType));
                    }
                }
            }
        }

        /// <summary>
        /// A channel not in TestChannels gets a fresh info with an empty StandardTC electrical
        /// config; it is not added to the dictionary, so repeated calls return distinct objects.
        /// </summary>
        public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            if (TestChannels.ContainsKey(channel))
            {
                return TestChannels[channel];
            }
            else
            {
                TestChannelInfo ci = new TestChannelInfo(channel) { EConfig = LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.StandardTC) };
                return ci;
            }
        }

        /// <summary>
        /// Cancel returns false and leaves the config untouched; OK stores the selected
        /// thermocouple and only then rebuilds default setpoints, which depend on the sensor name.
        /// </summary>
        public override bool SelectedBeforeSetting(TestConfig config)
        {
            using (TCDUTSensorSelectForm frm = new TCDUTSensorSelectForm(config.TestChannelInfoConfig.TestType))
            {
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ((config.TestChannelInfoConfig as TCDUTConfig)).TestSensor = frm.SelectedTC;
                    config.UpdateDefaultSetpoint();
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// For the DUT side only StandardTC is offered; the reference side falls back to the base
        /// list.
        /// </summary>
        public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            if (arrangeType == ArrangeType.DUT)
            {
                return new List<SelectedSensorType>() { SelectedSensorType.StandardTC };
            }
            else
            {
                return base.GetAlternateTypes(arrangeType);
            }
        }

        public override List<DUTResults> GetTestReadingResults(bool isWithRef2, TestRunningInfo runningInfo, SetpointsList setpointsInfo, RunningSetpointList runningSetpoints, TestData testData)
        {
            List<DUTResults> list = new List<DUTResults>();

            // Maps each setpoint index to its reference channels so every result can find the
            // references used at each setpoint.
            Dictionary<int, TestChannelInfo[]> rRefChs = new Dictionary<int, TestChannelInfo[]>();
            for (int loop = 0; loop < setpointsInfo.Count; loop++)
            {
                TestChannelInfo[] refChs = setpointsInfo.GetSetpointRefChannels(loop);
                rRefChs[loop] = refChs;
            }

            foreach (TestChannelInfo chInfo in TestChannelsInfo)
            {
                // A shared TestSensor wins; otherwise the sensor comes from the channel's
                // temperature config and may be null.
                SelreFen.Formulae.Temperature.TemperatureSensor sensor = TestSensor != null ? TestSensor : GetTestChannelSensor(chInfo);
                // Each reference argument is given its own reference channel results.
                DUTResults r = new DUTStandardTCResults(isWithRef2, rRefChs, chInfo, sensor, TestType, runningInfo, testData.GetChannelResults(TestData.REF1CHANNEL_NAME, false, false),
                    testData.GetChannelResults(TestData.REF2CHANNEL_NAME, false, false), testData.GetChannelResults(chInfo.Id.ToString(), false, false), chInfo.WithTolerance, setpointsInfo);
                list.Add(r);
            }
            return list;
        }

        /// <summary>
        /// Returns null when the info or its config is missing or the config is not a
        /// TemperatureConfig.
        /// </summary>
        private static SelreFen.Formulae.Temperature.TemperatureSensor GetTestChannelSensor(TestChannelInfo chInfo)
        {
            if (chInfo != null && chInfo.EConfig != null)
            {
                if (chInfo.EConfig is LANTAFEN.Module.Electric.FunctionConfig.TemperatureConfig)
                {
                    var tFc = LANTAFEN.Module.Electric.Functions.ElectricalFunction.GetFunctionByConfig(chInfo.EConfig) as LANTAFEN.Module.Electric.Functions.TemperatureFunction;
                    return tFc.Sensor;
                }
            }
            return null;
        }

        /// <summary>
        /// Keyed by ChannelIndex; a later result with the same index overwrites an earlier one, and
        /// non-standard results get an empty CoefficientResult.
        /// </summary>
        public override Dictionary<ushort,CoefficientResult> GetCoefficientResults(SetpointsList setpoints, List<DUTResults> results, PRTCoefficientCalculator calculator)
        {
            Dictionary<ushort, CoefficientResult> dic = new Dictionary<ushort, CoefficientResult>();
            foreach (DUTResults result in results)
            {
                DUTStandardTCResults standardR = result as DUTStandardTCResults;
                if (standardR != null)
                {
                    CoefficientResult cr = new CoefficientResult() { ParamDescription = standardR.ParamDescription, Param = standardR.ParamValues };
                    dic[result.TestChannel.ChannelIndex] = cr;
                }
                else
                {
                    dic[result.TestChannel.ChannelIndex] = new CoefficientResult();
                }
            }

            return dic;
        }

        /// <summary>
        /// TestSensor is not among the copied members, so the clone's TestSensor is not set here.
        /// </summary>
        public override DUTConfig Clone()
        {
            List<TestChannelInfo> rhs = new List<TestChannelInfo>();
            foreach (TestChannelInfo rh in RefChannels)
            {
                rhs.Add(rh.Clone());
            }

            StandardTCDUTConfig stCfg = new StandardTCDUTConfig()
            {
                refChannels = rhs,
                ModuleCount = this.ModuleCount,
                TestChannels = DicChannelsClone(),
                MarkSensor = MarkSensor,
                StabilityRef = StabilityRef,
            };

            return stCfg;
        }
        #endregion Method
    }
}
