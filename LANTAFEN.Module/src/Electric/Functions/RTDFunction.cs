using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Resistance thermometer (RTD, CVD, SPRT or a plain resistance range).
    /// </summary>
    public class RTDFunction : TemperatureFunction
    {
        internal RTDFunction(RTDConfig config)
            : base(config)
        {
        }

        private RTDConfig RTDConfig
        {
            get { return (RTDConfig)Config; }
        }

        public bool IsProportion
        {
            get { return RTDConfig.IsProportion; }
        }

        public bool IsSuperThermometer
        {
            get { return RTDConfig.IsSuperThermometer; }
        }

        public bool IsSquareRooting2Current
        {
            get { return RTDConfig.IsSquareRooting2Current; }
        }

        /// <summary>
        /// The module then reads the ratio Rx/Rs to the standard resistor, not ohms.
        /// </summary>
        internal bool IsRatio
        {
            get { return IsProportion || IsSuperThermometer; }
        }
    }
}
