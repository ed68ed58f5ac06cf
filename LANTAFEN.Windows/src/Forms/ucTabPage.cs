using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// A page of a ucTabControl; its head shows TitleText, or the text of
    /// LocalizableTitleKeyword when StringsManager has one.
    /// </summary>
    public class ucTabPage : ucPanel
    {
        private string titleText = string.Empty;
        public string TitleText
        {
            get
            {
                if (!string.IsNullOrEmpty(LocalizableTitleKeyword))
                {
                    string text = StringsManager.GetString(LocalizableTitleKeyword);
                    if (!string.IsNullOrEmpty(text))
                        return text;
                }
                return titleText;
            }
            set
            {
                titleText = value;
                if (Parent != null)
                    Parent.Invalidate();
            }
        }

        public string LocalizableTitleKeyword { get; set; }
    }
}
