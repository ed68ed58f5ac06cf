using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Drawing of the touch controls. "Default colour key": the colour of an image's top-left
    /// pixel is drawn transparent.
    /// </summary>
    public static class GraphicsHelper
    {
        public static HorizontalAlignment HorizonAlign(Alignment align)
        {
            return AlignmentHelper.HorizonAlign(align);
        }

        public static VerticalAlignment VerticalAlign(Alignment align)
        {
            return AlignmentHelper.VerticalAlign(align);
        }

        /// <summary>
        /// Where a width x height box goes in rect; TopStretch fills rect.
        /// </summary>
        private static Rectangle Place(Rectangle rect, int width, int height, Alignment align)
        {
            if (align == Alignment.TopStretch)
                return rect;
            int x = rect.Left;
            int y = rect.Top;
            switch (HorizonAlign(align))
            {
                case HorizontalAlignment.Center: x += (rect.Width - width) / 2; break;
                case HorizontalAlignment.Right: x = rect.Right - width; break;
            }
            switch (VerticalAlign(align))
            {
                case VerticalAlignment.Middle: y += (rect.Height - height) / 2; break;
                case VerticalAlignment.Bottom: y = rect.Bottom - height; break;
            }
            return new Rectangle(x, y, width, height);
        }

        private static ImageAttributes DefaultColorKey(Image image)
        {
            Color key = ImageHelper.BackgroundKeyColor(image);
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorKey(key, key);
            return attributes;
        }

        /// <summary>
        /// The part src of the image, stretched over dest.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle dest, Rectangle src)
        {
            using (ImageAttributes attributes = DefaultColorKey(image))
            {
                g.DrawImage(image, dest, src.Left, src.Top, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// The whole image, stretched over dest.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle dest)
        {
            DrawImageWithDefaultColorKey(g, image, dest, new Rectangle(0, 0, image.Width, image.Height));
        }

        /// <summary>
        /// The image at its own size with its top-left corner at (x, y).
        /// </summary>
        public static void DrawImageWithDefaultColorKey(this Graphics g, Image image, int x, int y)
        {
            DrawImageWithDefaultColorKey(g, image, new Rectangle(x, y, image.Width, image.Height));
        }

        /// <summary>
        /// The image at its own size, placed in rect by align.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle rect, Alignment align)
        {
            DrawImageWithDefaultColorKey(g, image, Place(rect, image.Width, image.Height, align), new Rectangle(0, 0, image.Width, image.Height));
        }

        /// <summary>
        /// The part src of the image at its own size, placed in dest by align.
        /// </summary>
        public static void DrawImage(Graphics g, Image image, Rectangle dest, Rectangle src, Alignment align, ImageAttributes attributes)
        {
            g.DrawImage(image, Place(dest, src.Width, src.Height, align), src.Left, src.Top, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
        }

        public static void DrawImage(Graphics g, Image image, Rectangle dest, Rectangle src, Alignment align)
        {
            DrawImage(g, image, dest, src, align, null);
        }

        /// <summary>
        /// The outline inside rect: the pen's width stays within it.
        /// </summary>
        public static void DrawRectangle(Graphics g, Pen pen, Rectangle rect)
        {
            int w = (int)pen.Width;
            g.DrawRectangle(pen, rect.Left + w / 2, rect.Top + w / 2, rect.Width - 1 - (w / 2) * 2, rect.Height - 1 - (w / 2) * 2);
        }

        /// <summary>
        /// What lies behind a transparent control: the part of its panel's image or form's
        /// background under it, else the parent's colour.
        /// </summary>
        public static void DrawBackground(Graphics g, Control control)
        {
            Control parent = control.Parent;
            Image background = null;
            if (parent is ucPanel)
                background = ((ucPanel)parent).Image;
            else if (parent is ucForm)
                background = ((ucForm)parent).Background;

            if (background == null)
            {
                g.Clear(parent != null ? parent.BackColor : control.BackColor);
                return;
            }
            using (Bitmap map = new Bitmap(parent.Width, parent.Height))
            {
                using (Graphics mg = Graphics.FromImage(map))
                {
                    mg.DrawImage(background, new Rectangle(0, 0, parent.Width, parent.Height), new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);
                }
                g.DrawImage(map, 0, 0, control.Bounds, GraphicsUnit.Pixel);
            }
        }

        public static void DrawString(Graphics g, string text, Font font, Color foreColor, Rectangle rect, Alignment align)
        {
            DrawString(g, text, font, foreColor, Color.Empty, rect, align, false);
        }

        public static void DrawString(Graphics g, string text, Font font, Color foreColor, Rectangle rect, Alignment align, bool autoAdjustFont)
        {
            DrawString(g, text, font, foreColor, Color.Empty, rect, align, autoAdjustFont);
        }

        /// <summary>
        /// Text placed in rect by align, on backColor unless it is Empty. With autoAdjustFont the
        /// font shrinks a point at a time (not below 8) until the text fits the width.
        /// </summary>
        public static void DrawString(Graphics g, string text, Font font, Color foreColor, Color backColor, Rectangle rect, Alignment align, bool autoAdjustFont)
        {
            if (!backColor.IsEmpty)
            {
                using (Brush back = new SolidBrush(backColor))
                    g.FillRectangle(back, rect);
            }
            if (string.IsNullOrEmpty(text))
                return;

            Font drawFont = font;
            if (autoAdjustFont)
            {
                while (drawFont.Size > 8f && g.MeasureString(text, drawFont).Width > rect.Width)
                {
                    Font smaller = new Font(drawFont.Name, drawFont.Size - 1, drawFont.Style);
                    if (drawFont != font)
                        drawFont.Dispose();
                    drawFont = smaller;
                }
            }
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(foreColor))
            {
                switch (HorizonAlign(align))
                {
                    case HorizontalAlignment.Center: format.Alignment = StringAlignment.Center; break;
                    case HorizontalAlignment.Right: format.Alignment = StringAlignment.Far; break;
                    default: format.Alignment = StringAlignment.Near; break;
                }
                switch (VerticalAlign(align))
                {
                    case VerticalAlignment.Middle: format.LineAlignment = StringAlignment.Center; break;
                    case VerticalAlignment.Bottom: format.LineAlignment = StringAlignment.Far; break;
                    default: format.LineAlignment = StringAlignment.Near; break;
                }
                g.DrawString(text, drawFont, brush, rect, format);
            }
            if (drawFont != font)
                drawFont.Dispose();
        }

        /// <summary>
        /// Outline of a keypad key.
        /// </summary>
        public static void DrawRoundRect(Graphics g, Rectangle rect)
        {
            DrawRoundOutline(g, rect, ThemesManager.Theme.ButtonBorderClr);
        }

        public static void DrawRadioRoundRect(Graphics g, Rectangle rect)
        {
            DrawRoundOutline(g, rect, ThemesManager.Theme.ButtonBorderClr);
        }

        public static void DrawRadioCheckedRoundRect(Graphics g, Rectangle rect)
        {
            DrawRoundOutline(g, rect, ThemesManager.Theme.RadioButtonFocusedClr);
        }

        public static void DrawRadioActiveRoundRect(Graphics g, Rectangle rect)
        {
            DrawRoundOutline(g, rect, ThemesManager.Theme.ButtonActivedBorderClr);
        }

        private static void DrawRoundOutline(Graphics g, Rectangle rect, Color color)
        {
            Rectangle r = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height - 2);
            using (GraphicsPath path = new GraphicsPath())
            using (Pen pen = new Pen(color, 2))
            {
                const int d = 10;
                path.AddArc(r.Left, r.Top, d, d, 180, 90);
                path.AddArc(r.Right - d, r.Top, d, d, 270, 90);
                path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
                path.AddArc(r.Left, r.Bottom - d, d, d, 90, 90);
                path.CloseFigure();
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawPath(pen, path);
                g.SmoothingMode = mode;
            }
        }
    }
}
