/*
 * Stores the parameters Rtn, Tn and Bp as protobuf fields 1 to 3 on top of the common
 * TemperatureSensorInfo data.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class PTCSensor : TemperatureSensorInfo
    {
        private double _Rtn;
        /// <summary>
        /// Field numbers 1 to 3 are the serialized identity of these three values.
        /// </summary>
        [ProtoMember(1)]
        public double Rtn
        {
            get { return _Rtn; }
            set { _Rtn = value; }
        }

        private double _Tn;
        [ProtoMember(2)]
        public double Tn
        {
            get { return _Tn; }
            set { _Tn = value; }
        }

        private double _Bp;
        [ProtoMember(3)]
        public double Bp
        {
            get { return _Bp; }
            set { _Bp = value; }
        }

        /// <summary>
        /// Leaves Rtn, Tn and Bp at 0 until they are set.
        /// </summary>
        public PTCSensor()
        {
            
        }

        /// <summary>
        /// Fixes the kind to PTCSensor and stores the three parameters as given, unchecked.
        /// </summary>
        public PTCSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, 
            DateTime calibrateDate, int indateDays, string sn, string note, double rtn, double tn, double bp)
            : base(id, name, SensorType.PTCSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.Rtn = rtn;
            this.Tn = tn;
            this.Bp = bp;
        }
    }
}
