using System;
using System.Collections.Generic;
using System.Drawing;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// List item showing the selected option on the right; a tap opens a menu of the options
    /// below the item, and tapping one selects it.
    /// </summary>
    public class ucListComboItem : ucListOptionsItem
    {
        private const int OptionHeight = 60;

        private Rectangle ComboRectangle
        {
            get { return new Rectangle(Width / 2, 10, Width / 2 - 10, Height - 20); }
        }

        protected override void DrawOptions(Graphics g)
        {
            Rectangle rect = ComboRectangle;
            using (Brush back = new SolidBrush(ThemesManager.Theme.ListComboItemOptionsBackColor))
                g.FillRectangle(back, rect);
            string text = SelectedIndex >= 0 && SelectedIndex < OptionsTexts.Length ? OptionText(SelectedIndex) : string.Empty;
            GraphicsHelper.DrawString(g, text, Font, Enabled ? ThemesManager.Theme.HighlightTextClr : ThemesManager.Theme.DisabledTextClr,
                new Rectangle(rect.Left, rect.Top, rect.Width - 40, rect.Height), Alignment.MiddleRight, true);
            int x = rect.Right - 30, y = rect.Top + rect.Height / 2 - 5;
            using (Brush arrow = new SolidBrush(ThemesManager.Theme.InfoTextClr))
                g.FillPolygon(arrow, new Point[] { new Point(x, y), new Point(x + 20, y), new Point(x + 10, y + 10) });
        }

        protected override bool OnOptionTapped(Point point)
        {
            if (!ComboRectangle.Contains(point))
                return false;

            ucMenu menu = new ucMenu();
            int width = ComboRectangle.Width;
            for (int i = 0; i < OptionsTexts.Length; i++)
            {
                ucRadioItem option = new ucRadioItem();
                option.Location = new Point(0, i * OptionHeight);
                option.Size = new Size(width, OptionHeight);
                option.Font = Font;
                option.Text = OptionText(i);
                option.TextAlignment = Alignment.MiddleLeft;
                option.Tag = i;
                option.Parent = menu;
                option.Checked = i == SelectedIndex;
                option.Click += delegate(object sender, EventArgs e)
                {
                    SelectedIndex = (int)((ucRadioItem)sender).Tag;
                    menu.Close();
                };
            }
            menu.PresetWidth = width;
            menu.Size = new Size(width, OptionsTexts.Length * OptionHeight);
            menu.Location = PointToScreen(new Point(ComboRectangle.Left, Height));
            menu.Deactivate += delegate { menu.Close(); };
            menu.Owner = FindForm();
            menu.Show();
            return true;
        }
    }
}
