using System;
using System.Globalization;

namespace LANTAFEN.Core.Module
{
    /// <summary>
    /// 按有效位数格式化双精度数（系数等）
    /// </summary>
    public static class DoubleNumConverter
    {
        /// <summary>
        /// 科学计数，有效位数为 digits，不保留末尾的0
        /// </summary>
        public static string Format(double value, int digits)
        {
            return Format(value, digits, DoubleDisplayStyle.ScientificNotation, false);
        }

        /// <summary>
        /// 有效位数为 digits（至少1）：科学计数如 3.9083E-03，小数格式如 0.0039083；
        /// isDecimalsTextFixed 为 true 时保留末尾的0。NaN/无穷显示 "------"
        /// </summary>
        public static string Format(double value, int digits, DoubleDisplayStyle style, bool isDecimalsTextFixed)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return "------";
            if (digits < 1)
                digits = 1;
            string decimalsFormat = new string(isDecimalsTextFixed ? '0' : '#', digits - 1);
            if (style == DoubleDisplayStyle.ScientificNotation)
                return value.ToString("0." + decimalsFormat + "E+00", CultureInfo.InvariantCulture);

            // 小数格式：小数位数 = 有效位数 - 整数部分位数
            int exponent = value == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(value)));
            int decimals = Math.Max(0, digits - 1 - exponent);
            string text = Math.Round(value, Math.Min(decimals, 15)).ToString("F" + decimals, CultureInfo.InvariantCulture);
            if (!isDecimalsTextFixed && text.IndexOf('.') >= 0)
                text = text.TrimEnd('0').TrimEnd('.');
            return text;
        }
    }
}
