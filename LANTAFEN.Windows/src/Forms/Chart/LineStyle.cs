/*
 * Line orientations for a chart: none, horizontal or vertical.
 */
namespace LANTAFEN.Windows.Forms.Chart
{
    public enum LineStyle
    {
        None,
        Horizontal,
        Vertical
    }
}
