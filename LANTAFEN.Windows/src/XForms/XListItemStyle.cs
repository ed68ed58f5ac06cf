/*
 * Five list item styles; None is 0 and so is the default value.
 */
namespace LANTAFEN.Windows.XForms
{
    public enum XListItemStyle
    {
        None,
        Next,
        Edit,
        Check,
        Decrease
    }
}
