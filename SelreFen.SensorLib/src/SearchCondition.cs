/*
 * Holds a protobuf-serializable set of sensor search filters: a search-all flag, a list of sensor
 * types, a read-only filter, a free-text match string, and temperature and date bounds. Each
 * temperature bound and each edge of the calibration and next-calibration date windows sits beside
 * its own Enable flag, and the temperature bounds also carry a comparison operator. Assigning
 * SensorString also fills Likestrings, and both are written to the wire as separate fields. Two
 * static helpers convert an instance to and from protobuf bytes. Serializing also returns a Base64
 * copy of the bytes and a 16-bit checksum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using System.IO;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    [ProtoContract]
    public class SearchCondition
    {
        #region 搜索条件
        /// <summary>
        /// SearchAll is marked IsRequired, so protobuf-net writes it even when it is false instead
        /// of omitting it as a default.
        /// </summary>
        private bool _SearchAll;
        /// <summary>
        /// 搜索全部的传感器
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool SearchAll
        {
            get { return _SearchAll; }
            set { _SearchAll = value; }
        }

        /// <summary>
        /// Starts as an empty list, so Types is non-null on a newly constructed instance.
        /// </summary>
        private List<Enums.SensorType> _Type = new List<Enums.SensorType>();
        /// <summary>
        /// 传感器的型号
        /// </summary>
        [ProtoMember(2)]
        public List<Enums.SensorType> Types
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private bool _isReadOnly;
        /// <summary>
        /// 数据是否只读
        /// </summary>
        [ProtoMember(3)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Free-text matching terms come from this string; Likestrings holds the split form that a
        /// search actually iterates.
        /// </summary>
        private string _sensorString;
        /// <summary>
        /// （Like）传感器编号,传感器名称等都可以用 空格 ， 逗号分隔
        /// </summary>
        [ProtoMember(4)]
        public string SensorString
        {
            get { return _sensorString; }
            // Splitting keeps empty entries, so "A1, B2" gives "A1", "" and "B2", and "PT，X" gives
            // "PT" and "X". Assigning null leaves the previous Likestrings unchanged rather than
            // clearing it.
            set { _sensorString = value;
            if (_sensorString != null)
            {
                likestrings = _sensorString.Split(new char[] { ',', '，',' ' });
            }
            }
        }

        /// <summary>
        /// Likestrings is public and serialized on its own (field 5), so it can be set directly and
        /// then no longer match SensorString.
        /// </summary>
        private string[] likestrings;
        [ProtoMember(5)]
        public string[] Likestrings
        {
            get { return likestrings; }
            set { likestrings = value; }
        }

        private bool isReadOnlyEnable;
        [ProtoMember(6)]
        public bool IsReadOnlyEnable
        {
            get { return isReadOnlyEnable; }
            set { isReadOnlyEnable = value; }
        }

        /// <summary>
        /// The two temperature bounds are gated separately, so a search can use a lower bound only,
        /// an upper bound only, both or neither.
        /// </summary>
        private bool _TminEnable = false;
        [ProtoMember(7)]
        public bool TminEnable
        {
            get { return _TminEnable; }
            set { _TminEnable = value; }
        }

        private bool _TmaxEnable = false;
        [ProtoMember(8)]
        public bool TmaxEnable
        {
            get { return _TmaxEnable; }
            set { _TmaxEnable = value; }
        }

        private float _Tmin;
        [ProtoMember(9)]
        public float Tmin
        {
            get { return _Tmin; }
            set { _Tmin = value; }
        }

        private double _Tmax;
        [ProtoMember(10)]
        public double Tmax
        {
            get { return _Tmax; }
            set { _Tmax = value; }
        }

        /// <summary>
        /// The defaults make an enabled bound inclusive (Tmin ≤ value ≤ Tmax). IsRequired forces
        /// these operators onto the wire even when they hold their default values.
        /// </summary>
        private MathCompare _TminAs = MathCompare.GreaterOrEqual;
        [ProtoMember(11,IsRequired=true)]
        public MathCompare TminAs
        {
            get { return _TminAs; }
            set { _TminAs = value; }
        }

        private MathCompare _TmaxAs = MathCompare.LessOrEqual;
        [ProtoMember(12, IsRequired = true)]
        public MathCompare TmaxAs
        {
            get { return _TmaxAs; }
            set { _TmaxAs = value; }
        }
        /// <summary>
        /// The calibration window and the next-calibration window each have a start and an end, and
        /// each edge has its own Enable flag, so either side of a window can be left open.
        /// </summary>
        private bool _CalibrateDateStartEnable;
        [ProtoMember(13)]
        public bool CalibrateDateStartEnable
        {
            get { return _CalibrateDateStartEnable; }
            set { _CalibrateDateStartEnable = value; }
        }

        private DateTime _calibrateDateStart;
        [ProtoMember(14)]
        public DateTime CalibrateDateStart
        {
            get { return _calibrateDateStart; }
            set { _calibrateDateStart = value; }
        }

        private bool _CalibrateDateEndEnable;
        [ProtoMember(15)]
        public bool CalibrateDateEndEnable
        {
            get { return _CalibrateDateEndEnable; }
            set { _CalibrateDateEndEnable = value; }
        }

        private DateTime _calibrateDateEnd;
        [ProtoMember(16)]
        public DateTime CalibrateDateEnd
        {
            get { return _calibrateDateEnd; }
            set { _calibrateDateEnd = value; }
        }

        private bool _NextCalDateStartEnable;
        [ProtoMember(17)]
        public bool NextCalDateStartEnable
        {
            get { return _NextCalDateStartEnable; }
            set { _NextCalDateStartEnable = value; }
        }

        private DateTime _nextCalDateStart;
        [ProtoMember(18)]
        public DateTime NextCalDateStart
        {
            get { return _nextCalDateStart; }
            set { _nextCalDateStart = value; }
        }

        private bool _NextCalDateEndEnable;
        [ProtoMember(19)]
        public bool NextCalDateEndEnable
        {
            get { return _NextCalDateEndEnable; }
            set { _NextCalDateEndEnable = value; }
        }

        private DateTime _nextCalDateEnd;
        [ProtoMember(20)]
        public DateTime NextCalDateEnd
        {
            get { return _nextCalDateEnd; }
            set { _nextCalDateEnd = value; }
        }

        #endregion

        #region 序列化相关
        /// <summary>
        /// Returns null when the type lookup fails or the bytes do not parse, because any exception
        /// from protobuf-net is swallowed. A null data array throws from the MemoryStream
        /// constructor, which runs before the try.
        /// </summary>
        public static SearchCondition DeserializeSearchCondition(byte[] data)
        {
            SearchCondition cond = null;
            Stream s = new MemoryStream(data);
            // Type.GetType with a namespace-qualified name and no assembly part searches only the
            // calling assembly and the core library.
            Type t = Type.GetType("SelreFen.SensorLib.SearchCondition");
            if (t != null)
            {
                try
                {
                    cond = ProtoBuf.Serializer.Deserialize(t, s) as SearchCondition;
                }
                catch (Exception) { }
            }
            s.Close();
            s.Dispose();
            return cond;
        }

        /// <summary>
        /// Serializes the instance to protobuf bytes and returns them. It also reports the same
        /// bytes as Base64 text in dataStr and a 16-bit checksum of them in crc.
        /// </summary>
        public static byte[] SerializeSearchCondition(SearchCondition sensorInfo, out string dataStr, out ushort crc)
        {
            MemoryStream ms = new MemoryStream();
            ProtoBuf.Serializer.Serialize<SearchCondition>(ms, sensorInfo);

            // Serialize leaves the stream at its end, so it must be rewound here. Without the
            // rewind, Read would copy no bytes and return an all-zero array.
            ms.Position = 0;
            byte[] byts = new byte[ms.Length];
            ms.Read(byts, 0, byts.Length);

            dataStr = Convert.ToBase64String(byts);

            CRC.CRCEntity entity = new CRC.CRCEntity(CRC.CRCCoding.ASCII);
            // The cast keeps only the low 16 bits of whatever Sum returns.
            crc = (ushort)entity.Sum(byts);

            ms.Close();
            ms.Dispose();
            return byts;
        }
        #endregion

    }
}
