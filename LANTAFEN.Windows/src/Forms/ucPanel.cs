using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Container of touch controls, painted with its Image (stretched) or BackColor, or with what
    /// lies behind it when TransParent. With AutoScroll, dragging scrolls the children up and
    /// down and a flick keeps them moving.
    /// </summary>
    public class ucPanel : ucUserControl
    {
        private Image image;
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Invalidate();
            }
        }

        public bool TransParent { get; set; }

        /// <summary>
        /// Touch scrolling of the children (no scroll bars are shown).
        /// </summary>
        public new bool AutoScroll { get; set; }

        private AnimationScroller scroller;
        private POINTS panStart;

        /// <summary>
        /// Sets the scroll range from the children: from the top to the lowest bottom edge.
        /// </summary>
        public void InitializeScrollBar()
        {
            // Before the panel is shown no child is Visible: the range is then taken at the first drag.
            if (!Visible)
                return;
            int pos = scroller != null ? scroller.Pos : 0;
            int bottom = 0;
            foreach (Control control in Controls)
            {
                if (control.Visible)
                    bottom = Math.Max(bottom, control.Bottom + pos);
            }
            if (scroller == null)
                scroller = new AnimationScroller(true, Handle, Height, 0, bottom);
            else
                scroller.SetScrollInfo(pos, Height, 0, bottom < Height ? Height : bottom);
        }

        /// <summary>
        /// Sets the scroll range and page (nPos is not used: the children stay where they are).
        /// </summary>
        public void SetScrollInfo(SCROLLINFO info)
        {
            if (scroller == null)
                scroller = new AnimationScroller(true, Handle, info.nPage, info.nMin, info.nMax);
            else
                scroller.SetScrollInfo(scroller.Pos, info.nPage, info.nMin, info.nMax);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (TransParent)
                GraphicsHelper.DrawBackground(e.Graphics, this);
            else if (image != null)
                e.Graphics.DrawImage(image, ClientRectangle, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            else
                e.Graphics.Clear(BackColor);
            base.OnPaint(e);
        }

        protected override IntPtr WndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.GESTURE && AutoScroll && OnGesture(lParam))
                return IntPtr.Zero;
            return base.WndProc(hWnd, msg, wParam, lParam);
        }

        // Before a drag the range is taken from the children, unless it was set.
        private bool OnGesture(IntPtr lParam)
        {
            if (scroller == null)
                InitializeScrollBar();
            return GestureScrolling.Scroll(scroller, lParam, ref panStart);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && scroller != null)
            {
                scroller.Dispose();
                scroller = null;
            }
            base.Dispose(disposing);
        }
    }
}
