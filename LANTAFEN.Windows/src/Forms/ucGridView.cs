using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Items laid out in Columns, row by row (ItemWidth x ItemHeight, ItemHSpace / ItemVSpace
    /// apart, inside the margins), scrolled up and down by dragging. OnDrawGrid draws an item's
    /// content (else its text is drawn); a tap selects an item (see GVStyle).
    /// </summary>
    public class ucGridView : ucBaseControl
    {
        public delegate void OnDrawGridHandler(Graphics g, GVItem item, bool isActive, Color textClr);

        public event OnDrawGridHandler OnDrawGrid;
        public event OnSingleSelectedChangedHandler OnSingleSelectedChanged;
        public event OnMultiSelectedChangedHandler OnMultiSelectedChanged;
        /// <summary>
        /// In CheckBox style, when it has a handler, a tap on an item beside its check box comes
        /// here instead of ticking the item.
        /// </summary>
        public event Action<GVItem> OnItemTapped;

        private readonly List<GVItem> items = new List<GVItem>();
        private AnimationScroller vScroller;
        private POINTS panStart;

        public ucGridView()
        {
            BackColor = ThemesManager.Theme.ListBackClr;
            ForeColor = ThemesManager.Theme.InfoTextClr;
            Columns = 1;
            ItemWidth = 200;
            ItemHeight = 80;
        }

        public int Columns { get; set; }
        public int ItemWidth { get; set; }
        public int ItemHeight { get; set; }
        public int ItemHSpace { get; set; }
        public int ItemVSpace { get; set; }
        public int MarginLeft { get; set; }
        public int MarginTop { get; set; }
        public int MarginRight { get; set; }
        public int MarginBottom { get; set; }
        public GVStyle Style { get; set; }

        public AnimationScroller VScroller
        {
            get
            {
                if (vScroller == null)
                {
                    vScroller = new AnimationScroller(true, IsHandleCreated ? Handle : IntPtr.Zero, Height, 0, ContentHeight,
                        delegate(AnimationScroller s, int newPos)
                        {
                            Invalidate();
                            return true;
                        });
                }
                return vScroller;
            }
        }

        private int ContentHeight
        {
            get
            {
                int rows = (items.Count + Columns - 1) / Columns;
                return MarginTop + rows * (ItemHeight + ItemVSpace) - (rows > 0 ? ItemVSpace : 0) + MarginBottom;
            }
        }

        public void SetVScrollPos(int pos)
        {
            VScroller.Pos = pos;
            Invalidate();
        }

        public void Initialize(List<string> texts, List<object> values, int selectedIndex)
        {
            Initialize(texts, values, new int[] { selectedIndex });
        }

        /// <summary>
        /// One item per text, bound to the value at the same index; the items at selectedIndexes
        /// start selected (indexes out of range are ignored).
        /// </summary>
        public void Initialize(List<string> texts, List<object> values, int[] selectedIndexes)
        {
            items.Clear();
            for (int i = 0; i < texts.Count; i++)
                items.Add(new GVItem(texts[i], i < values.Count ? values[i] : null));
            foreach (int index in selectedIndexes)
            {
                if (index >= 0 && index < items.Count)
                    items[index].Selected = true;
            }
            ResetScrollInfo();
            Invalidate();
        }

        /// <summary>
        /// Redraws the items at once.
        /// </summary>
        public new void Update()
        {
            Invalidate();
            base.Update();
        }

        private void ResetScrollInfo()
        {
            int max = Math.Max(Height, ContentHeight);
            VScroller.SetScrollInfo(Math.Min(VScroller.Pos, max - Height), Height, 0, max);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            VScroller.ParentHandle = Handle;
        }

        protected override void OnResize(EventArgs e)
        {
            ResetScrollInfo();
            base.OnResize(e);
        }

        private Rectangle ItemRectangle(int index)
        {
            int column = index % Columns;
            int row = index / Columns;
            return new Rectangle(MarginLeft + column * (ItemWidth + ItemHSpace),
                MarginTop + row * (ItemHeight + ItemVSpace) - VScroller.Pos, ItemWidth, ItemHeight);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap buffer = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(buffer))
                {
                    g.Clear(BackColor);
                    for (int i = 0; i < items.Count; i++)
                    {
                        Rectangle rect = ItemRectangle(i);
                        if (rect.Bottom < 0 || rect.Top > Height)
                            continue;
                        items[i].Rect = rect;
                        DrawItem(g, items[i]);
                    }
                    if (Style == GVStyle.ShowVScroller || VScroller.Scrollable)
                        DrawScrollBar(g);
                }
                e.Graphics.DrawImage(buffer, 0, 0);
            }
        }

        private void DrawItem(Graphics g, GVItem item)
        {
            bool active = item.Selected;
            Color textClr = active ? ThemesManager.Theme.ActivedTextClr : (Style == GVStyle.White ? Color.Black : ForeColor);
            Rectangle rect = item.Rect;
            if (Style != GVStyle.OwnerDraw)
            {
                Color back = active && Style != GVStyle.CheckBox ? ThemesManager.Theme.ButtonActivedBackClr
                    : Style == GVStyle.Button ? ThemesManager.Theme.ButtonBackClr
                    : Style == GVStyle.White ? Color.White : Color.Empty;
                if (!back.IsEmpty)
                {
                    using (Brush brush = new SolidBrush(back))
                        g.FillRectangle(brush, rect);
                }
                using (Pen line = new Pen(ThemesManager.Theme.LineClr))
                {
                    if (Style == GVStyle.Matrix)
                        g.DrawRectangle(line, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    else if (Style == GVStyle.List)
                        g.DrawLine(line, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
                if (Style == GVStyle.CheckBox)
                {
                    Image check = active ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, check, new Rectangle(rect.Left + 5, rect.Top, check.Width, rect.Height), Alignment.MiddleLeft);
                    rect = Rectangle.FromLTRB(rect.Left + check.Width + 15, rect.Top, rect.Right, rect.Bottom);
                }
            }
            if (OnDrawGrid != null)
                OnDrawGrid(g, item, active, textClr);
            else
                GraphicsHelper.DrawString(g, item.Text, Font, textClr, rect, Style == GVStyle.CheckBox ? Alignment.MiddleLeft : Alignment.MiddleCenter, true);
        }

        private void DrawScrollBar(Graphics g)
        {
            SCROLLINFO info = VScroller.ScrollInfo;
            int range = Math.Max(1, info.nMax - info.nMin);
            using (Brush back = new SolidBrush(ThemesManager.Theme.SBColor))
            using (Brush thumb = new SolidBrush(ThemesManager.Theme.SBThumbColor))
            {
                g.FillRectangle(back, Width - 5, 0, 5, Height);
                g.FillRectangle(thumb, Width - 5, info.nPos * Height / range, 5, Math.Min(Height, info.nPage * Height / range));
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (ItemRectangle(i).Contains(e.X, e.Y))
                    {
                        Utils.TouchingSound();
                        if (Style == GVStyle.CheckBox && OnItemTapped != null && e.X >= ItemRectangle(i).Left + ImagesManager.CheckBox_Checked.Width + 15)
                            OnItemTapped(items[i]);
                        else
                            Select(items[i]);
                        break;
                    }
                }
            }
            base.OnTap(e);
        }

        private void Select(GVItem item)
        {
            if (Style == GVStyle.CheckBox)
            {
                item.Selected = !item.Selected;
                Invalidate();
                if (OnMultiSelectedChanged != null)
                    OnMultiSelectedChanged(this, items.FindAll(x => x.Selected).ToArray());
                return;
            }
            GVItem previous = items.Find(x => x.Selected);
            foreach (GVItem other in items)
                other.Selected = false;
            item.Selected = true;
            Invalidate();
            if (OnSingleSelectedChanged != null)
                OnSingleSelectedChanged(this, item, previous);
        }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.GESTURE && GestureScrolling.Scroll(VScroller, lParam, ref panStart))
                return IntPtr.Zero;
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && vScroller != null)
            {
                vScroller.Dispose();
                vScroller = null;
            }
            base.Dispose(disposing);
        }
    }
}
