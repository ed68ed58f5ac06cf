/*
 * Draws a run of list rows into one off-screen bitmap and keeps an LBItem for each row, so that a
 * row can be found again by its overall index or repainted with a highlight. The constructor
 * records the block's first overall index and its pixel span from ItemHeight, then DrawFrame
 * builds the bitmap and the items. Update rebuilds both from new data. DrawActivedItem paints one
 * row into a temporary bitmap and copies it onto the caller's Graphics at a given y. Dispose
 * releases the bitmap and the items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LANTAFEN.Windows.Forms.ListBox
{
    /// <summary>
    /// One block of rows drawn into a bitmap whose height is the row count times ItemHeight (at least one pixel).
    /// </summary>
    internal class Frame : IDisposable
    {
        #region properties
        public int ItemCount {
            get {
                return this.Items != null ? this.Items.Count : 0;
            }
        }
        public Bitmap Buffer;
        /// <summary>
        /// Overall index of this block's first row; GetItem subtracts it to get a local position in
        /// Items.
        /// </summary>
        public int OffsetTotalItemIndex;
        #endregion
        private List<LBItem> Items;
        private ucListBox ListBox;
        private ucListBox.DrawItemHandler DrawItem;
        /// <summary>
        /// Pixel span of the block within the whole list, for example ItemHeight 30, offset 10 and
        /// 5 rows give StartTotalPos 300 and EndTotalPos 450.
        /// </summary>
        public int StartTotalPos;
        public int EndTotalPos;
        bool disposed = false;

        public Frame(ucListBox listBox, int offsetIndex, List<object> dataList, ucListBox.DrawItemHandler drawItem) {
            this.ListBox = listBox;
            this.OffsetTotalItemIndex = offsetIndex;
            this.StartTotalPos = this.ListBox.ItemHeight * offsetIndex;
            this.EndTotalPos = this.StartTotalPos + this.ListBox.ItemHeight * dataList.Count;
            this.DrawItem = drawItem;
            DrawFrame(dataList);
        }

        private void DrawFrame(List<object> dataList) {
            // Redrawing replaces the previous bitmap and disposes every old item before new ones
            // are created.
            if (this.Buffer != null) {
                Buffer.Dispose();
                Buffer = null;
            }
            if (this.Items != null) {
                if (this.Items != null) {
                    foreach (var item in this.Items) {
                        if (item != null) {
                            item.Dispose();
                        }
                    }
                    this.Items.Clear();
                    this.Items = null;
                }
            }
            // The height is clamped to at least 1, so an empty list still gets a valid 1-pixel
            // bitmap.
            this.Buffer = new Bitmap(this.ListBox.Width, Math.Max(1, (dataList != null ? dataList.Count * this.ListBox.ItemHeight : 0)));
            this.Items = new List<LBItem>();

            Graphics g = Graphics.FromImage(Buffer);
            g.Clear(ListBox.BackColor);

            Color color = ListBox.BorderColor;
            Pen pen = new Pen(ListBox.BorderColor, ListBox.BorderWidth);

            int top = 0;
            int yRow = this.ListBox.ItemHeight;
            // Half the border width, rounded up (BorderWidth 1 gives 1, 3 gives 2). Separators are
            // drawn this far above each row's bottom edge so that the pen stays inside the row.
            int yPlus = (this.ListBox.BorderWidth + 1) / 2;
            // With FirstBorder, a top line is drawn and every row rectangle is shifted down by
            // yPlus, because defaultRect.Y keeps that starting offset.
            if (this.ListBox.FirstBorder) {
                g.DrawLine(pen, 0, yPlus, this.ListBox.ItemWidth, yPlus);
                top = yPlus;
            }

            // Row height is reduced by yPlus to leave room for the separator below it.
            Rectangle defaultRect = new Rectangle(this.ListBox.PaddingLeft, top, this.ListBox.ItemWidth, this.ListBox.ItemHeight - yPlus);
            for (int i = 0; i < dataList.Count; i++)
            {
                // Each item carries its overall index, OffsetTotalItemIndex + i, and a rectangle
                // in this bitmap's coordinates.
                LBItem lbItem = new LBItem(this, this.OffsetTotalItemIndex + i, defaultRect, dataList[i], this.ListBox._TextFont, this.ListBox._SecondTextFont, this.ListBox._TextBrush);
                lbItem.TailImage = this.ListBox.GetTailImage != null ? this.ListBox.GetTailImage(lbItem) : null;
                // Freshly drawn items start out not invalidated.
                lbItem.Invalidate = false;
                this.Items.Add(lbItem);

                DrawItem(g, lbItem);
                // Separator under row i at (i+1)*ItemHeight - yPlus, for example 29, 59, 89 with
                // ItemHeight 30 and yPlus 1.
                g.DrawLine(pen, 0, yRow-yPlus, ListBox.ItemWidth, yRow - yPlus);
                defaultRect.Y += ListBox.ItemHeight;
                yRow += ListBox.ItemHeight;
            }
            g.Dispose();
            pen.Dispose();
            g = null;
        }

        public void Update(List<object> dataList)
        {
            this.DrawFrame(dataList);
        }

        public void DrawActivedItem(Graphics graphics, LBItem item, int y, bool isActived)
        {
            // Active rows take the theme's highlight color as background; others use the list's
            // BackColor.
            Color bgColor = isActived ? Resources.ThemesManager.Theme.ButtonActivedBackClr : this.ListBox.BackColor;
            Bitmap bmp = new Bitmap(item.Rect.Width, item.Rect.Height);
            Rectangle rect = item.Rect;
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(bgColor);

            // An inactive, invalidated item is first repainted into Buffer, clipped to its own
            // rectangle.
            if (!isActived && item.Invalidate)
            {
                int yRow = this.ListBox.ItemHeight;
                int yPlus = (this.ListBox.BorderWidth + 1) / 2;

                Pen pen = new Pen(ListBox.BorderColor, ListBox.BorderWidth);

                Graphics bufferGraphics = Graphics.FromImage(Buffer);
                bufferGraphics.Clip = new Region(item.Rect);
                bufferGraphics.Clear(this.ListBox.BackColor);
                DrawItem(bufferGraphics, item);
                g.DrawLine(pen, 0, yRow - yPlus, ListBox.ItemWidth, yRow - yPlus);
                bufferGraphics.Dispose();
                pen.Dispose();
            }

            // The copy's Y is set to 0 so that DrawItem paints at the top of the row-sized bitmap,
            // which is then placed at y.
            LBItem tempItem = new LBItem(item, new Rectangle(item.Rect.Left, 0, item.Rect.Width, item.Rect.Height));
            this.DrawItem(g, tempItem);
            graphics.DrawImage(bmp, 0, y);
            tempItem.Dispose();
            bmp.Dispose();
            g.Dispose();
            bmp = null;
            g = null;
        }

        internal LBItem GetItem(int selectedTotalIndex)
        {
            // Converts the overall index to a position in this block; past the last row, null is
            // returned.
            int i = selectedTotalIndex - OffsetTotalItemIndex;
            if (Items.Count > i)
                return Items[i];
            else
                return null;
        }

        /// <summary>
        /// Null-tolerant wrapper, so callers need not check whether a frame exists.
        /// </summary>
        internal static LBItem GetItem(Frame frame, int selectedTotalIndex)
        {
            if (frame == null)
                return null;
            return frame.GetItem(selectedTotalIndex);
        }


        #region IDisposable Members
        /// <summary>
        /// The finalizer path only marks the object disposed; the bitmap and items are released
        /// only through Dispose().
        /// </summary>
        ~Frame()
        {
            this.Dispose(false);
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                if (this.Buffer != null)
                {
                    this.Buffer.Dispose();
                    this.Buffer = null;
                }
                this.ListBox = null;
                if (this.Items != null)
                {
                    foreach (var item in this.Items)
                    {
                        if (item != null)
                        {
                            item.Dispose();
                        }
                    }
                    this.Items.Clear();
                    this.Items = null;
                }
            }

            disposed = true;
        }
        #endregion
    }
}
