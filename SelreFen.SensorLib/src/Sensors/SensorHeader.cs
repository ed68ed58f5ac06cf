/*
 * Carries a sensor's summary (Id, Name, SN, Type, IsReadOnly, CalibrateDate and IndateDays) as
 * protobuf fields 1 to 7, with no per-kind parameters.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// 传感器头文件
    /// </summary>
    [ProtoContract]
    public class SensorHeader
    {
        private Guid _Id;
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Name and SN start as empty strings rather than null, though the setters accept null.
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        [ProtoMember(2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _sn = string.Empty;
        /// <summary>
        /// 型号和ID
        /// </summary>
        [ProtoMember(3)]
        public string SN
        {
            get { return _sn; }
            set { _sn = value; }
        }
        /// <summary>
        /// Defaults to Unkown, value 0, until a kind is assigned.
        /// </summary>
        private SensorType _SensorType = SensorType.Unkown;
        [ProtoMember(4)]
        public SensorType Type
        {
            get { return _SensorType; }
            set { _SensorType = value; }
        }

        /// <summary>
        /// False unless set; the constructor assigns nothing.
        /// </summary>
        private bool isReadOnly = false;
        /// <summary>
        /// 是否用于展示 
        /// </summary>
        [ProtoMember(5)]
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        /// <summary>
        /// Unset, this is DateTime.MinValue.
        /// </summary>
        private DateTime _CalibrateDate;
        [ProtoMember(6)]
        public DateTime CalibrateDate
        {
            get { return _CalibrateDate; }
            set { _CalibrateDate = value; }
        }

        /// <summary>
        /// A plain count kept beside CalibrateDate; no expiry is computed here, and 0 or negative
        /// values are accepted.
        /// </summary>
        private int _indateDays;
        [ProtoMember(7)]
        public int IndateDays
        {
            get { return _indateDays; }
            set { _indateDays = value; }
        }
        public SensorHeader()
        {
        }
    }
}
