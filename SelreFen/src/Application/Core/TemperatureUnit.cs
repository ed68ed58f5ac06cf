using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Temperature units; the base is Celsius (id 1001).
    /// </summary>
    public class TemperatureUnit : Unit
    {
        public static readonly TemperatureUnit C = new TemperatureUnit(1001, "°C", 1, 0);
        public static readonly TemperatureUnit F = new TemperatureUnit(1002, "°F", 1.8, 32);

        private TemperatureUnit(int id, string name, double scale, double offset)
            : base(id, name, UnitType.Temperature, scale, offset)
        {
        }

        public double ConvertFromCelsius(double celsius)
        {
            return celsius * Scale + Offset;
        }

        public double ConvertToCelsius(double value)
        {
            return (value - Offset) / Scale;
        }

        /// <summary>
        /// A null unit is taken as Celsius.
        /// </summary>
        public static double ConvertFromCelsius(double celsius, TemperatureUnit unit)
        {
            return unit == null ? celsius : unit.ConvertFromCelsius(celsius);
        }

        public static double ConvertToCelsius(double value, TemperatureUnit unit)
        {
            return unit == null ? value : unit.ConvertToCelsius(value);
        }

        /// <summary>
        /// Converts a temperature difference (no offset), e.g. a tolerance of 0.1 °C is 0.18 °F.
        /// </summary>
        public static double ConvertDiffFromCelsius(double celsiusDiff, TemperatureUnit unit)
        {
            return unit == null ? celsiusDiff : celsiusDiff * unit.Scale;
        }

        public static double ConvertDiffToCelsius(double diff, TemperatureUnit unit)
        {
            return unit == null ? diff : diff / unit.Scale;
        }
    }
}
