namespace LANTAFEN.UI.Components
{
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The buttons a tool bar offers to end its dialog.
    /// </summary>
    public enum TitleButtons
    {
        /// <summary>
        /// The top button closes the dialog with Cancel, the bottom one with OK.
        /// </summary>
        Close,
        /// <summary>
        /// Only the bottom button closes the dialog (with OK); the top button closes nothing.
        /// </summary>
        Alone
    }

    /// <summary>
    /// The column of tool buttons at the right edge of a dialog (120 x 800): TopButton at the top,
    /// the OK button at the bottom.
    /// </summary>
    public class ucToolBar : ucPanel
    {
        private ucToolButton topButton;
        private ucToolButton bottomButton;
        private TitleButtons titleButtons = TitleButtons.Close;

        public ucToolBar()
        {
            this.Size = new Size(120, 800);
            topButton = NewButton(StringsManager.GetString("LANTAFEN_Cancel"), ImagesManager.Cancel, DialogResult.Cancel);
            topButton.Location = new Point(0, 0);
            bottomButton = NewButton(StringsManager.GetString("LANTAFEN_Ok"), ImagesManager.Ok, DialogResult.OK);
            bottomButton.Location = new Point(0, this.Height - bottomButton.Height);
        }

        public ucToolButton TopButton
        {
            get { return topButton; }
        }

        public TitleButtons TitleButtons
        {
            get { return titleButtons; }
            set
            {
                titleButtons = value;
                topButton.DialogResult = value == TitleButtons.Alone ? DialogResult.None : DialogResult.Cancel;
            }
        }

        private ucToolButton NewButton(string text, Image image, DialogResult result)
        {
            ucToolButton button = new ucToolButton();
            button.Size = new Size(120, 120);
            button.Text = text;
            button.Image = image;
            button.DialogResult = result;
            button.Parent = this;
            return button;
        }
    }
}
