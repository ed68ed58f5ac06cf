using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Vertical bar pinned to the right edge of its parent, with a 2 pixel margin on the right, top
    /// and bottom.
    /// </summary>
    internal class ucVAnimationScrollBar : ucAnimationScrollBar
    {

        /// <summary>
        /// 获取或设置动画滚动条的父控件
        /// </summary>
        public override Control Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                if (Parent != null)
                {
                    // Example: a 480 x 272 parent and SBWidth 6 give location (472, 2) and size 6
                    // x 268.
                    Location = new Point(Parent.Width - 2 - Scroller.SBWidth, 2);
                    Size = new Size(Scroller.SBWidth, Parent.Height - 4);
                }
            }
        }

        /// <summary>
        /// 滚动条初始化
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="nMin">最小滚动位置</param>
        /// <param name="nMax">最大滚动位置</param>
        public ucVAnimationScrollBar(int pageSize, int nMin, int nMax) : base(true, pageSize, nMin, nMax)
        {
        }

        /// <summary>
        /// 滚动条初始化
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="nMin">最小滚动位置</param>
        /// <param name="nMax">最大滚动位置</param>
        /// <param name="scrollBarAlwaysDisplayed">滚动条是否总是显示</param>
        public ucVAnimationScrollBar(int pageSize, int nMin, int nMax, bool scrollBarAlwaysDisplayed)
            : base(true, pageSize, nMin, nMax, scrollBarAlwaysDisplayed)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            //返回控件的绘图绘图面板并创建其缓冲
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics bfg = Graphics.FromImage(bmp);

            //设置画布材质
            bfg.Clear(Scroller.SBColor);

            //创建笔刷
            Brush brush = new SolidBrush(Scroller.SBThumbColor);


            // 重新计算滚动条块的大小
            int d = Scroller.ScrollInfo.nMax - Scroller.ScrollInfo.nMin;
            // A zero range would divide by zero below, so 1 is used instead.
            d = d == 0 ? 1 : d;

            // Example: a 200 pixel tall bar with nMin 0, nMax 1000, nPage 200 and nPos 400 gives a
            // thumb starting at 80 that is 40 tall.
            int sH = Height; // 计算滚动条高度
            int sP = Scroller.ScrollInfo.nPos * sH / d; // 计算滚动条位置
            int sT = Scroller.ScrollInfo.nPage * sH / d; // 计算滚动条滚开

            // 画滚动条本身
            bfg.FillRectangle(brush, new Rectangle((Scroller.SBWidth - Scroller.SBThumbWidth) / 2, sP, Scroller.SBThumbWidth, sT));


            brush.Dispose();

            //输出控件的绘图控制句柄
            e.Graphics.DrawImage(bmp, 0, 0);
            //清理控件背景，释放资源
            bfg.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// 绘制滚动条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="bShow">滚动条是否显示</param>
        /// <param name="newPos">滚动条位置</param>
        protected override void DrawScrollBar(AnimationScroller scroller, Graphics graphics, bool bShow, int newPos)
        {
            // Only shows or hides the control. When shown, it moves back to the parent's right
            // edge in case the parent's width changed.
            if (Parent != null)
            {
                if (bShow)
                {
                    Location = new Point(Parent.Width - 2 - Scroller.SBWidth, 2);
                }
                Visible = bShow;
            }
        }
    }
}
