namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Resistance thermometer. In proportion or super-thermometer mode the module measures the
    /// ratio to the standard resistor on REF2.
    /// </summary>
    public class RTDConfig : TemperatureConfig
    {
        private bool _isProportion = false;
        public bool IsProportion
        {
            get { return _isProportion; }
            set { _isProportion = value; }
        }

        private bool _isSuperThermometer = false;
        public bool IsSuperThermometer
        {
            get { return _isSuperThermometer; }
            set { _isSuperThermometer = value; }
        }

        private bool _isSquareRooting2Current = false;
        /// <summary>
        /// Measuring current raised by √2 (twice the power), for the self-heating test.
        /// </summary>
        public bool IsSquareRooting2Current
        {
            get { return _isSquareRooting2Current; }
            set { _isSquareRooting2Current = value; }
        }
    }
}
