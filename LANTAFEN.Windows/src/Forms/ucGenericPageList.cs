/*
 * Shows a paged, owner-drawn list. The host sets TotalItemCount and supplies GetPageData, which
 * returns the items of one page, and optionally OnDrawItem, which paints the content of each row.
 * The control stacks fixed-height rows separated by lines, each with a trailing image chosen by
 * ItemStyle. The navigation methods change CurrentPageIndex and repaint at once, and OnPaint
 * repaints the current page. A mouse press highlights the row under the pointer; the release
 * restores it, toggles its check in Check style and raises OnItemClicked. Checks are keyed by
 * absolute item index, so they persist across page changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using LANTAFEN.Resources;
using LANTAFEN.Resources.Themes;
using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    public class ucGenericPageList<TValue, TCheckedValue> : ucUserControl
    {
        int _RowHeight = 55;
        int _RowsPerPage = 7;
        /// <summary>
        /// The initial value equals 55 * 7. The PageHeight getter recomputes it on first read and
        /// again after RowsPerPage changes. Changing RowHeight alone does not trigger a recompute.
        /// </summary>
        int _PageHeight = 385;
        /// <summary>
        /// The TotalPageCount setter never stores less than 1, so an empty list still counts as one
        /// page.
        /// </summary>
        int _TotalPageCount = 1;
        protected Image _Image = ImagesManager.DetailArrow;
        protected Image _CheckedImage = ImagesManager.List_Checked;
        ListItemStyle _ItemStyle = ListItemStyle.Next;
        /// <summary>
        /// These two fields hold the pressed row between mouse-down and mouse-up. A row index of -1
        /// means no row is pressed.
        /// </summary>
        TValue _SelectedItemBindObj = default(TValue);
        int _SelectedRowIndex = -1;

        /// <summary>
        /// The control owns these fonts and the brush and disposes them in Dispose.
        /// </summary>
        protected Font _TextFont = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        protected Font _SecondTextFont = new Font("Lucida Sans Unicode", 13, FontStyle.Bold);
        protected Brush _TextBrush = new SolidBrush(ThemesManager.Theme.InfoTextClr);

        protected Color _BorderColor = ThemesManager.Theme.LightLineClr;
        int borderWidth = 2;
        /// <summary>
        /// This is the left inset of every row. OnResize sets the row width to Width minus this
        /// inset minus 2.
        /// </summary>
        int _RowLeft = 8;
        #region IUC Members
        #region Properties
        public int RowHeight
        {
            get { return _RowHeight; }
            set { _RowHeight = value; }
        }
        public int RowsPerPage
        {
            get { return _RowsPerPage; }
            set
            {
                _RowsPerPage = value;
                // Clearing the flag makes the next PageHeight read recompute RowHeight *
                // RowsPerPage.
                _bInitPageHight = false;
            }
        }
        public int PageHeight
        {
            get
            {
                if (!_bInitPageHight)
                {
                    _bInitPageHight = true;
                    _PageHeight = _RowHeight * _RowsPerPage;
                }
                return _PageHeight;
            }
        }

        private bool _bInitPageHight;
        private int _TotalItemCount;

        public int TotalItemCount
        {
            get { return _TotalItemCount; }
            set
            {
                // Negative and unchanged values are ignored. The page count is ceiling division:
                // 15 items at 7 per page give (15 + 6) / 7 = 3 pages, and 0 items give 0, which
                // the TotalPageCount setter raises to 1.
                if (_TotalItemCount != value && value >= 0)
                {
                    _TotalItemCount = value;
                    TotalPageCount = (_TotalItemCount + RowsPerPage - 1) / RowsPerPage;
                }
            }
        }
        public int TotalPageCount
        {
            get { return _TotalPageCount; }
            private set
            {
                if (_TotalPageCount != value)
                {
                    // After clamping, the current page is pulled back if it now lies past the end.
                    // For example, shrinking from 3 pages to 2 while on page 2 moves the current
                    // page to 1. OnPageIndexChanged then reports the adjusted pair.
                    _TotalPageCount = value <= 0 ? 1 : value;
                    if (_CurrentPageIndex >= _TotalPageCount)
                    {
                        _CurrentPageIndex = _TotalPageCount - 1;
                    }
                    if (OnPageIndexChanged != null)
                    {
                        OnPageIndexChanged(_CurrentPageIndex, _TotalPageCount);
                    }
                }
            }
        }
        private int _CurrentPageIndex;
        public int CurrentPageIndex
        {
            get { return _CurrentPageIndex; }
            private set
            {
                if (_CurrentPageIndex != value)
                {
                    // Page 0 is accepted whatever the page count. Other values must not exceed the
                    // last page index.
                    if (value <= TotalPageCount - 1 || value == 0)//totalpagecount>=1
                    {
                        _CurrentPageIndex = value;
                        if (OnPageIndexChanged != null)
                        {
                            // The count passed to handlers is never 0.
                            OnPageIndexChanged(_CurrentPageIndex, (_TotalPageCount == 0) ? 1 : _TotalPageCount);
                        }
                    }
                }
            }
        }
        public virtual ListItemStyle ItemStyle
        {
            get { return _ItemStyle; }
            set
            {
                // Each style sets the unchecked image and the checked image used by DrawItem.
                if (value != _ItemStyle)
                {
                    _ItemStyle = value;
                    if (_ItemStyle == ListItemStyle.Next)
                    {
                        _Image = ImagesManager.DetailArrow;
                        // In Next style the arrow is used for both states.
                        _CheckedImage = _Image;
                    }
                    else if (_ItemStyle == ListItemStyle.Radio)
                    {
                        _Image = ImagesManager.Radio_UnChecked;
                        _CheckedImage = ImagesManager.Radio_Checked;
                    }
                    else if (_ItemStyle == ListItemStyle.Check)
                    {
                        // Switching to Check style replaces checkedItems with an empty dictionary,
                        // so any earlier checks are lost. The capacity is sized from the current
                        // item count.
                        checkedItems = new Dictionary<int, TCheckedValue>(_TotalItemCount);
                        _Image = ImagesManager.List_UnChecked;
                        _CheckedImage = ImagesManager.List_Checked;
                    }
                    else
                    {
                        _Image = null;
                        _CheckedImage = null;
                    }
                }
            }
        }
        private bool _FirstBorder;
        public bool FirstBorder
        {
            get { return _FirstBorder; }
            set { _FirstBorder = value; }
        }
        public int SelectedRowIndex
        {
            get { return _SelectedRowIndex; }
            set
            {
                // Only the upper bound is checked against TotalItemCount.
                if (value < TotalItemCount)
                {
                    _SelectedRowIndex = value;
                }
            }
        }
        #endregion
        public ucGenericPageList()
        {
            base.BackColor = ThemesManager.Theme.ListBackClr;
        }
        protected override void Dispose(bool disposing)
        {
            // The fonts and brush are released, while the images are only unreferenced. Any
            // exception is swallowed so that base.Dispose still runs in the finally block.
            try
            {
                if (disposing)
                {
                    if (_TextFont != null)
                    {
                        _TextFont.Dispose();
                        _TextFont = null;
                    }
                    if (_SecondTextFont != null)
                    {
                        _SecondTextFont.Dispose();
                        _SecondTextFont = null;
                    }
                    if (_TextBrush != null)
                    {
                        _TextBrush.Dispose();
                        _TextBrush = null;
                    }
                    _Image = null;
                    _CheckedImage = null;
                    _SelectedItemBindObj = default(TValue);
                    if (checkedItems != null)
                    {
                        checkedItems.Clear();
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
        public void SetCurrentPage(int pageIndex)
        {
            // A negative index or one past the last page is ignored without redrawing.
            if (pageIndex < 0 || (pageIndex >= TotalPageCount && TotalPageCount != 0))
            {
                return;
            }
            CurrentPageIndex = pageIndex;
            // UpdatePage draws CurrentPageIndex, so after the assignment above this repaints the
            // requested page.
            UpdatePage(CurrentPageIndex <= 0 ? 0 : CurrentPageIndex);
        }
        public void UpdateCurrentPage()
        {
            // This clamps the current page to the last page, which is useful after TotalItemCount
            // has shrunk. The page is then redrawn.
            int num = (TotalPageCount == 0) ? 0 : TotalPageCount - 1;
            if (CurrentPageIndex >= num)
            {
                CurrentPageIndex = num;
            }
            UpdatePage(CurrentPageIndex <= 0 ? 0 : CurrentPageIndex);
        }
        public void UpdateFirstPage()
        {
            CurrentPageIndex = 0;
            UpdatePage(CurrentPageIndex);
        }
        public void UpdateLastPage()
        {
            CurrentPageIndex = (TotalPageCount == 0) ? 0 : TotalPageCount - 1;
            UpdatePage(CurrentPageIndex <= 0 ? 0 : CurrentPageIndex);
        }
        /// <summary>
        /// Painting goes straight to a Graphics created for the control instead of waiting for the
        /// next paint cycle, so the page changes immediately. The pageIndex argument is not used;
        /// the page drawn is CurrentPageIndex.
        /// </summary>
        private void UpdatePage(int pageIndex)
        {
            if (GetPageData != null)
            {
                Graphics graphics = CreateGraphics();
                DrawPage(graphics, CurrentPageIndex, GetPageData(CurrentPageIndex));
                graphics.Dispose();
                graphics = null;
            }
        }
        public void CheckCurrentPageItems(bool isChecked)
        {
            int num = (TotalPageCount == 0) ? 0 : TotalPageCount - 1;
            if (CurrentPageIndex >= num)
            {
                CurrentPageIndex = num;
            }
            if (GetPageData != null)
            {
                List<TValue> list = GetPageData(CurrentPageIndex);
                if (list != null && list.Count > 0)
                {
                    // Keys are absolute item indices. With 7 rows per page, page 2 covers keys 14
                    // to 20, limited by the number of items GetPageData returned.
                    int num2 = CurrentPageIndex * _RowsPerPage;
                    int num3 = list.Count;
                    if (isChecked)
                    {
                        for (int i = 0; i < _RowsPerPage && i < num3; i++)
                        {
                            // The stored value comes from GetCheckedDictionaryValue. Assigning by
                            // indexer overwrites existing keys, so checking an already checked row
                            // is harmless.
                            checkedItems[num2 + i] = GetCheckedDictionaryValue(list[i]);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < _RowsPerPage && j < num3; j++)
                        {
                            checkedItems.Remove(num2 + j);
                        }
                    }
                    // The redraw updates the check images on the current page.
                    UpdatePage(_CurrentPageIndex);
                }
            }
        }
        /// <summary>
        /// Values come out in the dictionary's enumeration order, which is not guaranteed to follow
        /// item order.
        /// </summary>
        public TCheckedValue[] GetCheckedValues()
        {
            TCheckedValue[] array = new TCheckedValue[checkedItems.Count];
            int num = 0;
            foreach (KeyValuePair<int, TCheckedValue> current in checkedItems)
            {
                array[num++] = current.Value;
            }
            return array;
        }
        public void ClearCheckecItems()
        {
            checkedItems.Clear();
        }
        /// <summary>
        /// Subclasses override this to choose what is stored for a checked row and returned by
        /// GetCheckedValues. The base version stores the default value.
        /// </summary>
        protected virtual TCheckedValue GetCheckedDictionaryValue(TValue value)
        {
            return default(TCheckedValue);
        }
        protected override IntPtr WndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.LBUTTONDOWN || msg == WM.LBUTTONDBLCLK)
            {
                // The row is the pointer's Y coordinate divided by the row height: Y = 120 with
                // 55-pixel rows gives row 2. Presses below the last visible row position go to the
                // base handler.
                Point point = Native.LParamToPoint((int)lParam);
                int num = point.Y / _RowHeight;
                if (num < 0 || num >= _RowsPerPage)
                {
                    return base.WndProc(hWnd, msg, wParam, lParam);
                }
                if (GetPageData != null)
                {
                    // The row index is recorded even if the page has fewer items. The row is
                    // highlighted and marked pressed only when an item exists at that position.
                    _SelectedRowIndex = num;
                    List<TValue> list = GetPageData(CurrentPageIndex);
                    if (list != null && _SelectedRowIndex >= 0 && _SelectedRowIndex < list.Count)
                    {
                        _IsListItemDown = true;
                        _SelectedItemBindObj = list[_SelectedRowIndex];
                        DrawActiveItem(_SelectedRowIndex, _SelectedItemBindObj, true);
                    }
                }
                // The press is consumed even when no data source is set.
                return IntPtr.Zero;
            }
            else
            {
                if (msg != WM.LBUTTONUP)
                {
                    return base.WndProc(hWnd, msg, wParam, lParam);
                }
                // A release without a matching press on an item goes to the base handler.
                if (!_IsListItemDown)
                {
                    return base.WndProc(hWnd, msg, wParam, lParam);
                }
                // Only the interactive styles play the touch sound.
                if (ItemStyle != ListItemStyle.None && ItemStyle != ListItemStyle.Custom)
                {
                    Utils.TouchingSound();
                }
                _IsListItemDown = false;
                if (ItemStyle == ListItemStyle.Check)
                {
                    // The absolute index, page * RowsPerPage + row, toggles the check. For
                    // example, row 3 on page 1 with 7 rows gives key 10.
                    int num2 = CurrentPageIndex * _RowsPerPage + _SelectedRowIndex;
                    if (!checkedItems.ContainsKey(num2))
                    {
                        checkedItems[num2] = GetCheckedDictionaryValue(_SelectedItemBindObj);
                    }
                    else
                    {
                        checkedItems.Remove(num2);
                    }
                }
                // The row is redrawn unhighlighted, and in Check style it now shows its new check
                // image.
                DrawActiveItem(_SelectedRowIndex, _SelectedItemBindObj, false);
                if (OnItemClicked != null)
                {
                    OnItemClicked(_SelectedItemBindObj);
                }
                // The selection is reset after the click handler runs, so SelectedRowIndex reads
                // -1 between clicks.
                _SelectedRowIndex = -1;
                _SelectedItemBindObj = default(TValue);
                return IntPtr.Zero;
            }
        }
        bool _IsListItemDown;

        protected override void OnResize(EventArgs e)
        {
            // The row width leaves the left inset plus 2 pixels on the right: a width of 480 gives
            // 470. It stays 0 until the first resize.
            _RowWidth = base.Width - _RowLeft - 2;
        }
        int _RowWidth;
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a data source the control just fills with its background color.
            if (GetPageData != null)
            {
                DrawPage(e.Graphics, CurrentPageIndex, GetPageData(CurrentPageIndex));
                return;
            }
            e.Graphics.Clear(base.BackColor);
        }
        /// <summary>
        /// Left empty because DrawPage covers the whole client area with one bitmap, and erasing
        /// the background first would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
        /// <summary>
        /// These shared formats center text vertically with near, far or centered horizontal
        /// alignment, for use by subclasses and OnDrawItem handlers.
        /// </summary>
        public static readonly StringFormat MiddleLeftFormat;
        public static readonly StringFormat MiddleRightFormat;
        public static readonly StringFormat MiddleCenterFormat;
        static ucGenericPageList()
        {
            MiddleLeftFormat = new StringFormat();
            MiddleRightFormat = new StringFormat();
            MiddleCenterFormat = new StringFormat();
            MiddleLeftFormat.Alignment = StringAlignment.Near;
            MiddleLeftFormat.LineAlignment = StringAlignment.Center;
            MiddleRightFormat.Alignment = StringAlignment.Far;
            MiddleRightFormat.LineAlignment = StringAlignment.Center;
            MiddleCenterFormat.Alignment = StringAlignment.Center;
            MiddleCenterFormat.LineAlignment = StringAlignment.Center;
        }

        private void DrawPage(Graphics g, int pageIndex, List<TValue> dataList)
        {
            // Nothing is drawn for an out-of-range page or when no list is returned, so the
            // previous image stays.
            if (pageIndex < 0 || pageIndex >= TotalPageCount || dataList == null)
            {
                return;
            }
            // Rows are composed off-screen and copied to the target in a single DrawImage call.
            Bitmap bitmap = new Bitmap(base.Width, base.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(base.BackColor);
            Color borderColor = this.BorderColor;
            Pen pen = new Pen(_BorderColor, borderWidth);
            // This counts the items left from the start of this page: 15 items on page 2 with 7
            // rows gives 15 - 14 = 1 row to draw.
            int num = TotalItemCount - pageIndex * _RowsPerPage;
            if (num < 0)
            {
                num = 0;
            }
            int num2 = 0;
            int height = _RowHeight;
            // This is half the border width rounded up, 1 for a width of 2. It keeps separator
            // lines inside the row.
            int num3 = (borderWidth + 1) / 2;
            if (_FirstBorder)
            {
                graphics.DrawLine(pen, _RowLeft, num3, _RowLeft + _RowWidth, num3);
                // With a top border, the first row and all following rows start this many pixels
                // lower.
                num2 = num3;
            }

            Rectangle rectangle = Rectangle.Empty;
            var img = _Image;
            if (img != null)
            {
                rectangle = new Rectangle(_RowLeft + _RowWidth - 2 - img.Width, (_RowHeight - img.Height) / 2, img.Width, img.Height);
            }
            else
            {
                rectangle = new Rectangle(_RowLeft + _RowWidth - 12, num2, 12, 1);
            }
            int num4 = pageIndex * _RowsPerPage;
            // Each item rectangle is short by num3 so the separator drawn at the row bottom is not
            // painted over.
            Rectangle itemRect = new Rectangle(_RowLeft, num2, _RowWidth, _RowHeight - num3);
            // The loop stops at whichever comes first: remaining items, returned items or rows per
            // page.
            for (int i = 0; i < num && i < dataList.Count && (i < RowsPerPage); i++)
            {
                TValue item = dataList[i];
                DrawItem(graphics, num4 + i, dataList[i], itemRect, _TextFont, _SecondTextFont, _TextBrush);
                graphics.DrawLine(pen, _RowLeft, height - num3, _RowLeft + _RowWidth, height - num3);
                itemRect.Y += _RowHeight;
                rectangle.Y += _RowHeight;
                height += _RowHeight;
            }
            g.DrawImage(bitmap, 0, 0);
            graphics.Dispose();
            bitmap.Dispose();
            pen.Dispose();
            graphics = null;
            bitmap = null;
        }
        private void DrawActiveItem(int rowIndex, TValue bindObj, bool active)
        {
            // The current ItemStyle is passed so overrides can vary the feedback per style.
            DrawActiveItem(rowIndex, bindObj, active, ItemStyle);
        }
        /// <summary>
        /// Repaints one row with the active or normal background into a row-sized bitmap, then
        /// copies it to the row's position on the control. It does nothing in None style. The top
        /// border is drawn only on the first row when FirstBorder is set.
        /// </summary>
        protected virtual void DrawActiveItem(int rowIndex, TValue bindObj, bool active, ListItemStyle itmeStyle)
        {
            if (itmeStyle == ListItemStyle.None)
            {
                return;
            }
            Graphics graphics = CreateGraphics();
            Color backColor = active ? ThemesManager.Theme.ButtonActivedBackClr : base.BackColor;
            Bitmap bitmap = new Bitmap(_RowWidth, _RowHeight);
            Graphics graphics2 = Graphics.FromImage(bitmap);
            graphics2.Clear(backColor);
            int num = (borderWidth + 1) / 2;
            int num2 = 0;
            Pen pen = new Pen(_BorderColor, borderWidth);
            if (rowIndex == 0 && _FirstBorder)
            {
                graphics2.DrawLine(pen, 0, num, _RowWidth, num);
                num2 += num;
            }
            int height = _RowHeight;
            // The absolute index lets DrawItem look up this row's check state.
            this.DrawItem(graphics2, CurrentPageIndex * _RowsPerPage + rowIndex, bindObj, new Rectangle(0, num2, _RowWidth, height - num), _TextFont, _SecondTextFont, _TextBrush);
            graphics2.DrawLine(pen, 0, height - num, _RowWidth, height - num);
            graphics.DrawImage(bitmap, _RowLeft, rowIndex * _RowHeight);
            bitmap.Dispose();
            graphics2.Dispose();
            pen.Dispose();
            graphics.Dispose();
            bitmap = null;
            graphics2 = null;
            graphics = null;
        }
        /// <summary>
        /// Only Check style consults checkedItems, and any other style draws the unchecked image.
        /// The OnDrawItem handler gets the row rectangle narrowed by the image width plus 6 pixels:
        /// a 470-pixel row with a 30-pixel image leaves 434. The image is right-aligned 2 pixels
        /// from the edge and centered vertically.
        /// </summary>
        protected virtual void DrawItem(Graphics g, int totalRowIndex, TValue bindingObj, Rectangle itemRect, Font textFont, Font secondtextFont, Brush textBrush)
        {
            Image image = null;
            if (ItemStyle == ListItemStyle.Check && checkedItems.ContainsKey(totalRowIndex))
            {
                image = _CheckedImage;
            }
            else
            {
                image = _Image;
            }
            int width = 0;
            if (image != null)
            {
                width = image.Width;
            }
            if (OnDrawItem != null)
            {
                OnDrawItem(g, bindingObj, new Rectangle(itemRect.Left, itemRect.Top, itemRect.Width - width - 6, itemRect.Height), textFont, secondtextFont, textBrush);
            }
            if (image != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(g, image, new Rectangle(itemRect.Left + itemRect.Width - 2 - image.Width, itemRect.Top + (itemRect.Height - image.Height) / 2, image.Width, image.Height), Alignment.MiddleCenter);
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// These are public delegate fields rather than events, so hosts can assign them directly
        /// or combine them with +=.
        /// </summary>
        public OnPageIndexChangedHandler OnPageIndexChanged;
        public delegate void OnPageIndexChangedHandler(int currentPageIndex, int Count);
        /// <summary>
        /// The delegate is called with a page index on every paint, click and page redraw. It must
        /// return that page's items starting from the page's first item, and rows beyond
        /// RowsPerPage are not drawn.
        /// </summary>
        public GetDataHandler GetPageData;
        public delegate List<TValue> GetDataHandler(int pageIndex);
        public OnItemClickedHandler OnItemClicked;
        public delegate void OnItemClickedHandler(TValue bindObj);
        public OnDrawItemHandler OnDrawItem;
        public delegate void OnDrawItemHandler(Graphics g, TValue obj, Rectangle itemRect, Font textFont, Font secondtextFont, Brush textBrush);
        #endregion
        #region ValueTypes
        /// <summary>
        /// Maps each checked item's absolute index (page * RowsPerPage + row) to the value from
        /// GetCheckedDictionaryValue.
        /// </summary>
        protected Dictionary<int, TCheckedValue> checkedItems = new Dictionary<int, TCheckedValue>(0);
        #endregion
    }
}
