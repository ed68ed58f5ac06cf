/*
 * A two- or three-part segmented tab button drawn from fixed-size image strips. Part positions are
 * hard-coded in pixels: the parts start at x 0, 79 and 152, and the control is forced to 158 or
 * 231 wide by 56 high. A press and a release in the same part set SelectArea, which repaints with
 * that part's active image. At run time OnPaint composes the images and ButtonTexts into a bitmap;
 * in design mode it shows only the control's Text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// 设置页签式按钮类型
    /// </summary>
    /// <remarks>
    /// 支持二元按钮和三元按钮
    /// </remarks>
    public enum XTabButtonType
    {
        /// <summary>
        /// 三元按钮
        /// </summary>
        XTripartitionTabButton = 1,
        /// <summary>
        /// 二元按钮
        /// </summary>
        XBipartitionTabButton = 0
    }

    public class XTabButton : XControl
    {
        #region 按钮选项卡图片资源
        /// <summary>
        /// These fields are static, so all instances share the images and no instance disposes
        /// them.
        /// </summary>
        private static Image LeftBackgroundImage = ImagesManager.ListOptionsItem_Left;
        private static Image LeftActiveBackgroundImage = ImagesManager.ListOptionsItem_LeftActive;

        private static Image MiddleBackgroundImage = ImagesManager.ListOptionsItem_Middle;
        private static Image MiddleActiveBackgroundImage = ImagesManager.ListOptionsItem_MiddleActive;

        private static Image RightBackgroundImage = ImagesManager.ListOptionsItem_Right;
        private static Image RightActiveBackgroundImage = ImagesManager.ListOptionsItem_RightActive;
        #endregion


        #region 属性和方法
        private XTabButtonType _buttonType;//声明按钮类型对象
        /// <summary>
        /// Index of the active part, from 0 to btnNum - 1; it starts at 0, the left part.
        /// </summary>
        private int _selectArea;//声明一个被选中的按钮

        /// <summary>
        /// 获取或设置按钮类型
        /// </summary>
        public XTabButtonType ButtonType
        {
            get { return this._buttonType; }
            set
            {
                // Changing the type repaints but does not resize; the width switches only at the
                // next OnResize.
                this._buttonType = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// 多元按钮的个数
        /// </summary>
        private int btnNum
        {
            get
            {
                // Two parts for the bipartition type, three for any other value.
                if (this.ButtonType == XTabButtonType.XBipartitionTabButton)
                    return 2;
                else
                    return 3;
            }
        }

        /// <summary>
        /// 获取或设置被选中的按钮
        /// </summary>
        public int SelectArea
        {
            get { return this._selectArea; }
            set
            {
                // Out-of-range or unchanged values are ignored without error; in a two-part
                // button, 2 is rejected.
                if (value < btnNum && value >= 0 && this._selectArea != value)
                {
                    this._selectArea = value;
                    this.Refresh();
                }
            }
        }


        /// <summary>
        /// 鼠标按下处标记
        /// </summary>
        int downArea;

        /// <summary>
        /// 鼠标放开处按钮
        /// </summary>
        int upArea;

        /// <summary>
        /// 按钮显示的文字
        /// </summary>
        string[] buttonTexts;

        /// <summary>
        /// 设置按钮文字
        /// </summary>
        public string[] ButtonTexts
        {
            get { return buttonTexts; }
            set
            {
                // The array is stored by reference; OnPaint reads its first btnNum entries.
                if (buttonTexts != value) buttonTexts = value;
            }
        }

        #endregion

        #region 构造
        /// <summary>
        /// The type defaults to the two-part value 0, and SelectArea defaults to 0.
        /// </summary>
        public XTabButton()
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Array.Clear empties the very array the caller assigned, not a copy.
            if (disposing && buttonTexts != null)
            {
                Array.Clear(buttonTexts, 0, buttonTexts.Length);
                buttonTexts = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            // Whatever size is requested, the control snaps to 158 by 56 for two parts or to 231
            // by 56 for three.
            if (this.ButtonType == XTabButtonType.XBipartitionTabButton)
            {
                base.Width = 158;
                base.Height = 56;
            }
            else
            {
                base.Width = 231;
                base.Height = 56;
            }
        }

        //鼠标按下事件
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // x up to 79 is part 0, 80 to 152 is part 1, and 153 to 231 is part 2; a press beyond
            // 231 leaves downArea as it was after the previous press.
            if (e.X <= 79)
                this.downArea = 0;
            else if (e.X > 79 && e.X <= 152)
                this.downArea = 1;
            else if (e.X > 152 && e.X <= 231)
                this.downArea = 2;
            base.OnMouseDown(e);
        }

        //鼠标放开事件
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.X <= 79)
                this.upArea = 0;
            else if (e.X > 79 && e.X <= 152)
                this.upArea = 1;
            else if (e.X > 152 && e.X <= 231)
                this.upArea = 2;

            // 移动到控件范围外时
            if (e.Y < 0 || e.Y > 56)
                this.upArea = 3;

            //选项卡值替换
            if (this.downArea == this.upArea)
                this.SelectArea = this.upArea;

            Invalidate(new Rectangle(0, 0, 1, 1));

            base.OnMouseUp(e);
        }

        //鼠标移动事件
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }
        #endregion

        #region 重绘
        //绘图并显示
        protected override void OnPaint(PaintEventArgs e)
        {
            // Design mode skips the images and only centers Text.
            if (!XControl.IsDesignMode)
            {
                //创建画布和画笔
                Bitmap bmp = new Bitmap(base.Width, base.Height);
                Graphics g = Graphics.FromImage(bmp);
                // Clips to the client area, so any image strip wider than the control is cut off.
                Region rgn = new Region(ClientRectangle);
                g.Clip = rgn;

                //绘图，见激活的按钮图片
                if (this.ButtonType == XTabButtonType.XBipartitionTabButton)
                {
                    // Each part's image is drawn at its fixed offset, the selected part with its
                    // active image and the others with the normal ones.
                    if (this.SelectArea == 0)
                    {
                        g.DrawImage(XTabButton.LeftActiveBackgroundImage, 0, 0,
                            new Rectangle(0, 0, XTabButton.LeftActiveBackgroundImage.Width, XTabButton.LeftActiveBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.RightBackgroundImage, 79, 0,
                            new Rectangle(0, 0, XTabButton.RightBackgroundImage.Width, XTabButton.RightBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(XTabButton.RightActiveBackgroundImage, 79, 0,
                            new Rectangle(0, 0, XTabButton.RightActiveBackgroundImage.Width, XTabButton.RightActiveBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.LeftBackgroundImage, 0, 0,
                            new Rectangle(0, 0, XTabButton.LeftBackgroundImage.Width, XTabButton.LeftBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    if (this.SelectArea == 0)
                    {
                        g.DrawImage(XTabButton.LeftActiveBackgroundImage, 0, 0,
                            new Rectangle(0, 0, XTabButton.LeftActiveBackgroundImage.Width, XTabButton.LeftActiveBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.MiddleBackgroundImage, 79, 0,
                            new Rectangle(0, 0, XTabButton.MiddleBackgroundImage.Width, XTabButton.MiddleBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        // The right part starts at 152, after the middle part.
                        g.DrawImage(XTabButton.RightBackgroundImage, 152, 0,
                            new Rectangle(0, 0, XTabButton.RightBackgroundImage.Width, XTabButton.RightBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                    }
                    else if (this.SelectArea == 1)
                    {
                        g.DrawImage(XTabButton.RightBackgroundImage, 152, 0,
                            new Rectangle(0, 0, XTabButton.RightBackgroundImage.Width, XTabButton.RightBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.MiddleActiveBackgroundImage, 79, 0,
                            new Rectangle(0, 0, XTabButton.MiddleActiveBackgroundImage.Width, XTabButton.MiddleActiveBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.LeftBackgroundImage, 0, 0,
                            new Rectangle(0, 0, XTabButton.LeftBackgroundImage.Width, XTabButton.LeftBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(XTabButton.RightActiveBackgroundImage, 152, 0,
                            new Rectangle(0, 0, XTabButton.RightActiveBackgroundImage.Width, XTabButton.RightActiveBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.MiddleBackgroundImage, 79, 0,
                            new Rectangle(0, 0, XTabButton.MiddleBackgroundImage.Width, XTabButton.MiddleBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                        g.DrawImage(XTabButton.LeftBackgroundImage, 0, 0,
                            new Rectangle(0, 0, XTabButton.LeftBackgroundImage.Width, XTabButton.LeftBackgroundImage.Height),
                            GraphicsUnit.Pixel);
                    }
                }

                //显示按钮上的文字
                for (int i = 0; ButtonTexts != null && i < btnNum; i++)
                {
                    Font textFont = this.Font;
                    SizeF size = g.MeasureString(ButtonTexts[i], textFont);
                    // Text slots are 73 wide and start at x 6, so slot i begins at 6, 79 or 152.
                    Rectangle switchRect = new Rectangle(6 + i * 73, 0, 73, 56);
                    // Centers the text in its slot with at least 4 pixels of left margin; text 45
                    // wide gives 14, and text 80 wide gives 4.
                    float lw = (switchRect.Width - size.Width) / 2;
                    lw = lw < 4 ? 4 : lw;

                    if (lw < 4)
                        lw = 4;
                    float lh = (switchRect.Height - size.Height) / 2;
                    // The text width is capped at 65, the slot width less 8.
                    RectangleF textRect = new RectangleF(switchRect.Left + lw,
                        switchRect.Top + lh, switchRect.Width - 8 > size.Width ? size.Width : switchRect.Width - 8,
                        size.Height);

                    // At run time the text is always white, regardless of ForeColor.
                    g.DrawString(ButtonTexts[i], textFont, new SolidBrush(Color.White), textRect);
                }

                // Copies the finished bitmap to the screen, then frees the off-screen objects.
                e.Graphics.DrawImage(bmp, 0, 0);
                g.Dispose();
                bmp.Dispose();
                rgn.Dispose();
            }
            else
            {
                Graphics g = e.Graphics;
                // Design-mode drawing goes straight to the screen graphics, using BackColor and
                // ForeColor.
                g.Clear(BackColor);
                StringFormat sf = new StringFormat()
                {
                    Alignment = StringAlignment.Center
                };

                SizeF size = g.MeasureString(this.Text, Font);

                // Centers one line of Text vertically, using its measured height.
                g.DrawString(this.Text, Font, new SolidBrush(ForeColor), new Rectangle(
                    0, (int)(this.Height - size.Height) / 2, this.Width, (int)size.Height), sf);

            }
        }
        #endregion


    }
}
