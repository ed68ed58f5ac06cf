/*
 * Handler signature that passes the frame's new location as a Point.
 */
using System.Drawing;

namespace LANTAFEN.Windows.XForms
{
    public delegate void FrameLocationChangedHandler(Point pt);
}
