/*
 * Draws an 18-key numeric keypad from three background images (normal, pressed and disabled) and
 * turns touches on key rectangles into events. Key rectangles come from fixed cell sizes on a
 * 5-column, 4-row grid, scaled whenever the control's size differs from the normal image, and the
 * three images are then stretched copies at that size. Mouse down paints the pressed image over
 * the touched key directly on screen. Mouse up restores it and, if the release lands on the same
 * enabled key, raises OnPadEnter for Enter or OnPadKeyPressed with the key's text and Keys value.
 * Style and IsScientificNum enable or disable the sign, point and exponent keys, and OnPaint
 * overlays the disabled image on them.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Drawing;
    using SelreFen.OS;

    /// <summary>
    /// 数字小键盘
    /// </summary>
    public class ucNumericKeyPad : ucBaseControl
    {
        /// <summary>
        /// Unscaled column widths and row heights in pixels: five columns and four rows, matching
        /// the layout in InitializeComponents.
        /// </summary>
        private static int[] CellWidthArray = { 130, 130, 130, 130, 130 };
        private static int[] CellHeightArray = { 80, 80, 80, 80 };

        /// <summary>
        /// Plain data for one key: its label, its rectangle in control coordinates, its enabled
        /// state and the Keys value reported on a press. Disposing only clears the label, and the
        /// disposed flag turns repeat calls into no-ops.
        /// </summary>
        private class NumericButton : IDisposable
        {
            private string _text = string.Empty;
            private Rectangle _clientRectangle = new Rectangle(0, 0, 0, 0);
            private bool _Enabled = true;
            private Keys _key = Keys.D0;

            public string Text { get { return _text; } set { _text = value; } }

            public Rectangle ClientRectangle { get { return _clientRectangle; } set { _clientRectangle = value; } }

            public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }

            public Keys Key { get { return _key; } set { _key = value; } }

            public NumericButton(string text, Keys key)
            {
                Text = text;
                Key = key;
            }

            ~NumericButton()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private bool disposed;
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }

                if (disposing)
                {
                    // Clear
                    _text = string.Empty;
                }

                disposed = true;
            }
        }

        private Size oldSize = new Size(0, 0);
        Image image;
        Image activeImage;
        Image disableImage;
        /// <summary>
        /// Index into _buttons of the key hit by the last mouse down, or -1 when the press hit no
        /// key.
        /// </summary>
        int _activeIndex = -1;
        /// <summary>
        /// Order matters because layout and Style address keys by index: 0 to 8 are digits 1 to 9,
        /// 9 is 0, 10 is +/-, 11 the point, 12 Back, 13 Clear, 14 Enter, 15 Exp, 16 Left and 17
        /// Right.
        /// </summary>
        NumericButton[] _buttons = {
			new NumericButton("1", Keys.D1),
			new NumericButton("2", Keys.D2),
			new NumericButton("3", Keys.D3),
			new NumericButton("4", Keys.D4),
			new NumericButton("5", Keys.D5),
			new NumericButton("6", Keys.D6),
			new NumericButton("7", Keys.D7),
			new NumericButton("8", Keys.D8),
			new NumericButton("9", Keys.D9),
			new NumericButton("0", Keys.D0),
			new NumericButton("+/-", Keys.Subtract),
			new NumericButton(".", Keys.Decimal),
			new NumericButton("Back", Keys.Back),
			new NumericButton("Clear", Keys.Clear),
			new NumericButton("\r\n", Keys.Enter),
            new NumericButton("Exp", Keys.E),
            new NumericButton("Left", Keys.Left),
			new NumericButton("Right", Keys.Right),
		};

        /// <summary>
        /// 构造函数
        /// </summary>
        public ucNumericKeyPad()
        {
            // Assigning Size can raise OnResize before the images below are loaded; outside the
            // designer InitializeComponents then returns early because there is no top-level
            // parent yet.
            this.Size = new Size(1080, 526);
            oldSize = this.Size;
            this.Font = new Font("Consolas", 27, FontStyle.Regular);
            this.Image = Resources.ImagesManager.NumericKeypad;
            this.ActiveImage = Resources.ImagesManager.NumericKeypadActive;
            // The disabled image is set through its field, as it has no property.
            this.disableImage = Resources.ImagesManager.NumericKeypadDisable;

            // Runs the IsScientificNum setter, which disables the Exp key at start; a later Style
            // or IsScientificNum assignment can turn it back on.
            IsScientificNum = false;
        }

        protected override void OnResize(EventArgs e)
        {
            // Each resize recomputes every key rectangle and, when sizes differ from the image,
            // rebuilds the three scaled images.
            this.InitializeComponents();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Only when no resize has laid the keys out yet: Image is then already the scaled copy.
            if (_buttons[0].ClientRectangle.IsEmpty)
                this.InitializeComponents();
        }

        /// <summary>
        /// Builds each button's rectangle from the cell arrays. It returns early until the control
        /// has a top-level parent, so layout repeats on a later resize or handle creation.
        /// </summary>
        private void InitializeComponents()
        {
            // Outside the designer nothing is laid out until the control sits in a window, so
            // rectangles stay empty; OnHandleCreated uses that emptiness to run layout later.
            if (!IsDesignMode && this.TopLevelControl == null)
            {
                return;
            }

            oldSize.Width = this.Size.Width;
            oldSize.Height = this.Size.Height;

            int[] widthArray = new int[CellWidthArray.Length];
            int[] heightArray = new int[CellHeightArray.Length];

            // Scales when either width or height differs from the image. If both dimensions
            // match, the unscaled cells and images are used as they are.
            if (Image != null && (Image.Width != this.Width || Image.Height != this.Height))
            {
                // Ratios are control size over image size: a control twice the image's width gives
                // rateX 2, so a 130-pixel column becomes 260. The int cast truncates each cell, so
                // the cells can fall a few pixels short of the control's edge.
                float rateX = (float)this.Width / Image.Width;
                float rateY = (float)this.Height / Image.Height;

                for (int i = 0; i < CellWidthArray.Length; i++)
                {
                    widthArray[i] = (int)(CellWidthArray[i] * rateX);
                }

                for (int i = 0; i < CellHeightArray.Length; i++)
                {
                    heightArray[i] = (int)(CellHeightArray[i] * rateY);
                }

                // Each of the three images is replaced by a new bitmap at the control's size,
                // filled by stretching the matching resource image.
                image = new Bitmap(this.Width, this.Height);
                activeImage = new Bitmap(this.Width, this.Height);
                disableImage = new Bitmap(this.Width, this.Height);

                ReSizeImage(image, Resources.ImagesManager.NumericKeypad);
                ReSizeImage(activeImage, Resources.ImagesManager.NumericKeypadActive);
                ReSizeImage(disableImage, Resources.ImagesManager.NumericKeypadDisable);
            }
            else
            {
                // Without scaling, the cells are copied so the static arrays are never written.
                Array.Copy(CellWidthArray, widthArray, widthArray.Length);
                Array.Copy(CellHeightArray, heightArray, heightArray.Length);
            }

            Point p = new Point(0, 0);
            // x and y hold column left edges and row top edges as running sums; unscaled, x is 0,
            // 130, 260, 390, 520 and y is 0, 80, 160, 240.
            int[] x = new int[5];
            x[0] = p.X;
            for (int i = 1; i < widthArray.Length; i++)
            {
                x[i] = x[i - 1] + widthArray[i];
            }

            int[] y = new int[4];
            y[0] = p.Y;
            for (int i = 1; i < heightArray.Length; i++)
            {
                y[i] = y[i - 1] + heightArray[i];
            }

            // 设置按钮位置
            int index;
            // Digits 1 to 9 fill the left three columns row by row: i = 4 (key "5") gives column 4
            // % 3 = 1 and row 4 / 3 = 1.
            for (int i = 0; i < 9; i++)
            {
                index = i % 3;
                int yIndex = i / 3;
                _buttons[i].ClientRectangle = new Rectangle(x[index], y[yIndex], widthArray[index], heightArray[yIndex]);
            }

            // Bottom row: "0" in the middle column with +/- to its left and the point to its
            // right. Clear and Back take the top of the two right columns, with Left and Right
            // below them.
            _buttons[9].ClientRectangle = new Rectangle(x[1], y[3], widthArray[1], heightArray[3]);
            _buttons[10].ClientRectangle = new Rectangle(x[0], y[3], widthArray[0], heightArray[3]);
            _buttons[11].ClientRectangle = new Rectangle(x[2], y[3], widthArray[2], heightArray[3]);
            _buttons[12].ClientRectangle = new Rectangle(x[4], y[0], widthArray[4], heightArray[0]);
            _buttons[13].ClientRectangle = new Rectangle(x[3], y[0], widthArray[3], heightArray[0]);
            _buttons[16].ClientRectangle = new Rectangle(x[3], y[1], widthArray[3], heightArray[1]);
            _buttons[17].ClientRectangle = new Rectangle(x[4], y[1], widthArray[4], heightArray[1]);
            // Exp and Enter each span rows 2 and 3, so their height is the sum of those two row
            // heights, 160 pixels unscaled.
            int w4 = heightArray[2] + heightArray[3];
            _buttons[15].ClientRectangle = new Rectangle(x[3], y[2], widthArray[3], w4);
            _buttons[14].ClientRectangle = new Rectangle(x[4], y[2], widthArray[4], w4);
        }

        /// <summary>
        /// Stretches the whole source onto the whole target, so the target keeps its size and the
        /// source's aspect ratio is not kept.
        /// </summary>
        private void ReSizeImage(Image target, Image source)
        {
            Graphics g = Graphics.FromImage(target);
            g.DrawImage(source, new Rectangle(0, 0, target.Width, target.Height), new Rectangle(0, 0, source.Width, source.Height), GraphicsUnit.Pixel);
            g.Dispose();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _activeIndex = -1;
            // Drawn straight to the screen with CreateGraphics rather than through OnPaint, so the
            // pressed look lasts until mouse up or the next full repaint.
            Graphics g = CreateGraphics();
            for (int i = 0; i < _buttons.Length; i++)
            {
                // The test includes the right and bottom edges, so a point on a shared border goes
                // to whichever key comes first in _buttons.
                if (e.X >= _buttons[i].ClientRectangle.Left)
                {
                    if (e.X <= _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                    {
                        if (e.Y >= _buttons[i].ClientRectangle.Top)
                        {
                            if (e.Y <= _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                            {
                                _activeIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            // A press on a disabled key still records _activeIndex but draws nothing, and mouse up
            // will not fire it.
            if (_activeIndex >= 0 && _buttons[_activeIndex].Enabled)
            {
                Rectangle rect = _buttons[_activeIndex].ClientRectangle;
                // The patch starts one pixel left of the key and is one pixel wider and taller;
                // source and destination rectangles are equal, so the pressed image must match the
                // control's size.
                Rectangle rect1 = new Rectangle(rect.Left - 1, _buttons[_activeIndex].ClientRectangle.Y, _buttons[_activeIndex].ClientRectangle.Width + 1, _buttons[_activeIndex].ClientRectangle.Height + 1);
                g.DrawImage(ActiveImage, rect1, rect1, GraphicsUnit.Pixel);
            }

            g.Dispose();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int mouseUpIndex = -1;
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (e.X >= _buttons[i].ClientRectangle.Left)
                {
                    if (e.X <= _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                    {
                        if (e.Y >= _buttons[i].ClientRectangle.Top)
                        {
                            if (e.Y <= _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height)
                            {
                                mouseUpIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            // A key fires only if the release lands on the key that was pressed; sliding off
            // cancels it.
            if (_activeIndex >= 0 && _activeIndex == mouseUpIndex && _buttons[_activeIndex].Enabled)
            {
                OnBtnClicked(_buttons[_activeIndex]);
            }

            // The normal image is redrawn over the same patch whether or not the key fired,
            // undoing the pressed look.
            if (_activeIndex >= 0 && _buttons[_activeIndex].Enabled)
            {
                Graphics g = CreateGraphics();
                Rectangle rect = _buttons[_activeIndex].ClientRectangle;
                Rectangle rect1 = new Rectangle(rect.Left - 1, _buttons[_activeIndex].ClientRectangle.Y, _buttons[_activeIndex].ClientRectangle.Width + 1, _buttons[_activeIndex].ClientRectangle.Height + 1);
                g.DrawImage(Image, rect1, rect1, GraphicsUnit.Pixel);
                g.Dispose();
            }
        }

        private void OnBtnClicked(NumericButton numericButton)
        {
            // Enter raises OnPadEnter with no key data; every other key, including Back, Clear and
            // the arrows, goes to OnPadKeyPressed with its label and Keys value.
            if (numericButton.Enabled)
            {
                Utils.TouchingSound();
                if (numericButton.Key == Keys.Enter)
                {
                    if (padEnterHandler != null)
                    {
                        padEnterHandler(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (padKeyPressedHandler != null)
                    {
                        padKeyPressedHandler(numericButton.Text, numericButton.Key);
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(bitmap);

            // 设置显示区域
            Region region = new Region(this.ClientRectangle);
            graphics.Clip = region;
            // The keypad background color is cleared first, then the normal image is stretched
            // over the whole control.
            graphics.Clear(ThemesManager.Theme.NumericKeyPadBackClr);

            // 绘制按钮图像
            graphics.DrawImage(Image, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);

            for (int i = 0; i < _buttons.Length; i++)
            {
                if (!_buttons[i].Enabled)
                {
                    Rectangle rect = _buttons[i].ClientRectangle;
                    Rectangle rect1 = new Rectangle(rect.Left, _buttons[i].ClientRectangle.Y, _buttons[i].ClientRectangle.Width, _buttons[i].ClientRectangle.Height);
                    // Disabled keys are covered with the same region of the disabled image,
                    // without the one-pixel widening used for presses.
                    graphics.DrawImage(disableImage, rect1, rect1, GraphicsUnit.Pixel);
                }
            }

            e.Graphics.DrawImage(bitmap, 0, 0);
            graphics.Dispose();
            bitmap.Dispose();
            region.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private OnPadEnterEventHandler padEnterHandler;
        /// <summary>
        /// Custom accessors keep the handlers in private delegate fields that OnBtnClicked invokes
        /// directly.
        /// </summary>
        public event OnPadEnterEventHandler OnPadEnter
        {
            add
            {
                this.padEnterHandler += value;
            }
            remove
            {
                this.padEnterHandler -= value;
            }
        }

        private OnKeyboardClickEventHander padKeyPressedHandler;
        public event OnKeyboardClickEventHander OnPadKeyPressed
        {
            add
            {
                this.padKeyPressedHandler += value;
            }
            remove
            {
                this.padKeyPressedHandler -= value;
            }
        }

        /// <summary>
        /// Hides the inherited Text with a private property that always returns an empty string.
        /// </summary>
        private string Text { get { return string.Empty; } }

        private Image Image
        {
            get { return image; }
            set { image = value; }
        }

        private bool ShouldSerializeImage()
        {
            return this.Image != null;
        }

        private Image ActiveImage
        {
            get { return activeImage; }
            set { activeImage = value; }
        }

        private bool ShouldSerializeActiveImage()
        {
            return this.activeImage != null;
        }

        /// <summary>
        /// Assigning a style refreshes the control and is the only place that enables or disables
        /// the sign and point keys.
        /// </summary>
        TextStyle _PadStyle;
        public TextStyle Style
        {
            get { return _PadStyle; }
            set
            {
                _PadStyle = value;
                // Integer and Password disable +/-, point and Exp; IPAddress allows only the
                // point; any other style enables all three. Whichever of Style and IsScientificNum
                // is set last decides the Exp key.
                if (value == TextStyle.Integer || value == TextStyle.Password)
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = false;
                    _buttons[15].Enabled = false;
                }
                else if (value == TextStyle.IPAddress)
                {
                    _buttons[10].Enabled = false;
                    _buttons[11].Enabled = true;
                    _buttons[15].Enabled = false;
                }
                else
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = true;
                    _buttons[15].Enabled = true;
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// Double is treated as the designer default and is not written.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return Style != TextStyle.Double;
        }

        bool isScientificNum = false;
        public bool IsScientificNum
        {
            get { return isScientificNum; }
            set
            {
                isScientificNum = value;
                // Only the Exp key follows this flag, and the setter repaints even when the value
                // is unchanged.
                _buttons[15].Enabled = value;
                this.Refresh();
            }
        }

        private bool ShouldSerializeIsScientificNum()
        {
            return IsScientificNum;
        }

        private bool isExponent
        {
            get { return Text.Contains("E"); }
        }

        /// <summary>
        /// Exceptions while releasing are swallowed, and base.Dispose always runs from the finally
        /// block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The images are only dereferenced here, not disposed.
                    image = null;
                    activeImage = null;
                    disableImage = null;

                    if (_buttons != null)
                    {
                        foreach (var item in _buttons)
                        {
                            if (item != null)
                            {
                                item.Dispose();
                            }
                        }
                        // After each key is disposed, the array is cleared and then released.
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
    }
}
