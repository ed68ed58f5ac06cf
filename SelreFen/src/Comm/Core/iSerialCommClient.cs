using System;
using System.IO.Ports;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// The serial link of a device (iDevice.Client).
    /// </summary>
    public class iSerialCommClient : SerialClient
    {
        public iSerialCommClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }
    }
}
