namespace LANTAFEN.Core.Formatting
{
    /// <summary>
    /// 数值的显示格式
    /// </summary>
    public class NumberFormatting
    {
        /// <summary>
        /// 小数位数
        /// </summary>
        public int Digits { get; set; }

        public NumberFormatting(int digits)
        {
            Digits = digits;
        }
    }
}
