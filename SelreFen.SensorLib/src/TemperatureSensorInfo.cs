/*
 * Defines the base record shared by every temperature sensor type: an identity, a name, a type
 * tag, unit ids, a temperature range, calibration data, a serial number, a note and a read-only
 * flag. Each subclass adds its own coefficients and is tied to the protobuf wire format through a
 * ProtoInclude tag on this class, so one byte stream can carry any sensor kind. NextCalDate is not
 * stored on the wire; it is recomputed from CalibrateDate and IndateDays each time it is read.
 * Both constructors are internal, so code outside the assembly can build instances only through
 * the public subclass constructors. The static helpers mirror those in SearchCondition, except
 * that deserialization is told which concrete subclass to read.
 */
using ProtoBuf;
using System;
using System.Linq;
using System.IO;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// Each ProtoInclude number identifies a subclass on the wire, so changing a number would stop
    /// existing byte data from deserializing. The base uses fields 1–7, 10, 11, 20, 21 and 30,
    /// which keeps these 201–211 tags clear of them. The order of the attributes themselves does
    /// not matter.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(202, typeof(Sensors.NTC_SH1Sensor))]
    [ProtoInclude(201, typeof(Sensors.NTCSensor))]
    [ProtoInclude(204, typeof(Sensors.PTCSensor))]
    [ProtoInclude(205, typeof(Sensors.RTDCVDSensor))]
    [ProtoInclude(206, typeof(Sensors.SPRTSensor))]
    [ProtoInclude(203, typeof(Sensors.NTC_SH2Sensor))]
    [ProtoInclude(207, typeof(Sensors.ITS_SR5Sensor))]
    [ProtoInclude(208, typeof(Sensors.RTDSensor))]
    [ProtoInclude(209, typeof(Sensors.StandardTCSensor))]
    [ProtoInclude(210, typeof(Sensors.TCStandardSensor))]
    [ProtoInclude(211, typeof(Sensors.NTC_SH3Sensor))]
    public class TemperatureSensorInfo
    {
        private Guid _Id;
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _name = string.Empty;
        [ProtoMember(2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Starts as Unkown (spelled as the enum member is) and is IsRequired, so the type tag is
        /// always written even when it holds that default.
        /// </summary>
        private Enums.SensorType _SensorType = Enums.SensorType.Unkown;
        [ProtoMember(3, IsRequired=true)]
        public Enums.SensorType Type
        {
            get { return _SensorType; }
            set { _SensorType = value; }
        }

        private int _ElectricalUnitId;
        [ProtoMember(4)]
        public int ElectricalUnitId
        {
            get { return _ElectricalUnitId; }
            set { _ElectricalUnitId = value; }
        }

        /// <summary>
        /// Defaults to 1001 unless a constructor or deserialization sets another id.
        /// </summary>
        private int _TemperatureUnitId = 1001;
        [ProtoMember(5)]
        public int TemperatureUnitId
        {
            get { return _TemperatureUnitId; }
            set { _TemperatureUnitId = value; }
        }

        private double _TMin;
        [ProtoMember(6)]
        public double TMin
        {
            get { return _TMin; }
            set { _TMin = value; }
        }

        private double _TMax;
        [ProtoMember(7)]
        public double TMax
        {
            get { return _TMax; }
            set { _TMax = value; }
        }

        private DateTime _CalibrateDate;
        [ProtoMember(10)]
        public DateTime CalibrateDate
        {
            get { return _CalibrateDate; }
            set { _CalibrateDate = value; }
        }

        private int _indateDays;
        [ProtoMember(11)]
        public int IndateDays
        {
            get { return _indateDays; }
            set { _indateDays = value; }
        }

        private string _sn = string.Empty;
        [ProtoMember(20)]
        public string SN
        {
            get { return _sn; }
            set { _sn = value; }
        }

        private string _note = string.Empty;
        [ProtoMember(21)]
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        private bool _isReadOnly = false;
        [ProtoMember(30)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// NextCalDate has no ProtoMember attribute, so it is not serialized. The getter overwrites
        /// the backing field from CalibrateDate plus IndateDays on every read, which means a value
        /// assigned through the internal setter is lost at the next read. For example, IndateDays =
        /// 365 gives the date 365 days after CalibrateDate, and a negative count gives an earlier
        /// date. AddDays throws if the result falls outside the DateTime range.
        /// </summary>
        private DateTime _nextCalDate;
        public DateTime NextCalDate
        {
            get {
                
                _nextCalDate = _CalibrateDate.AddDays(IndateDays);
                return _nextCalDate; 
            }
            internal set {
                _nextCalDate = value;
            }
        }

        internal TemperatureSensorInfo() { }

        /// <summary>
        /// Delegates to the full constructor with isReadOnly set to false.
        /// </summary>
        internal TemperatureSensorInfo(Guid id, string name, Enums.SensorType type, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note):
            this(id, name, type, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note,false)
        { 
        }

        /// <summary>
        /// Copies every argument into its property as given, with no validation. A null name, sn or
        /// note therefore replaces the empty-string defaults.
        /// </summary>
        internal TemperatureSensorInfo(Guid id, string name, Enums.SensorType type, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, bool isReadOnly)
        {
            Id = id;
            Name = name;
            Type = type;
            ElectricalUnitId = electricalUnitId;
            TemperatureUnitId = temperatureUnitId;
            TMin = tmin;
            TMax = tmax;
            CalibrateDate = calibrateDate;
            IndateDays = indateDays;
            SN = sn;
            Note = note;
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// className must be a bare type name inside SelreFen.SensorLib.Sensors. Returns null when
        /// the name resolves to no type or the bytes do not parse, so callers must check for null.
        /// </summary>
        public static TemperatureSensorInfo DeserializeTemperatureSensorInfo(string className, byte[] data)
        {
            TemperatureSensorInfo sensor = null;
            Stream s = new MemoryStream(data);
            // The target type is chosen by name, so the bytes are read as that exact subclass. A
            // name outside the Sensors namespace, or a fully qualified name, will not resolve.
            System.Type t = System.Type.GetType("SelreFen.SensorLib.Sensors." + className);
            if (t != null)
            {
                try
                {
                    // The "as" cast gives null if the resolved type is not a
                    // TemperatureSensorInfo. Because the catch swallows every exception, a parse
                    // failure also yields null with no error detail. A null data array throws from
                    // the MemoryStream constructor, which runs before the try.
                    sensor = ProtoBuf.Serializer.Deserialize(t, s) as TemperatureSensorInfo;
                }
                catch (Exception) { }
            }

            s.Close();
            s.Dispose();
            return sensor;
        }

        /// <summary>
        /// Writes the sensor, including its subclass fields encoded through its ProtoInclude tag,
        /// and returns the bytes. It also reports them as Base64 text in dataStr and as a 16-bit
        /// checksum in crc.
        /// </summary>
        public static byte[] SerializeTemperatureSensorInfo(TemperatureSensorInfo sensorInfo, out string dataStr, out ushort crc)
        {
            MemoryStream ms = new MemoryStream();
            ProtoBuf.Serializer.Serialize<TemperatureSensorInfo>(ms, sensorInfo);

            // Serialize leaves the stream at its end, so it is rewound before copying. Without the
            // rewind, Read would copy nothing and the returned array would stay all zero.
            ms.Position = 0;
            byte[] byts = new byte[ms.Length];
            ms.Read(byts, 0, byts.Length);

            dataStr = Convert.ToBase64String(byts);

            CRC.CRCEntity entity = new CRC.CRCEntity(CRC.CRCCoding.ASCII);
            // The cast keeps only the low 16 bits of the value that Sum returns.
            crc = (ushort)entity.Sum(byts);

            ms.Close();
            ms.Dispose();
            return byts;
        }


    }







}
