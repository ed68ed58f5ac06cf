/*
 * Handler signature for a menu click that returns a bool to its caller.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate bool OnMenuClickHandler();
}
