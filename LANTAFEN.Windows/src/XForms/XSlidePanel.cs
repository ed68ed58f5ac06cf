using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// Panel showing part of a larger cached bitmap, Frame (FrameSize), at FrameLocation (zero or
    /// negative). Dragging in SlideDirection moves the frame; each move calls
    /// OnFrameSlideChanged. With AnimatedScroll the frame keeps moving after a fast release.
    /// RenderScrollBar draws over the frame.
    /// </summary>
    public class XSlidePanel : ucPanel, IXBufferedAble
    {
        protected int distanceFactor = 300;
        protected Brush sbBack = new SolidBrush(ThemesManager.Theme.SBColor);
        protected Brush sbHandle = new SolidBrush(ThemesManager.Theme.SBThumbColor);
        protected int sbBackWidth = 6;
        protected int sbHandleWidth = 4;

        private FrameBuffer frameBuffer;

        // Made on first use: the base constructor may already resize the control.
        private FrameBuffer FrameCache
        {
            get { return frameBuffer ?? (frameBuffer = new FrameBuffer(delegate { OnDrawFrameBuffer(null); })); }
        }
        private Size frameSize = Size.Empty;
        private Point frameLocation = Point.Empty;

        private bool sliding;
        private Point slideMouseStart;
        private Point slideFrameStart;
        private Point lastMouse;
        private int lastTick;
        private float speedX;
        private float speedY;
        private Timer inertiaTimer;

        public XSlidePanel()
        {
            SlideDirection = XSlideDirections.Vertical;
        }

        public XSlideDirections SlideDirection { get; set; }

        public bool AnimatedScroll { get; set; }

        protected virtual bool ShouldSerializeAnimatedScroll()
        {
            return !AnimatedScroll;
        }

        protected virtual bool ShouldSerializeBorder()
        {
            return Border;
        }

        public Bitmap Frame
        {
            get { return FrameCache.Get(!FrameSize.IsEmpty); }
            protected set { FrameCache.Set(value); }
        }

        public virtual bool FrameInvalidated
        {
            get { return FrameCache.Invalidated; }
            set
            {
                FrameCache.Invalidated = value;
                if (value)
                    Invalidate();
            }
        }

        public bool IsRenderToParent { get; set; }

        public bool IsNotifyParent { get; set; }

        public Size FrameSize
        {
            get { return frameSize; }
            set
            {
                if (frameSize != value)
                {
                    frameSize = value;
                    FrameInvalidated = true;
                }
            }
        }

        /// <summary>
        /// Where the frame's top-left corner is drawn, kept between (Width - FrameSize.Width,
        /// Height - FrameSize.Height) and (0, 0).
        /// </summary>
        public Point FrameLocation
        {
            get { return frameLocation; }
            set
            {
                Point pt = new Point(Math.Max(Math.Min(0, Width - frameSize.Width), Math.Min(0, value.X)),
                                     Math.Max(Math.Min(0, Height - frameSize.Height), Math.Min(0, value.Y)));
                if (pt != frameLocation)
                {
                    frameLocation = pt;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The frame's offset while sliding.
        /// </summary>
        protected Point SlidePt
        {
            get { return frameLocation; }
        }

        /// <summary>
        /// Sets FrameSize for the control's size.
        /// </summary>
        protected virtual void OnReFrameSize()
        {
            if (FrameSize.IsEmpty)
                FrameSize = Size;
        }

        /// <summary>
        /// Draws the frame (derived controls assign a new Frame and draw into it).
        /// </summary>
        protected virtual void OnDrawFrameBuffer(Graphics gBuffer)
        {
        }

        protected virtual void OnFrameSlideChanged(Point mousePoint, Point slidePoint)
        {
        }

        protected virtual void RenderScrollBar(ref Graphics g)
        {
        }

        /// <summary>
        /// Continues the slide from here, after FrameLocation was moved under the finger.
        /// </summary>
        protected void ResetFrameLocation(Point mousePoint)
        {
            slideMouseStart = mousePoint;
            slideFrameStart = frameLocation;
        }

        protected override void OnResize(EventArgs e)
        {
            OnReFrameSize();
            FrameInvalidated = true;
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap buffer = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                Graphics g = Graphics.FromImage(buffer);
                g.Clear(BackColor);
                if (Frame != null)
                    g.DrawImage(Frame, frameLocation.X, frameLocation.Y);
                RenderScrollBar(ref g);
                if (Border)
                {
                    using (Pen pen = new Pen(BorderColor, BorderWidth))
                        GraphicsHelper.DrawRectangle(g, pen, ClientRectangle);
                }
                g.Dispose();
                e.Graphics.DrawImage(buffer, 0, 0);
            }
        }

        protected override IntPtr WndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (SlideDirection != XSlideDirections.None)
            {
                switch (msg)
                {
                    case WM.LBUTTONDOWN:
                    case WM.LBUTTONDBLCLK:
                        StopInertia();
                        sliding = true;
                        lastMouse = Native.LParamToPoint(lParam.ToInt32());
                        lastTick = Environment.TickCount;
                        speedX = speedY = 0;
                        ResetFrameLocation(lastMouse);
                        break;
                    case WM.MOUSEMOVE:
                        if (sliding)
                            Slide(Native.LParamToPoint(lParam.ToInt32()));
                        break;
                    case WM.LBUTTONUP:
                        if (sliding)
                        {
                            sliding = false;
                            if (AnimatedScroll && (Math.Abs(speedX) > 0.2f || Math.Abs(speedY) > 0.2f))
                                StartInertia();
                        }
                        break;
                }
            }
            return base.WndProc(hWnd, msg, wParam, lParam);
        }

        // Moves the frame with the finger along the allowed directions.
        private void Slide(Point mouse)
        {
            int now = Environment.TickCount;
            int elapsed = Math.Max(1, now - lastTick);
            speedX = (float)(mouse.X - lastMouse.X) / elapsed;
            speedY = (float)(mouse.Y - lastMouse.Y) / elapsed;
            lastMouse = mouse;
            lastTick = now;

            int x = slideFrameStart.X;
            int y = slideFrameStart.Y;
            if (SlideDirection == XSlideDirections.Horizontal || SlideDirection == XSlideDirections.Both)
                x += mouse.X - slideMouseStart.X;
            if (SlideDirection == XSlideDirections.Vertical || SlideDirection == XSlideDirections.Both)
                y += mouse.Y - slideMouseStart.Y;
            FrameLocation = new Point(x, y);
            OnFrameSlideChanged(mouse, frameLocation);
        }

        // After a fast release the frame moves on, slowing down: distanceFactor milliseconds of
        // the release speed in all.
        private void StartInertia()
        {
            if (inertiaTimer == null)
            {
                inertiaTimer = new Timer();
                inertiaTimer.Interval = 30;
                inertiaTimer.Tick += delegate
                {
                    float decay = 1f - (float)inertiaTimer.Interval / distanceFactor;
                    speedX *= decay;
                    speedY *= decay;
                    Point target = new Point(lastMouse.X + (int)(speedX * inertiaTimer.Interval), lastMouse.Y + (int)(speedY * inertiaTimer.Interval));
                    Point before = frameLocation;
                    lastTick = Environment.TickCount - inertiaTimer.Interval;
                    Slide(target);
                    if (frameLocation == before || (Math.Abs(speedX) < 0.05f && Math.Abs(speedY) < 0.05f))
                        StopInertia();
                };
            }
            inertiaTimer.Enabled = true;
        }

        private void StopInertia()
        {
            if (inertiaTimer != null)
                inertiaTimer.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (inertiaTimer != null)
                {
                    inertiaTimer.Dispose();
                    inertiaTimer = null;
                }
                Frame = null;
                sbBack.Dispose();
                sbHandle.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
