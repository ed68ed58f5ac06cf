/*
 * A scrollable table control that draws its column head and rows into one off-screen bitmap (the
 * frame) and copies the visible part of that bitmap to the screen, using the positions of a
 * horizontal and a vertical AnimationScroller. AddColumn and AddRow build the layout and keep the
 * scroll ranges in step. The cell and row text setters redraw into the frame when it already
 * exists, then copy only the changed rectangle to the screen; before the first paint they only
 * store the values. Structural changes increment modifiedNumber, which makes the next OnPaint
 * rebuild the whole frame through OnDrawFrameBuffer before ScrollFrame shows it. Native gesture
 * messages, taps and mouse presses are mapped back through the client-to-frame conversions to find
 * the cell under the pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelreFen.OS;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Every Y and X kept on rows and cells is in frame pixels, with the column head at the top of
    /// the frame; the client/frame conversion methods add or remove the padding and the scroll
    /// offsets. Appearance properties are copied into each head cell or row when it is created, so
    /// changing them later affects only cells created afterwards.
    /// </summary>
    public class ucBriefTable : ucBaseControl
    {
        /// <summary>
        /// Signature of the OnTableCellClicked event, carrying the table and the cell concerned.
        /// </summary>
        public delegate void OnTableCellClickedEventHandler(ucTable table, TableCell cell);

        #region 预成员及方法

        /***************************************************************/
        private Bitmap frame;
        /// <summary>
        /// The frame holds the whole table drawn at full size, which is usually larger than the
        /// control. Assigning a new bitmap disposes the previous one first, so no caller may keep
        /// using an image after it has been replaced. Assigning null releases the image and makes
        /// the next OnPaint rebuild it.
        /// </summary>
        protected Bitmap Frame
        {
            get { return frame; }
            set
            {
                // Dispose the old image
                if (frame != null)
                {
                    // Any exception from Dispose is swallowed, so the new value is always stored
                    // even when releasing the old bitmap fails.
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

        /***************************************************************/
        private AnimationScroller _HScroller;

        /// <summary>
        /// Its Pos is the frame X shown at the left edge of the scroll window. It is created in the
        /// constructor with OnHScrolling as the callback that redraws each animation step.
        /// </summary>
        public AnimationScroller HScroller
        {
            get { return _HScroller; }
            private set { _HScroller = value; }
        }

        /***************************************************************/
        private AnimationScroller _VScroller;

        /// <summary>
        /// Its Pos is the frame Y shown at the top of the scroll window, measured below the head
        /// when ColumnHeadAlwaysVisible is set. Its ScrollInfo.nPage gives the visible height that
        /// EnableRowVisible uses.
        /// </summary>
        protected AnimationScroller VScroller
        {
            get { return _VScroller; }
            private set { _VScroller = value; }
        }

        /***************************************************************/
        private Color borderColor = ThemesManager.Theme.TableDefaultBordersClr;

        /// <summary>
        /// Setting this overwrites both the head and the row border colours. To give the head its
        /// own colour, set HeadBorderClr after this, as the constructor does.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                headBorderClr = value;
                rowBorderClr = value;
            }
        }

        /// <summary>
        /// The designer writes this value only when it differs from the theme's default table
        /// border colour.
        /// </summary>
        private bool ShouldSerializeBorderColor()
        {
            return borderColor != ThemesManager.Theme.TableDefaultBordersClr;
        }
        /***************************************************************/

        private Color headBorderClr = ThemesManager.Theme.TableDefaultBordersClr;

        /// <summary>
        /// AddColumn passes this colour to each new head cell. Changing it later leaves existing
        /// head cells as they are.
        /// </summary>
        public Color HeadBorderClr
        {
            get { return headBorderClr; }
            set { headBorderClr = value; }
        }

        /***************************************************************/
        private int headBorderWidth = 1;

        /// <summary>
        /// The border width handed to each head cell that AddColumn creates.
        /// </summary>
        public int HeadBorderWidth
        {
            get { return headBorderWidth; }
            set { headBorderWidth = value; }
        }

        /***************************************************************/
        private Font headFont = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);

        /// <summary>
        /// AddColumn builds a new Font from this font's name, size and style for each head cell.
        /// Head cells therefore never share this instance.
        /// </summary>
        public Font HeadFont
        {
            get { return headFont; }
            set { headFont = value; }
        }

        /***************************************************************/
        private Color rowBorderClr = ThemesManager.Theme.TableDefaultBordersClr;

        /// <summary>
        /// The border colour given to each new row in AddRow and to each merged cell in MergeCells.
        /// </summary>
        public Color RowBorderClr
        {
            get { return rowBorderClr; }
            set { rowBorderClr = value; }
        }

        /***************************************************************/
        private int rowBorderWidth = 1;

        /// <summary>
        /// The border width handed to each new row and merged cell.
        /// </summary>
        public int RowBorderWidth
        {
            get { return rowBorderWidth; }
            set { rowBorderWidth = value; }
        }

        /***************************************************************/
        private Font rowFont = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);

        /// <summary>
        /// AddRow and MergeCells each create their own Font from this font's name, size and style.
        /// </summary>
        public Font RowFont
        {
            get { return rowFont; }
            set { rowFont = value; }
        }
        /***************************************************************/
        private bool _ColumnHeadAlwaysVisible;

        /// <summary>
        /// When true, the head stays fixed at the top. ScrollFrame draws the head separately from
        /// the body, ScrollWindowTop moves below it, the vertical scroll range leaves out its
        /// height, and ClientPointToFrame maps points over it without the vertical scroll offset.
        /// </summary>
        public bool ColumnHeadAlwaysVisible
        {
            get { return _ColumnHeadAlwaysVisible; }
            set { _ColumnHeadAlwaysVisible = value; }
        }

        /// <summary>
        /// The designer writes the flag only when it is true.
        /// </summary>
        private bool ShouldSerializeColumnHeadAlwaysVisible()
        {
            return _ColumnHeadAlwaysVisible;
        }
        /***************************************************************/

        private bool enabled;

        /// <summary>
        /// A plain stored flag. ShouldSerializeEnabled always returns false, so the designer never
        /// writes it.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private bool ShouldSerializeEnabled()
        {
            return false;
        }
        /***************************************************************/

        private int _PaddingLeft;

        /// <summary>
        /// The client X where the frame starts. AddRow also uses it as the frame X of each new row.
        /// </summary>
        public int PaddingLeft
        {
            get { return _PaddingLeft; }
            set { _PaddingLeft = value; }
        }

        /***************************************************************/
        private int _PaddingTop = 2;

        /// <summary>
        /// The client Y where the frame, or the fixed head, starts. It defaults to 2 pixels.
        /// </summary>
        public int PaddingTop
        {
            get { return _PaddingTop; }
            set { _PaddingTop = value; }
        }

        /***************************************************************/
        private int modifiedNumber;

        /***************************************************************/
        private int defaultRowHeight = 30;

        /// <summary>
        /// The row height used by AddRow(params string[]) and AddEmptyRows.
        /// </summary>
        public int DefaultRowHeight
        {
            get { return defaultRowHeight; }
            set { defaultRowHeight = value; }
        }

        /// <summary>
        /// The designer writes this value only when it is not 24.
        /// </summary>
        private bool ShouldSerializeDefaultRowHeight()
        {
            return defaultRowHeight != 24;
        }

        /***************************************************************/
        public event OnTableCellClickedEventHandler OnTableCellClicked;
        /***************************************************************/
        private TableColumnHead _ColumnHead;

        /// <summary>
        /// The head is created on first access, so this getter never returns null. After Dispose
        /// sets the field to null, the next read creates a fresh, empty head.
        /// </summary>
        public TableColumnHead ColumnHead
        {
            get
            {
                if (_ColumnHead == null)
                    _ColumnHead = new TableColumnHead(0, 0, 36);
                return _ColumnHead;
            }
            private set { _ColumnHead = value; }
        }

        /// <summary>
        /// 设置ColumnHead高度
        /// </summary>
        public int ColumnHeadHeight
        {
            get { return ColumnHead.Height; }
            // This writes straight to the head. Rows take their Y from the head height only at the
            // moment AddRow places them.
            set { ColumnHead.Height = value; }
        }

        /// <summary>
        /// 添加新的列头
        /// </summary>
        /// <param name="columnHeadText"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public TableCell AddColumn(string columnHeadText, int width)
        {
            // The head cell is centred and gets its own copy of the head font plus the current
            // head border colour and width. The frame is not drawn here.
            TableCell newCell = ColumnHead.AddColumn(
                columnHeadText,
                width,
                new Font(HeadFont.Name, HeadFont.Size, HeadFont.Style),
                Alignment.MiddleCenter,
                HeadBorderClr,
                HeadBorderWidth
                );

            // The horizontal range is recomputed from the new head width at once. The
            // modifiedNumber increment then makes the next OnPaint rebuild the frame at that
            // width.
            ReSetScrollInfo(TableContentWidth, TableContentHeight);
            modifiedNumber++;

            return newCell;
        }

        /// <summary>
        /// 设置列头的单元格内容
        /// </summary>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        public void SetColumnHeadCellText(int rowNum, int colNum, string text, Color textColor)
        {
            // Head cells are looked up by row and column. A null result makes the whole call do
            // nothing.
            TableCell cell = ColumnHead[rowNum, colNum];

            if (cell != null)
            {
                // With a frame, the cell draws its new text into the frame and returns the frame
                // rectangle that changed. Without one, it only stores the text and colour, and the
                // first paint draws them.
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);

                    Rectangle invalidateFrameRect = cell.SetText(
                        g,
                        Handle,
                        text,
                        null,
                        textColor,
                        Color.Empty
                        );

                    g.Dispose();

                    // When the head is fixed, InvalidateFrame clips to the area below the head and
                    // so would discard a head rectangle. The whole control is repainted instead.
                    if (ColumnHeadAlwaysVisible)
                        Invalidate();
                    else
                        InvalidateFrame(invalidateFrameRect);
                }
                else
                {
                    cell.SetText(
                        null,
                        IntPtr.Zero,
                        text,
                        null,
                        textColor,
                        Color.Empty
                        );
                }
            }
        }

        public void SetColumnHeadCellText(int rowNum, int colNum, string text)
        {
            SetColumnHeadCellText(rowNum, colNum, text, Color.Empty);
        }
        /***************************************************************/
        /// <summary>
        /// 获取行分隔线Y坐标（Frame坐标）
        /// </summary>
        /// <param name="rowNumber"></param>
        /// <returns></returns>
        public int GetRowFrameY(int rowNumber)
        {
            // The result is the frame Y just below row rowNumber, counting rows from 1. Example: a
            // head at Y 0 that is 36 high and rows 30 high give 36 for rowNumber 0 (the top of the
            // first row) and 66 + 30 = 96 for rowNumber 2. Zero, negative numbers and numbers past
            // the last row all return the bottom of the head.
            if (rowNumber - 1 >= Rows.Count || rowNumber < 1)
                return ColumnHead.Y + ColumnHeadHeight;// 默认第一行
            else
                return Rows[rowNumber - 1].Y + Rows[rowNumber - 1].Height;
        }
        /***************************************************************/
        /// <summary>
        /// 获取表格内容宽
        /// </summary>
        public int TableContentWidth
        {
            // The width comes from the head alone, so the horizontal range and the frame width
            // follow the columns.
            get { return ColumnHead.Width; }
        }

        /// <summary>
        /// 获取表格内容高
        /// </summary>
        public int TableContentHeight
        {
            get
            {
                // Example: a 36-pixel head and three 30-pixel rows give 36 + 90 = 126.
                int contentHeight = ColumnHeadHeight;

                foreach (TableRow row in Rows)
                {
                    contentHeight += row.Height;
                }

                return contentHeight;
            }
        }

        /// <summary>
        /// 获取表格内容宽 + Margin宽
        /// </summary>
        public int TotalWidth
        {
            get
            {
                // The right edge has no padding added.
                return TableContentWidth + PaddingLeft;
            }
        }

        /// <summary>
        /// 获取表格内容高 + Margin高 + 边界
        /// </summary>
        public int TotalHeight
        {
            get
            {
                // The extra pixel leaves room for the bottom border line of the last row.
                return TableContentHeight + PaddingTop + 1;
            }
        }

        /// <summary>
        /// 表格滚动窗口上边界
        /// </summary>
        private int ScrollWindowTop
        {
            get
            {
                // This is the client Y where scrolling content begins. With a fixed head it sits
                // below the head and its 1-pixel line: PaddingTop 2 and a head 36 high give 39.
                if (ColumnHeadAlwaysVisible)
                    return PaddingTop + ColumnHeadHeight + 1;
                else
                    return PaddingTop;
            }
        }
        /// <summary>
        /// 表格滚动窗口左边界
        /// </summary>
        private int ScrollWindowLeft
        {
            get
            {
                return PaddingLeft;
            }
        }

        /***************************************************************/
        private List<TableRow> rows = new List<TableRow>();

        /// <summary>
        /// 不要用这个添加Row,而是用AddRow
        /// </summary>
        public List<TableRow> Rows { get { return rows; } }
        /***************************************************************/
        /// <summary>
        /// 添加行
        /// </summary>
        /// <param name="rowHeight"></param>
        /// <param name="colTexts"></param>
        /// <returns></returns>
        public TableRow AddRow(int rowHeight, params string[] colTexts)
        {
            // The new row takes the next number and is placed at the bottom of the current last
            // row. GetRowFrameY is called while the row count still excludes the new row. Each row
            // gets its own copy of the row font and the current row border settings.
            int rowNumber = Rows.Count;
            // 添加到表格
            TableRow newRow = new TableRow(
                rowNumber,
                PaddingLeft,
                GetRowFrameY(rowNumber),
                rowHeight,
                ColumnHead,
                new Font(RowFont.Name, RowFont.Size, RowFont.Style),
                Alignment.MiddleCenter,
                RowBorderClr,
                rowBorderWidth,
                colTexts
                );

            // The list is updated before the frame work, so TableContentHeight below already
            // includes the new row.
            Rows.Add(newRow);

            // 添加内容到帧
            if (Frame != null)
            {
                // Until the first paint there is no frame. The row is then only stored, and
                // OnDrawFrameBuffer draws it later.
                int contentHeight = TableContentHeight;

                // 图像的高不够了，需要更高
                if (Frame.Height < contentHeight)
                {
                    // 变长两倍
                    Bitmap newFrame = new Bitmap(Frame.Width, Frame.Height * 2);

                    // The height doubles once and the width stays. OnDrawFrameBuffer allocates
                    // twice the content height, so most AddRow calls reach the other branch
                    // without copying the image. Example: a 253-pixel frame and content that grows
                    // to 276 give a new 506-pixel frame.
                    Graphics gFrame = Graphics.FromImage(newFrame);

                    // 先绘制原来的图像
                    gFrame.DrawImage(Frame, 0, 0);

                    // 把新的行绘制上去，新的行是在后面的
                    newRow.OnDraw(gFrame, Handle);

                    gFrame.Dispose();

                    // Assigning through the property disposes the old bitmap, which has already
                    // been copied into the new one.
                    Frame = newFrame;
                }
                else
                {
                    Graphics gFrame = Graphics.FromImage(Frame);

                    gFrame.DrawImage(Frame, 0, 0);

                    newRow.OnDraw(gFrame, Handle);

                    gFrame.Dispose();
                }

                // The vertical range grows with each row. Only the new row's rectangle is then
                // copied to the screen.
                ReSetScrollInfo(TableContentWidth, contentHeight);

                InvalidateFrame(newRow.Rect);
            }

            return newRow;
        }

        /// <summary>
        /// 添加行
        /// </summary>
        /// <param name="colTexts"></param>
        /// <returns></returns>
        public TableRow AddRow(params string[] colTexts)
        {
            return AddRow(DefaultRowHeight, colTexts);
        }

        /// <summary>
        /// 添加空行
        /// </summary>
        /// <param name="count"></param>
        public void AddEmptyRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The cast passes colTexts as a null array, not as an array holding one null
                // string. Each row gets DefaultRowHeight.
                AddRow((string[])null);
            }
        }
        /***************************************************************/
        /// <summary>
        /// 设置单元格的内容
        /// </summary>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <param name="text"></param>
        public void SetCellText(int rowNum, int colNum, string text)
        {
            SetCellText(rowNum, colNum, text, Color.Empty);
        }

        /// <summary>
        /// 设置单元格的内容
        /// </summary>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        public void SetCellText(int rowNum, int colNum, string text, Color textColor)
        {
            // The table indexer returns null outside the table, and the final overload ignores a
            // null cell.
            SetCellText(this[rowNum, colNum], text, textColor);
        }

        /// <summary>
        /// 设置单元格的内容
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        public void SetCellText(TableCell cell, string text, Color textColor)
        {
            // This overload always copies the changed area to the screen right away.
            SetCellText(cell, text, null, textColor, Color.Empty, true);
        }

        /// <summary>
        /// 设置单元格的内容
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        /// <param name="isInvalidate"></param>
        public void SetCellText(TableCell cell, string text, Color textColor, bool isInvalidate)
        {
            this.SetCellText(cell, text, null, textColor, Color.Empty, isInvalidate);
        }

        /// <summary>
        /// 设置单元格的内容
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="textColor"></param>
        /// <param name="backColor"></param>
        /// <param name="isInvalidate"></param>
        public void SetCellText(TableCell cell, string text, Font font, Color textColor, Color backColor, bool isInvalidate)
        {
            // Passing isInvalidate false lets a caller change several cells and then refresh once,
            // with InvalidateRow or InvalidateFrame. The frame is updated either way.
            if (cell != null)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);

                    Rectangle invalidateFrameRect = cell.SetText(
                        g,
                        Handle,
                        text,
                        font,
                        textColor,
                        backColor
                        );

                    g.Dispose();

                    if (isInvalidate)
                        InvalidateFrame(invalidateFrameRect);
                }
                else
                {
                    cell.SetText(
                        null,
                        IntPtr.Zero,
                        text,
                        font,
                        textColor,
                        backColor
                        );
                }
            }
        }

        /// <summary>
        /// The font is stored on the cell through its Font property before drawing, and SetText
        /// gets null for its font argument. When a frame exists, the changed area is always copied
        /// to the screen.
        /// </summary>
        public void SetCellInfo(TableCell cell, string text, Color forecolor, Color backcolor, Font textFont)
        {
            if (cell != null)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    if (textFont != null)
                    {
                        cell.Font = textFont;
                    }
                    Rectangle invalidateFrameRect = cell.SetText(g, Handle, text, null, forecolor, backcolor);

                    InvalidateFrame(invalidateFrameRect);
                }
                else
                {
                    if (textFont != null)
                        cell.Font = textFont;
                    cell.SetText(null, IntPtr.Zero, text, null, forecolor, backcolor);
                }
            }
        }

        /// <summary>
        /// 设置表格的字颜色
        /// </summary>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <param name="textColor"></param>
        public void SetTableCellColor(int rowNum, int colNum, Color textColor)
        {
            SetCellText(rowNum, colNum, null, textColor);
        }
        /***************************************************************/
        /// <summary>
        /// 设置一行的内容
        /// </summary>
        /// <param name="rowNum"></param>
        /// <param name="cellTexts"></param>
        /// <param name="font"></param>
        /// <param name="textColor"></param>
        /// <param name="backColor"></param>
        public void SetRowText(int rowNum, string[] cellTexts, Font font, Color textColor, Color backColor)
        {
            // Rows are chosen by zero-based index. Nothing changes when the table has no columns
            // or the index is at or past the row count. A negative index is not filtered, so the
            // List indexer throws.
            if (rowNum < rows.Count && ColumnHead.Count > 0)
            {
                TableRow row = Rows[rowNum];
                SetRowText(row, cellTexts, font, textColor, backColor, true);
            }
        }

        /// <summary>
        /// 设置一行的内容
        /// </summary>
        /// <param name="row"></param>
        /// <param name="cellTexts"></param>
        /// <param name="font"></param>
        /// <param name="textColor"></param>
        /// <param name="backColor"></param>
        /// <param name="isInvalidate"></param>
        public void SetRowText(TableRow row, string[] cellTexts, Font font, Color textColor, Color backColor, bool isInvalidate)
        {
            // This has the same two paths as SetCellText. With a frame, the row redraws all its
            // cells into the frame and returns the frame rectangle to refresh.
            if ((row != null) && ColumnHead.Count > 0)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    Rectangle invalidateFrameRect = row.SetText(
                        g,
                        Handle,
                        cellTexts,
                        font,
                        textColor,
                        backColor
                        );

                    g.Dispose();

                    // Frame 刷新
                    if (isInvalidate)
                        InvalidateFrame(invalidateFrameRect);
                }
                else
                {
                    row.SetText(
                        null,
                        IntPtr.Zero,
                        cellTexts,
                        font,
                        textColor,
                        backColor
                        );
                }
            }
        }

        /// <summary>
        /// 刷新一行
        /// </summary>
        /// <param name="row"></param>
        public void InvalidateRow(TableRow row)
        {
            // This only copies the row's area from the frame to the screen and does not redraw the
            // row. It is meant for use after SetRowText or SetCellText with isInvalidate false.
            InvalidateFrame(row.Rect);
        }
        /***************************************************************/
        /// <summary>
        /// 让指定行在客户区可见，有必要会产生滚动
        /// </summary>
        /// <param name="row"></param>
        public void EnableRowVisible(TableRow row)
        {
            // The row's frame Y is turned into a client Y. The code then scrolls only when the row
            // starts above the scroll window or ends below it, and leaves a 5-pixel margin either
            // way.
            if (row != null)
            {
                // Client Y is compared with the scroll window, which starts below a frozen head.
                Point rowClientPt = FramePointToClient(new Point(row.X, row.Y));

                if (rowClientPt.Y < ScrollWindowTop)
                {
                    // Example: with a fixed 36-pixel head, PaddingTop 2 (window top 39) and Pos
                    // 100, a row at frame Y 120 shows at client Y 22. The new Pos is 120 - 36 - 5
                    // = 79, which puts the row at client Y 43, 4 pixels inside the window.
                    VScroller.Pos = row.Y - (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0) - 5;
                    Invalidate();
                }
                else if (rowClientPt.Y + row.Height > ScrollWindowTop + VScroller.ScrollInfo.nPage)
                {
                    // Example: with no fixed head, Height 300 (nPage 298) and Pos 0, a 30-pixel
                    // row at frame Y 300 ends at client Y 332, past 2 + 298 = 300. The new Pos is
                    // 300 + 30 + 1 - 298 + 5 = 38, so the row ends at client Y 294.
                    VScroller.Pos = row.Y + row.Height + 1
                        - (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0)
                        - VScroller.ScrollInfo.nPage + 5;

                    Invalidate();
                }
            }
        }
        /***************************************************************/
        /// <summary>
        /// Invalidate一个Frame区域
        /// </summary>
        /// <param name="rcFrame"></param>
        public void InvalidateFrame(Rectangle rcFrame)
        {
            // The changed area is drawn straight onto the control with CreateGraphics and does not
            // go through OnPaint. Nothing happens before the first frame exists or when the area
            // lies outside the visible part.
            if (Frame != null)
            {
                Rectangle invRect = FrameRectToClient(rcFrame);

                // 可视范围
                int sty = PaddingTop + (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0);
                // The visible part runs from PaddingLeft and PaddingTop, or from below the fixed
                // head, to the control's right and bottom edges. Clipping to it keeps the
                // rectangle out of the head band, where ClientPointToFrame would not apply the
                // vertical scroll offset.
                Rectangle clRect = new Rectangle(PaddingLeft, sty, Width - PaddingLeft, Height - sty);

                if (clRect.IntersectsWith(invRect))
                {
                    invRect.Intersect(clRect);

                    if (!invRect.IsEmpty)
                    {
                        // The clipped client rectangle is mapped back into the frame to get a
                        // source rectangle of the same size, so the copy is pixel for pixel.
                        Rectangle srcRect = ClientRectToFrame(invRect);
                        Graphics g = CreateGraphics();

                        g.DrawImage(Frame, invRect, srcRect, GraphicsUnit.Pixel);

                        g.Dispose();
                    }
                }
            }
        }

        /***************************************************************/
        /// <summary>
        /// 删除一行
        /// </summary>
        /// <param name="rowNum"></param>
        public void RemoveRow(int rowNum)
        {
            // An index outside the list throws from the List methods before anything else changes.
            // The removed row's height is read before it is disposed.
            TableRow removed = rows[rowNum];
            rows.RemoveAt(rowNum);
            // The rows below move up into the removed row's place and take its number onwards;
            // the frame is rebuilt on the next paint.
            for (int i = rowNum; i < rows.Count; i++)
            {
                rows[i].Y -= removed.Height;
                rows[i].Number = i;
            }
            // The row is disposed only after the rows below it have been shifted by its height.
            removed.Dispose();
            modifiedNumber++;
        }

        /// <summary>
        /// 删除所有行
        /// </summary>
        public void RemoveAllRows()
        {
            // Rows leave the list without being disposed, and the columns stay. Clearing the frame
            // makes the next paint rebuild it with the head only.
            rows.Clear();
            Frame = null;
            modifiedNumber++;

            // Both positions return to 0, so the view starts again at the top-left of the table.
            HScroller.Pos = 0;
            VScroller.Pos = 0;
        }
        /***************************************************************/
        /// <summary>
        /// 相对于Frame的位置获取TableCell
        /// </summary>
        /// <param name="frameX"></param>
        /// <param name="frameY"></param>
        /// <returns></returns>
        private TableCell GetCellFromFramePoint(int frameX, int frameY)
        {
            // The head band is tested as frame Y 0 up to the head height. Within a band, a cell
            // covers X from just after its left edge up to and including its right edge. With
            // cells at X 0 and X 100 of width 100, X 100 falls in the first cell and X 0 in none.
            if (frameY < ColumnHeadHeight)
            {
                foreach (TableCell cell in ColumnHead.HeadCells)
                {
                    if ((cell.X < frameX) && (cell.X + cell.Width >= frameX))
                    {
                        return cell;
                    }
                }
            }
            else
            {
                // Rows use the same half-open test on Y. The first matching row ends the search,
                // whether or not a column matched; null comes back when nothing does.
                foreach (TableRow row in Rows)
                {
                    if ((row.Y < frameY) && (row.Y + row.Height >= frameY))
                    {
                        foreach (TableCell cell in row)
                        {
                            if ((cell.X < frameX) && (cell.X + cell.Width >= frameX))
                            {
                                return cell;
                            }
                        }

                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 根据客户区位置获取TableCell
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private TableCell GetCellFromClientPoint(int x, int y)
        {
            // The client point is converted, including the fixed-head rule, and the search runs in
            // frame coordinates.
            Point fPt = ClientPointToFrame(new Point(x, y));

            return GetCellFromFramePoint(fPt.X, fPt.Y);
        }

        /// <summary>
        /// 合并Cell
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="rowCount"></param>
        /// <param name="colCount"></param>
        public MergedTableCell MergeCells(TableCell cell, int rowCount, int colCount)
        {
            // At least two cells are needed. The grid is filled through the table indexer starting
            // at the given cell, so positions past the last row or column hold null. Example: a
            // cell at row 2, column 1 with 2 rows and 3 columns takes rows 2–3 and columns 1–3.
            // The merged cell starts with the first cell's text.
            if (cell != null && rowCount * colCount > 1)
            {
                TableCell[,] cellsToMerge = new TableCell[rowCount, colCount];

                int startRow = cell.RowNumber;
                int startCol = cell.ColumnNumber;

                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < colCount; n++)
                    {
                        cellsToMerge[m, n] = this[startRow + m, startCol + n];
                    }
                }

                MergedTableCell mergedCell = new MergedTableCell(
                    cell.Text,
                    cellsToMerge,
                    new Font(RowFont.Name, RowFont.Size, RowFont.Style),
                    Alignment.MiddleCenter,
                    RowBorderClr,
                    rowBorderWidth
                    );

                // With a frame, the merged cell is drawn into it and its area shown at once.
                // modifiedNumber is not changed, so a later frame rebuild draws the cells as the
                // rows hold them.
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);

                    mergedCell.OnDraw(g, Handle);

                    g.Dispose();

                    InvalidateFrame(mergedCell.Rect);
                }

                return mergedCell;
            }

            return null;

        }

        /// <summary>
        /// 合并Cell
        /// </summary>
        /// <param name="startRowNumber"></param>
        /// <param name="startColNumber"></param>
        /// <param name="endRowNumber"></param>
        /// <param name="endColNumber"></param>
        /// <returns></returns>
        public MergedTableCell MergeCells(int startRowNumber, int startColNumber, int endRowNumber, int endColNumber)
        {
            // The corners may come in any order. Example: (5, 3, 2, 1) becomes rows 2–5 and
            // columns 1–3, which is 4 rows by 3 columns.
            if (startRowNumber > endRowNumber)
            {
                int swap = startRowNumber;
                startRowNumber = endRowNumber;
                endRowNumber = swap;
            }

            if (startColNumber > endColNumber)
            {
                int swap = startColNumber;
                startColNumber = endColNumber;
                endColNumber = swap;
            }

            TableCell cell = this[startRowNumber, startColNumber];

            return MergeCells(
                cell,
                endRowNumber - startRowNumber + 1,
                endColNumber - startColNumber + 1
                );
        }

        /// <summary>
        /// 拆分合并过的单元格
        /// </summary>
        /// <param name="rowNumber"></param>
        /// <param name="colNumber"></param>
        public void SplitMergedCell(int rowNumber, int colNumber)
        {
            // Any cell inside a merged area works, because each cell refers to its MergedCell.
            TableCell cell = this[rowNumber, colNumber];

            if (cell != null && cell.MergedCell != null)
            {
                // The merged rectangle is read before Split, so the whole former merged area is
                // copied to the screen afterwards.
                Rectangle invalidateRect = cell.MergedCell.Rect;

                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);

                    cell.MergedCell.Split(g, Handle);

                    g.Dispose();

                    InvalidateFrame(invalidateRect);
                }
                else
                {
                    cell.MergedCell.Split(null, IntPtr.Zero);
                }
            }
        }
        /***************************************************************/
        /// <summary>
        /// 可以返回null,行号越界
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public TableCell this[int row, int column]
        {
            get
            {
                // The indexer returns null outside the table, and setting a cell outside the table
                // does nothing. Both use zero-based row and column numbers.
                if (row >= 0 && row < Rows.Count && column >= 0 && column < ColumnHead.Count)
                    return Rows[row][column];

                return null;
            }
            set
            {
                if (row >= 0 && row < Rows.Count && column >= 0 && column < ColumnHead.Count)
                    Rows[row][column] = value;
            }
        }

        /// <summary>
        /// 可以返回null，行号越界
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public TableRow this[int row]
        {
            get
            {
                // Only the upper bound is checked. A negative index reaches the List indexer,
                // which throws.
                if (row < Rows.Count)
                    return Rows[row];

                return null;
            }
            set
            {
                if (row < Rows.Count)
                    Rows[row] = value;
            }
        }

        /// <summary>
        /// 获取总的行数
        /// </summary>
        public int RowCount { get { return Rows.Count; } }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Unlike RemoveAllRows, this also removes the columns and disposes the rows.
            foreach (TableRow tr in Rows)
            {
                if (tr != null)
                {
                    tr.Dispose();
                }
            }

            Rows.Clear();
            // The head loses its columns, so TableContentWidth follows them, and the scroll
            // positions go back to 0 as in RemoveAllRows.
            ColumnHead.Clear();
            Frame = null;
            modifiedNumber++;
            HScroller.Pos = 0;
            VScroller.Pos = 0;
        }
        #endregion

        /// <summary>
        /// BriefTable
        /// </summary>
        public ucBriefTable()
        {
            this.SuspendLayout();

            Frame = null;

            // Colours come from the current theme. The order matters: BorderColor sets all three
            // border colours, and HeadBorderClr then gives the head its own.
            this.BackColor = ThemesManager.Theme.TableBackClr;
            this.ForeColor = ThemesManager.Theme.TableForeClr;

            this.BorderColor = ThemesManager.Theme.TableBorderClr;
            this.HeadBorderClr = ThemesManager.Theme.TableHeadBorderClr;

            // Reading Handle here makes the window handle exist before the scrollers get it. The
            // control's size at construction is only a starting value; ReSetScrollInfo sets the
            // real ranges once content exists.
            HScroller = new AnimationScroller(false, this.Handle, Width, 0, Width, OnHScrolling);
            VScroller = new AnimationScroller(true, this.Handle, Height, 0, Height, OnVScrolling);
        }

        /// <summary>
        /// 重设滚动条光标
        /// </summary>
        /// <param name="tableWidth"></param>
        /// <param name="tableHeight"></param>
        private void ReSetScrollInfo(int tableWidth, int tableHeight)
        {
            // The first SetScrollInfo argument is the visible length and the last the content
            // length. Example with a fixed head: Height 300, PaddingTop 2 and a 36-pixel head give
            // a page of 261, and content 126 becomes 126 + 1 - 36 = 91. Without a fixed head, the
            // page is 298 and the content 127.
            if (ColumnHeadAlwaysVisible)
            {
                VScroller.Location = new Point(
                    Width - 2,  // 由2像素的宽
                    ScrollWindowTop
                    );
                VScroller.SetScrollInfo(
                    Height - ScrollWindowTop,
                    0,
                    tableHeight + 1 - ColumnHeadHeight
                    );
            }
            else
            {
                VScroller.Location = Point.Empty;
                VScroller.SetScrollInfo(
                    Height - ScrollWindowTop,
                    0,
                    tableHeight + 1
                    );
            }

            // The horizontal page is the width right of PaddingLeft, and the content is the head
            // width with no border pixel added.
            HScroller.SetScrollInfo(
                Width - ScrollWindowLeft,
                0,
                tableWidth
                );
        }

        //重写Dispose释放资源
        protected override void Dispose(bool disposing)
        {
            // The frame is freed through the field, not the property. ColumnHead is read through
            // its getter, which creates a head when the field is null, so that check always
            // passes. After this, rows is null. Exceptions are swallowed, so base.Dispose always
            // runs.
            try
            {
                if (disposing)
                {
                    if (frame != null)
                    {
                        frame.Dispose();
                        frame = null;
                    }

                    if (ColumnHead != null)
                    {
                        ColumnHead.Dispose();
                        ColumnHead = null;
                    }

                    if (rows != null)
                    {
                        foreach (TableRow row in rows)
                        {
                            if (row != null)
                            {
                                row.Dispose();
                            }
                        }

                        rows.Clear();

                        rows = null;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 坐标转换
        /// </summary>
        /// <param name="framePt"></param>
        /// <returns></returns>
        public Point FramePointToClient(Point framePt)
        {
            // Example: with HScroller at 10, VScroller at 50, PaddingLeft 0 and PaddingTop 2,
            // frame point (100, 200) maps to client (90, 152). The fixed head makes no difference
            // here, because the body drawn below the head uses the same offset.
            int x = framePt.X - HScroller.Pos + PaddingLeft;
            int y = framePt.Y - VScroller.Pos + PaddingTop;
            return new Point(x, y);
        }

        /// <summary>
        /// 坐标转换
        /// </summary>
        /// <param name="clientPt"></param>
        /// <returns></returns>
        public Point ClientPointToFrame(Point clientPt)
        {
            // This is the inverse of FramePointToClient. With a fixed head, a point over the head
            // band keeps X scrolled but drops the vertical scroll. Example: client Y 20 with
            // PaddingTop 2 gives frame Y 18, inside the head band that GetCellFromFramePoint
            // tests.
            int x = clientPt.X + HScroller.Pos - PaddingLeft;
            int y = clientPt.Y + VScroller.Pos - PaddingTop;
            if (ColumnHeadAlwaysVisible && clientPt.Y < PaddingTop + ColumnHeadHeight)
                y = clientPt.Y - PaddingTop;
            return new Point(x, y);
        }

        /// <summary>
        /// 矩形范围转换
        /// </summary>
        /// <param name="clientRect"></param>
        /// <returns></returns>
        public Rectangle ClientRectToFrame(Rectangle clientRect)
        {
            // Only the location is mapped and the size is kept. The fixed-head rule is chosen by
            // the rectangle's top-left corner.
            Point loc = ClientPointToFrame(clientRect.Location);
            return new Rectangle(loc.X, loc.Y, clientRect.Width, clientRect.Height);
        }
        /// <summary>
        /// 矩形范围转换
        /// </summary>
        /// <param name="frameRect"></param>
        /// <returns></returns>
        public Rectangle FrameRectToClient(Rectangle frameRect)
        {
            Point loc = FramePointToClient(frameRect.Location);
            return new Rectangle(loc.X, loc.Y, frameRect.Width, frameRect.Height);
        }

        /// <summary>
        /// Base OnResize is not called, so no Resize event is raised from here. Scroll ranges
        /// follow only content changes and frame rebuilds.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
        }

        /// <summary>
        /// 用于开始绘图的Messge
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // Gesture messages are either sent on to the parent or handled by OnGesture. Button
            // messages fall through to base like any other message. A handled message returns zero
            // and skips base processing.
            bool handled = false;
            // Process Gesture events
            switch (msg)
            {
                case WM.GESTURE:
                    if (IsForwardingClickToParent && Parent != null)
                    {
                        // 派遣给别人去做
                        Native.SendMessage(Parent.Handle, msg, wParam, lParam);
                        handled = true;
                    }
                    else
                    {
                        handled = OnGesture(lParam);
                    }
                    break;
                case WM.LBUTTONDOWN:
                    break;
                case WM.LBUTTONUP:
                    break;
                case WM.LBUTTONDBLCLK:
                    break;
            }

            // A handled message returns zero and skips the base DefWndProc; every other message is
            // passed to it.
            return handled ? IntPtr.Zero : base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Each paint composes the whole control in a temporary bitmap and draws it in one
            // call. Together with the empty OnPaintBackground, this avoids separate erase and draw
            // steps.
            Bitmap wholeScreen = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(wholeScreen);

            g.Clear(BackColor);

            // This must run before ScrollFrame, because it creates the frame when none exists and
            // redraws it when modifiedNumber is above zero.
            OnDrawFrameBuffer();

            ScrollFrame(g, HScroller.Pos, VScroller.Pos);

            e.Graphics.DrawImage(wholeScreen, 0, 0);

            wholeScreen.Dispose();
            g.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 在OnPaint里面一起画了
        }

        /// <summary>
        /// 根据滚动条位置移动Frame
        /// </summary>
        /// <param name="g"></param>
        private void ScrollFrame(Graphics g, int hPos, int vPos)
        {
            // Without a fixed head, one copy starts at frame point (hPos, vPos) and lands at the
            // scroll window's top-left. The source is as large as the control; parts past the
            // frame's edge are clipped by the bitmap bounds.
            if (!ColumnHeadAlwaysVisible)
            {
                g.DrawImage(
                Frame,
                ScrollWindowLeft,
                ScrollWindowTop,
                new Rectangle(hPos, vPos, Width, Height),
                GraphicsUnit.Pixel
                );
            }
            else
            {
                // The head band is copied from frame Y 0 and includes the 1-pixel line below it.
                // It moves only horizontally.
                g.DrawImage(
                    Frame,
                    ScrollWindowLeft,
                    PaddingTop,
                    new Rectangle(hPos, 0, Width, ColumnHeadHeight + 1),
                    GraphicsUnit.Pixel
                    );

                // The body is copied from below the head line, offset by vPos. Example: a 36-pixel
                // head and vPos 50 take frame Y 87 onward and draw it at client Y ScrollWindowTop.
                g.DrawImage(
                    Frame,
                    ScrollWindowLeft,
                    ScrollWindowTop,
                    new Rectangle(hPos, ColumnHeadHeight + 1 + vPos, Width, Height - ColumnHeadHeight),
                    GraphicsUnit.Pixel
                    );
            }
        }

        /// <summary>
        /// 绘制Frame
        /// </summary>
        private void OnDrawFrameBuffer()
        {
            // The frame is rebuilt when none exists or when a structural change raised
            // modifiedNumber. The counter is cleared first, so the next paint reuses this frame.
            if (Frame == null || modifiedNumber > 0)
            {
                modifiedNumber = 0;

                int contentWidth = TableContentWidth;
                int contentHeight = TableContentHeight;
                // The width is content plus 1 for the right border. The height is twice the
                // content plus 1, or the control height when that is larger. Example: content 126
                // and Height 300 give 300; content 200 gives 401.
                Frame = new Bitmap(contentWidth + 1, (contentHeight * 2 + 1 < Height ? Height : contentHeight * 2 + 1));
                Graphics g = Graphics.FromImage(Frame);

                g.Clear(BackColor);

                ColumnHead.OnDraw(g, Handle);
                foreach (TableRow row in Rows)
                {
                    row.OnDraw(g, Handle);
                }

                // Scroll ranges are refreshed from the same measurements used for the frame.
                ReSetScrollInfo(contentWidth, contentHeight);

                g.Dispose();
            }
        }

        /// <summary>
        /// The screen point that pan deltas are measured from. It is set when a pan begins and
        /// moved forward each time a pan step scrolls.
        /// </summary>
        private POINTS _PanStartPt = new POINTS();

        // Winphone与W2003下Native Gesture处理不同
        /// <summary>
        /// 处理原生Geture
        /// </summary>
        /// <param name="lParam"></param>
        private bool OnGesture(IntPtr lParam)
        {
            // Recognised gestures count as handled by default; unknown IDs return false so the
            // base procedure sees them.
            bool handled = true;

            GESTUREINFO gi = new GESTUREINFO();
            // GetGestureInfo requires cbSize to be set to the structure's size before the call.
            gi.cbSize = Marshal.SizeOf(gi);
            Native.GetGestureInfo(lParam, ref gi);

            switch (gi.dwID)
            {
                case GID.PAN:
                    // Example: a pan that started at screen Y 400 and is now at 370 gives dvy 30,
                    // which scrolls the content up by 30. The reference point moves only when
                    // either Scroll call reports true, so until then deltas keep adding up from
                    // the old point.
                    if ((gi.dwFlags & GF.BEGIN) != 0)
                    {
                        _PanStartPt = gi.ptsLocation;
                    }
                    else if (gi.dwFlags == GF.NONE)
                    {
                        // Pan でマウス位置が変わったらスクロールする
                        int dvy = _PanStartPt.Y - gi.ptsLocation.Y;
                        int dvx = _PanStartPt.X - gi.ptsLocation.X;

                        // Both axes scroll on each step, so a diagonal pan keeps its sideways part.
                        if (VScroller.Scroll(dvy) | HScroller.Scroll(dvx))
                        {
                            // Scroll 完了
                            _PanStartPt = gi.ptsLocation;
                        }
                    }
                    else if ((gi.dwFlags & GF.END) != 0 && (gi.dwFlags & GF.INERTIA) == 0)
                    {
                        // End
                        VScroller.Scroll(_PanStartPt.Y - gi.ptsLocation.Y);
                    }
                    // Pan and scroll gestures are claimed only when vertical scrolling is
                    // possible; otherwise the base procedure also gets the message.
                    handled = VScroller.Scrollable ? true : false;
                    break;

                case GID.SCROLL:
                    // A scroll gesture starts a timed scroller animation with the reported
                    // velocity. Up and down drive VScroller. Left starts HScroller with
                    // SBCommand.Right and right with SBCommand.Left.
                    GID_SCROLL_DIR dir = Native.GetGIDScrollDirection(gi.ullArguments);
                    int velocity = Native.GetGIDScrollVelocity(gi.ullArguments);

                    if (dir == GID_SCROLL_DIR.UP || dir == GID_SCROLL_DIR.DOWN)
                        VScroller.Start(dir == GID_SCROLL_DIR.UP ? SBCommand.Up : SBCommand.Down, velocity);
                    else if (dir == GID_SCROLL_DIR.LEFT || dir == GID_SCROLL_DIR.RIGHT)
                        HScroller.Start(dir == GID_SCROLL_DIR.LEFT ? SBCommand.Right : SBCommand.Left, velocity);

                    handled = VScroller.Scrollable ? true : false;
                    break;

                case GID.DOUBLETAP:
                    // The gesture location is in screen coordinates and is converted to client
                    // coordinates before OnTap is called.
                    Point ptd = base.PointToClient(new Point((int)gi.ptsLocation.X, (int)gi.ptsLocation.Y));
                    OnTap(new GestureEventArgs(ptd.X, ptd.Y));
                    break;
                // Two-finger tap, press-and-tap, rollover, zoom, rotate and two-finger scroll are
                // claimed as handled but cause no action, so they do not reach the base procedure.
                case GID.TWOFINGERTAP:
                    break;
                case GID.PRESSANDTAP:
                    break;
                case GID.ROLLOVER:
                    break;
                case GID.ZOOM:
                    break;
                case GID.ROTATE:
                    break;
                case GID.TWOFINGERSCROLL:
                    break;
                default:
                    handled = false;
                    break;
            }

            return handled;
        }

        /// <summary>
        /// 水平滚动
        /// </summary>
        /// <param name="hPos"></param>
        public void SetHScrollPos(int hPos)
        {
            // The position is set only when the scroller can scroll; otherwise the call does
            // nothing.
            if (HScroller.Scrollable)
                HScroller.Pos = hPos;
        }
        public void SetVScrollPos(int vPos)
        {
            // The position is set only when the vertical scroller can scroll; otherwise the call
            // does nothing.
            if (VScroller.Scrollable)
                VScroller.Pos = vPos;
        }

        /// <summary>
        /// 水平滚动动画回调处理
        /// </summary>
        /// <param name="scroller"></param>
        /// <param name="newPos"></param>
        private bool OnHScrolling(AnimationScroller scroller, int newPos)
        {
            // Called by HScroller for each animation step. It composes the frame at newPos and the
            // current vertical position, draws the scroll bar over it and puts the result on
            // screen with CreateGraphics. It returns false when the scroller cannot scroll, and it
            // needs a frame from an earlier paint.
            if (scroller.Scrollable)
            {
                Graphics g = CreateGraphics();
                Bitmap wholeScreen = new Bitmap(Width, Height);
                Graphics wholeScreenG = Graphics.FromImage(wholeScreen);

                wholeScreenG.Clear(BackColor);
                ScrollFrame(wholeScreenG, newPos, VScroller.Pos);

                scroller.ShowScrollBar(wholeScreenG, true, newPos);

                g.DrawImage(wholeScreen, 0, 0);

                wholeScreenG.Dispose();
                wholeScreen.Dispose();
                g.Dispose();

                return true;
            }
            return false;
        }

        /// <summary>
        /// 垂直滚动动画回调处理
        /// </summary>
        /// <param name="scroller"></param>
        /// <param name="newPos"></param>
        private bool OnVScrolling(AnimationScroller scroller, int newPos)
        {
            // The vertical counterpart of OnHScrolling. It uses newPos for the vertical offset and
            // keeps the current horizontal one.
            if (scroller.Scrollable)
            {
                Graphics g = CreateGraphics();
                Bitmap wholeScreen = new Bitmap(Width, Height);
                Graphics wholeScreenG = Graphics.FromImage(wholeScreen);

                wholeScreenG.Clear(BackColor);
                ScrollFrame(wholeScreenG, HScroller.Pos, newPos);

                scroller.ShowScrollBar(wholeScreenG, true, newPos);

                g.DrawImage(wholeScreen, 0, 0);

                wholeScreenG.Dispose();
                wholeScreen.Dispose();
                g.Dispose();

                return true;
            }
            return false;
        }

        /// <summary>
        /// When syntusp is operate slide
        /// </summary>
        /// <param name="con"></param>
        /// <param name="p">Current mouse's screen</param>
        /// <returns></returns>
        private static Point GetPositionInThisControl(Control con, Point p)
        {
            // The location of each control on the parent chain is subtracted in turn, up to the
            // top-level one. Example: point (500, 300), a control at (20, 40) inside a form at
            // (100, 50) gives (480, 260) and then (380, 210). A null control returns the point
            // unchanged.
            if (con != null)
            {
                Point ChildPosition = new Point(p.X - con.Location.X, p.Y - con.Location.Y);
                if (con.Parent != null)
                {
                    return GetPositionInThisControl(con.Parent, ChildPosition);
                }
                else
                {
                    return ChildPosition;
                }
            }
            else
            {
                return p;
            }

        }

        protected override void OnTap(GestureEventArgs e)
        {
            // The cell is found from the current mouse position, not from e. Screen coordinates
            // are turned into client ones by PointToClient.
            Point p = PointToClient(Control.MousePosition);

            Point framPt = ClientPointToFrame(p);
            TableCell cell = GetCellFromFramePoint(framPt.X, framPt.Y);

            if (cell != null)
            {
                // The tapped cell gets the tap event first. A synthetic left-button MouseUp then
                // follows, with the cell's frame X and Y as the event point.
                cell.CellTappedEventFromTable(e);

                // OnMouseUp acts on CurrentActiveCell, the cell from the last mouse press, which
                // need not be the tapped cell.
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0));
            }

            base.OnTap(e);
        }

        /// <summary>
        /// ucTable的鼠标单击动作
        /// </summary>
        private TableCell CurrentActiveCell = null;

        /// <summary>
        /// The pressed cell is remembered for OnMouseUp. Only cells with a click handler attached
        /// get the press and a redraw. Drawing uses the frame directly, so it must already exist
        /// from a paint.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Point framPt = ClientPointToFrame(new Point(e.X, e.Y));
            CurrentActiveCell = GetCellFromFramePoint(framPt.X, framPt.Y);

            if (CurrentActiveCell != null && CurrentActiveCell.IsOnTableCellClickNotNull)
            {
                CurrentActiveCell.CellOnMouseDown(e);

                Graphics g = Graphics.FromImage(Frame);

                Rectangle invalidateRect = CurrentActiveCell.OnDraw(g, Handle);

                InvalidateFrame(invalidateRect);

                g.Dispose();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The release goes to the cell from the last press, even if the pointer has moved
            // since. CurrentActiveCell is not cleared here, so a later MouseUp, such as the one
            // OnTap raises, reaches the same cell again.
            if (CurrentActiveCell != null && CurrentActiveCell.IsOnTableCellClickNotNull)
            {
                CurrentActiveCell.CellOnMouseUp(e);

                Graphics g = Graphics.FromImage(Frame);

                Rectangle invalidateRect = CurrentActiveCell.OnDraw(g, Handle);

                InvalidateFrame(invalidateRect);

                g.Dispose();
            }

            base.OnMouseUp(e);
        }
    }
}
