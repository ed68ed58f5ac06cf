/*
 * Draws a scrollable, touch-driven table control. The column head and rows are drawn once into an
 * off-screen bitmap in frame coordinates, and each paint copies the part picked by the two
 * scroller positions and the padding onto the client area. Adding a column or removing rows
 * increases a modification counter, so the next OnPaint rebuilds the whole bitmap and resets the
 * scroll ranges. Text, colour and merge changes instead draw straight into the existing bitmap and
 * copy only the changed rectangle to the screen through InvalidateFrame. Window gesture messages
 * reach OnGesture, which moves the scrollers, and the scrollers call back OnHScrolling or
 * OnVScrolling to show each new position at once. With ColumnHeadAlwaysVisible set, the head band
 * stays fixed while the rows scroll below it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using LANTAFEN.Resources;
using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Holds the frame bitmap, the head and rows drawn into it, and the two scrollers whose
    /// positions select the visible window of that bitmap.
    /// </summary>
    public class ucTable:ucBaseControl
    {
        #region Event

        public delegate void OnTableCellClickedEventHandler(ucTable table, TableCell cell);
        public event OnTableCellClickedEventHandler OnTableCellClicked;

        #endregion

        #region Fields and Properties

        // Use Bitmap as frame buffer
        private Bitmap frame = null;
        /// <summary>
        /// Assigning a new bitmap disposes the previous one first, so no caller may keep drawing on
        /// an old frame after replacing it. Assigning null frees the buffer, and because
        /// OnDrawFrameBuffer checks for null, the next paint builds a fresh one.
        /// </summary>
        protected Bitmap Frame
        {
            get
            {
                return frame;
            }
            set
            {
                // release old frame
                if (frame != null)
                {
                    // Errors from Dispose are ignored, so the new value is still stored below.
                    try
                    {
                        frame.Dispose();
                        frame = null;
                    }
                    catch { }
                }
                frame = value;
            }
        }

        // Scrollers
        private AnimationScroller _HScroller = null;
        /// <summary>
        /// Horizontal scroller. Its Pos is the frame X shown at the left edge of the scrolling
        /// window. Only the constructors replace it.
        /// </summary>
        public AnimationScroller HScroller
        {
            get{return _HScroller;}
            private set { _HScroller = value; }
        }
        private AnimationScroller _VScroller = null;
        /// <summary>
        /// Vertical scroller. Its Pos is the frame Y offset of the scrolling window; with a fixed
        /// head, ScrollFrame takes the rows from frame Y ColumnHeadHeight + 1 + Pos.
        /// </summary>
        public AnimationScroller VScroller
        {
            get{return _VScroller;}
            private set { _VScroller = value; }
        }

        // Flags
        private bool _ColumnHeadAlwaysVisible = false;
        private bool enabled = false;

        // Settings
        private int _PaddingLeft = 0;
        private int _PaddingTop = 2;
        /// <summary>
        /// Height used by the AddRow overloads that take no height.
        /// </summary>
        private int defaultRowHeight = 30;

        // Border styles
        private Color borderColor = ThemesManager.Theme.TableDefaultBordersClr;
        /// <summary>
        /// Setting it also overwrites HeadBorderClr and RowBorderClr. Columns and rows are given
        /// these colours as values when they are added, so they pick up only what is set before
        /// they are created.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                this.HeadBorderClr = value;
                this.RowBorderClr = value;
            }
        }
        /// <summary>
        /// Windows Forms designer pattern: the property is written to designer code only when this
        /// returns true, here when it differs from the theme's default border colour.
        /// </summary>
        private bool ShouldSerializeBorderColor()
        {
            return borderColor != ThemesManager.Theme.TableDefaultBordersClr;
        }
        private Color headBorderClr = ThemesManager.Theme.TableDefaultBordersClr;
        public Color HeadBorderClr
        {
            get { return headBorderClr; }
            set { headBorderClr = value; }
        }
        /// <summary>
        /// Always false, so the designer never writes HeadBorderClr; the constructor takes it from
        /// the theme instead.
        /// </summary>
        private bool ShouldSerializeHeadBorderClr()
        {
            return false;
        }
        private int headBorderWidth = 1;
        public int HeadBorderWidth
        {
            get { return headBorderWidth; }
            set { headBorderWidth = value; }
        }
        /// <summary>
        /// AddColumn builds each head cell its own Font from this font's name, size and style.
        /// </summary>
        private Font headFont = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
        public Font HeadFont
        {
            get { return headFont; }
            set { headFont = value; }
        }
        private Color rowBorderClr = ThemesManager.Theme.TableDefaultBordersClr;
        public Color RowBorderClr
        {
            get { return rowBorderClr; }
            set { rowBorderClr = value; }
        }
        private int rowBorderWidth = 1;
        public int RowBorderWidth
        {
            get { return rowBorderWidth; }
            set { rowBorderWidth = value; }
        }
        /// <summary>
        /// AddRow and MergeCells build each row or merged cell its own Font from this font's name,
        /// size and style.
        /// </summary>
        private Font rowFont = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
        public Font RowFont
        {
            get { return rowFont; }
            set { rowFont = value; }
        }

        // Flags 

        // Flag - indicates whether column head is always visible
        public bool ColumnHeadAlwaysVisible
        {
            get { return _ColumnHeadAlwaysVisible; }
            set { _ColumnHeadAlwaysVisible = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        /// <summary>
        /// Serialized only when set to true.
        /// </summary>
        private bool ShouldSerializeColumnHeadAlwaysVisible()
        {
            return _ColumnHeadAlwaysVisible;
        }
        /// <summary>
        /// Always false, so the designer never writes Enabled.
        /// </summary>
        private bool ShouldSerializeEnabled()
        {
            return false;
        }

        // Settings
        public int PaddingLeft
        {
            get { return _PaddingLeft; }
            set { _PaddingLeft = value; }
        }
        public int PaddingTop
        {
            get { return _PaddingTop; }
            set { _PaddingTop = value; }
        }
        
        // Table Column Head
        private TableColumnHead _ColumnHead = null;
        /// <summary>
        /// Created on first access, so reading ColumnHead, ColumnHeadHeight or TableContentWidth
        /// never returns null from this getter.
        /// </summary>
        public TableColumnHead ColumnHead
        {
            get
            {
                if (_ColumnHead == null)
                {
                    _ColumnHead = new TableColumnHead(0, 0, 36);
                }
                return _ColumnHead;
            }
            private set { _ColumnHead = value; }
        }
        /// <summary>
        /// Drives where GetRowFrameY places the first row and where GetCellFromFramePoint splits
        /// head from rows.
        /// </summary>
        public int ColumnHeadHeight
        {
            get 
            {
                return ColumnHead.Height;
            }
            set { ColumnHead.Height = value; }
        }
        public TableCell AddColumn(string columnHeadText, int width)
        {
            return AddColumn(columnHeadText, width, Color.Empty, Color.Empty);
        }
        /// <summary>
        /// Appends a head cell with a copy of HeadFont, centred, and the head border settings. It
        /// then resizes the scroll ranges for the new content width and increases modifiedNumber so
        /// the next paint redraws the whole frame. Rows that already exist are not touched here.
        /// </summary>
        public TableCell AddColumn(string columnHeadText, int width, 
            Color textClr, Color backClr)
        {
            TableCell headCell = ColumnHead.AddColumn(columnHeadText, width, 
                new Font(HeadFont.Name, HeadFont.Size, HeadFont.Style),
                Alignment.MiddleCenter, HeadBorderClr, HeadBorderWidth, textClr, backClr);
            this.ReSetScrollInfo(TableContentWidth, TableContentHeight);
            ++modifiedNumber;
            return headCell;
        }
        /// <summary>
        /// Looks the head cell up by head row and column and ignores a missing one. With a frame,
        /// the cell draws itself into it and the returned rectangle is copied to the screen.
        /// Without one, SetText gets no Graphics and no handle, and drawing waits until
        /// OnDrawFrameBuffer builds the frame.
        /// </summary>
        public void SetColumnHeadCellText(int rowNum, int colNum, string text, Color textColor)
        {
            TableCell cell = ColumnHead[rowNum, colNum];
            if (cell != null)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    Rectangle invalidRect = cell.SetText(g, this.Handle, text, null, textColor, Color.Empty);
                    g.Dispose();
                    InvalidateFrame(invalidRect);
                }
                else
                {
                    cell.SetText(null, IntPtr.Zero, text, null, textColor, Color.Empty);
                }
            }
        }
        public void SetColumnHeadCellText(int rowNum, int colNum, string text)
        {
            SetColumnHeadCellText(rowNum, colNum, text, Color.Empty);
        }

        // Table Row Height
        public int DefaultRowHeight
        {
            get { return defaultRowHeight; }
            set { defaultRowHeight = value; }
        }
        private bool ShouldSerializeDefaultRowHeight()
        {
            return defaultRowHeight != 24;
        }
        /// <summary>
        /// Returns where a row with index rowNumber starts, namely the bottom of the row before it
        /// (its Y plus Height). Zero, negative or too-large numbers give the bottom of the column
        /// head. Example: head at Y 0 with height 36 and rows of 30 give 36 for index 0, 66 for
        /// index 1 and 96 for index 2.
        /// </summary>
        public int GetRowFrameY(int rowNumber)
        {
            if (rowNumber - 1 < this.Rows.Count && rowNumber >= 1)
            {
                return this.Rows[rowNumber - 1].Y + this.Rows[rowNumber - 1].Height;
            }
            return this.ColumnHead.Y + this.ColumnHeadHeight;
        }
        public int TableContentWidth
        {
            // Equal to the head width, so a table with no columns is 0 wide.
            get { return ColumnHead.Width; }
        }
        public int TableContentHeight
        {
            get 
            {
                // Head height plus every row's height. Example: head 36 and three rows of 30 give
                // 126.
                int height = ColumnHeadHeight;
                foreach (var row in Rows)
                {
                    height += row.Height;
                }
                return height;
            }
        }
        // The width of the actual table excluding scroll bars
        public int TotalWidth
        {
            get
            { 
                return this.TableContentWidth + this.PaddingLeft;
            }
        }
        // The height of the actual table excluding scroll bars
        public int TotalHeight
        {
            get 
            {
                // Adds PaddingTop and one pixel for the bottom border line.
                return this.TableContentHeight + this.PaddingTop + 1;
            }
        }

        // Scrolling window top
        private int ScrollWindowTop
        {
            get
            {
                // With a fixed head, the scrolling rows start one pixel below the head, so
                // PaddingTop 2 and head 36 give 39. Otherwise everything scrolls from PaddingTop.
                if (ColumnHeadAlwaysVisible)
                {
                    return PaddingTop + ColumnHeadHeight + 1;
                }
                else
                {
                    return PaddingTop;
                }
            }
        }
        // Scrolling window left
        private int ScrollWindowLeft
        {
            get
            {
                return PaddingLeft;
            }
        }

        // Table Rows
        private List<TableRow> rows = new List<TableRow>();
        /// <summary>
        /// The live list is exposed. Rows added to it directly skip AddRow's positioning, numbering
        /// and drawing.
        /// </summary>
        public List<TableRow> Rows
        {
            get
            {
                return rows;
            }
        }
        /// <summary>
        /// Places the new row at index Count, with X PaddingLeft and Y from GetRowFrameY(Count),
        /// which puts it directly under the last row. It gets a copy of RowFont and is appended to
        /// the list. When a frame exists, the row is drawn into it at once rather than waiting for
        /// a full rebuild. Without a frame, OnDrawFrameBuffer draws it later along with all the
        /// other rows.
        /// </summary>
        public TableRow AddRow(int rowHeight,
            Color textColor, Color backColor,
            params string[] colTexts)
        {
            int rowNumber = this.Rows.Count;
            TableRow row = new TableRow(rowNumber,
                this.PaddingLeft,
                this.GetRowFrameY(rowNumber),
                rowHeight,
                this.ColumnHead,
                new Font(RowFont.Name, RowFont.Size, RowFont.Style),
                Alignment.MiddleCenter, RowBorderClr, RowBorderWidth, textColor, backColor,
                colTexts);
            this.Rows.Add(row);

            // Re-paint frame if possible
            if (Frame != null)
            {
                // Re-create frame buffer if needed
                int tblHeight = this.TableContentHeight;
                // OnDrawFrameBuffer builds the frame twice as tall as the content, so there is
                // usually room. Once rows outgrow it, a bitmap of double height and equal width
                // receives the old image, and assigning Frame disposes the old bitmap. Example: a
                // frame 253 high with content reaching 256 becomes 506 high.
                if (Frame.Height < tblHeight)
                {
                    Bitmap bmpNewFrame = new Bitmap(Frame.Width, Frame.Height * 2);
                    Graphics g = Graphics.FromImage(bmpNewFrame);
                    g.DrawImage(Frame, 0, 0);
                    row.OnDraw(g, this.Handle);
                    g.Dispose();

                    Frame = bmpNewFrame;
                }
                else
                {
                    Graphics g = Graphics.FromImage(Frame);
                    g.DrawImage(Frame, 0, 0);
                    row.OnDraw(g, this.Handle);
                    g.Dispose();
                }
                // The vertical range must grow to the new height so the row can be scrolled to.
                // Then only the row's rectangle is copied to the screen.
                this.ReSetScrollInfo(TableContentWidth, tblHeight);
                InvalidateFrame(row.Rect);
            }

            // Return 
            return row;
        }
        /// <summary>
        /// Uses DefaultRowHeight and Color.Empty for both colours.
        /// </summary>
        public TableRow AddRow(params string[] colTexts)
        {
            return AddRow(this.DefaultRowHeight, colTexts);
        }
        public TableRow AddRow(int rowHeight, params string[] colTexts)
        {
            return AddRow(rowHeight, Color.Empty, Color.Empty, colTexts);
        }
        public TableRow AddRow(Color textColor, Color backColor, params string[] colTexts)
        {
            return AddRow(this.DefaultRowHeight, textColor, backColor, colTexts);
        }
        /// <summary>
        /// Passes a null text array for each row. When a frame exists, every added row is drawn and
        /// the scroll info reset one by one.
        /// </summary>
        public void AddEmptyRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddRow(null);
            }
        }
        public void AddEmptyRows(int count, int rowHeight, Color textColor, Color backColor)
        {
            for (int i = 0; i < count; i++)
            {
                AddRow(rowHeight, textColor, backColor, null);
            }
        }
        public void SetCellText(int rowNum, int colNum, string text)
        {
            SetCellText(rowNum, colNum, text, Color.Empty);
        }
        /// <summary>
        /// An out-of-range row or column gives a null cell from the indexer, which the final
        /// overload ignores.
        /// </summary>
        public void SetCellText(int rowNum, int colNum, string text, Color textColor)
        {
            SetCellText(this[rowNum, colNum], text, textColor);
        }
        public void SetCellText(TableCell cell, string text, Color textColor)
        {
            SetCellText(cell, text, null, textColor, Color.Empty, true);
        }
        public void SetCellText(TableCell cell, string text, Color textColor, bool isInvalidate)
        {
            SetCellText(cell, text, null, textColor, Color.Empty, isInvalidate);
        }
        /// <summary>
        /// Draws the new text into the frame when one exists. Passing false for isInvalidate leaves
        /// the screen unchanged, so several cells can be changed before one call such as
        /// InvalidateRow. Without a frame, the cell gets no Graphics and no handle, and drawing
        /// waits for the next frame build.
        /// </summary>
        public void SetCellText(TableCell cell, string text, Font font, Color textColor, Color backColor, 
            bool isInvalidate)
        {
            if (cell!=null)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    Rectangle invalidRect = cell.SetText(g, this.Handle, text, font, textColor, backColor);
                    g.Dispose();
                    if (isInvalidate)
                    {
                        InvalidateFrame(invalidRect);
                    }
                }
                else
                {
                    cell.SetText(null, IntPtr.Zero, text, font, textColor, backColor);
                }
            }
        }
        /// <summary>
        /// Set text, font color, back color and font of the specified cell.
        /// </summary>
        /// <param name="cell">specified cell</param>
        /// <param name="text">text to be set</param>
        /// <param name="forecolor">text color</param>
        /// <param name="backcolor">text back color</param>
        /// <param name="textFont">text font</param>
        public void SetCellInfo(TableCell cell, string text, 
            Color forecolor, Color backcolor, Font textFont)
        {
            if (cell != null)
            {
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    // The font is put on the cell before SetText, which then receives null for its
                    // font argument. A null textFont leaves cell.Font unchanged.
                    if (textFont != null)
                        cell.Font = textFont;
                    Rectangle invalidRect = cell.SetText(g, this.Handle, text, null, forecolor, backcolor);
                    InvalidateFrame(invalidRect);
                }
                else
                {
                    if (textFont != null)
                        cell.Font = textFont;
                    cell.SetText(null, IntPtr.Zero, text, null, forecolor, backcolor);
                }
            }
        }
        public void SetTableCellColor(int rowNum, int colNum, Color textColor)
        {
            // Passes null as the text together with the new colour.
            SetCellText(rowNum, colNum, null, textColor);
        }
        public void SetRowText(int rowNum, string[] cellTexts, Font font, Color textColor, Color backColor)
        {
            // Row numbers at or past the end, and tables with no columns, are ignored. Otherwise
            // the row is redrawn and always invalidated.
            if (rowNum < rows.Count)
            {
                if (ColumnHead.Count > 0)
                {
                    TableRow row = this.Rows[rowNum];
                    SetRowText(row, cellTexts, font, textColor, backColor, true);
                }
            }
        }
        /// <summary>
        /// Works like SetCellText for a whole row: it draws into the frame when one exists, and
        /// isInvalidate decides whether the changed area reaches the screen now.
        /// </summary>
        public void SetRowText(TableRow row, string[] cellTexts, Font font, Color textColor, Color backColor, 
            bool isInvalidate)
        {
            if (row != null)
            {
                if (ColumnHead.Count > 0)
                {
                    if (Frame != null)
                    {

                        Graphics g = Graphics.FromImage(Frame);
                        Rectangle invalidRect = row.SetText(g, this.Handle, cellTexts, font, textColor, backColor);
                        g.Dispose();
                        if (isInvalidate)
                        {
                            InvalidateFrame(invalidRect);
                        }
                    }
                    else
                    {
                        row.SetText(null, IntPtr.Zero, cellTexts, font, textColor, backColor);
                    }
                }
            }
        }
        public void InvalidateRow(TableRow row)
        {
            // Copies the row's current frame area to the screen, for use after changes made with
            // isInvalidate false.
            InvalidateFrame(row.Rect);
        }
        /// <summary>
        /// Scrolls vertically just enough to show the row, leaving a margin of 5 pixels. A row that
        /// is already fully visible leaves the position unchanged.
        /// </summary>
        public void EnableRowVisible(TableRow row)
        {
            if (row != null)
            {
                Point p = FramePointToClient(new Point(row.X, row.Y));
                if (p.Y < (ColumnHeadAlwaysVisible ? ScrollWindowTop : 0))
                {
                    // The row's top is above the visible top, so it is scrolled to just under it.
                    // Example: fixed head 36 and row Y 66 give Pos 66 - 36 - 5 = 25, which shows
                    // the row at client Y 43, below ScrollWindowTop 39 when PaddingTop is 2.
                    VScroller.Pos = row.Y - (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0) - 5;
                    this.Invalidate();
                }
                else if (p.Y + row.Height > ScrollWindowTop + VScroller.ScrollInfo.nPage)
                {
                    // The row's bottom is past the end of the visible page, so it is scrolled up
                    // into view. Example: fixed head 36, page 200, row Y 336 and height 30 give
                    // Pos 336 + 30 + 1 - 36 - 200 + 5 = 136.
                    VScroller.Pos = (row.Y + row.Height + 1) - 
                        (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0) - VScroller.ScrollInfo.nPage + 5;
                    this.Invalidate();
                }
            }
        }
        public void RemoveRow(int rowNum)
        {
            // The index must be valid, or the list indexer throws. Nothing here draws or
            // invalidates: increasing modifiedNumber makes the next paint rebuild the frame and
            // scroll range from the shifted rows. Example: removing row 1 of height 30 moves row 2
            // from Y 96 to 66 and renumbers it 1.
            TableRow removed = this.Rows[rowNum];
            this.Rows.RemoveAt(rowNum);
            // The rows below move up into the removed row's place and take its number onwards.
            for (int i = rowNum; i < this.Rows.Count; i++)
            {
                this.Rows[i].Y -= removed.Height;
                this.Rows[i].Number = i;
            }
            // Disposed only after the loop has used its Height.
            removed.Dispose();
            ++modifiedNumber;
        }
        public void RemoveAllRows()
        {
            // Keeps the column head. Setting Frame to null disposes the bitmap so the next paint
            // rebuilds it, and both scroll positions return to 0.
            this.Rows.Clear();
            this.Frame = null;
            ++modifiedNumber;
            this.HScroller.Pos = 0;
            this.VScroller.Pos = 0;
        }
        private TableCell GetCellFromFramePoint(int frameX, int frameY)
        {
            // Frame Y below ColumnHeadHeight counts as the head band. A cell matches when cell.X <
            // x <= cell.X + Width, so a point on a shared edge belongs to the left cell. Example:
            // cells at X 0 width 100 and X 100 width 80 give the first cell for x 100, the second
            // for x 101, and none for x 0.
            if (frameY < ColumnHeadHeight)
            {
                foreach (var cell in ColumnHead.HeadCells)
                {
                    if (cell.X < frameX && cell.X + cell.Width >= frameX)
                    {
                        return cell;
                    }
                }
            }
            else
            {
                foreach (TableRow row in Rows)
                {
                    if (row.Y < frameY && row.Y + row.Height >= frameY)
                    {
                        foreach (TableCell cell in row)
                        {
                            if (cell.X < frameX && cell.X + cell.Width >= frameX)
                            {
                                return cell;
                            }
                        }
                        // The search stops at the first row containing the Y, so a point past that
                        // row's last cell returns null.
                        break;
                    }
                }
            }
            return null;
        }
        private TableCell GetCellFromClientPoint(int x, int y)
        {
            // Maps client to frame coordinates first, so scrolling and a fixed head are taken into
            // account.
            Point framePt = ClientPointToFrame(new Point(x, y));
            return GetCellFromFramePoint(framePt.X, framePt.Y);
        }
        /// <summary>
        /// Merge cells
        /// </summary>
        /// <param name="cell">Start cell</param>
        public MergedTableCell MergeCells(TableCell cell, int rowCount, int colCount)
        {
            // Needs more than one cell. The block starts at the given cell's row and column, and
            // positions beyond the table come back null from the indexer and are passed on as null
            // entries. The merged cell gets a copy of RowFont and the row border settings, and it
            // is drawn at once when a frame exists; modifiedNumber is not changed.
            if (cell != null && rowCount * colCount > 1)
            {
                TableCell[,] cells = new TableCell[rowCount, colCount];
                int r1 = cell.RowNumber;
                int c1 = cell.ColumnNumber;
                for (int r = 0; r < rowCount; r++)
                {
                    for (int c = 0; c < colCount; c++)
                    {
                        cells[r,c] = this[r + r1, c + c1];
                    }
                }

                MergedTableCell mergedCell = new MergedTableCell(cell.Text, cells,
                    new Font(this.RowFont.Name, this.RowFont.Size, this.RowFont.Style),
                    Alignment.MiddleCenter, this.RowBorderClr, this.RowBorderWidth);

                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    mergedCell.OnDraw(g, this.Handle);
                    g.Dispose();
                    this.InvalidateFrame(mergedCell.Rect);
                }

                return mergedCell;
            }
            return null;
        }
        public MergedTableCell MergeCells(int startRowNumber, int startColNumber,
            int endRowNumber, int endColNumber)
        {
            // Corners may be given in any order and are sorted first. Example: (3, 2, 1, 0)
            // becomes rows 1 to 3 and columns 0 to 2, a 3 by 3 merge starting at cell [1, 0].
            if (startRowNumber > endRowNumber)
            {
                int temp = startRowNumber;
                startRowNumber = endRowNumber;
                endRowNumber = temp;
            }
            if (startColNumber > endColNumber)
            {
                int temp = startColNumber;
                startColNumber = endColNumber;
                endColNumber = temp;
            }

            TableCell cell = this[startRowNumber, startColNumber];
            return MergeCells(cell, (endRowNumber - startRowNumber) + 1,
                (endColNumber - startColNumber) + 1);
        }
        public void SplitMergedCell(int rowNumber, int colNumber)
        {
            TableCell cell = this[rowNumber, colNumber];
            // Acts only on a cell that belongs to a merge. The merged rectangle is read before
            // Split, so the whole area the merge covered is copied back to the screen afterwards.
            if (cell != null && cell.MergedCell != null)
            {
                Rectangle frameRect = cell.MergedCell.Rect;
                if (Frame != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    cell.MergedCell.Split(g, this.Handle);
                    g.Dispose();
                    InvalidateFrame(frameRect);
                }
                else
                {
                    cell.MergedCell.Split(null, IntPtr.Zero);
                }
            }
        }
        // Clear table
        public void Clear()
        {
            // release resources
            foreach (TableRow row in Rows)
            {
                if (row!=null)
                {
                    row.Dispose();
                }
            }

            // clear 
            this.Rows.Clear();
            // Unlike RemoveAllRows, this also disposes each row and empties the column head, but
            // it leaves Frame and modifiedNumber as they are.
            this.ColumnHead.Clear();
            this.HScroller.Pos = 0;
            this.VScroller.Pos = 0;
        }


        /// <summary>
        /// Get a cell by row number and column number
        /// </summary>
        public TableCell this[int row, int column]
        {
            get
            {
                // An out-of-range row or column gives null instead of throwing, and the setter
                // ignores such positions. Columns are bounded by the head's count, not by each
                // row's own cells.
                if (row >= 0 && row < Rows.Count
                    && column >= 0 && column < ColumnHead.Count)
                {
                    return Rows[row][column];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (row >= 0 && row < Rows.Count
                    && column >= 0 && column < ColumnHead.Count)
                {
                    Rows[row][column] = value;
                }
            }
        }
        /// <summary>
        /// Get a row by row number
        /// </summary>
        public TableRow this[int row]
        {
            get
            {
                // Row numbers at or past the end give null, and the setter ignores them.
                if (row < Rows.Count)
                {
                    return Rows[row];
                }
                return null;
            }
            set
            {
                if (row < Rows.Count)
                {
                    Rows[row] = value;
                }
            }
        }

        /// <summary>
        /// Return total row amounts in the table
        /// </summary>
        public int RowCount
        {
            get { return Rows.Count; }
        }

        #endregion

        /// <summary>
        /// Theme colours are applied through the properties, so BorderColor first sets all three
        /// border colours and HeadBorderClr then overrides the head's. The scrollers are given the
        /// control's handle, its size at construction time, and OnHScrolling and OnVScrolling as
        /// callbacks. ReSetScrollInfo sets their ranges from the content later.
        /// </summary>
        public ucTable()
            : base()
        {
            this.SuspendLayout();
            Frame = null;
            BackColor = ThemesManager.Theme.TableBackClr;
            ForeColor = ThemesManager.Theme.TableForeClr;
            BorderColor = ThemesManager.Theme.TableBorderClr;
            HeadBorderClr = ThemesManager.Theme.TableHeadBorderClr;
            this.HScroller = new AnimationScroller(false, Handle,
                Width, 0, Width, OnHScrolling);
            this.VScroller = new AnimationScroller(true, Handle,
                Height, 0, Height, OnVScrolling);
        }

        /// <summary>
        /// A table scrolled by the given scrollers (a null one: its own), so that tables sharing a
        /// scroller move together.
        /// </summary>
        public ucTable(AnimationScroller hScroller, AnimationScroller vScroller)
            : this()
        {
            if (hScroller != null)
                HScroller = hScroller;
            if (vScroller != null)
                VScroller = vScroller;
        }

        private void ReSetScrollInfo(int tableWidth, int tableHeight)
        {
            // With a fixed head, the vertical bar sits at the right edge below the head, and its
            // extent leaves out the head height. Example: Height 300, PaddingTop 2, head 36 and
            // ten rows of 30 pass a visible height of 261 and a content height of 336 + 1 - 36 =
            // 301. Without a fixed head, the bar is placed at the origin and the whole height
            // scrolls.
            if (this.ColumnHeadAlwaysVisible)
            {
                VScroller.Location = new Point(Width - 2, ScrollWindowTop);
                VScroller.SetScrollInfo(Height - ScrollWindowTop, 
                    0, tableHeight + 1 - ColumnHeadHeight);
            }
            else
            {
                VScroller.Location = Point.Empty;
                VScroller.SetScrollInfo(Height - ScrollWindowTop, 0, tableHeight + 1);
            }
            // The horizontal window is the width minus the left padding, against the content
            // width.
            HScroller.SetScrollInfo(Width - ScrollWindowLeft, 0, tableWidth);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Frees the frame, head and rows only when disposing. Any exception while
                // releasing them is swallowed so that base.Dispose still runs.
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
                        foreach (var row in rows)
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
            catch (Exception)
            {
            }
            base.Dispose(disposing);
        }
        
        public Point FramePointToClient(Point framePt)
        {
            // Frame and client coordinates differ by the scroll position and the padding. Example:
            // with PaddingTop 2 and vertical position 100, frame Y 130 maps to client Y 32, and
            // ClientPointToFrame maps it back unless the fixed column head covers that point.
            int newX = framePt.X - HScroller.Pos + PaddingLeft;
            int newY = framePt.Y - VScroller.Pos + PaddingTop;
            return new Point(newX, newY);
        }
        public Point ClientPointToFrame(Point clientPt)
        {
            int paddingLeft = PaddingLeft;
            int newX =  clientPt.X + HScroller.Pos - paddingLeft;
            int newY = clientPt.Y + VScroller.Pos - PaddingTop;
            // Inside a fixed head band, the vertical scroll is ignored so the point maps onto the
            // head at the top of the frame. Example: PaddingTop 2 and head 36 map client Y 20 to
            // frame Y 18 at any scroll position.
            if (ColumnHeadAlwaysVisible && clientPt.Y < PaddingTop + ColumnHeadHeight)
            {
                newY = clientPt.Y - PaddingTop;
            }
            return new Point(newX, newY);
        }
        // Convert a client rectangle to frame rectangle
        public Rectangle ClientRectToFrame(Rectangle clientRect)
        {
            // Only the location is mapped; width and height stay the same because both mappings
            // are plain offsets.
            Point newLocation = ClientPointToFrame(clientRect.Location);
            return new Rectangle(newLocation.X, newLocation.Y,
                clientRect.Width, clientRect.Height);
        }
        // Convert a framw rectangle to client rectangle
        public Rectangle FrameRectToClient(Rectangle frameRect)
        {
            Point newRectLocation = FramePointToClient(frameRect.Location);
            return new Rectangle(newRectLocation.X, newRectLocation.Y, 
                frameRect.Width, frameRect.Height);
        }

        /// <summary>
        /// Pushes a changed frame area to the screen at once, without waiting for a paint or
        /// rebuilding the frame. The area is clipped to the visible content region below the
        /// padding, and below the head when it is fixed. Example: PaddingTop 2 with a fixed head 36
        /// gives a region starting at client Y 38.
        /// </summary>
        public void InvalidateFrame(Rectangle rcFrame)
        {
            if (Frame != null)
            {
                // The fixed head is not part of the scrolling window, so a change there repaints
                // the whole control from the frame.
                if (ColumnHeadAlwaysVisible && rcFrame.Top < ColumnHeadHeight)
                {
                    this.Invalidate();
                    return;
                }
                // invalid client rectangle
                Rectangle rcClient = FrameRectToClient(rcFrame);

                // invalid visible rectangle of table content on client
                int topY = PaddingTop + (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0);
                Rectangle rcClientVisible = new Rectangle(PaddingLeft, topY, Width - PaddingLeft, Height - topY);

                if (rcClientVisible.IntersectsWith(rcClient))
                {
                    rcClient.Intersect(rcClientVisible);

                    if (!rcClient.IsEmpty)
                    {
                        // The clipped client rectangle is mapped back so that source and
                        // destination have the same size and match pixel for pixel.
                        Rectangle rcFrameToDraw = ClientRectToFrame(rcClient);

                        // draw minimized
                        Graphics g = CreateGraphics();

                        g.DrawImage(Frame,
                            rcClient, // destination rect
                            rcFrameToDraw, // source rect
                            GraphicsUnit.Pixel); // unit

                        g.Dispose();
                    }
                }
            }
        }

        #region Paint

        /// <summary>
        /// Does nothing and does not call the base, so a size change rebuilds neither the frame nor
        /// the scroll info here.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
        }

        #region On Gestures


        /// <summary>
        /// Gesture messages go to the parent when IsForwardingClickToParent is set and a parent
        /// exists; otherwise OnGesture handles them. A handled message returns zero and skips the
        /// default procedure. The left-button messages take no special path and reach the base like
        /// all others.
        /// </summary>
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            bool isConsumed = false;
            switch (msg)
            {
                case WM.GESTURE:
                    if (IsForwardingClickToParent && base.Parent != null)
                    {
                        Native.SendMessage(Parent.Handle, msg, wParam, lParam);
                        isConsumed = true;
                    }
                    else
                    {
                        isConsumed = OnGesture(lParam);
                    }
                    break;
                case WM.LBUTTONDOWN:
                case WM.LBUTTONUP:
                case WM.LBUTTONDBLCLK:
                    break;
            }
            if (isConsumed)
            {
                return IntPtr.Zero;
            }
            else
            {
                return base.DefWndProc(hWnd, msg, wParam, lParam);
            }
        }

        // gesture-starting point of X, Y
        private POINTS _PanStartPt = new POINTS();

        /// <summary>
        /// Composes in a full-size bitmap cleared to BackColor, so areas outside the frame image
        /// show the back colour and the screen receives a single DrawImage. OnDrawFrameBuffer must
        /// run before ScrollFrame, which reads Frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // create buffer
            Bitmap frmBuffer = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(frmBuffer);
            g.Clear(BackColor);

            // draw frame bufer
            OnDrawFrameBuffer();
            // scroll frame
            ScrollFrame(g, HScroller.Pos, VScroller.Pos);
            // output to client
            e.Graphics.DrawImage(frmBuffer, 0, 0);

            // release
            frmBuffer.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Left empty so nothing erases the client separately; OnPaint covers the whole area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        // scroll frame image according to scrolling positions
        private void ScrollFrame(Graphics g, int hPos, int vPos)
        {
            // The head band is copied from the top of the frame, shifted only horizontally, and
            // the rows come from below it, shifted by vPos. Example: head 36, PaddingTop 2 and
            // vPos 100 draw frame Y 137 at client Y 39.
            if (ColumnHeadAlwaysVisible)
            {
                // paint column head
                g.DrawImage(Frame, ScrollWindowLeft, PaddingTop, 
                    new Rectangle(hPos, 0, Width, ColumnHeadHeight + 1), GraphicsUnit.Pixel);
                // paint scrolling window
                g.DrawImage(Frame, ScrollWindowLeft, ScrollWindowTop,
                    new Rectangle(hPos, ColumnHeadHeight + 1 + vPos, Width, Height - (ColumnHeadHeight)),
                    GraphicsUnit.Pixel);

            }
            else
            {
                // paint all content
                g.DrawImage(Frame, ScrollWindowLeft, ScrollWindowTop,
                new Rectangle(hPos, vPos, Width, Height), GraphicsUnit.Pixel);
            }

        }

        // Modified numbers since last drawing. 
        // if equals 0, that means there's no modification on the table, then no
        // need to re-draw the frame
        private int modifiedNumber = 0;

        // draw frame buffer
        private void OnDrawFrameBuffer()
        {
            // Rebuilds the whole bitmap only when there is none or the structure changed since the
            // last build. Cell-level changes draw into the existing frame and don't come here.
            if (Frame == null || modifiedNumber > 0)
            {
                modifiedNumber = 0;

                int tblw = TableContentWidth;
                int tblh = TableContentHeight;

                // Width is the content width plus one. Height is twice the content height plus
                // one, but at least the control height, which leaves AddRow room to grow. Example:
                // content 126 high in a control 300 high gives 300; content 336 high gives 673.
                Frame = new Bitmap(tblw + 1, tblh * 2 + 1 < Height ? Height : tblh * 2 + 1);
                Graphics g = Graphics.FromImage(Frame);
                g.Clear(BackColor);

                // draw column head
                ColumnHead.OnDraw(g, this.Handle);

                // draw row
                foreach (var row in Rows)
                {
                    row.OnDraw(g, this.Handle);
                }

                // Scroll ranges are reset on every rebuild, which is how RemoveRow's height change
                // reaches the scrollers.
                ReSetScrollInfo(tblw, tblh);

                g.Dispose();
            }
        }

        #region update scrollers' positions according to gesture

        // process WM_GESTURE
        private bool OnGesture(IntPtr lParam)
        {
            // default value = true to disable native gesture processing
            bool ret = true;
            // gesture information structure
            GESTUREINFO gi = new GESTUREINFO();
            // The Windows gesture API requires cbSize to be set before GetGestureInfo fills the
            // structure.
            gi.cbSize = Marshal.SizeOf(gi);
            // call function to get gesture information
            Native.GetGestureInfo(lParam, ref gi);

            // switch on gesture's ID to process each gesture
            switch (gi.dwID)
            {
                case GID.PAN:
                    // A pan more up and down than sideways (and its begin) goes on to the parent
                    // when only the columns scroll.
                    bool sideways = (gi.dwFlags & GF.BEGIN) == 0 && Math.Abs(_PanStartPt.X - gi.ptsLocation.X) > Math.Abs(_PanStartPt.Y - gi.ptsLocation.Y);
                    // A begin message only records the start point. Because sideways is computed
                    // before this, a begin is never counted as sideways.
                    if ((gi.dwFlags & GF.BEGIN) != 0)
                    {
                        // starting point
                        _PanStartPt = gi.ptsLocation;
                    }
                    else if (gi.dwFlags == GF.NONE)
                    {
                        // dragging

                        // vertical dis and horizontal dis
                        int vDis = _PanStartPt.Y - gi.ptsLocation.Y;
                        // Distances run from the start point to the finger, so dragging up scrolls
                        // down. Example: start (100, 200) and current (110, 170) give vDis 30 and
                        // hDis -10.
                        int hDis = _PanStartPt.X - gi.ptsLocation.X;

                        // move to new position
                        if (VScroller.Scroll(vDis) | HScroller.Scroll(hDis))
                        {
                            // The non-short-circuit | lets both scrollers move. The start point is
                            // reset only when either Scroll call returns true, so after that the
                            // distances are measured from the new point.
                            _PanStartPt = gi.ptsLocation;
                        }
                    }
                    else if ((gi.dwFlags & GF.END) != 0 && (gi.dwFlags & GF.INERTIA) == 0)
                    {
                        // ending
                        VScroller.Scroll(_PanStartPt.Y - gi.ptsLocation.Y);
                    }
                    // scroller scrollable? 
                    ret = VScroller.Scrollable || (HScroller.Scrollable && sideways);
                    break;
                case GID.PRESSANDTAP:
                    // Direction and velocity are decoded from ullArguments by the Native helpers.
                    // An unknown direction returns early, and the gesture still counts as handled.
                    GID_SCROLL_DIR direction = Native.GetGIDScrollDirection(gi.ullArguments);
                    int velocity = Native.GetGIDScrollVelocity(gi.ullArguments);

                    AnimationScroller targetScroller;
                    SBCommand command;
                    switch (direction)
                    {
                        case GID_SCROLL_DIR.UP:
                        case GID_SCROLL_DIR.DOWN:
                            targetScroller = VScroller;
                            command = (direction == GID_SCROLL_DIR.UP) ? SBCommand.Up : SBCommand.Down;
                            break;
                        case GID_SCROLL_DIR.LEFT:
                        case GID_SCROLL_DIR.RIGHT:
                            targetScroller = HScroller;
                            command = (direction == GID_SCROLL_DIR.LEFT) ? SBCommand.Left : SBCommand.Right;
                            break;
                        default:
                            return ret;
                    }
                    // Starts the scroller's animation in that direction at the decoded velocity.
                    targetScroller.Start(command, velocity);

                    // sroller scrollable?  
                    ret = VScroller.Scrollable || HScroller.Scrollable;
                    break;
                case GID.TWOFINGERTAP:
                    // The gesture location is in screen coordinates and is converted to client
                    // coordinates for the event arguments.
                    Point tapLocation = this.PointToClient(
                        new Point((int)gi.ptsLocation.X, (int)gi.ptsLocation.Y));
                    OnTap(new GestureEventArgs(tapLocation.X, tapLocation.Y));
                    break;
                // These gestures are consumed with no action. Any other ID returns false and so
                // reaches the base window procedure.
                case GID.ZOOM:
                case GID.ROLLOVER:
                case GID.ROTATE:
                    break;
                default:
                    ret = false;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Ignored when the content doesn't need horizontal scrolling.
        /// </summary>
        public void SetHScrollPos(int hPos)
        {
            if (HScroller.Scrollable)
            {
                HScroller.Pos = hPos;
            }
        }
        /// <summary>
        /// Ignored when the content doesn't need vertical scrolling.
        /// </summary>
        public void SetVScrollPos(int vPos)
        {
            if (VScroller.Scrollable)
            {
                VScroller.Pos = vPos;
            }
        }
        /// <summary>
        /// Callback for the horizontal scroller. It renders the frame at the proposed position with
        /// the current vertical position, draws the scroll bar and copies the result straight to
        /// the screen. It returns false and draws nothing when the scroller can't scroll.
        /// </summary>
        public bool OnHScrolling(AnimationScroller scroller, int newPos)
        {
            if (scroller.Scrollable)
            {
                Graphics gFront = CreateGraphics();
                Bitmap frmBuffer = new Bitmap(Width, Height);
                Graphics g = Graphics.FromImage(frmBuffer);
                g.Clear(BackColor);

                ScrollFrame(g, newPos, VScroller.Pos);
                scroller.ShowScrollBar(g, true, newPos);
                // output to client
                gFront.DrawImage(frmBuffer, 0, 0);
                // release
                g.Dispose();
                frmBuffer.Dispose();
                gFront.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Vertical counterpart of OnHScrolling; it keeps the current horizontal position.
        /// </summary>
        public bool OnVScrolling(AnimationScroller scroller, int newPos)
        {
            if (scroller.Scrollable)
            {
                Graphics gFront = CreateGraphics();
                Bitmap frmBuffer = new Bitmap(Width, Height);
                Graphics g = Graphics.FromImage(frmBuffer);
                g.Clear(BackColor);

                ScrollFrame(g, HScroller.Pos, newPos);
                scroller.ShowScrollBar(g, true, newPos);
                // output to client
                gFront.DrawImage(frmBuffer, 0, 0);
                // release
                g.Dispose();
                frmBuffer.Dispose();
                gFront.Dispose(); 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subtracts the location of the control and of each ancestor in turn. Example: point (200,
        /// 150) with the control at (20, 30) inside a parent at (10, 10) that has no parent gives
        /// (170, 110).
        /// </summary>
        private static Point GetPositionInThisControl(Control con, Point p)
        {
            if (con!=null)
            {
                Point pos = new Point(p.X - con.Location.X, p.Y - con.Location.Y);
                if (con.Parent!=null)
                {
                    return GetPositionInThisControl(con.Parent, pos);
                }
                else
                {
                    return pos;
                }
            }
            else
            {
                return p;
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {   
            // Finds the cell from the current mouse position, converted to client and then frame
            // coordinates, not from e's coordinates.
            Point relativeToThisCtlPos = this.PointToClient(MousePosition);
            Point relativeToTablePos = ClientPointToFrame(relativeToThisCtlPos);
            TableCell curActiveCell = GetCellFromFramePoint(relativeToTablePos.X, relativeToTablePos.Y);
            if (curActiveCell != null)
            {
                // Inform the cell that it was taped
                curActiveCell.CellTappedEventFromTable(e);
                // Inform the table that the given cell was taped and processed its event
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, curActiveCell.X, curActiveCell.Y, 0));
            }
            base.OnTap(e);
        }

        /// <summary>
        /// Cell under the last mouse down, kept so that OnMouseUp acts on the same cell.
        /// </summary>
        private TableCell CurrentActiveCell = null;
        /// <summary>
        /// Only cells for which IsOnTableCellClickNotNull is true react. They receive the mouse
        /// down, are redrawn into Frame, and the redrawn area is copied to the screen.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Get Cell on mouse down
            Point p = ClientPointToFrame(new Point(e.X, e.Y));
            CurrentActiveCell = GetCellFromFramePoint(p.X, p.Y);
            if (CurrentActiveCell != null && CurrentActiveCell.IsOnTableCellClickNotNull)
            {
                CurrentActiveCell.CellOnMouseDown(e);
                // Re-paint cell 
                Graphics g = Graphics.FromImage(Frame);
                Rectangle invalidRect = CurrentActiveCell.OnDraw(g, Handle);
                this.InvalidateFrame(invalidRect);
                g.Dispose();
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Forwards the release to the cell chosen at mouse down and redraws it the same way. OnTap
        /// also calls this, passing the tapped cell's X and Y as the coordinates.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (CurrentActiveCell != null && CurrentActiveCell.IsOnTableCellClickNotNull)
            {
                CurrentActiveCell.CellOnMouseUp(e);
                // Re-paint cell 
                Graphics g = Graphics.FromImage(Frame);
                Rectangle invalidRect = CurrentActiveCell.OnDraw(g, Handle);
                this.InvalidateFrame(invalidRect);
                g.Dispose();
            }
            base.OnMouseUp(e);
        }

        #endregion
        #endregion
        #endregion
    }

}
