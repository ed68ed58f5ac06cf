using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.DataManager;
using LANTAFEN.Module.Channels;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class CombinationDUTConfig : DUTConfig
    {
        public override TestSensorType TestType => TestSensorType.Combination;
        /// <summary>
        /// Clamps the default setpoints to 0..100 °C inside the given range, e.g. range -50..80
        /// gives setpoints 0 and 80.
        /// </summary>
        public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
        {
            return new List<double> { Math.Max(0d, rangeLow), Math.Min(100d, rangeHigh) };
        }
        /// <summary>
        /// The default range spans absolute zero to 2000 °C, and the accuracy strings are shown as
        /// text rather than evaluated.
        /// </summary>
        public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
        {
            rangeLow = -273.15;
            rangeHigh = 2000d;
            string sensorSn = "";
            string model = "None";
            string type = "Combination";
            var at = TestSensorType.Combination;
            bool isSupportCJC = false;
            double[] setpoints = new double[] { 0d, 100 };
            var accuracy = new string[] { "± (1+0.015*|t|) °C" };
            var errorCorrectionAccuracy = new string[] { "± (1+0.015*|t|) °C" };
            errorInfo = new DITErrorDataInfo(sensorSn, model, type, at, isSupportCJC, setpoints, accuracy, errorCorrectionAccuracy);
        }

        /// <summary>
        /// Reference channels are cloned one by one so the copy shares no channel objects with this
        /// config.
        /// </summary>
        public override DUTConfig Clone()
        {
            List<TestChannelInfo> cho = new List<TestChannelInfo>();
            foreach(var item in refChannels)
            {
                cho.Add(item.Clone());
            }
            CombinationDUTConfig ee = new CombinationDUTConfig()
            {
                refChannels = cho,
                ModuleCount = ModuleCount,
                TestChannels = this.DicChannelsClone(),
            };

            return ee;
        }

        /// <summary>
        /// Only the DUT arrangement gets the mixed list of sensor families; other arrangements keep
        /// the base list.
        /// </summary>
        public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
        {
            if (arrangeType == ArrangeType.DUT)
            {
                return new List<SelectedSensorType>
                    { SelectedSensorType.RTD,
                    SelectedSensorType.CustomRTD,
                    SelectedSensorType.SPRT,
                    SelectedSensorType.TC,
                    SelectedSensorType.StandardTC,
                    SelectedSensorType.Thermistor};
            }
            else
                return  base.GetAlternateTypes(arrangeType);
        }
    }
}
