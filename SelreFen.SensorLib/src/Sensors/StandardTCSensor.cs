/*
 * Describes a thermocouple as a BaseTCName plus a parameter form ParamType and three values ParamA
 * to ParamC, serialized as protobuf fields 1 to 5 with the kind fixed to StandardTCSensor. Both
 * constructors only store the values; the second also forwards isReadOnly to the base. No
 * coefficients are derived here.
 */
using System;
using ProtoBuf;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class StandardTCSensor : TemperatureSensorInfo
    {
        /// <summary>
        /// Null until set; the constructors store whatever name is passed without looking it up.
        /// </summary>
        private string _baseTCName = null;
        [ProtoMember(1)]
        public string BaseTCName
        {
            get { return _baseTCName; }
            set { _baseTCName = value; }
        }

        private StandardTCType paramType = StandardTCType.A_B_C;
        /// <summary>
        /// IsRequired makes protobuf-net write ParamType even when it equals its default, so the
        /// stored record always states the form explicitly.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public StandardTCType ParamType
        {
            get { return paramType; }
            set { paramType = value; }
        }

        /// <summary>
        /// The three values default to 0 and are kept as given; how they are read depends on
        /// ParamType.
        /// </summary>
        private double _paramA = 0;
        [ProtoMember(3)]
        public double ParamA
        {
            get { return _paramA; }
            set { _paramA = value; }
        }

        private double _paramB = 0;
        [ProtoMember(4)]
        public double ParamB
        {
            get { return _paramB; }
            set { _paramB = value; }
        }

        private double _paramC = 0;
        [ProtoMember(5)]
        public double ParamC
        {
            get { return _paramC; }
            set { _paramC = value; }
        }

        public StandardTCSensor()
        {
        }
        /// <summary>
        /// Uses the base overload without isReadOnly.
        /// </summary>
        public StandardTCSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName, StandardTCType paramType, double paramA, double paramB, double paramC)
            : base(id, name, SensorType.StandardTCSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.BaseTCName = baseTCName;
            this.ParamType = paramType;
            this.ParamA = paramA;
            this.ParamB = paramB;
            this.ParamC = paramC;
        }

        /// <summary>
        /// Identical assignments to the constructor above; only isReadOnly differs.
        /// </summary>
        public StandardTCSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName, StandardTCType paramType, double paramA, double paramB, double paramC, bool isReadOnly)
            : base(id, name, SensorType.StandardTCSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note, isReadOnly)
        {
            this.BaseTCName = baseTCName;
            this.ParamType = paramType;
            this.ParamA = paramA;
            this.ParamB = paramB;
            this.ParamC = paramC;
        }        
    }
}
