using System;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// A byte link to a device (serial port, socket, ...). Callers lock Locker around one
    /// request and its reply.
    /// </summary>
    public interface IComm
    {
        object Locker { get; }
        bool IsOpen { get; }
        /// <summary>
        /// Bytes received and not yet read.
        /// </summary>
        int Available { get; }

        void Connect();
        void Close();

        byte ReadByte();
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer);
        void Write(byte[] buffer, int offset, int count);

        void DiscardInputBuffer();
        void DiscardOutputBuffer();
    }
}
