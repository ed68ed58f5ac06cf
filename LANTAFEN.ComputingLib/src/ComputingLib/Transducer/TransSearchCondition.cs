/*
 * Holds the filter for a transducer search: free text split into keywords, a list of output types,
 * and four optional date bounds, each used only when its enable flag is set. Instances travel as
 * protobuf bytes. SerializeSearchCondition returns those bytes along with a Base64 copy and a
 * CRC-16/CCITT-FALSE checksum of them. DeserializeSearchCondition turns bytes back into an
 * instance and returns null when parsing fails. The AboutString setter also fills Likestrings, so
 * whichever of the two is assigned last decides the keywords.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using SelreFen.CRC;

namespace LANTAFEN.ComputingLib.Transducer
{
    /// <summary>
    /// 查询条件相关
    /// </summary>
    [ProtoContract]
    public class TransSearchCondition
    {
        private bool _SearchAll;
        private string _aboutString;
        /// <summary>
        /// Keyword list matched by the search. It is normally derived from _aboutString but can
        /// also be assigned directly through Likestrings.
        /// </summary>
        private string[] likestrings;
        private List<OutputType> _Type = new List<OutputType>();
        private bool _CalibrateDateStartEnable;
        private DateTime _calibrateDateStart;
        private bool _CalibrateDateEndEnable;
        private DateTime _calibrateDateEnd;
        private bool _NextCalDateStartEnable;
        private DateTime _nextCalDateStart;
        private bool _NextCalDateEndEnable;
        private DateTime _nextCalDateEnd;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is false, instead of
        /// omitting it as a default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool SearchAll
        {
            get { return _SearchAll; }
            set { _SearchAll = value; }
        }
        /// <summary>
        /// 选择的类别
        /// </summary>
        [ProtoMember(2)]
        public List<OutputType> Types
        {
            get { return _Type; }
            set { _Type = value; }
        }
        //设置搜索字符串
        [ProtoMember(4)]
        public string AboutString 
        {
            get { return _aboutString; }
            set 
            {
                // A null value leaves the previous keywords untouched. Otherwise the text is split
                // on ASCII comma, full-width comma and space: "a,b c" gives ["a","b","c"], while
                // "a, b" gives ["a","","b"] because adjacent separators yield an empty entry.
                _aboutString = value;
                if (_aboutString != null)
                    likestrings = _aboutString.Split(',','，',' ');
            }
        }
        [ProtoMember(5)]
        public string[] Likestrings 
        { 
            get 
            {
                return likestrings;
            } 
            set 
            {
                likestrings = value;
            }
        }
        /// <summary>
        /// Each date below is paired with an enable flag; a query ignores the date whenever its
        /// flag is false.
        /// </summary>
        [ProtoMember(13)]
        public bool CalibrateDateStartEnable
        {
            get { return _CalibrateDateStartEnable; }
            set { _CalibrateDateStartEnable = value; }
        }
        [ProtoMember(14)]
        public DateTime CalibrateDateStart
        {
            get { return _calibrateDateStart; }
            set { _calibrateDateStart = value; }
        }
        [ProtoMember(15)]
        public bool CalibrateDateEndEnable
        {
            get { return _CalibrateDateEndEnable; }
            set { _CalibrateDateEndEnable = value; }
        }
        [ProtoMember(16)]
        public DateTime CalibrateDateEnd
        {
            get { return _calibrateDateEnd; }
            set { _calibrateDateEnd = value; }
        }
        [ProtoMember(17)]
        public bool NextCalDateStartEnable
        {
            get { return _NextCalDateStartEnable; }
            set { _NextCalDateStartEnable = value; }
        }
        [ProtoMember(18)]
        public DateTime NextCalDateStart
        {
            get { return _nextCalDateStart; }
            set { _nextCalDateStart = value; }
        }
        [ProtoMember(19)]
        public bool NextCalDateEndEnable
        {
            get { return _NextCalDateEndEnable; }
            set { _NextCalDateEndEnable = value; }
        }
        [ProtoMember(20)]
        public DateTime NextCalDateEnd
        {
            get { return _nextCalDateEnd; }
            set { _nextCalDateEnd = value; }
        }
        public static TransSearchCondition DeserializeSearchCondition(byte[] data)
        {
            // Stays null if deserialization throws, so callers must check for null.
            TransSearchCondition entity = null;
            Stream stream = new MemoryStream(data);
            Type type = typeof(TransSearchCondition);
            if (type != null)
            {
                try
                {
                    object obj = ProtoBuf.Serializer.Deserialize(type, stream);
                    // A result of some other type also leaves entity null.
                    entity = obj as TransSearchCondition;
                }
                catch (Exception)
                {

                }
            }
            stream.Close();
            stream.Dispose();
            return entity;
        }
        /// <summary>
        /// The three results all describe the same byte array: it is returned directly, as Base64
        /// in dataStr, and as a 16-bit checksum in crc.
        /// </summary>
        public static byte[] SerializeSearchCondition(TransSearchCondition sensorInfo, out string dataStr, out ushort crc)
        {
            MemoryStream ms = new MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, sensorInfo);
            // Serialize leaves the position at the end, so the stream is rewound before the bytes
            // are copied out.
            ms.Position = 0;
            byte[] data = new byte[ms.Length];
            ms.Read(data, 0, data.Length);
            dataStr = Convert.ToBase64String(data);
            CRCEntity iCrc = new CRCEntity(CRCCoding.CRC16_CCITT_FALSE);
            // The cast keeps the low 16 bits of the checksum sum.
            crc = (ushort)iCrc.Sum(data);
            ms.Close();
            ms.Dispose();
            return data;
        }

    }
}
