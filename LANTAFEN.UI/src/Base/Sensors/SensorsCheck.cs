namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
    using SelreFen.SensorLib.Enums;

    /// <summary>
    /// Kinds of library sensors a manager shows; any combination.
    /// </summary>
    [Flags]
    public enum SensorsCheck
    {
        RTDSensor = 1,
        CVDSensor = 2,
        SPRTSensor = 4,
        StandardNTC = 8,
        StandardTC = 16
    }

    internal static class SensorsCheckTypes
    {
        /// <summary>
        /// The sensor types of the library the kinds stand for.
        /// </summary>
        public static List<SensorType> Of(SensorsCheck check)
        {
            List<SensorType> types = new List<SensorType>();
            if ((check & SensorsCheck.RTDSensor) != 0) types.Add(SensorType.RTD);
            if ((check & SensorsCheck.CVDSensor) != 0) types.Add(SensorType.CVD);
            if ((check & SensorsCheck.SPRTSensor) != 0) types.Add(SensorType.SPRT);
            if ((check & SensorsCheck.StandardNTC) != 0)
                types.AddRange(new[] { SensorType.YSI400, SensorType.NTC10k, SensorType.NTC30k, SensorType.NTC5k });
            if ((check & SensorsCheck.StandardTC) != 0)
                types.AddRange(new[] { SensorType.StandardTCB, SensorType.StandardTCE, SensorType.StandardTCR });
            return types;
        }
    }
}
