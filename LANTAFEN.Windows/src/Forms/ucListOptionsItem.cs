using System;
using System.Drawing;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// List item with its head text on the left and a row of options on the right; tapping an
    /// option selects it (SelectedIndex) and raises OnOptionsSelectedChanged. An option shows the
    /// text of its LocalizeableOptionsTextKeywords entry when StringsManager has one, else its
    /// OptionsTexts entry.
    /// </summary>
    public class ucListOptionsItem : ucListItem
    {
        private string[] optionsTexts = new string[0];
        private int selectedIndex;

        public event OnOptionsSelectedChangedHandler OnOptionsSelectedChanged;

        public ucListOptionsItem()
        {
            ItemStyle = ListItemStyle.Custom;
            OnDrawItem += delegate(ucListItem item, Graphics g)
            {
                OnDrawListHead(g);
                DrawOptions(g);
            };
        }

        public string[] OptionsTexts
        {
            get { return optionsTexts; }
            set
            {
                optionsTexts = value ?? new string[0];
                Invalidate();
            }
        }

        public string[] LocalizeableOptionsTextKeywords { get; set; }

        public int OptionCount
        {
            get { return optionsTexts.Length; }
            set { Array.Resize(ref optionsTexts, value); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    Invalidate();
                    if (OnOptionsSelectedChanged != null)
                        OnOptionsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        protected string OptionText(int index)
        {
            string[] keywords = LocalizeableOptionsTextKeywords;
            if (keywords != null && index < keywords.Length && !string.IsNullOrEmpty(keywords[index]))
            {
                string text = StringsManager.GetString(keywords[index]);
                if (!string.IsNullOrEmpty(text))
                    return text;
            }
            return optionsTexts[index] ?? string.Empty;
        }

        private Rectangle OptionRectangle(int index)
        {
            int width = Math.Min(160, (Width / 2 - 10) / Math.Max(1, optionsTexts.Length));
            return new Rectangle(Width - 10 - (optionsTexts.Length - index) * width, 10, width, Height - 20);
        }

        protected virtual void DrawOptions(Graphics g)
        {
            using (Pen border = new Pen(ThemesManager.Theme.ButtonBorderClr))
            {
                for (int i = 0; i < optionsTexts.Length; i++)
                {
                    Rectangle rect = OptionRectangle(i);
                    bool selected = i == selectedIndex;
                    using (Brush back = new SolidBrush(selected ? ThemesManager.Theme.ButtonActivedBackClr : ThemesManager.Theme.ButtonBackClr))
                        g.FillRectangle(back, rect);
                    g.DrawRectangle(border, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    GraphicsHelper.DrawString(g, OptionText(i), Font, Enabled ? ThemesManager.Theme.HighlightTextClr : ThemesManager.Theme.DisabledTextClr,
                        rect, Alignment.MiddleCenter, true);
                }
            }
        }

        /// <summary>
        /// Selects the option under the point; false when there is none.
        /// </summary>
        protected virtual bool OnOptionTapped(Point point)
        {
            for (int i = 0; i < optionsTexts.Length; i++)
            {
                if (OptionRectangle(i).Contains(point))
                {
                    SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (Enabled && !Locked && OnOptionTapped(new Point(e.X, e.Y)))
            {
                Utils.TouchingSound();
                Active = false;
                return;
            }
            base.OnTap(e);
        }
    }
}
