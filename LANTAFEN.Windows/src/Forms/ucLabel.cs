/*
 * Draws a themed label with an optional image, a border, a background taken from a parent ucPanel,
 * automatic font shrinking and ellipsis, and gives press feedback when a Click handler is
 * attached. Mouse handlers toggle Active, whose setter repaints. OnPaint composes the whole
 * control into an off-screen bitmap, picking the text colour from Enabled and Active, and copies
 * it to the screen in one call. DefWndProc filters left-button messages first: it discards them
 * while Utils.SplashParentUnEnable is set, discards the first one received while
 * Utils.TouchEnabled is false, or forwards them to the parent. The ShouldSerialize methods compare
 * against the defaults set by the constructor and field initializers, so the designer writes only
 * changed values.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Drawing;
    using SelreFen.OS;
    /// <summary>
    /// ucLabel control
    /// </summary>
    public class ucLabel : ucBaseControl
    {
        /// <summary>
        /// Theme colours are read once here, so a later theme change does not recolour an existing
        /// label; the font values must stay in step with ShouldSerializeFont.
        /// </summary>
        public ucLabel()
        {
            this.Font = new Font("Lucida Sans Unicode", 20f, FontStyle.Regular);
            this.BackColor = ThemesManager.Theme.WorkspaceBackClr;
            this.ForeColor = ThemesManager.Theme.InfoTextClr;
            if (ucBaseControl.IsDesignMode)
            {
                // In design mode the border colour is switched for the dashed outline that OnPaint
                // draws; at run time the field default stays.
                this.BorderColor = ThemesManager.Theme.ButtonBorderClr; 
            }
        }

        /// <summary>
        /// Only the reference is cleared and the Image object is not disposed, so whoever assigned
        /// it still owns it. The empty catch keeps a failure in that step from skipping
        /// base.Dispose, which the finally always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    image = null;
                }
            }
            catch
            { }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// True when name, size or style differs from the constructor's font, so a label left at
        /// the default font writes no Font to designer code.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return (((!this.Font.Name.Equals("Lucida Sans Unicode") || (this.Font.Size != 20f)) || (this.Font.Style != FontStyle.Regular)));
        }

        /// <summary>
        /// Compares with the theme's current colour, so an untouched ForeColor is still serialized
        /// if the theme changed after construction.
        /// </summary>
        private bool ShouldSerializeForeColor()
        {
            return (this.ForeColor != ThemesManager.Theme.InfoTextClr);
        }

        /// <summary>
        /// Static, so it is read from the theme once, when the type is first used, and is shared by
        /// every label.
        /// </summary>
        static public Color HighlightColor = ThemesManager.Theme.HighlightTextClr;

        /// <summary>
        /// Instance initializers like this run at construction, fixing the theme colour current at
        /// that moment; ShouldSerializeBorderColor compares with the theme at save time.
        /// </summary>
        private Color borderColor = ThemesManager.Theme.LightLineClr;
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
            }
        }

        private bool ShouldSerializeBorderColor()
        {
            return (this.BorderColor != ThemesManager.Theme.LightLineClr);
        }

        /// <summary>
        /// Has no public property; OnPaint uses it for the text only while the label is both
        /// enabled and Active.
        /// </summary>
        private Color activedForeColor = ThemesManager.Theme.ActivedTextClr;

        private Color disabledForeColor = ThemesManager.Theme.DisabledTextClr;
        public Color DisabledForeColor
        {
            get
            {
                return this.disabledForeColor;
            }
            set
            {
                this.disabledForeColor = value;
            }
        }

        private bool ShouldSerializeDisabledForeColor()
        {
            return (this.DisabledForeColor != ThemesManager.Theme.DisabledTextClr);
        }

        private Image image;
        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                // Repaints only when a different instance is assigned; editing the current image's
                // pixels and reassigning it does not trigger Refresh.
                if (this.image != value)
                {
                    this.image = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeImage()
        {
            return (this.Image != null);
        }

        // Image and text relationship 
        private TextImageRelationStyle textImageRelationStyle;

        /// <summary>
        /// Unlike Image and Active, this setter and those of Alignment, Border, Transparent,
        /// AutoAdjustmentFont, Wrapped and IsEllipsis do not repaint, so a change appears on the
        /// next paint.
        /// </summary>
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return this.textImageRelationStyle; }
            set { this.textImageRelationStyle = value; }
        }

        private bool ShouldSerializeTextImageRelation()
        {
            return (this.TextImageRelationStyle != TextImageRelationStyle.Overlay);
        }

        //Text Alignment
        private Alignment alignment = Alignment.MiddleCenter;
        public Alignment Alignment
        {
            get { return this.alignment; }
            set { this.alignment = value; }
        }

        private bool ShouldSerializeAlignment()
        {
            return (this.Alignment != Alignment.MiddleCenter);
        }

        // Border style
        private bool _border;

        public bool Border
        {
            get { return this._border; }
            set { this._border = value; }
        }

        private bool ShouldSerializeBorder()
        {
            return (this.Border);
        }

        // Transparent style
        private bool _transparent;

        public bool Transparent
        {
            get { return this._transparent; }
            set { this._transparent = value; }
        }

        private bool ShouldSerializeTransparent()
        {
            return (this.Transparent);
        }

        // Active style
        private bool active;
        [DefaultValue(false)]
        public bool Active
        {
            get { return this.active; }
            set
            {
                // Repaints only on a real change, so repeated assignments from the mouse handlers
                // cost nothing when the state is already set.
                if (this.active != value)
                {
                    this.active = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeActive()
        {
            return (this.Active);
        }

        // Auto Adjustment Font
        private bool autoAdjustmentFont;

        public bool AutoAdjustmentFont
        {
            get { return this.autoAdjustmentFont; }
            set { this.autoAdjustmentFont = value; }
        }

        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return this.autoAdjustmentFont;
        }

        private bool wrapped = true;
        /// <summary>
        /// Automatic newline or not
        /// </summary>
        public bool Wrapped
        {
            get { return this.wrapped; }
            set { this.wrapped = value; }
        }

        /// <summary>
        /// Wrapped defaults to true, so only false is written.
        /// </summary>
        private bool ShouldSerializeWrapped()
        {
            return (!this.wrapped);
        }

        /// <summary>
        /// Text display as "..."
        /// </summary>
        private bool isEllipsis;

        public bool IsEllipsis
        {
            get { return this.isEllipsis; }
            set { this.isEllipsis = value; }
        }

        private bool ShouldSerializeIsEllipsis()
        {
            return this.isEllipsis;
        }

#region Internal events

        /// <summary>
        /// Triggered when click
        /// </summary>
        public event EventHandler Click
        {
            // Handlers go to the private _Click, not to the base control's event. Whether _Click
            // has any subscriber decides whether the mouse feedback and OnClick do anything at
            // all.
            add { this._Click += value; }
            remove { this._Click -= value; }
        }
        private event EventHandler _Click;
#endregion

#region Inherit from baes class

        /// <summary>
        /// The last mouse coordinate X
        /// </summary>
        private int lastCursorCoordinateX;
        /// <summary>
        /// The last mouse coordinate Y
        /// </summary>
        private int lastCursorCoordinateY;
        /// <summary>
        /// Press feedback runs only when the label is enabled, not locked and has a Click handler;
        /// otherwise base.OnMouseDown is not called either. The position is stored so OnMouseMove
        /// can tell when the pointer crosses the edge.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked && this._Click != null)
            {
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked && this._Click != null)
            {
                Rectangle rec = base.ClientRectangle;
                // Active changes only when the current point and the last stored point differ in
                // being inside or outside. For example, last (5,5) inside and now (-3,5) outside
                // sets Active false, while a move from (5,5) to (8,5) changes nothing. Before any
                // mouse-down the stored point is (0,0).
                if (rec.Contains(e.X, e.Y) != base.ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
                {
                    //Mouse down and move in control
                    if (base.ClientRectangle.Contains(e.X, e.Y))
                    {
                        Active = true;
                    }
                    else
                    {
                        //Mouse down and move out control
                        Active = false;
                    }
                }

                // Stored after the comparison so that the next move compares against this point.
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;


                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Clears the pressed look under the same conditions as OnMouseDown; the click itself is
        /// raised separately through OnClick.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked && this._Click != null)
            {
                Active = false;
                base.OnMouseUp(e);
            }

        }

        /// <summary>
        /// Unlike the mouse handlers, this does not check Enabled. It plays the touch sound before
        /// invoking the handlers and never calls base.OnClick.
        /// </summary>
        protected override void OnClick(EventArgs e) 
        {
            if (!this.Locked && this._Click != null)
            {
                Utils.TouchingSound();
                this._Click(this, e);
            }
        }

        /// <summary>
        /// A double click becomes another Click, and base.OnDoubleClick is not called.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            this.OnClick(e);
        }

        /// <summary>
        /// The sound and base handling happen only when the label is not locked and TappedEvent has
        /// a subscriber; otherwise the tap is dropped.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (!this.Locked && TappedEvent != null)
            {
                Utils.TouchingSound();
                base.OnTap(e);
            }
        }

        protected override void OnDoubleTap(EventArgs e)
        {
            base.OnDoubleTap(e);
        }

        protected override void OnHold(EventArgs e)
        {
            base.OnHold(e);
        }
#endregion

        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into this bitmap and copied to the screen once at the end; with
            // OnPaintBackground empty, a partly drawn frame is never shown.
            Bitmap v_Bitmap = new Bitmap(base.Width, base.Height);

            Graphics graphics = Graphics.FromImage(v_Bitmap);//load bitmap to panel
            Region region = new Region(base.ClientRectangle); // Draw control region
            graphics.Clip = region;
            // Starts as the whole client area and is narrowed by the text/image calculation when
            // there is an image.
            Rectangle textRectangle = base.ClientRectangle;//text region

            // Draw the background of the label
            Rectangle imageRectangle = Rectangle.Empty;
            if (Transparent)
            {
                // For a ucPanel parent with an image, the panel image is stretched to the panel's
                // size and the part under this label is copied in, so the label shows the slice of
                // background behind it. For a label at (40,10) sized 100×30, region (40,10,100,30)
                // of the stretched image lands at (0,0).
                if (base.Parent is ucPanel)
                {
                    ucPanel panel = base.Parent as ucPanel;
                    if (panel != null && panel.Image != null)
                    {
                        Bitmap map = new Bitmap(panel.Width, panel.Height);
                        Graphics graphics2 = Graphics.FromImage(map);

                        graphics2.DrawImage(panel.Image, new Rectangle(0, 0, panel.Width, panel.Height), new Rectangle(0, 0, panel.Image.Width, panel.Image.Height), GraphicsUnit.Pixel);
                        graphics.DrawImage(map, 0, 0, base.Bounds, GraphicsUnit.Pixel);
                        graphics2.Dispose();
                        map.Dispose();
                    }
                    else
                    {
                        graphics.Clear(panel.BackColor);
                    }
                }
                else
                {
                    // A parent that is not a ucPanel contributes only its BackColor, as does a
                    // ucPanel without an image.
                    graphics.Clear(base.Parent.BackColor);
                }
            }
            else
            {
                graphics.Clear(this.BackColor);
            }

            if (Image != null)
            {
                // Calculate the image display region
                imageRectangle = TextImageRelation.CalculateTextImageRelationRectangle(this.TextImageRelationStyle, base.ClientRectangle, Image, out textRectangle);
            }
            else
            {
                imageRectangle = System.Drawing.Rectangle.Empty;
            }

            if (ucBaseControl.IsDesignMode)
            {
                // The rectangle is inset by one pixel because a 1-pixel DrawRectangle covers one
                // pixel beyond its width and height; without the inset the right and bottom edges
                // would fall outside the bitmap.
                Rectangle rec = new Rectangle(0, 0, base.Width - 1, base.Height - 1);
                Pen pen = new System.Drawing.Pen(this.BorderColor, 1f);
                pen.DashStyle = DashStyle.Dash;
                graphics.DrawRectangle(pen, rec);
                pen.Dispose();
            }
            else if (this.Border)
            {
                Pen pen = new System.Drawing.Pen(this.BorderColor, 1f);
                Rectangle rec = new Rectangle(0, 0, base.Width - 1, base.Height - 1);
                graphics.DrawRectangle(new Pen(this.BorderColor, 1f), rec);
                pen.Dispose();
            }

            // Draw image
            if (Image != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(graphics, Image, imageRectangle, Alignment.MiddleCenter);
            }

            // Draw text
            string text = this.Text;
            Rectangle bounds = textRectangle;

            HorizontalAlignment hAlign = GraphicsHelper.HorizonAlign(this.Alignment);
            VerticalAlignment vAlign = GraphicsHelper.VerticalAlign(this.Alignment);

            if (!string.IsNullOrEmpty(text))
            {
                Font font = this.Font;
                Color color = Color.Empty;
                // Colour priority is disabled, then active, then ForeColor, so a disabled label
                // never shows the active colour.
                if (!this.Enabled)
                {
                    color = DisabledForeColor;
                }
                else if (Active)
                {
                    color = activedForeColor;
                }
                else
                {
                    color = ForeColor;
                }

                Size measureSize = System.Drawing.Size.Empty;

                // Wrapped text is measured by Native.MeasureString against the text rectangle.
                // Unwrapped text uses GDI+ single-line measurement, where ToSize truncates
                // fractions (120.8 becomes 120).
                if (Wrapped) 
                {
                     measureSize = Native.MeasureString(this.Handle, text, textRectangle, font);
                }
                else
                {
                    SizeF size = graphics.MeasureString(text, font);
                    measureSize = size.ToSize();
                }
              
                bool fontChanged = false;
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font by one point per pass while the measured width exceeds 95 %
                    // of the control; at 200 px wide the limit is 190. A 20 pt font steps down
                    // through 19, 18 and so on. Once it is 8 pt and still too wide, the size < 9
                    // check remeasures and breaks, so 8 pt is the smallest size used.
                    while (measureSize.Width > this.Width * 0.95f)
                    {
                        if (font.Size < 9f) //Smallest font size
                        {
                            if (Wrapped)
                            {
                                measureSize = Native.MeasureString(this.Handle, text, textRectangle, font); 
                            }
                            else
                            {
                                SizeF size = graphics.MeasureString(text, font);
                                measureSize = size.ToSize();
                            }                             
                            break;
                        }
                        else
                        {
                            font = new Font(font.Name, font.Size - 1, font.Style);

                            if (Wrapped)
                            {
                                measureSize = Native.MeasureString(this.Handle, text, textRectangle, font);
                            }
                            else
                            {
                                measureSize = graphics.MeasureString(text, font).ToSize();
                            }
                   
                            // Marks the font as created here, so it is disposed after drawing and
                            // this.Font itself is never disposed by painting.
                            fontChanged = true;
                        }
                    }
                }

                if (isEllipsis)
                {
                    // Starts from a fixed base flag and adds one bit for centre or right alignment
                    // and one for middle or bottom; left and top add nothing.
                    int format = 0x40000;
                    if (hAlign == HorizontalAlignment.Center)
                        format |= 0x0001;
                    else if (hAlign == HorizontalAlignment.Right)
                        format |= 0x0002;
                    else
                        format = format;
                    if (vAlign == VerticalAlignment.Middle)
                        format |= 0x0004;
                    else if (vAlign == VerticalAlignment.Top)
                        format = format;
                    else
                        format |= 0x0008;

                    Native.DrawText(graphics, text, font, color, textRectangle, format);
                }
                else
                {
                    Brush brush = new SolidBrush(color);

                    StringFormat formt = new StringFormat();
                    formt.FormatFlags = StringFormatFlags.NoClip;

                    // The offset inside textRectangle comes from the measured size. For example, a
                    // width of 200 and text of 120 gives posX 40 when centred and 78 when right
                    // aligned (200 − 120 − 2); left and right keep a 2-pixel margin.
                    int posX;
                    if (hAlign == HorizontalAlignment.Center)
                    {
                        formt.Alignment = StringAlignment.Center;
                        posX = (textRectangle.Width - measureSize.Width) / 2;
                    }
                    else if (hAlign == HorizontalAlignment.Left)
                    {
                        formt.Alignment = StringAlignment.Near;
                        posX = 2;
                    }
                    else
                    {
                        formt.Alignment = StringAlignment.Far;
                        posX = textRectangle.Width - measureSize.Width - 2;
                    }

                    // Text wider than the rectangle would give a negative offset, so it is pinned
                    // to the left edge. posY has no such clamp and goes negative when the text is
                    // taller than the rectangle.
                    if (posX < 0)
                    {
                        posX = 0;
                    }

                    formt.LineAlignment = StringAlignment.Near;
                    int posY;
                    if (vAlign == VerticalAlignment.Middle)
                    {
                        posY = (textRectangle.Height - measureSize.Height) / 2;
                    }
                    else if (vAlign == VerticalAlignment.Top)
                    {
                        posY = 2;
                    }
                    else
                    {
                        posY = textRectangle.Height - measureSize.Height - 2;
                    }
                    // bounds is limited to textRectangle's width but keeps the measured height; it
                    // is also the area of the press highlight below.
                    bounds = new Rectangle(textRectangle.Left + posX, textRectangle.Top + posY, textRectangle.Width > measureSize.Width ? measureSize.Width : textRectangle.Width, measureSize.Height);



                    // While pressed and without an image, the text's bounds are filled with the
                    // inverse of BackColor to show the press.
                    if ((Active) && (Image == null))
                    {
                        using (SolidBrush brush3 = new SolidBrush(ImageHelper.InvertColor(this.BackColor)))
                        {
                            graphics.FillRectangle(brush3, bounds);
                        }
                    }

                    graphics.DrawString(text, font, brush, bounds, formt);
                    brush.Dispose();

                    if (fontChanged)
                    {
                        font.Dispose();
                    }
                }

                if (textImageRelationStyle == TextImageRelationStyle.ImageBeforeText)
                {
                    imageRectangle.X = bounds.Left - ((Image != null) ? Image.Width : 0) - 4;
                }
            }

            // Copies the finished frame to the screen in one call before releasing the off-screen
            // objects.
            e.Graphics.DrawImage(v_Bitmap, 0, 0);
            v_Bitmap.Dispose();
            v_Bitmap = null;
            graphics.Dispose();
            graphics = null;
            region.Dispose();
        }

        /// <summary>
        /// Empty because OnPaint clears the whole bitmap itself; erasing here as well would show a
        /// blank frame before the bitmap is copied.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        { }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // Set when the message has been sent to the parent, so base processing is skipped and
            // only the parent handles the press.
            bool forwardingEvent = false;
            switch (msg)
            {
                case WM.LBUTTONDOWN:
                case WM.LBUTTONUP:
                    // While this flag is set, both button-down and button-up are discarded before
                    // any other check.
                    if (Utils.SplashParentUnEnable)
                    {
                        return IntPtr.Zero;
                    }

                    // When touch is off, the first left-button message only turns it back on and
                    // is discarded, so that press never reaches the label.
                    if (Utils.TouchEnabled)
                    {
                        // Form locked & control locked & prompt event not null
                        if (ScreenLocker.Entity.Locked && this.Locked && ScreenLocker.Entity.OnScreentLockPrompt != null)
                        {
                            // Only the prompt is shown; processing continues, so a locked label
                            // still passes the message to the parent or the base.
                            ScreenLocker.Entity.OnScreentLockPrompt();
                        }
                    }
                    else
                    {
                        Utils.TouchEnabled = true;
                        return IntPtr.Zero;
                    }

                    // Forward Click Event To Parent
                    if (IsForwardingClickToParent && this.Parent != null)
                    {
                        Native.SendMessage(this.Parent.Handle, msg, wParam, lParam);
                        forwardingEvent = true;
                    }
                    break;
            }

            if (forwardingEvent)
            {
                return IntPtr.Zero;
            }

            // All other messages, and left-button messages that were neither discarded nor
            // forwarded, go to the base.
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }
    }
}
