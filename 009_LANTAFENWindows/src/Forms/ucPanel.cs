using System;
using System.Drawing;
using System.Runtime.InteropServices;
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

        // A drag scrolls by the distance moved, a flick starts the scroller; false when the
        // children fit and the gesture is left to the default handling.
        private bool OnGesture(IntPtr lParam)
        {
            GESTUREINFO gi = new GESTUREINFO();
            gi.cbSize = Marshal.SizeOf(gi);
            if (!Native.GetGestureInfo(lParam, ref gi))
                return false;
            switch (gi.dwID)
            {
                case GID.PAN:
                    if ((gi.dwFlags & GF.BEGIN) != 0)
                    {
                        InitializeScrollBar();
                        panStart = gi.ptsLocation;
                    }
                    else if (scroller != null && scroller.Scroll(panStart.Y - gi.ptsLocation.Y))
                    {
                        panStart = gi.ptsLocation;
                    }
                    return scroller != null && scroller.Scrollable;
                case GID.SCROLL:
                    if (scroller == null || !scroller.Scrollable)
                        return false;
                    GID_SCROLL_DIR direction = Native.GetGIDScrollDirection(gi.ullArguments);
                    if (direction == GID_SCROLL_DIR.UP || direction == GID_SCROLL_DIR.DOWN)
                        scroller.Start(direction == GID_SCROLL_DIR.UP ? SBCommand.Up : SBCommand.Down, Native.GetGIDScrollVelocity(gi.ullArguments));
                    return true;
            }
            return false;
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
