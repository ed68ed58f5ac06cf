/*
 * Holds a resistance temperature detector sensor record for protobuf-net serialization. It adds
 * R0, the eMin and eMax range, and the source RTD definition's name to the shared temperature
 * sensor data. The parameterized constructors copy units, temperature limits, eMin, eMax and the
 * name from the given RTD, taking R0 separately.
 */
using System;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.RTDS;
using ProtoBuf;
using SelreFen.Formulae.Temperature;


namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// 二线制RTD,三线制RTD
    /// </summary>
    [ProtoContract]
    public class RTDSensor :  TemperatureSensorInfo
    {
        private double _r0;
        private double _eMin;
        private double _eMax;
        private string _baseSensorName;
        
        /// <summary>
        /// ProtoMember tags 1 to 4 identify these values in serialized data, so changing a number
        /// stops existing data from mapping to the same property.
        /// </summary>
        [ProtoMember(1)]
        public double R0
        {
            get { return _r0; }
            set { _r0 = value; }
        }
        [ProtoMember(2)]
        public double eMin
        {
            get { return _eMin; }
            set { _eMin = value; }
        }
        [ProtoMember(3)]
        public double eMax
        {
            get { return _eMax; }
            set { _eMax = value; }
        }
        [ProtoMember(4)]
        public string BaseSensorName
        {
            get { return _baseSensorName; }
            set { _baseSensorName = value; }
        }

        /// <summary>
        /// The parameterless constructor lets protobuf-net create an empty instance before filling
        /// its members.
        /// </summary>
        public RTDSensor()
            : base()
        {
        }


        /// <summary>
        /// SensorType is fixed to RTDSensor. rtd must not be null, because its members are read in
        /// the base constructor call.
        /// </summary>
        public RTDSensor(Guid id, string name, DateTime calibrateDate, int indateDays, string sn, string note, double r0, RTD rtd)
            : base(id, name, SensorType.RTDSensor, rtd.ElectricalUnitId, rtd.TemperatureUnitId, rtd.TMin, rtd.TMax, calibrateDate, indateDays, sn, note)
        {    
            this.R0 = r0;
            this.eMin = rtd.EMin;
            this.eMax = rtd.EMax;
            this.BaseSensorName = rtd.OfficalName;
        }

        /// <summary>
        /// Same as the previous constructor, but also passes isReadOnly on to the base type.
        /// </summary>
        public RTDSensor(Guid id, string name, DateTime calibrateDate, int indateDays, string sn, string note, double r0, RTD rtd, bool isReadOnly)
            : base(id, name, SensorType.RTDSensor, rtd.ElectricalUnitId, rtd.TemperatureUnitId, rtd.TMin, rtd.TMax, calibrateDate, indateDays, sn, note, isReadOnly)
        {
            this.R0 = r0;
            this.eMin = rtd.EMin;
            this.eMax = rtd.EMax;
            this.BaseSensorName = rtd.OfficalName;
        }
    }


}
