/*
 * Enumerations shared across the sensor test application: reading modes, SPRT methods and
 * coefficient sets, sensor kinds, fixed-point types and stability references. EnumDescription
 * attributes supply the display key for each member, and TestSensorType is marked for protobuf
 * serialization.
 */
using ProtoBuf;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Enum
{
    /// <summary>
    /// Whether readings are shown as temperature or as the electrical value.
    /// </summary>
    public enum IndicationType
    {
        /// <summary>
        /// 温度
        /// </summary>
        [EnumDescription("LANTAFEN_Apps_SensorTest_IndicationTemperature")]
        Temperature,

        /// <summary>
        /// 电子
        /// </summary>
        [EnumDescription("LANTAFEN_Apps_SensorTest_IndicationElectrical")]
        Electrical,
    }

    public enum SPRTTestMethod
    {
        /// <summary>
        /// 定点
        /// </summary>
        [EnumDescription("LANTAFEN_Apps_SPRT_FixedPoint")]
        FixedPointMethod,

        /// <summary>
        /// 比较
        /// </summary>
        [EnumDescription("LANTAFEN_Apps_SPRT_Comparison")]
        ComparisonMethod,
    }
    /// <summary>
    /// Values are explicit and not ordered by term count: a11 is 5 down to a6b6c6d at 0, the a4b4
    /// and a5b5 sets sit at 100 and 101, and None is 255, so stored numbers stay stable if members
    /// are reordered.
    /// </summary>
    public enum SPRTCoefficientType : int
    {
        /// <summary>
        /// 11项系数
        /// </summary>
        a11 = 5,

        /// <summary>
        /// 10项系数
        /// </summary>
        a10 = 4,

        /// <summary>
        /// 9项系数
        /// </summary>
        a9b9 = 3,

        /// <summary>
        /// 8项系数
        /// </summary>
        a8b8 = 2,

        a7b7c7 = 1,

        a6b6c6d = 0,
        a4b4 = 100,
        a5b5 = 101,
        None = 255,
    }

    /// <summary>指示方式</summary>
    public enum IndexingMethod
    {
        /// <summary>SPRT指示方式</summary>
        [EnumDescription("LANTAFEN_Sensor_SPRT")]
        SPRT,
        /// <summary>CVD指示方式</summary>
        [EnumDescription("LANTAFEN_Sensor_CVD")]
        CVD,

        /// <summary>
        /// None and NoIndex carry no EnumDescription, unlike SPRT and CVD.
        /// </summary>
        None,

        NoIndex,
    }

    /// <summary>
    /// 已选择的传感器类型
    /// </summary>
    public enum SelectedSensorType : int
    {
        /// <summary>
        /// 铂电阻式温度计
        /// </summary>
        [EnumDescription("LANTAFEN_Sensor_PRT")]
        PRT = 0,

        /// <summary>
        /// Values are grouped with gaps: resistance kinds 0 to 5, thermocouple kinds 10 to 13,
        /// thermistor 20, transmitters 30 and 31.
        /// </summary>
        [EnumDescription("RTD")]
        RTD = 1,

        [EnumDescription("LANTAFEN_Sensor_CVD")]
        CVD = 2,

        [EnumDescription("LANTAFEN_Sensor_CustomRTD")]
        CustomRTD = 3,

        /// <summary>
        /// 铂铑电阻
        /// </summary>
        [EnumDescription("SPRT")]
        SPRT = 4,

        /// <summary>
        /// 标准电阻
        /// </summary>
        [EnumDescription("Standard_Resistance")]
        StandardResistance = 5,

        /// <summary>
        /// 热电偶
        /// </summary>
        [EnumDescription("TC")]
        TC = 10,

        [EnumDescription("LANTAFEN_Sensor_StandardTC")]
        StandardTC = 11,

        /// <summary>
        /// STC_S and STC_B share the "TC" description with TC, so they display alike.
        /// </summary>
        [EnumDescription("TC")]
        STC_S = 12,

        [EnumDescription("TC")]
        STC_B = 13,

        /// <summary>
        /// 热敏电阻
        /// </summary>
        [EnumDescription("Thermistor")]
        Thermistor = 20,

        /// <summary>
        /// 变送器
        /// </summary>
        [EnumDescription("Current_Transmitter")]
        CurrentTransmitter = 30,
        [EnumDescription("Voltage_Transmitter")]
        VoltageTransmitter = 31,
    }

    /// <summary>进度</summary>
    public enum ReadingProgress
    {
        /// <summary>稳定中</summary>
        [EnumDescription("LANTAFEN_Apps_SensorTest_Stabilizing")]
        Stabilizing,

        /// <summary>等待采集</summary>
        [EnumDescription("LANTAFEN_Apps_SensorTest_Waiting")]
        Waiting,

        /// <summary>读数中</summary>
        [EnumDescription("LANTAFEN_Apps_SensorTest_Reading")]
        Reading,
    }

    /// <summary>
    /// Members run from lowest to highest temperature, Ar through Ag, matching the ascending values
    /// of the same names in FixedPoints; Cu has no member here.
    /// </summary>
    public enum TestPointType
    {
        /// <summary>
        /// 氩三相点
        /// </summary>
        [EnumDescription("Ar")]
        Ar_TP,

        /// <summary>
        /// 汞三相点
        /// </summary>
        [EnumDescription("Hg")]
        Hg_TP,

        [EnumDescription("TPW")]
        TPW,

        /// <summary>
        /// 镓三相点
        /// </summary>
        [EnumDescription("Ga")]
        Ga_TP,

        /// <summary>
        /// 铟凝固点
        /// </summary>
        [EnumDescription("In")]
        In_FP,

        /// <summary>
        /// 锡凝固点
        /// </summary>
        [EnumDescription("Sn")]
        Sn_FP,

        /// <summary>
        /// 锌凝固点
        /// </summary>
        [EnumDescription("Zn")]
        Zn_FP,

        /// <summary>
        /// 铝凝固点
        /// </summary>
        [EnumDescription("Al")]
        Al_FP,

        /// <summary>
        /// 银凝固点
        /// </summary>
        [EnumDescription("Ag")]
        Ag_FP,

        [EnumDescription("")]
        Unknow,
    }

    /// <summary>
    /// Members have implicit values, and protobuf stores enums by number, so inserting or
    /// reordering members changes what earlier stored data decodes to.
    /// </summary>
    [ProtoContract]
    public enum TestSensorType
    {
        [EnumDescription("LANTAFEN_Sensor_SPRT")]
        SPRT,

        [EnumDescription("RTD")]
        RTD,

        [EnumDescription("LANTAFEN_Sensor_TC")]
        TC,

        [EnumDescription("LANTAFEN_Sensor_StandardTC")]
        StandardTC,

        [EnumDescription("LANTAFEN_Sensor_Thermistor")]
        Thermistor,

        [EnumDescription("Documenting_Instrument_Transmitter")]
        Transmitter,

        [EnumDescription("LANTAFEN_Apps_SensorTest_Combination")]
        Combination,
    }

    /// <summary>
    /// StandardTCDUTConfig defaults its StabilityRef to Both.
    /// </summary>
    public enum StabilityReference
    {
        SingleA,
        SingleB,
        Both,
    }
}
