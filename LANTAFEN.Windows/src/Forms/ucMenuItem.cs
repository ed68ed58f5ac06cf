/*
 * Draws one touch menu entry with an optional icon and a label that can shrink to fit. Taps are
 * reported through a ClickedHandler delegate instead of the Click event. Mouse down and up set and
 * clear Active while the item is enabled and not Locked, and both Active and Focused repaint on
 * change. A tap plays the touch sound, invokes ClickedHandler, hides the top-level window holding
 * the item and clears Active. OnPaint renders into an offscreen bitmap and copies it to the screen
 * in one step.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Drawing;
    using SelreFen.OS;

    /// <summary>
    /// 菜单项
    /// </summary>
    public class ucMenuItem : ucBaseControl
    {
        public ucMenuItem()
        {
            this.BackColor = ThemesManager.Theme.MenuBackClr;
            this.ForeColor = ThemesManager.Theme.MenuItemTextClr;
            // ShouldSerializeFont compares against this name, size and style, so changing them
            // here means changing it there too.
            this.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The image is only dereferenced here, not disposed.
                image = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked)
            {
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked)
            {
                Active = false;
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Locked suppresses the whole tap: no sound, no handler call and no hiding.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (!this.Locked)
            {
                Utils.TouchingSound();

                if (ClickedHandler != null)
                {
                    this.ClickedHandler(this, EventArgs.Empty);
                }

                // The top-level window is hidden after the handler has run, so the handler still
                // sees it visible.
                if (this.TopLevelControl != null)
                {
                    this.TopLevelControl.Hide();
                }

                Active = false;
            }
        }

        /// <summary>
        /// A double tap is routed into the base click handling rather than double-click handling.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is composed on this bitmap and copied to the screen once at the end; the
            // empty OnPaintBackground means nothing is erased first.
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // 设置显示区域
            Region region = new Region(this.ClientRectangle);
            graphics.Clip = region;

            // 绘制背景颜色
            Color backColor = Color.Empty;
            Color foreColor = Color.Empty;
            if (this.Enabled)
            {
                // Pressed and focused states both use the theme's active back color with the
                // normal fore color.
                if (Active || Focused)
                {
                    if (Active)
                    {
                        backColor = ThemesManager.Theme.MenuActiveBackClr;
                        foreColor = this.ForeColor;
                    }
                    else
                    {
                        backColor = ThemesManager.Theme.MenuActiveBackClr;
                        foreColor = this.ForeColor;
                    }
                }
                else
                {
                    backColor = this.BackColor;
                    foreColor = this.ForeColor;
                }
                graphics.Clear(backColor);
                // 绘制Image
                if (Image != null)
                {
                    // The icon sits 4 pixels from the left and is vertically centered; integer
                    // division drops the half pixel when the heights differ by an odd amount.
                    GraphicsHelper.DrawImageWithDefaultColorKey(graphics, Image, 4, (this.Height - Image.Height) / 2);

                }
            }
            else
            {
                backColor = this.BackColor;
                foreColor = ThemesManager.Theme.DisabledTextClr;
                graphics.Clear(backColor);
                if (Image != null)
                {
                    // The grayed copy is a new image, disposed right after drawing.
                    Image bitmap1 = Windows.Drawing.ImageConverter.ConvertToGray(Image);
                    graphics.DrawImage(bitmap1, 4, (this.Height - Image.Height) / 2, new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    bitmap1.Dispose();
                }
            }

            string text = this.Text;
            // Text starts after the icon, or after a 32-pixel slot when there is none, plus 6
            // pixels: with no icon x is 4 + 32 + 6 = 42, and a 200-pixel item leaves textMaxWidth
            // 158.
            int x = 4 + (Image == null ? 32 : Image.Width) + 6;
            int textMaxWidth = this.Width - x;

            // 绘制文本
            if (!string.IsNullOrEmpty(text))
            {
                bool needDispose = false;
                Font font = this.Font;

                SizeF sizeF = e.Graphics.MeasureString(text, font);
                // Centered using the original font's height; the shrink loop below does not
                // recompute y.
                float y = (this.ClientRectangle.Height - sizeF.Height) / 2;
                // With textMaxWidth 158 the limit is 150.1 pixels, so a label measuring 160 steps
                // down one point at a time until it measures 150.1 or less, or the size reaches 1.
                if (this.AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time until the text fits in 95% of the
                    // available width. Each step allocates a new Font and disposes the one it
                    // replaces; the last one is disposed after drawing.
                    while (sizeF.Width > textMaxWidth * 0.95f && font.Size > 1)
                    {
                        Font previousFont = font;
                        font = new Font(font.Name, font.Size - 1, font.Style);
                        // On the first pass the replaced font is this.Font itself, which must not
                        // be disposed; needDispose is false only for that pass.
                        if (needDispose)
                            previousFont.Dispose();
                        sizeF = e.Graphics.MeasureString(this.Text, font);
                        needDispose = true;
                    }
                }
                SolidBrush solidBrush = new SolidBrush(foreColor);
                RectangleF rectF = new RectangleF(x, y, this.ClientRectangle.Width, this.ClientRectangle.Height - y);
                graphics.DrawString(this.Text, font, solidBrush, rectF);
                solidBrush.Dispose();

                if (needDispose)
                {
                    font.Dispose();
                }
            }

            // 绘制内存图到屏幕
            e.Graphics.DrawImage(bitmap, 0, 0);
            graphics.Dispose();
            bitmap.Dispose();
            region.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // Any left-button press or double-click on this item sets the shared
            // Utils.TouchEnabled flag before the default window procedure runs.
            if (msg == WM.LBUTTONDOWN || msg == WM.LBUTTONDBLCLK)
            {
                Utils.TouchEnabled = true;
            }

            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        private Image image;

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        private bool ShouldSerializeImage()
        {
            return this.image != null;
        }

        private bool active;
        public bool Active
        {
            get { return active; }
            // Repaints synchronously through Refresh, so toggling it from the mouse handlers
            // redraws at once.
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

        private bool ShouldSerializeFont()
        {
            // Serializes when name, size or style differs from the constructor defaults.
            return !Font.Name.Equals("Lucida Sans Unicode") || Font.Size != 16 || Font.Style != FontStyle.Bold;
        }

        private bool autoAdjustmentFont = true;
        [DefaultValue(false)]
        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; }
        }

        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return autoAdjustmentFont;
        }

        bool focused = false;
        /// <summary>
        /// A flag of its own set by callers; it does not read keyboard focus and it hides the
        /// inherited Focused.
        /// </summary>
        public bool Focused
        {
            get { return focused; }
            set
            {
                if (focused != value)
                {
                    focused = value;
                    this.Refresh();
                }
            }
        }

        private bool ShouldSerializeFocused()
        {
            return focused;
        }

        /// <summary>
        /// Private with empty accessors, so subscribing to this Click from inside the class stores
        /// nothing; taps are reported through ClickedHandler.
        /// </summary>
        private new event EventHandler Click
        {
            add { }
            remove { }
        }

        /// <summary>
        /// A single delegate field, not an event: assigning it replaces any earlier handler, and
        /// OnTap calls it with EventArgs.Empty.
        /// </summary>
        private EventHandler _clickedHandler;
        public EventHandler ClickedHandler
        {
            get { return _clickedHandler; }
            set { _clickedHandler = value; }
        }
    }
}
