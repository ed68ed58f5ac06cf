/*
 * Converts numbers to and from byte arrays in a chosen byte order by wrapping System.BitConverter.
 * Every GetBytes overload takes the host-order bytes from BitConverter and, when big endian is
 * asked for, returns them reversed through ByteReverse. Every To method reads the caller's buffer
 * in place when little endian is asked for. Otherwise ByteReverse copies the slice reversed into a
 * new array, which BitConverter then reads from index 0. The methods are static and share no
 * state, and the caller's array is never written to.
 */
using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// 處理endian相關問題的BitConverter。
    /// </summary>
    public class IBitConverter
    {
        /// <summary>
        /// 將指定長度的Byte array反向
        /// </summary>
        /// <param name="value">被轉換的物件</param>
        /// <param name="startIndex">反向的起始位置</param>
        /// <param name="size">反向的長度</param>
        /// <returns>反向過的Byte array</returns>
        public static byte[] ByteReverse(byte[] value, int startIndex, int size)
        {
            // The result is a new array of exactly size bytes, so value is left untouched. A size
            // of 0 gives an empty array, and a negative size makes the allocation throw.
            byte[] Result = new byte[size];
            int j = 0;
            // Walks value backwards from the last byte of the range down to startIndex while j
            // fills Result forwards. For value {1,2,3,4,5}, startIndex 1 and size 3, i runs 3, 2,
            // 1 and Result is {4,3,2}. A range running past either end of value throws
            // IndexOutOfRangeException.
            for (int i = (startIndex + size) - 1; i >= startIndex; i--)
            {
                Result[j] = value[i];
                j++;
            }
            return Result;
        }


        /// <summary>
        /// 轉換Double為Byte Array
        /// </summary>
        /// <param name="value">Double數值</param>
        /// <param name="isLittleEndian">是否為Little Endian</param>
        /// <returns>以指定Endian編碼過的Byte Array</returns>
        public static byte[] GetBytes(double value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            // BitConverter already gave the host's order, which is returned as is. The size passed
            // to ByteReverse matches the type's width (8 for double), so the whole buffer is
            // flipped.
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 8);
        }


        public static byte[] GetBytes(float value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 4);
        }

        public static byte[] GetBytes(int value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if(isLittleEndian)return bytes;
            return ByteReverse(bytes, 0, 4);
        }

        public static byte[] GetBytes(long value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 8);
        }
        public static byte[] GetBytes(short value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 2);
        }
        public static byte[] GetBytes(uint value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 4);
        }

        public static byte[] GetBytes(ulong value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 8);
        }


        public static byte[] GetBytes(ushort value, bool isLittleEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (isLittleEndian) return bytes;
            return ByteReverse(bytes, 0, 2);
        }

        public static float ToSingle(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToSingle(value, startIndex);
            // Only the 4 bytes at startIndex are copied and reversed, then read from index 0 of
            // the copy; bytes after them in value are ignored.
            return BitConverter.ToSingle(ByteReverse(value, startIndex, 4), 0);
        }
        public static double ToDouble(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToDouble(value, startIndex);
            return BitConverter.ToDouble(ByteReverse(value, startIndex, 8), 0);
        }

        public static short ToInt16(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToInt16(value, startIndex);
            // For bytes {0x01, 0x02} at startIndex 0, the reversed copy is {0x02, 0x01}, which
            // BitConverter on a little-endian host reads as 0x0102, that is 258.
            return BitConverter.ToInt16(ByteReverse(value, startIndex, 2), 0);
        }

        public static int ToInt32(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToInt32(value, startIndex);
            return BitConverter.ToInt32(ByteReverse(value, startIndex, 4), 0);
        }

        public static long ToInt64(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToInt64(value, startIndex);
            return BitConverter.ToInt64(ByteReverse(value, startIndex, 8), 0);
        }

        public static ushort ToUInt16(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToUInt16(value, startIndex);
            return BitConverter.ToUInt16(ByteReverse(value, startIndex, 2),0);
        }

        public static uint ToUInt32(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToUInt32(value, startIndex);
            return BitConverter.ToUInt32(ByteReverse(value, startIndex, 4), 0);
        }

        public static ulong ToUInt64(byte[] value, int startIndex, bool isLittleEndian)
        {
            if (isLittleEndian) return BitConverter.ToUInt64(value, startIndex);
            // As in the other To methods, the big-endian path allocates a fresh 8-byte copy on
            // every call.
            return BitConverter.ToUInt64(ByteReverse(value, startIndex, 8), 0);
        }
    } 
}
