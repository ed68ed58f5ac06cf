/*
 * Handler signature that passes the progress bar's new value as a float.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void ProgressBarValueChangedHandler(float value);
}
