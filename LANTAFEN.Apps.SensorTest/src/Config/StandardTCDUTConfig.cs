/*
 * Configures the standard-thermocouple DUT test. It always reports StandardTC as its test type,
 * exposes the two inherited reference channels as a list, and stores a StabilityReference setting
 * that defaults to Both.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// 标准热电偶DUT测试类型的设置类
    /// </summary>
    public class StandardTCDUTConfig:TCDUTConfig
    {
        [JsonIgnore]
        protected override List<TestChannelInfo> ChannelRefs
        {
            get
            {
                // A new list is built from the inherited ChannelRef1 and ChannelRef2 on every
                // read, so adding to the returned list leaves the configuration unchanged.
                List<TestChannelInfo> refList = new List<TestChannelInfo>();
                refList.Add(ChannelRef1);
                refList.Add(ChannelRef2);
                return refList;
            }
        }

        private StabilityReference _stabilityRef = StabilityReference.Both;
        public StabilityReference StabilityRef { get { return _stabilityRef; } set { _stabilityRef = value; } }

        [JsonIgnore]
        public override TestSensorType TestType
        {
            get { return TestSensorType.StandardTC; }
        }
    }
}
