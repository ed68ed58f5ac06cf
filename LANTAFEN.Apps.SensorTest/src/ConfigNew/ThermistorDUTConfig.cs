/*
 * Specializes the base config for thermistor DUTs. It reports the thermistor sensor type, marks
 * references as computable, gives a default range of -50 to 200, spreads default setpoints over a
 * range and limits DUT sensor choices to thermistors. New DUT channels default to a 2-wire
 * temperature measurement. A static helper turns per-channel test results into coefficient results
 * through a thermistor calculator, and Clone copies the references and test channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric;
using LANTAFEN.Apps.SensorTest.UI.Settings;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    /// <summary>
    /// Thermistor config
    /// </summary>
    public class ThermistorDUTConfig : DUTConfig
    {
        public override TestSensorType TestType
        {
            get
            {
                return TestSensorType.Thermistor;
            }
        }

        public override bool IsReferenceComputable
        {
            get
            {
                return true;
            }
        }


        public ThermistorDUTConfig()
        {
        }
        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            rangeLow = -50d;
            rangeHigh = 200d;
            errorInfo = new DITErrorDataInfo("", "NTC",
                "NTC", TestSensorType.Thermistor, false, new double[] { -50d, 200d }, new string[] { "± (0.6+0.01*|t|) °C" }, new string[] { "± (0.6+0.01*|t|) °C" });
        }

        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            List<double> sps = new List<double>();
            // The span is split into five steps, and the four inner points are rounded. The
            // default -50..200 gives step 50 and points -50, 0, 50, 100, 150, 200.
            double step = Math.Abs(rangeHigh - rangeLow) / 5.0;
            sps.Add(rangeLow);
            for (int i = 1; i <= 4; i++)
               sps.Add(Math.Round(rangeLow + (i * step)));
            sps.Add(rangeHigh);
            // When the range crosses zero and 0 is missing, the first point within 5% of the span
            // from zero becomes 0, or 0 is added if no point is that close. E.g. -30..100 gives
            // step 26 and points -30, -4, 22, 48, 74, 100; nearZ is 6.5, so -4 becomes 0.
            if (rangeLow * rangeHigh < 0)
            {
                if (!sps.Contains(0))
                {
                    var nearZ = Math.Abs(rangeHigh - rangeLow) * 0.05;
                    int index = sps.FindIndex(x => x > 0.0-nearZ && x < 0 + nearZ);
                    if (index < 0)
                        sps.Add(0);
                    else
                        sps[index] = 0;
                }
            }
            // Sorting puts an added 0 into its place.
            sps.Sort();
            return sps;
        }

        public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            if (this.TestChannels.ContainsKey(channel))
            {
                return this.TestChannels[channel];
            }
            else
            {
                // A missing channel gets an unstored default with an empty MeasureTemp config set
                // to two wires.
                TestChannelInfo info = new TestChannelInfo(channel)
                {
                    EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.MeasureTemp)
                };
                info.EConfig.Wire = Wires.Wire2;
                return info;
            }
        }

        public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            if (arrangeType == ArrangeType.DUT)
            {
                List<SelectedSensorType> altertiveTypes = new List<SelectedSensorType>();
                altertiveTypes.Add(SelectedSensorType.Thermistor);
                return altertiveTypes;
            }
            else
                return base.GetAlternateTypes(arrangeType);
        }

        public static Dictionary<ushort, CoefficientResult> ComputeCoefficientResults(List<DUTResults> results, ThermistorCoefficientCalculator calculator)
        {
            Dictionary<ushort, CoefficientResult> coe = new Dictionary<ushort, CoefficientResult>();
            // The foreach casts each entry to DUTTestResults, so any other DUTResults subtype
            // throws InvalidCastException. Results sharing a channel index overwrite one another,
            // and the last one is kept.
            foreach (DUTTestResults dut in results)
            {
                double[] cs;
                string[] descrs;
                List<ResidualInfo> rs;
                calculator.GetCoefficients(dut.GetPointsValue().ToArray(), out descrs,out cs, out rs);
                CoefficientResult cr = new CoefficientResult()
                {
                    Param = cs,
                    ParamDescription = descrs,
                    Residuals = rs                    
                };
                coe[dut.TestChannel.ChannelIndex] = cr;
            }
            return coe;
        }

        public override DUTConfig Clone()
        {
            // References are cloned one by one and test channels through DicChannelsClone, so the
            // copy does not share those list or dictionary objects.
            List<TestChannelInfo> tis = new List<TestChannelInfo>();
            foreach (TestChannelInfo info in this.RefChannels)
                tis.Add(info.Clone());
            return new ThermistorDUTConfig()
            {
                refChannels = tis,
                ModuleCount = this.ModuleCount,
                TestChannels = this.DicChannelsClone()
            };
        }
    }
}
