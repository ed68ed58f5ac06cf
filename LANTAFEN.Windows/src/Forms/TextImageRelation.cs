using System.Drawing;
using LANTAFEN.Windows.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Lays out an image and its text in a rectangle (ImageHelper does the layout).
    /// </summary>
    public static class TextImageRelation
    {
        public static Rectangle CalculateTextImageRelationRectangle(this TextImageRelationStyle relation, Rectangle clientRectangle, Image image, out Rectangle textRectangle)
        {
            return ImageHelper.CalculateTextImageRelationRectangle(relation, clientRectangle, image, out textRectangle);
        }

        /// <summary>
        /// With the image above or below the text, the text gets textHeight pixels and the image
        /// is centred in the rest; other relations as without textHeight.
        /// </summary>
        public static Rectangle CalculateTextImageRelationRectangle(this TextImageRelationStyle relation, Rectangle clientRectangle, Image image, out Rectangle textRectangle, int textHeight)
        {
            if (image == null || (relation != TextImageRelationStyle.ImageAboveText && relation != TextImageRelationStyle.TextAboveImage))
            {
                return CalculateTextImageRelationRectangle(relation, clientRectangle, image, out textRectangle);
            }
            int imageHeight = clientRectangle.Height - textHeight;
            int imageTop = clientRectangle.Top;
            if (relation == TextImageRelationStyle.ImageAboveText)
            {
                textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Bottom - textHeight, clientRectangle.Width, textHeight);
            }
            else
            {
                textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top, clientRectangle.Width, textHeight);
                imageTop += textHeight;
            }
            return new Rectangle(clientRectangle.Left + (clientRectangle.Width - image.Width) / 2,
                imageTop + (imageHeight - image.Height) / 2, image.Width, image.Height);
        }
    }
}
