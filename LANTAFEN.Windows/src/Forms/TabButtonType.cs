/*
 * Three kinds of tab button by position: left, middle or right.
 */
namespace LANTAFEN.Windows.Forms
{
    public enum TabButtonType
    {
        Left,
        Middle,
        Right
    }
}
