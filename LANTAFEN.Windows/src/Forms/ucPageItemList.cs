/*
 * Paged list that draws a state image at the right edge of each item according to ItemStyle. It
 * then passes the rest of the item rectangle to OnDrawItem for the text. An optional
 * OnDrawActiveItem callback decides the active state of a row before the base class draws it.
 */
using System.Drawing;

namespace LANTAFEN.Windows.Forms
{
    public class ucPageItemList<T> : ucPageList<T>
    {
        public ucPageItemList()
            : base()
        {

        }

        /// <summary>
        /// When set, the value it returns replaces active, and the base class draws that row with
        /// ListItemStyle.Next.
        /// </summary>
        public OnDrawActiveItemHandler OnDrawActiveItem;

        /// <summary>
        /// The finalizer releases only unmanaged resources, by passing false.
        /// </summary>
        ~ucPageItemList()
        {
            this.Dispose(false);
        }

        protected override void DrawItem(Graphics g, int totalRowIndex, T bindingObj, Rectangle itemRect, Font textFont, Font secondtextFont, Brush textBrush)
        {
            Image image = null;

            // In Radio style only the selected row shows the checked image. None and Custom draw
            // no image. Every other style shows the checked image only in Check style for rows
            // present in checkedItems.
            if (ItemStyle == ListItemStyle.Radio)
            {
                if (SelectedRowIndex == totalRowIndex)
                    image = this._CheckedImage;
                else
                    image = this._Image;
            }
            else if (ItemStyle == ListItemStyle.None || ItemStyle == ListItemStyle.Custom)
            {

            }
            else
            {
                if (ItemStyle == ListItemStyle.Check && checkedItems.ContainsKey(totalRowIndex))
                    image = this._CheckedImage;
                else
                    image = this._Image;
            }
                

            // The image sits 2 pixels from the right edge and is centred vertically.
            if (image != null)
                LANTAFEN.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g,image, new Rectangle(itemRect.Left + itemRect.Width - 2 - image.Width, itemRect.Top + (itemRect.Height - image.Height) / 2, image.Width, image.Height), Alignment.MiddleCenter);

            // The text rectangle is narrowed by the image width minus 6, so a 32-pixel image takes
            // 26 pixels off.
            if (OnDrawItem != null)
                OnDrawItem(g, bindingObj, new Rectangle(itemRect.Left, itemRect.Top, itemRect.Width - (image == null ? 0 : image.Width - 6), itemRect.Height), textFont, secondtextFont, textBrush);
        }

        protected override void DrawActiveItem(int rowIndex, T bindObj, bool active, ListItemStyle itmeStyle)
        {
            if (OnDrawActiveItem != null)
            {
                active = OnDrawActiveItem(rowIndex, bindObj, active);
                // With the callback present, the item's own ItemStyle is not used for this row.
                base.DrawActiveItem(rowIndex, bindObj, active, ListItemStyle.Next);
            }
            else
                base.DrawActiveItem(rowIndex, bindObj, active, ItemStyle);
        }

        public delegate bool OnDrawActiveItemHandler(int rowIndex,T bindObj, bool active);
    }
}
