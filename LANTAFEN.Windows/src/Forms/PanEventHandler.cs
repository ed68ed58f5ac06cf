/*
 * Handler signature that passes the sender and GestureEventArgs for a pan gesture.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void PanEventHandler(object sender, GestureEventArgs e);
}
