/*
 * Stores an SPRT (standard platinum resistance thermometer) sensor: the water triple-point
 * resistance Rtp, a W660_323 value, the constants a, b, c, d, a4 and b4, a stored CRC value and
 * two type bytes. These are subclass fields 1–11, linked to the base through ProtoInclude tag 206.
 * Each coefficient starts at zero, so a constructor or deserialization must supply all of them.
 * The second constructor runs the first one in full and then sets the inherited IsReadOnly flag.
 */
using System;
using ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class SPRTSensor : TemperatureSensorInfo
    {
        /// <summary>
        /// Rtp is the resistance at the water triple point. Unlike most of the coefficients below,
        /// it has no explicit initializer, but as a double it still starts at 0.
        /// </summary>
        private double _Rtp;
        /// <summary>
        /// Rtp,三相点水阻值，用于互换
        /// </summary>
        [ProtoMember(1)]
        public double Rtp
        {
            get { return _Rtp; }
            set { _Rtp = value; }
        }

        private double _W660_323 = 0;
        /// <summary>
        /// W(TPW)=660.323水下点低温段阻值（绝对），用于互换
        /// </summary>
        [ProtoMember(2)]
        public double W660_323
        {
            get { return _W660_323; }
            set { _W660_323 = value; }
        }

        private double _a = 0;
        /// <summary>
        /// 常数a
        /// </summary>
        [ProtoMember(3)]
        public double a
        {
            get { return _a; }
            set { _a = value; }
        }

        private double _b = 0;
        /// <summary>
        /// 常数 b
        /// </summary>
        [ProtoMember(4)]
        public double b
        {
            get { return _b; }
            set { _b = value; }
        }

        private double _c = 0;
        /// <summary>
        /// 常数 c
        /// </summary>
        [ProtoMember(5)]
        public double c
        {
            get { return _c; }
            set { _c = value; }
        }

        private double _d = 0;
        /// <summary>
        /// 常数 d
        /// </summary>
        [ProtoMember(6)]
        public double d
        {
            get { return _d; }
            set { _d = value; }
        }

        private double _a4 = 0;
        /// <summary>
        /// 常数 a4
        /// </summary>
        [ProtoMember(7)]
        public double a4
        {
            get { return _a4; }
            set { _a4 = value; }
        }

        private double _b4 = 0;
        /// <summary>
        /// 常数 b4
        /// </summary>
        [ProtoMember(8)]
        public double b4
        {
            get { return _b4; }
            set { _b4 = value; }
        }

        /// <summary>
        /// CRCValue is only stored and serialized; nothing in this class computes or checks it
        /// against the other fields.
        /// </summary>
        private ulong crcValue = 0;
        [ProtoMember(9)]
        public ulong CRCValue
        {
            get { return this.crcValue; }
            set { this.crcValue = value; }
        }

        /// <summary>
        /// LRType and HRType are raw bytes with no validation here, so any value from 0 to 255 is
        /// accepted.
        /// </summary>
        private byte _LRType = 0;
        [ProtoMember(10)]
        public byte LRType
        {
            get { return _LRType; }
            set { _LRType = value; }
        }

        private byte _HRType = 0;
        [ProtoMember(11)]
        public byte HRType
        {
            get { return _HRType; }
            set { _HRType = value; }
        }

        public SPRTSensor()
        {
        }

        /// <summary>
        /// Sets Type to SensorType.SPRTSensor through the base constructor and leaves IsReadOnly at
        /// the base default, false.
        /// </summary>
        public SPRTSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, double rtp, double w660_323, double a, double b, double c, double d, double a4, double b4, byte lrType, byte hrType)
            : base(id, name, Enums.SensorType.SPRTSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            Rtp = rtp;
            W660_323 = w660_323;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.a4 = a4;
            this.b4 = b4;
            LRType = lrType;
            HRType = hrType;
        }

        /// <summary>
        /// The isReadonly flag sits before lrType and hrType in this overload's parameter list. It
        /// chains to the constructor above, so IsReadOnly is first set to false by the base and
        /// then replaced by the argument.
        /// </summary>
        public SPRTSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, double rtp, double w660_323, double a, double b, double c, double d, double a4, double b4,bool isReadonly,  byte lrType, byte hrType)
            :this(id, name, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note, rtp, w660_323, a, b, c, d, a4, b4, lrType, hrType)
        {
            IsReadOnly = isReadonly;
        }

    }
}
