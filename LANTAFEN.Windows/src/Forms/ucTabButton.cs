/*
 * Paints a tab-style button whose background comes from a left, middle or right image chosen by
 * TabButtonType, with a separate active set used when the button is active or focused. Otherwise
 * it draws the plain background with gray side borders, or gray copies of the images when disabled
 * or grayed. It then fits the caption into the text area left by any image, shrinking the font
 * when AutoAdjustmentFont is on. All drawing goes to an off-screen bitmap that is copied to the
 * screen at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Resources;


namespace LANTAFEN.Windows.Forms
{
	/// <summary>
	/// Tab 风格的按钮
	/// </summary>
    public class ucTabButton : ucButton
    {
        /// <summary>
        /// The six background images are read once, when the type is initialised, and every tab
        /// button shares them.
        /// </summary>
        private static Image LeftBackgroundImage = ImagesManager.Tab_Left;
        private static Image LeftActiveBackgroundImage = ImagesManager.Tab_LeftActive;

        private static Image MiddleBackgroundImage = ImagesManager.Tab_Middle;
        private static Image MiddleActiveBackgroundImage = ImagesManager.Tab_MiddleActive;

        private static Image RightBackgroundImage = ImagesManager.Tab_Right;
        private static Image RightActiveBackgroundImage = ImagesManager.Tab_RightActive;

        private TabButtonType _tabButtonType = TabButtonType.Middle;
        /// <summary>
        /// 操作系统界面主题的 tab 按钮的类型。Left 表示左 tab、Middle 表示中间 tab、Right 表示右 tab
        /// </summary>
        public TabButtonType TabButtonType
        {
            get { return _tabButtonType; }
            set { _tabButtonType = value; }
        }

        /// <summary>
        /// The designer writes a property into generated code only when ShouldSerialize returns
        /// true. TabButtonType is written only when it differs from the default Middle.
        /// </summary>
        private bool ShouldSerializeTabButtonType()
        {
            return _tabButtonType != TabButtonType.Middle;
        }

        private Image BackgroundImage
        {
            get
            {
                switch (this.TabButtonType)
                {
                    // Any value other than Left or Right falls back to the middle image, here and
                    // in ActiveBackgroundImage.
                    case TabButtonType.Left: return LeftBackgroundImage;
                    case TabButtonType.Right: return RightBackgroundImage;
                    default: return MiddleBackgroundImage; // TabButtonType.Middle
                }
            }
        }

        private Image ActiveBackgroundImage
        {
            get
            {
                switch (this.TabButtonType)
                {
                    case TabButtonType.Left: return LeftActiveBackgroundImage;
                    case TabButtonType.Right: return RightActiveBackgroundImage;
                    default: return MiddleActiveBackgroundImage; // TabButtonType.Middle
                }
            }
        }

        /// <summary>
        /// 初始化 tab 按钮
        /// </summary>
        public ucTabButton()
        {
            Font = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);
        }

        /// <summary>
        /// 资源回收
        /// </summary>
        ~ucTabButton()
        {
            Dispose(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics gp = Graphics.FromImage(bitmap);
            Region ClipRegion = new Region(ClientRectangle); //定义剪切区
            gp.Clip = ClipRegion;
            // These locals hide the control's ForeColor and BackColor inside OnPaint and hold the
            // colours for this paint only.
            Color ForeColor = Color.Empty;
            Color BackColor = Color.Empty;
            Rectangle txtRect = this.ClientRectangle;

            if (Enabled && !IsGrayed)
            {
                if (Active || Focused)
                {
                    // Active takes the active colours and focus alone takes the focused ones; both
                    // draw the active background image stretched over the control.
                    if (Active)
                    {
                        ForeColor = activedForeColor;
                        BackColor = activedBackColor;
                    }
                    else
                    {
                        ForeColor = focusedForeColor;
                        BackColor = focusedBackColor;
                    }

                    if (ActiveBackgroundImage != null)
                    {
                        //将背景图片画出来
                        Image image1 = ActiveBackgroundImage;
                        gp.DrawImage(image1, this.ClientRectangle, new Rectangle(0, 0, image1.Width, image1.Height), GraphicsUnit.Pixel);
                    }

                    //将图片画出来
                    if (ActiveImage != null)
                    {
                        Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, ActiveImage, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, ActiveImage, rect, this.Alignment);
                    }
                    else if (Image != null)
                    {
                        // An active button draws an inverted version of Image built with the
                        // active back colour. That result is disposed only when it is not Image
                        // itself, so the control's own image is kept.
                        Image image1 = Active ? LANTAFEN.Windows.Drawing.ImageConverter.InvertImage(Image, BackColor) : Image; // 反选
                        Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, image1, rect, this.Alignment);
                        if (image1 != Image)
                        {
                            image1.Dispose();
                        }
                    }
                }
                else
                {
                    ForeColor = this.ForeColor;
                    // Unfocused buttons draw the ordinary background plus a 1-pixel gray line at
                    // the left and right edges, x 0 and Width - 1.
                    GraphicsHelper.DrawBackground(gp, this);

                    // 绘制边线
                    Pen pen = new Pen(Color.FromArgb(112, 112, 112), 1);
                    gp.DrawLine(pen, 0, 0, 0, Height);
                    gp.DrawLine(pen, Width - 1, 0, Width - 1, Height);


                    //绘制图片
                    if (Image != null)
                    {
                        Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, Image, rect, this.Alignment);
                    }
                }
            }
            else
            {
                ForeColor = ThemesManager.Theme.DisabledTextClr;
                Bitmap bmp;

                // When the button is disabled or grayed, a gray copy of the active background is
                // drawn only while it has focus. Otherwise null is passed, and a null result skips
                // the draw.
                bmp = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(Focused ? ActiveBackgroundImage : null);
                if (bmp != null)
                {
                    gp.DrawImage(bmp, ClientRectangle, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                    bmp.Dispose();
                }

                if (Image != null)
                {
                    bmp = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(Image);
                    Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                    // The gray copy is drawn at its natural size from the image rectangle's
                    // corner, limited to the source image's size.
                    gp.DrawImage(bmp, rect.Left, rect.Top, new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    bmp.Dispose();
                }
            }

            if (!string.IsNullOrEmpty(this.Text))
            {
                bool alloced = false;
                Font font = this.Font;
                SizeF size = e.Graphics.MeasureString(Text, font);

                if (this.AutoAdjustmentFont)
                {
                    // With AutoAdjustmentFont on, the font drops one point at a time while the
                    // caption is wider than 95% of the text area. Below 10 points it takes the
                    // native measurement at that width and stops shrinking.
                    while (size.Width > txtRect.Width * 0.95f)
                    {
                        if (font.Size < 10)
                        {
                            Size inverseSize = Native.MeasureString(this.Handle, this.Text, new Rectangle(txtRect.Left, txtRect.Top, (int)(txtRect.Width * 0.95f), txtRect.Height), font);
                            size = new SizeF(inverseSize.Width, inverseSize.Height);
                            break;
                        }
                        else
                        {
                            Font previousFont = font;
                            font = new Font(font.Name, font.Size - 1, font.Style);
                            // Only fonts created in this loop are disposed, each when it is
                            // replaced and the last after drawing; the control's own Font is never
                            // disposed.
                            if (alloced)
                                previousFont.Dispose();
                            size = e.Graphics.MeasureString(this.Text, font);
                            alloced = true;
                        }
                    }
                }


                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;


                float x, y;
                HorizontalAlignment halignment = GraphicsHelper.HorizonAlign(this.Alignment);
                if (halignment == HorizontalAlignment.Center)
                {
                    stringFormat.Alignment = StringAlignment.Center;
                    x = (txtRect.Width - size.Width) / 2.0F;
                }
                else if (halignment == HorizontalAlignment.Right)
                {
                    stringFormat.Alignment = StringAlignment.Far;
                    x = txtRect.Width - size.Width - 2;
                }
                else //halignment == HorizontalAlignment.Left
                {
                    stringFormat.Alignment = StringAlignment.Near;
                    x = 2;
                }

                // The left offset is at least 2 pixels, even when the text is wider than the area
                // and centring or right alignment would go negative.
                if (x < 2)
                {
                    x = 2;
                }

                stringFormat.LineAlignment = StringAlignment.Near;

                VerticalAlignment valignment = GraphicsHelper.VerticalAlign(this.Alignment);
                if (valignment == VerticalAlignment.Middle)
                {
                    y = (txtRect.Height - size.Height) / 2.0F;
                }
                else if (valignment == VerticalAlignment.Bottom)
                {
                    y = txtRect.Height - size.Height - 2;
                }
                else //valignment == VerticalAlignment.Top) 
                {
                    y = 2;
                }


                // The drawing width is the measured width, capped at the area width minus 4;
                // NoWrap keeps the caption on one line.
                RectangleF rectangle = new RectangleF(txtRect.Left + x, txtRect.Top + y, (txtRect.Width - 4) > size.Width ? size.Width : (txtRect.Width - 4), size.Height);
                SolidBrush brush = new SolidBrush(ForeColor);
                gp.DrawString(this.Text, font, brush, rectangle, stringFormat);
                brush.Dispose();

                if (alloced)
                {
                    font.Dispose();
                }
            }

            // The finished bitmap is copied to the screen in one call, then the off-screen objects
            // are freed.
            e.Graphics.DrawImage(bitmap, 0, 0);

            gp.Dispose();
            bitmap.Dispose();
            ClipRegion.Dispose();
        }
    }
}
