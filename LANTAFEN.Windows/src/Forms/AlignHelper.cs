/*
 * Splits a combined Alignment value into its vertical and horizontal parts by testing the raw
 * unsigned number: numeric ranges pick the vertical part and bit masks pick the horizontal one.
 */
using System.Drawing;
using System.Windows.Forms;


namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 对齐方式合成类。
    /// </summary>
    /// <remarks>
    /// 该类为对齐方式合成类。此合成把HorizontalAlignment和VerticalAlignment的合成。
    /// 
    /// <para>此类不能被引用。</para>
    /// </remarks>
    /// <seealso cref="System.Windows.Forms.ContentAlignment"/>
    /// <seealso cref="System.Windows.Forms.HorizontalAlignment"/>
    public static class AlignmentHelper
    {
        /// <summary>
        /// 从Alignment中提取垂直对齐方式
        /// </summary>
        /// <param name="align">指定的Alignment</param>
        /// <returns>指定Alignment的垂直对齐方式</returns>
        public static VerticalAlignment VerticalAlign(Alignment align)
        {
            uint v = (uint)align;
            // The thresholds are checked in rising order, so 14 gives Top, 15 through 254 give
            // Middle, and 255 or more give Bottom.
            if (v < (uint)15)
                return VerticalAlignment.Top;
            if (v < (uint)255)
                return VerticalAlignment.Middle;
            return VerticalAlignment.Bottom;
        }

        /// <summary>
        /// 从Alignment中提取水平对齐方式
        /// </summary>
        /// <param name="align">指定的Alignment</param>
        /// <returns>指定Alignment的水平方向对齐方式</returns>
        public static HorizontalAlignment HorizonAlign(Alignment align)
        {
            uint v = (uint)align;
            // The Right mask is tested first, so a value with bits in both masks is Right; for
            // example, 2 shares no bit with 1092 but shares one with 546, so it gives Center.
            if ((v & (uint)1092) > 0)
                return HorizontalAlignment.Right;
            if ((v & (uint)546) > 0)
                return HorizontalAlignment.Center;
            return HorizontalAlignment.Left;
        }
    }
}
