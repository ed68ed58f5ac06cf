/*
 * Pairs a set temperature with a resistance value. The one-argument constructor fills only the
 * temperature, so ResistanceValue stays 0 until it is assigned; the parameterless constructor
 * leaves both values at 0.
 */
using LANTAFEN.Apps.SensorTest;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public class PointValue
    {
        private double _setTemperature;
        public double SetTemperature
        {
            get { return _setTemperature; }
            set { _setTemperature = value; }
        }

        private double _resistanceValue;
        public double ResistanceValue
        {
            get { return _resistanceValue; }
            set { _resistanceValue = value; }
        }
        public PointValue()
        {
        }
        public PointValue(double temp)
        {
            SetTemperature = temp;
        }
    }
}
