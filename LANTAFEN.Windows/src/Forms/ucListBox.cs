using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms.ListBox;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// List of TotalItemCount rows of ItemHeight. Rows are fetched a frame at a time through
    /// GetData, drawn by DrawItem (the tail image from GetTailImage at the right) into cached
    /// frames, and scrolled by dragging. A tap on a row calls OnItemClicked.
    /// </summary>
    public class ucListBox : ucBaseControl
    {
        public delegate void DrawItemHandler(Graphics g, LBItem item);
        public delegate List<object> GetDataHandler(int index, int count);
        public delegate void OnItemClickedHanlder(LBItem item);
        public delegate Image GetTailImageHandler(LBItem item);

        public DrawItemHandler DrawItem;
        public GetDataHandler GetData;
        public OnItemClickedHanlder OnItemClicked;
        public GetTailImageHandler GetTailImage;

        internal Font _TextFont = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
        internal Font _SecondTextFont = new Font("Lucida Sans Unicode", 12f, FontStyle.Bold);
        internal Brush _TextBrush;

        private const int FramesCapacity = 3;
        private BufferedFrames frames;
        private AnimationScroller scroller;
        private POINTS panStart;

        public ucListBox()
            : this(false)
        {
        }

        /// <param name="firstBorder">Whether a line is drawn above the first row.</param>
        public ucListBox(bool firstBorder)
        {
            FirstBorder = firstBorder;
            BackColor = ThemesManager.Theme.ListBackClr;
            ForeColor = ThemesManager.Theme.InfoTextClr;
            BorderColor = ThemesManager.Theme.LightLineClr;
            _TextBrush = new SolidBrush(ForeColor);
        }

        private int itemHeight = 60;
        public int ItemHeight
        {
            get { return itemHeight; }
            set
            {
                itemHeight = value;
                ResetFrames();
            }
        }

        private int totalItemCount;
        public int TotalItemCount
        {
            get { return totalItemCount; }
            set
            {
                totalItemCount = value;
                ResetFrames();
            }
        }

        private ListItemStyle itemStyle;
        /// <summary>
        /// LargeText writes the rows in a larger font.
        /// </summary>
        public ListItemStyle ItemStyle
        {
            get { return itemStyle; }
            set
            {
                itemStyle = value;
                _TextFont.Dispose();
                _TextFont = new Font("Lucida Sans Unicode", value == ListItemStyle.LargeText ? 20f : 16f, FontStyle.Bold);
                ResetFrames();
            }
        }

        public Color BorderColor { get; set; }

        private int borderWidth = 1;
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }

        public bool FirstBorder { get; set; }

        /// <summary>
        /// Whether a BorderColor frame, BorderWidth wide, is drawn round the list.
        /// </summary>
        public bool Border { get; set; }

        private bool autoScroll = true;
        /// <summary>
        /// Whether dragging scrolls the rows.
        /// </summary>
        public bool AutoScroll
        {
            get { return autoScroll; }
            set { autoScroll = value; }
        }

        public int PaddingLeft { get; set; }

        public int ItemWidth
        {
            get { return Width - PaddingLeft; }
        }

        /// <summary>
        /// Rows per frame: enough to cover the control.
        /// </summary>
        internal int ItemCountInFrame
        {
            get { return Height / itemHeight + 1; }
        }

        internal Size FrameSize
        {
            get { return new Size(Width, ItemCountInFrame * itemHeight); }
        }

        internal int FramesEndPos
        {
            get { return totalItemCount * itemHeight; }
        }

        /// <summary>
        /// Fetches and draws the rows again.
        /// </summary>
        public new void Update()
        {
            if (frames != null)
                frames.Clear();
            Invalidate();
        }

        private void ResetFrames()
        {
            if (frames != null)
            {
                frames.Dispose();
                frames = null;
            }
            if (scroller != null)
                scroller.SetScrollInfo(Math.Max(0, Math.Min(scroller.Pos, FramesEndPos - Height)), Height, 0, Math.Max(Height, FramesEndPos));
            Invalidate();
        }

        private BufferedFrames Frames
        {
            get
            {
                if (frames == null)
                    frames = new BufferedFrames(this, GetData, DrawItemWithTail, FramesCapacity);
                return frames;
            }
        }

        private AnimationScroller Scroller
        {
            get
            {
                if (scroller == null)
                {
                    scroller = new AnimationScroller(true, Handle, Height, 0, Math.Max(Height, FramesEndPos),
                        delegate(AnimationScroller s, int newPos)
                        {
                            Invalidate();
                            return true;
                        });
                }
                return scroller;
            }
        }

        private void DrawItemWithTail(Graphics g, LBItem item)
        {
            if (DrawItem != null)
                DrawItem(g, item);
            Image tail = item.TailImage;
            if (tail != null)
            {
                Rectangle r = item.Rect;
                GraphicsHelper.DrawImageWithDefaultColorKey(g, tail, new Rectangle(r.Right - tail.Width - 4, r.Top, tail.Width, r.Height), Alignment.MiddleLeft);
            }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            Brush old = _TextBrush;
            _TextBrush = new SolidBrush(ForeColor);
            if (old != null)
                old.Dispose();
            ResetFrames();
            base.OnForeColorChanged(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            ResetFrames();
            base.OnBackColorChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            ResetFrames();
            base.OnResize(e);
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
                    if (totalItemCount > 0 && Width > 0 && Height > 0)
                    {
                        int pos = Scroller.Pos;
                        Frames.Scroll(g, pos, pos);
                    }
                    if (Border)
                    {
                        using (Pen pen = new Pen(BorderColor, BorderWidth))
                            GraphicsHelper.DrawRectangle(g, pen, ClientRectangle);
                    }
                }
                e.Graphics.DrawImage(buffer, 0, 0);
            }
        }

        /// <summary>
        /// The row under the tap is shown active while OnItemClicked runs.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked && totalItemCount > 0)
            {
                int pos = Scroller.Pos;
                int index;
                Frame frame = Frames.GetFrame(pos + e.Y, out index);
                LBItem item = index < totalItemCount ? Frame.GetItem(frame, index) : null;
                if (item != null)
                {
                    Utils.TouchingSound();
                    using (Graphics g = CreateGraphics())
                        frame.DrawActivedItem(g, item, frame.StartTotalPos + item.Rect.Top - pos, true);
                    if (OnItemClicked != null)
                        OnItemClicked(item);
                    Invalidate();
                }
            }
            base.OnTap(e);
        }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.GESTURE && autoScroll && GestureScrolling.Scroll(Scroller, lParam, ref panStart))
                return IntPtr.Zero;
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (frames != null)
                {
                    frames.Dispose();
                    frames = null;
                }
                if (scroller != null)
                {
                    scroller.Dispose();
                    scroller = null;
                }
                _TextFont.Dispose();
                _SecondTextFont.Dispose();
                _TextBrush.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
