/*
 * Holds the eight coefficients A0–A3 and B0–B3 of a sensor of kind NTC_SH1Sensor as protobuf
 * fields 1 to 8, next to the common data kept by TemperatureSensorInfo. The full constructor
 * forwards identity, units, range and calibration values to the base with the kind fixed to
 * NTC_SH1Sensor, then stores the coefficients; the empty constructor leaves them all 0.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    //NTC/SH1
    [ProtoContract]
    public class NTC_SH1Sensor : TemperatureSensorInfo
    {
        private double _a0;
        /// <summary>
        /// The ProtoMember numbers identify each value in serialized data, so renumbering or
        /// reusing them stops existing records from reading back correctly.
        /// </summary>
        [ProtoMember(1)]
        public double A0
        {
            get { return _a0; }
            set { _a0 = value; }
        }

        private double _a1;
        [ProtoMember(2)]
        public double A1
        {
            get { return _a1; }
            set { _a1 = value; }
        }

        /// <summary>
        /// The explicit 0 matches the default every other coefficient gets.
        /// </summary>
        private double _a2=0;
        [ProtoMember(3)]
        public double A2
        {
            get { return _a2; }
            set { _a2 = value; }
        }

        private double _a3;
        [ProtoMember(4)]
        public double A3
        {
            get { return _a3; }
            set { _a3 = value; }
        }

        private double _b0;
        [ProtoMember(5)]
        public double B0
        {
            get { return _b0; }
            set { _b0 = value; }
        }

        private double _b1;
        [ProtoMember(6)]
        public double B1
        {
            get { return _b1; }
            set { _b1 = value; }
        }

        private double _b2;
        [ProtoMember(7)]
        public double B2
        {
            get { return _b2; }
            set { _b2 = value; }
        }

        private double _b3;
        [ProtoMember(8)]
        public double B3
        {
            get { return _b3; }
            set { _b3 = value; }
        }

        public NTC_SH1Sensor() { }
        /// <summary>
        /// Coefficients are stored as given, with no range or consistency check.
        /// </summary>
        public NTC_SH1Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, double a0, double a1, double a2, double a3, double b0, double b1, double b2, double b3)
            : base(id, name, SensorType.NTC_SH1Sensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.A0 = a0;
            this.A1 = a1;
            this.A2 = a2;
            this.A3 = a3;
            this.B0 = b0;
            this.B1 = b1;
            this.B2 = b2;
            this.B3 = b3;
        }
    }
}
