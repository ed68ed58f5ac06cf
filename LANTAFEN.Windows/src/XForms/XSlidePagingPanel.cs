/*
 * Shows a long list as a vertically sliding panel that keeps only a few pages of rows rendered at
 * once in an off-screen frame bitmap. Rows come from the GetPageData callback one page at a time.
 * UpdateFrame picks which pages the frame holds, DrawPage paints each row through DrawItem and
 * records a PageItem with its button rectangle, and the frame is positioned so the current page
 * sits at the top. As the user slides, OnFrameSlideChanged works out the current page and shifts
 * the frame by one page near either end. WndProc handles presses on a row's right-hand button,
 * redrawing it straight on the window and, in check style, keeping checked rows in a set keyed by
 * absolute row index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using SelreFen.OS;

namespace LANTAFEN.Windows.XForms
{
	public class XSlidePagingPanel<T> : XSlidePanel
	{
		#region Model
		/// <summary>
		/// Per-row hit record holding the bound data object, the row's button rectangle in frame
		/// coordinates, the row's absolute index in the whole list, and whether it is checked.
		/// </summary>
		private class PageItem<T1> : IDisposable
		{
			public PageItem(T1 task, Rectangle btnRect,int rowIndex)
			{
				BindingObj = task;
				ButtonBounds = btnRect;
				this.RowIndex = rowIndex;
				IsChecked = false;
			}

			~PageItem()
			{
				Dispose(false);
			}

			/// <summary>
			/// Sentinel returned when a point hits no button; its row index is -1 and its bounds
			/// are empty.
			/// </summary>
			public static readonly PageItem<T1> Empty = new PageItem<T1>(default(T1), Rectangle.Empty, -1);

			public T1 BindingObj;
			public Rectangle ButtonBounds;
			public int RowIndex;
			public bool IsChecked;

			#region IDisposable Members
			private bool disposed;
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Disposing only drops the reference to the bound object; calls after the first do
			/// nothing.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposed) return;
				if (disposing)
				{
					this.BindingObj = default(T1);
				}
				disposed = true;
			}
			#endregion
			/// <summary>
			/// An item counts as empty only when it has no bound object and no button area, which
			/// matches Empty; a row with a null object but a drawn button is not empty.
			/// </summary>
			public static bool IsEmpty(PageItem<T1> item)
			{
				if (item.BindingObj == null && item.ButtonBounds.IsEmpty)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Called with an absolute page index; only the first RowsPerPage items of the returned
		/// list are drawn.
		/// </summary>
		public delegate List<T> GetDataHandler(int pageIndex);
		public delegate void OnDrawItemHandler(Graphics g,T obj, Rectangle itemRect, Font textFont, Font secondtextFont, Brush textBrush);
		public delegate void OnItemClickedHandler(T bindObj);
		/// <summary>
		/// Receives the current page index and the page count.
		/// </summary>
		public delegate void OnPageIndexChangedHandler(int currentPageIndex,int Count) ;
		#endregion

		#region Var
		public OnPageIndexChangedHandler OnPageIndexChanged;
		public GetDataHandler GetPageData;
		public OnItemClickedHandler OnItemClicked;
		public OnDrawItemHandler OnDrawItem;

		public static readonly StringFormat MiddleLeftFormat;
		public static readonly StringFormat MiddleRightFormat;

		/// <summary>
		/// Row height is fixed at 65 pixels; PageHeight is derived from it.
		/// </summary>
		private int _RowHeight = 65;
		private int _RowsPerPage = 10;
		/// <summary>
		/// Cached RowHeight × RowsPerPage, recomputed lazily whenever _bInitPageHight is false.
		/// </summary>
		private int _PageHeight = 650;
		private bool _bInitPageHight;
		private int _TotalItemCount = 0;
		private int _TotalPageCount = 1;
		/// <summary>
		/// Absolute index of the page drawn at the top of the frame bitmap.
		/// </summary>
		private int _OffsetPageIndex = 0;
		/// <summary>
		/// Number of pages the frame bitmap holds at once; the FramePages setter keeps it between 3
		/// and 10.
		/// </summary>
		private int _FramePages = 3;
		private bool _FirstBorder;
		private int _CurrentPageIndex = 0;

		private XListItemStyle _ItemStyle = XListItemStyle.Next;
		private Image _Image = global::LANTAFEN.Resources.ImagesManager.RightArrow;
		private Image _CheckedImage = global::LANTAFEN.Resources.ImagesManager.CheckBox_Checked;

		protected Font _TextFont = new Font("Lucida Sans Unicode", 13, FontStyle.Regular);
		protected Font _SecondTextFont = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);
		protected Brush _TextBrush = new SolidBrush(global::LANTAFEN.Resources.ThemesManager.Theme.InfoTextClr);
		protected Color _BorderColor = global::LANTAFEN.Resources.ThemesManager.Theme.LineClr;

		private int borderWidth = 2;
		private int _RowLeft = 8;
		private int _RowWidth;
		#endregion

		#region Public Var
		public int RowsPerPage
		{
			get { return _RowsPerPage; }
			set
			{
				// Only the cached PageHeight is invalidated here; the page count is recomputed
				// only when TotalItemCount is next set to a different value.
				this._RowsPerPage = value;
				this._bInitPageHight = false;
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

		public int TotalItemCount
		{
			get { return this._TotalItemCount; }
			set
			{
				// Negative and unchanged counts are ignored. Page count is the ceiling of items
				// over rows per page: 25 items at 10 per page give (25 + 9) / 10 = 3 pages, and 0
				// items give 0 pages.
				if (this._TotalItemCount != value&&value>=0)
				{
					this._TotalItemCount = value;
					this.TotalPageCount = (_TotalItemCount + RowsPerPage - 1) / RowsPerPage;
				}
			}
		}

		public int TotalPageCount
		{
			get { return this._TotalPageCount; }
			private set
			{
				if (this._TotalPageCount != value)
				{
					this._TotalPageCount = value;
					CalculateFrameSize();
					if (this.OnPageIndexChanged != null)
					{
						this.OnPageIndexChanged(this._CurrentPageIndex, _TotalPageCount);
					}
				}
			}
		}

		/// <summary>
		/// With one page or none, the frame is at least as tall as the panel; with fewer pages than
		/// FramePages it holds exactly those pages; otherwise it holds FramePages pages. With
		/// 650-pixel pages and 3 frame pages, 2 pages give 1300 and 10 pages give 1950.
		/// </summary>
		private void CalculateFrameSize()
		{
			if (this._TotalPageCount <= 1)
			{
				int framHeight = this.PageHeight;
				this.FrameSize = new Size(this.Width, framHeight<this.Height?this.Height:framHeight);
			}
			else if (this._TotalPageCount < this._FramePages)
			{
				this.FrameSize = new Size(this.Width, this.PageHeight * this._TotalPageCount);
			}
			else
			{
				this.FrameSize = new Size(this.Width, this.PageHeight * this._FramePages);						   
			}
		}

		public int FramePages
		{
			get { return this._FramePages; }
			set
			{
				// Values outside 3..10 are silently ignored.
				if (value >= 3 && value <= 10 && this._FramePages != value)
				{
					this._FramePages = value;
					CalculateFrameSize();
				}
			}
		}

		public bool FirstBorder
		{
			get { return this._FirstBorder; }
			set { this._FirstBorder = value; }
		}

		public int CurrentPageIndex
		{
			get { return _CurrentPageIndex; }
			private set
			{
				if (_CurrentPageIndex != value)
				{
					// Accepts any index up to the last page, and 0 even when there are no pages.
					if (value <= TotalPageCount - 1 || value == 0)
					{
						_CurrentPageIndex = value;
						
						// Animated scrolling is on only at the first or last page and off in
						// between.
						if (_CurrentPageIndex == 0 || _CurrentPageIndex == TotalPageCount - 1)
						{
							this.AnimatedScroll = true;
						}
						else
						{
							this.AnimatedScroll = false;
						}
						
						if (this.OnPageIndexChanged != null)
						{
							// Reports at least one page, so listeners never see a count of zero.
							this.OnPageIndexChanged(this._CurrentPageIndex, this._TotalPageCount == 0 ? 1 : this._TotalPageCount);
						}
					}
				}
			}
		}

		public XListItemStyle ItemStyle
		{
			get { return _ItemStyle; }
			set
			{
				// Only the Next and Check styles are accepted.
				if (value == XListItemStyle.Next || value == XListItemStyle.Check)
				{
					if (value != _ItemStyle)
					{
						_ItemStyle = value;
						if (_ItemStyle == XListItemStyle.Next)
						{
							// In Next style both images are the arrow, so checked state makes no
							// visible difference.
							_Image = LANTAFEN.Resources.ImagesManager.RightArrow;
							_CheckedImage = _Image;
						}
						else
						{
							// Entering Check style starts with an empty checked set, dropping any
							// earlier selection.
							this.checkedItems = new Dictionary<int, T>(_TotalItemCount);
							_Image = LANTAFEN.Resources.ImagesManager.CheckBox_UnChecked;
							_CheckedImage = LANTAFEN.Resources.ImagesManager.CheckBox_Checked;
						}
						this.FrameInvalidated = true;
					}
				}
			}
		}
		#endregion

		#region Ctor
		/// <summary>
		/// Shared text formats that centre text vertically, aligned left or right.
		/// </summary>
		static XSlidePagingPanel()
		{
			MiddleLeftFormat = new StringFormat();
			MiddleRightFormat = new StringFormat();
			MiddleLeftFormat.Alignment = StringAlignment.Near;
			MiddleLeftFormat.LineAlignment = StringAlignment.Center;
			MiddleRightFormat.Alignment = StringAlignment.Far;
			MiddleRightFormat.LineAlignment = StringAlignment.Center;
		}

		public XSlidePagingPanel()
		{
			this.BackColor = global::LANTAFEN.Resources.ThemesManager.Theme.ListBackClr;
		}

		~XSlidePagingPanel()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Releases the fonts and brush the panel created and disposes the frame's page items; the
		/// image fields are only dropped, not disposed. Any exception during cleanup is swallowed
		/// so that base.Dispose always runs in the finally block.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
					if (frameItems != null)
					{
						foreach (PageItem<T> item in frameItems.Values)
						{
							if (item != null)
								item.Dispose();
						}
						frameItems.Clear();
						frameItems = null;
					}
					if (checkedItems != null)
					{
						checkedItems.Clear();
						checkedItems = null;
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

		#region Function
		/// <summary>
		/// With no pages, a non-zero index passes this check, but the setter still accepts only 0.
		/// The frame reloads starting one page before the target: page 5 loads pages 4 to 6 and
		/// sets frame Y to (4 − 5) × 650 = −650, putting page 5 at the top.
		/// </summary>
		public void SetCurrentPage(int pageIndex)
		{
			if (pageIndex < 0 || (pageIndex >= this.TotalPageCount && this.TotalPageCount != 0))
				return;
			this.CurrentPageIndex = pageIndex;
			this.UpdateFrame((this.CurrentPageIndex == 0) ? (0) : (this.CurrentPageIndex - 1), true);
		}

		public void UpdateCurrentPage()
		{
			// Pulls the current page back to the last page after the count shrinks, then forces a
			// reload around it.
			int maxIndex = this.TotalPageCount == 0 ? 0 : this.TotalPageCount - 1;
			if(this.CurrentPageIndex >= maxIndex)
			{
				this.CurrentPageIndex = maxIndex;
			}
			this.UpdateFrame((this.CurrentPageIndex == 0) ? (0) : (this.CurrentPageIndex - 1),true);
		}

		public void UpdateLastPage()
		{
			// Jumps to the last page (0 when there are none) and reloads with one page of context
			// above it.
			this.CurrentPageIndex = this.TotalPageCount == 0 ? 0 : this.TotalPageCount - 1;
			this.UpdateFrame((this.CurrentPageIndex == 0) ? (0) : (this.CurrentPageIndex - 1),true);
		}

		public void SelectCurrentVisibleItems(bool isChecked)
		{
			// Frame-relative indexes of the first and last rows in view, skipping rows less than
			// half visible. With frame Y −100, 65-pixel rows and a 600-pixel panel, min starts at
			// 1, but row 1 shows only 30 pixels (100..130), so min becomes 2; max is 700 / 65 =
			// 10, and row 10 shows 50 pixels, so it stays.
			int minRowIndex = -this.FrameLocation.Y / _RowHeight;
			int maxRowIndex = (this.Height - this.FrameLocation.Y) / _RowHeight;
			if (-this.FrameLocation.Y + _RowHeight/2 > (minRowIndex+1) * _RowHeight)
			{
				minRowIndex++;
			}
			if (-this.FrameLocation.Y + Height < maxRowIndex * _RowHeight + _RowHeight/2)
			{
				maxRowIndex--;
			}
			// Caps both indexes at the last item index.
			if (minRowIndex >= this._TotalItemCount - 1)
				minRowIndex = this._TotalItemCount - 1;
			if (maxRowIndex >= this._TotalItemCount - 1)
				maxRowIndex = this._TotalItemCount - 1;
			for (int i = minRowIndex; i <= maxRowIndex; i++)
			{
				if (this.frameItems.ContainsKey(i))
				{
					PageItem<T> item = this.frameItems[i];
					item.IsChecked = isChecked;
					// Paints the new state straight onto the window for immediate feedback and
					// into the frame bitmap so later renders keep it.
					this.DrawImageButton(this.Handle
										, item.ButtonBounds
										, false
										, item.IsChecked);
					this.DrawCheckImageButtonInFrame(this.Handle
													, item.ButtonBounds
													, item.IsChecked);

					// The checked set is keyed by absolute row index so selections survive frame
					// reloads; a null bound object is never recorded.
					if (item.BindingObj != null && item.IsChecked)
					{
						checkedItems[item.RowIndex] = item.BindingObj;
					}
					else
					{
						checkedItems.Remove(item.RowIndex);
					}
				}
			}
		}

		/// <summary>
		/// Copies the checked bound objects in the dictionary's enumeration order, which is not
		/// sorted by row.
		/// </summary>
		public T[] GetCheckedItems()
		{
			T[] ls = new T[this.checkedItems.Count];
			int i = 0;
			foreach (KeyValuePair<int,T> p in this.checkedItems)
			{
				ls[i++] = p.Value;
			}
			return ls;
		}

		/// <summary>
		/// Only the stored set is cleared; rows already drawn keep their checked image and
		/// IsChecked flag until the frame is redrawn.
		/// </summary>
		public void ClearCheckecItems()
		{
			this.checkedItems.Clear();
		}
		#endregion

		#region Protected Methods
		#region For selected Row
		/// <summary>
		/// Keys are row positions within the frame (page in frame × RowsPerPage + row), matching
		/// the Y / row-height lookup in GetButtonAssociatedItem; the map is rebuilt on every
		/// UpdateFrame reload.
		/// </summary>
		private Dictionary<int, PageItem<T>> frameItems = new Dictionary<int, PageItem<T>>(27);// 每一个页项上方的按钮以及按钮关联的实体
		/// <summary>
		/// Maps absolute row index to bound object for the checked rows in Check style.
		/// </summary>
		private Dictionary<int, T> checkedItems = new Dictionary<int, T>(0);
		private bool _IsButtonDown;
		/// <summary>
		/// Item pressed on button-down, kept until button-up so the release acts on the same row.
		/// </summary>
		private PageItem<T> _SelectedTaskItem;
		#endregion

		protected override IntPtr WndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
		{
			if (msg == SelreFen.OS.WM.LBUTTONDOWN
					|| msg == SelreFen.OS.WM.LBUTTONDBLCLK)
			{
				// Mouse capture makes the button-up reach this panel even if the pointer leaves
				// it.
				this.Capture = true;
				Point pt = Native.LParamToPoint((int)lParam);

				// Button bounds are stored in frame space, so the frame offset is removed from the
				// window point.
				pt = new Point(pt.X - this.FrameLocation.X, pt.Y - this.FrameLocation.Y);
				_SelectedTaskItem = GetButtonAssociatedItem(pt);
				if (!PageItem<T>.IsEmpty(_SelectedTaskItem))
				{
					this._IsButtonDown = true;
					this.DrawImageButton(hWnd
										, _SelectedTaskItem.ButtonBounds
										, true
										, _SelectedTaskItem.IsChecked);
					// Consuming the press keeps the base panel from starting a slide on a button
					// hit; presses elsewhere fall through to sliding.
					return IntPtr.Zero;
				}
				return base.WndProc(hWnd, msg, wParam, lParam);
			}
			if (msg == SelreFen.OS.WM.LBUTTONUP)
			{
				this.Capture = false;
				// Only a press that started on a button is handled; the release point is not
				// rechecked, so the click goes to the pressed row.
				if (_IsButtonDown)
				{
					_IsButtonDown = false;
					// **** 改变Image状态
					if (this.ItemStyle == XListItemStyle.Check)
					{
						_SelectedTaskItem.IsChecked = !_SelectedTaskItem.IsChecked;
						if (_SelectedTaskItem.IsChecked)
						{
							this.checkedItems[_SelectedTaskItem.RowIndex] = _SelectedTaskItem.BindingObj;
						}
						else
						{
							this.checkedItems.Remove(_SelectedTaskItem.RowIndex);
						}
					}
					this.DrawImageButton(hWnd
										, _SelectedTaskItem.ButtonBounds
										, false
										, _SelectedTaskItem.IsChecked);
					if (this.ItemStyle == XListItemStyle.Check)
					{
						this.DrawCheckImageButtonInFrame(hWnd
														, _SelectedTaskItem.ButtonBounds
														, _SelectedTaskItem.IsChecked);
					}
					if (this.OnItemClicked != null)
					{
						this.OnItemClicked(_SelectedTaskItem.BindingObj);
					}
					return IntPtr.Zero;
				}
				return base.WndProc(hWnd, msg, wParam, lParam);
			}
			return base.WndProc(hWnd, msg, wParam, lParam);
		}

		#region Draw Button
		private void DrawImageButton(IntPtr hWnd, Rectangle btnRect, bool actived, bool isChecked)
		{
			#region Draw Button on window
			// The button is composed on an off-screen bitmap with a pressed or normal background,
			// then copied to the window at the frame offset plus the button position.
			Native.PAINTSTRUCT paint = new Native.PAINTSTRUCT();
			Native.BeginPaint(hWnd, ref paint);
			IntPtr hOnWndDC = Native.GetDC(hWnd);
			Graphics onWndG = Graphics.FromHdc(hOnWndDC);

			Color bkColor = actived ? LANTAFEN.Resources.ThemesManager.Theme.ButtonActivedBackClr : this.BackColor;
			Bitmap image = new Bitmap(btnRect.Width, btnRect.Height);
			Graphics g = Graphics.FromImage(image);
			g.Clear(bkColor);
			LANTAFEN.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g
															, isChecked ? _CheckedImage : _Image
															, new Rectangle(0, 0, btnRect.Width, btnRect.Height)
															, LANTAFEN.Windows.Forms.Alignment.MiddleCenter);
			onWndG.DrawImage(image, this.FrameLocation.X + btnRect.Left, this.FrameLocation.Y + btnRect.Top);
			image.Dispose();
			g.Dispose();
			onWndG.Dispose();

			Native.ReleaseDC(hWnd, hOnWndDC);
			Native.EndPaint(hWnd, ref paint);
			#endregion
		}

		private void DrawCheckImageButtonInFrame(IntPtr hWnd, Rectangle btnRect, bool isChecked)
		{
			// Overwrites the button area in the frame bitmap with the background and the current
			// image.
			Graphics g = Graphics.FromImage(this.Frame);
			g.FillRectangle(new SolidBrush(this.BackColor), btnRect);
			LANTAFEN.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g
				, isChecked ? _CheckedImage : _Image
				, btnRect
				, LANTAFEN.Windows.Forms.Alignment.MiddleCenter);
			g.Dispose();
		}
		#endregion

		protected override void OnReFrameSize()
		{
			// Row width leaves the 8-pixel left margin and 2 pixels on the right.
			_RowWidth = this.Width - _RowLeft - 2;
			Size frame = this.FrameSize;
			// An empty frame gets one page; otherwise it is recomputed when the width changes or
			// the height no longer equals min(pages, FramePages) × PageHeight.
			if (frame.IsEmpty)
				this.FrameSize = new Size(this.Width, this.PageHeight);
			else if (FrameSize.Width != this.Width || (this.TotalPageCount != 0 && FrameSize.Height != Math.Min(this.TotalPageCount, this.FramePages) * this.PageHeight))
				CalculateFrameSize();
		}

		/// <summary>
		/// slidePoint.Y is the frame's slide offset, which grows more negative as the frame moves
		/// up.
		/// </summary>
		protected override void OnFrameSlideChanged(Point mousePoint, Point slidePoint)
		{
			int pageHeight = this.PageHeight;
			int halfRemain = pageHeight / 2;
			int pageIndex = this._OffsetPageIndex;
			int direction = 0;
			// A pull more than 4 pixels past the top means the previous page must be loaded.
			if (slidePoint.Y > 4)
			{
				direction = -1;
			}
			else if (slidePoint.Y < -halfRemain)
			{
				// Within 4 pixels of the last frame page's top (−1296 for 650-pixel pages and 3
				// frame pages), the current page is the frame's last and the next one must be
				// loaded.
				if (slidePoint.Y < -(pageHeight * (this.FramePages - 1) - 4))
				{
					direction = 1;
					pageIndex += this.FramePages - 1;
				}
				else
				{
					// Rounds to the nearest page: a slide of −900 gives (900 + 325) / 650 = 1, and
					// −1000 gives 2. Slides between −4 and −325 keep pageIndex at the offset.
					int part = (-slidePoint.Y + halfRemain) / pageHeight;
					pageIndex += part < this.FramePages ? part : this.FramePages - 1;
				}
			}
			this.CurrentPageIndex = pageIndex;
			// Shifts the frame by one page, then calls ResetFrameLocation with the pointer
			// position, since the frame's contents have moved by a page.
			if (this.CurrentPageIndex > 0 && direction == -1)
			{
				this.UpdateFrame(_OffsetPageIndex - 1,false);
				this.ResetFrameLocation(mousePoint);
			}
			else if (this.CurrentPageIndex < this.TotalPageCount - 1 && direction == 1)
			{
				this.UpdateFrame(_OffsetPageIndex + 1, false);
				this.ResetFrameLocation(mousePoint);
			}
		}

		private void UpdateFrame(int offsetPageIndex,bool bForceUpdate)
		{
			// Clamps the offset to 0..TotalPageCount − FramePages so the frame never runs past the
			// last page; with 7 pages, offset 5 becomes 4.
			if (offsetPageIndex < 0)
			{
				offsetPageIndex = 0;
			}
			else if (this.TotalPageCount > this.FramePages && offsetPageIndex > this.TotalPageCount - this.FramePages)
			{
				offsetPageIndex = this.TotalPageCount - this.FramePages;
			}
			if (offsetPageIndex != _OffsetPageIndex || bForceUpdate)
			{
				frameItems.Clear();
				this._OffsetPageIndex = offsetPageIndex;
				if (this.GetPageData != null)
				{
					// With no pages, page 0 is still fetched and drawn, so its area is painted.
					if (this.TotalPageCount == 0)
					{
						DrawPage(0,this.GetPageData(0));
					}
					else
					{
						for (int i = 0; i < this.FramePages && i < this.TotalPageCount - _OffsetPageIndex; i++)
						{
							this.DrawPage(i, this.GetPageData(_OffsetPageIndex + i));
						}
					}
				}
				// Places the current page at the top of the panel: offset 4 and current page 6
				// give Y = (4 − 6) × 650 = −1300.
				this.FrameLocation = new Point(this.FrameLocation.X, (this._OffsetPageIndex - this._CurrentPageIndex) * this.PageHeight);
			}
		}

		protected override void OnDrawFrameBuffer(System.Drawing.Graphics gBuffer)
		{
			// Recreates the frame bitmap at the current frame size plus 5 extra pixel rows, clears
			// it, and redraws every page at the current offset.
			this.Frame = new Bitmap(this.FrameSize.Width, this.FrameSize.Height + 5);
            var g = Graphics.FromImage(this.Frame);
			g.Clear(this.BackColor);
            g.Dispose();
            g = null;
			this.UpdateFrame(_OffsetPageIndex,true);
		}

		private void DrawPage(int pageIndexInFrame,List<T> dataList)
		{
			if (pageIndexInFrame < 0 || pageIndexInFrame >= this.FramePages)
			{
				return;
			}
            Graphics frameG = Graphics.FromImage(this.Frame);
			Brush backBr = new SolidBrush(this.BackColor);
            Color borderColor = this.BorderColor;
			// 每页背景色
			int y = pageIndexInFrame * PageHeight;
			Rectangle recto = new Rectangle(0, y, this.Width, PageHeight);
			frameG.FillRectangle(backBr, recto);
			Pen pen = new Pen(_BorderColor, borderWidth);
			// ri numbers rows within the frame for frameItems keys; rj numbers them across the
			// whole list for PageItem.RowIndex and checkedItems.
			int ri = pageIndexInFrame * this._RowsPerPage;
			int rj = (pageIndexInFrame + this._OffsetPageIndex) * this._RowsPerPage;
			// 绘制列表区域
			int yi = 0;
			int yj = 0;
			// The top line is drawn only on the frame's first page, at y = (2 + 1) / 2 = 1 for the
			// 2-pixel pen.
			if (this._FirstBorder && pageIndexInFrame == 0)
			{
				frameG.DrawLine(pen, _RowLeft, (borderWidth+1) / 2, _RowWidth, (borderWidth+1)/2);
			}
			for (int i = 0; i < this._RowsPerPage && i < dataList.Count; i++)
			{
				// Rows start one pixel up so each bottom divider overlaps the next row's top, and
				// only the first row is clamped to 0. For frame page 1, row 2: 650 + 130 − 1 =
				// 779.
				yi = y + i * _RowHeight - 1;
				if (yi < 0)
				{
					yi = 0;
				}
				yj = yi + _RowHeight;
				T task = dataList[i];
				DrawItem(frameG, dataList[i], new Rectangle(_RowLeft, yi, this._RowWidth, _RowHeight),
					_TextFont, _SecondTextFont, _TextBrush);
				// 60×60 button 8 pixels in from the row's right edge, vertically centred by (65 −
				// 60) / 2 = 2.
				Rectangle btnRect = new Rectangle(_RowLeft+_RowWidth-8-60,yi+(_RowHeight-60)/2,60,60);
				PageItem<T> pageItem = new PageItem<T>(task,btnRect,i+rj);
				if (this.ItemStyle == XListItemStyle.Check)
				{
					// Restores checked state from the absolute-index set, so checks persist when
					// pages are reloaded.
					pageItem.IsChecked = this.checkedItems.ContainsKey(i + rj);
				}
				LANTAFEN.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(frameG
												, pageItem.IsChecked ? _CheckedImage : _Image
												, btnRect
												, LANTAFEN.Windows.Forms.Alignment.MiddleCenter);
				frameG.DrawLine(pen, _RowLeft, yj - (borderWidth + 1) / 2, _RowWidth, yj - (borderWidth + 1) / 2);
				frameItems[i+ri] = pageItem;
			}
			frameG.Dispose();
            frameG = null;
		}

		/// <summary>
		/// Drawing is delegated to OnDrawItem; with no handler only the button and dividers appear.
		/// </summary>
		protected virtual void DrawItem(Graphics g, T bindingObj, Rectangle itemRect, Font textFont, Font secondtextFont, Brush textBrush)
		{
			if (this.OnDrawItem != null)
			{
				OnDrawItem(g, bindingObj, itemRect, textFont, secondtextFont, textBrush);
			}
		}
		
		/// <summary>
		/// Picks the row by Y alone, then tests the point exactly against that row's button; every
		/// miss returns the Empty sentinel.
		/// </summary>
		private PageItem<T> GetButtonAssociatedItem(Point pt)
		{
			int itemIndex = pt.Y / this._RowHeight;
			if (frameItems.ContainsKey(itemIndex))
			{
				PageItem<T> item = frameItems[itemIndex];
				if (item.ButtonBounds.Contains(pt))
				{
					return item;
				}
			}
			return PageItem<T>.Empty;
		}
		#endregion

		#region override custome scroller
		protected override void RenderScrollBar(ref Graphics g)
		{
			// Drawn only for vertical sliding, when the frame is taller than the panel and there
			// is at least one page.
			if (this.SlideDirection == XSlideDirections.Vertical
				|| this.SlideDirection == XSlideDirections.Both)
			{
				//绘制垂直滚动条
				if (FrameSize.Height > Height && this._TotalPageCount > 0)
				{
					int sbLocalX = this.Width - this.sbBackWidth;
					int sbLocalY = this.Height;

					// Integer percentages over the full list height: with a 600-pixel panel,
					// 650-pixel pages, 10 pages, offset 4 and SlidePt.Y −300, position 2900 is 44
					// percent, putting the handle at 264; 600 is 9 percent, giving a 54-pixel
					// handle.
					int sbHandleOffsetY = ((this.SlidePt.Y * -1) + (this._OffsetPageIndex * this.PageHeight)) * 100 / (this.PageHeight * this._TotalPageCount) * sbLocalY / 100;
					int sbHandleHeight = (this.Height * 100 / (this.PageHeight * this._TotalPageCount)) * sbLocalY / 100;

					g.FillRectangle(sbBack, new Rectangle(sbLocalX, 0, this.sbBackWidth, sbLocalY));//绘滚动条底
					g.FillRectangle(sbHandle, new Rectangle(sbLocalX + this.sbHandleWidth / 2, sbHandleOffsetY, this.sbHandleWidth, sbHandleHeight));//绘滚动条柄
				}
			}
		}
		#endregion
	}
}
