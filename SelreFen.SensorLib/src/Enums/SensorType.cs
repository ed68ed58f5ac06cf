/*
 * Lists sensor kinds as stored integer codes; the sensor classes pass their own member to the base
 * constructor, and SensorHeader.Type holds one. Most members carry an EnumDescription text key,
 * and the last group are alias names that reuse existing values.
 */
using SelreFen.Application.Core;




namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// 传感器类型
    /// </summary>
    public enum SensorType : int
    {
        /// <summary>
        /// Zero is the default, so an unset SensorHeader.Type reads as Unkown.
        /// </summary>
        Unkown = 0,
        [EnumDescription("Temperature_Sensor_NTC")]
        NTCSensor = 1,
        [EnumDescription("Temperature_Sensor_RTDCVD")]
        RTDCVDSensor = 2,
        [EnumDescription("Temperature_Sensor_SPRT")]
        SPRTSensor = 3,
        [EnumDescription("Temperature_Sensor_TC")]
        TC = 4,
        [EnumDescription("Temperature_Sensor_ITS_SR5")]
        ITS_SR5Sensor = 5,
        [EnumDescription("Temperature_Sensor_StandardTCSensor")]
        StandardTCSensor = 6,
        [EnumDescription("Temperature_Sensor_RTD")]
        RTDSensor = 10,
        [EnumDescription("Temperature_Sensor_NTC_Steinhart-Hart1")]
        NTC_SH1Sensor = 11,
        [EnumDescription("Temperature_Sensor_NTC_Steinhart-Hart2")]
        NTC_SH2Sensor = 12,
        [EnumDescription("Temperature_Sensor_NTC_Steinhart-Hart2")]
        NTC_SH3Sensor = 13,
        [EnumDescription("Temperature_Sensor_PTC")]
        PTCSensor = 20,
        /// <summary>
        /// 标准TC热电偶
        /// </summary>
        TCBStandardSensor = 60,
        /// <summary>
        /// 标准TC热电偶
        /// </summary>
        TCSStandardSensor = 61,
        /// <summary>
        /// 标准TC热电偶
        /// </summary>
        TCPolynomStandardSensor = 62,

        // Other names callers use for the kinds above (same stored values).
        StandardTC = StandardTCSensor,
        /// <summary>
        /// Aliases share the stored value, so turning such a value back into a name may give either
        /// spelling, while parsing an alias yields the original member's value.
        /// </summary>
        CVD = RTDCVDSensor,
        RTD = RTDSensor,
        SPRT = SPRTSensor,
        ThermistorABeta = NTCSensor,
        ThermistorSH = NTC_SH2Sensor,
        ThermistorY = NTC_SH3Sensor,
        /// <summary>
        /// YSI400 and ThermistorY both map to NTC_SH3Sensor.
        /// </summary>
        YSI400 = NTC_SH3Sensor,
        NTC10k = NTC_SH2Sensor,
        NTC30k = NTCSensor,
        NTC5k = NTC_SH1Sensor,
        StandardTCB = TCBStandardSensor,
        StandardTCE = TCPolynomStandardSensor,
        StandardTCR = TCSStandardSensor,
    }
}
