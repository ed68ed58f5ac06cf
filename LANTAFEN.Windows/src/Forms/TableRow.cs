/*
 * Models one table row as a collection of cells that knows its own position and size, and builds,
 * retexts and draws those cells. The abstract base keeps the row number, origin, height and
 * first-row flag, and derives the width from its cells. The concrete row creates one cell per
 * column of a column header and passes text, font, colors and border settings down to each cell.
 * Drawing and text updates go to the cells in collection order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Holds the row geometry and disposes of its cells. Subclasses supply the cells and override
    /// OnDraw, which draws nothing here.
    /// </summary>
    public abstract class BaseTableRow : TableCellCollection<TableCell>
    {
        /// <summary>
        /// Recomputed on every read as the sum of the current cell widths, so it is 0 for a row
        /// with no cells and follows any change to a cell's width.
        /// </summary>
        public int Width
        {
            get
            {
                int width = 0;
                foreach (BaseTableCell cell in this.Cells)
                {
                    width += cell.Width;
                }
                return width;
            }
        }
        int _Height;
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                }
            }
        }
        /// <summary>
        /// Stays -1 when a row is built through the height-only constructor.
        /// </summary>
        int _Number = -1;
        public int Number
        {
            get
            {
                return _Number; 
            }
            set
            {
                if (_Number != value)
                {
                    _Number = value;
                }
            }
        }
        int _X;
        public int X 
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
            }
        }
        int _Y;
        public int Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
            }
        }
        /// <summary>
        /// Combines the stored origin and height with the summed cell width: cells 40 and 60 wide,
        /// at (10,20) with height 25, give (10,20,100,25).
        /// </summary>
        public virtual Rectangle Rect
        {
            get { return new Rectangle(X,Y,Width,Height); }
        }
        public bool IsFristRow { get; private set; }
        public object BindingObject { get; set; }
       
        /// <summary>
        /// Creates an unnumbered row at the origin that is not the first row.
        /// </summary>
        protected BaseTableRow(int height)
            :this(-1,0,0,height, false)
        {

        }
        protected BaseTableRow(int rowNumber, int x, int y, int height, bool isFirstRow)
        {
            this.Number = rowNumber;
            this.Height = height;
            X = x;
            Y = y;
            IsFristRow = isFirstRow;
        }
        /// <summary>
        /// Cells are disposed only on an explicit dispose, skipping null entries, before the base
        /// collection releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach(BaseTableCell cell in this.Cells)
                {
                    if (cell != null)
                        cell.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        internal virtual void OnDraw(Graphics g, IntPtr handle)
        { 
        }
    }

    public class TableRow : BaseTableRow
    {
        int _Flag;
        public int Flag
        {
            get { return _Flag; }
            set
            {
                _Flag = value;
            }
        }
        /// <summary>
        /// Same as the next constructor, with Color.Empty for both the text and back color.
        /// </summary>
        public TableRow(int rowNum, int x, int y, int height, TableColumnHead columnHeader, Font font, Alignment aligment, Color borderClr,
            int borderWidth, params string[] columnTexts)
            : this(rowNum, x, y, height, false, columnHeader, font, aligment, borderClr, borderWidth, Color.Empty, Color.Empty, columnTexts)
        {
        }
        /// <summary>
        /// Public rows are never first rows; only the internal constructor can set that flag.
        /// </summary>
        public TableRow(int rowNum, int x, int y, int height, TableColumnHead columnHeader, Font font, Alignment aligment, Color borderClr,
            int borderWidth, Color textColor, Color backColor, params string[] columnTexts)
            : this(rowNum, x, y, height, false, columnHeader, font, aligment, borderClr, borderWidth, textColor, backColor, columnTexts)
        {
        }

        internal TableRow(int rowNum, int x, int y, int height, bool isFirstRow, TableColumnHead columnHeader, Font font, Alignment aligment, Color borderClr,
            int borderWidth, Color textColor, Color backColor, params string[] columnTexts)
            : base(rowNum, x, y, height, isFirstRow)
        {
            // The column header, not the text array, sets the cell count. With 3 columns and texts
            // {"a"}, the cells get "a", "" and "", and texts beyond the column count are dropped.
            int count = columnHeader.Count;
            for (int i = 0; i < count; i++)
            {
                string text = string.Empty;
                if (columnTexts != null && i < columnTexts.Length)
                {
                    text = columnTexts[i];
                }
                this.Add(new TableCell(this, columnHeader[i], text, font, aligment, borderClr, borderWidth, textColor, backColor));
            }
        }

        /// <summary>
        /// Cells past the end of cellTexts, or all cells when it is null, receive null text.
        /// Returns the row's rectangle, the same value as Rect, so the caller knows the area
        /// touched.
        /// </summary>
        public Rectangle SetText(Graphics g, IntPtr handle, string[] cellTexts, Font font, Color textColor, Color backColor)
        {
            int i = 0;
            int len = cellTexts != null ? cellTexts.Length : 0;
            
            foreach(TableCell cell in this.Cells)
            {
                cell.SetText(g, handle, i < len ? cellTexts[i] : null, font, textColor, backColor);
                i++;
            }
            return new Rectangle(X,Y,Width,Height);
        }

        /// <summary>
        /// Draws the cells in collection order, so a later cell paints over any overlap with an
        /// earlier one.
        /// </summary>
        internal override void OnDraw(Graphics g, IntPtr handle)
        {
            int i = 0;
            foreach (TableCell cell in this.Cells)
            {
                cell.OnDraw(g, handle);
                i++;
            }
        }
    }
}
