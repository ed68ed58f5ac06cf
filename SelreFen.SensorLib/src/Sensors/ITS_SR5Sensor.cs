/*
 * Stores a temperature sensor of the ITS_SR5Sensor type: a water triple-point resistance plus
 * constants a5 and b5, on top of the common fields in TemperatureSensorInfo. Its protobuf fields
 * 1–3 are numbered within the subclass, and the base class links the subclass to the wire format
 * through ProtoInclude tag 207.
 */
using System;
using ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// ITS-90 Resistance table
    /// 国际温标_SR5(C) = 标准_SR5
    /// </summary>
    [ProtoContract]
    public class ITS_SR5Sensor : TemperatureSensorInfo
    {
        
        private double _Rtp;
        /// <summary>
        /// Rtp,水三相点阻值
        /// </summary>
        [ProtoMember(1)]
        public double Rtp
        {
            get { return _Rtp; }
            set { _Rtp = value; }
        }

        /// <summary>
        /// a5 and b5 start at zero until a constructor or deserialization sets them.
        /// </summary>
        private double _a5 = 0;
        /// <summary>
        /// 常数 a5
        /// </summary>
        [ProtoMember(2)]
        public double a5
        {
            get { return _a5; }
            set { _a5 = value; }
        }

        private double _b5 = 0;
        /// <summary>
        /// 常数 b5
        /// </summary>
        [ProtoMember(3)]
        public double b5
        {
            get { return _b5; }
            set { _b5 = value; }
        }


        public ITS_SR5Sensor()
        {
        }

        /// <summary>
        /// Passes SensorType.ITS_SR5Sensor up to the base, so Type always matches this class when
        /// this constructor is used.
        /// </summary>
        public ITS_SR5Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, double rtp, double a, double b)
            : base(id, name, Enums.SensorType.ITS_SR5Sensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            Rtp = rtp;
            a5 = a;
            b5 = b;
        }

    }
}
