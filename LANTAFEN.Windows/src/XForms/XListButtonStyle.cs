/*
 * Two list button styles: Edit, which is 0 and the default, and View, which is 1.
 */
namespace LANTAFEN.Windows.XForms
{
    public enum XListButtonStyle
    {
        Edit,
        View
    }
}
