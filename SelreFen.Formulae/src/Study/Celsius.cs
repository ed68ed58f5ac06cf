namespace Study.Formulae
{
    /// <summary>
    /// Constants of the Celsius scale.
    /// </summary>
    public static class Celsius
    {
        /// <summary>
        /// Absolute zero in degrees Celsius.
        /// </summary>
        public const double AbsoluteZeroTemperature = -273.15;
    }
}
