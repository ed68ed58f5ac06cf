/*
 * Builds a fixed popup menu from a caption-to-handler dictionary and sizes itself to fit. For each
 * entry it stacks one clickable item with a 2-pixel separator line under it. Callers can attach
 * any object and a master flag for their own use.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class ucCustomMenu : ucMenu
    {
        private Font MenuBigFont = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);

        public ucCustomMenu(Dictionary<string, EventHandler> menus, int width, int margin, int perItemHeight)
        {
            InitializeComponent();
            this.SuspendLayout();

            // Layout cursor. Each entry takes perItemHeight plus 2 pixels for its separator, so
            // three entries of height 40 end with y = 1 + 3 × 42 = 127, which becomes the menu
            // height.
            int y = 1;
            foreach (string name in menus.Keys)
            {
                ucMenuItem menuInfo = new ucMenuItem();
                menuInfo.AutoAdjustmentFont = true;
                menuInfo.ClickedHandler = null;
                menuInfo.Text = name;
                menuInfo.Location = new Point(6, y);
                menuInfo.Size = new Size(width, perItemHeight);
                menuInfo.Font = MenuBigFont;
                menuInfo.ClickedHandler = menus[name];
                menuInfo.Parent = this;


                // The separator sits directly under the item, at the item's height after its Size
                // has been applied.
                ucMenuSeparateLine line2 = new ucMenuSeparateLine();
                line2.Location = new Point(6, y + menuInfo.Height);
                line2.Size = new Size(width, 2);
                line2.Parent = this;

                y += perItemHeight + 2;
            }

            // The menu is the item width plus a margin on each side; for example, 150 + 2 × 15 =
            // 180.
            this.PresetWidth = width + margin * 2;
            this.Width = width + margin * 2;
            this.Height = y;

            this.ResumeLayout(false);
        }

        protected override bool IsMenuItemsFixed { get { return true; } }

        private object _bindingObject = null;
        public object BindingObject
        {
            get { return _bindingObject; }
            set { _bindingObject = value; }
        }

        private bool _isMaster = false;
        public bool IsMaster
        {
            get { return _isMaster; }
            set { _isMaster = value; }
        }
    }
}
