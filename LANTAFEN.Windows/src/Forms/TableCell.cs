using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 表格的一個儲存格。
    /// </summary>
    public class TableCell : BaseTableCell
    {
        private BaseTableRow _Row;
        private BaseTableCell _ColumnCell;

        private bool Active;

        private MergedTableCell _MergedCell;
        /// <summary>
        /// 該儲存格的資料列。
        /// </summary>
        public BaseTableRow Row { get { return _Row; } private set { _Row = value; } }
        /// <summary>
        /// 取得表格中的列值。
        /// </summary>
        public override int RowNumber
        {
            get
            {
                return Row == null ? base.RowNumber : Row.Number;
            }
        }
        /// <summary>
        /// 表格的直欄開頭之儲存格。
        /// </summary>
        public BaseTableCell ColumnCell { get { return _ColumnCell; } private set { _ColumnCell = value; } }
        /// <summary>
        /// 取得表格中直欄值。
        /// </summary>
        public override int ColumnNumber
        {
            get
            {
                return ColumnCell == null ? base.ColumnNumber : ColumnCell.ColumnNumber;
            }
        }
        /// <summary>
        /// 取得儲存格的X座標。
        /// </summary>
        public override int X
        {
            get
            {
                return ColumnCell == null ? base.X : ColumnCell.X;
            }
        }
        /// <summary>
        /// 取得儲存格的Y座標。
        /// </summary>
        public override int Y
        {
            get
            {
                return Row == null ? base.Y : Row.Y;
            }
        }
        /// <summary>
        /// 取得儲存格的高度。
        /// </summary>
        public override int Height
        {
            get
            {
                return Row == null ? base.Height : Row.Height;
            }
        }
        /// <summary>
        /// 取得儲存格的寬度。
        /// </summary>
        public override int Width
        {
            get
            {
                return ColumnCell == null ? base.Width : ColumnCell.Width;
            }
        }
        /// <summary>
        /// 該儲存格是否為合併狀態。
        /// </summary>
        public MergedTableCell MergedCell
        {
            get { return _MergedCell; }
            set { _MergedCell = value; }
        }



        #region Construct and Destruct



        ~TableCell()
        {

#if DEBUG
            System.Diagnostics.Debug.WriteLine(this.GetType().ToString() + " Dest");
#endif
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Row = null;
                ColumnCell = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 建立一個儲存格並指定其右列與直欄頭。
        /// </summary>
        /// <param name="row">儲存格的列。</param>
        /// <param name="columnHeadCell">儲存格的直欄頭。</param>
        /// <param name="text">儲存格的字串。</param>
        /// <param name="font">儲存格文字的字型。</param>
        /// <param name="aligment">儲存格文字的對齊方式。</param>
        /// <param name="borderClr">儲存格線條的顏色。</param>
        /// <param name="borderWidth">儲存格線條的寬度。</param>
        public TableCell(BaseTableRow row, BaseTableCell columnHeadCell, string text, Font font, Alignment aligment, Color borderClr, int borderWidth)
            : base(text, row == null ? -1 : row.Number, columnHeadCell == null ? -1 : columnHeadCell.ColumnNumber, 0, 0, 0, 0, font, aligment, borderClr, borderWidth)
        {
            Row = row;
            ColumnCell = columnHeadCell;
        }
        /// <summary>
        /// 建立一個儲存格並指定其右列與直欄頭。
        /// </summary>
        /// <param name="row">儲存格的列。</param>
        /// <param name="columnHeadCell">儲存格的直欄頭。</param>
        /// <param name="text">儲存格的字串。</param>
        /// <param name="font">儲存格文字的字型。</param>
        /// <param name="aligment">儲存格文字的對齊方式。</param>
        /// <param name="borderClr">儲存格線條的顏色。</param>
        /// <param name="borderWidth">儲存格線條的寬度。</param>
        /// <param name="textColor">儲存格文字的顏色。</param>
        /// <param name="backColor">儲存格的背景色。</param>
        public TableCell(BaseTableRow row, BaseTableCell columnHeadCell, string text, Font font, Alignment aligment, Color borderClr, int borderWidth, Color textColor, Color backColor)
            : base(text, row == null ? -1 : row.Number, columnHeadCell == null ? -1 : columnHeadCell.ColumnNumber, 0, 0, 0, 0, font, aligment, borderClr, borderWidth, textColor, backColor)
        {
            Row = row;
            ColumnCell = columnHeadCell;
        }
        /// <summary>
        /// 建立一個儲存格並指定其右列與寬和高。
        /// </summary>
        /// <param name="row"></param>
        /// <param name="colNum"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="aligment"></param>
        /// <param name="borderClr"></param>
        /// <param name="borderWidth"></param>
        /// <param name="textColor"></param>
        /// <param name="backColor"></param>
        public TableCell(BaseTableRow row, int colNum, int x, int y, int width, int height, string text, Font font, Alignment aligment, Color borderClr, int borderWidth, Color textColor, Color backColor)
            : base(text, row.Number, colNum, x, y, width, height, font, aligment, borderClr, borderWidth, textColor, backColor)
        {
            Row = row;
            ColumnCell = null;
        }
        /// <summary>
        /// 建立一個儲存格並指定其右列與直欄頭。 預設座標於(0, 0)， 寬、高為(0, 0)， 預設字型為Lucida Sans Unicode 12。
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnHeadCell"></param>
        /// <param name="text"></param>
        public TableCell(BaseTableRow row, BaseTableCell columnHeadCell, string text)
            : base(text, row == null ? -1 : row.Number, columnHeadCell == null ? -1 : columnHeadCell.ColumnNumber, 0, 0, 0, 0,
                   new Font("Lucida Sans Unicode", 12, FontStyle.Regular), Alignment.MiddleCenter, Color.LightGray, 1)
        {
            Row = row;
            ColumnCell = columnHeadCell;
        }
        #endregion
      /// <summary>
      /// 若此儲存格為空參考或是為TableCell.Empty，則將回傳true。
      /// </summary>
      /// <param name="cell"></param>
      /// <returns></returns>
        public static bool IsNullOrEmpty(TableCell cell)
        {
            if (cell == null || (object)cell == (object)Empty)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 覆寫描圖函式。
        /// 除非此儲存格需要大範圍繪圖否則僅將內容繪製於分配之內。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        internal override Rectangle OnDraw(Graphics g, IntPtr handle, int x0, int y0)
        {
            var x = X + x0;
            var y = Y + y0;
            var width = Width;
            var height = Height;
            if (ColumnNumber != 0)
            {
                x -= BorderWidth;
                width += BorderWidth;
            }
            if (Row != null && !Row.IsFristRow && y > 0)
            {
                y -= BorderWidth;
                height += BorderWidth;
            }
            Rectangle rect = new Rectangle(x, y, width, height);
            if (g == null || handle == IntPtr.Zero)
            {
                return rect;
            }
            if (MergedCell != null)
            {
                if (MergedCell.StartRowNumber == RowNumber && MergedCell.StartColumnNumber == ColumnNumber)
                {
                    return MergedCell.OnDraw(g, handle, x0, y0);
                }
                else
                {
                    return rect;
                }
            }
            SolidBrush back = new SolidBrush(Active ? ActiveBackColor : BackColor);
            g.FillRectangle(back, rect);
            back.Dispose();
            if (BorderWidth > 0)
            {
                Pen pen = new Pen(BorderColor == Color.Empty ? defaultBorderClr : BorderColor, BorderWidth);
                GraphicsHelper.DrawRectangle(g, pen, rect);
                pen.Dispose();
            }
            if (Image != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, rect, Alignment.MiddleCenter);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                Native.MeasureString(handle, Text, rect, Font);
                GraphicsHelper.DrawString(g, Text, Font, Active ? ActiveForeColor : ForeColor, BackColor == Color.Empty ? DefaultBackColor : BackColor, rect, Alignment, false);

            }
            return rect;
        }
        /// <summary>
        /// 設定儲存格的內容。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="handle"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="textColor"></param>
        /// <param name="backColor"></param>
        /// <returns></returns>
        public override Rectangle SetText(Graphics g, IntPtr handle, string text, Font font, Color textColor, Color backColor)
        {
            if (MergedCell != null)
            {
                return MergedCell.SetText(g, handle, text, font, textColor, backColor);
            }
            if (text != null)
            {
                Text = text;
            }
            if (font != null)
            {
                Font = font;
            }
            if (!textColor.IsEmpty)
            {
                ForeColor = textColor;
            }
            if (!backColor.IsEmpty)
            {
                BackColor = backColor;
            }
            return OnDraw(g, handle);
        }
        #region Event Handle
        private EventHandler bs;
        /// <summary>
        /// 點擊儲存格後的事件，可使用Image和Text更新內容。
        /// </summary>
        public event EventHandler OnTableCellClick
        {
            add
            {
                bs += value;
            }
            remove
            {
                bs -= value;
            }
        }
        internal void CellTappedEventFromTable(EventArgs e)
        {
            if (bs != null)
            {
                bs.Invoke(this, e);
            }
        }
        internal void CellOnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (bs != null)
            {
                Active = true;
            }
        }
        internal void CellOnMouseUp(MouseEventArgs e)
        {
            Active = false;
        }
        /// <summary>
        /// 控制附帶事件使否為null，有時在描繪的方式需要更細微的區別。
        /// </summary>
        public bool IsOnTableCellClickNotNull
        {
            get
            {
                return bs != null;
            }
        }
        #endregion
        public static readonly TableCell Empty = new TableCell(null, null, string.Empty);
        public static readonly Color DefaultForeColor = ThemesManager.Theme.TableCellDafaultForeClr;
        public static readonly Color DefaultBackColor = ThemesManager.Theme.TableCellDafaultBackClr;
        public static readonly Color ActiveBackColor = ThemesManager.Theme.TableCellActivedBackClr;
        public static readonly Color ActiveForeColor = ThemesManager.Theme.TableCellActivedForeClr;
        private static readonly Color defaultBorderClr = ThemesManager.Theme.TableCellDefaultBorderClr;
    }
}
