/*
 * Provides static drawing helpers for owner-drawn controls: inverting a colour, reading a bitmap's
 * top-left pixel as a background key colour, and splitting a control's client rectangle into an
 * image area and a text area according to a text/image relation style. The methods share no state
 * and can be called in any order.
 */
using System.Drawing;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows.Drawing
{
    /// <summary>
    /// 图片辅助类
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 正在的颜色取反
        /// </summary>
        /// <param name="clr"></param>
        public static Color InvertColor(Color clr)
        {
            // XOR with 0xFFFFFF flips the red, green and blue bits and leaves the alpha byte
            // untouched, so each colour channel becomes 255 minus itself; for example ARGB (255,
            // 10, 20, 30) becomes (255, 245, 235, 225).
            return Color.FromArgb(clr.ToArgb() ^ 0xFFFFFF);
        }

        /// <summary>
        /// 获取指定图片第0行第0列的颜色
        /// </summary>
        public static Color BackgroundKeyColor(Image image)
        {
            // A null image yields Color.Empty instead of throwing, so callers can test the result
            // against Color.Empty.
            if (image == null)
            {
                return Color.Empty;
            }
            else
            {
                // The cast requires the image to be a Bitmap, and GetPixel(0, 0) requires it to be
                // at least one pixel in each direction.
                return ((Bitmap)image).GetPixel(0, 0);
            }
        }

        /// <summary>
        /// 验证文本与图像的偏移量
        /// </summary>
        /// <param name="relation">控件文本与图片之间的对齐关系</param>
        /// <param name="clientRectangle">整个控件的显示区域</param>
        /// <param name="image">图片</param>
        /// <param name="textRectangle">显示文本时的显示区</param>
        /// <returns>图片的显示区</returns>
        public static Rectangle CalculateTextImageRelationRectangle(TextImageRelationStyle relation, Rectangle clientRectangle, Image image, out Rectangle textRectangle)
        {
            // The out parameter is assigned first because it must be set on every path, including
            // the early return for a null image, where the text keeps the whole client area.
            textRectangle = clientRectangle;
            if (image == null)
            {
                return Rectangle.Empty;
            }
            switch (relation)
            {
                case TextImageRelationStyle.ImageBeforeText:
                    // The image sits at the left with a 2-pixel margin and is centred vertically,
                    // and the text starts 4 pixels past the image width; for example client
                    // (0,0,100,40) with a 16x16 image gives image (2,12,16,16) and text
                    // (20,0,80,40).
                    textRectangle = new Rectangle(clientRectangle.Left + 4 + image.Width, clientRectangle.Top,
                        clientRectangle.Width - 4 - image.Width, clientRectangle.Height);
                    return new Rectangle(clientRectangle.Left + 2, clientRectangle.Top + (clientRectangle.Height - image.Height) / 2,
                        image.Width, image.Height);
                case TextImageRelationStyle.ImageAboveText:
                    // The top three fifths hold the image, centred in that band, and the bottom
                    // two fifths hold the text; integer division truncates, so for height 50 the
                    // text band starts at 30 and is 20 tall.
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top + clientRectangle.Height * 3 / 5,
                        clientRectangle.Width, clientRectangle.Height * 2 / 5);
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width) / 2,
                        clientRectangle.Top + (clientRectangle.Height * 3 / 5 - image.Height) / 2,
                        image.Width, image.Height);
                case TextImageRelationStyle.TextBeforeImage:
                    // Mirror of ImageBeforeText: the image is right-aligned with a 2-pixel margin,
                    // and the text width loses the image width plus 4.
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top,
                        clientRectangle.Width - image.Width - 4, clientRectangle.Height);
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width - 2),
                        clientRectangle.Top + (clientRectangle.Height - image.Height) / 2, image.Width, image.Height);
                case TextImageRelationStyle.TextAboveImage:
                    // The text takes the top half. The image is centred horizontally, and its Y is
                    // Top + (Height / 2 - image height) / 2; for example height 40 with a 16-pixel
                    // image gives Top + 2.
                    textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top,
                        clientRectangle.Width, clientRectangle.Height / 2);
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width) / 2,
                        clientRectangle.Top + (clientRectangle.Height / 2 - image.Height) / 2,
                        image.Width, image.Height);
                default:
                    // Any other relation centres the image in the whole client area and leaves the
                    // full area to the text.
                    textRectangle = clientRectangle;
                    return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width) / 2,
                        clientRectangle.Top + (clientRectangle.Height - image.Height) / 2, image.Width, image.Height);
            }
        }

    }
}
