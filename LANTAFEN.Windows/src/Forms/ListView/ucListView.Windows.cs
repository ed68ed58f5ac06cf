/*
 * An owner-drawn, touch-scrollable list view that renders its header and rows into one off-screen
 * bitmap, the frame, and copies the visible part to the window. AddColumn and AddRow compute each
 * item's frame rectangle from ColumnHeight, RowHeight and the running column widths. OnPaint
 * rebuilds the frame when it is missing or when modifiedNumber was bumped by RemoveRow,
 * RemoveAllRows or Clear. ScrollFrame then blits a window of the frame offset by the two
 * AnimationScroller positions. Gesture messages reaching DefWndProc drive the scrollers, which
 * call back into OnHScrolling and OnVScrolling to redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelreFen.OS;

namespace LANTAFEN.Windows.Forms.ListView
{
    /// <summary>
    /// 自绘列表控件
    /// </summary>
    public class ucListView : ucBaseControl
    {
        #region 变量定义
        /// <summary>
        /// Shared defaults for every instance: the alternating row backgrounds and the header
        /// colours. The constructor turns the row and header backgrounds into per-instance brushes,
        /// so changing these colours later affects only controls created afterwards.
        /// </summary>
        internal static Color EvenListViewItemBackColor = Color.FromArgb(30, 30, 30);
        internal static Color OddListViewItemBackColor = Color.FromArgb(50, 50, 50);
        internal static Color ListViewItemActivedColor = Color.FromArgb(40, 40, 40);
        internal static Color ListViewItemForeColor = Color.FromArgb(255, 255, 255);
        internal static Color ColumnBackColor = Color.FromArgb(0, 90, 230);
        internal static Color ColumnForeColor = Color.FromArgb(255, 255, 255);

        #endregion
        #region 属性
        /// <summary>
        /// 滚动条指示器
        /// </summary>
        private AnimationScroller _HScroller;
        /// <summary>
        /// Created once in the constructor; its Pos is the horizontal offset into the frame, used
        /// by the coordinate conversions and by ScrollFrame.
        /// </summary>
        public AnimationScroller HScroller
        {
            get { return _HScroller; }
            private set { _HScroller = value; }
        }
        /// <summary>
        /// 滚动条指示器
        /// </summary>
        private AnimationScroller _VScroller;
        /// <summary>
        /// Vertical counterpart of HScroller, exposed only to derived classes; its Pos is the
        /// vertical offset into the frame.
        /// </summary>
        protected AnimationScroller VScroller
        {
            get { return _VScroller; }
            private set { _VScroller = value; }
        }
        /// <summary>
        /// 列头是否自动固定于顶部
        /// </summary>
        private bool _ColumnHeadAlwaysVisible = true;
        /// <summary>
        /// Gets or sets whether the column head is always visible. (DefaultValue=true)
        /// </summary>
        public bool ColumnHeadAlwaysVisible
        {
            get { return _ColumnHeadAlwaysVisible; }
            set { _ColumnHeadAlwaysVisible = value; }
        }
        /// <summary>
        /// Designer serialization hook: the property is written only when it differs from its
        /// default of true.
        /// </summary>
        private bool ShouldSerializeColumnHeadAlwaysVisible()
        {
            return !_ColumnHeadAlwaysVisible;
        }
        /// <summary>
        /// 内容与左边界的距离
        /// </summary>
        private int _PaddingLeft;
        /// <summary>
        /// Gets or sets the distance from the inner content to the left border.
        /// </summary>
        public int PaddingLeft
        {
            get { return _PaddingLeft; }
            set { _PaddingLeft = value; }
        }
        /// <summary>
        /// 内容与上边界的距离
        /// </summary>
        private int _PaddingTop = 2;
        /// <summary>
        /// Gets or sets the distance from the inner content to the top border.
        /// </summary>
        public int PaddingTop
        {
            get { return _PaddingTop; }
            set { _PaddingTop = value; }
        }
        /// <summary>
        /// 获取列表数据宽度
        /// </summary>
        public int ContentWidth { get { return RowWidth; } }
        /// <summary>
        /// 获取列表数据高度
        /// </summary>
        public int ContentHeight { get; private set; }
        /// <summary>
        /// 获取列表总宽度
        /// </summary>
        public int TotalWidth { get { return ContentWidth + PaddingLeft;} }
        /// <summary>
        /// 获取列表总高度
        /// </summary>
        public int TotalHeight { get { return ContentHeight + PaddingTop + 1; } }
        /// <summary>
        /// 列表控件的显示区域的上边的Y坐标（事件限制）
        /// </summary>
        private int ScrollWindowTop
        {
            get
            {
                // With a pinned header the scrollable rows start below it, for example PaddingTop
                // 2 and ColumnHeight 55 give 57; otherwise the header scrolls with the rows and
                // the window starts at PaddingTop.
                return ColumnHeadAlwaysVisible ? PaddingTop + ColumnHeight : PaddingTop;
            }
        }
        /// <summary>
        /// 列表控件的显示区域的左边的X坐标（事件限制）
        /// </summary>
        private int ScrollWindowLeft { get { return PaddingLeft; } }
        #endregion
        #region 方法
        /// <summary>
        /// 强制使指定行失效，然后就会刷新该列表项。
        /// </summary>
        public void InvalidateRow(ListViewItem item)
        {
            // item.Rect is in frame coordinates, so it goes through InvalidateFrame, which
            // converts it to client coordinates and clips it to the visible area before
            // repainting.
            this.InvalidateFrame(item.Rect);
        }
        /// <summary>
        /// 使指定的行可见，只能识别选择 ListViewItemState.Active和ListViewItemState.Selected状态中的一种，
        /// 如果同时设置这两个值，则只识别 ListViewItemState.Active
        /// </summary>
        public void EnableRowVisible(ListViewItem row)
        {
            // A null row is ignored.
            if (row != null)
            {
                //判断，如果是上面，就滚动到最上边，如果是下面，就滚动到最下边
                Point clientPT = FramePointToClient(new Point(row.X, row.Y));
                // Converting to client coordinates shows whether the row is above the scroll
                // window (hidden under a pinned header or above the top edge) or extends past the
                // visible page height.
                if (clientPT.Y < (ColumnHeadAlwaysVisible ? ScrollWindowTop : 0))
                {
                    // Scrolls so that the row's top sits just under the header with a 5-pixel
                    // margin; for example row.Y 600 with a pinned 55-pixel header gives Pos 540.
                    this.VScroller.Pos = row.Y - (ColumnHeadAlwaysVisible ? ColumnHeight : 0) - 5;
                    this.Invalidate();
                }
                else if (clientPT.Y + row.Height > ScrollWindowTop + this.VScroller.ScrollInfo.nPage)
                {
                    // Scrolls just far enough for the row's bottom edge to fit inside the page
                    // height nPage, plus a 5-pixel margin; for example Y 600, height 55, pinned
                    // header 55 and nPage 400 give Pos 206.
                    this.VScroller.Pos = row.Y + row.Height + 1 - (ColumnHeadAlwaysVisible ? ColumnHeight : 0) - (this.VScroller.ScrollInfo.nPage) + 5;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 列表帧上的坐标点转换为客户端坐标点
        /// </summary>
        public Point FramePointToClient(Point framePt)
        {
            // Subtracts the scroll offsets and adds the padding; ClientPointToFrame is the exact
            // inverse. For example frame (100,600) with HPos 20, VPos 500, PaddingLeft 0 and
            // PaddingTop 2 maps to client (80,102).
            int x = framePt.X - this.HScroller.Pos + PaddingLeft;
            int y = framePt.Y - VScroller.Pos + PaddingTop;
            return new Point(x, y);
        }
        /// <summary>
        /// 客户端坐标转换为帧坐标
        /// </summary>
        public Point ClientPointToFrame(Point clientPt)
        {
            int x = clientPt.X + HScroller.Pos - PaddingLeft;
            int y = clientPt.Y + VScroller.Pos - PaddingTop;
            return new Point(x, y);
        }
        /// <summary>
        /// 客户端坐标转换为帧坐标
        /// </summary>
        public Rectangle ClientRectToFrame(Rectangle clientRect)
        {
            // Only the location is translated; width and height stay the same because the mapping
            // is a pure offset.
            Point pt = ClientPointToFrame(clientRect.Location);
            return new Rectangle(pt.X, pt.Y, clientRect.Width, clientRect.Height);
        }
        /// <summary>
        /// 列表帧上的坐标点转换为客户端坐标点
        /// </summary>
        public Rectangle FrameRectToClient(Rectangle frameRect)
        {
            Point pt = FramePointToClient(frameRect.Location);
            return new Rectangle(pt.X, pt.Y, frameRect.Width, frameRect.Height);
        }

        /// <summary>
        /// 强制使指定帧缓冲区限制范围内的显示区失效，然后就会刷新列表项。
        /// </summary>
        public void InvalidateFrame(Rectangle rcFrame)
        {
            // Nothing is drawn before the first paint has built the frame.
            if (Frame != null)
            {
                Rectangle clientRect = FrameRectToClient(rcFrame);
                // The visible area excludes the padding and, when the header is pinned, the header
                // band, so a row scrolled under the header is not drawn over it.
                int top = (PaddingTop + (ColumnHeadAlwaysVisible ? ColumnHeight : 0));
                Rectangle visibleRect = new Rectangle(PaddingLeft, top, Width - PaddingLeft, Height - top);
                if (visibleRect.IntersectsWith(clientRect))
                {
                    // After clipping to the visible area, the rectangle is mapped back to frame
                    // coordinates, so source and destination have the same size and the copy is
                    // 1:1.
                    clientRect.Intersect(visibleRect);
                    if (!clientRect.IsEmpty)
                    {
                        Rectangle srcRect = ClientRectToFrame(clientRect);
                        // Draws directly on a CreateGraphics surface instead of calling
                        // Invalidate, so only this rectangle is updated at once, without a full
                        // OnPaint.
                        Graphics g = CreateGraphics();
                        g.DrawImage(Frame, clientRect, srcRect, GraphicsUnit.Pixel);
                        g.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 重设滚动条设置
        /// </summary>
        private void ReSetScrollInfo(int tableWidth, int tableHeight)
        {
            // The first argument is the height below the scroll window top. The last is the
            // content height plus one, minus the header when it is pinned, because the header is
            // drawn separately. For example Height 400, PaddingTop 2, header 55 and content 605
            // give 343 and 551.
            if (ColumnHeadAlwaysVisible)
            {
                // Places the vertical scroller 2 pixels in from the right edge, starting below the
                // pinned header.
                VScroller.Location = new Point(this.Width - 2, ScrollWindowTop);
                VScroller.SetScrollInfo(this.Height - ScrollWindowTop, 0, tableHeight + 1 - ColumnHeight);
            }
            else
            {
                VScroller.Location = Point.Empty;
                VScroller.SetScrollInfo(this.Height - ScrollWindowTop, 0, tableHeight + 1);
            }
            // The horizontal range is the total column width, measured against the width to the
            // right of the left padding.
            HScroller.SetScrollInfo(this.Width - ScrollWindowLeft, 0, tableWidth);
        }
        /// <summary>
        /// 设置捏动条的位置
        /// </summary>
        public void SetHScrollPos(int hPos)
        {
            // The new position is ignored while the scroller reports that it cannot scroll.
            if (HScroller.Scrollable)
            {
                HScroller.Pos = hPos;
            }
        }
        /// <summary>
        /// 设置捏动条的位置
        /// </summary>
        public void SetVScrollPos(int vPos)
        {
            if (VScroller.Scrollable)
            {
                VScroller.Pos = vPos;
            }
        }
        /// <summary>
        /// 当滚动条启动并且滚动条滚动发生后调用
        /// </summary>
        private bool OnHScrolling(AnimationScroller scroller, int newPos)
        {
            // Callback given to the horizontal scroller. It composes the frame at the new
            // horizontal and the current vertical position into a control-sized bitmap, overlays
            // the scroll bar, and copies the result to the screen in one DrawImage. It returns
            // false without drawing when the scroller cannot scroll.
            if (scroller.Scrollable)
            {
                Graphics g2 = this.CreateGraphics();
                Bitmap bmp = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(this.BackColor);

                //GDI方式
                ScrollFrame(g, newPos, (int)VScroller.Pos);
                scroller.ShowScrollBar(g, true, newPos);
                g2.DrawImage(bmp, 0, 0);
                g.Dispose();
                bmp.Dispose();
                g2.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 当滚动条启动并且滚动条滚动发生后调用
        /// </summary>
        private bool OnVScrolling(AnimationScroller scroller, int newPos)
        {
            // Same as OnHScrolling with the axes swapped: the new position is vertical, and the
            // horizontal one is read from HScroller.
            if (scroller.Scrollable)
            {
                Graphics g2 = this.CreateGraphics();
                Bitmap bmp = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(this.BackColor);

                //GDI方式
                ScrollFrame(g, (int)HScroller.Pos, newPos);
                scroller.ShowScrollBar(g, true, newPos);
                g2.DrawImage(bmp, 0, 0);
                g.Dispose();
                bmp.Dispose();
                g2.Dispose();
                return true;
            }
            return false;
        }
        #endregion
        #region 属性
        /// <summary>
        /// Per-instance brushes built from the static colours in the constructor and disposed in
        /// Dispose; GetItemBrush hands the row brushes to the rows, so every row shares these
        /// instances.
        /// </summary>
        internal Brush EvenListViewItemBackBrush { get; private set; }
        internal Brush OddListViewItemBackBrush { get; private set; }
        internal Brush ColumnBackBrush { get; private set; }
        /// <summary>
        /// 获取行的字体
        /// </summary>
        public Font RowFont { get; set; }
        /// <summary>
        /// 获取行的宽度
        /// </summary>
        public int RowWidth { get; private set; }
        /// <summary>
        /// 获取或设置单行的高度
        /// </summary>
        public int RowHeight { get; set; }
        /// <summary>
        /// 获取或设置列项的高度
        /// </summary>
        public int ColumnHeight { get; set; }
        /// <summary>
        /// 获取列项的数量
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return this.Columns.Count;
            }
        }
        /// <summary>
        /// 获取列项的
        /// </summary>
        public List<ListViewColumn> Columns = new List<ListViewColumn>();
        /// <summary>
        /// 获取行项目
        /// </summary>
        /// <param name="itemIndex">行项目的索引</param>
        /// <returns>行数据</returns>
        public ListViewItem this[int itemIndex]
        {
            get
            {
                // An index at or beyond Rows.Count yields null instead of an exception.
                if (itemIndex < this.Rows.Count)
                {
                    return this.Rows[itemIndex];
                }
                return null;
            }
            private set
            {
                // Assignments past the end are ignored.
                if (itemIndex < this.Rows.Count)
                {
                    Rows[itemIndex] = value;
                }
            }
        }
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<ListViewItem> Rows = new List<ListViewItem>();
        /// <summary>
        /// 获取行数量
        /// </summary>
        public int RowCount
        {
            get
            {
                return this.Rows.Count;
            }
        }
        #endregion
        #region 构造与析构

        public ucListView()
        {
            // Header and row heights default to 55 pixels and feed GetItemRectangle and AddColumn;
            // items added earlier keep rectangles computed from the old values.
            this.ColumnHeight = 55;
            this.RowHeight = 55;
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 16, System.Drawing.FontStyle.Bold);
            this.RowFont = new System.Drawing.Font("Arial", 15, System.Drawing.FontStyle.Bold);
            this.ForeColor = Color.FromArgb(255, 255, 255);
            this.BackColor = Color.Black;

            this.EvenListViewItemBackBrush = new SolidBrush(EvenListViewItemBackColor);
            this.OddListViewItemBackBrush = new SolidBrush(OddListViewItemBackColor);
            ColumnBackBrush = new SolidBrush(ColumnBackColor);

            // Each scroller is tied to this control's handle and given its repaint callback; its
            // real ranges are set later by ReSetScrollInfo.
            HScroller = new AnimationScroller(false, base.Handle, base.Width, 0, base.Width, this.OnHScrolling);

            VScroller = new AnimationScroller(true, base.Handle, base.Height, 0, base.Height, this.OnVScrolling);
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The frame and the three brushes are released only on an explicit dispose.
                // Exceptions are swallowed so that base.Dispose in finally still runs.
                if (disposing)
                {
                    // Uses the field directly, not the Frame setter, disposing the bitmap once and
                    // clearing the reference.
                    if (this.frame != null)
                    {
                        this.frame.Dispose();
                        this.frame = null;
                    }
                    if (this.EvenListViewItemBackBrush != null)
                    {
                        this.EvenListViewItemBackBrush.Dispose();
                        this.EvenListViewItemBackBrush = null;
                    }
                    if (this.OddListViewItemBackBrush != null)
                    {
                        this.OddListViewItemBackBrush.Dispose();
                        this.OddListViewItemBackBrush = null;
                    }
                    if (this.ColumnBackBrush != null)
                    {
                        this.ColumnBackBrush.Dispose();
                        this.ColumnBackBrush = null;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion
        #region 公共类
        /// <summary>
        /// 获取行数据层
        /// </summary>
        /// <param name="rowIndex">行的索引</param>
        /// <returns>Brush对象</returns>
        internal Brush GetItemBrush(int rowIndex)
        {
            // Even indexes get the even brush, so row 0 is the (30,30,30) band and row 1 the
            // (50,50,50) band.
            if ((rowIndex % 2) == 0)
            {
                return this.EvenListViewItemBackBrush;
            }
            else
            {
                return this.OddListViewItemBackBrush;
            }
        }
        /// <summary>
        /// 获取行数据层坐标
        /// </summary>
        /// <param name="rowIndex">行的索引</param>
        /// <returns>矩形</returns>
        internal Rectangle GetItemRectangle(int rowIndex)
        {
            // Rows are stacked directly under the header in frame coordinates; for example row 3
            // with header 55 and row height 55 starts at Y 220. Each row spans RowWidth as it is
            // at creation, so rows added before later columns keep the narrower width.
            int top = ColumnHeight + RowHeight * rowIndex;
            int left = 0;
            return new Rectangle(left, top, RowWidth, RowHeight);
        }
        /// <summary>
        /// 获取列的宽度
        /// </summary>
        /// <param name="columnIdx"></param>
        /// <returns>宽度</returns>
        internal int GetColumnWidth(int columnIdx)
        {
            // Sums the widths of the columns before columnIdx, which gives that column's left
            // edge; int.MaxValue gives the total. For example widths 100, 150 and 80 give 0, 100,
            // 250 and 330 for indexes 0, 1, 2 and int.MaxValue.
            int width = 0;
            int column_count = Columns.Count;
            for (int i = 0; i < column_count; i++)
            {
                if (i >= columnIdx)
                {
                    break;
                }
                width += Columns[i].Rect.Width;
            }
            return width;
        }
        /// <summary>
        /// 增加列标题
        /// </summary>
        /// <param name="text">列的文本</param>
        /// <param name="width">宽度</param>
        /// <returns></returns>
        public ListViewColumn AddColumn(string text, int width, Alignment align)
        {
            // The new column is placed right after the existing ones and spans the header height,
            // and its index is its position in Columns; RowWidth grows to the new total.
            int left = GetColumnWidth(int.MaxValue);
            ListViewColumn item = new ListViewColumn(Columns.Count, text, new Rectangle(left, 0, width, ColumnHeight), align);
            Columns.Add(item);
            RowWidth = left + item.Rect.Width;
            return item;
        }
        public OperationListViewColumn AddOperationColumn(string text, int width, Alignment align)
        {
            // Same layout as AddColumn, but this column type is the one OnTap, OnMouseDown and
            // OnMouseUp react to.
            int left = GetColumnWidth(int.MaxValue);
            OperationListViewColumn item = new OperationListViewColumn(Columns.Count, text, new Rectangle(left, 0, width, ColumnHeight), align);
            Columns.Add(item);
            RowWidth = left + item.Rect.Width;
            return item;
        }
        /// <summary>
        /// 添加一行数据
        /// </summary>
        /// <param name="texts">要添加的文本集合</param>
        /// <returns>返回添加行索引</returns>
        public ListViewItem AddRow(string[] texts)
        {
            // The cast to object selects the other overload, so the whole array becomes the row
            // data; without it the call would bind to this method and recurse.
            return AddRow((object)texts);
        }
        /// <summary>
        /// 添加一行数据
        /// </summary>
        /// <param name="rowData">用于显示的数据</param>
        /// <returns>返回添加行索引</returns>
        public ListViewItem AddRow(object rowData)
        {
            // The new row's index is the current count, which fixes both its position and its
            // alternating brush.
            int row_count = RowCount;
            Rectangle itemRect = GetItemRectangle(row_count);
            //增加新行
            ListViewItem item = new ListViewItem(this, row_count, itemRect, ListViewItemForeColor, GetItemBrush(row_count), rowData);
            Rows.Add(item);
            // Content height is the header plus all rows; for example 10 rows of 55 under a 55
            // header give 605.
            ContentHeight = ColumnHeight + Rows.Count * RowHeight;
            // Before the frame exists, the row is drawn later by OnDrawFrameBuffer on the next
            // paint.
            if (Frame != null)
            {
                int viewHeight = ContentHeight;
                // When the content outgrows the frame, a bitmap of twice the height is made, the
                // old frame is copied into its top and the new row is drawn; assigning Frame then
                // disposes the old bitmap.
                if (Frame.Height < viewHeight)
                {
                    //扩充两倍
                    Bitmap newFrame = new Bitmap(Frame.Width, Frame.Height * 2);
                    Graphics g = Graphics.FromImage(newFrame);
                    g.DrawImage(Frame, 0, 0);
                    item.OnDraw(g);
                    g.Dispose();
                    Frame = newFrame;
                }
                else
                {
                    // Otherwise the row is drawn straight into the existing frame.
                    Graphics g = Graphics.FromImage(Frame);
                    g.DrawImage(Frame, 0, 0);
                    item.OnDraw(g);
                    g.Dispose();
                }
                // Scroll ranges are updated to the new content height, then only the new row's
                // area is repainted.
                ReSetScrollInfo(ContentWidth, viewHeight);
                InvalidateFrame(item.Rect);
            }
            return item;
        }
        /// <summary>
        /// 添加空数据
        /// </summary>
        /// <param name="count">添加空数据行数</param>
        public void AddEmptyRows(int count)
        {
            // The cast picks the string[] overload, so each row gets null data; a count of zero or
            // less adds nothing.
            for (int i = 0; i < count; i++)
            {
                AddRow((string[])null);
            }
        }
        /// <summary>
        /// 设置行的样式
        /// </summary>
        /// <param name="rowNum">行号</param>
        /// <param name="itemData">数据</param>
        public void SetRowData(int rowNum, object itemData)
        {
            // Delegates with a null font and empty colours.
            SetRowData(rowNum, itemData, null, Color.Empty, Color.Empty);
        }
        /// <summary>
        /// 设置行的样式
        /// </summary>
        /// <param name="rowNum">行号</param>
        /// <param name="rowData">数据</param>
        /// <param name="font">行样式</param>
        /// <param name="textColor">文本颜色</param>
        /// <param name="backColor">行的背景颜色</param>
        public void SetRowData(int rowNum, object rowData, Font font, Color textColor, Color backColor)
        {
            // Nothing happens for an index past the end or when no columns exist.
            if ((rowNum < this.Rows.Count) && (this.Columns.Count > 0))
            {
                var item = this[rowNum];
                SetRowData(item, rowData, font, textColor, backColor, true);
            }
        }
        /// <summary>
        /// 设置行的样式
        /// </summary>
        /// <param name="rowNum">行号</param>
        /// <param name="rowData">数据</param>
        /// <param name="font">行样式</param>
        /// <param name="textColor">文本颜色</param>
        /// <param name="backColor">行的背景颜色</param>
        /// <param name="isInvalidate">是否强制具有该行的帧缓冲区失效</param>
        public void SetRowData(ListViewItem item, object rowData, Font font, Color textColor, Color backColor, bool isInvalidate)
        {
            // Requires at least one column. With a built frame, the item draws its new data into
            // the frame and returns the rectangle it covered, which is repainted only when
            // isInvalidate is true.
            if (item != null && Columns.Count > 0)
            {
                if (item != null)
                {
                    if (Frame != null)
                    {
                        Graphics g = Graphics.FromImage(Frame);
                        Rectangle itemRect = item.SetItemData(g, rowData);
                        g.Dispose();
                        if (isInvalidate)
                        {
                            InvalidateFrame(itemRect);
                        }
                    }
                    else //设置新数据
                    {
                        // Without a frame the item receives the data with no Graphics to draw on;
                        // the row is drawn when the frame is first built.
                        item.SetItemData(null, rowData);
                    }
                }
            }
        }
        /// <summary>
        /// 移除指定行
        /// </summary>
        public void RemoveRow(int rowIndex)
        {
            // Out-of-range indexes are ignored. Later rows are renumbered, moved up by the removed
            // row's height and given the brush of their new parity, so the colours keep
            // alternating; for example after removing row 2, the old row 3 becomes index 2 with
            // the even brush.
            if (rowIndex >= 0 && rowIndex < RowCount)
            {
                var rowItem = this.Rows[rowIndex];
                this.Rows.RemoveAt(rowIndex);
                int rowCount = RowCount;
                for (int i = rowIndex; i < rowCount; i++)
                {
                    this.Rows[i].RowIndex = i;
                    Rectangle rc = this.Rows[i].Rect;
                    rc.Offset(0, -rowItem.Height);
                    this.Rows[i].Rect = rc;
                    //背景色
                    this.Rows[i].BackBrush = GetItemBrush(i);
                }
                // The frame itself is not edited here; bumping modifiedNumber makes the next
                // OnPaint rebuild it completely.
                modifiedNumber++;
            }
        }
        /// <summary>
        /// 移除所有行
        /// </summary>
        public void RemoveAllRows()
        {
            // Bumping modifiedNumber makes the next paint rebuild the frame from the now empty row
            // list.
            Rows.Clear();
            modifiedNumber++;
        }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Disposes each non-null row, then empties rows and columns and resets both scroll
            // positions to 0.
            foreach (var row in Rows)
            {
                if (row != null)
                {
                    row.Dispose();
                }
            }
            Rows.Clear();
            Columns.Clear();
            modifiedNumber++;

            this.HScroller.Pos = 0;
            this.VScroller.Pos = 0;
        }
        #endregion

        #region 产生Frame层使用的变量与方法
        /// <summary>
        /// 点击操作列中的行项时调用
        /// </summary>
        /// <param name="sender">列表控件</param>
        /// <param name="item">被点击的行</param>
        /// <param name="column">被点击的列</param>
        public delegate void OnListViewItemTappedHandler(ucListView sender, ListViewItem item, ListViewColumn column);
        /// <summary>
        /// Raised from OnTap when a tap lands on a row cell of an OperationListViewColumn.
        /// </summary>
        public event OnListViewItemTappedHandler OnListViewItemTapped;
        /// <summary>
        /// Off-screen bitmap holding the header and every row at frame coordinates; it stays null
        /// until the first OnPaint builds it.
        /// </summary>
        private Bitmap frame;
        #region 循环Buffer层属性
        /// <summary>
        /// 获取或设置循环Buffer层
        /// </summary>
        protected Bitmap Frame
        {
            get { return frame; }
            set
            {
                // The previous bitmap is disposed before it is replaced, so an old Frame reference
                // must not be used after a new one is assigned; errors from Dispose are ignored.
                if (frame != null)
                {
                    try
                    {
                        frame.Dispose();
                        frame = null;
                    }
                    catch
                    {
                    }
                }
                frame = value;
            }
        }
        #endregion
        /// <summary>
        /// 整个列表
        /// </summary>
        private int modifiedNumber = 0;
        /// <summary>
        /// 将Frame层画到Windows窗口
        /// </summary>
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // Only WM_GESTURE is acted on; the mouse-button cases fall through to the base
            // procedure like any other message. A handled gesture returns zero without calling the
            // base procedure.
            bool handled = false;
            unchecked
            {
                switch (msg)
                {
                    case WM.WM_GESTURE://手势事件
                        // When clicks are forwarded to the parent, the gesture message is sent to
                        // the parent unchanged and counts as handled here.
                        if (this.IsForwardingClickToParent && this.Parent != null)
                        {
                            Native.SendMessage(this.Parent.Handle, msg, wParam, lParam);
                            handled = true;
                        }
                        else
                        {
                            handled = this.OnGesture(lParam);
                        }
                        break;
                    case WM.WM_LBUTTONDOWN:
                        break;
                    case WM.WM_LBUTTONUP:
                        break;
                    case WM.WM_LBUTTONDBLCLK:
                        break;
                    default:
                        break;
                }
            }
            if (handled)
            {
                return IntPtr.Zero;
            }
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }
        /// <summary>
        /// Gesture IDs compared with GESTUREINFO.dwID, followed by flag bits tested against
        /// dwFlags.
        /// </summary>
        private const int GID_PAN = 4;
        private const int GID_FIRSTFINGERDOWN = 5;
        private const int GID_SCROLL = 8;
        private const int GID_SCROLL_LIST_REORDER = 9;
        private const int GID_SCROLL_LIST_SELECT = 10;
        private const int GID_DOUBLETAP = 11;
        private const int GID_TWOFINGERDOWN = 12;
        private const int GF_BEGIN = 1;
        private const int GF_INERTIA = 2;
        private const int GF_END = 4;
        /// <summary>
        /// Anchor of the current pan in the coordinates the gesture reports; each new location is
        /// compared with it to get the scroll delta.
        /// </summary>
        POINTS panStartPt = new POINTS();//开始拖动的坐标
        /// <summary>
        /// 处理手势调用
        /// </summary>
        private bool OnGesture(IntPtr lParam)
        {
            bool handled = true;
            var gestureInfo = new GESTUREINFO();
            // cbSize must hold the structure size before GetGestureInfo fills the structure in.
            gestureInfo.cbSize = Marshal.SizeOf(gestureInfo);
            Native.GetGestureInfo(lParam, ref gestureInfo);
            switch (gestureInfo.dwID)
            {
                case GID_PAN:
                    //在列表中只能识别Down和Up事件
                    if ((gestureInfo.dwFlags & GF_BEGIN) != 0)
                    {
                        // A pan start only records the anchor.
                        panStartPt = gestureInfo.ptsLocation;
                    }
                    else if (gestureInfo.dwFlags == 0)
                    {
                        // A flag value of 0 is an ongoing pan step; the offset is the anchor minus
                        // the current location, so a finger moving up 30 pixels gives vOffset 30.
                        int vOffset = panStartPt.Y - gestureInfo.ptsLocation.Y;
                        int hOffset = panStartPt.X - gestureInfo.ptsLocation.X;
                        // Both axes are scrolled. The anchor advances only after a scroll, so
                        // small moves add up.
                        if (VScroller.Scroll(vOffset) | HScroller.Scroll(hOffset))
                        {
                            panStartPt = gestureInfo.ptsLocation;
                        }
                    }
                    else if ((gestureInfo.dwFlags & GF_END) != 0
                        && (gestureInfo.dwFlags & GF_INERTIA) == 0)
                    {
                        // A non-inertial end applies vertically whatever distance has not yet been
                        // scrolled since the last anchor.
                        VScroller.Scroll(panStartPt.Y - gestureInfo.ptsLocation.Y);
                    }
                    // The pan counts as handled only when vertical scrolling is possible;
                    // otherwise the message goes on to the base procedure.
                    handled = VScroller.Scrollable ? true : false;
                    break;
                case GID_SCROLL:
                    {
                        //当手指拖动滚动区时会触发此事件
                        GID_SCROLL_DIR dwDir = Native.GetGIDScrollDirection(gestureInfo.ullArguments);
                        // Direction and velocity are unpacked from ullArguments and start an
                        // animated scroll on the matching axis.
                        int dwVelocity = Native.GetGIDScrollVelocity(gestureInfo.ullArguments);
                        if (dwDir == GID_SCROLL_DIR.GID_SCROLL_UP || dwDir == GID_SCROLL_DIR.GID_SCROLL_DOWN)
                        {
                            VScroller.Start((dwDir == GID_SCROLL_DIR.GID_SCROLL_UP ? SBCommand.Up : SBCommand.Down), dwVelocity);
                        }
                        else if (dwDir == GID_SCROLL_DIR.GID_SCROLL_LEFT || dwDir == GID_SCROLL_DIR.GID_SCROLL_RIGHT)
                        {
                            HScroller.Start((dwDir == GID_SCROLL_DIR.GID_SCROLL_LEFT ? SBCommand.Left : SBCommand.Right), dwVelocity);
                        }
                        handled = VScroller.Scrollable ? true : false;
                        break;
                    }
                case GID_SCROLL_LIST_REORDER:
                    // The list-reorder gesture is reported as a hold.
                    this.OnHold(EventArgs.Empty);
                    break;
                case GID_SCROLL_LIST_SELECT:
                    {
                        //选中行
                        Point pt = this.PointToClient(new System.Drawing.Point((int)gestureInfo.ptsLocation.X, (int)gestureInfo.ptsLocation.Y));
                        this.OnTap(new GestureEventArgs(pt.X, pt.Y));
                    }
                    break;
                // These gestures are recognised but ignored and still count as handled; any ID not
                // listed returns false.
                case GID_FIRSTFINGERDOWN:
                    break;
                case GID_DOUBLETAP:
                    break;
                case GID_TWOFINGERDOWN:
                    break;
                default:
                    handled = false;
                    break;
            }
            return handled;
        }
        /// <summary>
        /// 根据帧层点跌到行对像
        /// </summary>
        /// <param name="frameY">帧层点的Y轴坐标</param>
        private ListViewItem GetLVItemFromFramePoint(int frameY)
        {
            // Points inside the header band never match a row. A row matches when frameY is below
            // its top and at most its bottom, so with header 55 and height 55, Y 110 belongs to
            // row 0 and 111 to row 1.
            if (frameY >= ColumnHeight)
            {
                foreach (var lvItem in Rows)
                {
                    if (lvItem.Y < frameY && (lvItem.Y + lvItem.Height) >= frameY)
                    {
                        return lvItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 根据帧层点跌到列项
        /// </summary>
        /// <param name="frameX">帧层点的X轴坐标</param>
        private ListViewColumn GetLVColumnFromFramePoint(int frameX)
        {
            // The same test on X: a column covers the span after Left up to and including Right,
            // and the first matching column in list order wins.
            foreach (var column in Columns)
            {
                Rectangle rc = column.Rect;
                if (rc.Left < frameX)
                {
                    if (column.Rect.Right >= frameX)
                    {
                        return column;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 根据客户端点跌到对像
        /// </summary>
        /// <param name="y">客户端点的Y轴坐标</param>
        private ListViewItem GetLVItemFromClientPoint(int y)
        {
            // Only the needed axis matters; the other coordinate is fixed at 0 and ignored.
            Point framePt = this.ClientPointToFrame(new Point(0, y));
            return GetLVItemFromFramePoint(framePt.Y);
        }
        /// <summary>
        /// 根据客户端点跌到对像
        /// </summary>
        /// <param name="x">客户端点的X轴坐标</param>
        private ListViewColumn GetLVColumnFromClientPoint(int x)
        {
            Point framePt = this.ClientPointToFrame(new Point(x, 0));
            return GetLVColumnFromFramePoint(framePt.X);
        }
        /// <summary>
        /// 处理手势行为响应对应的事件
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            // A tap on an operation cell raises OnListViewItemTapped, then a synthetic left-button
            // OnMouseUp repaints the cell from the frame, replacing the pressed look drawn by
            // OnMouseDown; the base handler runs for every tap.
            var item = GetLVItemFromClientPoint(e.Y);
            var column = GetLVColumnFromClientPoint(e.X);
            if (item != null && column != null && column is OperationListViewColumn)
            {
                if (this.OnListViewItemTapped != null)
                {
                    OnListViewItemTapped(this, item, column);
                }
                this.OnMouseUp(new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, e.X, e.Y, 0));
            }
            base.OnTap(e);
        }
        /// <summary>
        /// 鼠标按键按下时处理操作项的状态
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var item = GetLVItemFromClientPoint(e.Y);
            var column = GetLVColumnFromClientPoint(e.X);
            // Only rows with BindingData get the pressed drawing. The cell rectangle is built in
            // frame coordinates from the column X and row Y, converted to client coordinates, and
            // DrawOperations paints straight onto the window.
            if (item != null && item.BindingData != null && column != null && column is OperationListViewColumn)
            {
                OperationListViewColumn opColumn = column as OperationListViewColumn;
                Rectangle rc = new Rectangle(column.X, item.Y, column.Width, item.Height);
                Rectangle rcInvalid = this.FrameRectToClient(rc);
                Graphics g = CreateGraphics();
                opColumn.DrawOperations(g, true, rcInvalid);
                g.Dispose();
            }
            base.OnMouseDown(e);
        }
        /// <summary>
        /// 鼠标按键按下时还原处理操作项的焦点状态
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            var item = GetLVItemFromClientPoint(e.Y);
            var column = GetLVColumnFromClientPoint(e.X);
            if (item != null && column != null && column is OperationListViewColumn)
            {
                // Copying the cell back from the frame bitmap overwrites whatever OnMouseDown
                // painted there.
                InvalidateFrame(new Rectangle(column.X, item.Y, column.Width, item.Height));
            }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// 将Buffer层显示到Frame层
        /// </summary>
        private void OnDrawFrameBuffer()
        {
            // The frame is rebuilt only when it does not exist or when rows were removed or
            // cleared since the last build; AddRow and SetRowData draw into the existing frame
            // instead.
            if (this.Frame == null || this.modifiedNumber > 0)
            {
                this.modifiedNumber = 0;
                int width = this.ContentWidth;
                int height = this.ContentHeight;
                // The height is twice the content height plus one, or the control height if that
                // is larger, which leaves room for AddRow to draw new rows without reallocating;
                // for example content 605 gives a frame 1211 pixels high.
                this.Frame = new Bitmap(width + 1, (height * 2 + 1) < this.Height ? this.Height : (height * 2 + 1));

                Graphics g = Graphics.FromImage(Frame);
                g.Clear(this.BackColor);
                // The header band is filled across the full row width, then each column title is
                // drawn in its own rectangle with ColumnForeColor.
                g.FillRectangle(this.ColumnBackBrush, new Rectangle(0, 0, RowWidth, ColumnHeight));
                foreach (var listItem in Columns)
                {
                    GraphicsHelper.DrawString(g, listItem.Text, this.Font, ColumnForeColor,
                        listItem.Rect, listItem.Alignment, true);
                }
                foreach (var rItem in Rows)
                {
                    rItem.OnDraw(g);
                }
                // Scroll ranges are reset from the size just drawn.
                this.ReSetScrollInfo(width, height);
                g.Dispose();
            }
        }
        /// <summary>
        /// (Frame -> Windows)当列表激活事件刷新时
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The window is composed in a control-sized bitmap and drawn in a single call;
            // OnPaintBackground is empty, so the background is not erased separately.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(this.BackColor);
            //生成帧缓冲数据
            OnDrawFrameBuffer();
            //将帧缓冲数据拷贝到帧数据层显示
            ScrollFrame(g, this.HScroller.Pos, this.VScroller.Pos);//更改显示方式
            e.Graphics.DrawImage(bmp, 0, 0);
            bmp.Dispose();
            g.Dispose();
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// With a pinned header there are two blits. The header strip comes from frame Y 0, shifted
        /// only horizontally, and is drawn at PaddingTop. The rows come from below the header,
        /// shifted by both offsets, one pixel under the scroll window top. For example hPos 20,
        /// vPos 300 and header 55 copy rows from frame (20, 356).
        /// </summary>
        private void ScrollFrame(Graphics g, int hPos, int vPos)
        {
            if (ColumnHeadAlwaysVisible)
            {
                g.DrawImage(Frame, ScrollWindowLeft, PaddingTop, new Rectangle(hPos, 0, Width, ColumnHeight + 1), GraphicsUnit.Pixel);
                g.DrawImage(Frame, ScrollWindowLeft, ScrollWindowTop + 1, new Rectangle(hPos, ColumnHeight + 1 + vPos, Width, Height - ColumnHeight), GraphicsUnit.Pixel);
            }
            else
            {
                // Without a pinned header, a single blit shifted by both offsets draws the header
                // and rows together.
                g.DrawImage(Frame, ScrollWindowLeft, ScrollWindowTop + 1, new Rectangle(hPos, vPos, Width, Height), GraphicsUnit.Pixel);
            }
        }
        #endregion
    }
}
