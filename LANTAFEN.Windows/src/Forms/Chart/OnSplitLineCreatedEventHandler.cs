/*
 * Handler signature for a created split line, taking one double.
 */
namespace LANTAFEN.Windows.Forms.Chart
{
    public delegate void OnSplitLineCreatedEventHandler(double value);
}
