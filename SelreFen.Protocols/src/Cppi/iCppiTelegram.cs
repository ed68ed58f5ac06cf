using System;
using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// One CPPI frame, as sent (built from address, code and block) or as received (parsed).
    /// Layout, multi-byte fields big-endian:
    /// [0..3] HEADER, [4] address, [5..6] function code, [7] status (0 = OK), [8..9] block
    /// length n, [10..10+n-1] block, [10+n..11+n] CRC-16/CCITT-FALSE of bytes 0..9+n,
    /// [12+n..15+n] END. A frame is n + 16 bytes long.
    /// </summary>
    public class iCppiTelegram : ICommand, IResponse
    {
        public static readonly byte[] HEADER = new byte[] { 0x55, 0xAA, 0x5A, 0xA5 };
        private static readonly byte[] END = new byte[] { 0xA5, 0x5A, 0xAA, 0x55 };

        private const int BLOCK_INDEX = 10;
        private const int OVERHEAD = 16;

        private byte[] _telegram = new byte[0];
        private byte[] _block = new byte[0];
        private ushort _code;
        private iCppiTelegramStatus _status = iCppiTelegramStatus.None;

        /// <summary>
        /// An empty telegram: no bytes, status None.
        /// </summary>
        public iCppiTelegram()
        {
        }

        public iCppiTelegram(byte address, ushort code)
            : this(address, code, null)
        {
        }

        /// <summary>
        /// A request frame; a null block sends no data. Status is OK.
        /// </summary>
        public iCppiTelegram(byte address, ushort code, byte[] block)
        {
            _code = code;
            _block = block == null ? new byte[0] : (byte[])block.Clone();
            _status = iCppiTelegramStatus.OK;
            _telegram = Build(address, code, _block);
        }

        /// <summary>
        /// Parses received bytes as the reply to the given code; another code in the frame gives
        /// FunctionCodeMismatched.
        /// </summary>
        public iCppiTelegram(List<byte> received, ushort code)
        {
            _code = code;
            Parse(received == null ? null : received.ToArray(), true);
        }

        /// <summary>
        /// Parses received bytes, whatever their code.
        /// </summary>
        public iCppiTelegram(byte[] received)
        {
            Parse(received, false);
        }

        /// <summary>
        /// The frame's bytes.
        /// </summary>
        public byte[] Telegram
        {
            get { return _telegram; }
        }

        public ushort Code
        {
            get { return _code; }
        }

        /// <summary>
        /// OK, the device's error (CError), or why the received bytes are no valid reply.
        /// </summary>
        public iCppiTelegramStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// The data of the frame; empty (never null) when there is none or the frame is invalid.
        /// </summary>
        public byte[] Block
        {
            get { return _block; }
        }

        public ushort Length
        {
            get { return (ushort)_block.Length; }
        }

        /// <summary>
        /// True for a telegram whose status is OK; false for null.
        /// </summary>
        public static bool IsStatusOk(iCppiTelegram telegram)
        {
            return telegram != null && telegram.Status == iCppiTelegramStatus.OK;
        }

        private static byte[] Build(byte address, ushort code, byte[] block)
        {
            if (block == null)
                block = new byte[0];
            if (block.Length > ushort.MaxValue)
                throw new ArgumentException("Block longer than 65535 bytes.", "block");
            byte[] frame = new byte[block.Length + OVERHEAD];
            Array.Copy(HEADER, 0, frame, 0, HEADER.Length);
            frame[4] = address;
            frame[5] = (byte)(code >> 8);
            frame[6] = (byte)code;
            frame[7] = 0;
            frame[8] = (byte)(block.Length >> 8);
            frame[9] = (byte)block.Length;
            Array.Copy(block, 0, frame, BLOCK_INDEX, block.Length);
            ushort crc = Crc(frame, BLOCK_INDEX + block.Length);
            frame[BLOCK_INDEX + block.Length] = (byte)(crc >> 8);
            frame[BLOCK_INDEX + block.Length + 1] = (byte)crc;
            Array.Copy(END, 0, frame, BLOCK_INDEX + block.Length + 2, END.Length);
            return frame;
        }

        private static ushort Crc(byte[] frame, int count)
        {
            byte[] covered = new byte[count];
            Array.Copy(frame, covered, count);
            return (ushort)new CRCEntity(CRCCoding.CRC16_CCITT_FALSE).Sum(covered);
        }

        private void Parse(byte[] data, bool checkCode)
        {
            _telegram = data == null ? new byte[0] : data;
            _status = iCppiTelegramStatus.InvalidTelegram;
            if (data == null || data.Length < OVERHEAD)
                return;
            for (int i = 0; i < HEADER.Length; i++)
            {
                if (data[i] != HEADER[i])
                    return;
            }
            int length = (data[8] << 8) | data[9];
            if (data.Length < length + OVERHEAD)
                return;
            for (int i = 0; i < END.Length; i++)
            {
                if (data[BLOCK_INDEX + length + 2 + i] != END[i])
                    return;
            }
            ushort crc = (ushort)((data[BLOCK_INDEX + length] << 8) | data[BLOCK_INDEX + length + 1]);
            if (crc != Crc(data, BLOCK_INDEX + length))
            {
                _status = iCppiTelegramStatus.CRCError;
                return;
            }
            ushort code = (ushort)((data[5] << 8) | data[6]);
            _block = new byte[length];
            Array.Copy(data, BLOCK_INDEX, _block, 0, length);
            if (checkCode && code != _code)
            {
                _status = iCppiTelegramStatus.FunctionCodeMismatched;
                return;
            }
            _code = code;
            _status = data[7] == 0 ? iCppiTelegramStatus.OK : iCppiTelegramStatus.CError;
        }
    }
}
