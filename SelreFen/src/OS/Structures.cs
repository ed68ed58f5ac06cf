using System;
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    /// <summary>
    /// Data handed to another window with WM_COPYDATA.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int dwData;
        public int cbData;
        public IntPtr lpData;
    }

    /// <summary>
    /// Range, page and position of a scroller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLINFO
    {
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;

        public SCROLLINFO(int nPage, int nMin, int nMax)
            : this(nMin, nPage, nMin, nMax)
        {
        }

        public SCROLLINFO(int nPos, int nPage, int nMin, int nMax)
        {
            this.nPos = nPos;
            this.nPage = nPage;
            this.nMin = nMin;
            this.nMax = nMax;
        }
    }

    /// <summary>
    /// A point of two 16-bit coordinates, as in gesture messages.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINTS
    {
        public short X;
        public short Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    /// <summary>
    /// What Native.GetGestureInfo returns for the lParam of a WM_GESTURE message. ptsLocation is in
    /// screen coordinates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GESTUREINFO
    {
        public int cbSize;
        public int dwFlags;
        public int dwID;
        public IntPtr hwndTarget;
        public POINTS ptsLocation;
        public int dwInstanceID;
        public int dwSequenceID;
        public ulong ullArguments;
        public int cbExtraArguments;
    }

    /// <summary>
    /// Gesture IDs (GESTUREINFO.dwID).
    /// </summary>
    public static class GID
    {
        public const int BEGIN = 1;
        public const int END = 2;
        public const int ZOOM = 3;
        public const int PAN = 4;
        public const int ROTATE = 5;
        public const int TWOFINGERTAP = 6;
        public const int PRESSANDTAP = 7;
        public const int SCROLL = 8;
        public const int HOLD = 9;
        public const int SELECT = 10;
        public const int DOUBLETAP = 11;
        public const int ROLLOVER = 12;
        public const int TWOFINGERSCROLL = 13;
    }

    /// <summary>
    /// Gesture flags (GESTUREINFO.dwFlags).
    /// </summary>
    public static class GF
    {
        public const int NONE = 0;
        public const int BEGIN = 1;
        public const int INERTIA = 2;
        public const int END = 4;
    }

    /// <summary>
    /// Direction of a GID.SCROLL (flick) gesture: the way the view scrolls, opposite to the
    /// finger (a flick upwards scrolls DOWN). Both spellings are used by the callers.
    /// </summary>
    public enum GID_SCROLL_DIR
    {
        NONE = 0,
        DOWN = 1,
        LEFT = 2,
        UP = 3,
        RIGHT = 4,

        GID_SCROLL_DOWN = DOWN,
        GID_SCROLL_LEFT = LEFT,
        GID_SCROLL_UP = UP,
        GID_SCROLL_RIGHT = RIGHT,
    }
}
