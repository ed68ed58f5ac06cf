namespace SelreFen.OS
{
    /// <summary>
    /// Window messages, with the Win32 values. Each has the short name and the WM_ name the
    /// callers use.
    /// </summary>
    public enum WM
    {
        SETREDRAW = 0x000B,
        PAINT = 0x000F,
        COPYDATA = 0x004A,
        GESTURE = 0x0119,
        MOUSEMOVE = 0x0200,
        LBUTTONDOWN = 0x0201,
        LBUTTONUP = 0x0202,
        LBUTTONDBLCLK = 0x0203,

        WM_GESTURE = GESTURE,
        WM_LBUTTONDOWN = LBUTTONDOWN,
        WM_LBUTTONUP = LBUTTONUP,
        WM_LBUTTONDBLCLK = LBUTTONDBLCLK,
    }
}
