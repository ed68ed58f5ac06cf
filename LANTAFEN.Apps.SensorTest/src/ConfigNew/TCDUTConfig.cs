/*
 * Describes a thermocouple device-under-test setup that stores the chosen thermocouple only by
 * name in MarkSensor, default S, and derives the default range, error specification, setpoints and
 * per-channel settings from it. GetDefaultRange looks up a matching error entry through
 * ErrorDataInfoHelper.Entity, and its range is the usual input to GetDefaultSetpoints.
 * SelectedBeforeSetting lets the user pick the sensor in a dialog and then asks the test config to
 * refresh its setpoints. Clone copies the name, module count and channel collections into a new
 * instance.
 */
using System;
using LANTAFEN.Apps.SensorTest.Config;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Module.Electric.FunctionConfig;
using Newtonsoft.Json;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Formulae.Temperature;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class TCDUTConfig : DUTConfig
    {
        [JsonIgnore()]
        public override TestSensorType TestType { get { return TestSensorType.TC; } }

        /// <summary>
        /// Only this name is serialized; TestSensor is looked up again from it on every read.
        /// </summary>
        public string MarkSensor { get { return _markSensor; } set { _markSensor = value; } }

        [JsonIgnore()]
        public TC TestSensor
        {
            get
            {
                // An empty or unknown name yields whatever GetTCByName returns for it, and
                // GetDefaultRange treats null as "no sensor chosen".
                TC t = TC.GetTCByName(MarkSensor);
                return t;
            }
            set
            {
                // Assigning null clears the name to an empty string rather than to null.
                if (value != null)
                    MarkSensor = value.Name;
                else
                    MarkSensor = string.Empty;
            }
        }

        protected string _markSensor = TC.S.Name;
        public TCDUTConfig()
            : base()
        {
        }
        /// <summary>
        /// There are three cases: a known sensor uses its own TMin..TMax and a stored error entry;
        /// no sensor with channels derives the span the channels share; no sensor and no channels
        /// uses -273.15..2000.
        /// </summary>
        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            var testSensor = TestSensor;
            if (testSensor == null)
            {
                if (TestChannels != null && TestChannels.Count > 0)
                {
                    var allTemperatureChannels = new List<LANTAFEN.Module.Electric.Functions.TemperatureFunction>();
                    double temp_max = double.NegativeInfinity, temp_min = double.PositiveInfinity;
                    // temp_max collects the highest sensor TMin and temp_min the lowest TMax, so
                    // rangeLow..rangeHigh is the span covered by every convertible channel's
                    // sensor. E.g. sensors covering -200..1200 and 0..1300 give 0..1200.
                    foreach (var testChannel in TestChannels)
                    {
                        if (testChannel.Value.EConfig is LANTAFEN.Module.Electric.FunctionConfig.TemperatureConfig)
                        {
                            var funcItem = LANTAFEN.Module.Electric.Functions.ElectricalFunction.GetFunctionByConfig(testChannel.Value.EConfig) as LANTAFEN.Module.Electric.Functions.TemperatureFunction;
                            if (funcItem != null && funcItem.IsSensorConvertible)
                            {
                                if (funcItem.Sensor != null)
                                {
                                    temp_max = Math.Max(temp_max, funcItem.Sensor.TMin);
                                    temp_min = Math.Min(temp_min, funcItem.Sensor.TMax);
                                }
                            }
                        }
                    }
                    // Without any convertible channel, fall back to the same span used when there
                    // are no channels.
                    if (double.IsInfinity(temp_max) || double.IsInfinity(temp_min))
                    {
                        temp_max = -273.15;
                        temp_min = 2000;
                    }
                    rangeLow = temp_max;
                    rangeHigh = temp_min;
                    errorInfo = new DITErrorDataInfo("", "None", MarkSensor, TestSensorType.TC, false,
                                    new[] { temp_max, temp_min }, new[] { "± (1+0*|t|) °C" }, new[] { "± (1) °C" });
                }
                else
                {
                    rangeLow = -273.15;
                    rangeHigh = 2000;
                    // The three-element arrays hold limits and formulas for up to three segments,
                    // and only the first segment is filled.
                    errorInfo = new DITErrorDataInfo("", "None", MarkSensor, TestSensorType.TC, false,
                                                      new[] { (double)(0), 100, (double)(0) }, new[] { "± (1+0*|t|) °C", "", "" }, new[] { "± (1) °C", "", "" });
                }
            }
            else
            {
                rangeLow = testSensor.TMin;
                rangeHigh = testSensor.TMax;
                // Uses the first stored TC entry whose mark contains the sensor name as a
                // substring; if there is none, a two-segment default is built.
                var categories = ErrorDataInfoHelper.Entity.LoadPageByMark(TestSensorType.TC, MarkSensor, 0, 1);
                errorInfo = categories.Count > 0 ? categories[0] : null;
                if (errorInfo == null)
                {
                    errorInfo = new DITErrorDataInfo("", "Ⅰ", MarkSensor, TestSensorType.TC, false,
                                                    new[] { (double)(0), 1100, 1600 }, new[] { "± (1+0*|t|) °C", "± (-2.3+0.003*|t|) °C", "" }, new[] { "± (1) °C", "± (-2.3+0.003*|t|) °C", "" });
                }
            }
        }

        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            var listSetPoints = new List<double>();

            // Sensor names without a preset list leave listSetPoints empty and fall through to the
            // three-point default.
            if (TestSensor != null)
            {
                listSetPoints = new List<double>();
                switch (TestSensor.Name)
                {
                    case "N":
                    case "K":
                        listSetPoints = new List<double>() { 400, 600, 800, 1000, 1200 };
                        break;
                    case "E":
                        listSetPoints = new List<double>() { 100, 200, 300, 400, 600, 700 };
                        break;
                    case "J":
                        listSetPoints = new List<double>() { 100, 200, 300, 400, 500, 600 };
                        break;
                    case "S":
                    case "R":
                        listSetPoints = new List<double>() { 419.527, 660.323, 1084.62 };
                        break;
                    case "B":
                        listSetPoints = new List<double>() { 1100, 1200, 1300, 1400, 1500 };
                        break;
                    case "T":
                        listSetPoints = new List<double>() { -196, -79, 100, 200, 300 };
                        break;
                }

                if (listSetPoints.Count > 0)
                {
                    // If any preset lies outside the range, the presets are replaced by the same
                    // number of evenly spaced points that include both ends. E.g. K with 0..1000:
                    // 1200 is outside, the step is 1000/4 = 250, giving 0, 250, 500, 750, 1000.
                    if (listSetPoints.FindIndex(x => { return x < rangeLow || x > rangeHigh; }) >= 0)
                    {
                        var count = listSetPoints.Count;
                        var points = new List<double>();
                        points.Add(rangeLow); points.Add(rangeHigh);
                        var temp = (rangeHigh - rangeLow) / (count - 1);
                        for (int i = 1; i < count - 1; i++)
                        {
                            // Interior points are rounded to whole degrees, while the two end
                            // points keep their exact values.
                            points.Add(Math.Round(rangeLow + temp * i));
                        }
                        points.Sort();
                        return points;
                    }
                    else
                    {
                        return listSetPoints;
                    }
                }
            }
            // E.g. -273.15..2000 gives -273.15, 863, 2000, because the midpoint 863.425 rounds to
            // 863.
            var pointDefault = new List<double> { rangeLow, Math.Round((rangeLow + rangeHigh) / 2), rangeHigh };
            return pointDefault;
        }

        /// <summary>
        /// Returns the stored channel or, when it is absent, a new TC channel that is not added to
        /// TestChannels, using this config's sensor name, an empty serial and a fixed cold-junction
        /// value of 0.
        /// </summary>
        public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
        {
            if (TestChannels.ContainsKey(channel))
            {
                return TestChannels[channel];
            }
            else
            {
                var channelInfo = new TestChannelInfo(channel)
                {
                    EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.TC)
                };
                (channelInfo.EConfig as TCConfig).SensorName = MarkSensor;
                (channelInfo.EConfig as TCConfig).SensorSN = string.Empty;
                (channelInfo.EConfig as TCConfig).FixCJCCelsius = 0;
                // Channel 1 keeps the cold-junction type from the empty config; every other
                // channel gets the enum's default value.
                if (channel != 1)
                {
                    (channelInfo.EConfig as TCConfig).CjcType = default(LANTAFEN.Module.Electric.CJCType);
                }
                channelInfo.SensorName = MarkSensor;
                channelInfo.SensorSN = string.Empty;
                return channelInfo;
            }
        }

        public override bool SelectedBeforeSetting(TestConfig config)
        {
            using (var form = new TCDUTSensorSelectForm(config.TestChannelInfoConfig.TestType))
            {
                // Cancelling leaves the passed config unchanged and returns false.
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                else
                {
                    (config.TestChannelInfoConfig as TCDUTConfig).TestSensor = form.SelectedTC;
                    config.UpdateDefaultSetpoint();
                }
            }
            return true;
        }

        public override List<LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType> GetAlternateTypes(LANTAFEN.Apps.SensorTest.UI.Settings.ArrangeType arrangeType)
        {
            // For the DUT arrangement only TC is offered; Reference and any other value use the
            // base list.
            switch (arrangeType)
            {
                case LANTAFEN.Apps.SensorTest.UI.Settings.ArrangeType.DUT:
                    List<LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType> types = new List<SelectedSensorType>();
                    types.Add(LANTAFEN.Apps.SensorTest.Enum.SelectedSensorType.TC);
                    return types;
                case LANTAFEN.Apps.SensorTest.UI.Settings.ArrangeType.Reference:
                default:
                    return base.GetAlternateTypes(arrangeType);
            }
        }

        public override DUTConfig Clone()
        {
            var clone = new TCDUTConfig
            {
                refChannels = new List<TestChannelInfo>(),
                ModuleCount = this.ModuleCount,
                TestChannels = this.DicChannelsClone(),
                MarkSensor = this.MarkSensor
            };
            // The copy gets a new list filled with item.Clone() of each reference channel, so
            // adding or removing entries in one list does not change the other.
            foreach (TestChannelInfo item in this.RefChannels)
            {
                clone.refChannels.Add(item.Clone());
            }
            return clone;
        }
    }
}
