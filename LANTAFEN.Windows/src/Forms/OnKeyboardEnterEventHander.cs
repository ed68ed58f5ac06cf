/*
 * Handler signature for the keyboard's enter event, with no parameters and no result.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void OnKeyboardEnterEventHander();
}
