namespace LANTAFEN.UI.Components
{
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// System is the smaller title of a small dialog (ucTinyForm).
    /// </summary>
    public enum TitleBarStyle
    {
        Normal,
        System
    }

    /// <summary>
    /// The title strip at the top of a dialog (1160 x 80): the title text, and a line along the
    /// bottom edge when BottomBorder is set. A LocalizableTitleKeyword names the title's string
    /// resource.
    /// </summary>
    public class ucTitleBar : ucLabel
    {
        private bool bottomBorder;
        private string localizableTitleKeyword = string.Empty;
        private TitleBarStyle style = TitleBarStyle.Normal;

        public ucTitleBar()
        {
            this.Size = new Size(1160, 80);
            this.Font = new Font("Lucida Sans Unicode", 24f, FontStyle.Bold);
            this.ForeColor = ThemesManager.Theme.HighlightTextClr;
        }

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public TitleBarStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                this.Font = new Font("Lucida Sans Unicode", value == TitleBarStyle.System ? 18f : 24f, FontStyle.Bold);
            }
        }

        public bool BottomBorder
        {
            get { return bottomBorder; }
            set
            {
                bottomBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Setting a key that is not empty sets the title to its string.
        /// </summary>
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value;
                if (!string.IsNullOrEmpty(value))
                    Title = StringsManager.GetString(value);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (bottomBorder)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.LineClr, 2f))
                {
                    e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
                }
            }
        }
    }
}
