using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Thermocouple: the emf read is converted with the cold junction's temperature, which is
    /// the module's terminal temperature (Auto) or the value the user fixed.
    /// </summary>
    public class TCFunction : TemperatureFunction
    {
        private double _measuredCJCCelsius = double.NaN;

        internal TCFunction(TCConfig config)
            : base(config)
        {
        }

        private TCConfig TCConfig
        {
            get { return (TCConfig)Config; }
        }

        public double CJCCelsius
        {
            get { return TCConfig.CjcType == CJCType.Fixed ? TCConfig.FixCJCCelsius : _measuredCJCCelsius; }
        }

        /// <summary>
        /// Terminal temperature the module measured with the last reading.
        /// </summary>
        internal double MeasuredCJCCelsius
        {
            set { _measuredCJCCelsius = value; }
        }

        internal override double ToProcessValue(double millivolts)
        {
            return IsSensorConvertible ? Sensor.ConvertToTemperature(millivolts, CJCCelsius) : millivolts;
        }
    }
}
