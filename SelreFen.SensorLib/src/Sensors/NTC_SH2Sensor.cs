/*
 * Stores a sensor of the NTC_SH2Sensor type as three constants a, b and c, on top of the common
 * TemperatureSensorInfo fields. It is serialized as subclass fields 1–3 under base ProtoInclude
 * tag 203.
 */
using System;
using ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class NTC_SH2Sensor : TemperatureSensorInfo
    {
        private double _a;
        /// <summary>
        /// 常数 a
        /// </summary>
        [ProtoMember(1)]
        public double a
        {
            get { return _a; }
            set { _a = value; }
        }

        private double _b;
        /// <summary>
        /// 常数 b
        /// </summary>
        [ProtoMember(2)]
        public double b
        {
            get { return _b; }
            set { _b = value; }
        }

        private double _c;
        /// <summary>
        /// 常数 c
        /// </summary>
        [ProtoMember(3)]
        public double c
        {
            get { return _c; }
            set { _c = value; }
        }

        public NTC_SH2Sensor()
        {
        }

        /// <summary>
        /// Passes SensorType.NTC_SH2Sensor to the base. The "this." prefixes separate the a, b and
        /// c properties from the parameters of the same names.
        /// </summary>
        public NTC_SH2Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, double a, double b, double c)
            : base(id, name, Enums.SensorType.NTC_SH2Sensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

    }
}
