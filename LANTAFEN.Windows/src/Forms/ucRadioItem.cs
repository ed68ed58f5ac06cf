/*
 * A touch-sized radio option drawn entirely by the control: a checked or unchecked image beside
 * its text, with an optional frame. Items are grouped by parent, so setting Checked to true clears
 * every sibling ucRadioItem and then raises CheckedChanged. Mouse down, move and up only track the
 * pressed look through Active, while a tap is what checks the item. OnPaint composes the image,
 * text and border into an off-screen bitmap the size of the control and copies it to the screen in
 * one draw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SelreFen.OS;

using LANTAFEN.Resources;
using LANTAFEN.Windows.Drawing;



namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 设置项目。
    /// </summary>
    public partial class ucRadioItem : ucBaseButton
    {
        /// <summary>
        /// Backing delegate for CheckedChanged, raised from the Checked setter.
        /// </summary>
        event EventHandler be = null;

        public event EventHandler CheckedChanged
        {
            add { be += value; }
            remove { be -= value; }
        }
        #region 构造
        public ucRadioItem()
        {
            // Default size and bold 15-point font; ShouldSerializeFont treats exactly this font as
            // the default.
            this.Width = 470;
            this.Height = 65;

            this.Font = new Font("Lucida Sans Unicode", 15, FontStyle.Bold);
        }

        /// <summary>
        /// Follows the WinForms designer convention: Font is written to designer code only when its
        /// name, size or style differs from the constructor's font.
        /// </summary>
        bool ShouldSerializeFont()
        {
            return !(this.Font.Name.Equals("Lucida Sans Unicode")
                && this.Font.Size == 15
                && this.Font.Style == FontStyle.Bold);
        }
        #endregion

        private bool border = true;
        /// <summary>
        /// Whether a frame is drawn round the item.
        /// </summary>
        public bool Border
        {
            get { return border; }
            set { border = value; }
        }

        #region 文字
        private Alignment textAlignment = Alignment.MiddleCenter;
        /// <summary>
        /// 按钮上的文字与图像的对齐方式。
        /// </summary>
        public Alignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; }
        }

        bool ShouldSerializeTextAlignment()
        {
            return !(this.TextAlignment == Alignment.MiddleCenter);
        }

        private int paddingLeft = 2;
        /// <summary>
        /// 按钮文字距离左边的间隔。
        /// </summary>
        public int PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value; }
        }

        /// <summary>
        /// Returns false, so the designer never writes PaddingLeft, whatever its value.
        /// </summary>
        bool ShouldSerializePaddingLeft()
        {
            return false;
        }
        #endregion

        #region 图片
        /// <summary>
        /// The defaults are shared ImagesManager images; OnPaint never disposes these, only the
        /// gray copy it makes.
        /// </summary>
        private Image checkedImage = ImagesManager.Radio_Checked;
        /// <summary>
        /// Checked时的图片
        /// </summary>
        public Image CheckedImage
        {
            get { return checkedImage; }
            set { checkedImage = value; }
        }


        private Image unCheckedImage = ImagesManager.Radio_UnChecked;
        /// <summary>
        /// UnChecked时的图片
        /// </summary>
        public Image UnCheckedImage
        {
            get { return unCheckedImage; }
            set { unCheckedImage = value; }
        }


        private Alignment _imageAlignment = Alignment.MiddleCenter;
        /// <summary>
        /// 按钮上的文字与图像的对齐方式。
        /// </summary>
        public Alignment ImageAlignment
        {
            get { return _imageAlignment; }
            set { _imageAlignment = value; }
        }

        bool ShouldSerializeImageAlignment()
        {
            return !(this.ImageAlignment == Alignment.MiddleCenter);
        }
        #endregion

        #region Image 是否透明
        /// <summary>
        /// When true, the image is drawn through DrawImageWithDefaultColorKey; when false, it is
        /// drawn with plain DrawImage.
        /// </summary>
        private bool isImageTransparent = true;
        /// <summary>
        /// 图像是否透明。
        /// </summary>
        public bool IsImageTransparent
        {
            get { return isImageTransparent; }
            set { isImageTransparent = value; }
        }
        #endregion

        #region 文字和图片的显示方式
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
        /// <summary>
        ///  文字和图片的显示方式
        /// </summary>
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; }
        }

        bool ShouldSerializeTextImageRelationStyle()
        {
            return !(this.TextImageRelationStyle == TextImageRelationStyle.ImageBeforeText);
        }

        #endregion

        #region 状态
        private bool active = false;
        /// <summary>
        /// 是否被激活
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // Repaints only when the value really changes, because mouse moves set Active
                // often.
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }
        bool ShouldSerializeActive()
        {
            // Serialized only when true, which matches its false default.
            return active;
        }



        private bool _checked = false;
        /// <summary>
        /// 该组单选框是否是被选中的。
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Unlike Active, any assignment repaints, and setting false raises no event.
                _checked = value;
                Refresh();

                // Setting true clears every other ucRadioItem under the same parent, so sibling
                // items form one group. Those false assignments skip this block, so they do not
                // recurse. The event fires after the siblings are cleared, so handlers see the
                // final state.
                if (value)
                {
                    if (this.Parent != null)
                        for (int i = 0; i < this.Parent.Controls.Count; i++)
                        {
                            // Only direct siblings that are ucRadioItem are cleared; items under
                            // another parent form a separate group.
                            if (this.Parent.Controls[i] is ucRadioItem &&
                                this.Parent.Controls[i].Equals(this) == false)
                                ((ucRadioItem)this.Parent.Controls[i]).Checked = false;
                        }

                    if (this.be != null)
                        this.be(this, EventArgs.Empty);

                }


            }
        }
        bool ShouldSerializeChecked()
        {
            return Checked;
        }

        #endregion

        /// <summary>
        /// These fields are static, so the theme colors are read once when the type is first used;
        /// a later theme change does not update them.
        /// </summary>
        private static Color textColor = ThemesManager.Theme.HighlightTextClr;
        private static Color activeTextColor = ThemesManager.Theme.ActiveButtonColor;

        #region MouseEvent
        /// <summary>
        /// Last pointer position, used to detect when the pointer crosses the control's edge.
        /// </summary>
        private int lastCursorCoordinateX;
        private int lastCursorCoordinateY;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Disabled or Locked items ignore the press entirely, including the base handler.
            if (this.Enabled && !Locked)
            {
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;
                this.Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Enabled && !Locked)
            {
                // Active changes only when the pointer moves from inside to outside the control or
                // back, not on every move.
                Rectangle r = this.ClientRectangle;
                // 鼠标是否在按钮范围内
                if (r.Contains(e.X, e.Y) != this.ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
                {
                    if (ClientRectangle.Contains(e.X, e.Y))
                        this.Active = true;
                    else
                        this.Active = false;
                }

                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled && !Locked)
            {
                // Release always clears the pressed look; checking is done in OnTap.
                Active = false;
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// A tap plays the touch sound, then sets Checked, which clears siblings and raises
        /// CheckedChanged, then raises Click and Tapped.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            // Unlike the mouse handlers, a tap is blocked only by Locked, not by a disabled
            // control.
            if (!Locked)
            {
                Utils.TouchingSound();
                Checked = true;
                // Click is raised with the gesture arguments, so Click handlers receive a
                // GestureEventArgs.
                base.OnClick(e);
                base.OnTap(e);
            }
        }
        #endregion


        protected override void OnPaint(PaintEventArgs e)
        {

            // --------- 声明图形对象
            Graphics g = e.Graphics;
            // Everything is drawn into this bitmap first and copied to the screen at the end;
            // together with the empty OnPaintBackground, the control is painted in one step.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics bfg = Graphics.FromImage(bmp);

            // --------- 定义颜色和字体
            Color backColor = Color.Empty;
            Color foreColor = Color.Empty;

            #region 文本颜色选择
            // The background is the parent's color, so the item needs a parent when it paints.
            Color parentCLR = this.Parent.BackColor;
            // --------- 显示状态判断，确定文本颜色
            if (Enabled)
            {
                // The pressed state wins over the checked state; checked and unchecked items share
                // the same text color.
                if (Active)
                    foreColor = activeTextColor;
                else if (Checked)
                    foreColor = textColor;
                else
                    foreColor = textColor;
            }
            else
            {
                // A disabled item uses the theme's disabled color regardless of Active or Checked.
                foreColor = ThemesManager.Theme.DisabledTextClr;
            }
            #endregion

            // --------- 绘制背景
            bfg.Clear(parentCLR);

            // --------- 创建Bitmap
            Rectangle r = this.ClientRectangle;

            // ------- 显示图像
            Image icon = Checked ? this.checkedImage : this.unCheckedImage;
            if (icon != null)
            {
                bool ghost = false;
                // A disabled item draws a gray copy of the image; ghost marks that copy so only it
                // is disposed below, never the shared image.
                if (!Enabled)
                {
                    // 禁用状态下的图标变灰
                    Bitmap grayIcon = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(icon);
                    icon = grayIcon;
                    ghost = true;
                }

                // 计算图像的位置
                Rectangle destRectangle = TextImageRelation.CalculateTextImageRelationRectangle(
                    this.TextImageRelationStyle,
                    Rectangle.FromLTRB(PaddingLeft, 0, this.Width, this.Height),
                    icon, out r);

                // 透明绘制图像
                if (IsImageTransparent)
                    GraphicsHelper.DrawImageWithDefaultColorKey(
                        bfg, icon, destRectangle, ImageAlignment);
                else
                    // 不透明绘制
                    GraphicsHelper.DrawImage(
                        bfg, icon,
                        destRectangle,
                        new Rectangle(0, 0, icon.Width, icon.Height),
                        ImageAlignment, null);


                // 释放资源
                if (ghost)
                    icon.Dispose();
            }


            // ------- 显示文字
            Rectangle textR = r;

            // When there is no icon, r is still the full client rectangle; otherwise it is the
            // text area returned by CalculateTextImageRelationRectangle.
            HorizontalAlignment ha = GraphicsHelper.HorizonAlign(TextAlignment);
            VerticalAlignment va = GraphicsHelper.VerticalAlign(TextAlignment);

            if (!string.IsNullOrEmpty(Text))
            {
                string str = Text;

                // The size is measured within r and drives the manual positioning below.
                Size ss = Native.MeasureString(this.Handle, str, r, Font);
                int x, y;
                StringFormat sf = new StringFormat();
                sf.FormatFlags = StringFormatFlags.NoWrap;


                // With r.Left 60, r.Width 400 and text 100 wide, Center gives x 210, Left gives 64
                // and Right gives 352, which leaves an 8-pixel right margin.
                if (ha == HorizontalAlignment.Center)
                {
                    sf.Alignment = StringAlignment.Center;
                    x = r.Left + (r.Width - ss.Width) / 2;
                }
                else if (ha == HorizontalAlignment.Left)
                {
                    sf.Alignment = StringAlignment.Near;
                    x = r.Left + 4;
                }
                else
                {
                    sf.Alignment = StringAlignment.Far;
                    x = r.Left + r.Width - ss.Width - 8;
                }
                // Text wider than r would start left of r, so x is clamped to r.Left.
                if (x < r.Left)
                    x = r.Left;
                sf.LineAlignment = StringAlignment.Near;

                // With r.Top 0, a height of 65 and text 25 high, Middle gives y 20, Top gives 4
                // and Bottom gives 36.
                if (va == VerticalAlignment.Middle)
                {
                    y = r.Top + (r.Height - ss.Height) / 2;
                }
                else if (va == VerticalAlignment.Top)
                {
                    y = r.Top + 4;
                }
                else
                {
                    y = r.Top + r.Height - ss.Height - 4;
                }

                // The width is capped at r's width, so NoWrap text is cut at the rectangle instead
                // of running past it.
                textR = new Rectangle(x, y,
                   textR.Width > ss.Width ? ss.Width : textR.Width /*为了使截除的字符串右边以“...”显示，计算后想要的宽度否则右边的文字会简化为“...”*/
                   , ss.Height);
                SolidBrush brush = new SolidBrush(foreColor);
                bfg.DrawString(str, Font, brush, textR, sf);

                brush.Dispose();

            }


            if (Border)
            {
                Pen borderPen = new Pen(ThemesManager.Theme.ButtonBorderClr);
                // Width - 1 and Height - 1 keep the one-pixel frame inside the bitmap.
                bfg.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
                borderPen.Dispose();
            }

            g.DrawImage(bmp, 0, 0);
            bfg.Dispose();
            bmp.Dispose();

        }


        /// <summary>
        /// Left empty so the background is not erased before OnPaint covers the whole control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 防止控件刷新背景
        }


    }

}
