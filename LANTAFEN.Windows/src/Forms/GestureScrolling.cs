using System;
using System.Runtime.InteropServices;

using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Vertical scrolling by touch for the lists and panels: a drag moves by the distance
    /// dragged, a flick starts the scroller.
    /// </summary>
    internal static class GestureScrolling
    {
        /// <summary>
        /// Handles a WM_GESTURE pan or flick; false when it is none or there is nothing to
        /// scroll, so the default handling gets it.
        /// </summary>
        public static bool Scroll(AnimationScroller scroller, IntPtr lParam, ref POINTS panStart)
        {
            GESTUREINFO gi = new GESTUREINFO();
            gi.cbSize = Marshal.SizeOf(gi);
            if (!Native.GetGestureInfo(lParam, ref gi) || scroller == null || !scroller.Scrollable)
                return false;
            switch (gi.dwID)
            {
                case GID.PAN:
                    if ((gi.dwFlags & GF.BEGIN) != 0)
                        panStart = gi.ptsLocation;
                    else if (scroller.Scroll(panStart.Y - gi.ptsLocation.Y))
                        panStart = gi.ptsLocation;
                    return true;
                case GID.SCROLL:
                    GID_SCROLL_DIR direction = Native.GetGIDScrollDirection(gi.ullArguments);
                    if (direction == GID_SCROLL_DIR.UP || direction == GID_SCROLL_DIR.DOWN)
                        scroller.Start(direction == GID_SCROLL_DIR.UP ? SBCommand.Up : SBCommand.Down, Native.GetGIDScrollVelocity(gi.ullArguments));
                    return true;
            }
            return false;
        }
    }
}
