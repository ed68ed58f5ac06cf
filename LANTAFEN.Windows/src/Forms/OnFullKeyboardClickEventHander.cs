/*
 * Handler signature that receives one char for a full-keyboard key click.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void OnFullKeyboardClickEventHander(char keyChar);
}
