/*
 * Models a table cell that spans a rectangular block of ordinary cells. The constructor takes a
 * two-dimensional TableCell array, links each cell back to the merged cell, and records the row
 * and column range from the corner cells. Width and height are not stored; they are summed from
 * the first row and the first column on every read. OnDraw paints the background, border, image
 * and text over the whole block, while Split unlinks the cells and has each one redraw itself.
 */
using System;
using System.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 表格中的合并单元格
    /// </summary>
    /// <remarks>
    /// 合并单元格可由两个或者多个连续普通单元格合并而成
    /// </remarks>
    public class MergedTableCell : BaseTableCell, IDisposable
    {

        /// <summary>
        /// Row and column numbers of the top-left and bottom-right cells, set once in the
        /// constructor.
        /// </summary>
        int _StartRowNumber;
        int _EndRowNumber;
        int _StartColumnNumber;
        int _EndColumnNumber;
        /// <summary>
        /// Starts as an empty 0 by 0 array, so Height and Width return 0 before any cells are
        /// assigned.
        /// </summary>
        TableCell[,] _Cells = new TableCell[0, 0];


        /// <summary>
        /// 获取或设置该组合并单元格中的所有普通单元格
        /// </summary>
        public TableCell[,] Cells
        {
            get { return _Cells; }
            private set
            {
                // A null assignment is ignored and leaves the previous array in place.
                if (value != null)
                    _Cells = value;
            }
        }


        public override int Height
        {
            get
            {
                int h = 0;
                // Sums the first column only, so every row is taken to be as tall as its first
                // cell; rows of 20 and 30 give 50.
                for (int n = 0; n < Cells.GetLength(0); n++)
                {
                    h += Cells[n, 0].Height;
                }
                return h;
            }
        }

        public override int Width
        {
            get
            {
                int w = 0;
                // Sums the widths of the first row only; columns of 60, 40 and 40 give 140.
                for (int n = 0; n < Cells.GetLength(1); n++)
                {
                    w += Cells[0, n].Width;
                }
                return w;
            }
        }

        /// <summary>
        /// 获取合并单元格的矩形
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                // X and Y come from the top-left cell, which is passed to the base constructor.
                return new Rectangle(X, Y, Width, Height);
            }
        }


        /// <summary>
        /// 获取或设置合并开始单元格的行编号
        /// </summary>
        /// <remarks>
        /// 与合并单元格第一个单元格右有关，这个单元格是左上角的单元格
        /// </remarks>
        public int StartRowNumber
        {
            get { return _StartRowNumber; }
            private set { _StartRowNumber = value; }
        }

        /// <summary>
        /// 获取或设置合并结束单元格的行编号
        /// </summary>
        public int EndRowNumber
        {
            get { return _EndRowNumber; }
            private set { _EndRowNumber = value; }
        }

        /// <summary>
        /// 获取或设置合并开始单元格的列编号
        /// </summary>
        public int StartColumnNumber
        {
            get { return _StartColumnNumber; }
            private set { _StartColumnNumber = value; }
        }

        /// <summary>
        /// 获取或设置合并结束单元格的列编号
        /// </summary>
        public int EndColumnNumber
        {
            get { return _EndColumnNumber; }
            private set { _EndColumnNumber = value; }
        }

        /// <summary>
        /// 获取或设置该行是否为列表头，这决定了改行的显示风格
        /// </summary>
        private bool IsColumnHead { get; set; }



        /// <summary>
        /// 初始化 MergedTableCell 类的新实例
        /// </summary>
        /// <param name="cells">合并单元格中的所有普通单元格</param>
        /// <param name="font">合并单元格内文本的字体</param>
        /// <param name="aligment">合并单元格内文本的对齐方式</param>
        /// <param name="borderClr">合并单元格的边缘的颜色</param>
        /// <param name="borderWidth">合并单元格的边缘的宽度</param>
        public MergedTableCell(string text, TableCell[,] cells, Font font, Alignment aligment,
            Color borderClr, int borderWidth)
            : this(text, cells, false, font, aligment, borderClr, borderWidth)
        {
        }


        /// <summary>
        /// 初始化 MergedTableCell 类的新实例
        /// </summary>
        /// <param name="cells">合并单元格中的所有普通单元格</param>
        /// <param name="isColumnHead">合并单元格是否为列表头</param>
        /// <param name="font">合并单元格内文本的字体</param>
        /// <param name="aligment">合并单元格内文本的对齐方式</param>
        /// <param name="borderClr">合并单元格的边缘的颜色</param>
        /// <param name="borderWidth">合并单元格的边缘的宽度</param>
        public MergedTableCell(string text, TableCell[,] cells, bool isColumnHead, Font font, Alignment aligment,
            Color borderClr, int borderWidth)
            : base(text,
            cells[0, 0].RowNumber, cells[0, 0].ColumnNumber, cells != null ? cells[0, 0].X : 0, cells != null ? cells[0, 0].Y : 0, 0, 0,
            font, aligment, borderClr, borderWidth)
        {

            Cells = cells;

            int rows = Cells.GetLength(0);
            int cols = Cells.GetLength(1);

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    // Back-link from each ordinary cell to this merged cell; Split clears it
                    // again.
                    Cells[r, c].MergedCell = this;
                }
            }

            StartRowNumber = cells[0, 0].RowNumber;
            StartColumnNumber = cells[0, 0].ColumnNumber;
            // The end numbers are read from the last row's first cell and from the first row's
            // last cell, not computed from the array size.
            EndRowNumber = Cells[rows - 1, 0].RowNumber;
            EndColumnNumber = Cells[0, cols - 1].ColumnNumber;
            IsColumnHead = isColumnHead;
        }

        /// <summary>
        /// 将这个合并单位分解为其中的普通单元格
        /// </summary>
        /// <param name="g">用于绘制的图形图像，包含了呈现目标上图形图像绘制表面</param>
        /// <param name="handle">表示本机控件窗口句柄，若控件已有句柄，为了让测度函数能够适当地计算结果，必须将它传递</param>
        public void Split(Graphics g, IntPtr handle)
        {
            int rows = Cells.GetLength(0);
            int cols = Cells.GetLength(1);

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    // The link is cleared before each cell is redrawn, so afterwards no cell in
                    // the block refers to this merged cell.
                    Cells[r, c].MergedCell = null;
                    Cells[r, c].OnDraw(g, handle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Cells != null)
                {
                    Cells = null;
                }
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// 重绘单元格。
        /// </summary>
        /// <param name="g">用于绘制的图形图像，包含了呈现目标上图形图像绘制表面</param>
        /// <param name="handle">表示本机控件窗口句柄，若控件已有句柄，为了让测度函数能够适当地计算结果，必须将它传递</param>
        internal override Rectangle OnDraw(Graphics g, IntPtr handle, int x0, int y0)
        {
            // Nothing is drawn without a graphics object and a window handle; the empty rectangle
            // tells the caller so.
            if (g == null || handle == IntPtr.Zero)
                return Rectangle.Empty;

            // x0 and y0 are added to the stored position; X 100 with x0 -20 draws at 80.
            int x = X + x0;
            int y = Y + y0;
            int w = Width;
            int h = Height;


            // A block that does not start in the first column or row is widened back over the
            // neighbouring cell's border, so the two borders overlap; with BorderWidth 2 and x
            // 100, x becomes 98 and the width grows by 2.
            if (StartColumnNumber != 0)
            {
                x -= BorderWidth;
                w += BorderWidth;
            }

            if (StartRowNumber != 0)
            {
                y -= BorderWidth;
                h += BorderWidth;
            }


            #region 绘制矩形背景

            // 获取单元格矩形大小
            Rectangle rect = new Rectangle(x, y, w, h);

            // 选择显示颜色
            using (var background = new SolidBrush(this.BackColor))
            {
                // The fill covers the whole rect, including the overlap added above.
                g.FillRectangle(background, rect);
            }
            #endregion

            #region 绘制矩形的边框

            using (Pen pen = new Pen(this.BorderColor == Color.Empty ? this.BorderColor : this.BorderColor, this.BorderWidth))
            {
                // The border is drawn after the fill so it stays visible on top.
                GraphicsHelper.DrawRectangle(g, pen, rect);
            }
            #endregion



            #region 绘制图片
            if (Image != null)
            {
                // Any image is centered in the rect, whatever the text alignment is.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, rect, Alignment.MiddleCenter);
            }
            #endregion


            #region 绘制文本
            if (!string.IsNullOrEmpty(Text))
            {
                Size s = SelreFen.OS.Native.MeasureString(handle, Text, rect, Font);
                // Text is drawn last, over the image, using the cell's Alignment within the full
                // rect.
                GraphicsHelper.DrawString(g, Text, Font,
                    ForeColor, BackColor == Color.Empty ? BackColor : BackColor,
                    rect, Alignment, false);

            }
            #endregion
            // The returned rectangle is the area actually painted, including any border overlap.
            return rect;
        }


        /// <summary>
        /// 画出合并后的单元格
        /// </summary>
        /// <param name="g">用于绘制的图形图像，包含了呈现目标上图形图像绘制表面</param>
        /// <param name="handle">表示本机控件窗口句柄，若控件已有句柄，为了让测度函数能够适当地计算结果，必须将它传递</param>
        /// <param name="font">合并单元格内文本的字体</param>
        /// <param name="textColor">合并单元格内文本的颜色</param>
        /// <param name="backColor">合并单元格内文本的背景颜色</param>
        /// <param name="text">合并单元格内文本</param>
        public override Rectangle SetText(Graphics g, IntPtr handle,
            string text, Font font, Color textColor, Color backColor)
        {
            // Only non-null text and font and non-empty colors replace the current values; all
            // other values stay as the cell already had them.
            if (text != null)
                Text = text;
            if (font != null)
                Font = font;
            if (!textColor.IsEmpty)
                this.ForeColor = textColor;
            if (!backColor.IsEmpty)
                this.BackColor = backColor;

            // Redraws through the two-argument OnDraw overload.
            return OnDraw(g, handle);
        }

    }
}
