/*
 * Runs a timer-driven kinetic scroll of a native window and paints a thin overlay scroll bar that
 * hides itself after a short idle period. Position and range live in one SCROLLINFO struct.
 * Start(cmd, velocity) arms a 50 ms timer whose tick decays the velocity and passes each new
 * position to SetScrollPos. SetScrollPos clamps the position and asks OnScroll, by default the
 * ScrollWindowEx-based handler, whether to commit it. That handler redraws the bar through the
 * draw callback, and ShowScrollBar arms a 150 ms timer that later hides the bar by invalidating
 * its area.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using SelreFen.OS;
    using System.Windows.Forms;
    using System.Drawing;
    using LANTAFEN.Resources;

    public class AnimationScroller : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Pixels per second: each tick moves the position by Interval/1000 times this value.
        /// </summary>
        private int _velocity;
        /// <summary>
        /// Multiplier applied to Velocity on every animator tick; the constructor sets 0.9.
        /// </summary>
        private float _decelerationFactor;
        private System.Windows.Forms.Timer _AnimatorTimer;
        private System.Windows.Forms.Timer _ScrollBarDisappearedTimer;

        /// <summary>
        /// When true, ShowScrollBar never starts or stops the hide timer, so the bar stays until
        /// something else hides it.
        /// </summary>
        private bool _ScrollBarAlwaysDisplayed = false;
            
        protected SCROLLINFO _ScrollInfo;
        private int _SBWidth = 0;
        protected int _SBThumbWidth = 0;

        private SBCommand _Command = SBCommand.Down;
        private bool _IsVertial = true;
        private IntPtr _ParentHandle = IntPtr.Zero;

        protected Color _SBColor = Color.Empty;
        protected Color _SBThumbColor = Color.Empty;

        private Point _Location = Point.Empty;

        /// <summary>
        /// Target stored by Start(int); stays -1 until a target inside [nMin, nMax] is given.
        /// </summary>
        private int _PositonAnimationDestPos = -1;

        /// <summary>
        /// Receives the scroller, a Graphics that may be null, the show flag and the position to
        /// draw.
        /// </summary>
        private Action<AnimationScroller, Graphics, bool, int> _DrawScrollBarFunc;
        /// <summary>
        /// Returning false keeps the current position; SetScrollPos only commits when this returns
        /// true.
        /// </summary>
        private Func<AnimationScroller, int, bool> _ScrollingFunc = null;

        /// <summary>
        /// Tick count used by Scroll to allow at most one step per 100 ms.
        /// </summary>
        private int _LastTick = 0;
        /// <summary>
        /// Counts hide-timer ticks since the bar was last shown.
        /// </summary>
        private int _DisappearedCounter = 0;

        #endregion
        #region Properites
        protected int Velocity { set { _velocity = value; } get { return _velocity; } }
        protected float DecelerationFactor { set { _decelerationFactor = value; } get { return _decelerationFactor; } }

        public SBCommand Command { get { return _Command; } private set { _Command = value; } }
        public bool IsVertical { get { return _IsVertial; } private set { _IsVertial = value; } }
        public bool IsHorizontal
        {
            get
            {
                return !IsVertical;
            }
        }
        public IntPtr ParentHandle { set { _ParentHandle = value; } get { return _ParentHandle; } }

        /// <summary>
        /// The setter clamps to [nMin, nMax], not [nMin, nMax - nPage] as SetScrollPos does, and it
        /// neither scrolls the window nor redraws the bar.
        /// </summary>
        public int Pos
        {
            get
            {
                return ScrollInfo.nPos;
            }
            set
            {
                if (value < _ScrollInfo.nMin)
                {
                    value = _ScrollInfo.nMin;
                }
                else if (value > _ScrollInfo.nMax)
                {
                    value = _ScrollInfo.nMax;
                }
                _ScrollInfo.nPos = value;
            }
        }

        /// <summary>
        /// True only when a page is smaller than the range, e.g. nPage 100 with nMin 0 and nMax
        /// 300.
        /// </summary>
        public bool Scrollable
        {
            get
            {
               if( ScrollInfo.nPage < ScrollInfo.nMax - ScrollInfo.nMin)
               {
                   return true;
               }
               return false;
            }
        }

        /// <summary>
        /// Created on first use with the velocity handler attached; Start swaps handlers later.
        /// </summary>
        protected System.Windows.Forms.Timer AnimatorTimer
        {
            get
            {
                if (_AnimatorTimer == null)
                {
                    _AnimatorTimer = new System.Windows.Forms.Timer();
                    _AnimatorTimer.Interval = 50;
                    _AnimatorTimer.Tick += new EventHandler(VelocityAnimatorTimer_Tick);
                }
                return _AnimatorTimer;
            }
        }

        /// <summary>
        /// Created on first use; the bar hides a few ticks after it is last shown.
        /// </summary>
        protected System.Windows.Forms.Timer ScrollBarDisappearedTimer
        {
            get
            {
                if (_ScrollBarDisappearedTimer == null)
                {
                    _ScrollBarDisappearedTimer = new System.Windows.Forms.Timer();
                    _ScrollBarDisappearedTimer.Interval = 150;
                    _ScrollBarDisappearedTimer.Tick += new EventHandler(ScrollBarDisappearedTimer_Tick);
                }
                return _ScrollBarDisappearedTimer;
            }
        }

        public bool ScrollBarAlwaysDisplayed
        {
            get
            {
                return _ScrollBarAlwaysDisplayed;
            }
            set
            {
                _ScrollBarAlwaysDisplayed = value;
            }
        }

        public SCROLLINFO ScrollInfo { get { return _ScrollInfo; } }
        public int SBWidth
        {
            private set { _SBWidth = value; }
            get
            {
                return _SBWidth;
            }
        }

        public int SBThumbWidth
        {
            private set { _SBThumbWidth = value; }
            get
            {
                return _SBThumbWidth;
            }
        }

        public Color SBColor
        {
            private set { _SBColor = value; }
            get
            {
                return _SBColor;
            }
        }

        public Color SBThumbColor
        {
            private set { _SBThumbColor = value; }
            get
            {
                return _SBThumbColor;
            }
        }

        public Point Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        /// <summary>
        /// Shared instance with no parent window and a zero page and range.
        /// </summary>
        public static AnimationScroller Empty = new AnimationScroller(true, IntPtr.Zero, 0, 0, 0);

        #endregion

        /// <summary>
        /// nMax is raised to pageSize when smaller, so the range spans at least one page: pageSize
        /// 200 with nMax 150 stores 200. The bar is 5 px wide when vertical and 4 px when
        /// horizontal, and the thumb is 4 px.
        /// </summary>
        public AnimationScroller(bool isVertical, IntPtr parentHandle, int pageSize, int nMin,int nMax)
        {
            IsVertical = isVertical;
            DecelerationFactor = 0.9f;
            ParentHandle = parentHandle;
			_ScrollInfo = new SCROLLINFO(pageSize  , nMin, ( nMax < pageSize ? pageSize : nMax ) );
            
            SBColor = ThemesManager.Theme.SBColor;
            SBThumbColor = ThemesManager.Theme.SBThumbColor;

            SBWidth = IsVertical ? 5 : 4;
            SBThumbWidth = 4;

            _DrawScrollBarFunc = new Action<AnimationScroller, Graphics, bool, int>(DefaultDrawScrollBar);
            _ScrollingFunc = new Func<AnimationScroller,int,bool>(Srolling);
        }

        /// <summary>
        /// Replaces only the draw callback; the default scroll handler stays.
        /// </summary>
        public AnimationScroller(bool isVertical, IntPtr parentHandle, int pageSize, int nMin, int nMax, Action<AnimationScroller, Graphics, bool, int> drawScrollBarCallback)
            : this(isVertical, parentHandle, pageSize, nMin, nMax)
        {
            _DrawScrollBarFunc = drawScrollBarCallback;
        }
        /// <summary>
        /// Replaces only the scroll handler; the default drawing stays, but ShowScrollBar is then
        /// called only if the new handler calls it.
        /// </summary>
        public AnimationScroller(bool isVertical, IntPtr parentHandle, int pageSize, int nMin, int nMax, Func<AnimationScroller, int, bool> onScrollFunc)
            : this(isVertical, parentHandle, pageSize, nMin, nMax)
        {
            _ScrollingFunc = onScrollFunc;
        }

        public void SetScrollInfo(SCROLLINFO scrollinfo)
        {
            _ScrollInfo = scrollinfo;
        }

        public void SetScrollInfo(int nPos , int pageSize, int nMin, int nMax)
        {
            _ScrollInfo = new SCROLLINFO(nPos,pageSize, nMin, nMax);
        }


        /// <summary>
        /// nPos is left as it is and is not re-clamped to the new range.
        /// </summary>
        public void SetScrollInfo( int pageSize, int nMin, int nMax)
        {
            _ScrollInfo.nPage = pageSize;
            _ScrollInfo.nMin = nMin;
            _ScrollInfo.nMax = nMax;
        }
		public void SetScrollInfo(int nMin, int nMax)
        {
            SetScrollInfo(ScrollInfo.nPage, nMin, nMax);
        }

        public void SetScrollInfo(int pageSize)
        {
            SetScrollInfo(pageSize, ScrollInfo.nMin, ScrollInfo.nMax);
        }


        /// <summary>
        /// Both handlers are removed before the velocity handler is added, so repeated calls leave
        /// exactly one handler attached; removing a delegate that is not attached has no effect.
        /// </summary>
        public void Start( SBCommand cmd, int velocity)
        {
            Command = cmd;
            Velocity = velocity;

            AnimatorTimer.Tick -= new EventHandler(VelocityAnimatorTimer_Tick);
            AnimatorTimer.Tick -= new EventHandler(PositonAnimatorTimer_Tick);
            AnimatorTimer.Tick += new EventHandler(VelocityAnimatorTimer_Tick);

            AnimatorTimer.Enabled = true;
        }

        /// <summary>
        /// A target outside [nMin, nMax] is silently ignored and the timer stays as it was.
        /// </summary>
        public void Start(int newPos)
        {
            if (newPos >= ScrollInfo.nMin && newPos <= ScrollInfo.nMax)
            {
                _PositonAnimationDestPos = newPos;

                AnimatorTimer.Tick -= new EventHandler(VelocityAnimatorTimer_Tick);
                AnimatorTimer.Tick -= new EventHandler(PositonAnimatorTimer_Tick);
                AnimatorTimer.Tick += new EventHandler(PositonAnimatorTimer_Tick);

                AnimatorTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Only the animator stops; the hide timer keeps running.
        /// </summary>
        public void Stop()
        {
            AnimatorTimer.Enabled = false;
        }

        /// <summary>
        /// Moves by delta at most once per 100 ms. Because _LastTick is stored as ticks+1, a call
        /// at 5000 blocks calls until 5101. True means a move was attempted, not that the position
        /// changed.
        /// </summary>
        public bool Scroll(int delta)
        {
            Stop();

            int ticks = Native.GetTickCount();
            if (ticks - _LastTick >= 100)
            {
                int newPos = _ScrollInfo.nPos + delta;
                SetScrollPos(newPos);
                _LastTick = ticks+1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The velocity decays before it is used: 1000 becomes 900, and 0.05 s × 900 gives a 45 px
        /// step. It stops once the step rounds to zero, e.g. 17 × 0.05 = 0.85, which truncates to
        /// 0.
        /// </summary>
        private void VelocityAnimatorTimer_Tick(object sender, EventArgs e)
        {
            Velocity = (int)((float)Velocity * DecelerationFactor);

            float f = ((float)_AnimatorTimer.Interval) / 1000f;
            int pixelIncrease = (int)(f * (float)Velocity);
            
            if (Velocity == 0 || pixelIncrease == 0)
            {
                Stop();
                return;
            }
            int newPos = _ScrollInfo.nPos;
            // Down and Right add the step, and Up and Left subtract it. Any other command leaves
            // newPos unchanged, so the tick commits the same position.
            switch (Command)
            {
                case SBCommand.Down:
                case SBCommand.Right:
                    newPos = _ScrollInfo.nPos +  pixelIncrease;
                    break;
                case SBCommand.Up:
                case SBCommand.Left:
                    newPos = _ScrollInfo.nPos - pixelIncrease;
                    break;
            }
            SetScrollPos(newPos);
        }

        private void PositonAnimatorTimer_Tick(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Clamps to [nMin, nMax - nPage], and reaching either end stops the animation: with nMax
        /// 300 and nPage 100, a request for 250 becomes 200. Without a parent window the position
        /// is committed without calling OnScroll.
        /// </summary>
        private void SetScrollPos(int newPos)
        {
            if (!Scrollable)
            {
                return;
            }
            bool stopScrolling = false;
            if (newPos > _ScrollInfo.nMax - _ScrollInfo.nPage)
            {
                newPos = _ScrollInfo.nMax - _ScrollInfo.nPage;
                stopScrolling = true;
            }else if (newPos < _ScrollInfo.nMin)
            {
                newPos = _ScrollInfo.nMin;
                stopScrolling = true;
            }
            bool scrolled = true;
            if (ParentHandle != IntPtr.Zero)
            {
                scrolled = OnScroll(newPos);
            }
            // A vetoed move leaves nPos unchanged, but an end-of-range stop still applies.
            if (scrolled)
            {
                _ScrollInfo.nPos = newPos;
            }
            
            if (stopScrolling)
            {
                Stop();
            }
        }

        /// <summary>
        /// Override point for subclasses; without a callback every move is accepted.
        /// </summary>
        protected virtual bool OnScroll(int newPos)
        {
            if (_ScrollingFunc != null)
            {
                return _ScrollingFunc(this,newPos);
            }
            return true;
        }

        /// <summary>
        /// Runs before SetScrollPos commits, so nPos still holds the old position. Moving from 100
        /// to 145 gives d = -45, which shifts the window contents 45 px up or left. The bar is then
        /// drawn at the new position.
        /// </summary>
        private bool Srolling(AnimationScroller sender, int newPos)
        {
            int d = _ScrollInfo.nPos - newPos;

            int dx = 0;
            int dy = 0;
            if( IsVertical )
            {
                dy = d;
            }else
            {
                dx = d;
            }
              Native.ScrollWindowEx(ParentHandle, dx, dy, 3u);
              ShowScrollBar(null, true, newPos);

              return true;
        }

        /// <summary>
        /// Post-increment means the bar hides on the fourth tick after the last show, about 600 ms
        /// later. Hiding also disables this timer unless the bar is always displayed.
        /// </summary>
        private void ScrollBarDisappearedTimer_Tick(object sender, EventArgs e)
        {
            if (_DisappearedCounter++ >= 3)
            {
                ShowScrollBar(null, false, ScrollInfo.nPos);
            }
        }

        /// <summary>
        /// Showing resets the idle count and runs the hide timer; hiding stops it. With a null
        /// graphics the default drawer gets its own window DC.
        /// </summary>
        public void ShowScrollBar(Graphics graphics, bool bShow, int newPos)
        {
            if (!ScrollBarAlwaysDisplayed)
            {
                _DisappearedCounter = 0;
                ScrollBarDisappearedTimer.Enabled = bShow;
            }
            if (_DrawScrollBarFunc != null)
            {
                _DrawScrollBarFunc(this, graphics, bShow, newPos);
            }
        }

        /// <summary>
        /// The thumb is scaled by nMax - nMin, kept at least 1 to avoid division by zero. For a
        /// vertical bar with height 400, range 0–300, page 100 and position 150, the top is
        /// 150*400/300 = 200 and the thumb length is 100*400/300 = 133.
        /// </summary>
        private void DefaultDrawScrollBar(AnimationScroller scroller, Graphics graphics, bool bShow, int newPos)
        {
            if (ParentHandle == IntPtr.Zero || (IntPtr)Native.INVALID_HANDLE_VALUE == ParentHandle)
            {
                return;
            }
            RECT cr = new RECT();
            Native.GetClientRect(ParentHandle, ref cr);

            int x = 0, y = 0, width = 0, height = 0;
            Rectangle rect = Rectangle.Empty;
            int nMax = ScrollInfo.nMax - ScrollInfo.nMin;
            nMax = (nMax == 0 ? 1 : nMax);
            if (IsVertical)
            {
                // An empty Location places the bar 2 px inside the right edge, starting 2 px from
                // the top.
                x = Location.IsEmpty ? (cr.right - SBWidth - 2 ) : Location.X;
                y = Location.IsEmpty ? ( 2 ) : Location.Y;

                height = cr.bottom - 2 - y;
                width = SBWidth;

                int sbTop = newPos * height / nMax;
                int sbBottom = ScrollInfo.nPage * height / nMax;
                // Coordinates are relative to the bar bitmap, and the thumb is centred across its
                // width: (5 - 4) / 2 = 0.
                rect = new Rectangle((SBWidth - SBThumbWidth) / 2, sbTop, SBThumbWidth, sbBottom);

            }
            else
            {
                x = (Location.IsEmpty ? ( 2 ) : Location.X);
                // An empty Location places the horizontal bar along the bottom edge, starting 2 px
                // from the left.
                y = (Location.IsEmpty ? ((int)cr.bottom - SBWidth - 1 ) : Location.Y);

                width = cr.right - 2 - x;
                height = SBWidth;

                int sbLeft = newPos * width / nMax;
                int sbRight = ScrollInfo.nPage * width / nMax;
                rect = new Rectangle(sbLeft, (SBWidth - SBThumbWidth) / 2, sbRight, SBThumbWidth);
            }
            if (bShow)
            {
                IntPtr desktopDc = IntPtr.Zero;
                // If no DC can be obtained, nothing is drawn and the hide timer state set by
                // ShowScrollBar remains.
                if (graphics == null)
                {
                    desktopDc = Native.GetWindowDC(ParentHandle);
                    if (desktopDc == IntPtr.Zero)
                    {
                        return;
                    }
                    graphics = Graphics.FromHdc(desktopDc);
                }
                // The track and thumb are composed off-screen and copied in one DrawImage call.
                Bitmap image = new Bitmap(width, height);
                Graphics imageGraphics = Graphics.FromImage(image);
                imageGraphics.Clear(SBColor);

                SolidBrush brush = new SolidBrush(SBThumbColor);
                imageGraphics.FillRectangle(brush, rect);
                brush.Dispose();

                graphics.DrawImage(image, x, y);
                imageGraphics.Dispose();
                image.Dispose();


                // Only a DC obtained here is released, together with the Graphics made from it; a
                // caller's Graphics is left alone.
                if (desktopDc != IntPtr.Zero)
                {
                    Native.ReleaseDC(ParentHandle, desktopDc);
                    graphics.Dispose();
                }
            }
            else
            {
                // Hiding paints nothing itself: it invalidates the bar rectangle with erase so the
                // parent window repaints that area.
                RECT refreshRect = new RECT(x, y, x + width, y + height);
                Native.InvalidateRect(ParentHandle, ref refreshRect, true);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The finalizer path only clears the handle and callbacks; the timers are left to their
        /// own cleanup.
        /// </summary>
        ~AnimationScroller()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clearing ParentHandle makes DefaultDrawScrollBar return early and makes SetScrollPos
        /// skip OnScroll. Each timer is disabled before disposal and then nulled, so the lazy
        /// getters would create fresh ones if used later.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            ParentHandle = IntPtr.Zero;
            _ScrollingFunc = null;
            _DrawScrollBarFunc = null;
            if (disposing)
            {
                if ((_AnimatorTimer) != null)
                {
                    _AnimatorTimer.Enabled = false;
                    _AnimatorTimer.Dispose();
                    _AnimatorTimer = null;
                }
                if ((_ScrollBarDisappearedTimer) != null)
                {
                    _ScrollBarDisappearedTimer.Enabled = false;
                    _ScrollBarDisappearedTimer.Dispose();
                    _ScrollBarDisappearedTimer = null;
                }
            }
        }
        /// <summary>
        /// The finalizer is suppressed because Dispose(true) has already done all cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
