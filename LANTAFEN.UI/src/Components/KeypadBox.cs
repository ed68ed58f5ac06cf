namespace LANTAFEN.UI.Components
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Full-screen keyboard editing PadText (at most MaxLength characters). Enter (or the OK
    /// button) accepts; an empty text only when IsEmptyable.
    /// </summary>
    public class KeypadBox : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucTextBox txtPad = new ucTextBox();
        private ucLabel lblMessage = new ucLabel();
        private ucKeypad keypad = new ucKeypad();

        public KeypadBox()
        {
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += delegate { Accept(); };

            txtPad.Location = new Point(40, 90);
            txtPad.Size = new Size(1080, 70);
            txtPad.Parent = this;

            lblMessage.Location = new Point(40, 165);
            lblMessage.Size = new Size(1080, 40);
            lblMessage.Alignment = Alignment.MiddleLeft;
            lblMessage.ForeColor = ThemesManager.Theme.ErrorTextClr;
            lblMessage.Parent = this;

            keypad.Location = new Point(0, 310);
            keypad.Parent = this;
            // Its keys are laid out when it is sized.
            keypad.Size = new Size(1160, 480);
            keypad.OnFullKeyboardClick += keypad_OnFullKeyboardClick;
            keypad.OnKeyboardEnter += Accept;

            IsEmptyable = true;
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public string PadText
        {
            get { return txtPad.Text; }
            set { txtPad.Text = value ?? string.Empty; }
        }

        public int MaxLength
        {
            get { return txtPad.MaxLength; }
            set { txtPad.MaxLength = value; }
        }

        public bool IsEmptyable { get; set; }

        private void keypad_OnFullKeyboardClick(char keyChar)
        {
            string text = txtPad.TextSelected ? string.Empty : txtPad.Text;
            if (keyChar == '\b')
                text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
            else if (keyChar == '\r')
            {
                Accept();
                return;
            }
            else if (text.Length < MaxLength)
                text += keyChar;
            txtPad.Text = text;
            lblMessage.Text = string.Empty;
        }

        private void Accept()
        {
            if (!IsEmptyable && string.IsNullOrEmpty(txtPad.Text))
            {
                lblMessage.Text = StringsManager.GetString("LANTAFEN_Calibration_NotNumber");
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
