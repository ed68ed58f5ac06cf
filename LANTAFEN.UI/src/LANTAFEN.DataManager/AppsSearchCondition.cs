namespace LANTAFEN.DataManager
{
    using System.IO;
    using ProtoBuf;

    /// <summary>
    /// What a remote search of an application's results asks for, sent as the protobuf of this
    /// type (the application's own condition as its subtype).
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(SensorSearchCondition))]
    public abstract class AppsSearchCondition
    {
        public static AppsSearchCondition DeserializeSearchCondition(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return Serializer.Deserialize<AppsSearchCondition>(stream);
            }
        }
    }
}
