using System.Globalization;
using SelreFen.Conversion;

namespace LANTAFEN.Core.Utils
{
    /// <summary>
    /// CSV 导出格式：列分隔符、换行符及数值文本
    /// </summary>
    public static class CsvFormatEx
    {
        /// <summary>
        /// 一个格式符号
        /// </summary>
        public class CsvSymbol
        {
            public string Symbol { get; private set; }

            public CsvSymbol(string symbol)
            {
                Symbol = symbol;
            }
        }

        /// <summary>
        /// 列分隔符
        /// </summary>
        public static readonly CsvSymbol ListSeparator = new CsvSymbol(",");

        /// <summary>
        /// 换行符
        /// </summary>
        public static readonly CsvSymbol LineBreak = new CsvSymbol("\r\n");

        /// <summary>
        /// 按小数位数格式化数值（TextConverter.Format），再作为CSV字段
        /// </summary>
        public static string Format(double value, int decimals, bool isDecimalsTextFixed)
        {
            return FormatNumberText(TextConverter.Format(value, decimals, isDecimalsTextFixed));
        }

        /// <summary>
        /// 不舍入的数值，作为CSV字段
        /// </summary>
        public static string FormatNumber(double value)
        {
            return FormatNumberText(value.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// 含分隔符、引号或换行的文本（如以逗号为小数点的数值）加引号，内部引号成对
        /// </summary>
        public static string FormatNumberText(string text)
        {
            if (text == null)
                return string.Empty;
            if (text.Contains(ListSeparator.Symbol) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            return text;
        }
    }
}
