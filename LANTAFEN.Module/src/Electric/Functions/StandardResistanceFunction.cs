using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Standard resistor: the readings are ohms; its certified value is what resistance ratios
    /// of the other channels are referred to.
    /// </summary>
    public class StandardResistanceFunction : ElectricalFunction
    {
        internal StandardResistanceFunction(StandardResistanceConfig config)
            : base(config)
        {
        }

        public StandardResistanceConfig SResConfig
        {
            get { return (StandardResistanceConfig)Config; }
        }

        internal override double RangeLow
        {
            get { return 0; }
        }

        internal override double RangeHigh
        {
            get { return SResConfig.ResValue; }
        }
    }
}
