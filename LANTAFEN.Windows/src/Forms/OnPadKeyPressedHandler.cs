/*
 * Handler signature that passes the sender and the WinForms Keys value that was pressed.
 */
using System.Windows.Forms;

namespace LANTAFEN.Windows.Forms
{
    public delegate void OnPadKeyPressedHandler(object sender, Keys key);
}
