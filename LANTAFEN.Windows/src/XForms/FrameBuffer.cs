using System;
using System.Drawing;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// The cached bitmap of a buffered control: rebuilt by the control's draw method the first
    /// time it is read after being invalidated (not while that method runs).
    /// </summary>
    internal sealed class FrameBuffer
    {
        private readonly Action draw;
        private Bitmap frame;
        private bool drawing;

        public FrameBuffer(Action draw)
        {
            this.draw = draw;
            Invalidated = true;
        }

        public bool Invalidated { get; set; }

        /// <summary>
        /// The frame, rebuilt first when needed and canDraw.
        /// </summary>
        public Bitmap Get(bool canDraw)
        {
            if ((frame == null || Invalidated) && !drawing && canDraw)
            {
                drawing = true;
                try
                {
                    Invalidated = false;
                    draw();
                }
                finally
                {
                    drawing = false;
                }
            }
            return frame;
        }

        /// <summary>
        /// Replaces the frame, disposing the one before.
        /// </summary>
        public void Set(Bitmap value)
        {
            if (frame != null && frame != value)
                frame.Dispose();
            frame = value;
        }
    }
}
