using System;
using System.Collections.Generic;
using System.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// The head row of a table: one cell per column, laid out left to right; the rows take their
    /// column positions and widths from these cells.
    /// </summary>
    public class TableColumnHead : BaseTableRow
    {
        public TableColumnHead(int x, int y, int height)
            : base(-1, x, y, height, true)
        {
        }

        public IEnumerable<TableCell> HeadCells
        {
            get { return Cells; }
        }

        /// <summary>
        /// The head has one row: row 0 gives the cell of the column, any other row null.
        /// </summary>
        public TableCell this[int row, int column]
        {
            get { return row == 0 ? this[column] : null; }
        }

        public TableCell AddColumn(string text, int width, Font font, Alignment alignment, Color borderClr, int borderWidth)
        {
            return AddColumn(text, width, font, alignment, borderClr, borderWidth, Color.Empty, Color.Empty);
        }

        public TableCell AddColumn(string text, int width, Font font, Alignment alignment, Color borderClr, int borderWidth, Color textClr, Color backClr)
        {
            TableCell cell = new TableCell(this, Count, X + Width, Y, width, Height, text, font, alignment, borderClr, borderWidth, textClr, backClr);
            Add(cell);
            return cell;
        }

        internal override void OnDraw(Graphics g, IntPtr handle)
        {
            foreach (TableCell cell in Cells)
            {
                cell.OnDraw(g, handle);
            }
        }
    }
}
