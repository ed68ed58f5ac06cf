/*
 * Configuration for a device under test whose sensor type is fixed as thermistor.
 */
namespace LANTAFEN.Apps.SensorTest.Config
{
    using DUT = LANTAFEN.Apps.SensorTest.Enum;

    public class ThermistorDUTConfig : DUTConfig
    {
        public override DUT.TestSensorType TestType
        {
            get { return DUT.TestSensorType.Thermistor; }
        }         
    }
}
