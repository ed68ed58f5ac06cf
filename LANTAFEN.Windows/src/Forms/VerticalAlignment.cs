/*
 * Three vertical alignments, top, middle and bottom, with the values 0 to 2.
 */
namespace LANTAFEN.Windows.Forms
{
    public enum VerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }
}
