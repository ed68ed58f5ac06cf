using System;

namespace SelreFen.OS
{
    /// <summary>
    /// The USB function (device-side) controller of the instrument. There is none here: the
    /// vendor and product IDs it would announce are kept for the process.
    /// </summary>
    public static class USBFn
    {
        private static ushort vendorId;
        private static ushort productId;

        public static void SetVIDPID(ushort vid, ushort pid)
        {
            vendorId = vid;
            productId = pid;
        }
    }
}
