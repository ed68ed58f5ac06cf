/*
 * Marks a DUT configuration as a transmitter test by always returning Transmitter as its test
 * type.
 */
using LANTAFEN.Apps.SensorTest.Enum;
using Newtonsoft.Json;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class TransmitterDUTConfig : DUTConfig
    {
        public override TestSensorType TestType
        {
            get { return TestSensorType.Transmitter; }
        }
    }
}
