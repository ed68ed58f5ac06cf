using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.Windows;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Windows.Forms;
using SelreFen.OS;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    /// <summary>
    /// Represents an Controller Information push-button control that can contain text and an image.
    /// </summary>
    public class ucControllerInfoMenuItem : ucBaseControl
    {
        private Font BigFont = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
        private Font MiddeleFont = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);
        private Image image = null;
        private bool active = false;
        private bool autoAdjustmentFont = true;
        private bool focused = false;

        /// <summary>
        /// Gets or sets an image to be displayed on this button.
        /// </summary>
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines whether the image should be persisted.
        /// </summary>
        private bool ShouldSerializeImage()
        {
            return (image != null);
        }

        /// <summary>
        /// Gets or sets a value indicates whether this button is active for point-and-click.
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Determines whether the Active should be persisted.
        /// </summary>
        private bool ShouldSerializeActive()
        {
            return active;
        }

        /// <summary>
        /// Determines whether the Font should be persisted.
        /// </summary>
        private new bool ShouldSerializeFont()
        {
            // All three conditions must differ from the default font before Font is persisted.
            return !Font.Name.Equals("Lucida Sans Unicode") &&
                Font.Size != 16 &&
                Font.Style != FontStyle.Bold;
        }

        /// <summary>
        /// Gets or sets an indication of whether the Font will be auto adjustment.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoAdjustmentFont
        {
            get
            {
                return autoAdjustmentFont;
            }
            set
            {
                autoAdjustmentFont = value;
            }
        }

        /// <summary>
        /// Determines whether the AutoAdjustmentFont should be persisted.
        /// </summary>
        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return autoAdjustmentFont;
        }

        /// <summary>
        /// Gets or sets a value indicates whether the Focused.
        /// </summary>
        public new bool Focused
        {
            get
            {
                return focused;
            }
            set
            {
                if (focused != value)
                {
                    focused = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Determines whether the Focused should be persisted.
        /// </summary>
        private bool ShouldSerializeFocused()
        {
            return focused;
        }

        /// <summary>
        /// Hides the inherited Click so handlers go through ClickedHandler instead; adding or
        /// removing is ignored.
        /// </summary>
        private new event EventHandler Click { add { } remove { } }

        EventHandler _clickedHandler = null;
        /// <summary>
        /// Set click event handler.
        /// </summary>
        public EventHandler ClickedHandler
        {
            get
            {
                return _clickedHandler;

            }
            set
            {
                _clickedHandler = value;
            }
        }

        ControllerInfo _bingdingObject = null;
        /// <summary>
        /// Gets or sets the controller information displayed by this item.
        /// </summary>
        public ControllerInfo BingdingObject
        {
            get { return _bingdingObject; }
            set
            {
                _bingdingObject = value;
                Invalidate();
            }
        }

        private bool ShouldSerializeBingdingObject()
        {
            return false;
        }

        private bool _isRightArrowVisiable = true;
        /// <summary>
        /// Gets or sets the Right Arrow Visiable
        /// </summary>
        public bool IsRightArrowVisiable
        {
            get { return _isRightArrowVisiable; }
            set
            {
                _isRightArrowVisiable = value;
                Invalidate();
            }
        }

        private bool ShouldSerializeIsRightArrowVisiable()
        {
            return !IsRightArrowVisiable;
        }

        /// <summary>
        /// Initializes a new instance of the ControllerInfoMenuItem class.
        /// </summary>
        public ucControllerInfoMenuItem() : base()
        {
            // Theme colours and the 24 pt font are set only at run time, so the designer keeps its
            // own values.
            if (!IsDesignMode)
            {
                BackColor = btnBackClr;
                ForeColor = ThemesManager.Theme.MenuItemTextClr;
                Font = new Font("Lucida Sans Unicode", 24, FontStyle.Bold);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                image = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Presses are ignored while disabled or locked, so Active never turns on and the base
        /// event is not raised.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                Active = false;
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Resets the pressed look after a tap, which may arrive without a matching mouse-up.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            base.OnTap(e);
            Active = false;
        }

        Color BorderColor = Color.FromArgb(0x0B, 0x46, 0x8E);
        Color RangeColor = Color.FromArgb(0x00, 0xB0, 0x50);
        Color ModelColor = Color.FromArgb(0x5A, 0xA3, 0xFF);
        Color btnBackClr = Color.FromArgb(15, 15, 15);
        private Image rightArrowImg = LANTAFEN.Resources.ImagesManager.DetailArrow;
        /// <summary>
        /// Paints the menu item.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing goes to an off-screen bitmap first and is copied in one step at the end,
            // which, together with the empty OnPaintBackground, avoids flicker.
            System.Drawing.Bitmap bmp = new Bitmap(Width, Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);//创建画板

            System.Drawing.Color brush, ForeBrush;
            brush = Color.Empty;
            ForeBrush = Color.Empty;
            // 64×64 icon area vertically centred near the left edge; text starts at x = 85 to the
            // right of it.
            Rectangle rc = new Rectangle(8, (Height - 64) / 2, 64, 64);

            // 12×24 arrow area 20 px in from the right edge, vertically centred.
            Rectangle rcr = new Rectangle(Width - 20, (Height - 24) / 2, 12, 24);
            Pen p = new Pen(BorderColor, 2);
            if (Enabled)
            {
                // Active and focused currently draw the same colours.
                if (Active || Focused)
                {
                    if (Active)
                    {
                        brush = ThemesManager.Theme.MenuActiveBackClr;
                        ForeBrush = ForeColor;
                    }
                    else
                    {
                        brush = ThemesManager.Theme.MenuActiveBackClr;
                        ForeBrush = ForeColor;
                    }
                }
                else
                {
                    brush = btnBackClr;
                    ForeBrush = ForeColor;
                }
                g.Clear(brush);
                g.DrawLine(p, 2, Height - 4, Width - 3, Height - 4);
                if (Image != null)
                {
                    // With a bound controller the image is an icon beside the text; without one it
                    // fills the whole item.
                    if (BingdingObject != null)
                    {
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, rc);
                        if (rightArrowImg != null && IsRightArrowVisiable)
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(g, rightArrowImg, rcr);
                        }
                    }
                    else
                    {
                        var imgRc = new Rectangle(0, 0, Width, Height);
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, image, imgRc, Alignment.MiddleCenter);
                    }
                }
            }
            else
            {
                brush = BackColor;
                ForeBrush = ThemesManager.Theme.DisabledTextClr;
                g.Clear(brush);
                g.DrawLine(p, 10, Height - 4, Width - 20, Height - 4);
                if (Image != null)
                {
                    // The disabled look uses a grey copy of the image, which is disposed after
                    // drawing.
                    Bitmap grayBitmap = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(Image);
                    if (BingdingObject != null)
                    {
                        g.DrawImage(grayBitmap, rc, new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height), System.Drawing.GraphicsUnit.Pixel);
                        if (rightArrowImg != null && IsRightArrowVisiable)
                        {
                            Bitmap grayBitmapArrow = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGray(rightArrowImg);
                            g.DrawImage(grayBitmapArrow, rcr, new System.Drawing.Rectangle(0, 0, grayBitmapArrow.Width, grayBitmapArrow.Height), System.Drawing.GraphicsUnit.Pixel);
                            grayBitmapArrow.Dispose();
                        }
                    }
                    else
                    {
                        // Unbound and disabled, the grey image is drawn at its own size in the
                        // centre instead of being scaled.
                        g.DrawImage(grayBitmap, new System.Drawing.Rectangle((Width - Image.Width) / 2, (Height - Image.Height) / 2, Image.Width, Image.Height), new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height), System.Drawing.GraphicsUnit.Pixel);
                    }
                    grayBitmap.Dispose();
                }
            }

            if (BingdingObject != null)
            {
                var br = new SolidBrush(ForeBrush);
                var mbr = new SolidBrush(ModelColor);
                var rbr = new SolidBrush(RangeColor);
                StringFormat strFormat = new StringFormat();
                strFormat.LineAlignment = StringAlignment.Center;
                strFormat.Alignment = StringAlignment.Near;
                string btnTextType = BingdingObject.ServiceType;
                Rectangle btnTextTypeRectangle = new Rectangle(85, 15, Width - 105, 40);
                g.DrawString(btnTextType, MiddeleFont, mbr, btnTextTypeRectangle, strFormat);

                string btnText = BingdingObject.RangeText;
                // Range text band starts at y = 60 and takes half of the height left after 70 px,
                // e.g. Height 150 gives a 40 px band; the serial number band sits directly below
                // it.
                Rectangle btnTextRectangle = new Rectangle(85, 60, Width - 30, (Height - 70) / 2);
                g.DrawString(btnText, BigFont, rbr, btnTextRectangle, strFormat);

                string btnTextSN = $"SN : {BingdingObject.SN}";
                Rectangle btnTextSNRectangle = new Rectangle(85, btnTextRectangle.Bottom, Width - 105, (Height - 70) / 2);
                bool disposeFont = false;
                Font testFont = BigFont;
                // Measured with the screen Graphics, which gives the same sizes as the bitmap used
                // for drawing.
                SizeF size = e.Graphics.MeasureString(btnTextSN, testFont);  // Measure the string at the current font.
                if (AutoAdjustmentFont)
                {
                    //  While the width of the string is too wide to fit in the control, keep scaling down.
                    while (size.Width > (btnTextSNRectangle.Width * 0.95f) && testFont.Size>9)
                    {
                        Font oldFont = testFont;
                        testFont = new Font(testFont.Name, testFont.Size - 1, testFont.Style);

                        size = e.Graphics.MeasureString(btnTextSN, testFont);
                        // BigFont itself is never disposed here; only fonts created by this loop
                        // are, and disposeFont marks that one exists.
                        if (disposeFont)
                            oldFont.Dispose();

                        disposeFont = true;
                    }
                }
                g.DrawString(btnTextSN, testFont, br, btnTextSNRectangle, strFormat);
                rbr.Dispose();
                br.Dispose();
                if (disposeFont)
                    testFont.Dispose();
            }
            else
            {
                if (Image == null)
                {
                    // Without binding or image a localized placeholder text is shown, sized down
                    // from the control Font the same way.
                    var str = StringsManager.GetString("Setup_ItemNone");
                    Rectangle tRc = new Rectangle(20, 20, Width - 40, Height - 40);

                    bool disposeFont = false;
                    Font testFont = Font;
                    SizeF size = e.Graphics.MeasureString(str, testFont);  // Measure the string at the current font.
                    if (AutoAdjustmentFont)
                    {
                        //  While the width of the string is too wide to fit in the control, keep scaling down.
                        while (size.Width > (tRc.Width * 0.95f) && testFont.Size > 9)
                        {
                            Font oldFont = testFont;
                            testFont = new Font(testFont.Name, testFont.Size - 1, testFont.Style);

                            size = e.Graphics.MeasureString(str, testFont);
                            if (disposeFont)
                                oldFont.Dispose();

                            disposeFont = true;
                        }
                    }
                    SolidBrush onlyNumBtnBrush = new SolidBrush(ForeBrush);
                    g.DrawString(str, testFont, onlyNumBtnBrush, tRc);
                    onlyNumBtnBrush.Dispose();
                    if (disposeFont)
                        testFont.Dispose();
                }

            }

            // The off-screen bitmap is copied to the screen before the drawing objects are
            // released.
            e.Graphics.DrawImage(bmp, 0, 0);
            g.Dispose();
            bmp.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Do not paint the background image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // Any left click or double click switches the app into touch mode before the default
            // handling.
            if (msg == WM.LBUTTONDOWN || msg == WM.LBUTTONDBLCLK)
                Utils.TouchEnabled = true;
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }
    }

}
