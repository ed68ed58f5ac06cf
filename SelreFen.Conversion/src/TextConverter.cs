/*
 * Converts between numbers and text with regex checks for numeric strings, rounded and fixed-width
 * formatting, exception-guarded parsing, hex conversion of byte arrays and line breaking to a
 * pixel width. The double Format overloads and FormatEx nudge values away from zero by
 * 10^(-2-decimals) before rounding. The width-limited Format delegates to FormatEx, which sizes
 * the integer part with Integerbits, and FormatRange builds on TrimFormat. All methods are static
 * and keep no state.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SelreFen.Conversion
{
    /// <summary>
    /// 數值與文字轉換類別。
    /// </summary>
    public class TextConverter
    {
        public static bool IsNumber(string value)
        {
            value = value.Trim();
            if (!string.IsNullOrEmpty(value))
            {
                // Accepted text holds only digits, '.' and '-', with '-' only as the first
                // character and '.' at most once. So "-1.5", "-.5" and "5." pass, while "1-2",
                // "1.2.3" and a lone "." or "-" fail.
                return !Regex.IsMatch(value, "[^0-9.-]|(^([-]|[.])[.]*$)", RegexOptions.Compiled) &&
                       !Regex.IsMatch(value, "[0-9]*[.][0-9]*[.][0-9]*", RegexOptions.Compiled) &&
                       !Regex.IsMatch(value, "[0-9]*[-][0-9]*[-][0-9]*", RegexOptions.Compiled) &&
                       Regex.IsMatch(value, @"(^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]*$)|(^([-]|[0-9])[0-9]*$)", RegexOptions.Compiled);
            }
            return false;
        }

        public static bool IsScienticNumber(string value)
        {
            value = value.Trim();
            if (!string.IsNullOrEmpty(value))
            {
                // Sign, integer digits, point and fraction are all optional, and the exponent
                // needs an uppercase 'E' followed by optionally signed digits. "-1.5E+3" and "2E"
                // match, while "1.5e3" fails because the pattern is case-sensitive.
                return Regex.IsMatch(value, @"^[-+]?[0-9]*\.?[0-9]*(E(\d*|[+-]?\d+))?$", RegexOptions.Compiled);
            }
            return false;
        }

        public static bool IsInteger(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Only digit characters are accepted, with no sign and no trimming, so "-5" and "
                // 5" return false.
                string models = @"^\d*$";
                return Regex.IsMatch(value, models);
            }
            return false;
        }

        /// <summary>
        /// 指定的數字及栓數來產生文字。此功能可去除無效數字並仍然可以固定栓數顯示。
        /// </summary>
        /// <param name="value">數字</param>
        /// <param name="databits">指定整數位栓數</param>
        /// <param name="decimals">指定小數位栓數</param>
        /// <param name="replaceChar">當超過dataBits時,填滿的文字</param>
        /// <returns>文字</returns>
        public static string FormatEx(double value, int databits, int decimals, char replaceChar)
        {
            // Casting to long drops the fraction, so this counts only the integer digits. NaN,
            // Infinity and values outside the long range get a width that never fits.
            int valueBits = (double.IsNaN(value) || double.IsInfinity(value) || Math.Abs(value) >= long.MaxValue) ? int.MaxValue : Integerbits((long)value);
            // An integer part wider than databits gives databits copies of replaceChar, so 12345
            // with databits 4 gives "----" through Format.
            if (double.IsNaN(value) || double.IsInfinity(value) || valueBits > databits)
            {
                return new string(replaceChar, databits);
            }
            if (decimals >= 0 && decimals < 15)
            {
                // Moving 10^(-2-decimals) away from zero lifts values stored just under a
                // midpoint: 2.675 with 2 decimals becomes 2.6751 and rounds to 2.68, where
                // Math.Round's default to-even rounding of the stored value could give 2.67. Zero
                // takes the subtracting branch, but rounding brings it back to zero, which then
                // gets the space sign.
                double correctedValue = value > 0 ? value + Math.Pow(10, -2 - decimals) : value - Math.Pow(10, -2 - decimals);
                correctedValue = Math.Round(correctedValue, decimals);
                // Decimals are cut to the digits left after the integer part. For 123.456 with
                // databits 4 and decimals 3, valueBits is 3, so 1 decimal is kept and the result
                // is " 123.5".
                decimals = Math.Min(decimals, databits - valueBits);
                string tempValue = string.Format("{0:F" + decimals + "}", Math.Abs(correctedValue));
                // The text is left-padded with '0' to databits characters, plus one for the point
                // when decimals remain, and a leading space or '-' marks the sign. So 3.14159 with
                // databits 4 and decimals 2 gives " 03.14".
                tempValue = string.Format("{0}{1}", (correctedValue >= 0 ? " " : "-"), tempValue.PadLeft(decimals == 0 ? databits : databits + 1, '0'));                
                return tempValue;
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// 指定的數字及栓數來產生文字。此功能可去除無效數字但並不能固定栓數顯示。
        /// </summary>
        /// <param name="value">數字</param>
        /// <param name="databits">指定整數位栓數</param>
        /// <param name="decimals">指定小數位栓數</param>
        /// <returns>文字</returns>
        public static string Format(double value, int databits, int decimals)
        {
            return FormatEx(value, databits, decimals, '-');
        }

        /// <summary>
        /// 指定的數字及栓數來產生文字。
        /// </summary>
        /// <param name="value">數字</param>
        /// <param name="decimals">指定小數位栓數</param>
        /// <returns>文字</returns>
        public static string Format(double value, int decimals)
        {
            if (decimals >= 0 && decimals < 15)
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    return "------";
                }

                // Uses the same nudge as FormatEx but pads nothing. NaN and infinities give six
                // dashes only when decimals is in range; otherwise ToString shows them.
                double correctedValue = value > 0 ? value + Math.Pow(10, -2 - decimals) : value - Math.Pow(10, -2 - decimals);
                correctedValue = Math.Round(correctedValue, decimals);
                string tempValue = string.Format("{0:F" + decimals + "}", correctedValue);

                return tempValue;
            }
            return value.ToString();
        }

        /// <summary>
        /// 指定的數字及栓數來產生文字。
        /// </summary>
        /// <param name="value">數字</param>
        /// <param name="decimals">指定小數位栓數</param>
        /// <param name="isDecimalsTextFixed">設定OriginalValue字串有指定小數點的位數。</param>
        public static string Format(double value, int decimals, bool isDecimalsTextFixed)
        {
            if (decimals >= 0 && decimals < 15)
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    return "------";
                }
                double correctedValue = value > 0 ? value + Math.Pow(10, -2 - decimals) : value - Math.Pow(10, -2 - decimals);
                correctedValue = Math.Round(correctedValue, decimals);
                // With isDecimalsTextFixed false, the default format drops trailing zeros, so 2.5
                // with 2 decimals gives "2.5" rather than "2.50".
                string tempValue = string.Format(isDecimalsTextFixed ? "{0:F" + decimals + "}" : "{0}", correctedValue);
                return tempValue;
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// 指定的數字及栓數來產生文字。
        /// </summary>
        /// <param name="value">數字</param>
        /// <param name="decimals">指定小數位栓數</param>
        /// <param name="isDecimalsTextFixed">設定OriginalValue字串有指定小數點的位數</param>
        /// <returns>文字</returns>
        public static string Format(float value, int decimals, bool isDecimalsTextFixed)
        {
            if (decimals >= 0 && decimals < 15)
            {
                if (float.IsNaN(value) || float.IsInfinity(value))
                {
                    return "------";
                }
                // Unlike the double overloads there is no nudge: the float is widened to double
                // and rounded to even at midpoints, so 0.125f with 2 decimals gives 0.12.
                value = (float)Math.Round(value, decimals);
                return string.Format(isDecimalsTextFixed ? "{0:F" + decimals + "}" : "{0}", value);
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// 將浮點數值轉換為文字，其小數位數少者無尾數不足的小數位
        /// </summary>
        /// <param name="value">浮點數值</param>
        /// <param name="decimals">指定小數位數</param>
        /// <returns>轉換後的文字</returns>
        public static string TrimFormat(float value, int decimals)
        {
            if (decimals < 0 || decimals >= 15) return value.ToString();
            value = (float)Math.Round(value, decimals);
            float absValue = Math.Abs(value);
            // Magnitudes of 1 or more show at most one decimal, whatever decimals says: 12.0 gives
            // "12" and 12.34 with 2 decimals gives "12.3".
            if ((int)absValue > 0)
            {
                if ((int)absValue == Math.Abs(value))
                    return string.Format("{0:F0}", value);
                else
                    return string.Format("{0:F1}", value);
            }
            
            if (absValue == 0.0f)
            {
                return "0";
            }

            // Below 1, the value is formatted to decimals places and cut after the first nonzero
            // digit. So 0.05 with 3 decimals goes from "0.050" to "0.05", and -0.05 gives "-0.05".
            string tempFormatString = string.Format("{0:F" + decimals + "}", value);
            for (int i = 0; i < tempFormatString.Length; i++)
            {
                if (tempFormatString[i] >= '1' && tempFormatString[i] <= '9')
                {
                    return tempFormatString.Substring(0, i + 1);
                }
            }
            return tempFormatString;
        }

        public static string FormatRange(float lrv, float urv, int decimals)
        {
            return string.Format("({0} ~ {1})", TrimFormat(lrv, decimals), TrimFormat(urv, decimals));
        }

        /// <summary>
        /// 指定整數的位數
        /// </summary>
        /// <param name="value">數字</param>
        /// <returns>整數位數</returns>
        public static int Integerbits(Int64 value)
        {
            // Counts the decimal digits of the integer part, with 0 counting as 1 digit. For
            // example, 999 gives 2+1 = 3 and 1000 gives 4. `long.MinValue`, what NaN casts to on
            // x86 (0 on the instrument's ARM), counts as 0 does.
            return value == 0 || value == long.MinValue ? 1 : (int)(Math.Log10(Math.Abs((double)value))) + 1;
        }

        /// <summary>
        /// 將指定的文字加入換行符號，使其可以自動換行。
        /// </summary>
        /// <param name="text">指定文字</param>
        /// <param name="font">指定文字的Font</param>
        /// <param name="width">指定換行寬度</param>
        public static string AutoNewline(string text, Font font, int width)
        {
            StringBuilder stringBuilder = new StringBuilder();
            Control dummyControl = new Control();
            Graphics graphics = dummyControl.CreateGraphics();
            float stringWidth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                SizeF charSize = graphics.MeasureString(text[i].ToString(), font);
                stringWidth += charSize.Width;
                // Characters are measured one at a time, and the widths are summed. When the
                // running sum reaches width, a newline goes before that character and the sum
                // restarts at its width. With 8-pixel characters and width 20, the third character
                // starts a new line.
                if (stringWidth >= width)
                {
                    stringBuilder.Append("\n");
                    stringBuilder.Append(text[i]);
                    stringWidth = charSize.Width;
                }
                else
                {
                    stringBuilder.Append(text[i]);
                }
            }
            return stringBuilder.ToString();
        }

        public static bool TryParse(string valueText, out int value)
        {
            value = 0;
            if (string.IsNullOrEmpty(valueText)) return false;
            try
            {
                value = int.Parse(valueText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool TryParse(string valueText, out float value)
        {
            // Failure leaves NaN rather than 0, unlike the int overload, and parsing follows the
            // current culture's number format.
            value = float.NaN;
            if (string.IsNullOrEmpty(valueText)) return false;
            try
            {
                value = float.Parse(valueText.Trim());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool TryParse(string valueText, out double value)
        {
            value = double.NaN;
            if (string.IsNullOrEmpty(valueText)) return false;
            try
            {
                value = double.Parse(valueText.Trim());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 將HexString轉換為實際的Byte array
        /// </summary>
        /// <param name="hexString">Hexadecimal格式的文字</param>
        public static byte[] HexStr2Bytes(string hexString)
        {
            if (string.IsNullOrEmpty(hexString)) return new byte[0];
            // Spaces are removed first, so "0A FF" reads as "0AFF" and gives {0x0A, 0xFF}. An odd
            // length gets a trailing space so the last pair still has two characters. A pair such
            // as "ZZ" makes Convert.ToByte throw FormatException.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        public static string Bytes2HexStr(byte[] bytes)
        {
            StringBuilder nStringBuilder = new StringBuilder();
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits with no separator, so {0x0A,
                    // 0xFF} gives "0AFF" and null gives an empty string; HexStr2Bytes reads this
                    // back to the same bytes.
                    nStringBuilder.AppendFormat("{0:X2}", bytes[i]);
                }
            }
            return nStringBuilder.ToString();
        }
    }
}
