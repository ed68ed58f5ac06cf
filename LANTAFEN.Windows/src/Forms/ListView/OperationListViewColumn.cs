/*
 * Adds an optional image to a list view column. The image is drawn into a given cell rectangle,
 * and that cell is first filled with the list view's active item color when the row is active.
 */
using System.Drawing;

namespace LANTAFEN.Windows.Forms.ListView
{
    public class OperationListViewColumn : ListViewColumn
    {
        public Image Image { get; set; }

        public OperationListViewColumn( int colIdx, string text, Rectangle rect, Alignment align )
            : base( colIdx, text, rect, align )
        {
        }

        /// <summary>
        /// Draws nothing at all when Image is null, not even the active background. The highlight
        /// brush is created and disposed on each call.
        /// </summary>
        internal void DrawOperations( Graphics g, bool isActive, Rectangle destRect )
        {
            if ( Image != null )
            {
                if ( isActive )
                {
                    System.Drawing.Brush itemActiveBackBrush = new SolidBrush( ucListView.ListViewItemActivedColor );
                    g.FillRectangle( itemActiveBackBrush, destRect );
                    itemActiveBackBrush.Dispose();
                }
                GraphicsHelper.DrawImageWithDefaultColorKey( g, Image, destRect, Alignment );
            }
        }
    }
}
