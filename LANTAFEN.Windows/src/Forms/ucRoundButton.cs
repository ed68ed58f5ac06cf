/*
 * A button that paints itself into an off-screen bitmap and copies the result to the control in
 * one step. In design mode it draws only a rounded outline. When enabled, it stretches a normal or
 * active skin over the client area and adds its image. When disabled or grayed, it draws grayscale
 * copies of the skin and image made by ImageConverter. Text is then placed in the space the image
 * leaves, with the font optionally shrunk to fit.
 */
using System.Drawing;
using SelreFen.OS;
using LANTAFEN.Resources;
using System.Windows.Forms;
using LANTAFEN.Windows.Drawing;

namespace LANTAFEN.Windows.Forms
{
    public class ucRoundButton : ucButton
    {
        #region ctor
        public ucRoundButton()
        {
        }


        #endregion
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bmpBuffer = new Bitmap(Width, Height);
            Graphics buffer = Graphics.FromImage(bmpBuffer);
            Region background = new Region(ClientRectangle);
            buffer.Clip = background;
            buffer.Clear(this.BackColor);
            Color txtClr = this.ForeColor;
            Rectangle textRectangle = ClientRectangle;

            if (IsDesignMode)
            {
                Native.RoundRect(buffer, System.Drawing.Drawing2D.DashStyle.Dash, 1, activedBackColor, activedBackColor, ClientRectangle,6, 6);
            }
            else
            {
                if (Enabled && !isGrayed)
                {
                    Image img = null;
                    if (Active || Focused)
                    {
                        // An active or focused button uses the active skin; either skin is
                        // stretched from its full size onto the whole client area.
                        img = ImagesManager.RoundButton_Active;
                    }
                    else
                    {
                        img = ImagesManager.RoundButton;
                    }
                    buffer.DrawImage(img, ClientRectangle, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);

                    if (Active || Focused)
                    {
                        // While active, ActiveImage takes precedence and Image is the fallback.
                        // The layout call also returns the space left for the text; without an
                        // image that space stays the full client rectangle.
                        if (ActiveImage != null)
                        {
                            Rectangle rectImg = this.TextImageRelationStyle.CalculateTextImageRelationRectangle(this.ClientRectangle,
                                                ActiveImage, out textRectangle);
                            GraphicsHelper.DrawImageWithDefaultColorKey(buffer, ActiveImage, rectImg, this.Alignment);
                        }
                        else if (Image != null)
                        {
                            Rectangle rectImg = this.TextImageRelationStyle.CalculateTextImageRelationRectangle(this.ClientRectangle,
                               Image, out textRectangle);
                            GraphicsHelper.DrawImageWithDefaultColorKey(buffer, Image, rectImg, this.Alignment);
                        }
                    }
                    else if (Image != null)
                    {
                        Rectangle rectImg = this.TextImageRelationStyle.CalculateTextImageRelationRectangle(this.ClientRectangle,
                                Image, out textRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(buffer, Image, rectImg, this.Alignment);
                    }
                }
                else
                {
                    // Gray copies are made on every paint and disposed right after drawing; the
                    // converter leaves pixels matching the top-left pixel in colour.
                    txtClr = ThemesManager.Theme.DisabledTextClr;

                    Image imgbkg = ImagesManager.RoundButton;
                    if (imgbkg != null)
                    {
                        Bitmap disImgBackground = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(imgbkg);
                        GraphicsHelper.DrawImageWithDefaultColorKey(buffer, disImgBackground, ClientRectangle, this.Alignment);
                        disImgBackground.Dispose();
                    }


                    if (Image != null)
                    {
                        Bitmap disImg = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
                        // Layout uses the original Image, which has the same size as its gray
                        // copy.
                        Rectangle rectImg = this.TextImageRelationStyle.CalculateTextImageRelationRectangle(this.ClientRectangle,
                              Image, out textRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(buffer, disImg, rectImg, this.Alignment);
                        disImg.Dispose();
                    }



                }
            }

            string text = this.Text;
            if (TextVisible && !string.IsNullOrEmpty(text))
            {
                // Set once the font has been replaced by a locally created one, so only those
                // fonts are disposed and never the control's own Font.
                bool adapterFont = false;
                Font font = this.Font;
                SizeF sz = e.Graphics.MeasureString(text, font);


                if (this.AutoAdjustmentFont)
                {
                    // The font shrinks one point at a time until the text fits 95% of the text
                    // width. Below 10 points it stops and takes the size from Native.MeasureString
                    // with that narrower rectangle. A 12-point font that never fits goes to 11, 10
                    // and 9 and is then measured, so 9 points is the smallest size used.
                    while (sz.Width > (textRectangle.Width * 0.95f))
                    {
                        if (font.Size < 10f)
                        {
                            System.Drawing.Size size = Native.MeasureString(this.Handle, text, new Rectangle(textRectangle.Left, textRectangle.Top, (int)(textRectangle.Width * 0.95f), textRectangle.Height), font);
                            sz = new SizeF(size.Width, size.Height);
                            break;
                        }
                        else
                        {
                            Font previousFont = font;
                            font = new Font(font.Name, font.Size - 1, font.Style);
                            if (adapterFont)
                                previousFont.Dispose();
                            sz = e.Graphics.MeasureString(text, font);
                            adapterFont = true;
                        }
                    }
                }


                float x, y;
                StringFormat sf = new StringFormat();
                sf.FormatFlags = StringFormatFlags.NoClip;
                HorizontalAlignment horizAlign = GraphicsHelper.HorizonAlign(this.Alignment);
                switch (horizAlign)
                {
                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        x = (textRectangle.Width - sz.Width) / 2;
                        break;
                    case HorizontalAlignment.Left:
                        sf.Alignment = StringAlignment.Near;
                        x = 2;
                        break;
                    default:
                        sf.Alignment = StringAlignment.Far;
                        x = textRectangle.Width - sz.Width - 2;
                        break;
                }
                // Whatever the alignment, the text starts at least 2 pixels into the text area,
                // even when it is wider than the area.
                if (x < 2)
                    x = 2;

                sf.LineAlignment = StringAlignment.Near;
                VerticalAlignment vertAlign = GraphicsHelper.VerticalAlign(this.Alignment);
                if (vertAlign == VerticalAlignment.Middle)
                {
                    y = (textRectangle.Height - sz.Height) / 2;
                }
                else if (vertAlign == VerticalAlignment.Top)
                {
                    y = 2;
                }
                else
                {
                    y = textRectangle.Height - sz.Height - 2;
                }

                SolidBrush brush = new SolidBrush(txtClr);
                // The drawing box is at most the text area width minus 4; NoClip lets the text run
                // past the box instead of being cut.
                RectangleF rect = new RectangleF(textRectangle.Left + x, textRectangle.Top + y,
                    (textRectangle.Width - 4) > sz.Width ? sz.Width : (textRectangle.Width - 4), sz.Height);
                buffer.DrawString(text, font, brush, rect, sf);
                brush.Dispose();
                if (adapterFont)
                    font.Dispose();
            }
            e.Graphics.DrawImage(bmpBuffer, 0, 0);
            buffer.Dispose(); bmpBuffer.Dispose(); background.Dispose();

        }


    }
}
