using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;

namespace LANTAFEN
{
    /// <summary>
    /// The instrument's remote-control link: each line read from comm goes to ScpiListener, and
    /// the listener's text replies go back over comm, each ended by a new line.
    /// </summary>
    public class RemoteClient : IClient
    {
        private readonly IComm comm;

        public RemoteClient(IComm comm)
        {
            this.comm = comm;
        }

        /// <summary>
        /// Opens the link and reads it on a background thread until it is closed.
        /// </summary>
        public void Start()
        {
            comm.Connect();
            new Thread(Read) { IsBackground = true }.Start();
        }

        private void Read()
        {
            List<byte> line = new List<byte>();
            try
            {
                while (true)
                {
                    byte b = comm.ReadByte();
                    if (b != '\r' && b != '\n')
                    {
                        line.Add(b);
                        continue;
                    }
                    if (line.Count > 0)
                        ScpiListener.Entity.WriteToCommandBuffer(line.ToArray(), this);
                    line.Clear();
                }
            }
            catch (Exception)
            {
                // The link was closed.
            }
        }

        public void Send(byte[] data)
        {
            lock (comm.Locker)
                comm.Write(data);
        }

        public void Send(string text)
        {
            Send(Encoding.UTF8.GetBytes(text + "\n"));
        }
    }
}
