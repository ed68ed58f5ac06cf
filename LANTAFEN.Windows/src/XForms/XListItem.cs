/*
 * Paints one list row as a single off-screen frame: a left half with an optional head image, a
 * main text and a second row, and a right half with a tail text at the bottom and an additional
 * text at the top. An optional 60×60 image button is pinned to the right edge, and its image
 * follows ItemStyle. OnDrawFrameBuffer builds the frame, draws the border lines and then calls the
 * head and tail painters. The tail setters redraw only their own rectangle into the existing frame
 * and invalidate that area. Every text shrinks one point at a time to fit when AutoAdjustmentFont
 * is on, and the ShouldSerialize methods compare each property against the default set here.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Windows.Forms;

#endregion

namespace LANTAFEN.Windows.XForms
{
    public class XListItem : XSlidePanel
    {
        /// <summary>
        /// Default head font; ShouldSerializeFont compares against exactly this name, size and
        /// style.
        /// </summary>
        private Font font = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);

        /// <summary>
        /// Font for both tail texts; its default is 13pt rather than 14pt.
        /// </summary>
        private Font textFont = new Font("Lucida Sans Unicode", 13, FontStyle.Bold);
        /// <summary>
        /// Read from the theme once, when the instance is created; the HeadTextColor serializer
        /// compares against the theme's current value.
        /// </summary>
        private Color headTextColor = ThemesManager.Theme.InfoTextClr;
        private VerticalAlignment headTextAlign = VerticalAlignment.Middle;
        private string localHeadTextKeyword = string.Empty;
        private string tailText = string.Empty;
        private string tailAdditionalText = string.Empty;
        private bool autoAdjustmentFont = true;

        /// <summary>
        /// Opaque payload that is stored and returned; nothing else in this class reads it.
        /// </summary>
        private object bindingObject;

        /// <summary>
        /// Null until ItemStyle first changes; the tail painters and OnResize check it to find the
        /// right edge of the text area.
        /// </summary>
        protected XImageButton imageButton;

        private XListItemStyle itemStyle;

        /// <summary>
        /// Check state shown by the button image; reset to false whenever the style becomes Check.
        /// </summary>
        private bool buttonChecked;

        public object BindingObject
        {
            get { return bindingObject; }
            set { bindingObject = value; }
        }

        /// <summary>
        /// Lets the designer skip BindingObject while it is null.
        /// </summary>
        private bool ShouldSerializeBindingObject()
        {
            return BindingObject != null;
        }

        /// <summary>
        /// The button is created only on the first change away from the initial style. After that,
        /// only None removes it, and Decrease, Edit and Next swap its image. Switching an existing
        /// button to Check sets the unchecked image and the MouseUp toggle, and switching away
        /// from Check leaves that handler attached. The button is also created when the style is
        /// first set to None, with no image.
        /// </summary>
        public XListItemStyle ItemStyle
        {
            get { return itemStyle; }
            set
            {
                // Assigning the same style again is a no-op, so no button is created and nothing
                // is repainted.
                if (itemStyle != value)
                {
                    itemStyle = value;
                    if (imageButton == null)
                    {
                        imageButton = new XImageButton();
                        imageButton.Transparent = true;
                        imageButton.Border = false;
                        imageButton.Alignment = Alignment.BottomRight;
                        imageButton.Size = new Size(60, 60);
                        imageButton.Parent = this;
                        // Right edge minus 4 px, vertically centered; with a 480×80 row the button
                        // sits at (416, 10). OnResize repeats this formula.
                        imageButton.Location = new Point(Width - imageButton.Width - 4,
                                                         (Height - imageButton.Height)/2);
                        if (itemStyle == XListItemStyle.Next)
                            imageButton.Image = ImagesManager.RightArrow;
                        else if (itemStyle == XListItemStyle.Edit)
                            imageButton.Image = ImagesManager.Edit;
                        else if (itemStyle == XListItemStyle.Check)
                        {
                            imageButton.Image = ImagesManager.CheckBox_UnChecked;
                            buttonChecked = false;
                            imageButton.MouseUp +=
                                new MouseEventHandler(imageButton_MouseUp);
                        }
                        else if (itemStyle == XListItemStyle.Decrease)
                            imageButton.Image = ImagesManager.Decrease;
                        // Click is attached only when the button is created, so it stays attached
                        // for the button's whole life.
                        imageButton.Click += new EventHandler(imageButton_Click);
                    }
                    else if (itemStyle == XListItemStyle.None)
                    {
                        // Removing the button from Controls and dropping the reference lets the
                        // tail painters widen their text areas to Width − 10.
                        Controls.Remove(imageButton);
                        imageButton = null;
                    }
                    else if (itemStyle == XListItemStyle.Decrease)
                        imageButton.Image = ImagesManager.Decrease;
                    else if (itemStyle == XListItemStyle.Edit)
                        imageButton.Image = ImagesManager.Edit;
                    else if (itemStyle == XListItemStyle.Next)
                        imageButton.Image = ImagesManager.RightArrow;
                    else if (itemStyle == XListItemStyle.Check)
                    {
                        imageButton.Image = ImagesManager.CheckBox_UnChecked;
                        buttonChecked = false;
                        // Detaching before attaching keeps a single MouseUp subscription when the
                        // style returns to Check more than once.
                        imageButton.MouseUp -= new MouseEventHandler(imageButton_MouseUp);
                        imageButton.MouseUp += new MouseEventHandler(imageButton_MouseUp);
                    }
                    // Repaints the whole row, because the tail text areas depend on whether the
                    // button exists.
                    Invalidate(ClientRectangle);
                }
            }
        }

        /// <summary>
        /// Toggles only in Check style, because this handler stays attached after the style moves
        /// away from Check.
        /// </summary>
        private void imageButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (itemStyle == XListItemStyle.Check)
            {
                ButtonChecked = !buttonChecked;
            }
        }

        /// <summary>
        /// Each change swaps the button image between the checked and unchecked boxes; a changed
        /// value needs the image button, which exists only once ItemStyle has left its initial
        /// value.
        /// </summary>
        public bool ButtonChecked
        {
            get { return buttonChecked; }
            set
            {
                if (buttonChecked != value)
                {
                    buttonChecked = value;
                    if (buttonChecked)
                        imageButton.Image = ImagesManager.CheckBox_Checked;
                    else
                        imageButton.Image = ImagesManager.CheckBox_UnChecked;
                }
            }
        }

        /// <summary>
        /// Forwards the button's click as this item's own Click, so callers subscribe once on the
        /// row.
        /// </summary>
        private void imageButton_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>
        /// The designer writes ItemStyle only when it is not None.
        /// </summary>
        private bool ShouldSerializeItemStyle()
        {
            return itemStyle != XListItemStyle.None;
        }

        /// <summary>
        /// 控件字体
        /// </summary>
        /// <remarks>默认字体：Lucida Sans Unicode, 14pt, style=Bold</remarks>
        public override Font Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// The font is serialized only when its name, size or style differs from the 14pt bold
        /// default.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return
                !Font.Name.Equals("Lucida Sans Unicode") || Font.Size != 14f || Font.Style != FontStyle.Bold;
        }

        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// Same rule as ShouldSerializeFont, but with a 13pt default.
        /// </summary>
        private bool ShouldSerializeTextFont()
        {
            return
                !textFont.Name.Equals("Lucida Sans Unicode") || textFont.Size != 13f || textFont.Style !=FontStyle.Bold;
        }

        public Color HeadTextColor
        {
            get { return headTextColor; }
            set { headTextColor = value; }
        }

        /// <summary>
        /// The colour is written only when it differs from the theme's info text colour.
        /// </summary>
        private bool ShouldSerializeHeadTextColor()
        {
            return headTextColor != ThemesManager.Theme.InfoTextClr;
        }

        private Image headImage;
        private bool headImageVisible;

        public Image HeadImage
        {
            get { return headImage; }
            set
            {
                headImage = value;
            }
        }

        private bool ShouldSerializeHeadImage()
        {
            return HeadImage != null;
        }

        public bool HeadImageVisible
        {
            get { return headImageVisible; }
            set { headImageVisible = value; }
        }

        private bool ShouldSerializeHeadImageVisible()
        {
            return HeadImageVisible;
        }

        public VerticalAlignment HeadTextAlign
        {
            get { return headTextAlign; }
            set { headTextAlign = value; }
        }

        /// <summary>
        /// Always false, so HeadTextAlign is never written by the designer and keeps its Middle
        /// default on load.
        /// </summary>
        private bool ShouldSerializeHeadTextAlign()
        {
            return false;
        }

        /// <summary>
        /// 左端文本
        /// </summary>
        public string HeadText
        {
            get
            {
                // A non-empty localized lookup wins; if the keyword is empty or resolves to an
                // empty string, the stored headText is returned.
                if (!string.IsNullOrEmpty(LocalizableHeadTextKeyword))
                {
                    string text = StringsManager.GetString(LocalizableHeadTextKeyword);
                    if (!string.IsNullOrEmpty(text))
                        return text;
                }
                return headText;
            }
            set
            {
                headText = value;
            }
        }

        private string headText=string.Empty;
        private string headSecondRowText;

        /// <summary>
        /// Uses the getter, so a text that comes only from the localization keyword also counts as
        /// non-empty.
        /// </summary>
        private bool ShouldSerializeHeadText()
        {
            return !string.IsNullOrEmpty(HeadText);
        }

        /// <summary>
        /// 获取或设置文本的本地化关键字
        /// </summary>
        public string LocalizableHeadTextKeyword
        {
            get { return localHeadTextKeyword; }
            set
            {
                localHeadTextKeyword = value;
                // Repaints at once only when the top-level window is visible; otherwise the new
                // text appears on the next paint.
                if (TopLevelControl != null && TopLevelControl.Visible)
                    Refresh();
            }
        }

        private bool ShouldSerializeLocalizableTextKeyword()
        {
            return !string.IsNullOrEmpty(LocalizableHeadTextKeyword);
        }

        /// <summary>
        /// 左端副文本
        /// </summary>
        public string HeadSecondRowText
        {
            get { return headSecondRowText; }
            set
            {
                headSecondRowText = value;
            }
        }

        /// <summary>
        /// The second row is written only when it has text.
        /// </summary>
        private bool ShouldSerializeHeadSecondRowText()
        {
            return !string.IsNullOrEmpty(headSecondRowText);
        }

        /// <summary>
        /// 右端文本
        /// </summary>
        public string TailText
        {
            get { return tailText; }
            set
            {
                if (tailText != value)
                {
                    tailText = value;
                    // Passing null makes DrawTailText paint straight into the existing frame and
                    // return only the area to invalidate, so the rest of the row is not redrawn.
                    Rectangle rect = DrawTailText(null);
                    if (TopLevelControl != null && TopLevelControl.Visible)
                        Invalidate(rect);
                }
            }
        }

        private bool ShouldSerializeTailText()
        {
            return !string.IsNullOrEmpty(tailText);
        }

        /// <summary>
        /// 右端附加文本
        /// </summary>
        public string TailAdditionalText
        {
            get { return tailAdditionalText; }
            set
            {
                if (tailAdditionalText != value)
                {
                    tailAdditionalText = value;
                    // Same partial redraw as TailText, limited to the upper-right text area.
                    Rectangle rect =
                        DrawTailAdditionalText(null);
                    if (TopLevelControl != null && TopLevelControl.Visible)
                        Invalidate(rect);
                }
            }
        }

        private bool ShouldSerializeTailAdditionalText()
        {
            return !string.IsNullOrEmpty(tailAdditionalText);
        }

        /// <summary>
        /// 获取或设置是否支持自动伸缩文本字体尺寸，以使字符串适合绘制区域。
        /// </summary>
        /// <value>默认为True，标签中显示的文本会产生自动字符伸缩。当设置为False时，显示的文本可能会被剪裁。</value>
        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; }
        }

        /// <summary>
        /// The designer writes AutoAdjustmentFont only when it is false, because true is the
        /// default.
        /// </summary>
        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return !autoAdjustmentFont;
        }

        /// <summary>
        /// The constructor sets AnimatedScroll to false, so only true is written.
        /// </summary>
        protected override bool ShouldSerializeAnimatedScroll()
        {
            return AnimatedScroll;
        }

        /// <summary>
        /// The constructor sets Border to true, so only false is written.
        /// </summary>
        protected override bool ShouldSerializeBorder()
        {
            return !Border;
        }

        private bool topBorder;
        /// <summary>
        /// Brush in the theme's info text colour, used for both tail texts and the head second row;
        /// the main head text instead uses HeadTextColor with a brush made on each draw.
        /// </summary>
        protected Brush textBrush;
        
        public bool TopBorder
        {
            get { return topBorder; }
            set { topBorder = value; }
        }

        private bool ShouldSerializeTopBorder()
        {
            return topBorder;
        }

        #region constructor & dispose

        /// <summary>
        /// Turns off sliding and scrolling and sets up the row border and colours; every theme
        /// colour is read once at construction.
        /// </summary>
        public XListItem()
        {
            // The suspend and resume pair batches these property changes into a single layout
            // pass.
            SuspendLayout();

            AnimatedScroll = false;
            SlideDirection = XSlideDirections.None;
            AutoScroll = false;
            Border = true;            
            BackColor=ThemesManager.Theme.ListBackClr;
            BorderColor = ThemesManager.Theme.LightLineClr;
            BorderWidth = 2;
            textBrush = new SolidBrush(ThemesManager.Theme.InfoTextClr);
            
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Both fonts are disposed and nulled, and the text fields are reset. Any exception is
            // swallowed, and base.Dispose still runs in finally.
            try
            {
                if (disposing)
                {
                    if (font != null)
                    {
                        font.Dispose();
                        font = null;
                    }
                    if (textFont != null)
                    {
                        textFont.Dispose();
                        textFont = null;
                    }

                   
                    headImage = null;
                    headText = string.Empty;
                    headSecondRowText = string.Empty;
                    tailText = string.Empty;
                    tailAdditionalText = string.Empty;
                    localHeadTextKeyword = string.Empty;
                    bindingObject = null;
                }
            }
            catch {}
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #region for paint

        /// <summary>
        /// Moves the button before the base handler runs, keeping it 4 px from the right edge and
        /// vertically centered at the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (imageButton != null)
            {
                imageButton.Location = new Point(Width - imageButton.Width - 4, (Height - imageButton.Height)/2);
            }

            base.OnResize(e);
        }

        /// <summary>
        /// A new Bitmap of FrameSize is assigned to Frame on every call and filled with BackColor;
        /// all row drawing then goes into that bitmap through g.
        /// </summary>
        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            Frame = new Bitmap(FrameSize.Width, FrameSize.Height);
            Graphics g = Graphics.FromImage(Frame);
            g.Clear(BackColor);

            #region Draw border

            if (Border)
            {
                Pen pen = new Pen(BorderColor, BorderWidth);
                if (TopBorder)
                {
                    // The line is offset by half the pen width, rounded up, so it stays inside the
                    // control: with BorderWidth 2 the top line is at y = 1 and the bottom line at
                    // Height − 1.
                    g.DrawLine(pen, 0, (BorderWidth + 1)/2, Width, (BorderWidth + 1)/2);

                }
                // Draw bottom line
                g.DrawLine(pen,
                    0, Height - ((BorderWidth + 1)/2),
                    Width, Height - ((BorderWidth + 1)/2));
                pen.Dispose();
            }

            #endregion

            // The head is painted before the tail, and both draw over the background and border
            // lines already in the frame.
            OnDrawListHead(g);
            OnDrawListTail(g);

            // Done
            g.Dispose();
        }

        /// <summary>
        /// Lays out the left half: it places the optional image, picks the text top from the second
        /// row or HeadTextAlign, and draws the main text in a box that ends at Width / 2.
        /// </summary>
        protected virtual void OnDrawListHead(Graphics g)
        {
            int textLeft = 4;
            int textTop = 0;

            // If the image is visible, text starts after it: a 48 px image gives 4 + 48 + 4 = 56.
            // A visible flag with no image reserves 54 px, giving 58, and a hidden image leaves
            // the text at 8.
            if (HeadImageVisible)
            {
                if (HeadImage != null)
                {
                    Rectangle rect = new Rectangle(textLeft, (Height - HeadImage.Height)/2, HeadImage.Width,
                                                   HeadImage.Height);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, HeadImage, rect,
                                                                new Rectangle(0, 0, HeadImage.Width, HeadImage.Height));
                    textLeft += HeadImage.Width + 4;
                }
                else
                {
                    textLeft += 54;
                }
            }
            else
            {
                textLeft = 8;
            }

            #region Draw text

            string text = HeadText;
            SizeF szText = SizeF.Empty;

            int textHeight = 0;

            bool isempty = string.IsNullOrEmpty(text);

            // Empty text is measured as a single space, so the second row still gets a line height
            // to place itself against.
            if (isempty)
            {
                textHeight = (int) g.MeasureString(" ", Font).Height;
            }
            else
            {
                szText = g.MeasureString(text, Font);
                textHeight = (int) szText.Height;
            }

            if (!string.IsNullOrEmpty(HeadSecondRowText))
            {
                // With a second row, the main text is centered in the upper half: Height 80 with a
                // 20 px line gives ((40) − 20) / 2 = 10.
                textTop = ((Height/2) - textHeight)/2;
            }
            else if (HeadTextAlign == VerticalAlignment.Top)
                textTop = 4;
            else if (HeadTextAlign == VerticalAlignment.Middle)
                textTop = (Height - textHeight)/2;
            else
                textTop = Height - textHeight - 4;
            // The box width is Width / 2 − textLeft, so the head text never reaches the tail area
            // in the right half.
            Rectangle rc = new Rectangle(textLeft, textTop, Width/2 - textLeft, textHeight);
            if (!string.IsNullOrEmpty(text))
            {
                Font labelFont = Font;
                if (AutoAdjustmentFont)
                {
                    // Shrinks one point at a time while the text is wider than 95% of the box. The
                    // size check comes before each shrink, so the smallest size used is 8pt: at 9
                    // it still drops to 8, and at 8 it stops.
                    while ((szText.Width > rc.Width*0.95f))
                    {
                        if (labelFont.Size < 9)
                        {
                            break;
                        }
                        Font previousFont = labelFont;
                        labelFont = new Font(labelFont.Name, labelFont.Size - 1, labelFont.Style);
                        // Only fonts made inside the loop are disposed; the Font property object
                        // is kept.
                        if (previousFont != Font)
                            previousFont.Dispose();
                        szText = g.MeasureString(text, labelFont);
                    }
                }

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                using (SolidBrush brush = new SolidBrush(HeadTextColor))
                    g.DrawString(text, labelFont, brush, rc, sf);
                // Disposes the last shrunk font. The property font is never disposed here.
                if (labelFont != Font)
                    labelFont.Dispose();
            }
            if (!string.IsNullOrEmpty(HeadSecondRowText))
            {
                // The second row is drawn one half-height lower than the main text, for example at
                // 10 + 40 = 50, and uses the property Font without shrinking.
                textTop += Height/2;
                g.DrawString(HeadSecondRowText, Font, textBrush, textLeft, textTop);
            }

            #endregion
        }

        protected virtual void OnDrawListTail(Graphics g)
        {
            DrawTailText(g);
            DrawTailAdditionalText(g);
        }

        /// <summary>
        /// Draws TailText right- and bottom-aligned in the lower-right quarter. With a null
        /// Graphics it draws into Frame, clearing the area first, and returns Rectangle.Empty if
        /// there is no frame yet. Either way it returns the text rectangle.
        /// </summary>
        protected virtual Rectangle DrawTailText(Graphics g)
        {
            Graphics g2 = null;
            if (g == null)
            {
                if (Frame == null)
                    return Rectangle.Empty;
                g2 = Graphics.FromImage(Frame);
                g = g2;
            }

            // The area runs from the middle to 4 px before the button, or to Width − 10 with no
            // button. With Width 480, Height 80 and the button at x = 416, the rectangle is (240,
            // 40, 172, 36).
            int left = Width/2;
            
            int right =0;
            if(imageButton!=null)
            {
                right = imageButton.Left - 4;
            }
            else
            {
                right = Width - 10;
            }
            Rectangle rcText = new Rectangle(left, Height/2, right-left, Height/2-4);

            // Clearing is done only in the null-Graphics path, where old text is still in the
            // frame; a full frame redraw starts from a cleared bitmap.
            if (g2 != null)
                g2.FillRectangle(new SolidBrush(BackColor), rcText);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Far;
            if (!string.IsNullOrEmpty(TailText))
            {
                Font labelFont = TextFont;
                SizeF szText = g.MeasureString(TailText, labelFont);

                if (AutoAdjustmentFont)
                {
                    while ((szText.Width > rcText.Width*0.95f))
                    {
                        if (labelFont.Size < 9)
                        {                           
                            // If the text is still too wide at the smallest size, the box is
                            // widened to start at x = 4, so the text may spread over the left
                            // half.
                            rcText.X = 4;
                            rcText.Width = right - rcText.X;
                            break;
                        }
                        Font previousFont = labelFont;
                        labelFont = new Font(labelFont.Name, labelFont.Size - 1, labelFont.Style);
                        if (previousFont != TextFont)
                            previousFont.Dispose();
                        szText = g.MeasureString(TailText, labelFont);
                    }
                }

                g.DrawString(TailText, labelFont, textBrush,
                             rcText, sf);
                if (labelFont != TextFont)
                    labelFont.Dispose();
            }

            if (g2 != null)
                g2.Dispose();
            // The rectangle is returned even when TailText is empty, so the setter still
            // invalidates the cleared area.
            return rcText;
        }

        /// <summary>
        /// Same scheme as DrawTailText for TailAdditionalText, but right- and top-aligned in the
        /// upper half.
        /// </summary>
        protected virtual Rectangle DrawTailAdditionalText(Graphics g)
        {
            Graphics g2 = null;
            if (g == null)
            {
                if (Frame == null)
                    return Rectangle.Empty;
                g2 = Graphics.FromImage(Frame);
                g = g2;
            }

            // Starting at two fifths of the width gives more room than the lower text: with Width
            // 480 and the button at 416, the rectangle is (192, 4, 220, 40).
            int left = Width*2/5;

            int right = 0;
            if (imageButton != null)
            {
                right = imageButton.Left-4;
            }
            else
            {
                right = Width - 10;
            }
            Rectangle rcText = new Rectangle(left, 4, right - left, (Height / 2));

            if (g2 != null)
                g2.FillRectangle(new SolidBrush(BackColor), rcText);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Near;
            if (!string.IsNullOrEmpty(TailAdditionalText))
            {
                Font labelFont = TextFont;
                SizeF szText = g.MeasureString(TailAdditionalText, labelFont);

                if (AutoAdjustmentFont)
                {
                    while ((szText.Width > rcText.Width*0.95f))
                    {
                        if (labelFont.Size < 9)
                        {
                            // Same fallback as the lower text: at the smallest size the box is
                            // widened to start at x = 4.
                            rcText.X = 4;
                            rcText.Width = right - rcText.Left;
                            break;
                        }
                        Font previousFont = labelFont;
                        labelFont = new Font(labelFont.Name, labelFont.Size - 1, labelFont.Style);
                        if (previousFont != TextFont)
                            previousFont.Dispose();
                        szText = g.MeasureString(TailAdditionalText, labelFont);
                    }
                }
                g.DrawString(TailAdditionalText, labelFont, textBrush,
                             rcText, sf);
                if (labelFont != TextFont)
                    labelFont.Dispose();
            }

            if (g2 != null)
                g2.Dispose();
            return rcText;
        }
        #endregion
    }

    
}
