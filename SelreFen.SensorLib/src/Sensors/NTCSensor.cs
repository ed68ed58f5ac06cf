/*
 * Stores an NTC thermistor described by a nominal resistance Rn, a reference temperature Tn and a
 * material constant B, on top of the common TemperatureSensorInfo fields. The base class maps it
 * to the wire through ProtoInclude tag 201.
 */
using System;
using ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class NTCSensor : TemperatureSensorInfo
    {
        private double _Rn;
        /// <summary>
        /// Rn(kΩ),25°C热敏电阻阻值，标称阻值，用于互换
        /// </summary>
        [ProtoMember(1)]
        public double Rn
        {
            get { return _Rn; }
            set { _Rn = value; }
        }

        private double _Tn;
        /// <summary>
        /// Tn(℃),基准温度，标称温度，用于互换
        /// </summary>
        [ProtoMember(2)]
        public double Tn
        {
            get { return _Tn; }
            set { _Tn = value; }
        }

        private double _B;
        /// <summary>
        /// B（°K）,材料常数，B值（25-85）
        /// </summary>
        [ProtoMember(3)]
        public double B
        {
            get { return _B; }
            set { _B = value; }
        }

        /// <summary>
        /// A parameterless constructor is kept so a serializer can create empty instances, which
        /// leaves Rn, Tn and B at zero.
        /// </summary>
        public NTCSensor()
        {
        }

        /// <summary>
        /// Uses "this." on each assignment because the parameter names match the property names.
        /// Without it, each line would assign a parameter to itself.
        /// </summary>
        public NTCSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, double Rn, double Tn, double B)
            : base(id, name, Enums.SensorType.NTCSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.Rn = Rn;
            this.Tn = Tn;
            this.B = B;
        }

    }
}
