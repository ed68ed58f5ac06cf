namespace LANTAFEN.Apps.SensorTest
{
    using LANTAFEN.Core.Settings;
    using SelreFen.Conversion;

    /// <summary>
    /// Formatting calls the app's forms write on the value itself.
    /// </summary>
    internal static class FormatExtensions
    {
        /// <summary>
        /// TextConverter.Format on a double, with the system's decimals.
        /// </summary>
        public static string Format(this double value)
        {
            return TextConverter.Format(value, SystemSettings.NumberFormatting.Digits, false);
        }

        /// <summary>
        /// TextConverter.Format on a double.
        /// </summary>
        public static string Format(this double value, int decimals, bool isDecimalsTextFixed)
        {
            return TextConverter.Format(value, decimals, isDecimalsTextFixed);
        }

        /// <summary>
        /// string.Format with this string as the format.
        /// </summary>
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
