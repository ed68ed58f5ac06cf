/*
 * Protobuf-serializable result of one test, holding its indication error and whether it passed.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace LANTAFEN.Apps.SensorTest.Data
{
    [ProtoContract]
    public class TestError
    {
        ///<summary>
        ///示值偏差
        ///</summary>
        [ProtoMember(1)]
        public double IndicationError { get; set; }

        [ProtoMember(2)]
        public bool IsPassed { get; set; }
    }
}
