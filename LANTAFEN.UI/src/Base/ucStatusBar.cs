namespace LANTAFEN.UI.Base
{
    using System;
    using System.Drawing;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Normal: the bar of the main screen; Simple: the bar an application's window borrows.
    /// </summary>
    public enum StatusBarStyle
    {
        Normal,
        Simple
    }

    /// <summary>
    /// The one status bar of the program (1280 x 80) along the top of the screen: the title, the
    /// lock button (locks and unlocks the screen) and a settings button that applications show.
    /// An application moves it into its window (Parent, Location) and puts it back afterwards.
    /// </summary>
    public class ucStatusBar : ucPanel
    {
        private static ucStatusBar entity;

        public ucLabel lbTitle = new ucLabel();
        public ucButton btnSettings = new ucButton();
        public ucButton btnLock = new ucButton();
        private StatusBarStyle style = StatusBarStyle.Normal;

        private ucStatusBar()
        {
            this.Size = new Size(1280, 80);
            this.BackColor = ThemesManager.Theme.BackColor;

            lbTitle.Location = new Point(100, 0);
            lbTitle.Size = new Size(880, 78);
            lbTitle.Font = new Font("Lucida Sans Unicode", 24f, FontStyle.Bold);
            lbTitle.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lbTitle.Alignment = Alignment.MiddleCenter;
            lbTitle.Parent = this;

            btnLock.Location = new Point(0, 0);
            btnLock.Size = new Size(100, 78);
            btnLock.Image = ImagesManager.MainScreen_Lock;
            btnLock.TransParent = true;
            btnLock.Tapped += btnLock_Tapped;
            btnLock.Parent = this;

            btnSettings.Location = new Point(1065, 12);
            btnSettings.Size = new Size(100, 56);
            btnSettings.Image = ImagesManager.MainScreen_Setting;
            btnSettings.TransParent = true;
            btnSettings.Visible = false;
            btnSettings.Parent = this;
        }

        public static ucStatusBar Entity
        {
            get
            {
                if (entity == null)
                    entity = new ucStatusBar();
                return entity;
            }
        }

        /// <summary>
        /// Simple puts the title at the left, next to the lock button.
        /// </summary>
        public StatusBarStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                lbTitle.Alignment = value == StatusBarStyle.Simple ? Alignment.MiddleLeft : Alignment.MiddleCenter;
                lbTitle.Invalidate();
            }
        }

        private void btnLock_Tapped(object sender, EventArgs e)
        {
            ScreenLocker.Entity.Locked = !ScreenLocker.Entity.Locked;
        }
    }
}
