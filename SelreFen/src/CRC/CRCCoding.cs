using System;

namespace SelreFen.CRC
{
    /// <summary>
    /// Check algorithm of a CRCEntity.
    /// </summary>
    public enum CRCCoding
    {
        /// <summary>
        /// Sum of all bytes (32 bits).
        /// </summary>
        Sum,
        /// <summary>
        /// Sum of all bytes kept to 16 bits.
        /// </summary>
        _16BITCRC_SUM,
        /// <summary>
        /// Sum of the data taken as big-endian 16-bit words; an odd last byte is a high byte.
        /// </summary>
        BigEndian,
        /// <summary>
        /// Sum of the bytes of ASCII text (32 bits).
        /// </summary>
        ASCII,
        /// <summary>
        /// Sum of the bytes of GB2312 text (32 bits).
        /// </summary>
        GB2312,
        /// <summary>
        /// CRC-16/CCITT-FALSE: polynomial 0x1021, initial 0xFFFF, not reflected, no final xor.
        /// </summary>
        CRC16_CCITT_FALSE,
        /// <summary>
        /// Cyclic redundancy check CRC-16/MODBUS: polynomial 0x8005 reflected (0xA001), initial
        /// 0xFFFF.
        /// </summary>
        Cycle
    }
}
