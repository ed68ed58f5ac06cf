using System;
using ProtoBuf;

namespace LANTAFEN.TempControllers.DataAccess
{
    /// <summary>
    /// A stored heat source: the binary data of one ControllerTable row. Range is in Celsius.
    /// </summary>
    [ProtoContract]
    public class DIControllerInfo
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string SN { get; set; }
        /// <summary>
        /// The URN of the service it speaks (ServiceIdentifier).
        /// </summary>
        [ProtoMember(4)]
        public string ServiceURN { get; set; }
        [ProtoMember(5)]
        public double LRV { get; set; }
        [ProtoMember(6)]
        public double URV { get; set; }
        [ProtoMember(7)]
        public ConnectionSetting ConnectionSetting { get; set; }
    }
}
