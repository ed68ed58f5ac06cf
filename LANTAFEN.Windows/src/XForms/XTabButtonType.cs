/*
 * Two kinds of tab button: NoMiddle, which is 0 and the default, and Middle, which is 1.
 */
namespace LANTAFEN.Windows.XForms
{
    public enum XTabButtonType
    {
        NoMiddle,

        Middle
    }
}
