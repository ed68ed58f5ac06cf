/*
 * A label that, outside design mode, renders itself into a Frame bitmap in OnDrawFrameBuffer;
 * OnPaint then copies only the invalidated part of that Frame to the screen. When
 * LocalizableTextKeyword is set, the text comes from a lookup with that keyword, falling back to
 * the plain text. Layout either follows Alignment with single-line text, or with
 * IsNumericTextAlign draws the first character in a fixed sign slot so the digits of signed
 * numbers line up. The text brushes are kept across frames, and the ForeColor and Enabled setters
 * drop the foreground brush so it is rebuilt in the current color.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows.XForms
{
    public class XLabel : XControl
    {
        #region IsNumericTextAlign
        /// <summary>
        /// When true, OnDrawFrameBuffer uses the sign-slot layout instead of positioning by
        /// Alignment.
        /// </summary>
        private bool _IsNumericTextAlign;
        [DefaultValue(false)]
        public bool IsNumericTextAlign
        {
            get { return _IsNumericTextAlign; }
            set { _IsNumericTextAlign = value; }
        }
        #endregion

        #region Alignment
        /// <summary>
        /// This and the following appearance properties only store their value; nothing here
        /// triggers a redraw.
        /// </summary>
        private LANTAFEN.Windows.Forms.Alignment alignment = Alignment.TopLeft;
        public LANTAFEN.Windows.Forms.Alignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }
        #endregion

        #region Text
        /// <summary>
        /// This string is displayed on the control.
        /// </summary>
        new public string Text
        {
            // A non-empty keyword takes precedence; when the lookup returns null or empty, the
            // stored base text is shown instead.
            get
            {
                if (!string.IsNullOrEmpty(LocalizableTextKeyword))
                {
                    string localizeString = StringsManager.GetString(LocalizableTextKeyword);
                    if (!string.IsNullOrEmpty(localizeString))
                    {
                        return localizeString;
                    }
                }
                return base.Text;
            }
            set { base.Text = value; }
        }
        #endregion

        #region Border
        private bool _border;
        public bool Border
        {
            get { return _border; }
            set { _border = value; }
        }
        #endregion

        #region Transparent
        private bool _transparent;
        public bool Transparent
        {
            get { return _transparent; }
            set { _transparent = value; }
        }
        #endregion

        #region BorderColor
        Color borderColor = Color.Black;
        /// <summary>
        /// This property is private, so only the constructor sets it, to the theme's light line
        /// color.
        /// </summary>
        private Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
            }
        }
        #endregion

        #region BorderWidth
        int borderWidth = 1;
        public int BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }
        #endregion

        public XLabel()
            : base()
        {
            this.IsNotifyParent = true;
            BackColor = ThemesManager.Theme.WorkspaceBackClr;
            ForeColor = ThemesManager.Theme.InfoTextClr;
            BorderColor = ThemesManager.Theme.LightLineClr;
        }

        #region Click
        /// <summary>
        /// Handlers are kept in this private field, so OnClick decides whether to raise them.
        /// </summary>
        private EventHandler _Click;
        public event EventHandler Click
        {
            add
            {
                _Click += value;
            }
            remove
            {
                _Click -= value;
            }
        }

        /// <summary>
        /// A locked label or one without handlers neither plays the touch sound nor raises Click;
        /// base.OnClick is not called.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!base.Locked && _Click != null)
            {
                Utils.TouchingSound();
                _Click(this, e);
            }
        }
        #endregion

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            // On a real change the foreground brush is dropped so OnDrawFrameBuffer creates it
            // again; the disabled brush is kept.
            set
            {
                if (base.Enabled != value)
                {
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }
                    base.Enabled = value;
                }
            }
        }

        /// <summary>
        /// This property hides the base property, so the brush is reset only when the color is
        /// assigned through XLabel.
        /// </summary>
        new public Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (base.ForeColor != value)
                {
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }
                    base.ForeColor = value;
                }
            }
        }

        private Brush _foreBrush;
        private Brush _textDisableBrush;
        /// <summary>
        /// Clearing _Click releases the references to subscribers; base.Dispose runs in finally
        /// even if the cleanup here throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (_foreBrush != null)
                    {
                        _foreBrush.Dispose();
                        _foreBrush = null;
                    }

                    if (_textDisableBrush != null)
                    {
                        _textDisableBrush.Dispose();
                        _textDisableBrush = null;
                    }

                    if (_Click != null)
                    {
                        _Click = null;
                    }
                }
            }
            catch { }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!XControl.IsDesignMode)
            {
                // The source rectangle is the clip rectangle, drawn at the clip origin, so a
                // partial invalidation repaints the matching part of the frame.
                e.Graphics.DrawImage(Frame, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle, GraphicsUnit.Pixel);
                return;
            }
            // Design-time drawing ignores Alignment and IsNumericTextAlign and centers the text
            // horizontally and vertically.
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (Border)
            {
                Pen p = new Pen(BorderColor, BorderWidth);
                GraphicsHelper.DrawRectangle(g, p, ClientRectangle);
            }

            SizeF s = g.MeasureString(Text, Font);
            StringFormat f = new StringFormat();
            f.Alignment = StringAlignment.Center;
            g.DrawString(Text, Font, new SolidBrush(ForeColor), new Rectangle(0, (int)(Height - s.Height) / 2, Width, (int)s.Height), f);
        }

        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            // A new Frame bitmap of the control size is created on every call; the Graphics for it
            // is disposed at the end, and the Frame is kept for OnPaint.
            Frame = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(Frame);
            if (Transparent)
            {
                // Transparent only fills with the parent's back color; nothing from a parent image
                // is copied.
                g.Clear(Parent.BackColor);
            }
            else
            {
                g.Clear(BackColor);
            }

            if (Border)
            {
                Pen p = new Pen(BorderColor, BorderWidth);
                GraphicsHelper.DrawRectangle(g, p, ClientRectangle);
            }

            string displayString = Text;
            if (!string.IsNullOrEmpty(displayString))
            {
                Rectangle r = ClientRectangle;

                if (_foreBrush == null)
                {
                    _foreBrush = new SolidBrush(ForeColor);
                }
                if (_textDisableBrush == null)
                {
                    // Created once from the theme's disabled text color and kept until Dispose.
                    _textDisableBrush = new SolidBrush(ThemesManager.Theme.DisabledTextClr);
                }
                if (!IsNumericTextAlign)
                {
                    HorizontalAlignment ha = GraphicsHelper.HorizonAlign(Alignment);
                    VerticalAlignment va = GraphicsHelper.VerticalAlign(Alignment);

                    int left;
                    int top;
                    Size s = SelreFen.OS.Native.MeasureString(Handle, displayString, r, this.Font);
                    StringFormat f = new StringFormat();
                    f.FormatFlags = StringFormatFlags.NoWrap;
                    if (ha == HorizontalAlignment.Center)
                    {
                        f.Alignment = StringAlignment.Center;
                        // Margins are 2 px on each side, and a negative left (text wider than the
                        // control) is clamped to 0. Example: a 100 px wide control with centered
                        // 40 px text gives left = 30.
                        left = (r.Width - s.Width) / 2;
                    }
                    else if (ha == HorizontalAlignment.Left)
                    {
                        f.Alignment = StringAlignment.Near;
                        left = 2;
                    }
                    else
                    {
                        f.Alignment = StringAlignment.Far;
                        left = r.Width - s.Width - 2;
                    }
                    if (left < 0)
                    {
                        left = 0;
                    }
                    f.LineAlignment = StringAlignment.Near;
                    if (va == VerticalAlignment.Middle)
                    {
                        top = (r.Height - s.Height) / 2;
                    }
                    else if (va == VerticalAlignment.Top)
                    {
                        top = 2;
                    }
                    else
                    {
                        top = r.Height - s.Height - 2;
                    }

                    // The drawing rectangle is the measured size with its width capped at the
                    // client width, so NoWrap text is cut at the control's edge.
                    r = new Rectangle(r.Left + left, r.Top + top, r.Width > s.Width ? s.Width : r.Width, s.Height);
                    g.DrawString(Text, Font, Enabled ? _foreBrush : _textDisableBrush, r, f);
                }
                else
                {
                    // The first character always becomes the sign slot: a value without a leading
                    // space or minus gets a space prepended, so "5" becomes " 5" while "-5" stays
                    // as it is.
                    if (!displayString.StartsWith(" ") && !displayString.StartsWith("-"))
                    {
                        displayString = " " + displayString;
                    }
                    float spaceChWidth = g.MeasureString(" ", this.Font).Width;
                    float negChWidth = g.MeasureString("-", this.Font).Width;
                    float symbolWidth = spaceChWidth > negChWidth ? spaceChWidth : negChWidth;
                    // Widths are measured again on every frame. The visible width is the full
                    // measured width, minus the real first glyph, plus one uniform symbolWidth
                    // slot.
                    float strWidth = g.MeasureString(displayString, this.Font).Width - (displayString[0] == '-' ? negChWidth : spaceChWidth);
                    strWidth += symbolWidth;

                    float x = 0;
                    float y = 0;
                    // TopLeft starts 4 px in and TopCenter centers the string; every other
                    // Alignment value is flush right with no margin. The vertical position is
                    // always centered, whatever the Alignment.
                    if (this.Alignment == Alignment.TopLeft)
                    {
                        x = 4;
                    }
                    else if (this.Alignment == Alignment.TopCenter)
                    {
                        Rectangle clientRect = this.ClientRectangle;
                        x = (clientRect.Width - strWidth) / 2;
                    }
                    else
                    {
                        Rectangle clientRect = this.ClientRectangle;
                        x = clientRect.Width - strWidth;
                    }
                    y = (this.ClientRectangle.Height - g.MeasureString(displayString, this.Font).Height) / 2;

                    // The sign is drawn at x and the remainder one slot further right, so the
                    // digits begin at the same x whether the sign is a space or a minus.
                    g.DrawString(displayString[0].ToString(), this.Font, Enabled ? _foreBrush : _textDisableBrush, x, y);
                    g.DrawString(displayString.Substring(1, displayString.Length - 1), this.Font, Enabled ? _foreBrush : _textDisableBrush, x + symbolWidth, y);
                }
            }
            // Only the Graphics is released; Frame stays as the cached image that OnPaint copies.
            g.Dispose();
        }
    }
}
