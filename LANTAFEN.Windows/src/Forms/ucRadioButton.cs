/*
 * A large touch-style radio button that shows a pressed "active" state from mouse input. A click
 * checks it and unchecks every sibling ucRadioButton in the same parent. Colors are chosen by
 * Enabled first, then Active, then Checked, from theme colors read once into static fields. Each
 * paint builds the whole face (background, optional image grayed when disabled, border, state
 * decoration and aligned text) in a temporary bitmap and copies it to the screen. Background
 * erasing is turned off. Most display properties only store their value and show at the next
 * repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Windows.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows.Forms
{
    public class ucRadioButton : ucBaseButton
    {
        public event EventHandler CheckedChanged;

        #region Some Display Parameteres

        private Alignment textAlignment = Alignment.MiddleCenter;
        /// <summary>
        /// Like the other display properties here, setting this does not repaint; the new value
        /// appears on the next paint.
        /// </summary>
        public Alignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; }
        }

        /// <summary>
        /// Designer convention: the property is written to generated code only when this returns
        /// true, here when it differs from MiddleCenter.
        /// </summary>
        private bool ShouldSerializeTextAlignment()
        {
            return !(TextAlignment == LANTAFEN.Windows.Forms.Alignment.MiddleCenter);
        }

        private int paddingLeft = 2;
        public int PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value; }
        }

        /// <summary>
        /// This always returns false, so the designer never writes PaddingLeft and it keeps its
        /// default of 2 when loaded.
        /// </summary>
        private bool ShouldSerializePaddingLeft()
        {
            return false;
        }

        /// <summary>
        /// When set, OnPaint draws it in the area that TextImageRelationStyle assigns; a disabled
        /// control draws a gray copy instead.
        /// </summary>
        private Image image = null;
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        private Alignment _imageAlignment = Alignment.MiddleCenter;
        public Alignment ImageAlignment
        {
            get { return _imageAlignment; }
            set { _imageAlignment = value; }
        }

        private bool ShouldSerializeImageAlignment()
        {
            return !(ImageAlignment == LANTAFEN.Windows.Forms.Alignment.MiddleCenter);
        }

        /// <summary>
        /// True draws through DrawImageWithDefaultColorKey; false draws the full source rectangle
        /// with DrawImage.
        /// </summary>
        private bool isImageTransparent = true;
        public bool IsImageTransparent
        {
            get { return isImageTransparent; }
            set { isImageTransparent = value; }
        }

        private TextImageRelationStyle textImageRelationStyle;
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; }
        }

        private bool ShouldSerializeTextImageRelationStyle()
        {
            return !(TextImageRelationStyle == TextImageRelationStyle.Overlay);
        }

        #endregion

        #region Some Colors

        /// <summary>
        /// Static initializers run once per type, so these colors come from the theme active when
        /// the class is first used; a later theme switch does not change them.
        /// </summary>
        private static Color borderColor = ThemesManager.Theme.ErrorGraphAxisClr;

        private static Color activeBorderClr = ThemesManager.Theme.ActiveButtonColor;

        private static Color checkedBorderColor = ThemesManager.Theme.RadioButtonFocusedClr;

        private static Color textColor = ThemesManager.Theme.HighlightTextClr;

        private static Color activeTextColor = ThemesManager.Theme.ActiveButtonColor;

        private static Color backColor = ThemesManager.Theme.DiaglogBackClr;

        private static Color checkedBackColor = ThemesManager.Theme.RadioButtonFocusedClr;

        #endregion

        public ucRadioButton()
            : base()
        {
            // Default size and font; ShouldSerializeFont compares against exactly this font, so
            // only a changed font is saved.
            this.Width = 470;
            this.Height = 65;

            this.Font = new Font("Lucida Sans Unicode", 15, FontStyle.Bold);
        }

        private bool ShouldSerializeFont()
        {
            return !(this.Font.Name.Equals("Lucida Sans Unicode") && this.Font.Size == 15 && this.Font.Style == FontStyle.Bold);
        }

        private bool active = false;

        /// <summary>
        /// Set while the pointer is pressed on the button; a change repaints at once through
        /// Refresh.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (active != value)
                {
                    active = value;
                    this.Refresh();
                }
            }
        }

        private bool ShouldSerializeActive()
        {
            return active;
        }

        private bool _checked = false;

        /// <summary>
        /// Every assignment repaints, even when the value is unchanged. Setting true unchecks every
        /// other ucRadioButton in the same parent and then raises CheckedChanged. Setting false
        /// raises nothing, so cleared siblings stay silent and do not recurse further. The event
        /// also fires when an already checked button is set true again.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                this.Refresh();

                if (value)
                {
                    if (this.Parent != null)
                    {
                        for (int i = 0; i < this.Parent.Controls.Count; i++)
                        {
                            if (this.Parent.Controls[i] is ucRadioButton &&
                                !this.Parent.Controls[i].Equals(this))
                            {
                                ((ucRadioButton)this.Parent.Controls[i]).Checked = false;
                            }
                        }
                    }
                    if (this.CheckedChanged != null)
                    {
                        this.CheckedChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        private bool ShouldSerializeChecked()
        {
            return Checked;
        }

        /// <summary>
        /// Previous pointer position, which OnMouseMove uses to detect when the pointer crosses the
        /// control's edge.
        /// </summary>
        private int lastCursorCoordinateX;
        private int lastCursorCoordinateY;

        /// <summary>
        /// A disabled or locked button ignores the press entirely, including the base handler.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;

                Active = true;

                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Active follows the pointer only when it crosses the client boundary between two
                // moves: inside sets it, outside clears it. The stored position is updated on
                // every move.
                if (ClientRectangle.Contains(e.X, e.Y) != ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
                {
                    if (ClientRectangle.Contains(e.X, e.Y))
                    {
                        Active = true;
                    }
                    else
                    {
                        Active = false;
                    }
                }

                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;

                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Releasing always clears the pressed look for an enabled, unlocked button.
                Active = false;

                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // A click only checks the button; clicking a checked button again does not uncheck it.
            if (!Locked)
            {
                Utils.TouchingSound();
                Checked = true;

                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Buffer for this paint only, the size of the control; all drawing goes here, then it
            // is copied to the screen and disposed at the end.
            Bitmap buffer = new Bitmap(this.Width, this.Height);
            Graphics gBuffer = Graphics.FromImage(buffer);

            Color drawBackColor = Color.Empty;
            Color drawBorderColor = Color.Empty;
            Color drawTextColor = Color.Empty;

            // A disabled button uses the normal back and border colors with the theme's disabled
            // text color. An active button uses the active border and text colors. Otherwise a
            // checked button uses the checked colors and an unchecked one the normal colors.
            if (Enabled)
            {
                if (this.Active)
                {
                    drawBackColor = ucRadioButton.backColor;
                    drawBorderColor = ucRadioButton.activeBorderClr;
                    drawTextColor = ucRadioButton.activeTextColor;
                }
                else
                {
                    if (this.Checked)
                    {
                        drawBackColor = ucRadioButton.checkedBackColor;
                        drawBorderColor = ucRadioButton.checkedBorderColor;
                        drawTextColor = ucRadioButton.textColor;
                    }
                    else
                    {
                        drawBackColor = ucRadioButton.backColor;
                        drawTextColor = ucRadioButton.textColor;
                        drawBorderColor = ucRadioButton.borderColor;
                    }
                }
            }
            else
            {
                drawBackColor = ucRadioButton.backColor;
                drawTextColor = ThemesManager.Theme.DisabledTextClr;
                drawBorderColor = ucRadioButton.borderColor;
            }

            gBuffer.Clear(drawBackColor);

            Rectangle displayTextRect = this.ClientRectangle;

            if (this.image != null)
            {
                bool disposeImage = false;
                Image tempImage = image;
                if (!Enabled)
                {
                    // The gray copy exists only for this paint and is disposed once it has been
                    // drawn.
                    Bitmap grayImage = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(tempImage);
                    tempImage = grayImage;
                    disposeImage = true;
                }

                // The image area leaves out PaddingLeft on the left, and displayTextRect receives
                // the space left for text; without an image the text uses the whole client area.
                Rectangle imageDisplayRect = TextImageRelation.CalculateTextImageRelationRectangle(this.TextImageRelationStyle, new Rectangle(PaddingLeft, 0, this.Width - PaddingLeft, this.Height), tempImage, out displayTextRect);
                if (IsImageTransparent)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(gBuffer, tempImage, imageDisplayRect, ImageAlignment);
                }
                else
                {
                    GraphicsHelper.DrawImage(gBuffer, tempImage, imageDisplayRect, new Rectangle(0, 0, tempImage.Width, tempImage.Height), ImageAlignment);
                }

                if (disposeImage)
                {
                    tempImage.Dispose();
                }
            }

            Pen borderPen = new Pen(drawBorderColor);
            gBuffer.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
            borderPen.Dispose();

            // The decoration depends only on Active and Checked, not on Enabled.
            if (this.Active)
            {
                GraphicsHelper.DrawRadioActiveRoundRect(gBuffer, ClientRectangle);
            }
            else
            {
                if (this.Checked)
                {
                    GraphicsHelper.DrawRadioCheckedRoundRect(gBuffer, ClientRectangle);
                }
                else
                {
                    GraphicsHelper.DrawRadioRoundRect(gBuffer, ClientRectangle);
                }
            }

            Rectangle stringRect = displayTextRect;
            HorizontalAlignment ha = GraphicsHelper.HorizonAlign(TextAlignment);
            VerticalAlignment va = GraphicsHelper.VerticalAlign(TextAlignment);

            if (!string.IsNullOrEmpty(Text))
            {
                string displayString = Text;

                int left;
                int top;
                // The text size comes from a native measurement that uses the window handle and
                // returns whole pixels.
                Size s = SelreFen.OS.Native.MeasureString(this.Handle, displayString, displayTextRect, this.Font);
                StringFormat f = new StringFormat();
                f.FormatFlags = StringFormatFlags.NoWrap;
                if (ha == HorizontalAlignment.Center)
                {
                    f.Alignment = StringAlignment.Center;
                    // Example: a 470 px text area and a 200 px text give left = (470 − 200) / 2 =
                    // 135. Left alignment indents 4 px and right alignment keeps an 8 px margin;
                    // any result left of the area is clamped to its left edge.
                    left = displayTextRect.Left + (displayTextRect.Width - s.Width) / 2;
                }
                else if (ha == HorizontalAlignment.Left)
                {
                    f.Alignment = StringAlignment.Near;
                    left = displayTextRect.Left + 4;
                }
                else
                {
                    f.Alignment = StringAlignment.Far;
                    left = displayTextRect.Left + displayTextRect.Width - s.Width - 8;
                }
                if (left < displayTextRect.Left)
                {
                    left = displayTextRect.Left;
                }

                // The position is computed by hand, so the format aligns the text to the near edge
                // of the exact-size rectangle built below.
                f.LineAlignment = StringAlignment.Near;

                if (va == VerticalAlignment.Middle)
                {
                    top = displayTextRect.Top + (displayTextRect.Height - s.Height) / 2;
                }
                else if (va == VerticalAlignment.Top)
                {
                    top = displayTextRect.Top + 4;
                }
                else
                {
                    // Top and bottom alignment keep a 4 px margin from their edge of the text
                    // area.
                    top = displayTextRect.Top + displayTextRect.Height - s.Height - 4;
                }

                // The rectangle is exactly the measured size, with its width capped at the text
                // area width; NoWrap keeps the text on one line and clips what does not fit.
                stringRect = new Rectangle(left, top, stringRect.Width > s.Width ? s.Width : stringRect.Width, s.Height);

                SolidBrush textBrush = new SolidBrush(drawTextColor);
                gBuffer.DrawString(displayString, Font, textBrush, stringRect, f);
                textBrush.Dispose();
            }

            g.DrawImage(buffer, 0, 0);

            gBuffer.Dispose();
            buffer.Dispose();
        }

        /// <summary>
        /// OnPaint covers every pixel by drawing a full-size buffer, so the default background
        /// erase is skipped.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            // do nothing;
            return;
        }
    }
}
