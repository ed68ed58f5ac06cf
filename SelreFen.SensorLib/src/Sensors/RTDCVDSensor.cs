/*
 * Holds R0, an eMin–eMax pair and coefficients A, B and C, plus CRCValue, as protobuf fields 1 to
 * 7. Two constructors fill the same six values with the kind fixed to RTDCVDSensor; the second
 * also passes isReadOnly to the base. CRCValue is set only through its property, so both
 * constructors leave it 0.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class RTDCVDSensor : TemperatureSensorInfo
    {
        private double _r0;
        [ProtoMember(1)]
        public double R0
        {
            get { return _r0; }
            set { _r0 = value; }
        }

        /// <summary>
        /// eMin and eMax are stored independently; nothing here keeps eMin below eMax.
        /// </summary>
        private double _eMin;
        [ProtoMember(2)]
        public double eMin
        {
            get { return _eMin; }
            set { _eMin = value; }
        }

        private double _eMax;
        [ProtoMember(3)]
        public double eMax
        {
            get { return _eMax; }
            set { _eMax = value; }
        }

        private double _A;
        [ProtoMember(4)]
        public double A
        {
            get { return _A; }
            set { _A = value; }
        }

        private double _B;
        [ProtoMember(5)]
        public double B
        {
            get { return _B; }
            set { _B = value; }
        }

        private double _C;
        [ProtoMember(6)]
        public double C
        {
            get { return _C; }
            set { _C = value; }
        }

        /// <summary>
        /// Serialized as field 7 with the other values; changing R0 through C after setting it does
        /// not update it.
        /// </summary>
        private ulong crcValue;
        /// <summary>
        /// 标准的CRC校验码，校验以上参数的数据一致
        /// </summary>
        [ProtoMember(7)]
        public ulong CRCValue
        {
            get { return crcValue; }
            set { crcValue = value; }
        }

        public RTDCVDSensor()
        {
        }
        /// <summary>
        /// Uses the base overload without isReadOnly, so that flag is whatever the base sets by
        /// default.
        /// </summary>
        public RTDCVDSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, double r0, double emin, double emax, double a, double b, double c)
            : base(id, name, SensorType.RTDCVDSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.R0 = r0;
            this.eMin = emin;
            this.eMax = emax;
            this.A = a;
            this.B = b;
            this.C = c;

        }

        /// <summary>
        /// Same assignments as above, with isReadOnly forwarded to the base.
        /// </summary>
        public RTDCVDSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, double r0, double emin, double emax, double a, double b, double c,bool isReadOnly)
            : base(id, name, SensorType.RTDCVDSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note,isReadOnly)
        {
            this.R0 = r0;
            this.eMin = emin;
            this.eMax = emax;
            this.A = a;
            this.B = b;
            this.C = c;
        }
    }
}
