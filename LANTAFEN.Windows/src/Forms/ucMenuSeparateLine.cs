/*
 * Draws a 2-pixel-high rule in the theme's separator color between menu items, ignores clicks, and
 * forces any height set through its Size property back to 2.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;

    /// <summary>
    /// 菜单分隔线(在手机等小屏幕设备上使用)
    /// </summary>
    public class ucMenuSeparateLine : ucBaseControl
    {
        /// <summary>
        /// Captured once when the type is first used, so a later theme change does not recolor
        /// lines.
        /// </summary>
        static Color lineClr = ThemesManager.Theme.MenuSeparateLineClr;

        public new Size Size
        {
            get { return base.Size; }
            set { if (value.Height != 2) value.Height = 2; base.Size = value; }
        }

        protected override void OnClick(EventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(ucMenuSeparateLine.lineClr);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public ucMenuSeparateLine()
        {
        }
    }
}
