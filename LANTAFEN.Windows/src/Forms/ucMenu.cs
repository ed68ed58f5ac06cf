using System;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Borderless pop-up window holding menu items. Show(owner, direction) keeps room for the
    /// arrow on the side the direction names (the _Menu*Offset margins, drawn by DrawArrow) and
    /// moves the items by it unless IsMenuItemsFixed; it is moved onto the screen where it would
    /// stand off it. Losing the focus, or a tap outside it, hides the menu.
    /// </summary>
    public class ucMenu : Form, IMessageFilter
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
            // As a pop-up menu, it stays on the screen.
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Location = new Point(Math.Max(screen.Left, Math.Min(Left, screen.Right - Width)), Math.Max(screen.Top, Math.Min(Top, screen.Bottom - Height)));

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

        // A tap outside the shown menu hides it too, as losing the focus does: a window without a
        // window manager is never deactivated.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                Application.AddMessageFilter(this);
            else
                Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == (int)SelreFen.OS.WM.LBUTTONDOWN && !Bounds.Contains(MousePosition))
                Hide();
            return false;
        }
    }
}
