namespace LANTAFEN.UI.Components
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The instrument's message box: caption, icon, text and one button per answer, each closing
    /// the box with its DialogResult.
    /// </summary>
    public class IMessageBox : ucForm
    {
        protected ucLabel lblCaption = new ucLabel();
        protected ucLabel lblText = new ucLabel();
        private ucLabel lblIcon = new ucLabel();
        private int buttonCount;

        protected IMessageBox(string text, string caption, Image icon)
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(800, 400);
            this.Border = true;
            this.BackColor = ThemesManager.Theme.WorkspaceBackClr;

            lblCaption.Location = new Point(2, 2);
            lblCaption.Size = new Size(796, 60);
            lblCaption.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            lblCaption.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblCaption.Alignment = Alignment.MiddleLeft;
            lblCaption.Text = caption;
            lblCaption.Parent = this;

            lblIcon.Location = new Point(20, 90);
            lblIcon.Size = new Size(80, 80);
            lblIcon.Image = icon;
            lblIcon.Parent = this;

            lblText.Location = new Point(110, 70);
            lblText.Size = new Size(670, 220);
            lblText.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            lblText.Alignment = Alignment.MiddleLeft;
            lblText.Wrapped = true;
            lblText.Text = text;
            lblText.Parent = this;
        }

        /// <summary>
        /// A button at the next place from the right of the bottom row.
        /// </summary>
        protected ucButton AddButton(string text, DialogResult result)
        {
            ucButton button = new ucButton();
            button.Size = new Size(180, 70);
            button.Location = new Point(800 - 20 - (buttonCount + 1) * 195 + 15, 310);
            button.Text = text;
            button.DialogResult = result;
            button.Parent = this;
            buttonCount++;
            return button;
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (IMessageBox box = new IMessageBox(text, caption, IconImage(icon)))
            {
                List<DialogResult> results = new List<DialogResult>();
                switch (buttons)
                {
                    case MessageBoxButtons.OK: results.Add(DialogResult.OK); break;
                    case MessageBoxButtons.OKCancel: results.AddRange(new[] { DialogResult.OK, DialogResult.Cancel }); break;
                    case MessageBoxButtons.YesNo: results.AddRange(new[] { DialogResult.Yes, DialogResult.No }); break;
                    case MessageBoxButtons.YesNoCancel: results.AddRange(new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }); break;
                    case MessageBoxButtons.RetryCancel: results.AddRange(new[] { DialogResult.Retry, DialogResult.Cancel }); break;
                    case MessageBoxButtons.AbortRetryIgnore: results.AddRange(new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }); break;
                }
                results.Reverse();
                foreach (DialogResult result in results)
                    box.AddButton(ButtonText(result), result);
                return box.ShowDialog();
            }
        }

        private static string ButtonText(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK: return StringsManager.GetString("LANTAFEN_Ok");
                case DialogResult.Cancel: return StringsManager.GetString("LANTAFEN_Cancel");
                case DialogResult.Yes: return StringsManager.GetString("LANTAFEN_Yes");
                case DialogResult.No: return StringsManager.GetString("LANTAFEN_No");
                default: return result.ToString();
            }
        }

        private static Image IconImage(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return ImagesManager.MessageError;
                case MessageBoxIcon.Warning: return ImagesManager.MessageWarning;
                case MessageBoxIcon.Question: return ImagesManager.MessageQuestion;
                case MessageBoxIcon.Information: return ImagesManager.MessageInfo;
                default: return null;
            }
        }
    }
}
