/*
 * Handler signature that passes a string value and its WinForms Keys code.
 */
using System.Windows.Forms;

namespace LANTAFEN.Windows.Forms
{
    public delegate void OnKeyboardClickEventHander(string value, Keys key);
}
