/*
 * Holds the filters for a standard-resistance search and converts them to and from protobuf bytes.
 * Callers set the flags and values. The SearchString setter also fills Likestrings by splitting
 * the text, so both travel together when serialized. SerializeSearchCondition returns the raw
 * bytes along with a Base64 copy and a checksum of those same bytes. DeserializeSearchCondition
 * rebuilds an object from such bytes and gives null when parsing fails.
 */
using System;
using System.IO;
using ProtoBuf;
using SelreFen.CRC;

namespace LANTAFEN.StandardResistanceLib
{
    /// <summary>
    /// The ProtoMember tags (1 and 3 to 12) are the wire identifiers, so changing one stops bytes
    /// written with the old tag from being read into that property.
    /// </summary>
    [ProtoContract]
    public class SResSearchCondition
    {
        /// <summary>
        /// Marked IsRequired, so protobuf-net writes it even when false. When true,
        /// TableStandardResistance.GetStandardResInfos(condition) ignores every other filter here.
        /// </summary>
        private bool _SearchAll;
        /// <summary>
        /// 查询所有标准电阻
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool SearchAll
        {
            get { return _SearchAll; }
            set { _SearchAll = value; }
        }

        private string _searchString;
        /// <summary>
        /// 模糊查询字段
        /// </summary>
        [ProtoMember(3)]
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                // Assigning null stores null but leaves Likestrings as it was. Split runs on ASCII
                // comma, full-width comma and space and keeps empty parts, so "R1, R2" gives "R1",
                // "" and "R2".
                _searchString = value;
                if (_searchString != null)
                    likestrings = _searchString.Split(',', '，', ' ');
            }
        }

        private string[] likestrings;
        /// <summary>
        /// Serialized under its own tag, so a value set after SearchString replaces the split
        /// result.
        /// </summary>
        [ProtoMember(4)]
        public string[] Likestrings
        {
            get { return likestrings; }
            set { likestrings = value; }
        }

        private bool _CalibrateDateStartEnable;
        /// <summary>
        /// 校准日期是否可以根据日期检索
        /// 开始日期查询标志
        /// </summary>
        [ProtoMember(5)]
        public bool CalibrateDateStartEnable
        {
            get { return _CalibrateDateStartEnable; }
            set { _CalibrateDateStartEnable = value; }
        }

        DateTime _calibrateDateStart;
        /// <summary>
        /// 校准日期检索（开始日期）
        /// </summary>
        [ProtoMember(6)]
        public DateTime CalibrateDateStart
        {
            get { return _calibrateDateStart; }
            set { _calibrateDateStart = value; }
        }

        private bool _CalibrateDateEndEnable;
        /// <summary>
        /// 校准日期是否可以根据日期检索
        /// 结束日期查询标志
        /// </summary>
        [ProtoMember(7)]
        public bool CalibrateDateEndEnable
        {
            get { return _CalibrateDateEndEnable; }
            set { _CalibrateDateEndEnable = value; }
        }

        DateTime _calibrateDateEnd;
        /// <summary>
        /// 校准日期检索（结束日期）
        /// </summary>
        [ProtoMember(8)]
        public DateTime CalibrateDateEnd
        {
            get { return _calibrateDateEnd; }
            set { _calibrateDateEnd = value; }
        }

        private bool _NextCalDateStartEnable;
        /// <summary>
        /// 下次校准日期是否可以根据日期检索
        /// 开始日期查询标志
        /// </summary>
        [ProtoMember(9)]
        public bool NextCalDateStartEnable
        {
            get { return _NextCalDateStartEnable; }
            set { _NextCalDateStartEnable = value; }
        }

        DateTime _nextCalDateStart;
        /// <summary>
        /// 下次校准日期检索（开始日期）
        /// </summary>
        [ProtoMember(10)]
        public DateTime NextCalDateStart
        {
            get { return _nextCalDateStart; }
            set { _nextCalDateStart = value; }
        }

        private bool _NextCalDateEndEnable;
        /// <summary>
        /// 下次校准日期是否可以根据日期检索
        /// 结束日期查询标志
        /// </summary>
        [ProtoMember(11)]
        public bool NextCalDateEndEnable
        {
            get { return _NextCalDateEndEnable; }
            set { _NextCalDateEndEnable = value; }
        }

        DateTime _nextCalDateEnd;
        /// <summary>
        /// 下次校准日期检索（结束日期）
        /// </summary>
        [ProtoMember(12)]
        public DateTime NextCalDateEnd
        {
            get { return _nextCalDateEnd; }
            set { _nextCalDateEnd = value; }
        }

        public static SResSearchCondition DeserializeSearchCondition(byte[] data)
        {
            // If deserialization throws, the exception is swallowed and null is returned, so
            // callers must check for null rather than catch.
            SResSearchCondition condition = null;
            // The stream is built outside the try block, so a null data array throws straight to
            // the caller.
            Stream ms = new MemoryStream(data);
            Type entityType = typeof(SResSearchCondition);
            if (entityType != null)
            {
                try
                {
                    condition = Serializer.Deserialize(entityType, ms) as SResSearchCondition;
                }
                catch (Exception) { }
            }
            ms.Close();
            ms.Dispose();
            return condition;
        }

        public static byte[] SerializeSearchCondition(SResSearchCondition sresCondition, out string dataStr, out ushort crc)
        {
            MemoryStream msByte = new MemoryStream();
            Serializer.Serialize(msByte, sresCondition);
            // Serialize leaves the position at the end of the stream; without rewinding, Read
            // would copy no bytes into the buffer.
            msByte.Position = 0;
            byte[] buffer = new byte[msByte.Length];
            msByte.Read(buffer, 0, buffer.Length);
            dataStr = Convert.ToBase64String(buffer);

            // The checksum covers the raw protobuf bytes, not the Base64 text, and the result is
            // cast to ushort.
            CRCEntity crcHelp = new CRCEntity(SelreFen.CRC.CRCCoding.GB2312);
            crc = (ushort)crcHelp.Sum(buffer);
            msByte.Close();
            msByte.Dispose();
            return buffer;
        }
    }
}
