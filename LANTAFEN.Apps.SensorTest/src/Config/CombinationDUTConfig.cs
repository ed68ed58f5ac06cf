/*
 * Declares a DUT configuration whose test type is always Combination and adds nothing else to
 * DUTConfig.
 */
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.IO;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class CombinationDUTConfig : DUTConfig
    {
        public override TestSensorType TestType
        {
            get { return TestSensorType.Combination; }
        }

        public CombinationDUTConfig() { }
    }
}
