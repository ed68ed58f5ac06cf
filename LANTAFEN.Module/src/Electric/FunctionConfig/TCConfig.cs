using LANTAFEN.Module.Electric;

namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Thermocouple with its cold-junction compensation.
    /// </summary>
    public class TCConfig : TemperatureConfig
    {
        private CJCType _cjcType = CJCType.Auto;
        public CJCType CjcType
        {
            get { return _cjcType; }
            set { _cjcType = value; }
        }

        private double _fixCJCCelsius = 0;
        /// <summary>
        /// Junction temperature used when CjcType is Fixed.
        /// </summary>
        public double FixCJCCelsius
        {
            get { return _fixCJCCelsius; }
            set { _fixCJCCelsius = value; }
        }
    }
}
