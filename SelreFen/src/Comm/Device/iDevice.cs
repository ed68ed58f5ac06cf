using System;
using System.IO.Ports;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Comm.Device
{
    /// <summary>
    /// A device behind a link: the link (Client) and the dispatcher that talks its protocol.
    /// </summary>
    public class iDevice
    {
        private IComm client;
        private IDispatcher dispatcher;

        /// <summary>
        /// The subclass sets Client and Dispatcher.
        /// </summary>
        public iDevice()
        {
        }

        /// <summary>
        /// A device on a serial port; the subclass sets Dispatcher if it uses one.
        /// </summary>
        public iDevice(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            client = new iSerialCommClient(portName, baudRate, parity, dataBits, stopBits);
        }

        public IComm Client
        {
            get { return client; }
            protected set { client = value; }
        }

        public IDispatcher Dispatcher
        {
            get { return dispatcher; }
            protected set { dispatcher = value; }
        }

        public bool IsOpen
        {
            get { return client != null && client.IsOpen; }
        }
    }
}
