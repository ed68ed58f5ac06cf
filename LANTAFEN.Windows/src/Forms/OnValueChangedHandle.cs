/*
 * Handler signature that passes the sender and the new value as a float.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void OnValueChangedHandle(object sender, float value);
}
