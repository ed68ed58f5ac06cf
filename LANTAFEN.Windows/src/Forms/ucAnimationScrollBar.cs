/*
 * Base control for animated scroll bars; it hands all scrolling state and motion to an
 * AnimationScroller. The constructor builds the scroller with no parent handle and with
 * DrawScrollBar as its callback, and assigning Parent later supplies the handle. SetScrollInfo,
 * Start, Stop and Scroll forward straight to the scroller, while subclasses override DrawScrollBar
 * and painting to show the bar.
 */
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    internal abstract class ucAnimationScrollBar : ucBaseControl
    {
        /// <summary>
        /// Placeholder until the constructor replaces it with a real scroller.
        /// </summary>
        private AnimationScroller _Scroller = AnimationScroller.Empty;

        /// <summary>
        /// 获取滚动条
        /// </summary>
        internal AnimationScroller Scroller
        {
            get { return _Scroller; }
            private set { _Scroller = value; }
        }



        /// <summary>
        /// 获取滚动信息
        /// </summary>
        public SCROLLINFO ScrollInfo { get { return Scroller.ScrollInfo; } }

        /// <summary>
        /// 获取或设置动画滚动条的父控件
        /// </summary>
        public new virtual Control Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                // Reading value.Handle makes WinForms create the parent's window handle if it has
                // none yet; a null parent gives the scroller IntPtr.Zero.
                Scroller.ParentHandle = value != null ? value.Handle : System.IntPtr.Zero;
            }
        }



        /// <summary>
        /// 滚动条初始化
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="nMin">最小滚动位置</param>
        /// <param name="nMax">最大滚动位置</param>
        public ucAnimationScrollBar(bool isVertical, int pageSize, int nMin, int nMax)
            : this(isVertical, pageSize, nMin, nMax, false)
        {
        }


        /// <summary>
        /// 滚动条初始化
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="nMin">最小滚动位置</param>
        /// <param name="nMax">最大滚动位置</param>
        /// <param name="scrollBarAlwaysDisplayed">滚动条是否总是显示</param>
        public ucAnimationScrollBar(bool isVertical, int pageSize, int nMin, int nMax, bool scrollBarAlwaysDisplayed)
        {
            // DrawScrollBar is passed as the scroller's draw callback, so a subclass override is
            // what runs when the scroller asks to show or hide the bar.
            Scroller = new AnimationScroller(isVertical, System.IntPtr.Zero, pageSize, nMin, nMax,
                new System.Action<AnimationScroller, Graphics, bool, int>(DrawScrollBar));
            Scroller.ScrollBarAlwaysDisplayed = scrollBarAlwaysDisplayed;
            // Unless the bar is always displayed, the control starts hidden.
            Visible = scrollBarAlwaysDisplayed;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The scroller is disposed only on an explicit Dispose and is then set to null;
                // base disposal runs in the finally block even if that step throws.
                if (disposing && Scroller != null)
                {
                    Scroller.Dispose();
                    Scroller = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// 滚动条滚动信息设置
        /// </summary>
        /// <param name="nPos">滚动条位置</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="nMin">最小滚动位置</param>
        /// <param name="nMax">最大滚动位置</param>
        public virtual void SetScrollInfo(int nPos, int pageSize, int nMin, int nMax)
        {
            // Replaces the position, page size and range in one call.
            Scroller.SetScrollInfo(nPos, pageSize, nMin, nMax);
        }

        /// <summary>
        /// 滚动条开始滚动
        /// </summary>
        /// <param name="cmd">滚动命令</param>
        /// <param name="velocity">滚动速度</param>
        public void Start(SBCommand cmd, int velocity)
        {
            Scroller.Start(cmd, velocity);
        }

        /// <summary>
        /// 滚动条停止滚动
        /// </summary>
        public void Stop()
        {
            Scroller.Stop();
        }

        /// <summary>
        /// 滚动
        /// </summary>
        /// <param name="delta">滚动值</param>
        public bool Scroll(int delta)
        {
            // Returns the scroller's own result for the scroll.
            return Scroller.Scroll(delta);
        }

        /// <summary>
        /// 绘制滚动条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="bShow">滚动条是否显示</param>
        /// <param name="newPos">滚动条位置</param>
        protected virtual void DrawScrollBar(AnimationScroller scroller, Graphics graphics, bool bShow, int newPos)
        {
        }




        /// <summary>
        /// Left empty so the default background erase is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }


    }
}
