using System;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Borderless pop-up window holding menu items. Show(owner, direction) keeps room for the
    /// arrow on the side the direction names (the _Menu*Offset margins, drawn by DrawArrow) and
    /// moves the items by it unless IsMenuItemsFixed. Losing the focus hides the menu.
    /// </summary>
    public class ucMenu : Form
    {
        protected int _MenuTopOffset;
        protected int _MenuBottomOffset;
        protected int _MenuLeftOffset;
        protected int _MenuRightOffset;
        protected MenuPopupDirection _PopupDirection;

        public ucMenu()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = ThemesManager.Theme.MenuBackClr;
        }

        public int MenuTopOffset
        {
            get { return _MenuTopOffset; }
        }

        public int MenuBottomOffset
        {
            get { return _MenuBottomOffset; }
        }

        public int MenuLeftOffset
        {
            get { return _MenuLeftOffset; }
        }

        public int MenuRightOffset
        {
            get { return _MenuRightOffset; }
        }

        /// <summary>
        /// Width of the menu without the arrow margins.
        /// </summary>
        public int PresetWidth { get; set; }

        /// <summary>
        /// True when the items stay where they are placed, whatever the arrow margins.
        /// </summary>
        protected virtual bool IsMenuItemsFixed
        {
            get { return false; }
        }

        public virtual void DrawArrow(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Shows the menu, owned by the form of owner (if any), with the arrow margin of the
        /// direction.
        /// </summary>
        public void Show(Control owner, MenuPopupDirection direction)
        {
            int left = 0, top = 0, right = 0;
            switch (direction)
            {
                case MenuPopupDirection.Right:
                case MenuPopupDirection.TopRightToLeft:
                    right = ImagesManager.Menu_ArrowRight.Width;
                    break;
                case MenuPopupDirection.Left:
                case MenuPopupDirection.TopLeftToRightHorizonal:
                    left = ImagesManager.Menu_ArrowLeft.Width;
                    break;
                default:
                    top = ImagesManager.Menu_Arrow.Height;
                    break;
            }
            int bodyWidth = PresetWidth > 0 ? PresetWidth : Width - _MenuLeftOffset - _MenuRightOffset;
            int bodyHeight = Height - _MenuTopOffset - _MenuBottomOffset;
            if (!IsMenuItemsFixed)
            {
                foreach (Control item in Controls)
                    item.Location = new Point(item.Left + left - _MenuLeftOffset, item.Top + top - _MenuTopOffset);
            }
            _PopupDirection = direction;
            _MenuLeftOffset = left;
            _MenuTopOffset = top;
            _MenuRightOffset = right;
            _MenuBottomOffset = 0;
            Size = new Size(bodyWidth + left + right, bodyHeight + top);

            Form ownerForm = owner != null ? owner.FindForm() : null;
            if (ownerForm != null && ownerForm != this)
                Owner = ownerForm;
            Show();
            BringToFront();
            Invalidate();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }
    }
}
