/*
 * Slide moves; None comes last, so the default value is Top, not None.
 */
namespace LANTAFEN.Windows.XForms
{
    public enum XSlideMove
    {
        Top,

        Bottom,

        Left,

        Right,

        None
    }
}
