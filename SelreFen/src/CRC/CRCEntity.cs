using System;

namespace SelreFen.CRC
{
    /// <summary>
    /// Computes the check value of a byte block with the chosen CRCCoding.
    /// </summary>
    public class CRCEntity
    {
        private CRCCoding _coding;

        public CRCEntity(CRCCoding coding)
        {
            _coding = coding;
        }

        /// <summary>
        /// The check value of data (null counts as empty).
        /// </summary>
        public uint Sum(byte[] data)
        {
            if (data == null)
                data = new byte[0];
            switch (_coding)
            {
                case CRCCoding._16BITCRC_SUM:
                    return ByteSum(data) & 0xFFFF;
                case CRCCoding.BigEndian:
                    return WordSum(data);
                case CRCCoding.CRC16_CCITT_FALSE:
                    return Crc16CcittFalse(data);
                case CRCCoding.Cycle:
                    return Crc16Modbus(data);
                default:
                    return ByteSum(data);
            }
        }

        private static uint ByteSum(byte[] data)
        {
            uint sum = 0;
            foreach (byte b in data)
                sum += b;
            return sum;
        }

        private static uint WordSum(byte[] data)
        {
            uint sum = 0;
            for (int i = 0; i < data.Length; i += 2)
            {
                uint word = (uint)data[i] << 8;
                if (i + 1 < data.Length)
                    word |= data[i + 1];
                sum += word;
            }
            return sum;
        }

        private static uint Crc16CcittFalse(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        private static uint Crc16Modbus(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
