/*
 * Abstract base for thermocouple standard sensors that adds a base thermocouple name and a
 * double-to-double parameter table to the shared temperature sensor data. The ProtoInclude tags
 * 250 to 252 let protobuf-net write and read the three subclasses through this base type, so those
 * numbers must stay unique and unchanged.
 */
using System;
using System.Collections.Generic;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.TCS;
using ProtoBuf;
using SelreFen.Formulae.Temperature;


namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// 基础热电偶类
    /// </summary>
    [ProtoContract,
    ProtoInclude(252, typeof(TCPolynomStandardSensor)),
    ProtoInclude(251, typeof(TCSStandardSensor)),
    ProtoInclude(250, typeof(TCBStandardSensor))]
    public abstract class TCStandardSensor:TemperatureSensorInfo
    {
        private string _baseTCName;
        /// <summary>
        /// Starts as an empty dictionary, so SensorParameter is non-null on a new instance unless a
        /// caller assigns null.
        /// </summary>
        private Dictionary<double, double> _sensorParameter = new Dictionary<double, double>();

        [ProtoMember(1)]
        public string BaseTCName
        {
            get { return _baseTCName; }
            set { _baseTCName = value; }
        }
        [ProtoMember(2)]
        public Dictionary<double, double> SensorParameter
        {
            get { return _sensorParameter; }
            set { _sensorParameter = value; }
        } 
        protected TCStandardSensor()
            : base()
        { 
        }
        /// <summary>
        /// Only subclasses call this, passing their own SensorType. It sets no thermocouple fields,
        /// leaving BaseTCName null and SensorParameter empty.
        /// </summary>
        protected TCStandardSensor(Guid id, string name, SensorType type, 
            int electricalUnitId, int temperatureUnitId, 
            double tmin, double tmax, 
            DateTime calibrateDate, int indateDays, 
            string sn, string note)
            : base(id, name, type, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {            
        }
    }
}
