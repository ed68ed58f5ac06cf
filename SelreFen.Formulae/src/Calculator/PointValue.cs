/*
 * Holds one pairing of a set temperature in degrees Celsius with an electrical reading, as a
 * mutable pair built empty or with both values at once.
 */
namespace SelreFen.Formulae.Calculator
{
	public class PointValue
	{
		private double _setTemperatureCelsius;
		public double SetTemperatureCelsius
		{
			get { return _setTemperatureCelsius; }
			set { _setTemperatureCelsius = value; }
		}
		private double _electricValue;
		public double ElectricValue
		{
			get { return _electricValue; }
			set { _electricValue = value; }
		}

		public PointValue() { }
		public PointValue(double temperature, double elecValue)
		{
			SetTemperatureCelsius = temperature;
			ElectricValue = elecValue;
		}
	}
}
