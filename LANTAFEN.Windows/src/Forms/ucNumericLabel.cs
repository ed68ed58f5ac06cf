/*
 * Draws numeric text into an off-screen bitmap the size of the control, optionally over part of a
 * parent panel's image, and then copies that bitmap to the screen. OnResize and OnPaint keep the
 * bitmap and its Graphics the same size as the control. The Font, ForeColor and Enabled setters
 * clear cached glyph widths or the brush, so the next paint builds them again. For left and
 * centered alignment, a leading minus or space is drawn in a fixed-width sign slot, so the digits
 * of positive and negative values line up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Resources;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace LANTAFEN.Windows.Forms
{
    public class ucNumericLabel : ucLabel
    {

        /// <summary>
        /// Off-screen bitmap matching the control size; every paint draws into it through _gImage
        /// and then copies it to the screen.
        /// </summary>
        private Bitmap _image;
        private Graphics _gImage;
        /// <summary>
        /// A brush is kept only for the length of one paint: OnPaint creates it when the field is
        /// null and disposes it again before returning.
        /// </summary>
        private Brush _foreBrush;
        private Brush _textDisableBrush;

        /// <summary>
        /// The base Dispose runs in finally, so base cleanup still happens if releasing a drawing
        /// object throws; such exceptions are swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (_gImage != null)
                    {
                        _gImage.Dispose();
                        _gImage = null;
                    }
                    if (_image != null)
                    {
                        _image.Dispose();
                        _image = null;
                    }
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }
                    if (_textDisableBrush != null)
                    {
                        _textDisableBrush.Dispose();
                        _textDisableBrush = null;
                    }
                }
            }
            catch { }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private Size _LastSize = Size.Empty;
        private RectangleF _drawTextRect = RectangleF.Empty;
        /// <summary>
        /// NaN means "not measured yet"; OnPaint measures the space and minus widths on the first
        /// text paint after construction or a Font change.
        /// </summary>
        private float _spaceChWidth = float.NaN;
        private float _negChWidth = float.NaN;
        /// <summary>
        /// Width of the sign slot: the wider of the space and minus glyphs, so either sign fits and
        /// the digits always start at the same x.
        /// </summary>
        private float _symbolWidth = float.NaN;

        public ucNumericLabel() : base()
        {
            ForeColor = LANTAFEN.Resources.ThemesManager.Theme.HighlightTextClr;
            BackColor = ThemesManager.Theme.WorkspaceBackClr;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Only on a real change: the brush is discarded so the next paint builds it with
                // the current state.
                if (base.Enabled != value)
                {
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }
                    base.Enabled = value;
                }
            }
        }

        /// <summary>
        /// This property hides the base property rather than overriding it, so the brush is reset
        /// only when the color is assigned through this type.
        /// </summary>
        new public Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (base.ForeColor != value)
                {
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }
                    base.ForeColor = value;
                }
            }
        }

        public new Font Font
        {
            get { return base.Font; }
            set
            {
                if (base.Font != value)
                {
                    base.Font = value;
                    // The glyph widths depend on the font, so they go back to NaN to force new
                    // measurements on the next paint.
                    _spaceChWidth = float.NaN;
                    _negChWidth = float.NaN;
                    _symbolWidth = float.NaN;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // The bitmap is rebuilt only when the size really differs from the last one seen, not
            // on every resize notification.
            if (_LastSize != Size)
            {
                _LastSize = Size;
                if (_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }
                if (_gImage != null)
                {
                    _gImage.Dispose();
                    _gImage = null;
                }

                // Bitmap rejects zero sizes, so a collapsed control still gets a 1x1 image.
                _image = new Bitmap(Math.Max(1, this.Width), Math.Max(1, this.Height));
                _gImage = Graphics.FromImage(_image);
                // Clipping to the client area keeps drawing in the bitmap within the control's
                // client rectangle.
                _gImage.Clip = new Region(this.ClientRectangle);
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // If no resize has run yet, _image is still null, so it is created here first.
            if (_gImage == null)
            {
                if (_image == null)
                {
                    _image = new Bitmap(Math.Max(1, this.Width), Math.Max(1, this.Height));
                }
                _gImage = Graphics.FromImage(_image);
                _gImage.Clip = new Region(this.ClientRectangle);
            }
            Rectangle r = ClientRectangle;
            // Transparent over a ucPanel: the panel's image is scaled to the panel size, and the
            // part under this control (its Bounds in panel coordinates) is copied to the bitmap's
            // top-left corner, so the label appears see-through. Without a panel image, the
            // panel's back color is used.
            if (Transparent && Parent is ucPanel)
            {
                ucPanel parentPanel = Parent as ucPanel;
                if (parentPanel != null && parentPanel.Image != null)
                {
                    Bitmap parentBuffer = new Bitmap(parentPanel.Width, parentPanel.Height);
                    Graphics gPatentBuffer = Graphics.FromImage(parentBuffer);
                    gPatentBuffer.DrawImage(parentPanel.Image, new Rectangle(0, 0, parentPanel.Width, parentPanel.Height), new Rectangle(0, 0, parentPanel.Image.Width, parentPanel.Image.Height), GraphicsUnit.Pixel);
                    _gImage.DrawImage(parentBuffer, 0, 0, this.Bounds, GraphicsUnit.Pixel);
                    gPatentBuffer.Dispose();
                    parentBuffer.Dispose();
                }
                else
                {
                    _gImage.Clear(parentPanel.BackColor);
                }
            }
            else
            {
                _gImage.Clear(BackColor);

                if (Image != null)
                {
                    // The image takes its share of the client area, and r becomes the area left
                    // for text, which later offsets the text; in the transparent branch r stays
                    // the full client area.
                    Rectangle imageDisplayRect = TextImageRelation.CalculateTextImageRelationRectangle(this.TextImageRelationStyle, this.ClientRectangle, Image, out r);
                    GraphicsHelper.DrawImageWithDefaultColorKey(_gImage, Image, imageDisplayRect, this.Alignment);
                }
            }

            if (Border)
            {
                Pen p = new Pen(BorderColor, 1);
                Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
                _gImage.DrawRectangle(p, rect);
                p.Dispose();
            }

            // These flags record whether this paint created the brushes, so only those brushes are
            // disposed at the end.
            bool disposeForeBrush = false;
            bool disposeTextDisableBrush = false;
            if (!string.IsNullOrEmpty(Text))
            {
                if (_foreBrush == null)
                {
                    disposeForeBrush = true;
                    _foreBrush = new SolidBrush(ForeColor);
                }
                if (_textDisableBrush == null)
                {
                    disposeTextDisableBrush = true;
                    _textDisableBrush = new SolidBrush(DisabledForeColor);
                }

                // Measured with the screen Graphics; later paints reuse the values until the Font
                // setter resets them.
                if (float.IsNaN(_spaceChWidth) || float.IsNaN(_negChWidth) || float.IsNaN(_symbolWidth))
                {
                    _spaceChWidth = g.MeasureString(" ", Font).Width;
                    _negChWidth = g.MeasureString("-", Font).Width;
                    _symbolWidth = _spaceChWidth > _negChWidth ? _spaceChWidth : _negChWidth;
                }

                string displayString = Text;

                // sym defaults to a space, so a value without a sign still reserves the sign slot
                // before its digits.
                char sym = ' ';
                HorizontalAlignment ha = GraphicsHelper.HorizonAlign(Alignment);
                // Right alignment draws the text unchanged, and only left and center alignment
                // split off the sign. All leading spaces are trimmed but only one minus is
                // removed: "-12" gives sym '-' and "12", and "  7" gives sym ' ' and "7".
                if (ha != HorizontalAlignment.Right)
                {
                    if (displayString[0] == ' ')
                    {
                        displayString = displayString.TrimStart(' ');
                    }
                    else if (displayString[0] == '-')
                    {
                        sym = '-';
                        displayString = displayString.Substring(1);
                    }
                }

                SizeF drawTextSize = g.MeasureString(displayString, Font);
                float drawTop = 0;
                float drawLeft = 0;

                VerticalAlignment va = GraphicsHelper.VerticalAlign(Alignment);
                if (va == VerticalAlignment.Middle)
                {
                    // Vertical placement inside r: centered, 2 px below the top, or 2 px above the
                    // bottom.
                    drawTop = (r.Height - drawTextSize.Height) / 2;
                }
                else if (va == VerticalAlignment.Top)
                {
                    drawTop = 2;
                }
                else
                {
                    drawTop = r.Height - drawTextSize.Height - 2;
                }

                float drawStringWidth = float.NaN;
                if (ha == HorizontalAlignment.Center)
                {
                    // The width of the remainder's first glyph is subtracted and a full sign slot
                    // is added. Example: "12" measures 20 px, space 5 px, minus 6 px, giving 20 −
                    // 5 + 6 = 21; in a 100 px area drawLeft = (100 − 21) / 2 = 39.5, and anything
                    // below 2 is clamped to 2. The Length check covers text made only of spaces,
                    // which trims to empty.
                    drawStringWidth = drawTextSize.Width - (displayString.Length > 0 && displayString[0] == '-' ? _negChWidth : _spaceChWidth);
                    drawStringWidth += _symbolWidth;
                    drawLeft = (r.Width - drawStringWidth) / 2;
                    if (drawLeft < 2)
                    {
                        drawLeft = 2;
                    }
                }
                else if (ha == HorizontalAlignment.Left)
                {
                    drawLeft = 2;
                }
                else
                {
                    // Right alignment leaves a 4 px margin on the right; the result is negative
                    // when the text is wider than r.
                    drawLeft = r.Width - drawTextSize.Width - 4;
                }

                // Positions so far are relative to r, so r's origin is added to place them in the
                // bitmap.
                drawLeft += r.Left;
                drawTop += r.Top;

                if (ha == HorizontalAlignment.Right)
                {
                    _gImage.DrawString(displayString, Font, Enabled ? _foreBrush : _textDisableBrush, drawLeft, drawTop);
                }
                else
                {
                    // The sign goes at drawLeft and the digits one sign slot further right,
                    // whatever the sign glyph's own width.
                    _gImage.DrawString(sym.ToString(), Font, Enabled ? _foreBrush : _textDisableBrush, drawLeft, drawTop);
                    _gImage.DrawString(displayString, Font, Enabled ? _foreBrush : _textDisableBrush, drawLeft + _symbolWidth, drawTop);
                }

                if (disposeForeBrush)
                {
                    _foreBrush.Dispose();
                    _foreBrush = null;
                }

                if (disposeTextDisableBrush)
                {
                    _textDisableBrush.Dispose();
                    _textDisableBrush = null;
                }
            }

            // The screen receives the finished frame in one DrawImage call rather than each
            // drawing step.
            if (_image != null)
            {
                g.DrawImage(_image, 0, 0);
            }
        }
    }
}
