using System;
using System.IO;
using System.Net.Sockets;
using SelreFen.Comm.Core;

namespace LANTAFEN.TempControllers.Communication
{
    /// <summary>
    /// A comm client over a TCP socket to host:port.
    /// </summary>
    public class TcpCommClient : IComm
    {
        private const int ConnectTimeout = 3000;

        private readonly string host;
        private readonly int port;
        private readonly object locker = new object();
        private TcpClient client = null;
        private NetworkStream stream = null;

        public TcpCommClient(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public object Locker
        {
            get { return locker; }
        }

        public bool IsOpen
        {
            get { return client != null && client.Connected; }
        }

        public int Available
        {
            get { return IsOpen ? client.Available : 0; }
        }

        /// <summary>
        /// Throws when host:port does not accept within ConnectTimeout.
        /// </summary>
        public void Connect()
        {
            Close();
            client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeout))
                    throw new TimeoutException(string.Format("{0}:{1}", host, port));
            }
            catch (Exception)
            {
                Close();
                throw;
            }
            stream = client.GetStream();
        }

        public void Close()
        {
            if (stream != null) stream.Dispose();
            if (client != null) client.Close();
            stream = null;
            client = null;
        }

        public byte ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("closed by the peer");
            return (byte)b;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer)
        {
            Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        public void DiscardInputBuffer()
        {
            byte[] buffer = new byte[256];
            while (Available > 0) stream.Read(buffer, 0, buffer.Length);
        }

        public void DiscardOutputBuffer()
        {
        }
    }
}
