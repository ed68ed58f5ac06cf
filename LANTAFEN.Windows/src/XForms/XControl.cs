using System;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// A touch control that paints from a cached bitmap, Frame. The frame is built by
    /// OnDrawFrameBuffer the first time it is needed after FrameInvalidated was set (a new size
    /// sets it too).
    /// </summary>
    public class XControl : ucBaseControl, IXBufferedAble
    {
        private FrameBuffer frameBuffer;

        // Made on first use: the base constructor may already resize the control.
        private FrameBuffer FrameCache
        {
            get { return frameBuffer ?? (frameBuffer = new FrameBuffer(delegate { OnDrawFrameBuffer(null); })); }
        }

        public Bitmap Frame
        {
            get { return FrameCache.Get(Width > 0 && Height > 0); }
            protected set { FrameCache.Set(value); }
        }

        /// <summary>
        /// Setting it repaints the control and, with IsNotifyParent, invalidates a buffered
        /// parent's frame too.
        /// </summary>
        public virtual bool FrameInvalidated
        {
            get { return FrameCache.Invalidated; }
            set
            {
                FrameCache.Invalidated = value;
                if (value)
                {
                    Invalidate();
                    IXBufferedAble parent = Parent as IXBufferedAble;
                    if (IsNotifyParent && parent != null)
                        parent.FrameInvalidated = true;
                }
            }
        }

        /// <summary>
        /// Whether a tap gives the control the focus.
        /// </summary>
        public new bool CanFocus
        {
            get { return base.CanFocus; }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        public new bool CanSelect
        {
            get { return base.CanSelect; }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        /// <summary>
        /// The colour the frame is cleared with: BackColor, or the parent's when BackColor is
        /// transparent.
        /// </summary>
        protected Color GetBackColor()
        {
            return BackColor.A == 0 && Parent != null ? Parent.BackColor : BackColor;
        }

        public bool IsRenderToParent { get; set; }

        public bool IsNotifyParent { get; set; }

        /// <summary>
        /// Builds Frame (derived controls assign a new bitmap and draw into it).
        /// </summary>
        protected virtual void OnDrawFrameBuffer(Graphics gBuffer)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            FrameInvalidated = true;
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Frame != null)
                e.Graphics.DrawImage(Frame, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Frame = null;
            base.Dispose(disposing);
        }
    }
}
