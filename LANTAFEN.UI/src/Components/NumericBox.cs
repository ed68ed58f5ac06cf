namespace LANTAFEN.UI.Components
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Full-screen numeric keypad. Enter (or the OK button) accepts the typed number only when it
    /// lies within LowLimit..HighLimit (NaN: no limit); otherwise Message turns red and the box
    /// stays open. Value holds the accepted number.
    /// </summary>
    public class NumericBox : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucTextBox txtValue = new ucTextBox();
        private ucLabel lblMessage = new ucLabel();
        private ucNumericKeyPad keypad = new ucNumericKeyPad();
        private double value = double.NaN;
        private int decimals = 4;
        /// <summary>
        /// The first key replaces the value shown at the start.
        /// </summary>
        private bool replaceText = true;

        public NumericBox()
        {
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += delegate { Accept(); };

            txtValue.Location = new Point(40, 90);
            txtValue.Size = new Size(1080, 70);
            txtValue.Parent = this;

            lblMessage.Location = new Point(40, 165);
            lblMessage.Size = new Size(1080, 40);
            lblMessage.Alignment = Alignment.MiddleLeft;
            lblMessage.ForeColor = ThemesManager.Theme.InfoTextClr;
            lblMessage.Parent = this;

            // Half the keypad image, as the keypad lays its keys out over it.
            keypad.Location = new Point(310, 215);
            keypad.Parent = this;
            keypad.Size = new Size(540, 263);
            keypad.OnPadKeyPressed += keypad_OnPadKeyPressed;
            keypad.OnPadEnter += delegate { Accept(); };

            LowLimit = double.NaN;
            HighLimit = double.NaN;
            Style = TextStyle.Double;
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public double LowLimit { get; set; }

        public double HighLimit { get; set; }

        /// <summary>
        /// Digits after the point in ValueText; Integer style shows none.
        /// </summary>
        public int Decimals
        {
            get { return Style == TextStyle.Integer ? 0 : decimals; }
            set { decimals = value; }
        }

        public TextStyle Style
        {
            get { return keypad.Style; }
            set { keypad.Style = value; }
        }

        public bool IsScientificNum
        {
            get { return keypad.IsScientificNum; }
            set { keypad.IsScientificNum = value; }
        }

        public double Value
        {
            get { return value; }
            set
            {
                this.value = value;
                txtValue.Text = ValueText;
                replaceText = true;
            }
        }

        public string ValueText
        {
            get { return FormParts.Format(value, Decimals); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (replaceText)
                txtValue.Text = ValueText;
        }

        private void keypad_OnPadKeyPressed(string key, Keys code)
        {
            string text = replaceText || txtValue.TextSelected ? string.Empty : txtValue.Text;
            replaceText = false;
            switch (code)
            {
                case Keys.Back:
                    text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
                    break;
                case Keys.Clear:
                    text = string.Empty;
                    break;
                case Keys.Subtract:
                    text = text.StartsWith("-") ? text.Substring(1) : "-" + text;
                    break;
                case Keys.Decimal:
                    if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
                        text += ".";
                    break;
                case Keys.E:
                    if (text.IndexOf('E') < 0)
                        text += "E";
                    break;
                case Keys.Left:
                case Keys.Right:
                    break;
                default:
                    text += key;
                    break;
            }
            txtValue.Text = text;
        }

        private void Accept()
        {
            double typed;
            if (!double.TryParse(txtValue.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out typed)
                || (!double.IsNaN(LowLimit) && typed < LowLimit) || (!double.IsNaN(HighLimit) && typed > HighLimit))
            {
                lblMessage.ForeColor = ThemesManager.Theme.ErrorTextClr;
                if (string.IsNullOrEmpty(lblMessage.Text))
                    lblMessage.Text = StringsManager.GetString("LANTAFEN_Calibration_NotNumber");
                lblMessage.Invalidate();
                return;
            }
            value = typed;
            DialogResult = DialogResult.OK;
        }
    }
}
