namespace LANTAFEN.UI.Components
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The buttons a tool bar of Style System offers to end its dialog.
    /// </summary>
    public enum TitleButtons
    {
        /// <summary>
        /// The top button closes the dialog with Cancel, the bottom one with OK.
        /// </summary>
        Close,
        /// <summary>
        /// Only the top button, closing with Cancel.
        /// </summary>
        None,
        /// <summary>
        /// Only the top button, showing OK and closing with OK.
        /// </summary>
        OK,
        /// <summary>
        /// Only the top button, showing Back and closing with Cancel.
        /// </summary>
        Back,
        /// <summary>
        /// Only the bottom button, closing with OK.
        /// </summary>
        Alone
    }

    /// <summary>
    /// Where a tool bar stands and which of its own buttons it shows.
    /// </summary>
    public enum ToolBarStyle
    {
        /// <summary>
        /// A dialog's bar: top and bottom buttons as TitleButtons says, laid out over its size.
        /// </summary>
        System,
        /// <summary>
        /// A bar under the status bar (720 high) with the bottom button only.
        /// </summary>
        Right,
        RightBottom,
        Three,
        /// <summary>
        /// A bar under the status bar (720 high) with the caller's buttons only.
        /// </summary>
        Vertical
    }

    /// <summary>
    /// The column of tool buttons at the right edge of a dialog (120 x 800): TopButton at the top,
    /// BottomButton at the bottom, the caller's buttons in between. Each of the two closes the
    /// form with its DialogResult (ucButton sets it on the form when tapped).
    /// </summary>
    public class ucToolBar : ucPanel
    {
        private const int ButtonSize = 100;

        private ucToolButton topButton;
        private ucToolButton bottomButton;
        private TitleButtons titleButtons = TitleButtons.Close;
        private ToolBarStyle style = ToolBarStyle.System;

        public ucToolBar()
        {
            topButton = NewButton(StringsManager.GetString("LANTAFEN_Cancel"), ImagesManager.Cancel, DialogResult.Cancel);
            bottomButton = NewButton(StringsManager.GetString("LANTAFEN_Ok"), ImagesManager.Ok, DialogResult.OK);
            this.Size = new Size(120, 800);
        }

        public ucToolButton TopButton
        {
            get { return topButton; }
        }

        public ucToolButton BottomButton
        {
            get { return bottomButton; }
        }

        public TitleButtons TitleButtons
        {
            get { return titleButtons; }
            set
            {
                titleButtons = value;
                bool okTop = value == TitleButtons.OK;
                topButton.Image = okTop ? ImagesManager.Ok : value == TitleButtons.Back ? ImagesManager.Back : ImagesManager.Cancel;
                topButton.Text = StringsManager.GetString(okTop ? "LANTAFEN_Ok" : "LANTAFEN_Cancel");
                topButton.DialogResult = okTop ? DialogResult.OK : DialogResult.Cancel;
                ShowButtons();
            }
        }

        public ToolBarStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                if (value != ToolBarStyle.System)
                    this.Height = 720;
                ShowButtons();
            }
        }

        private void ShowButtons()
        {
            bool system = style == ToolBarStyle.System;
            topButton.Visible = system && titleButtons != TitleButtons.Alone;
            bottomButton.Visible = system ? titleButtons == TitleButtons.Close || titleButtons == TitleButtons.Alone
                                          : style != ToolBarStyle.Vertical;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int left = (this.Width - ButtonSize) / 2;
            topButton.Location = new Point(left, 5);
            bottomButton.Location = new Point(left, this.Height - ButtonSize - 5);
        }

        private ucToolButton NewButton(string text, Image image, DialogResult result)
        {
            ucToolButton button = new ucToolButton();
            button.Size = new Size(ButtonSize, ButtonSize);
            button.Text = text;
            button.Image = image;
            button.TransParent = true;
            button.DialogResult = result;
            button.Parent = this;
            return button;
        }
    }
}
