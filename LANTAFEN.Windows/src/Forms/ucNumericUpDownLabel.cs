/*
 * Draws a numeric value as a row of digit tiles and lets the user step it by pressing the upper or
 * lower half of the selected tile. Each paint rebuilds the tile characters from the formatted
 * value and the tile rectangles, both indexed from the rightmost tile leftward. The mouse handlers
 * hit-test against those rectangles, so input depends on a prior paint. A press on the selected
 * tile starts a 200 ms timer that keeps adding or subtracting that tile's place value through the
 * Value setter, which rounds, range-checks and raises OnValueChanged. Release stops the timers and
 * applies one more step if it lands inside the pressed area, while Digits, Decimals and Zoomable
 * resize the tiles and reset the selection.
 */
namespace LANTAFEN.Windows.Forms
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using LANTAFEN.Resources;
    using LANTAFEN.Resources.Themes;
    using SelreFen.Conversion;
    using SelreFen.OS;
    #endregion

    /// <summary>
    /// Represents the windows ucNumericUpDownLabel control.
    /// </summary>
    public class ucNumericUpDownLabel : ucBaseControl
    {
        #region Private Enum

        /// <summary>
        /// Kind of tile at an index, as decided by IsNumberDigit; GetDigitDelta gives a place value
        /// only to Numeric tiles.
        /// </summary>
        private enum DigitType
        {
            None = 0,
            Numeric = 1,
            Decimal = 2,
            Minus = 3
        }

        #endregion

        #region Event & Delegate

        /// <summary>
        /// Backing delegate for OnValueChanged; only the Value setter invokes it, so values set
        /// through InitialValue raise no event.
        /// </summary>
        private OnValueChangedHandle _value_changed_event;
        public event OnValueChangedHandle OnValueChanged
        {
            add { _value_changed_event += value; }
            remove { _value_changed_event -= value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Write-only way to set the value from code: unlike Value it raises no OnValueChanged and
        /// plays no prompt sound, and a value it cannot take is dropped silently.
        /// </summary>
        public float InitialValue
        {
            set
            {
                if (value < this.MinValue && value > this.MaxValue)
                {
                    value = this.MinValue;
                }

                // Rounding comes first so the cap and the equality test below see the value that
                // will be stored, e.g. 1.236 with Decimals 2 becomes 1.24.
                value = (float)Math.Round(value, this.Decimals);

                // ma is the first integer part that no longer fits: Digits 6 and Decimals 2 give
                // 10^4 = 10000, so 9999.99 passes and 10000 is dropped. The test uses the signed
                // integer part, so negative values are not capped here.
                int ma = (int)Math.Pow(10.00, this.Digits - this.Decimals);
                if (((int)(value)) >= ma)
                {
                    return;
                }

                // Reselecting only on a real change keeps the user's selected tile when the same
                // value is set again.
                if (_value != value)
                {
                    _value = value;
                    this.ResetSelectDigit();
                }
            }
        }

        public float Value
        {
            get { return _value; }
            // Rounds to Decimals, then accepts a value inside [MinValue, MaxValue], or one still
            // outside the range but closer to it than the current value (above MaxValue and
            // falling, below MinValue and rising), so a value already out of range can still be
            // stepped back. Accepted values are stored and raise OnValueChanged; anything else,
            // including NaN from a non-numeric tile, plays the prompt sound and leaves the value
            // as it was.
            private set
            {
                value = (float)Math.Round(value, this.Decimals);

                int ma = (int)Math.Pow(10.00, this.Digits - this.Decimals);
                // Example with MaxValue 9999.99 and current value 9999.5: a step of +1 gives
                // 10000.5, above MaxValue and not below the current value, so it is refused; a
                // step of -1 gives 9998.5 and passes.
                if ((value >= this.MinValue && value <= this.MaxValue) ||
                    (value > this.MaxValue && this.Value > value) ||
                    (value < this.MinValue && this.Value < value))
                {
                    // Uses the magnitude, so with Digits 6 and Decimals 2 both 9999.99 and
                    // -9999.99 pass while 10000 and -10000 fail.
                    if (((int)(Math.Abs(value))) < ma)
                    {
                        _value = value;
                        if (this._value_changed_event != null)
                            this._value_changed_event(this, _value);
                        return;
                    }
                }

                Utils.PromptSound();
            }
        }

        /// <summary>
        /// Number of digit tiles; only 3 to 7 are taken, and setting the current value again is
        /// ignored, which the Zoomable setter works around.
        /// </summary>
        public int Digits
        {
            get { return _digits; }
            set
            {
                if (value >= 3 && value <= 7 && _digits != value)
                {
                    _digits = value;

                    // Zoomable sizing grows tile height, tile width and font as the digit count
                    // falls and sets the control height to the tile height plus the top and bottom
                    // margins; 6 digits take the final branch.
                    if (this.Zoomable)
                    {
                        if (value == 3)
                        {
                            this.Height = 212 + topMargin + bottomMargin;
                            lblHeight = 212;
                            lblWidth = 132;
                            minusWidth = 35;
                            this.Font = new Font("Arial", 100f, FontStyle.Bold);
                        }
                        else if (value == 4)
                        {
                            this.Height = 160 + topMargin + bottomMargin;
                            lblHeight = 160;
                            lblWidth = 100;
                            minusWidth = 31;
                            this.Font = new Font("Arial", 90f, FontStyle.Bold);
                        }
                        else if (value == 5)
                        {
                            this.Height = 128 + topMargin + bottomMargin;
                            lblHeight = 128;
                            lblWidth = 80;
                            minusWidth = 31;
                            this.Font = new Font("Arial", 72f, FontStyle.Bold);
                        }
                        else if (value == 7)
                        {
                            this.Height = 106 + topMargin + bottomMargin;
                            lblHeight = 106;
                            lblWidth = 57;
                            minusWidth = 21;
                            this.Font = new Font("Arial", 58f, FontStyle.Bold);
                        }
                        else
                        {
                            this.Height = 106 + topMargin + bottomMargin;
                            lblHeight = 106;
                            lblWidth = 66;
                            minusWidth = 21;
                            this.Font = new Font("Arial", 58f, FontStyle.Bold);
                        }
                    }
                    else
                    {
                        // Fixed sizing keeps the tile height and font and moves the row with
                        // rightMargin instead, e.g. 127 px for 3 digits down to 7 px for 6 or 7; 6
                        // digits take the default case.
                        switch (value)
                        {
                            case 3:
                                lblWidth = 66;
                                rightMargin = 127;
                                break;
                            case 4:
                                lblWidth = 66;
                                rightMargin = 87;
                                break;
                            case 5:
                                lblWidth = 66;
                                rightMargin = 47;
                                break;
                            case 7:
                                lblWidth = 57;
                                rightMargin = 7;
                                break;
                            default:
                                lblWidth = 66;
                                rightMargin = 7;
                                break;
                        }
                    }

                    // Reselects the rightmost digit, since the old index may now point at a
                    // different kind of tile.
                    ResetSelectDigit();
                }
            }
        }

        /// <summary>
        /// Count of tiles right of the point; it also fixes the index of the point tile in
        /// IsNumberDigit and the place values in GetDigitDelta. No range check is made here.
        /// </summary>
        public int Decimals
        {
            get { return _decimals; }
            set
            {
                if (_decimals != value)
                {
                    _decimals = value;
                    ResetSelectDigit();
                }
            }
        }

        /// <summary>
        /// Limits read only by the Value setter; changing them does not touch the current value.
        /// </summary>
        public float MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public float MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public bool Zoomable
        {
            get { return this._zoomable; }
            // Clearing _digits before reassigning forces the Digits setter, which skips an
            // unchanged value, to rerun and apply the sizes for the new mode.
            set { this._zoomable = value; int d = this._digits; this._digits = 0; this.Digits = d; }
        }

        #endregion        

        #region Private Properties

        /// <summary>
        /// Defaults describe six digit tiles with two decimals, matching the ±9999.99 limits since
        /// 10^(6 - 2) caps the integer part at 9999.
        /// </summary>
        private int _digits = 6;
        private int _decimals = 2;
        private float _minValue = -9999.99f;
        private float _maxValue = 9999.99f;
        private float _value;
        private bool _zoomable;

        #endregion

        #region private fields

        /// <summary>
        /// Colours and images are read from the theme and image managers once, when the control is
        /// constructed.
        /// </summary>
        private Color backColor = ThemesManager.Theme.WorkspaceBackClr;
        private Color textColor = ThemesManager.Theme.UpDownLabelTextColor;
        private Color activeTextColor = ThemesManager.Theme.ActiveUpDownLabelTextColor;
        private Image backImage = ImagesManager.UpDownLabel_BackImage;
        private Image activeBackImage = ImagesManager.UpDownLabel_ActiveBackImage;
        private Image blackUp = ImagesManager.UpDownLabel_BlackUp;
        private Image blackDown = ImagesManager.UpDownLabel_BlackDown;
        private Image grayUp = ImagesManager.UpDownLabel_GrayUp;
        private Image grayDown = ImagesManager.UpDownLabel_GrayDown;
        private Image halfDashLine = ImagesManager.UpDownLabel_DashLine;

        /// <summary>
        /// Characters of ValueText in reverse order, so index 0 is the rightmost tile; rebuilt by
        /// InitialTargetLables on each paint, and with Decimals 0 a "$" placeholder is inserted at
        /// index 0 while painting.
        /// </summary>
        private List<string> labels = new List<string>();
        /// <summary>
        /// Tile rectangles in the same index order as labels, rebuilt on each paint and used by the
        /// mouse handlers for hit testing; empty until the first paint.
        /// </summary>
        private List<Rectangle> labelContainer = new List<Rectangle>();
        /// <summary>
        /// lblWidth and lblHeight size the digit tiles; decimalWidth is the side of the square
        /// drawn for the point and part of the offset the point adds to the layout; minusWidth is
        /// the length of the minus bar.
        /// </summary>
        private int lblWidth = 66;
        private int lblHeight = 106;
        private int decimalWidth = 12;
        private int minusWidth = 22;

        /// <summary>
        /// rightMargin is the gap right of the rightmost tile, topMargin is the y of every tile,
        /// and bottomMargin only enters the control height.
        /// </summary>
        private int rightMargin = 7;
        private int topMargin = 27;
        private int bottomMargin = 10;

        /// <summary>
        /// selectDigit is the tile that press-and-hold acts on; downSelect and moveSelect are the
        /// tiles under the pointer at press and release, and a click selects a tile only when both
        /// match.
        /// </summary>
        private int selectDigit;
        private int downSelect;
        private int moveSelect;

        /// <summary>
        /// While enabled, each timer steps Value by the selected tile's place value every 200 ms; a
        /// press enables one and the release disables both.
        /// </summary>
        private System.Windows.Forms.Timer upTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer downTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Area of the selected tile's column recorded at press, upper or lower half of the
        /// control; a release inside it applies one more step and empties it.
        /// </summary>
        private Rectangle upRec;
        private Rectangle downRec;
        /// <summary>
        /// Set during a press on the upper or lower half; painting uses them to draw the black
        /// arrow and the pressed half of the digit.
        /// </summary>
        private bool upperMouseDown;
        private bool lowerMouseDown;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ucNumericUpDownLabel"/> class.
        /// </summary>
        public ucNumericUpDownLabel()
        {
            this.Font = new Font("Arial", 58f, FontStyle.Bold);
            this.Width = 470;
            // 106 + 27 + 10 = 143 px: tile height plus top and bottom margins.
            this.Height = lblHeight + topMargin + bottomMargin;

            // With whole numbers index 0 is the "$" placeholder, so the rightmost digit is index
            // 1.
            if (this.Decimals == 0)
            {
                selectDigit = 1;
            }
            else
            {
                selectDigit = 0;
            }

            // Both timers start disabled and are enabled only by OnMouseDown.
            downTimer.Interval = 200;
            downTimer.Tick += new EventHandler(downTimer_Tick);
            upTimer.Interval = 200;
            upTimer.Tick += new EventHandler(upTimer_Tick);

            upTimer.Enabled = false;
            downTimer.Enabled = false;
        }

        #endregion
        /// <summary>
        /// Releases the timers and empties the tile lists when disposing; the null checks let a
        /// repeated call skip what is already released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.downTimer != null)
                {
                    this.downTimer.Dispose();
                    this.downTimer = null;
                }

                if (this.upTimer != null)
                {
                    this.upTimer.Dispose();
                    this.upTimer = null;
                }

                if (this.labels != null)
                {
                    this.labels.Clear();
                    this.labels = null;
                }

                if (this.labelContainer != null)
                {
                    this.labelContainer.Clear();
                    this.labelContainer = null;
                }
            }

            base.Dispose(disposing);
        }

        #region Public Methods

        /// <summary>
        /// Selects the rightmost real digit, index 1 when Decimals is 0 because index 0 holds the
        /// placeholder, otherwise index 0, and repaints.
        /// </summary>
        public void ResetSelectDigit()
        {
            if (Decimals == 0)
            {
                selectDigit = 1;
            }
            else
            {
                selectDigit = 0;
            }

            this.Invalidate();
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Empty override: the base OnResize is not called, so resizing runs no base handling.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Records the tile under the pointer as downSelect, skipping the point tile (index
            // Decimals) and the leftmost tile (index Digits + 1); if no tile matches, downSelect
            // keeps its old value.
            for (int i = 0; i < labelContainer.Count; i++)
            {
                Rectangle rec = labelContainer[i];
                if (rec.Contains(e.X, e.Y) && i != this.Decimals && i != (this.Digits + 2 - 1))
                {
                    downSelect = i;
                    break;
                }
            }
            // labelContainer is filled by OnPaint, so this lookup needs a paint to have happened
            // first.
            Rectangle rect = labelContainer[selectDigit];
            // Only the selected digit reacts to press and hold. The horizontal test uses the
            // middle row so any height counts. The split is at half of the tile height.
            if (rect.Contains(e.X, this.Height / 2) && e.Y <= labelContainer[selectDigit].Y + lblHeight / 2)
            {
                // The first timed step comes after 200 ms, so a quick click gets its single step
                // from OnMouseUp through upRec instead.
                upperMouseDown = true;

                this.upRec = new Rectangle(labelContainer[selectDigit].X, 0,
                                lblWidth, this.Height / 2);

                upTimer.Enabled = true;
            }
            else
            {
                Rectangle rect2 = labelContainer[selectDigit];
                if (rect2.Contains(e.X, this.Height / 2) && e.Y >= labelContainer[selectDigit].Y + lblHeight / 2)
                {
                    // Mirrors the upper half with the down timer; downRec covers the lower half of
                    // the control within the tile column.
                    lowerMouseDown = true;

                    this.downRec = new Rectangle(labelContainer[selectDigit].X, this.Height / 2,
                        lblWidth, this.Height / 2);

                    downTimer.Enabled = true;
                }
            }

            this.Invalidate();
            base.OnMouseDown(e);
        }

        private void downTimer_Tick(object sender, EventArgs e)
        {
            // Subtracts the selected tile's place value, e.g. 0.1 for tile 1 with Decimals 2; the
            // Value setter may refuse it with the prompt sound.
            this.Value -= (float)GetDigitDelta(selectDigit);
            this.Invalidate();
        }

        private void upTimer_Tick(object sender, EventArgs e)
        {
            // Adds the selected tile's place value; a step past the limits or the digit capacity
            // is refused by the Value setter.
            this.Value += (float)GetDigitDelta(selectDigit);
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // If the release is outside every tile, moveSelect keeps its previous value.
            for (int i = 0; i < labelContainer.Count; i++)
            {
                if (labelContainer[i].Contains(e.X, e.Y))
                {
                    moveSelect = i;
                    break;
                }
            }

            // Selection moves only when press and release hit the same tile, so dragging from one
            // tile to another does not reselect.
            if (moveSelect == downSelect)
            {
                selectDigit = moveSelect;
            }

            // The step uses selectDigit as updated just above; the rectangle is then emptied so
            // the same press cannot step twice.
            if (this.upRec.Contains(e.X, e.Y))
            {
                this.Value += (float)GetDigitDelta(selectDigit);
                upRec = new Rectangle();
            }
            if (this.downRec.Contains(e.X, e.Y))
            {
                this.Value -= (float)GetDigitDelta(selectDigit);
                downRec = new Rectangle();
            }

            // Stops auto-repeat and clears the pressed flags wherever the pointer is.
            upTimer.Enabled = false;
            downTimer.Enabled = false;

            this.upperMouseDown = false;
            this.lowerMouseDown = false;

            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Repaints on every move.
            this.Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Builds the whole picture in a bitmap and copies it to the control at the end; the
            // same pass rebuilds labels and labelContainer, so hit testing follows the last drawn
            // layout.
            using (Bitmap bufferBitmap = new Bitmap(this.Width, this.Height))
            {
                // get the graphics context for the back buffer
                using (Graphics backBuffer = Graphics.FromImage(bufferBitmap))
                {
                    // fill the back buffer with the background color
                    backBuffer.Clear(backColor);
                    labelContainer.Clear();

                    InitialTargetLables();

                    #region Draw labels

                    // Place value of the leftmost digit in the current text, used below to choose
                    // which tile edges get dashed lines.
                    double delta = GetMaxDelta();
                    // These flags are set inside the loop and never cleared, so once the point
                    // tile or placeholder is reached every tile further left uses the shifted
                    // formula, and once the minus tile is reached it uses the minus formula.
                    bool isDecimalDigit = false;
                    bool isMinusDigit = false;
                    bool isSelectedDigit = false;

                    // Walks tiles from the rightmost, i = 0, to the leftmost, i = Digits + 1.
                    for (int i = 0; i < this.Digits + 2; i++)
                    {
                        if (selectDigit == i)
                        {
                            isSelectedDigit = true;
                        }
                        else
                        {
                            isSelectedDigit = false;
                        }

                        Rectangle lblRect = new Rectangle();

                        int labelWidth;
                        int labelHeight;

                        // With whole numbers, index 0 becomes a narrow 22 px placeholder tile
                        // placed like the point.
                        if (i == 0 && this.Decimals == 0)
                        {
                            labelWidth = 22;
                            labelHeight = this.lblHeight;
                            isDecimalDigit = true;
                        }
                        else if (IsNumberDigit(i) == DigitType.Decimal)
                        {
                            labelWidth = 22;
                            labelHeight = this.lblHeight;
                            isDecimalDigit = true;
                        }
                        else if (IsNumberDigit(i) == DigitType.Minus)
                        {
                            // The minus tile is 45 px up to 6 digits and 42 px for 7.
                            if (this.Digits <= 6)
                                labelWidth = 45;
                            else
                                labelWidth = 42;
                            labelHeight = this.lblHeight;
                            isMinusDigit = true;
                        }
                        else
                        {
                            labelWidth = this.lblWidth;
                            labelHeight = this.lblHeight;
                        }

                        if (!isDecimalDigit && !isMinusDigit)
                        {
                            // Digit tiles right of the point: X = Width - (i + 1) * lblWidth -
                            // rightMargin. With Width 470, lblWidth 66 and rightMargin 7, i = 0
                            // sits at 397 and i = 1 at 331.
                            lblRect = new Rectangle(this.Width - (i + 1) * this.lblWidth - rightMargin,
                                                    topMargin, labelWidth, labelHeight);
                        }
                        if (isDecimalDigit && !isMinusDigit)
                        {
                            // From the point on, one full tile is replaced by the 22 px point
                            // (decimalWidth + 10): with Decimals 2 the point at i = 2 sits at 470
                            // - 132 - 7 - 22 = 309, ending at 331, and i = 3 sits at 470 - 198 -
                            // 29 = 243, ending at 309.
                            lblRect = new Rectangle(this.Width - i * this.lblWidth - rightMargin - decimalWidth - 10,
                                                    topMargin, labelWidth, labelHeight);
                        }
                        if (isDecimalDigit && isMinusDigit)
                        {
                            // The minus tile ends where tile i - 1 starts: with Digits 6 and
                            // Decimals 2, tile 6 starts at 470 - 396 - 29 = 45, and the 45 px
                            // minus tile at i = 7 starts at 0.
                            lblRect = new Rectangle(this.Width - (i - 1) * this.lblWidth - rightMargin - decimalWidth - 10 - labelWidth,
                                                    topMargin, labelWidth, labelHeight);
                        }

                        labelContainer.Add(lblRect);

                        // Inserting the placeholder shifts every character one index up, so each
                        // label lines up with its tile index.
                        if (Decimals == 0 && i == 0)
                        {
                            labels.Insert(0, "$");
                        }

                        // Empty padding entries and the placeholder draw nothing, but their
                        // rectangles still take part in hit testing.
                        if (!string.IsNullOrEmpty(labels[i]) && labels[i] != "$")
                        {
                            if (labels[i] == ".")
                            {
                                // The point is a filled square of side decimalWidth, placed three
                                // fifths of the way down the tile.
                                backBuffer.FillRectangle(new SolidBrush(textColor),
                                lblRect.Left + 5,
                                             lblRect.Height * 3 / 5 + topMargin, this.decimalWidth, this.decimalWidth);
                            }
                            else if (labels[i] == "-")
                            {
                                // The minus sign, and every tile of the overflow text, is a 10 px
                                // bar minusWidth long, centred in the tile.
                                backBuffer.FillRectangle(new SolidBrush(textColor),
                                lblRect.Left + (lblRect.Width - this.minusWidth) / 2,
                                             (lblRect.Height - 10) / 2 + topMargin, this.minusWidth, 10);
                            }
                            else
                            {
                                int offsetX;
                                int offsetY;

                                Font measureFont = this.Font;

                                // Measured through the control's window handle so the character
                                // can be centred in its tile; the +1 and +2 below shift the result
                                // slightly.
                                Size sizeOfString = SelreFen.OS.Native.MeasureString(this.Handle, labels[i], lblRect, measureFont);

                                offsetX = (lblRect.Width - sizeOfString.Width) / 2 + 1;
                                offsetY = (lblRect.Height - sizeOfString.Height) / 2 + 2;
                                // Selected tile: active background and text colour, 18 px arrows
                                // centred at top and bottom, black when that half is pressed and
                                // gray otherwise, and a white middle line.
                                if (isSelectedDigit)
                                {
                                    SolidBrush textBrush = new SolidBrush(textColor);
                                    SolidBrush blackBrush = new SolidBrush(Color.Black);
                                    SolidBrush whiteBrush = new SolidBrush(Color.White);
                                    SolidBrush redBrush = new SolidBrush(activeTextColor);

                                    backBuffer.DrawImage(activeBackImage, lblRect, new Rectangle(0, 0, activeBackImage.Width, activeBackImage.Height),
                                        GraphicsUnit.Pixel);

                                    backBuffer.DrawString(labels[i], measureFont, redBrush,
                                                lblRect.Left + offsetX,
                                                 lblRect.Top + offsetY);

                                    if (upperMouseDown)
                                    {
                                        GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, blackUp,
                                                                                    lblRect.Left + (lblRect.Width - 18) / 2,
                                                                                    lblRect.Top + 8);
                                        Rectangle clipRec = new Rectangle(lblRect.X + offsetX,
                                                    lblRect.Y + offsetY, lblRect.Width - offsetX,
                                                    lblRect.Height / 2 - 1 - offsetY);

                                        // DrawString clips to its layout rectangle, so only the
                                        // upper half of the glyph is redrawn in black.
                                        backBuffer.DrawString(labels[i], measureFont, blackBrush, clipRec);
                                    }
                                    else
                                    {
                                        GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, grayUp,
                                                                                    lblRect.Left + (lblRect.Width - 18) / 2,
                                                                                    lblRect.Top + 8);
                                    }

                                    if (lowerMouseDown)
                                    {
                                        GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, blackDown,
                                                                                    lblRect.Left + (lblRect.Width - 18) / 2,
                                                                                    lblRect.Bottom - 18);
                                        // Lower press: the whole glyph is drawn black, then its
                                        // upper half is redrawn in the active colour, leaving only
                                        // the lower half black.
                                        backBuffer.DrawString(labels[i], measureFont, blackBrush,
                                                    lblRect.Left + offsetX,
                                                     lblRect.Top + offsetY);

                                        Rectangle clipRec = new Rectangle(lblRect.X + offsetX,
                                                            lblRect.Y + offsetY, lblRect.Width - offsetX,
                                                            lblRect.Height / 2 - 1 - offsetY);

                                        backBuffer.DrawString(labels[i], measureFont, redBrush, clipRec);
                                    }
                                    else
                                    {
                                        GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, grayDown,
                                                                                    lblRect.Left + (lblRect.Width - 18) / 2,
                                                                                    lblRect.Bottom - 18);
                                    }

                                    backBuffer.FillRectangle(whiteBrush, lblRect.Left,
                                                (lblRect.Height - 2) / 2 + topMargin, lblRect.Width, 2);

                                    textBrush.Dispose();
                                    blackBrush.Dispose();
                                    whiteBrush.Dispose();
                                    redBrush.Dispose();
                                }
                                else
                                {
                                    SolidBrush textBrush = new SolidBrush(textColor);
                                    SolidBrush blackBrush = new SolidBrush(Color.Black);

                                    backBuffer.DrawImage(backImage, lblRect, new Rectangle(0, 0, backImage.Width, backImage.Height),
                                        GraphicsUnit.Pixel);

                                    backBuffer.DrawString(labels[i], measureFont, textBrush,
                                                lblRect.Left + offsetX,
                                                 lblRect.Top + offsetY);

                                    //Draw middle line(solid line).
                                    backBuffer.FillRectangle(blackBrush, lblRect.Left,
                                                (lblRect.Height - 2) / 2 + topMargin, lblRect.Width, 2);

                                    textBrush.Dispose();
                                    blackBrush.Dispose();

                                    #region Compare delta to draw  dash target line

                                    // Dashed lines are drawn only on unselected tiles: the
                                    // rightmost tile gets one on its left edge unless its step is
                                    // 0.1, the 0.1 tile on its right edge, the units tile on its
                                    // left edge unless it is the leftmost digit, the leftmost
                                    // digit on its right edge, and any other digit on both edges.
                                    if (i == 0)
                                    {
                                        if (Math.Abs(GetDigitDelta(i) - 0.1) >= 0.00001)
                                        {
                                            GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Left, lblRect.Top + 15, halfDashLine.Width,
                                                            lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));
                                        }
                                    }
                                    else
                                    {
                                        if (Math.Abs(GetDigitDelta(i) - 0.1) < 0.00001)
                                        {
                                            GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Right - 1, lblRect.Top + 15, halfDashLine.Width,
                                                            lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));
                                        }
                                        else if (Math.Abs(GetDigitDelta(i) - 1) < 0.00001)
                                        {
                                            if (Math.Abs(delta - 1) >= 0.00001)
                                            {
                                                GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Left, lblRect.Top + 15, halfDashLine.Width,
                                                                lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));
                                            }
                                        }
                                        else
                                        {
                                            if (Math.Abs(delta - GetDigitDelta(i)) < 0.00001)
                                            {
                                                GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Right - 1, lblRect.Top + 15, halfDashLine.Width,
                                                            lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));
                                            }
                                            else
                                            {
                                                GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Left, lblRect.Top + 15, halfDashLine.Width,
                                                            lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));

                                                GraphicsHelper.DrawImageWithDefaultColorKey(backBuffer, halfDashLine, new Rectangle(lblRect.Right - 1, lblRect.Top + 15, halfDashLine.Width,
                                                            lblRect.Height - 30), new Rectangle(0, 0, halfDashLine.Width, halfDashLine.Height));
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                    #endregion
                }
                // paint the back buffer on the screen
                using (Graphics frontBuffer = this.CreateGraphics())
                {
                    // Copies the finished buffer to the screen through a new Graphics from
                    // CreateGraphics rather than e.Graphics.
                    frontBuffer.DrawImage(bufferBitmap, 0, 0);
                }
            }

        }

        /// <summary>
        /// Left empty so the base class paints no background under the buffered image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills labels with the characters of ValueText reversed, padded with empty strings to
        /// Digits + 2 entries. The text may hold Digits + 1 characters when the value is
        /// non-negative and one more when negative; longer text fills every entry with "-" instead.
        /// Example: Digits 6 and text "123.45" give "5", "4", ".", "3", "2", "1", "", "".
        /// </summary>
        private void InitialTargetLables()
        {
            labels.Clear();
            int maxLength = 0;

            if (this.Value >= 0)
            {
                maxLength = this.Digits + 1;
            }
            else
            {
                maxLength = this.Digits + 2;

            }

            string valueText = this.ValueText;

            if (valueText.Length <= maxLength)
            {
                for (int i = 0; i < Digits + 2; i++)
                {
                    if (i < valueText.Length)
                    {
                        labels.Add(valueText[valueText.Length - i - 1].ToString());
                    }
                    else
                    {
                        labels.Add("");
                    }
                }
            }
            else
            {
                for (int i = 0; i < Digits + 2; i++)
                {
                    labels.Add("-");
                }
            }
        }

        /// <summary>
        /// Place value stepped by a tile: indices below Decimals are fractions, the point index is
        /// skipped, and integer digits start one above it. With Decimals 2, index 0 gives 0.01, 1
        /// gives 0.1, 3 gives 1 and 4 gives 10; with Decimals 0, index 1 gives 1. Non-numeric tiles
        /// give NaN.
        /// </summary>
        private double GetDigitDelta(int index)
        {
            if (this.IsNumberDigit(index) != DigitType.Numeric)
            {
                return double.NaN;
            }

            return Math.Pow(10.00, index - this.Decimals > 0 ? index - this.Decimals - 1 : index - this.Decimals);
        }

        /// <summary>
        /// Scans ValueText from its last index down and returns the place value of the highest
        /// numeric index, e.g. length 5 with Decimals 2 gives 10^(4 - 2 - 1) = 10. For whole
        /// non-negative values the index moves up one to allow for the placeholder tile. Empty text
        /// gives 0.
        /// </summary>
        private double GetMaxDelta()
        {
            double delta = 0.00;
            string valueText = this.ValueText;

            for (int index = valueText.Length - 1; index >= 0; index--)
            {
                if (this.IsNumberDigit(index) == DigitType.Numeric)
                {
                    if (this.Decimals == 0 && this.Value >= 0)
                    {
                        index++;
                    }

                    delta = Math.Pow(10.00, index - this.Decimals > 0 ? index - this.Decimals - 1 : index - this.Decimals);
                    break;
                }
            }

            return delta;
        }

        /// <summary>
        /// The valid range ends at Digits + 1 when there are decimals, or at the text length for
        /// whole numbers. The point sits at index Decimals (never 0), a negative value puts the
        /// minus tile at the end of that range, and every other index in range is Numeric.
        /// </summary>
        private DigitType IsNumberDigit(int index)
        {
            string valueText = this.ValueText;
            int end;
            if (this.Decimals == 0)
            {
                end = valueText.Length;
            }
            else
            {
                end = Digits + 2 - 1;
            }

            if (index < 0 || index > end)
            {
                return DigitType.None;
            }

            if (index == this.Decimals && index > 0)
            {
                return DigitType.Decimal;
            }

            if (this.Value < 0 && index == end )
            {
                return DigitType.Minus;
            }

            return DigitType.Numeric;
        }

        #endregion

        /// <summary>
        /// Value formatted by TextConverter.Format for the current Digits and Decimals with
        /// surrounding whitespace trimmed; it is recomputed on every read.
        /// </summary>
        private string ValueText
        {
            get
            {
                return TextConverter.Format(this.Value, this.Digits, this.Decimals).Trim();
            }
        }
    }
}
