using System;
using System.Collections.Generic;
using SelreFen.Comm.Core;

namespace LANTAFEN.Tests.Protocols
{
    /// <summary>
    /// A link whose far end is a function: each Write hands the bytes to the device, and what it
    /// returns arrives to be read.
    /// </summary>
    public class InMemoryComm : IComm
    {
        private readonly Func<byte[], byte[]> device;
        private readonly Queue<byte> received = new Queue<byte>();
        private readonly object locker = new object();

        public InMemoryComm(Func<byte[], byte[]> device)
        {
            this.device = device;
        }

        public object Locker { get { return locker; } }
        public bool IsOpen { get; private set; } = true;
        public int Available { get { lock (received) return received.Count; } }

        public void Connect() { IsOpen = true; }
        public void Close() { IsOpen = false; }

        public byte ReadByte()
        {
            lock (received) return received.Dequeue();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            int n = 0;
            lock (received)
                while (n < count && received.Count > 0)
                    buffer[offset + n++] = received.Dequeue();
            return n;
        }

        public void Write(byte[] buffer) { Write(buffer, 0, buffer.Length); }

        public void Write(byte[] buffer, int offset, int count)
        {
            byte[] sent = new byte[count];
            Array.Copy(buffer, offset, sent, 0, count);
            byte[] reply = device(sent);
            if (reply != null)
                lock (received)
                    foreach (byte b in reply) received.Enqueue(b);
        }

        public void DiscardInputBuffer() { lock (received) received.Clear(); }
        public void DiscardOutputBuffer() { }
    }
}
