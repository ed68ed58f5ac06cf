/*
 * Holds one list-view column's index, header text, alignment and pixel rectangle. X, Y, Width and
 * Height read straight from that rectangle, and because Rect has a private setter, position and
 * size are fixed once the column is constructed.
 */
using LANTAFEN.Resources;
using System.Drawing;


namespace LANTAFEN.Windows.Forms.ListView
{
    public class ListViewColumn
    {
        public Alignment Alignment { get; set;}

        /// <summary>
        /// 索引值
        /// </summary>
        public int ColIndex { get; private set;}

        /// <summary>
        /// 位置与大小
        /// </summary>
        public Rectangle Rect { get; private set;}

        public int X
        {
            get { return Rect.X; }
        }

        public int Y
        {
            get { return Rect.Y; }
        }

        public int Width
        {
            get { return Rect.Width; }
        }

        public int Height
        {
            get { return Rect.Height; }
        }

        /// <summary>
        /// 文本值
        /// </summary>
        public string Text { get; set; }

        public ListViewColumn(int colIdx, string text, Rectangle rect, Alignment align)
        {
            ColIndex = colIdx;
            Text = text;
            Rect = rect;
            Alignment = align;
        }
    }
}
