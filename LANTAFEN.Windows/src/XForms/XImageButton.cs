/*
 * Draws an image button into an off-screen bitmap that holds one slot per visual state, then
 * copies the slot for the current state to the screen. OnDrawFrameBuffer allocates the bitmap at
 * four client heights plus two rows and always paints the normal slot at the top. With
 * IsDelayBuffered set, the pressed, focused and disabled slots are painted lazily in OnPaint the
 * first time each is shown; three flags track which slots are current, and the FrameInvalidated
 * setter clears them. DrawButton does all the rendering: it picks colors for the state, lays out
 * the background and foreground images, draws the border and focus marks, then places the text in
 * the area the images leave. Mouse handlers set Active on press, on release and when the pointer
 * crosses the edge, and every change of Active repaints.
 */
#define UNSAFE

using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Resources;
using System.ComponentModel;
using TextImageRelation = LANTAFEN.Windows.Forms.TextImageRelation;
using ImageConverter = LANTAFEN.Windows.Drawing.ImageConverter;

namespace LANTAFEN.Windows.XForms
{
    public class XImageButton : XControl
    {
        protected string text = null;
        private Alignment alignment = Alignment.MiddleCenter;
        private bool active = false;
        private bool border = true;

        /// <summary>
        /// Gap in pixels kept between the text and the bottom of the content area when the vertical
        /// alignment is bottom; ShouldSerializeBottomSpace treats 25 as the default.
        /// </summary>
        private int bottomSpace = 25;
        private bool isDelayBuffered = true;

        private Image image = null;
        private Image backGroundImage = null;
        private Image activeImage = null;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;

        private bool autoAdjustmentFont = false;
        private DialogResult dialogResult = DialogResult.None;
        private bool focused = false;
        private bool _transparent = false;
        private Color borderColor = ThemesManager.Theme.ButtonBorderClr;
        private Color activedBorderColor = ThemesManager.Theme.ButtonActivedBorderClr;
        private Color activedBackColor = ThemesManager.Theme.ButtonActivedBackClr;
        private Color activedForeColor = ThemesManager.Theme.ActivedTextClr;
        private Color focusedBackColor = ThemesManager.Theme.FocusedBackClr;
        private Color focusedBorderColor = ThemesManager.Theme.FocusedBorderClr;
        private Color focusedForeColor = ThemesManager.Theme.FocusedTextClr;
        /// <summary>
        /// Pointer position from the previous mouse-down or processed mouse-move, which OnMouseMove
        /// compares against to tell when the pointer has crossed into or out of the client
        /// rectangle.
        /// </summary>
        private int lastCursorCoordinateX = 0;
        private int lastCursorCoordinateY = 0;
        /// <summary>
        /// Each flag records whether the matching state slot of Frame already holds a current
        /// drawing; OnPaint draws a slot only while its flag is false, and the FrameInvalidated
        /// setter clears all three.
        /// </summary>
        private bool activedButtonBuffered = false;
        private bool focusedButtonBuffered = false;
        private bool disabledButtonBuffered = false;

        #region Properties

        [DefaultValue(false)]
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // Refresh repaints synchronously, and the equality check stops repeated mouse
                // events that leave the state unchanged from repainting.
                if (this.active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }
        /// <summary>
        /// Returning false keeps the designer from writing this runtime press state into generated
        /// code.
        /// </summary>
        private bool ShouldSerializeActive()
        {
            return false;
        }

        public override string Text
        {
            // Returns the localized string when LocalizableTextKeyword is set and StringsManager
            // gives a non-empty value; otherwise it falls back to the stored base text, so a
            // missing translation never shows an empty label.
            get
            {
                if (!string.IsNullOrEmpty(LocalizableTextKeyword))
                {
                    string str = StringsManager.GetString(LocalizableTextKeyword);
                    if (!string.IsNullOrEmpty(str))
                    {
                        return str;
                    }
                }
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// 按钮图片
        /// </summary>
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (image != value)
                {
                    image = value;
                    // Marks the cached frame stale so each state slot is drawn again with the new
                    // image; the repaint is skipped while the top-level window is missing or
                    // hidden.
                    FrameInvalidated = true;
                    if (TopLevelControl != null && TopLevelControl.Visible)
                    {
                        Refresh();
                    }
                }
            }
        }

        private bool ShouldSerializeImage()
        {
            return Image != null;
        }

        public Image BackGroundImage
        {
            get
            {
                return backGroundImage;
            }
            set
            {
                // Unlike Image, this setter does not compare with the old value, so assigning the
                // same image still invalidates the cached frame.
                backGroundImage = value;
                FrameInvalidated = true;
                if (TopLevelControl != null && TopLevelControl.Visible)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// 被激活时显示的图片
        /// </summary>
        public Image ActiveImage
        {
            get
            {
                return activeImage;
            }
            set
            {
                // Only stored; the new image appears once the pressed slot is next drawn into
                // Frame.
                activeImage = value;
            }
        }
        private bool ShouldSerializeActiveImage()
        {
            return ActiveImage != null;
        }

        /// <summary>
        /// 按钮图片和按钮字符的覆盖方式
        /// </summary>
        public TextImageRelationStyle TextImageRelationStyle
        {
            get
            {
                return textImageRelationStyle;
            }
            set
            {
                // DrawButton passes this to TextImageRelation.CalculateTextImageRelationRectangle,
                // which decides where each image goes and which content rectangle is left for the
                // text.
                textImageRelationStyle = value;
            }
        }
        private bool ShouldSerializeTextImageRelation()
        {
            return TextImageRelationStyle != TextImageRelationStyle.Overlay;
        }

        public Alignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                // DrawButton splits this through GraphicsHelper into horizontal and vertical parts
                // to place the text; images are always drawn centred in their own rectangles.
                alignment = value;
            }
        }
        private bool ShouldSerializeAlignment()
        {
            return Alignment != Alignment.MiddleCenter;
        }

        /// <summary>
        /// 是否自动调整字体大小
        /// </summary>
        public bool AutoAdjustmentFont
        {
            get
            {
                return autoAdjustmentFont;
            }
            set
            {
                // When true, DrawButton shrinks the font one point at a time until the text fits
                // within 95 percent of the button width.
                autoAdjustmentFont = value;
            }
        }
        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return autoAdjustmentFont;
        }

        /// <summary>
        /// 边界颜色
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Refresh();
            }
        }

        public bool Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
            }
        }
        private bool ShouldSerializeBorder()
        {
            return !Border;
        }

        /// <summary>
        /// 按钮字符串距离下方的距离
        /// </summary>
        public int BottomSpace
        {
            get
            {
                return bottomSpace;
            }
            set
            {
                bottomSpace = value;
            }
        }
        private bool ShouldSerializeBottomSpace()
        {
            return BottomSpace != 25;
        }

        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }
        private bool ShouldSerializeDialogResult()
        {
            return dialogResult != DialogResult.None;
        }

        [DefaultValue(false)]
        public bool Focused
        {
            get
            {
                return focused;
            }
            set
            {
                // Only a change invalidates; OnPaint shows the focused slot of Frame while this is
                // true and Active is false.
                if (focused != value)
                {
                    focused = value;
                    activedButtonBuffered = false;
                    Invalidate();
                }
            }
        }
        private bool ShouldSerializeFocused()
        {
            return Focused;
        }

        public bool IsDelayBuffered
        {
            get { return isDelayBuffered; }
            set { isDelayBuffered = true; }
        }
        private bool ShouldSerializeIsDelayBuffered()
        {
            return false;
        }

        public bool Transparent
        {
            get { return _transparent; }
            // When set, DrawButton fills the normal and highlighted states with the parent's back
            // color instead of the button's own, provided the button has a parent.
            set
            {
                _transparent = value;
            }
        }
        private bool ShouldSerializeTransparent()
        {
            return Transparent;
        }

        #endregion Properties

        /// <summary>
        /// Frame starts null and is allocated in OnDrawFrameBuffer. Design-time instances use a
        /// black border in place of the theme border color; runtime colors come from the current
        /// theme.
        /// </summary>
        public XImageButton()
        {
            Frame = null;
            IsNotifyParent = false;
            CanFocus = true;
            CanSelect = true;
            borderColor = XControl.IsDesignMode ? Color.Black : borderColor;
            BackColor = ThemesManager.Theme.ButtonBackClr;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
        }

        /// <summary>
        /// The finalizer passes false, so the image references are left untouched and only the base
        /// cleanup runs.
        /// </summary>
        ~XImageButton()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // On explicit disposal the three image references are dropped; the images themselves
            // are not disposed here, so whoever assigned them keeps ownership of them.
            if (disposing)
            {
                if (image != null)
                {
                    image = null;
                }
                if (activeImage != null)
                {
                    activeImage = null;
                }
                if (backGroundImage != null)
                {
                    backGroundImage = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides passing the value to the base, clears the three buffered flags so OnPaint
        /// redraws the pressed, focused and disabled slots the next time each is shown.
        /// </summary>
        public override bool FrameInvalidated
        {
            set
            {
                base.FrameInvalidated = value;
                activedButtonBuffered = false;
                focusedButtonBuffered = false;
                disabledButtonBuffered = false;
            }
        }

        /// <summary>
        /// Frame is laid out as vertical slots: normal at y 0, pressed at Height + 1, focused at 2
        /// * Height + 2 and disabled at 3 * Height + 2. For Height 40 these are 0, 41, 82 and 122,
        /// and the disabled slot ends at 162, exactly the 4 * Height + 2 rows that
        /// OnDrawFrameBuffer allocates. Active takes precedence over Focused, and Focused over the
        /// disabled state.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsDesignMode)
            {
                if (Active)
                {
                    if (!activedButtonBuffered)
                    {
                        // Draws the pressed look into its slot once; later paints in this state
                        // only copy it.
                        Graphics gImage = Graphics.FromImage(Frame);
                        Rectangle clipBackGround = ClientRectangle;
                        clipBackGround.Offset(0, Height + 1);
                        DrawButton(gImage, clipBackGround, true, true, false);
                        gImage.Dispose();
                        activedButtonBuffered = true;
                    }

                    // Copies the pressed slot, taken from source y Height + 1, to the top-left
                    // corner of the control.
                    e.Graphics.DrawImage(Frame, 0, 0, new Rectangle(0, Height + 1, Width, Height), GraphicsUnit.Pixel);
                }
                else if (Focused)
                {
                    if (!focusedButtonBuffered)
                    {
                        Graphics gImage = Graphics.FromImage(Frame);
                        Rectangle clipBackGround = ClientRectangle;
                        clipBackGround.Offset(0, Height * 2 + 2);
                        DrawButton(gImage, clipBackGround, true, false, true);
                        gImage.Dispose();
                        focusedButtonBuffered = true;
                    }

                    e.Graphics.DrawImage(Frame, 0, 0, new Rectangle(0, Height * 2 + 2, Width, Height), GraphicsUnit.Pixel);
                }
                else if (!Enabled)
                {
                    if (!disabledButtonBuffered)
                    {
                        Graphics gImage = Graphics.FromImage(Frame);
                        Rectangle clipBackGround = ClientRectangle;
                        clipBackGround.Offset(0, Height * 3 + 2);
                        DrawButton(gImage, clipBackGround, false, false, false);
                        gImage.Dispose();
                        disabledButtonBuffered = true;
                    }

                    e.Graphics.DrawImage(Frame, 0, 0, new Rectangle(0, Height * 3 + 2, Width, Height), GraphicsUnit.Pixel);
                }
                else
                {
                    // The normal slot is always present because OnDrawFrameBuffer paints it
                    // whenever it builds the frame.
                    e.Graphics.DrawImage(Frame, 0, 0, new Rectangle(0, 0, Width, Height), GraphicsUnit.Pixel);
                }
            }
            else
            {
                // In the designer the cache is bypassed: the control name is drawn at the top, the
                // text is centred vertically, and the outline is dashed when Border is false.
                Graphics gDstImage = e.Graphics;
                gDstImage.Clear(BackColor);
                if (Border)
                {
                    gDstImage.DrawRectangle(new Pen(BorderColor, 2f), new Rectangle(0, 0, Width - 1, Height - 1));
                }
                else
                {
                    Pen pen = new Pen(BorderColor, 2f);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    gDstImage.DrawRectangle(pen, new Rectangle(0, 0, Width - 1, Height - 1));
                }
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                gDstImage.DrawString(Name, Font, new SolidBrush(ForeColor), ClientRectangle, format);
                SizeF sizeF = gDstImage.MeasureString(Text, Font);
                // Vertical offset example: Height 40 with a string 14 pixels high gives y = (40 -
                // 14) / 2 = 13.
                gDstImage.DrawString(Text, Font, new SolidBrush(ForeColor), new Rectangle(0, (int)(Height - sizeF.Height) / 2, Width, (int)sizeF.Height), format);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Ignored while locked or disabled. Saving the press position lets the next
            // OnMouseMove compare against the point where the press began.
            if (!Locked && Enabled)
            {
                this.lastCursorCoordinateX = e.X;
                this.lastCursorCoordinateY = e.Y;
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Locked && Enabled)
            {
                // Releasing always clears the pressed look, even when the pointer has already left
                // the button and OnMouseMove has cleared it.
                Active = false;
                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Locked && Enabled)
            {
                // Click is raised only when the button is neither locked nor disabled, and
                // Utils.TouchingSound is called before the base raises it.
                Utils.TouchingSound();
                base.OnClick(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // No mouse button is checked here; Active changes only on a move that crosses the
            // client edge, so moving inside the button keeps its current state.
            if (Enabled == true && !Locked)
            {
                if (ClientRectangle.Contains(e.X, e.Y) != ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY)) // cursor crossed the button boundary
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
                // Updated on every processed move so the next comparison starts from this
                // position.
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;
                base.OnMouseMove(e);
            }
        }

        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            // Four client heights plus two rows fit the normal, pressed, focused and disabled
            // slots. The bitmap has no alpha channel, and the whole frame is first filled with
            // GetBackColor().
            Frame = new Bitmap(ClientRectangle.Width, ClientRectangle.Height * 4 + 2, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            Graphics gImage = Graphics.FromImage(Frame);

            gImage.Clear(GetBackColor());

            Rectangle clientRectangle = ClientRectangle;
            // Only the normal slot is painted eagerly; ClientRectangle itself is passed, so the
            // local copy stays at the origin for the offsets below.
            DrawButton(gImage, ClientRectangle, true, false, false);

            // When delayed buffering is off, the other three slots are painted now and marked as
            // buffered, so OnPaint only copies them.
            if (!IsDelayBuffered)
            {
                clientRectangle.Offset(0, Height + 1);
                DrawButton(gImage, clientRectangle, true, true, false);
                clientRectangle.Offset(0, Height * 2 + 2);
                DrawButton(gImage, clientRectangle, true, false, true);
                clientRectangle.Offset(0, Height * 3 + 2);
                DrawButton(gImage, clientRectangle, false, false, false);

                activedButtonBuffered = true;
                focusedButtonBuffered = true;
                disabledButtonBuffered = true;
            }

            gImage.Dispose();
        }

        /// <summary>
        /// Renders one button state into the slot given by clientRectangle: enabled false selects
        /// the disabled look, actived or focused selects the highlighted look, and anything else
        /// the normal look. contentRectangle starts as the whole slot and is replaced by the area
        /// left for text each time an image is laid out, so the last image drawn decides where the
        /// text goes.
        /// </summary>
        private void DrawButton(Graphics gImage, Rectangle clientRectangle, bool enabled, bool actived, bool focused)
        {
            // Clipping to the slot keeps this state's drawing out of the neighbouring slots of
            // Frame.
            Region clipRegion = new Region(clientRectangle);
            gImage.Clip = clipRegion;
            Color backColor = Color.Empty, borderColor = Color.Empty, foreColor = Color.Empty;
            Rectangle contentRectangle = clientRectangle;
            if (enabled)
            {
                if (actived || focused)
                {
                    // In the highlighted look the border color equals BackColor, so the border
                    // line matches the button's own fill color.
                    backColor = Transparent && Parent != null ? Parent.BackColor : BackColor;
                    foreColor = focusedForeColor;
                    borderColor = BackColor;
                    gImage.Clear(backColor);
                    if (BackGroundImage != null)
                    {
                        Rectangle r = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, BackGroundImage, out contentRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, BackGroundImage, r, Alignment.MiddleCenter);
                    }

                    if (ActiveImage != null)
                    {
                        Rectangle r1 = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, ActiveImage, out contentRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, ActiveImage, r1, Alignment.MiddleCenter);
                    }
                    else if (Image != null)
                    {
                        // These assignments come after the slot was cleared, so the new back color
                        // only feeds InvertImage, while the border and the text take the focused
                        // colors.
                        backColor = focusedBackColor;
                        borderColor = focusedBorderColor;
                        foreColor = focusedForeColor;

                        Image image = ImageConverter.InvertImage(Image, backColor);
                        Rectangle r1 = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out contentRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, Image, r1, Alignment.MiddleCenter);
                        image.Dispose();
                    }
                }
                else
                {
                    // Normal state: the background image is drawn first so the foreground Image
                    // lands on top of it.
                    backColor = Transparent && Parent != null ? Parent.BackColor : BackColor;
                    foreColor = ForeColor;
                    borderColor = this.borderColor;

                    gImage.Clear(backColor);
                    if (BackGroundImage != null)
                    {
                        Rectangle r = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, BackGroundImage, out contentRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, BackGroundImage, r, Alignment.MiddleCenter);
                    }

                    if (Image != null)
                    {
                        Rectangle r1 = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out contentRectangle);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, Image, r1, Alignment.MiddleCenter);
                    }
                }
            }
            else//disabled
            {
                // The disabled look always clears with BackColor regardless of Transparent, and
                // uses the theme's disabled text color.
                backColor = BackColor;
                foreColor = ThemesManager.Theme.DisabledTextClr;
                borderColor = this.borderColor;

                gImage.Clear(backColor);
                if (BackGroundImage != null)
                {
                    Rectangle r = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, BackGroundImage, out contentRectangle);
                    GraphicsHelper.DrawImageWithDefaultColorKey(gImage, BackGroundImage, r, Alignment.MiddleCenter);
                }

                if (Image != null)
                {
                    // A grayscale copy of Image is drawn in its place and disposed right after the
                    // draw call.
                    Bitmap image = ImageConverter.ConvertToGray(Image);
                    Rectangle r = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out contentRectangle);
                    GraphicsHelper.DrawImageWithDefaultColorKey(gImage, image, r, Alignment.MiddleCenter);
                    image.Dispose();
                }
            }

            // The rectangle is offset by the slot's Left and Top but sized from the control, so it
            // lines up with whichever slot is being drawn.
            if (Border)
            {
                gImage.DrawRectangle(new Pen(borderColor), clientRectangle.Left, clientRectangle.Top, Width - 1, Height - 1);
                // The focused state adds a band two pixels thick along the top edge and along the
                // bottom edge, in a fixed color.
                if (focused)
                {
                    Pen bluePen = new Pen(Color.FromArgb(3, 86, 238));
                    gImage.DrawLine(bluePen, clientRectangle.Left, clientRectangle.Top, clientRectangle.Left + Width - 1, clientRectangle.Top);
                    gImage.DrawLine(bluePen, clientRectangle.Left, clientRectangle.Top + 1, clientRectangle.Left + Width - 1, clientRectangle.Top + 1);
                    gImage.DrawLine(bluePen, clientRectangle.Left, clientRectangle.Top + Height - 2, clientRectangle.Left + Width - 1, clientRectangle.Top + Height - 2);
                    gImage.DrawLine(bluePen, clientRectangle.Left, clientRectangle.Top + Height - 1, clientRectangle.Left + Width - 1, clientRectangle.Top + Height - 1);
                }
            }

            if (!string.IsNullOrEmpty(Text))
            {
                Font fontTemp = Font;
                SizeF sizeF = gImage.MeasureString(Text, fontTemp);
                // Example: Width 100 gives a limit of 95 pixels; a 12-point font that measures 110
                // pixels is tried at 11, 10 and so on until it measures 95 or less or drops to 1
                // point. Fonts made in the loop are disposed as they are replaced, but never the
                // control's own Font.
                if (AutoAdjustmentFont)
                {
                    while (sizeF.Width > Width * 0.95f && fontTemp.Size > 1)
                    {
                        Font previousFont = fontTemp;
                        fontTemp = new Font(fontTemp.Name, fontTemp.Size - 1, fontTemp.Style);
                        if (previousFont != Font)
                            previousFont.Dispose();
                        sizeF = gImage.MeasureString(Text, fontTemp);
                    }
                }

                #region caculate alignment

                // Text is placed relative to contentRectangle with a 4-pixel left margin, and any
                // x below 4 is clamped to 4. Example: content width 80 and text width 60 give a
                // centred x of 10; a text width of 76 gives 2, which becomes 4.
                float x, y;
                HorizontalAlignment HorizonAlignment = GraphicsHelper.HorizonAlign(Alignment);
                if (HorizonAlignment == HorizontalAlignment.Center)
                {

                    x = (contentRectangle.Width - sizeF.Width) / 2.0f;
                    x = x < 4f ? 4f : x;
                }
                else if (HorizonAlignment == HorizontalAlignment.Left)
                {
                    x = 4f;
                }
                else
                {
                    x = contentRectangle.Width - sizeF.Width - 4f;
                }
                if (x < 4f)
                {
                    x = 4f;
                }

                // Middle centres the text vertically, top uses 2 pixels, and any other alignment
                // counts as bottom, leaving bottomSpace below the text. Example: content height
                // 100, text height 20 and the default bottomSpace of 25 give y = 55.
                VerticalAlignment verticalAlignment = GraphicsHelper.VerticalAlign(Alignment);
                if (verticalAlignment == VerticalAlignment.Middle)
                {
                    y = (contentRectangle.Height - sizeF.Height) / 2.0f;
                }
                else if (verticalAlignment == VerticalAlignment.Top)
                {
                    y = 2;
                }
                else
                {
                    y = contentRectangle.Height - sizeF.Height - bottomSpace;
                }
                #endregion caculate alignment

                // The width is capped at the content width minus 8, matching the two 4-pixel
                // margins, so long text is confined to that rectangle.
                RectangleF destinationRectangle = new RectangleF(contentRectangle.Left + x, contentRectangle.Top + y, contentRectangle.Width - 8 > sizeF.Width ? sizeF.Width : contentRectangle.Width - 8, sizeF.Height);
                using (SolidBrush brush = new SolidBrush(foreColor))
                    gImage.DrawString(Text, fontTemp, brush, destinationRectangle);
                if (fontTemp != Font)
                    fontTemp.Dispose();
            }
            clipRegion.Dispose();
        }
    }
}
