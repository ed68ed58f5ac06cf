/*
 * Draws a button onto an off-screen bitmap: background, optional image, optional edge lines, then
 * text, all copied to the screen at the end. The fill and image depend on the enabled and grayed
 * state and on whether the button is active or focused. A disabled or grayed button gets a
 * grayscale image and the theme's disabled text color. Each of the four border flags stretches a
 * line image along its edge, but only while the button is not Active. Text is placed in the bounds
 * left over by the image layout, and the font can be shrunk step by step until the text fits.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    public class ucToolButton : ucButton
    {
        /// <summary>
        /// Each ShouldSerialize method returns its flag, so the designer writes a border flag only
        /// when it is true, consistent with the DefaultValue(false) attribute.
        /// </summary>
        private bool _isUpBorder;
        [DefaultValue(false)]
        [Description("空值或false代表规则的外边框是下凹的;true代表按钮是凸形的，没有凹下去的外边框。"), Category("行为")]
        public bool IsUpBorder
        {
            get
            {
                return _isUpBorder;
            }
            set
            {
                _isUpBorder = value;
            }
        }

        private bool ShouldSerializeIsUpBorder()
        {
            return IsUpBorder;
        }

        private bool _isDownBorder;
        /// <summary>
        /// 下边线
        /// </summary>
        [DefaultValue(false)]
        [Description("空值或false代表规则的外边框是下凹的;true代表按钮是凸形的，没有凹下去的外边框。"), Category("行为")]
        public bool IsDownBorder
        {
            get
            {
                return _isDownBorder;
            }
            set
            {
                _isDownBorder = value;
            }
        }

        private bool ShouldSerializeIsDownBorder()
        {
            return IsDownBorder;
        }

        private bool _isLeftBorder;
        /// <summary>
        /// 左边线
        /// </summary>
        [DefaultValue(false)]
        [Description("空值或false代表规则的外边框是下凹的;true代表按钮是凸形的，没有凹下去的外边框。"), Category("行为")]
        public bool IsLeftBorder
        {
            get
            {
                return _isLeftBorder;
            }
            set
            {
                _isLeftBorder = value;
            }
        }

        private bool ShouldSerializeIsLeftBorder()
        {
            return IsLeftBorder;
        }

        private bool _isRightBorder;
        /// <summary>
        /// 右边线
        /// </summary>
        [DefaultValue(false)]
        [Description("空值或false代表规则的外边框是下凹的;true代表按钮是凸形的，没有凹下去的外边框。"), Category("行为")]
        public bool IsRightBorder
        {
            get
            {
                return _isRightBorder;
            }
            set
            {
                _isRightBorder = value;
            }
        }

        private bool ShouldSerializeIsRightBorder()
        {
            return IsRightBorder;
        
        }

        /// <summary>
        /// borderUDImage is stretched across the width for the top and bottom lines; borderLRImage
        /// is stretched down the height for the left and right lines.
        /// </summary>
        private Image borderUDImage = ImagesManager.BorderUpDownLine;
        private Image borderLRImage = ImagesManager.BorderLeftRightLine;
        public ucToolButton()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // All drawing goes to this bitmap, clipped to the client rectangle, and reaches the
            // screen only through the final DrawImage.
            Bitmap cacheBitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(cacheBitmap);
            Region region = new Region(ClientRectangle);
            g.Clip = region;
            Color foreColor = ForeColor;
            // Starts as the whole client area; whenever an image is laid out, the out parameter
            // replaces it so the text is placed relative to the image.
            Rectangle textBounds = ClientRectangle;

            // The normal path runs only when the button is enabled and not grayed; otherwise the
            // gray path below runs.
            if (Enabled && !isGrayed)
            {
                // A transparent button fills with activedBackColor when active or focused, and
                // with GraphicsHelper.DrawBackground otherwise. A non-transparent button is
                // cleared to BackColor in every state.
                if (TransParent)
                {
                    if (Active || Focused)
                    {
                        g.Clear(activedBackColor);
                    }
                    else
                    {
                        
                        GraphicsHelper.DrawBackground(g, this);
                    }
                }
                else
                {
                    g.Clear(BackColor);
                }

                // Active or focused prefers ActiveImage and falls back to Image. With neither
                // image, nothing is drawn and the text keeps the full client area.
                if (Active || Focused)
                {
                    if (ActiveImage != null)
                    {
                        Rectangle destrec = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle,
                            ActiveImage, out textBounds, TextHeight);
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, ActiveImage, destrec, Alignment);
                    }
                    else if (Image != null)
                    {
                        Rectangle destrec = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle,
                            Image, out textBounds, TextHeight);
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, destrec, Alignment);
                    }
                }
                else if (Image != null)
                {
                    Rectangle destrec = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle,
                        Image, out textBounds, TextHeight);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, destrec, Alignment);
                }
            }
            else
            {
                if (TransParent)
                {
                    GraphicsHelper.DrawBackground(g, this);
                }
                else
                {
                    g.Clear(BackColor);
                }
                // In the gray path ActiveImage is never used. A grayscale copy of Image is drawn
                // and disposed straight afterwards.
                foreColor = ThemesManager.Theme.DisabledTextClr;
                if (Image != null)
                {
                    Image grayimage = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
                    Rectangle destrec = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle,
                        ClientRectangle, Image, out textBounds, TextHeight);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, grayimage, destrec, Alignment);
                    grayimage.Dispose();
                }
            }
            // Edge lines are skipped while Active. With Height 40 and a 2-pixel-high border image,
            // the bottom line is drawn at y 38.
            if (!Active)
            {
                if (_isUpBorder)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(
                        g,
                        borderUDImage, new Rectangle(0, 0, Width, borderUDImage.Height)
                        );
                }
                if (_isDownBorder)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(
                        g,
                        borderUDImage, new Rectangle(0, Height - borderUDImage.Height, Width, borderUDImage.Height)
                        );
                }
                if (_isLeftBorder)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(
                        g,
                        borderLRImage, new Rectangle(0, 0, borderLRImage.Width, Height)
                        );
                }
                if (_isRightBorder)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(
                        g,
                        borderLRImage, new Rectangle(Width - borderLRImage.Width, 0, borderLRImage.Width, Height)
                        );
                }
            }
            string text = Text;
            if (TextVisible && !string.IsNullOrEmpty(text))
            {
                // Becomes true once textFont is a font created here rather than the control's
                // Font, so only created fonts are ever disposed.
                bool neededDispose = false;
                Font textFont = Font;
                SizeF textSize = e.Graphics.MeasureString(text, textFont);
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font by one point while the text is wider than 95% of the
                    // bounds. For bounds 100 wide the limit is 95: a 12pt text measuring 120 is
                    // retried at 11pt, then 10pt, and so on. Once the size is below 10pt, one
                    // Native.MeasureString limited to 95% of the width is taken and the loop ends
                    // even if the text is still too wide.
                    while (textSize.Width > textBounds.Width * 0.95f)
                    {
                        if (textFont.Size < 10)
                        {
                            Size sz = Native.MeasureString( this.Handle,
                                text,
                                new Rectangle(textBounds.Left, textBounds.Top, (int)(textBounds.Width * 0.95f), textBounds.Height),
                                textFont);
                            textSize = new SizeF(sz);
                            break;
                        }
                        else
                        { 
                            Font previousFont = textFont;
                            textFont = new Font(textFont.Name,
                            textFont.Size - 1,
                            textFont.Style);
                            // The font being replaced is disposed only if it was itself created in
                            // this loop.
                            if (neededDispose)
                                previousFont.Dispose();
                            textSize = e.Graphics.MeasureString(text, textFont);
                            neededDispose = true;
                        }
                    }
                }
                using (StringFormat format = new StringFormat())
                {
                    float xPos;
                    float yPos;
                    // NoWrap keeps the text on one line; placement comes from xPos and yPos rather
                    // than from the format.
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    HorizontalAlignment ha = GraphicsHelper.HorizonAlign(Alignment);
                    if (ha == HorizontalAlignment.Center)
                    {
                        format.Alignment = StringAlignment.Center;
                        // For bounds 100 wide and text 60 wide, center gives 20 and right gives
                        // 38. A negative value, from text wider than the bounds, is clamped below
                        // so the text starts 2 pixels in.
                        xPos = (textBounds.Width - textSize.Width) / 2;
                    }
                    else if (ha == HorizontalAlignment.Left)
                    {
                        format.Alignment = StringAlignment.Near;
                        xPos = 2;

                    }
                    else
                    {
                        format.Alignment = StringAlignment.Far;
                        xPos = (textBounds.Width - textSize.Width - 2);
                    }
                    if (xPos < 2)
                    {
                        xPos = 2;
                    }
                    // Vertically, Middle centers the text, Top uses 2, and the bottom case sits 2
                    // pixels above the edge. yPos has no clamp, unlike xPos.
                    format.LineAlignment = StringAlignment.Near;

                    VerticalAlignment va = GraphicsHelper.VerticalAlign(Alignment);
                    if (va == VerticalAlignment.Middle)
                    {
                        yPos = (textBounds.Height - textSize.Height) / 2;
                    }
                    else if (va == VerticalAlignment.Top)
                    {
                        yPos = 2;
                    }
                    else
                    {
                        yPos = (textBounds.Height - textSize.Height - 2);
                    }
                    SolidBrush brush = new SolidBrush(foreColor);
                    // The rectangle width is capped at the bounds width minus 4. With 100-wide
                    // bounds and a 120-wide text it is 96, so the text is clipped there; its
                    // height is the measured text height.
                    RectangleF textBoundF = new RectangleF(
                        textBounds.Left + xPos,
                        textBounds.Top + yPos,
                        (textBounds.Width - 4) > textSize.Width ? textSize.Width : textBounds.Width - 4,
                        textSize.Height
                        );
                    g.DrawString(text,
                        textFont,
                        brush, textBoundF, format);
                    brush.Dispose();

                    if (neededDispose)
                    {
                        textFont.Dispose();
                    } 
                }
            }
            // The text was measured on e.Graphics but drawn on the cache graphics. Here the
            // finished bitmap is copied to the screen, and then the graphics, bitmap and clip
            // region are disposed.
            e.Graphics.DrawImage(cacheBitmap, 0, 0);
            g.Dispose();
            cacheBitmap.Dispose();
            region.Dispose();
        }
    }
}
