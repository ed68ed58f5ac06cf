using System;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Function codes every CPPI device answers.
    /// </summary>
    public enum CppiServiceCode : ushort
    {
        /// <summary>
        /// Firmware version text in the block.
        /// </summary>
        Version = 6,
        /// <summary>
        /// Restarts the device.
        /// </summary>
        Reset = 999
    }
}
