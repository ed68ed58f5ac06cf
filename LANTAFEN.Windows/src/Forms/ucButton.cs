/*
 * Themed touch button that draws itself into an off-screen bitmap in layers: background, then the
 * image laid out against the text area, then the border, then the text. Input overrides drive the
 * pressed look: MouseDown sets Active, MouseUp and Tap clear it, and the Active and Focused
 * setters call Refresh, so the painted state follows the finger. Click and Tap play the touch
 * sound and copy DialogResult to the containing form before the base handler runs. Locked blocks
 * input and also sets IsGrayed, which selects the disabled paint path even while Enabled is true.
 * Most other setters only store the value, so the change shows on the next paint.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelreFen.OS;
using LANTAFEN.Core;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Windows.Forms;

#endregion

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Themed button that lays out image and text, swaps to a pressed look, greys out when
    /// disabled, and sets the form's DialogResult on click.
    /// </summary>
    public class ucButton : ucBaseButton
    {
        /// <summary>
        /// Where the image sits within the rectangle laid out for it.
        /// </summary>
        public Alignment ImageAlignment { get; set; } = Alignment.MiddleCenter;


        /// <summary>
        /// Reference held for callers. This class never reads it, the designer never serializes it,
        /// and Dispose drops it.
        /// </summary>
        private object bindingObject;

        /// <summary>
        /// These are static and read once per process, so every button shares the theme colours
        /// from first use.
        /// </summary>
        protected static Color activedBorderColor = ThemesManager.Theme.ButtonActivedBorderClr;
        protected static Color activedBackColor = ThemesManager.Theme.ButtonActivedBackClr;
        protected static Color activedForeColor = ThemesManager.Theme.HighlightTextClr;
        protected static Color focusedBackColor = ThemesManager.Theme.FocusedBackClr;
        protected static Color focusedBorderColor = ThemesManager.Theme.FocusedBorderClr;
        protected static Color focusedForeColor = ThemesManager.Theme.FocusedTextClr;
        /// <summary>
        /// OnPaint treats this flag the same as Active: pressed background when transparent, and
        /// ActiveImage when it is set.
        /// </summary>
        private bool focused;
        /// <summary>
        /// Off by default. When on, OnPaint shrinks the font one point at a time until the text
        /// fits.
        /// </summary>
        private bool autoAdjustmentFont;
        private Alignment alignment = Alignment.MiddleCenter;
        private Image image;
        /// <summary>
        /// Used only on the pressed path (Active or Focused). If it is null, the normal Image is
        /// drawn instead.
        /// </summary>
        private Image activeImage;
        private TextImageRelationStyle textImageRelationStyle;

        private bool active;
        /// <summary>
        /// Set through IsGrayed or Locked. When true, OnPaint uses the disabled colours and a grey
        /// copy of Image, whatever Enabled is.
        /// </summary>
        protected bool isGrayed;
        /// <summary>
        /// When true, the background comes from GraphicsHelper.DrawBackground instead of a solid
        /// BackColor.
        /// </summary>
        private bool transparent;
        private bool border;
        /// <summary>
        /// Copied to the parent form on Click and Tap.
        /// </summary>
        private DialogResult dialogResult =DialogResult.None;
        private bool textVisible=true;
        /// <summary>
        /// Passed to the text/image layout calculation. ShouldSerializeTextHeight treats 60 as the
        /// default value.
        /// </summary>
        private int textHeight =60;
        /// <summary>
        /// Pointer position at the last MouseDown that was accepted while enabled and unlocked.
        /// </summary>
        private int lastCursorCoordinateX;
        private int lastCursorCoordinateY;

        public object BindingObject
        {
            get { return bindingObject; }
            set { bindingObject = value; }
        }

        /// <summary>
        /// Always false, so the designer never writes this runtime-only reference.
        /// </summary>
        private bool ShouldSerializeBindingObject()
        {
            return false;
        }

        /// <summary>
        /// The default compared here matches the font built in the constructor: Lucida Sans
        /// Unicode, 18pt, Bold. Any other font is written out.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Name.Equals("Lucida Sans Unicode") || Font.Size != 18f ||
                   Font.Style != FontStyle.Bold;
        }

        public bool Focused
        {
            get { return focused; }
            // Repaints only on a real change, so setting the same value costs nothing.
            set
            {
                if (focused != value)
                {
                    focused = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeFocused()
        {
            return focused;
        }

        /// <summary>
        /// 获取或设置是否支持自动伸缩文本字体尺寸，以使字符串适合绘制区域。
        /// </summary>
        /// <value>默认为False。当设置为True时，标签中显示的文本会产生自动字符伸缩；当设置为False时，显示的文本可能会被剪裁。</value>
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

        /// <summary>
        /// Controls both the image placement passed to DrawImageWithDefaultColorKey and, split into
        /// horizontal and vertical parts, the text position.
        /// </summary>
        public Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        private bool ShouldSerializeAlignment()
        {
            return alignment != Alignment.MiddleCenter;
        }

        /// <summary>
        /// 按钮图标
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                // Repaints on every assignment, even when the same image is assigned again.
                image = value;
                Refresh();
            }
        }

        private bool ShouldSerializeImage()
        {
            return Image != null;
        }

        /// <summary>
        /// 按钮按下时的图标
        /// </summary>
        public Image ActiveImage
        {
            get { return activeImage; }
            set
            {
                // No Refresh here, so a new pressed image appears on the next paint.
                activeImage = value;
            }
        }

        private bool ShouldSerializeActiveImage()
        {
            return ActiveImage != null;
        }

        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; }
        }

        private bool ShouldSerializeTextImageRelationStyle()
        {
            return TextImageRelationStyle != TextImageRelationStyle.Overlay;
        }

        /// <summary>
        /// 按钮按下状态
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeActive()
        {
            return active;
        }

        public bool IsGrayed
        {
            get { return isGrayed; }
            // No repaint here. The grey look appears on the next paint.
            set { isGrayed = value; }
        }

        private bool ShouldSerializeIsGrayed()
        {
            return isGrayed;
        }


        /// <summary>
        /// 控件背景透明
        /// </summary>
        public bool TransParent
        {
            get { return transparent; }
            set { transparent = value; }
        }

        private bool ShouldSerializeTransparent()
        {
            return transparent;
        }

        /// <summary>
        /// 显示边框
        /// </summary>
        /// <value>默认为False</value>
        public bool Border
        {
            get { return border; }
            set
            {

                // No repaint. The change shows on the next paint.
                border = value;
            }
        }

        private bool ShouldSerializeBorder()
        {
            return border;
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        protected Color borderColor = Color.Empty;

        /// <summary>
        /// Used for the 2 px border when Border is set, and for the dotted outline in design mode.
        /// The constructor sets it from the theme.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// 文本显示
        /// </summary>
        public bool TextVisible
        {
            get { return textVisible; }
            set { textVisible = value; }
        }

        private bool ShouldSerializeTextVisible()
        {
            // Always false, so the designer never writes TextVisible.
            return false;
        }

        /// <summary>
        /// 文本显示区域高度
        /// </summary>
        public int TextHeight
        {
            get { return textHeight; }
            set { textHeight = value; }
        }

        private bool ShouldSerializeTextHeight()
        {
            return textHeight!=60;
        }

        /// <summary>
        /// Gets or sets the value returned to the parent form when the button is clicked.
        /// </summary>
        [DefaultValue(0)]
        public virtual DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        private bool ShouldSerializeDialogResult()
        {
            return dialogResult != DialogResult.None;
        }

        /// <summary>
        /// Locking also greys the button, so it paints in the disabled style while Enabled stays
        /// true.
        /// </summary>
        public override bool Locked
        {
            get { return base.Locked; }
            set
            {
                // Unlocking clears IsGrayed as well, even if it had been set on its own before.
                IsGrayed = value;
                base.Locked = value;
            }
        }

        #region constructor & dispose

        public ucButton()
        {
            // Unlike the static pressed and focused colours, these are read from the theme for
            // each new instance.
            BackColor = ThemesManager.Theme.ButtonBackClr;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
            borderColor = ThemesManager.Theme.ButtonBorderClr;

            // This font matches the default checked by ShouldSerializeFont.
            Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The images are only released, not disposed, so images passed in stay usable
                    // elsewhere.
                    image = null;
                    activeImage = null;
                    bindingObject = null;
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even if the cleanup above throws, because the catch swallows the error.
                base.Dispose(disposing);
            }
        }

        #endregion

        #region for base event

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // While disabled or locked, the position is not recorded, Active is not set and the
            // base handler is skipped.
            if (Enabled && !Locked)
            {
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;

                // Pressed state is shown as soon as the finger touches down. MouseUp or a tap
                // clears it.
                Active = true;
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {                
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // Active is cleared before the base handler runs, so MouseUp handlers already see
                // the released state.
                Active = false;
                base.OnMouseUp(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Only Locked is checked here, not Enabled.
            if (!Locked)
            {
                Utils.TouchingSound();
                Form form = FindFormInternal();
                // The form receives this button's DialogResult on every click, including None.
                if (form != null && form.DialogResult != this.dialogResult)
                {
                    form.DialogResult = this.dialogResult;

                }
                // The base Click runs after DialogResult is assigned, so a handler can still
                // overwrite the form's result.
                base.OnClick(e);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // A double click is handled as a second click, with its sound and DialogResult.
            OnClick(e);
        }


        /// <summary>
        /// Follows the same steps as OnClick for touch gestures: sound, then DialogResult, then the
        /// base handler.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked)
            {
                Utils.TouchingSound();
                Form form = FindFormInternal();
                if (form != null && form.DialogResult != this.dialogResult)
                {
                    form.DialogResult = this.dialogResult;

                }
                base.OnTap(e);

                // Pressed state is cleared after the tap handler, so handlers still see Active set
                // to true.
                Active = false;

            }
        }

        /// <summary>
        /// Plays only the sound. It neither changes DialogResult nor clears Active.
        /// </summary>
        protected override void OnDoubleTap(System.EventArgs e)
        {
            if (!Locked)
            {
                Utils.TouchingSound();
                base.OnDoubleTap(e);
            }
        }

        protected override void OnHold(System.EventArgs e)
        {
            if (!Locked)
            {
                // Same as OnDoubleTap: a locked button gives neither the sound nor the Hold event.
                Utils.TouchingSound();
                base.OnHold(e);
            }
        }
        #endregion

        #region for paint

        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole button is drawn into an off-screen bitmap and copied once, to avoid
            // flicker. OnPaintBackground is empty for the same reason.
            Bitmap memoryImage = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(memoryImage);
            // Clipping to the client rectangle keeps image and border drawing inside the bitmap
            // bounds.
            Region region = new Region(ClientRectangle);
            g.Clip = region;

            // Replaced by the theme's disabled text colour on the grey path. Otherwise ForeColor
            // is used for every state.
            Color foreColor = ForeColor;
            // Starts as the whole client area and is replaced through the out parameter only when
            // an image is laid out. A button without an image places its text in the full area.
            Rectangle textRect = ClientRectangle;
            if (Enabled && !isGrayed)
            {
                if (TransParent)
                {
                    if (Active||Focused)
                    {
                        // The pressed background colour applies only to transparent buttons.
                        // Opaque buttons keep BackColor when pressed, so their pressed look comes
                        // only from ActiveImage.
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
                
                if (Active||Focused)
                {
                    // When pressed, ActiveImage is used if set, otherwise Image. Both use the same
                    // text/image layout, so textRect is the same either way.
                    if(ActiveImage!=null)
                    {
                        Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle,
                               ClientRectangle,ActiveImage,out textRect,TextHeight);
                        GraphicsHelper.DrawImageWithDefaultColorKey(g,ActiveImage,rect,Alignment);
                    }
                    else if(Image!=null)
                    {
                        Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle,
                               ClientRectangle, Image, out textRect,TextHeight);
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, rect, Alignment);
                    }
                    
                }
                else if (Image != null)
                {
                    Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle,
                                ClientRectangle, Image, out textRect,TextHeight);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, Image, rect, Alignment);
                }
            }
            else
            {
                // The disabled path has no pressed variant. Active and Focused are ignored here.
                if (TransParent)
                {
                    GraphicsHelper.DrawBackground(g, this);
                }
                else
                {
                    g.Clear(BackColor);
                }
                foreColor = ThemesManager.Theme.DisabledTextClr;

                if (Image != null)
                {
                    // The grey copy is made on every disabled paint and disposed right after
                    // drawing.
                    Bitmap tmp = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
                    // The layout is computed from the original Image. The grey copy is then drawn
                    // into that rectangle.
                    Rectangle rect = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle,
                                ClientRectangle, Image, out textRect,TextHeight);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g,
                               tmp, rect, Alignment);
                    tmp.Dispose();
                }

                
            }

            // In the designer the dotted outline replaces the Border setting. Width - 1 and Height
            // - 1 keep the right and bottom edges inside the bitmap.
            if (ucBaseControl.IsDesignMode)
            {
                Pen pen = new Pen(BorderColor);
                pen.DashStyle = DashStyle.Dot;
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                pen.Dispose();
            }
            else if (Border)
            {
                Pen pen = new Pen(borderColor, 2);
                GraphicsHelper.DrawRectangle(g, pen, ClientRectangle);
                pen.Dispose();
            }

            // Text is drawn last, so it lies over the image and the border.
            string text = Text;
            if (TextVisible&&!string.IsNullOrEmpty(text))
            {
                // Becomes true once the loop has created a font, which then belongs to this paint
                // and must be disposed.
                bool adjustment = false;

                Font labelFont = Font;
                // Measuring uses the screen Graphics while drawing goes to the bitmap. Sizes
                // assume the same DPI.
                SizeF szText = e.Graphics.MeasureString(text, labelFont);

                if (AutoAdjustmentFont)
                {
                    // The target is 95% of textRect's width. With width 100 the text must measure
                    // 95 or less. A start of 18pt steps to 17, 16 and so on until it fits or the
                    // size drops below 10.
                    while ((szText.Width > textRect.Width*0.95f))
                    {
                        // Below 10pt, shrinking stops and the text is measured natively inside 95%
                        // of the width, so the height can cover wrapped lines.
                        if (labelFont.Size < 10)
                        {
                            Size sz = Native.MeasureString(Handle, text, new Rectangle(textRect.Left, textRect.Top,
                                (int)(textRect.Width * 0.95f), textRect.Height), labelFont);
                            szText = new SizeF(sz.Width,sz.Height);
                            break;
                        }
                        Font previousFont = labelFont;
                        labelFont = new Font(labelFont.Name, labelFont.Size - 1, labelFont.Style);
                        // The first previous font is the control's own Font and must survive. Only
                        // fonts the loop created are disposed.
                        if (adjustment)
                        {
                            previousFont.Dispose();
                        }
                        szText = e.Graphics.MeasureString(text, labelFont);
                        adjustment = true;
                    }
                }
                float textLeft=0f;
                float textTop=0f;

                StringFormat sf = new StringFormat();
                // NoClip lets glyphs that overhang the layout rectangle still be drawn.
                sf.FormatFlags = StringFormatFlags.NoClip;
                // Alignment is split into horizontal and vertical parts, and each part picks its
                // offset inside textRect.
                HorizontalAlignment ha = GraphicsHelper.HorizonAlign(Alignment);
                if (ha == HorizontalAlignment.Center)
                {
                    sf.Alignment = StringAlignment.Center;
                    // Centring is computed by hand. For textRect width 200 and text width 120,
                    // textLeft is 40. It is clamped to a minimum of 2.
                    textLeft = (textRect.Width - szText.Width)/2.0f;
                }
                else if (ha == HorizontalAlignment.Left)
                {
                    sf.Alignment = StringAlignment.Near;
                    // Left alignment uses a fixed 2 px inset.
                    textLeft = 2f;
                }
                else
                {
                    sf.Alignment = StringAlignment.Far;
                    // The right edge keeps a 2 px inset. For width 200 and text 120, textLeft is
                    // 78.
                    textLeft = textRect.Width - szText.Width -2f;
                }
                // This clamp also catches text wider than textRect, where the centred or right
                // offset would be negative.
                if (textLeft < 2f)
                    textLeft = 2f;

                // Near is used because textTop is computed by hand below.
                sf.LineAlignment = StringAlignment.Near;
                VerticalAlignment va = GraphicsHelper.VerticalAlign(Alignment);
                if (va == VerticalAlignment.Middle)
                {
                    // There is no clamp vertically. For height 60 and text height 24, textTop is
                    // 18. Text taller than textRect gives a negative offset.
                    textTop = (textRect.Height - szText.Height)/2.0f;
                }
                else if (va == VerticalAlignment.Top)
                {
                    textTop = 2f;
                }
                else
                {
                    // The bottom edge keeps a 2 px inset, mirroring the right-alignment case.
                    textTop = textRect.Height - szText.Height - 2f;
                }

                SolidBrush solidBrush = new SolidBrush(foreColor);

                // Offsets are relative to textRect. The width is capped at textRect.Width - 4: in
                // a 200 px area, text measured at 220 gets a 196 px rectangle.
                RectangleF rect = new RectangleF(textRect.Left + textLeft,
                                                 textRect.Top + textTop,
                                                 ((textRect.Width - 4f) > szText.Width) ? szText.Width : (textRect.Width-4f),
                                                 szText.Height);
                g.DrawString(text, labelFont, solidBrush, rect, sf);
                solidBrush.Dispose();

                // Only fonts created while shrinking are disposed. The control's own Font is left
                // alone.
                if (adjustment)
                {
                    labelFont.Dispose();
                }
            }

            // The bitmap is copied to the screen in one call and then released with its Graphics
            // and clip region.
            e.Graphics.DrawImage(memoryImage, 0, 0);
            g.Dispose();
            memoryImage.Dispose();
            region.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        #endregion
    }
}
