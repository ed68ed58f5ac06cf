/*
 * Draws a touch keypad of sixteen buttons (digits, sign, decimal point, backspace, clear, exponent
 * and enter) entirely by hand and turns taps on it into edits of an attached ucTextBox's text,
 * building numbers such as -1.5E+3. Resizing lays out the buttons on a four-column grid and
 * rebuilds the bitmap glyphs for backspace and enter, and painting draws every visible button into
 * an off-screen bitmap. A press hit-tests the buttons, keeps the hit index in _activeIndex and
 * draws that button highlighted. A release counts only when it lands on that same button: it
 * raises the key event, edits the text or raises the enter event, then redraws the button in its
 * normal look. The Style property enables or disables the sign and decimal buttons.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using LANTAFEN.Resources;
using LANTAFEN.Resources.Themes;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Its buttons are not child controls but NumericButton records whose rectangles this control
    /// hit-tests and paints itself, so all input and drawing goes through the overrides below.
    /// </summary>
    public class ucScientificNumericKeypad : ucBaseControl
    {
        #region Private data

        /// <summary>
        /// Size the buttons were last laid out for; InitializeComponents compares against it so
        /// that resize events with an unchanged size skip the layout work.
        /// </summary>
        private Size oldSize = new Size(0, 0);
        /// <summary>
        /// Index into _buttons of the button under the last mouse press, or -1 when the press hit
        /// no enabled visible button; OnMouseUp acts only when the release lands on this same
        /// index, and it redraws this button.
        /// </summary>
        private int _activeIndex = -1;

        /// <summary>
        /// Backing delegates for OnPadEnter and OnPadKeyPressed; OnMouseUp invokes them directly
        /// after a null check.
        /// </summary>
        private OnPadEnterEventHandler padEnter;
        private OnPadKeyPressedHandler padKeyPressed;

        /// <summary>
        /// These colors are read once, when the type is first used, so they keep the values of the
        /// theme current at that time; OnPaint instead reads the pad background color from the
        /// theme on every paint.
        /// </summary>
        private static Color BtnActiveBackColor = ThemesManager.Theme.ActiveButtonColor;
        private static Color BtnActiveBorderColor = ThemesManager.Theme.ButtonActivedBorderClr;

        private static Color BtnBackColor = ThemesManager.Theme.KeyPadTextBackColor;
        private static Color TextColor = ThemesManager.Theme.KeyPadTextColor;
        private static Color BtnBorderColor = ThemesManager.Theme.KeyPadBackColor;
        private static Color ActivedTextColor = ThemesManager.Theme.ActivedTextClr;

        /// <summary>
        /// Target of all editing; while it is null, Text reads as empty and ignores writes, and
        /// OnMouseUp still raises the key event but edits nothing.
        /// </summary>
        private ucTextBox textBox;

        /// <summary>
        /// Optional images stretched over any button that has no bitmap of its own: Image for the
        /// normal look in OnPaint, OnMouseUp and the glyph builders, ActiveImage for the pressed
        /// look.
        /// </summary>
        private Image image;
        private Image activeImage;

        /// <summary>
        /// Only the Style setter updates button enablement, so writing this field directly would
        /// leave buttons 10 and 11 as they were.
        /// </summary>
        private TextStyle _PadStyle;

        // padButtons
        private NumericButton[] _buttons = new NumericButton[]
            { 
                new NumericButton("1",Keys.D1) ,  
                new NumericButton("2",Keys.D2) , 
                new NumericButton("3",Keys.D3) ,
                new NumericButton("4",Keys.D4) , 
                new NumericButton("5",Keys.D5) , 
                new NumericButton("6",Keys.D6) ,
                new NumericButton("7",Keys.D7) , 
                new NumericButton("8",Keys.D8) , 
                new NumericButton("9",Keys.D9) ,
                new NumericButton("0",Keys.D0) , 
             
                new NumericButton("+/-", Keys.Subtract) , 
                new NumericButton(".",Keys.Decimal) ,
                new NumericButton("",Keys.Back) , 
                new NumericButton("C",Keys.Clear),
                new NumericButton("Exp",Keys.E),
                new NumericButton("",Keys.Return)
            };
        #endregion

        /// <summary>
        /// The font set here is the one OnPaint and the mouse handlers use to measure and center
        /// button captions; oldSize starts at the initial size, so outside design mode the first
        /// layout happens only once the size changes.
        /// </summary>
        public ucScientificNumericKeypad() : base()
        {
            this.BackColor = ThemesManager.Theme.DiaglogBackClr;
            this.oldSize = this.Size;
            this.Font = new Font("Lucida Sans Unicode", 24, FontStyle.Regular);
        }

        #region Public interface

        #region Events
        /// <summary>
        /// Synchronized add and remove lock on this instance, so concurrent subscriptions cannot
        /// lose a handler; the event is raised from OnMouseUp when the enter button is released.
        /// </summary>
        public event OnPadEnterEventHandler OnPadEnter
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.padEnter += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.padEnter -= value; }
        }

        /// <summary>
        /// Raised on every completed tap of an enabled button, with that button's key, before the
        /// attached text is edited and even when no text box is attached.
        /// </summary>
        public event OnPadKeyPressedHandler OnPadKeyPressed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.padKeyPressed += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.padKeyPressed -= value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Attaching a text box neither repaints nor relays out the pad; it only changes which
        /// control later taps edit.
        /// </summary>
        public ucTextBox TextBox
        {
            get { return this.textBox; }
            set { this.textBox = value; }
        }

        /// <summary>
        /// Proxies the attached text box's text; every edit in OnMouseUp reads and writes through
        /// here, so each step sees the box's current text.
        /// </summary>
        public override string Text
        {
            get
            {
                if (this.textBox != null)
                {
                    return this.textBox.Text;
                }
                return string.Empty;
            }
            set
            {
                if (this.textBox != null)
                {
                    this.textBox.Text = value;
                }
            }
        }

        /// <summary>
        /// Designer serialization hint: persist the text-box reference only while one is attached.
        /// </summary>
        private bool ShouldSerializeEditBox()
        {
            return this.textBox != null;
        }
        /// <summary>
        /// Setting the image repaints at once so buttons without their own bitmap show it; the
        /// backspace and enter bitmaps already built keep the old image until the next layout
        /// rebuilds them.
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            set
            {
                this.image = value;
                this.Refresh();
            }
        }

        private bool ShouldSerializeImage()
        {
            return this.Image != null;
        }

        /// <summary>
        /// Unlike Image, setting this does not repaint, since it is drawn only while a button is
        /// pressed.
        /// </summary>
        public Image ActiveImage
        {
            get { return this.activeImage; }
            set { this.activeImage = value; }
        }

        private bool ShouldSerializeActiveImage()
        {
            return this.activeImage != null;
        }

        /// <summary>
        /// Buttons 10 (+/-) and 11 (.) follow the style: Integer disables both, IPAddress disables
        /// only the sign and leaves the decimal point in whatever state it had, and any other style
        /// enables both; Refresh then redraws disabled captions in the disabled text color.
        /// </summary>
        public TextStyle Style
        {
            get { return this._PadStyle; }
            set
            {
                this._PadStyle = value;
                if (value == TextStyle.Integer)
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = false;
                }
                else if (value == TextStyle.IPAddress)
                {
                    _buttons[10].Enabled = false;
                }
                else
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = true;
                }
                this.Refresh();
            }
        }

        /// <summary>
        /// True once an exponent has been entered; the Exp key inserts an uppercase 'E', so the
        /// check looks for that letter only.
        /// </summary>
        private Boolean isExponent
        {
            get
            {
                return this.Text.Contains('E');
            }
        }
        #endregion

        #endregion

        #region Implementation
        // ShouldSerialize  Default
        private bool ShouldSerializeStyle()
        {
            // Double is treated as the default style, so the designer persists Style only when it
            // differs from Double.
            return this.Style != TextStyle.Double;
        }
        /// <summary>
        /// Every resize goes through InitializeComponents, which decides by itself whether the size
        /// really changed.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.InitializeComponents();
        }
        /// <summary>
        /// Lays out a four-by-four grid: digits 1-9 (indexes 0-8) fill three rows of three, row
        /// four holds +/-, 0 and . (indexes 10, 9, 11), and the fourth column holds backspace, C,
        /// Exp and enter (indexes 12-15). Outside design mode nothing happens until the control is
        /// hosted and its size differs from oldSize.
        /// </summary>
        private void InitializeComponents()
        {
            if (!IsDesignMode)
            {
                if (this.TopLevelControl == null || (this.oldSize.Width == this.Size.Width && this.oldSize.Height == this.Size.Height))
                    return;
            }

            // Record the new size first so that a later resize to the same size returns early.
            this.oldSize.Width = this.Size.Width;
            this.oldSize.Height = this.Size.Height;

            // Gaps grow by one pixel per 88 pixels of size, and each cell is a quarter of what
            // remains after five gaps, cut to an even number. For a 350-wide control: spaceX =
            // ceil(3.98) = 4, width = ceil((350 - 20) / 4) = ceil(82.5) = 83, and the odd 83
            // becomes 82.
            int spaceX = (int)Math.Ceiling((float)(this.Width / (88.0f)));
            int spaceY = (int)Math.Ceiling((float)(this.Height / (88.0f)));
            int width = (int)Math.Ceiling((float)((this.Width - (spaceX * 5)) / 4.0f));
            width = width % 2 == 0 ? width : width - 1;

            int height = (int)Math.Ceiling((float)((this.Height - (spaceX * 5)) / 4.0f));
            height = height % 2 == 0 ? height : height - 1;

            // 按钮初_Padding
            Point padding = new Point(5, 5);

            // 前三行的按钮
            int x, dx, dy;
            // Index x goes to column x % 3 and row x / 3; with width 84, spaceX 5 and padding 5,
            // index 4 (the '5' key) starts at dx = 84 + 5 + 5 = 94.
            for (x = 0; x < 9; x++)
            {
                dx = x % 3 * width + padding.X + x % 3 * spaceX;
                dy = x / 3 * height + padding.Y + x / 3 * spaceY;
                _buttons[x].ClientRectangle = new Rectangle(dx, dy, width, height);
            }

            // (0)
            _buttons[9].ClientRectangle = new Rectangle(1 * width + padding.X + 1 * spaceX, 3 * (spaceY + height) + padding.Y, width, height);
            // +/- .
            _buttons[10].ClientRectangle = new Rectangle(padding.X + 0 * width + 0 * spaceX, 3 * (spaceY + height) + padding.Y, width, height);
            _buttons[11].ClientRectangle = new Rectangle(padding.X + 2 * (width + spaceX), 3 * (spaceY + height) + padding.Y, width, height);

            // The backspace glyph is drawn at the button's size, so bitmaps from a previous layout
            // are disposed before new normal and pressed versions are built.
            _buttons[12].ClientRectangle = new Rectangle(padding.X + 3 * (width + spaceX), padding.Y + 0 * (height + spaceY), width, height);
            if (_buttons[12].Image != null)
            {
                _buttons[12].Image.Dispose();
                _buttons[12].Image = null;
            }
            if (_buttons[12].ActiveImage != null)
            {
                _buttons[12].ActiveImage.Dispose();
                _buttons[12].ActiveImage = null;
            }
            _buttons[12].Image = CreateBackImage(_buttons[12].ClientRectangle.Width, _buttons[12].ClientRectangle.Height, false);
            _buttons[12].ActiveImage = CreateBackImage(_buttons[12].ClientRectangle.Width, _buttons[12].ClientRectangle.Height, true);

            _buttons[13].ClientRectangle = new Rectangle(padding.X + 3 * (width + spaceX), padding.Y + 1 * (height + spaceY), width, height);
            _buttons[14].ClientRectangle = new Rectangle(padding.X + 3 * (width + spaceX), padding.Y + 2 * (height + spaceY), width, height);

            // Enter sits in the last row of the fourth column and is one spaceY taller than the
            // other buttons.
            _buttons[15].ClientRectangle = new Rectangle(padding.X + 3 * (width + spaceX), padding.Y + 3 * (height + spaceY), width, height + spaceY);

            // As with backspace, old enter bitmaps are disposed before being rebuilt; the new ones
            // take the Exp button's size, so they are spaceY shorter than the enter rectangle and
            // are stretched to it whenever they are drawn.
            if (_buttons[15].Image != null)
            {
                _buttons[15].Image.Dispose();
                _buttons[15].Image = null;
            }
            if (_buttons[15].ActiveImage != null)
            {
                _buttons[15].ActiveImage.Dispose();
                _buttons[15].ActiveImage = null;
            }
            _buttons[15].Image = CreateEnterImage(_buttons[14].ClientRectangle.Width, _buttons[14].ClientRectangle.Height, false);
            _buttons[15].ActiveImage = CreateEnterImage(_buttons[14].ClientRectangle.Width, _buttons[14].ClientRectangle.Height, true);
        }
        /// <summary>
        /// Hit-tests enabled visible buttons in array order against rectangles that include their
        /// right and bottom edges, keeps the first hit in _activeIndex and paints it pressed
        /// straight onto the screen through CreateGraphics instead of waiting for a paint message.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Reset first so that a press outside every button leaves nothing active and the
            // matching release redraws nothing.
            _activeIndex = -1;
            Graphics g = this.CreateGraphics();
            Brush brush = new SolidBrush(BtnActiveBackColor);
            Pen pen = new Pen(BtnActiveBorderColor);
            Brush textBrush = new SolidBrush(ActivedTextColor);
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].Visible && _buttons[i].Enabled)
                {
                    if (e.X >= _buttons[i].ClientRectangle.Left)
                    {
                        if (e.X <= (_buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width))
                        {
                            if (e.Y >= _buttons[i].ClientRectangle.Top)
                            {
                                if (e.Y <= (_buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height))
                                {
                                    _activeIndex = i;
                                    // A button's own pressed bitmap (backspace and enter) wins;
                                    // other buttons get a filled, bordered rectangle with the
                                    // control-wide ActiveImage stretched over it.
                                    if (_buttons[i].ActiveImage != null)
                                    {
                                        g.DrawImage(_buttons[i].ActiveImage,
                                                        new Rectangle(_buttons[i].ClientRectangle.Left, _buttons[i].ClientRectangle.Top, _buttons[i].ClientRectangle.Width, _buttons[i].ClientRectangle.Height),
                                                        new Rectangle(0, 0, _buttons[i].ActiveImage.Width, _buttons[i].ActiveImage.Height), GraphicsUnit.Pixel);
                                    }
                                    else
                                    {
                                        g.FillRectangle(brush, _buttons[i].ClientRectangle);
                                        g.DrawRectangle(pen, _buttons[i].ClientRectangle.Left, _buttons[i].ClientRectangle.Top,
                                                                _buttons[i].ClientRectangle.Width - 1, _buttons[i].ClientRectangle.Height - 1);

                                        if (ActiveImage != null)
                                        {
                                            g.DrawImage(ActiveImage,
                                                        new Rectangle(_buttons[i].ClientRectangle.Left, _buttons[i].ClientRectangle.Top, _buttons[i].ClientRectangle.Width, _buttons[i].ClientRectangle.Height),
                                                        new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                                        }
                                    }

                                    // Glyph-only buttons with an empty caption stop here; the
                                    // others get their caption centered by measuring it, so a
                                    // 50-pixel-wide caption in an 84-pixel cell is drawn 17 pixels
                                    // in.
                                    if (string.IsNullOrEmpty(_buttons[i].Text))
                                    {
                                        break;
                                    }

                                    SizeF sz = g.MeasureString(_buttons[i].Text, this.Font);
                                    float fx = (_buttons[i].ClientRectangle.Width - sz.Width) / 2;
                                    float fy = (_buttons[i].ClientRectangle.Height - sz.Height) / 2;
                                    g.DrawString(_buttons[i].Text, this.Font, textBrush, _buttons[i].ClientRectangle.Left + fx, _buttons[i].ClientRectangle.Top + fy);

                                    break;
                                }
                            }
                        }
                    }
                    // Reached only for buttons that were not hit, since the hit button leaves the
                    // loop through a break above.
                    GraphicsHelper.DrawRoundRect(g, _buttons[i].ClientRectangle);
                }
            }
            // Graphics, brushes and pen are created for each press and disposed here.
            g.Dispose();
            brush.Dispose();
            brush = null;
            pen.Dispose();
            pen = null;
            textBrush.Dispose();
            textBrush = null;
        }
        /// <summary>
        /// Completes a tap: only a release inside the same enabled visible button that was pressed
        /// counts. That release plays the touch sound, raises OnPadKeyPressed and applies the key
        /// to the attached text; afterwards the pressed button is redrawn in its normal look
        /// whether or not the release counted.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            //	绘制常规按钮背景
            Graphics g = this.CreateGraphics();
            Brush brush = new SolidBrush(BtnBackColor);
            Pen pen = new Pen(BtnBorderColor);
            Brush textBrush = new SolidBrush(TextColor);

            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].Visible && _buttons[i].Enabled)
                {
                    if (e.X >= _buttons[i].ClientRectangle.Left)
                    {
                        if (e.X <= (_buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width))
                        {
                            if (e.Y >= _buttons[i].ClientRectangle.Top)
                            {
                                if (e.Y <= (_buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height))
                                {
                                    if (_activeIndex != i)  //当按下的按钮不同于松开的按钮则退出
                                        break;

                                    Utils.TouchingSound(); 
                                    if (this.padKeyPressed != null)
                                        this.padKeyPressed(this, _buttons[i].Key);

                                    // With no text box there is nothing to edit, but the key event
                                    // above has already been raised.
                                    if (this.textBox == null)
                                        break;
                                    // Typing over a selection: any key other than enter first
                                    // empties the text. Keys.Enter and Keys.Return share one
                                    // value, so the enter button, whose key is Keys.Return, keeps
                                    // the selected text.
                                    if (textBox.TextSelected && _buttons[i].Key != Keys.Enter)
                                        this.Text = string.Empty;

                                    // Keys.D0 to Keys.D9 are consecutive, so this range test
                                    // covers the ten digit buttons. A lone '0' is replaced rather
                                    // than extended ('0' then '5' gives '5'), and digits stop once
                                    // the text reaches the box's MaxLength; no other key checks
                                    // that limit.
                                    if (_buttons[i].Key >= Keys.D0 && _buttons[i].Key <= Keys.D9)
                                    {
                                        if (this.Text == "0")
                                            this.Text = string.Empty;
                                        if (this.Text.Length < this.textBox.MaxLength)
                                            this.Text += _buttons[i].Text;
                                    }
                                    else if (_buttons[i].Key == Keys.Clear)
                                    {
                                        this.Text = string.Empty;
                                    }
                                    else if (_buttons[i].Key == Keys.Back)
                                    {
                                        // Backspace drops the last character and does nothing on
                                        // empty text.
                                        if (this.Text.Length > 0)
                                        {
                                            this.Text = this.Text.Remove(this.Text.Length - 1, 1);
                                        }
                                    }
                                    else if (_buttons[i].Key == Keys.Decimal)
                                    {
                                        // Allows one decimal point in the whole text; since Exp
                                        // always leaves a '.' before the 'E', this key does
                                        // nothing once an exponent has started.
                                        if (this.Text.IndexOf('.') < 0)
                                        {
                                            this.Text += ".";
                                        }
                                    }
                                    else if (_buttons[i].Key == Keys.Subtract)
                                    {
                                        // With an exponent, the sign toggles on the part after
                                        // 'E': '1.E' gets '-' appended, '1.E+3' becomes '1.E-3'
                                        // and back, and an unsigned '1.E3' becomes '1.E-3'.
                                        if (isExponent)
                                        {
                                            String[] items = this.Text.Split('E');
                                            if (items[1].Length == 0)
                                            {
                                                this.Text += '-';
                                            }
                                            else if (items[1][0] == '-')
                                            {
                                                this.Text = items[0] + 'E' + items[1].Replace('-', '+');
                                            }
                                            else if (items[1][0] == '+')
                                            {
                                                this.Text = items[0] + 'E' + items[1].Replace('+', '-');
                                            }
                                            else
                                            {
                                                this.Text = items[0] + "E-" + items[1];
                                            }

                                        }
                                        else
                                        {
                                            // Without an exponent, the sign is a leading '-': '12'
                                            // becomes '-12', '-12' becomes '12', and empty text or
                                            // a lone '0' becomes '-' so that the next digit
                                            // follows the sign ('-' then '5' gives '-5').
                                            if (this.Text.Length > 0)
                                            {
                                                if (this.Text == "0")
                                                {
                                                    this.Text = "-";
                                                }
                                                else
                                                {
                                                    if (this.Text[0] == '-')
                                                    {
                                                        this.Text = this.Text.Remove(0, 1);
                                                    }
                                                    else
                                                    {
                                                        this.Text = this.Text.Insert(0, "-");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                this.Text = "-";
                                            }
                                        }
                                    }
                                    else if (_buttons[i].Key == Keys.Return)  // Enter
                                    {
                                        // Enter leaves the text untouched and only raises
                                        // OnPadEnter.
                                        if (this.padEnter != null)
                                            this.padEnter(this, EventArgs.Empty);
                                    }
                                    else if (_buttons[i].Key == Keys.E)
                                    {
                                        // Exp works once per number: it adds a '.' when there is
                                        // none yet and then 'E+', so '12' becomes '12.E+' and a
                                        // following '3' gives '12.E+3'.
                                        if (!isExponent)
                                        {
                                            if (this.Text.IndexOf('.') < 0)
                                            {
                                                this.Text += ".";
                                            }
                                            this.Text += 'E' + "+";
                                        }
                                    }
                                    // Whatever the key, the first button that contains the release
                                    // point ends the search.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Restores the pressed button to its normal look; this runs for any valid
            // _activeIndex, including releases that landed elsewhere and were ignored above, and
            // the index stays set until the next press resets it.
            if (_activeIndex >= 0 && _activeIndex < _buttons.Length)
            {
                if (_buttons[_activeIndex].Image != null)
                {
                    g.DrawImage(_buttons[_activeIndex].Image,
                                new Rectangle(_buttons[_activeIndex].ClientRectangle.Left, _buttons[_activeIndex].ClientRectangle.Top, _buttons[_activeIndex].ClientRectangle.Width, _buttons[_activeIndex].ClientRectangle.Height),
                                new Rectangle(0, 0, _buttons[_activeIndex].Image.Width, _buttons[_activeIndex].Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.FillRectangle(brush, _buttons[_activeIndex].ClientRectangle);
                    g.DrawRectangle(pen, _buttons[_activeIndex].ClientRectangle.Left, _buttons[_activeIndex].ClientRectangle.Top,
                                            _buttons[_activeIndex].ClientRectangle.Width - 1, _buttons[_activeIndex].ClientRectangle.Height - 1);
                    if (Image != null)
                    {
                        g.DrawImage(Image,
                                    new Rectangle(_buttons[_activeIndex].ClientRectangle.Left, _buttons[_activeIndex].ClientRectangle.Top, _buttons[_activeIndex].ClientRectangle.Width, _buttons[_activeIndex].ClientRectangle.Height),
                                    new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    }
                }

                // Captions are re-centered the same way as in OnMouseDown, now in the normal text
                // color.
                if (!string.IsNullOrEmpty(_buttons[_activeIndex].Text))
                {
                    SizeF sz = g.MeasureString(_buttons[_activeIndex].Text, this.Font);
                    float fx = (_buttons[_activeIndex].ClientRectangle.Width - sz.Width) / 2;
                    float fy = (_buttons[_activeIndex].ClientRectangle.Height - sz.Height) / 2;
                    g.DrawString(_buttons[_activeIndex].Text, this.Font, textBrush, _buttons[_activeIndex].ClientRectangle.Left + fx, _buttons[_activeIndex].ClientRectangle.Top + fy);
                }

                GraphicsHelper.DrawRoundRect(g, _buttons[_activeIndex].ClientRectangle);
            }

            g.Dispose();
            brush.Dispose();
            pen.Dispose();
            textBrush.Dispose();
        }
        /// <summary>
        /// Draws everything into a full-size off-screen bitmap and copies it to the screen in one
        /// DrawImage call. Each visible button takes its background from its own bitmap, else from
        /// the control's Image stretched over it, else from a plain fill; then come
        /// GraphicsHelper.DrawRoundRect, a border in the pad background color, and the centered
        /// caption, grayed when the button is disabled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);
            Region rgn = (new Region(this.ClientRectangle));
            g.Clip = rgn;
            // Clearing the whole bitmap paints the gaps between buttons, which is why
            // OnPaintBackground can stay empty.
            g.Clear(ThemesManager.Theme.KeyPadBackColor);

            //	绘制常规按钮背景
            Brush brush = new SolidBrush(BtnBackColor);
            Pen pen = new Pen(ThemesManager.Theme.KeyPadBackColor);
            Brush textBrush = new SolidBrush(TextColor);
            Brush disabledTextBrush = new SolidBrush(ThemesManager.Theme.DisabledTextClr);
            for (int i = 0; i < _buttons.Length; i++)
            {
                NumericButton nb = _buttons[i];
                if (!nb.Visible)
                    continue;

                if (nb.Image != null)
                {
                    g.DrawImage(nb.Image,
                                    new Rectangle(nb.ClientRectangle.Left, nb.ClientRectangle.Top, nb.ClientRectangle.Width, nb.ClientRectangle.Height),
                                    new Rectangle(0, 0, nb.Image.Width, nb.Image.Height), GraphicsUnit.Pixel);
                }
                else if (Image != null)
                {
                    g.DrawImage(Image,
                                new Rectangle(nb.ClientRectangle.Left, nb.ClientRectangle.Top, nb.ClientRectangle.Width, nb.ClientRectangle.Height),
                                new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.FillRectangle(brush, nb.ClientRectangle);
                }

                GraphicsHelper.DrawRoundRect(g, nb.ClientRectangle);

                g.DrawRectangle(pen, nb.ClientRectangle.Left, nb.ClientRectangle.Top,
                                        nb.ClientRectangle.Width - 1, nb.ClientRectangle.Height - 1);
                if (!string.IsNullOrEmpty(nb.Text))
                {
                    // The caption is measured on the screen graphics while drawing goes to the
                    // bitmap, and the centering offsets are truncated to whole pixels.
                    SizeF sz = e.Graphics.MeasureString(nb.Text, this.Font);
                    int dx = (int)((nb.ClientRectangle.Width - sz.Width) / 2);
                    int dy = (int)((nb.ClientRectangle.Height - sz.Height) / 2);
                    g.DrawString(nb.Text,
                                    this.Font,
                                    nb.Enabled ? textBrush : disabledTextBrush,
                                    nb.ClientRectangle.Left + dx,
                                    nb.ClientRectangle.Top + dy
                                );
                }
            }

            e.Graphics.DrawImage(bitmap, 0, 0);

            g.Dispose();
            bitmap.Dispose();
            brush.Dispose();
            pen.Dispose();
            textBrush.Dispose();
            disabledTextBrush.Dispose();
            rgn.Dispose();
        }

        /// <summary>
        /// Builds the enter glyph bitmap at the given size: background, one-pixel border and
        /// optional stretched image as for a normal or pressed button, then a filled nine-point
        /// arrow in the matching text color.
        /// </summary>
        private Image CreateEnterImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            Region rgn = (new Region(new Rectangle(0, 0, width, height)));
            g.Clip = rgn;

            if (active)
            {
                g.Clear(BtnActiveBackColor);
                Pen pen = new Pen(BtnActiveBorderColor);
                // Width and height minus one keep the right and bottom border lines inside the
                // bitmap.
                g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                pen.Dispose();
                if (ActiveImage != null)
                {
                    g.DrawImage(ActiveImage,
                                new Rectangle(0, 0, width, height),
                                new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                }
            }
            else
            {
                g.Clear(BtnBackColor);
                Pen pen = new Pen(BtnBorderColor);
                g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                pen.Dispose();
                if (Image != null)
                {
                    g.DrawImage(Image,
                                new Rectangle(0, 0, width, height),
                                new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }
            }

            // The arrowhead points left at three eighths of the width and the stem rises at five
            // eighths; theta sets the head size and coef the stroke thickness. For 84 x 84 the tip
            // is at (31, 42), the shaft runs between y 41 and 43 out to x 52, and the stem rises
            // to y 34 between x 49 and 52.
            int coef = 2;
            int theta = 8;
            List<Point> points = new List<Point>();
            points.Add(new Point(bitmap.Width * 3 / 8, bitmap.Height / 2));
            points.Add(new Point(bitmap.Width * 3 / 8 + theta, bitmap.Height / 2 + theta - 1));
            points.Add(new Point(bitmap.Width * 3 / 8 + theta, bitmap.Height / 2 + coef / 2));
            points.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 + coef / 2));
            points.Add(new Point(bitmap.Width * 5 / 8, bitmap.Height / 2 - theta));
            points.Add(new Point(bitmap.Width * 5 / 8 - coef * 3 / 2, bitmap.Height / 2 - theta));
            points.Add(new Point(bitmap.Width * 5 / 8 - coef * 3 / 2, bitmap.Height / 2 - coef / 2));
            points.Add(new Point(bitmap.Width * 3 / 8 + theta, bitmap.Height / 2 - coef / 2));
            points.Add(new Point(bitmap.Width * 3 / 8 + theta, bitmap.Height / 2 - theta - 1));

            SolidBrush brush = new SolidBrush(active ? ActivedTextColor : TextColor);
            g.FillPolygon(brush, points.ToArray());

            brush.Dispose();
            g.Dispose();
            rgn.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Builds the backspace glyph bitmap with the same background and border rules as
        /// CreateEnterImage, then a 2-pixel outline of a left-pointing key shape with a cross
        /// inside it.
        /// </summary>
        private Image CreateBackImage(int width, int height, bool active)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            Region rgn = (new Region(new Rectangle(0, 0, width, height)));
            g.Clip = rgn;

            if (active)
            {
                g.Clear(BtnActiveBackColor);
                Pen pen = new Pen(BtnActiveBorderColor);
                g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                pen.Dispose();
                if (ActiveImage != null)
                {
                    g.DrawImage(ActiveImage,
                                new Rectangle(0, 0, width, height),
                                new Rectangle(0, 0, ActiveImage.Width, ActiveImage.Height), GraphicsUnit.Pixel);
                }
            }
            else
            {
                g.Clear(BtnBackColor);
                Pen pen = new Pen(BtnBorderColor);
                g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                pen.Dispose();
                if (Image != null)
                {
                    g.DrawImage(Image,
                                new Rectangle(0, 0, width, height),
                                new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                }
            }

            // The shape has a fixed pixel size around the center and does not scale with the
            // button: for 84 x 84 the middle is (41, 41), the outline runs through (21, 41), (31,
            // 31), (51, 31), (51, 51) and (31, 51), and the cross reaches 6 pixels each way from
            // the middle.
            List<Point> points = new List<Point>();
            int coef = 10;
            int x = 6;
            Point middle = new Point(bitmap.Width / 2 - 1, bitmap.Height / 2 - 1);
            points.Add(new Point(middle.X - 2 * coef, middle.Y));
            points.Add(new Point(middle.X - coef, middle.Y - coef));
            points.Add(new Point(middle.X + coef, middle.Y - coef));
            points.Add(new Point(middle.X + coef, middle.Y + coef));
            points.Add(new Point(middle.X - coef, middle.Y + coef));
            Pen pen1 = new Pen(active ? ActivedTextColor : TextColor, 2);
            g.DrawPolygon(pen1, points.ToArray());
            g.DrawLine(pen1, middle.X - x, middle.Y - x, middle.X + x, middle.Y + x);
            g.DrawLine(pen1, middle.X - x, middle.Y + x, middle.X + x, middle.Y - x);

            pen1.Dispose();
            g.Dispose();
            rgn.Dispose();
            return bitmap;
        }
        /// <summary>
        /// Left empty so the background is not erased before OnPaint, which covers the whole client
        /// area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Disposes each NumericButton, which releases the backspace and enter bitmaps it holds,
        /// and then drops the array. The control-wide Image and ActiveImage and the text box are
        /// only dereferenced, not disposed. Any exception in this block is swallowed, and
        /// base.Dispose runs in every case through finally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    this.image = null;
                    this.activeImage = null;
                    this.textBox = null;
                    if (_buttons != null)
                    {
                        foreach (NumericButton bt in _buttons)
                        {
                            if (bt != null)
                            {
                                bt.Dispose();
                            }
                        }
                        Array.Clear(_buttons, 0, _buttons.Length);
                        _buttons = null;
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
        #endregion
        #region Embedded types

        /// <summary>
        /// One drawn button: caption, the key it stands for, layout rectangle, enabled and visible
        /// flags, and optional normal and pressed bitmaps that its Dispose releases.
        /// </summary>
        private class NumericButton : IDisposable
        {
            private string _text = string.Empty;
            //The entire client area is defined with
            //X=0, Y=0 and Width=Client.Width and Height=Client.Height
            private Rectangle _clientRectangle = new Rectangle(0, 0, 0, 0);
            private bool _Enabled = true;//启用按钮
            private bool _visible = true;//可见按钮
            private Keys _key = Keys.D0; //对应的代码值
            
            private Image image;
            private Image activeImage;

            public NumericButton(string text, Keys key)
            {
                this.Text = text;
                this.Key = key;
            }
            /// <summary>
            /// The finalizer path calls Dispose(false), which only marks the button disposed,
            /// because the bitmaps it refers to may already have been finalized.
            /// </summary>
            ~NumericButton()
            {
                this.Dispose(false);
            }
            public string Text
            {
                get { return this._text; }
                set { this._text = value; }
            }

            public Rectangle ClientRectangle
            {
                get { return this._clientRectangle; }
                set { this._clientRectangle = value; }
            }
            public bool Enabled
            {
                get { return this._Enabled; }
                set { this._Enabled = value; }
            }
            public bool Visible
            {
                get { return this._visible; }
                set { this._visible = value; }
            }
            public Keys Key    //对应的代码值
            {
                get { return this._key; }
                set { this._key = value; }
            }
            public Image Image
            {
                get { return this.image; }
                set { this.image = value; }
            }
            public Image ActiveImage
            {
                get { return this.activeImage; }
                set { this.activeImage = value; }
            }

            /// <summary>
            /// Makes repeated Dispose calls do nothing.
            /// </summary>
            private bool disposed;
            /// <summary>
            /// SuppressFinalize skips the finalizer once the bitmaps have been released here.
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            /// <summary>
            /// 释放
            /// </summary>
            /// <param name="disposing"></param>
            protected virtual void Dispose(bool disposing)
            {
                // Only the disposing path touches the bitmaps and the caption; both paths set the
                // flag.
                if (this.disposed == false)
                {
                    if (disposing == true)
                    {
                        if (this.image != null)
                        {
                            this.image.Dispose();
                            this.image = null;
                        }
                        if (this.activeImage != null)
                        {
                            this.activeImage.Dispose();
                            this.activeImage = null;
                        }
                        this._text = string.Empty;
                    }
                    this.disposed = true;
                }
            }
        }

        #endregion
    }
}
