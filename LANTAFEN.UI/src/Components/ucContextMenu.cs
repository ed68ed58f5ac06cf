namespace LANTAFEN.UI.Components
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Pop-up menu of one item per entry: the key names the item's string, the handler runs when
    /// the item is tapped (the menu then hides).
    /// </summary>
    public class ucContextMenu : ucMenu
    {
        private const int ItemWidth = 260;
        private const int ItemHeight = 60;

        public ucContextMenu(Dictionary<string, EventHandler> items)
        {
            int y = 1;
            foreach (KeyValuePair<string, EventHandler> entry in items)
            {
                ucMenuItem item = new ucMenuItem();
                item.AutoAdjustmentFont = true;
                item.Text = FormParts.Text(entry.Key);
                item.Location = new Point(6, y);
                item.Size = new Size(ItemWidth, ItemHeight);
                item.ClickedHandler = entry.Value;
                item.Parent = this;

                ucMenuSeparateLine line = new ucMenuSeparateLine();
                line.Location = new Point(6, y + ItemHeight);
                line.Size = new Size(ItemWidth, 2);
                line.Parent = this;
                y += ItemHeight + 2;
            }
            this.PresetWidth = ItemWidth + 12;
            this.Size = new Size(ItemWidth + 12, y);
        }

        protected override bool IsMenuItemsFixed
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the menu at its Location, under the control that opened it.
        /// </summary>
        public void Show(Control owner)
        {
            Show(owner, MenuPopupDirection.Downward);
        }
    }
}
