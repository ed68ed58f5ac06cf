using System;
using System.IO.Ports;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// IComm over a serial port. Under Mono the port name is the device path, so "COM0" opens
    /// the file COM0 in the working directory (e.g. a link to a pty).
    /// </summary>
    public class SerialClient : IComm
    {
        private readonly object locker = new object();
        private readonly SerialPort port;

        public SerialClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        /// <summary>
        /// The port itself, for its settings such as WriteTimeout.
        /// </summary>
        public SerialPort Client
        {
            get { return port; }
        }

        public object Locker
        {
            get { return locker; }
        }

        public bool IsOpen
        {
            get { return port.IsOpen; }
        }

        /// <summary>
        /// 0 while the port is closed.
        /// </summary>
        public int Available
        {
            get { return port.IsOpen ? port.BytesToRead : 0; }
        }

        /// <summary>
        /// Opens the port unless it is open; a port that cannot be opened throws.
        /// </summary>
        public void Connect()
        {
            if (!port.IsOpen)
                port.Open();
        }

        public void Close()
        {
            if (port.IsOpen)
                port.Close();
        }

        public byte ReadByte()
        {
            return (byte)port.ReadByte();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return port.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer)
        {
            port.Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            port.Write(buffer, offset, count);
        }

        public void DiscardInputBuffer()
        {
            port.DiscardInBuffer();
        }

        public void DiscardOutputBuffer()
        {
            port.DiscardOutBuffer();
        }
    }
}
