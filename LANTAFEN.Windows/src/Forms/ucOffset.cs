/*
 * Draws a themed toggle showing a check box, a title above a value string and a line between them,
 * and flips OffsetEnabled when tapped. Changing the enabled flag, the value or the title triggers
 * a repaint. Painting builds the whole image in an off-screen bitmap before copying it to the
 * control. While the control is disabled or Locked, text uses the theme's disabled color and taps
 * are ignored.
 */
#region Using directives

using System.Windows.Forms;
using System.Drawing;

using LANTAFEN.Resources;

using SelreFen.Conversion;

#endregion

namespace LANTAFEN.Windows.Forms
{
    public class ucOffset : ucBaseControl
    {
        #region Properties

        /// <summary>
        /// Selects the checked or unchecked check box image.
        /// </summary>
        bool offsetEnabled;
        public bool OffsetEnabled
        {
            get { return offsetEnabled; }
            set
            {
                if (value != offsetEnabled)
                {
                    offsetEnabled = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Shown in the lower half in the accent color; the dashed text is the starting value.
        /// </summary>
        string offset = "--.----";
        public string Offset
        {
            get { return offset; }
            set
            {
                if (value != offset)
                {
                    offset = value;
                    Refresh();
                }
            }
        }

        string title = "OFFSET";
        public string Title
        {
            get { return title; }
            set
            {
                if (value != title)
                {
                    title = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Used both for the design-time outline and for the separator line; changing it does not
        /// repaint.
        /// </summary>
        protected Color borderColor = Color.Empty;
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        Color accentColor = Color.Empty;
        protected Color AccentColor
        {
            get { return accentColor; }
            set { accentColor = value; }
        }
	    #endregion
        /// <summary>
        /// Colors and font are read from the current theme once, at construction.
        /// </summary>
        public ucOffset()
        {
            this.BackColor = ThemesManager.Theme.ucOffsetBackclr;
            this.ForeColor = ThemesManager.Theme.ucOffsetForeclr;
            this.AccentColor = ThemesManager.Theme.AccentColor;
            this.borderColor = ThemesManager.Theme.ButtonBorderClr;
            this.Font = new Font("Lucida Sans Unicode", 12, FontStyle.Bold);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into a bitmap of the control's size, then copied to the screen
            // in one call.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // In the designer, a dotted outline replaces the button and check box images; the
                // text is still drawn.
                if (IsDesignMode)
                {
                    Pen pen = new Pen(BorderColor);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                    pen.Dispose();
                }
                else
                {
                    Image btnImage = ImagesManager.RoundButton;
                    g.DrawImage(btnImage, this.ClientRectangle,
                        new Rectangle(0, 0, btnImage.Width, btnImage.Height), GraphicsUnit.Pixel);
                    Image checkImg = offsetEnabled ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
                    // The check box is a square half the control height, placed 5 pixels from the
                    // left and centered vertically.
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, checkImg,
                        new Rectangle(5, this.Height / 4, this.Height / 2, this.Height / 2));
                }
                // Text areas start half the height in, to the right of the check box. With Height
                // 60, the title fills (30,0,Width-30,30), the value fills the lower half, and the
                // separator runs at y 30 from x 40 to Width-5.
                int x0 = this.Height / 2;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                Brush foreBrush = new SolidBrush(this.Enabled && !this.Locked ? this.ForeColor : ThemesManager.Theme.DisabledTextClr);
                Brush accentBrush = new SolidBrush(this.Enabled && !this.Locked ? this.AccentColor : ThemesManager.Theme.DisabledTextClr);

                g.DrawString(title, this.Font, foreBrush, new RectangleF(x0, 0, Width - x0, Height / 2), format);
                g.DrawString(offset, this.Font, accentBrush, new RectangleF(x0, Height / 2, Width - x0, Height / 2), format);
                Pen pen2 = new Pen(BorderColor, 2.0f);
                g.DrawLine(pen2, Height / 2 + 10, Height / 2, Width - 5, Height / 2);
                pen2.Dispose();

                foreBrush.Dispose();
                accentBrush.Dispose();
            }
            e.Graphics.DrawImage(bmp, 0, 0);
            bmp.Dispose();
        }
        /// <summary>
        /// Left empty so no background is painted beneath the bitmap drawn in OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        #region Events

        /// <summary>
        /// Toggles through the property so the change also repaints.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (this.Enabled && !this.Locked)
            {
                OffsetEnabled = !OffsetEnabled;
            }
        }

        #endregion
    }
}
