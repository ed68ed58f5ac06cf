/*
 * Draws one row of a touch list. On the left is a "head" with an optional image, a first line of
 * text and an optional second row. On the right is a "tail" with an image chosen by ItemStyle and
 * Checked, plus up to two right-aligned text lines. OnPaint renders into an off-screen bitmap: it
 * fills the background and borders, then either raises OnDrawItem or calls OnDrawListHead followed
 * by DrawListTail, both of which shrink fonts one point at a time until text fits. Input overrides
 * set Active for pressed feedback, play a touch sound and forward events only when the item is not
 * locked and its style is not None.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// ucListItem Class.
    /// </summary>
    public class ucListItem : ucBaseControl
    {
        /// <summary>
        /// Lets a subscriber draw the whole row content itself. It receives the off-screen Graphics
        /// after the background and borders are already drawn.
        /// </summary>
        public delegate void OnDrawItemHandler( ucListItem listItem, Graphics g ); 
        
        #region Property

        private object bindingObject;
        /// <summary>
        /// Item with BindingObject Property.
        /// </summary>
        public object BindingObject
        {
            get { return bindingObject; }
            set { bindingObject = value; }
        }
        /// <summary>
        /// Windows Forms finds ShouldSerialize methods by property name through reflection, and the
        /// designer writes a property only when its method returns true. Each method in this class
        /// compares against the value the field or constructor starts from.
        /// </summary>
        private bool ShouldSerializeBindingObject()
        {
            return (BindingObject != null);
        }

        private bool border = true;
        /// <summary>
        /// Gets or sets a value indicating whether Item shows a border.
        /// </summary>
        public bool Border
        {
            get { return border; }
            set { border = value; }
        }
        /// <summary>
        /// Border defaults to true, so the designer writes it only when it has been turned off.
        /// </summary>
        private bool ShouldSerializeBorder()
        {
            return !border;
        }

        private int borderWidth = 1;
        /// <summary>
        /// Gets or sets the width of the item border.
        /// </summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }
        private bool ShouldSerializeBorderWidth()
        {
            return (BorderWidth != 1);
        }

        /// <summary>
        /// This initializer runs before the constructor, which then overwrites the value with
        /// LightLineClr.
        /// </summary>
        private Color borderColor = ThemesManager.Theme.LineClr;
        /// <summary>
        /// Gets or sets color of the item border.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        private bool ShouldSerializeBorderColor()
        {
            return (borderColor != ThemesManager.Theme.LineClr);
        }


        /// <summary>
        /// DrawListTail compares this value with InfoTextClr to decide whether the shared textBrush
        /// can be reused or a new brush must be built.
        /// </summary>
        private Color tailTextColor = ThemesManager.Theme.InfoTextClr;
        public Color TailTextColor
        {
            get
            {
                return tailTextColor;
            }
            set
            {
                tailTextColor = value;
            }
        }
        private bool ShouldSerializeTailTextColor()
        {
            return (tailTextColor != ThemesManager.Theme.InfoTextClr);
        }

        private bool topBorder;
        /// <summary>
        /// Gets or sets a value indicating whether Item shows border at top.
        /// </summary>
        public bool TopBorder
        {
            get { return topBorder; }
            set { topBorder = value; }
        }
        private bool ShouldSerializeTopBorder()
        {
            return (topBorder);
        }


        private ListItemStyle _ItemSytle;
        /// <summary>
        /// Gets or sets the list item style.
        /// </summary>
        public ListItemStyle ItemStyle
        {
            get { return _ItemSytle; }
            // Setting the same style again does nothing, so the tail image is only recomputed on
            // an actual change. Radio and Check pick their checked or unchecked image from the
            // current Checked value, Next shows the detail arrow, and None clears the image. Any
            // image set earlier through TailImage is replaced.
            set
            {
                if ( _ItemSytle != value )
                {
                    _ItemSytle = value;
                    switch ( _ItemSytle )
                    {
                        case ListItemStyle.Next:
                            _tailImage = ImagesManager.DetailArrow;
                            break;
                        case ListItemStyle.Radio:
                            _tailImage = _checked ? ImagesManager.Radio_Checked : ImagesManager.Radio_UnChecked;
                            break;
                        case ListItemStyle.Check:
                            _tailImage = _checked ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
                            break;
                        case ListItemStyle.None:
                        default:
                            _tailImage = null;
                            break;
                    }
                    // The repaint happens only while visible, so styles set during construction do
                    // not force a draw.
                    if ( this.Visible )
                        Refresh();
                }
            }
        }
        /// <summary>
        /// Next is treated as the default because the constructor assigns it.
        /// </summary>
        private bool ShouldSerializeItemStyle()
        {
            return ( _ItemSytle != ListItemStyle.Next );
        }

        /// <summary>
        /// Used for the tail text lines, starting at 14 points bold. Control.Font, which the
        /// constructor sets to 16 points bold, is used for the head text.
        /// </summary>
        private Font textFont = new Font( "Lucida Sans Unicode", 14.0f, FontStyle.Bold );
        /// <summary>
        /// Gets or sets the font used to display text in the item.
        /// </summary>
        public Font TextFont
        {
            get { return textFont; }
            set
            {
                this.textFont = value;
            }
        }
        private bool ShouldSerializeTextFont()
        {
            return !textFont.Name.Equals( "Lucida Sans Unicode" ) || (textFont.Size != 14.0f) || (textFont.Style != FontStyle.Bold);
        }
        /// <summary>
        /// Compares against the 16-point bold font the constructor assigns. It does not compare
        /// against textFont's 14 points.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Name.Equals( "Lucida Sans Unicode" ) || (Font.Size != 16.0f) || (Font.Style != FontStyle.Bold);
        }

        private Image headImage = null;
        /// <summary>
        /// Gets or sets the image to show on at top left of item.
        /// </summary>
        public Image HeadImage
        {
            get { return headImage; }
            set { headImage = value; }
        }
        private bool ShouldSerializeHeadImage()
        {
            return ( HeadImage != null );
        }

        private bool headImageVisible = false;
        /// <summary>
        /// Gets or sets the head image visible.
        /// </summary>
        /// <value><c>true</c> if HeadImage visible; otherwise, <c>false</c>.</value>
        public bool HeadImageVisible
        {
            get { return headImageVisible; }
            set { headImageVisible = value; }
        }
        private bool ShouldSerializeHeadImageVisible()
        {
            return HeadImageVisible;
        }

        private VerticalAlignment headTextAlign = VerticalAlignment.Middle;
        /// <summary>
        /// Gets or sets the head text align.
        /// </summary>
        /// <value>The head text align.</value>
        public VerticalAlignment HeadTextAlign
        {
            get { return headTextAlign; }
            set { headTextAlign = value; }
        }
        /// <summary>
        /// Always returns false, so HeadTextAlign is never written by the designer whatever its
        /// value.
        /// </summary>
        private bool ShouldSerializeHeadTextAlign()
        {
            return (false);
        }

        private string headText = string.Empty;
        /// <summary>
        /// Gets or sets the text associated with the control.
        /// </summary>
        public string HeadText
        {
            // When a keyword is set and the string lookup finds a non-empty entry, that localized
            // text wins over the stored headText. An empty or unknown keyword falls back to
            // headText.
            get
            {
                if ( !string.IsNullOrEmpty( LocalizableHeadTextKeyword ) )
                {
                    string s = StringsManager.GetString( LocalizableHeadTextKeyword );
                    if ( !string.IsNullOrEmpty( s ) )
                        return s;
                }
                return headText;
            }
            // Repaints on every assignment, even when the value is unchanged.
            set
            {
                headText = value;
                this.Refresh();
            }
        }
        private bool ShouldSerializeHeadText()
        {
            return ( !string.IsNullOrEmpty( HeadText ) );
        }

        private string localizableHeadTextKeyword = string.Empty;
        /// <summary>
        /// Gets or sets the localizable head text keyword.
        /// </summary>
        /// <value>The localizable head text keyword.</value>
        public string LocalizableHeadTextKeyword
        {
            get { return localizableHeadTextKeyword; }
            // Repaints only when the top-level form exists and is visible. Otherwise the new text
            // simply appears at the next paint.
            set 
            { 
                localizableHeadTextKeyword = value;
                if ( TopLevelControl != null && TopLevelControl.Visible )
                {
                    this.Refresh();
                }
            }
        }
        private bool ShouldSerializeLocalizableTextKeyword()
        {
            return ( !string.IsNullOrEmpty( LocalizableHeadTextKeyword ) );
        }

        private string headSecondRowText = string.Empty;
        /// <summary>
        /// Gets or sets the text that displayed at second row at top left of the item.
        /// </summary>
        public string HeadSecondRowText
        {
            get { return headSecondRowText; }
            set
            {
                headSecondRowText = value;
                this.Refresh();
            }
        }
        private bool ShouldSerializeHeadSecondRowText()
        {
            return ( !string.IsNullOrEmpty( headSecondRowText ) );
        }

        string tailText = string.Empty;
        /// <summary>
        /// Gets or sets the text that displayed at second row at right of the item.
        /// </summary>
        public string TailText
        {
            get { return tailText; }
            set
            {
                // Skips the repaint when the text is unchanged. Any non-empty value also halves
                // the head text width when the head image is hidden, as laid out in
                // OnDrawListHead.
                if ( tailText != value )
                {
                    tailText = value;
                    this.Refresh();
                }
            }
        }
        private bool ShouldSerializeTailText()
        {
            return ( !string.IsNullOrEmpty( tailText ) );
        }

        string tailAdditionalText = string.Empty;
        /// <summary>
        /// Gets or sets the text that displayed at first row at top right of the item.
        /// </summary>
        public string TailAdditionalText
        {
            get { return tailAdditionalText; }
            set
            {
                if ( tailAdditionalText != value )
                {
                    tailAdditionalText = value;
                    this.Refresh();
                }
            }
        }
        private bool ShouldSerializeTailAdditionalText()
        {
            return ( !string.IsNullOrEmpty( tailAdditionalText ) );
        }

        /// <summary>
        /// The image follows ItemStyle and Checked; setting TailImage, or derived classes, can
        /// replace it.
        /// </summary>
        protected Image _tailImage;
        /// <summary>
        /// Gets  the image to show on at top right of item.
        /// </summary>
        public Image TailImage
        {
            get { return _tailImage; }
            // This setter uses Invalidate, which queues a repaint, while most other setters here
            // call Refresh, which repaints at once. The next change to ItemStyle, or to Checked
            // under the Radio or Check style, overwrites this image.
            set
            {
                _tailImage = value;
                Invalidate();
            }
        }



        /// <summary>
        /// When true, head and tail text are drawn with smaller fonts until they fit their
        /// rectangles. When false, text is drawn at full size whatever its width.
        /// </summary>
        bool autoAdjustmentFont = true;
        /// <summary>
        /// Gets or sets a value indicating whether [auto adjustment font].
        /// </summary>
        /// <value><c>true</c> if [auto adjustment font]; otherwise, <c>false</c>.</value>
        public bool AutoAdjustmentFont
        {
            get { return autoAdjustmentFont; }
            set { autoAdjustmentFont = value; }
        }
        private bool ShouldSerializeAutoAdjustmentFont()
        {
            return !autoAdjustmentFont;
        }


        private bool active = false;
        /// <summary>
        /// Gets or sets a value indicating whether user is holding down the item with the stylus.
        /// </summary>
        public bool Active
        {
            get { return active; }
            // Drives the pressed background color in OnPaint. Only a real change triggers a
            // repaint.
            set
            {
                if ( active != value )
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
        /// Gets or sets a value indicating whether the check box is checked.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // The tail image is swapped only for the Radio and Check styles. Under Next or
                // None the value is stored without a repaint.
                if ( _checked != value )
                {
                    _checked = value;
                    if ( ItemStyle == ListItemStyle.Radio )
                    {
                        _tailImage = _checked ? ImagesManager.Radio_Checked : ImagesManager.Radio_UnChecked;
                        this.Refresh();
                    }
                    else if ( ItemStyle == ListItemStyle.Check )
                    {
                        _tailImage = _checked ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
                        this.Refresh();
                    }
                }
            }
        }
        private bool ShouldSerializeChecked()
        {
            return _checked;
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        private Color backColor = Color.Empty;
        /// <summary>
        /// The value lives only in this class's field and is not passed to the base control.
        /// OnPaint reads it directly to clear the bitmap when the item is not active.
        /// </summary>
        public override Color BackColor
        {
            get { return backColor; }
            set { this.backColor = value;}
        }
        private bool ShouldSerializeBackColor()
        {
            return (this.BackColor != ThemesManager.Theme.ListBackClr);
        }
  
        private bool ShouldSerializeForeColor()
        {
            return (this.ForeColor != ThemesManager.Theme.InfoTextClr);
        }

        /// <summary>
        /// Created in the constructor with InfoTextClr and shared by the second head row and the
        /// tail texts. Dispose releases it.
        /// </summary>
        protected Brush textBrush = null;
        #endregion Property

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            // Any exception during cleanup is swallowed, and the finally block makes sure
            // base.Dispose still runs.
            try
            {
                if ( disposing )
                {
                    //Must dispose model object holders.
                    bindingObject = null;
                    // The image references are only cleared, not disposed.
                    headImage = null;
                    _tailImage = null;
                    headText = string.Empty;
                    tailText = string.Empty;
                    localizableHeadTextKeyword = string.Empty;
                    tailAdditionalText = string.Empty;
                    if ( textBrush != null )
                    {
                        textBrush.Dispose();
                        textBrush = null;
                    }
                    if ( textFont != null )
                    {
                        textFont.Dispose();
                        textFont = null;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion Dispose

        public event OnDrawItemHandler OnDrawItem;

        #region Construct Functions
        /// <summary>
        /// Creates a new instance of the ListItem class.
        /// </summary>
        public ucListItem():base()
        {
            // Layout is suspended while the properties below are set, and resumed without forcing
            // a layout pass.
            this.SuspendLayout();

            this.Font = new Font( "Lucida Sans Unicode", 16.0f, FontStyle.Bold );

            this.Border = true;
            this.BackColor = ThemesManager.Theme.ListBackClr;
            this.BorderColor = ThemesManager.Theme.LightLineClr;
            this.BorderWidth = 1;
            this.ForeColor = ThemesManager.Theme.InfoTextClr;
            this.textBrush = new SolidBrush( ThemesManager.Theme.InfoTextClr );
            // The setter only builds the detail arrow image if Next differs from the style the
            // field already holds.
            this.ItemStyle = ListItemStyle.Next;

            this.ResumeLayout(false);
        }
        #endregion

        #region Overridable Functions (Events)

        protected override void OnMouseDown( MouseEventArgs e )
        {
            // Disabled, locked or None-style items neither show the pressed state nor forward the
            // event to base, so subscribers see no MouseDown.
            if ( Enabled && !Locked && ItemStyle != ListItemStyle.None )
            {
                Active = true;
                base.OnMouseDown( e );
            }
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            if ( Enabled && !Locked && ItemStyle != ListItemStyle.None )
            {
                Active = false;
                base.OnMouseUp( e );
            }
        }

        /// <summary>
        /// Unlike the mouse handlers, this does not check Enabled.
        /// </summary>
        protected override void OnClick( EventArgs e )
        {
            if ( !Locked && ItemStyle != ListItemStyle.None )
            {
                Utils.TouchingSound();
                base.OnClick( e );
            }
        }

        protected override void OnDoubleClick( EventArgs e )
        {
            // A double click is handled as a second Click, with a sound and a Click event, and
            // DoubleClick is never raised.
            OnClick( e );
        }

        protected override void OnTap( GestureEventArgs e )
        {
            if ( !Locked && ItemStyle != ListItemStyle.None )
            {
                Utils.TouchingSound();
                // Clears the pressed state here as well, because a tap can end without the
                // matching MouseUp having reset it.
                Active = false;
                base.OnTap( e );
            }
        }

        protected override void OnDoubleTap( EventArgs e )
        {
            if ( !Locked && ItemStyle != ListItemStyle.None )
            {
                Utils.TouchingSound();
                base.OnDoubleTap( e );
            }
        }

        protected override void OnHold( EventArgs e )
        {
            if ( !Locked && ItemStyle != ListItemStyle.None )
            {
                Utils.TouchingSound();
                base.OnHold( e );
            }
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            // Everything is drawn into a bitmap the size of the control and then copied in one
            // DrawImage call. Together with the empty OnPaintBackground, this avoids showing
            // half-drawn frames.
            Bitmap imgBack = new Bitmap( this.Width, this.Height ); // double buffer pattern
            using ( Graphics gImage = Graphics.FromImage( imgBack ) )
            {
                gImage.Clear( Active ? ThemesManager.Theme.ButtonActivedBackClr : this.BackColor );
                if ( this.Border )
                {
                    Pen borderPen = new Pen( BorderColor, BorderWidth );
                    if ( this.TopBorder )
                    {
                        // The line is offset by half the pen width, rounded up, so a wide pen
                        // stays inside the control. For example, BorderWidth 1 draws at y=1 and
                        // BorderWidth 3 draws at y=2.
                        gImage.DrawLine( borderPen, 0, (BorderWidth+1)/2, this.Width, (BorderWidth + 1) / 2);
                    }
                    // The bottom border uses the same offset from the bottom edge. For example,
                    // Height 60 with BorderWidth 1 draws at y=59.
                    gImage.DrawLine( borderPen, 0, this.Height - (BorderWidth + 1) / 2, this.Width, this.Height - (BorderWidth + 1) / 2 );
                    borderPen.Dispose();
                }
                
                // A subscriber replaces all head and tail drawing, but the background and borders
                // above are still drawn first.
                if ( OnDrawItem != null )
                    OnDrawItem( this, gImage );
                else
                {
                    OnDrawListHead( gImage );
                    DrawListTail( gImage );
                }
            }
            e.Graphics.DrawImage( imgBack, 0, 0 );
            imgBack.Dispose();
        }

        protected void OnDrawListHead( Graphics g )
        {
            // headRectLeft becomes the x of the head text, headRectTop its y, and headRectWidth
            // the room it may use before shrinking.
            int headRectLeft = 4;
            int headRectTop = 0;
            int headRectWidth = 0;

            if ( HeadImageVisible )
            {
                if ( HeadImage != null )
                {
                    // The image is centered vertically and drawn at x=4. The text then starts 10
                    // px past it, so a 32 px wide image gives headRectLeft 46.
                    Rectangle headImgDestRect = new Rectangle( headRectLeft, (this.Height - HeadImage.Height) / 2, HeadImage.Width, HeadImage.Height );
                    GraphicsHelper.DrawImageWithDefaultColorKey( g, HeadImage, headImgDestRect, new Rectangle( 0, 0, HeadImage.Width, HeadImage.Height ) );
                    headRectLeft += HeadImage.Width + 10;
                }
                else
                    headRectLeft += 60;
                // With the head image shown, the text width ignores any tail text and runs to the
                // right edge.
                headRectWidth = this.Width - headRectLeft;
            }
            else
            {
                headRectLeft = 8;
                // Without a head image, the text gets the width minus 20 when there is no tail
                // text, or only the left half when there is.
                headRectWidth = string.IsNullOrEmpty( TailText ) ? this.Width - 20 : this.Width / 2;
            }

            string htext = this.HeadText;
            SizeF htSize = SizeF.Empty;
            int htHeight = 0;
            // An empty head text is measured as a single space, so the line height and the
            // second-row position are still defined.
            bool hadNullText = string.IsNullOrEmpty(htext);
            if(hadNullText)
            {
                htHeight = (int)g.MeasureString(" ",this.Font).Height;
            }
            else
            {
                htSize = g.MeasureString( htext, this.Font );
                htHeight = (int)htSize.Height;
            }
            if ( !string.IsNullOrEmpty( HeadSecondRowText ) )
            {
                // The first line is centered in the top half. For example, Height 80 with htHeight
                // 24 gives (40 - 24) / 2 = 8, and the second row is later drawn at 8 + 40 = 48.
                headRectTop = ((Height/2) - htHeight)/2;
            }
            else if ( HeadTextAlign == VerticalAlignment.Top )
            {
                // Any alignment other than Top or Middle falls through to the bottom, 4 px above
                // the lower edge.
                headRectTop = 4;
            }
            else if ( HeadTextAlign == VerticalAlignment.Middle )
            {
                headRectTop = ( this.Height - htHeight ) / 2;
            }
            else
                headRectTop = Height - htHeight - 4;
            Rectangle headRect = new Rectangle( headRectLeft, headRectTop, headRectWidth, htHeight );

            if ( !string.IsNullOrEmpty( htext ) )
            {
                bool hasNewFont = false;
                Font curfont = this.Font;
                if ( AutoAdjustmentFont )
                {
                    // Each pass builds a font one point smaller, measures again and checks against
                    // 95% of the rectangle width. For example, a 200 px rectangle needs the text
                    // to be 190 px or less. The loop stops once the size drops below 10, so a
                    // 16-point start ends at 9 points at the smallest.
                    while ( ( htSize.Width > ( headRect.Width * 0.95f ) ) ||
                        ( htSize.Height > htHeight ) )
                    {
                        if ( curfont.Size < 10 )
                            break;
                        Font oldFont = curfont;
                        curfont = new Font( oldFont.Name, oldFont.Size - 1.0f, oldFont.Style );
                        // this.Font is never disposed. Only fonts created by this loop are freed
                        // once a smaller one replaces them.
                        if ( hasNewFont )
                        {
                            oldFont.Dispose();
                            oldFont = null;
                        }
                        else
                            hasNewFont = true;
                        htSize = g.MeasureString( htext, curfont );
                    }
                }
                StringFormat htStringFormat = new StringFormat();
                htStringFormat.Alignment = StringAlignment.Near;

                // The first line uses ForeColor, while the second row below uses the shared
                // textBrush.
                SolidBrush bText = new SolidBrush( this.ForeColor );
                g.DrawString( htext, curfont, bText, headRect, htStringFormat );
                bText.Dispose();
                if ( hasNewFont )
                {
                    curfont.Dispose();
                    curfont = null;
                }
            }
            if ( !string.IsNullOrEmpty( HeadSecondRowText ) )
            {
                headRectTop += Height/2;
                // The second row is drawn with the unshrunk control font and no layout rectangle,
                // so it is never fitted to the width.
                g.DrawString( HeadSecondRowText, this.Font, this.textBrush, headRectLeft, headRectTop );
            }
        }

        protected void DrawListTail( Graphics gImage )
        {
            bool hadTailText = !string.IsNullOrEmpty(TailText);
            bool hadTailAdditionalText = !string.IsNullOrEmpty( TailAdditionalText );

            // Tail text always starts at the horizontal middle of the item.
            int tailRectMin = Width / 2;
            int tailRectRight = -1;

            if ( TailImage != null )
            {
                // The tail image sits 1 px from the right edge and is centered vertically. Its
                // text ends 7 px before the image. For example, Width 400 with a 24 px image gives
                // a text right edge of 368 and a rectangle from 200 that is 168 px wide.
                tailRectRight = Width - 1 - TailImage.Width;
                Rectangle tailImgDestRect = new Rectangle( tailRectRight, ( this.Height - _tailImage.Height ) / 2, _tailImage.Width, _tailImage.Height );
                GraphicsHelper.DrawImageWithDefaultColorKey( gImage, _tailImage, tailImgDestRect, new Rectangle( 0, 0, _tailImage.Width, _tailImage.Height ) );
                tailRectRight -= 7;
            }
            else
                tailRectRight = Width - 4 - 6;

            // When there is no tail text of either kind, only the tail image is drawn.
            if ( !hadTailText && !hadTailAdditionalText )
                return;
            Rectangle tailTextRect = Rectangle.Empty;
            Rectangle tailAdditionalTextRect = Rectangle.Empty;
            // A single text line gets the full height. When both are present, the additional text
            // takes the top half starting 4 px down, and the tail text takes the bottom half less
            // 4 px.
            if ( !hadTailAdditionalText )
            {
                tailTextRect = new Rectangle( tailRectMin, 0, tailRectRight - tailRectMin, Height );
            }
            else if ( !hadTailText )
            {
                tailAdditionalTextRect = new Rectangle( tailRectMin, 0, tailRectRight - tailRectMin, Height );
            }
            else
            {
                tailAdditionalTextRect = new Rectangle( tailRectMin, 4, tailRectRight - tailRectMin, Height / 2 );
                tailTextRect = new Rectangle( tailRectMin, Height / 2, tailRectRight - tailRectMin, Height / 2 - 4 );
            }

            // Both tail lines are right-aligned and centered vertically within their own
            // rectangles.
            StringFormat tailTextStringFormat = new StringFormat();
            tailTextStringFormat.Alignment = StringAlignment.Far;
            tailTextStringFormat.LineAlignment = StringAlignment.Center;
            
            if ( hadTailText )
            {
                Font ft = this.TextFont;
                bool hasNewFont = false;
                SizeF tSize = gImage.MeasureString( TailText, ft );
                if ( AutoAdjustmentFont )
                {
                    // Only the width is checked here, and each smaller font is Regular even when
                    // TextFont is bold. When the size falls below 9, shrinking stops and the
                    // rectangle is widened to start at x=4 instead. For example, a 14-point start
                    // shrinks to 8 points and then widens.
                    while ( tSize.Width > ( tailTextRect.Width * 0.95f ) )
                    {
                        if ( ft.Size < 9 )
                        {
                            tailTextRect.X = 4;
                            tailTextRect.Width = tailRectRight - tailTextRect.X;
                            break;
                        }
                        Font oldFont = ft;
                        ft = new Font( oldFont.Name, oldFont.Size - 1.0f, FontStyle.Regular );
                        if ( hasNewFont )
                        {
                            oldFont.Dispose();
                            oldFont = null;
                        }
                        else
                            hasNewFont = true;
                        tSize = gImage.MeasureString( TailText, ft );
                    }
                }
                // The shared textBrush is used only when the color equals the theme's InfoTextClr.
                // Any other color gets a brush built for this draw.
                if (TailTextColor == ThemesManager.Theme.InfoTextClr)
                {
                    gImage.DrawString(TailText, ft, textBrush, tailTextRect, tailTextStringFormat);
                }
                else
                {
                    gImage.DrawString(TailText, ft, new SolidBrush(TailTextColor), tailTextRect, tailTextStringFormat);
                }

                if ( hasNewFont )
                {
                    ft.Dispose();
                    ft = null;
                }
            }

            if ( hadTailAdditionalText )
            {
                Font ft = this.TextFont;
                bool hasNewFont = false;
                SizeF tASize = gImage.MeasureString( TailAdditionalText, ft );
                if ( AutoAdjustmentFont )
                {
                    // Shrinks the same way as the tail text above, but the result is always drawn
                    // with textBrush and TailTextColor is not applied.
                    while ( tASize.Width > ( tailAdditionalTextRect.Width * 0.95f ) )
                    {
                        if ( ft.Size < 9 )
                        {
                            tailAdditionalTextRect.X = 4;
                            tailAdditionalTextRect.Width = tailRectRight - tailAdditionalTextRect.Left;
                            break;
                        }
                        Font oldFont = ft;
                        ft = new Font( oldFont.Name, oldFont.Size - 1.0f, FontStyle.Regular );
                        if ( hasNewFont )
                        {
                            oldFont.Dispose();
                            oldFont = null;
                        }
                        else
                            hasNewFont = true;
                        tASize = gImage.MeasureString( TailAdditionalText, ft );
                    }
                }
                gImage.DrawString( TailAdditionalText, ft, textBrush, tailAdditionalTextRect, tailTextStringFormat );
                if ( hasNewFont )
                {
                    ft.Dispose();
                    ft = null;
                }
            }
        }

        /// <summary>
        /// The whole surface is filled in OnPaint's off-screen bitmap. Skipping the base erase
        /// stops the background from being painted twice.
        /// </summary>
        protected override void OnPaintBackground( PaintEventArgs e )
        {
            //do nothing
        }
        #endregion
    }
}
