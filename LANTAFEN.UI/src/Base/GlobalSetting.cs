namespace LANTAFEN.UI.Base
{
    using System.Linq;
    using SelreFen.Formulae.Temperature.TCS;

    /// <summary>
    /// Settings that hold for the whole program.
    /// </summary>
    public static class GlobalSetting
    {
        /// <summary>
        /// The temperatures no input may pass, in Celsius.
        /// </summary>
        public static class PhysicsConsts
        {
            /// <summary>
            /// Absolute zero.
            /// </summary>
            public const double MinTemperature = -273.15;

            /// <summary>
            /// The highest temperature a built-in thermocouple measures.
            /// </summary>
            public static readonly double MaxTemperature = TC.InnerTCs.FindAll(x => x.IsTemperatureConvertible).ConvertAll(x => x.TMax).Max();
        }
    }
}
