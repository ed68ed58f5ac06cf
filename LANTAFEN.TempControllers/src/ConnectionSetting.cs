using System.IO.Ports;
using LANTAFEN.TempControllers.Communication;
using ProtoBuf;
using SelreFen.Comm.Core;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// How a heat source is reached. NETWORK is a TCP socket (TCPConnectionSetting).
    /// </summary>
    public enum ConnectionMode
    {
        NETWORK = 0,
        COM = 1,
        USB = 2,
        TCP = 3,
    }

    /// <summary>
    /// Where a heat source is reached; stored with its controller record.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(TCPConnectionSetting))]
    [ProtoInclude(11, typeof(SerialConnectionSetting))]
    public abstract class ConnectionSetting
    {
        public abstract ConnectionMode ConnectionMode { get; }

        /// <summary>
        /// A new, not yet opened comm client for this setting.
        /// </summary>
        public abstract IComm CreateCommClient();
    }

    [ProtoContract]
    public class TCPConnectionSetting : ConnectionSetting
    {
        [ProtoMember(1)]
        public string IpAddress { get; set; }
        [ProtoMember(2)]
        public int Port { get; set; }

        public override ConnectionMode ConnectionMode
        {
            get { return ConnectionMode.NETWORK; }
        }

        public override IComm CreateCommClient()
        {
            return new TcpCommClient(IpAddress, Port);
        }
    }

    [ProtoContract]
    [ProtoInclude(10, typeof(USBComConnectionSetting))]
    public class SerialConnectionSetting : ConnectionSetting
    {
        [ProtoMember(1)]
        public string PortName { get; set; }
        [ProtoMember(2)]
        public int BaudRate { get; set; }
        [ProtoMember(3)]
        public int DataBits { get; set; }
        [ProtoMember(4)]
        public Parity Parity { get; set; }
        [ProtoMember(5)]
        public StopBits StopBits { get; set; }

        public override ConnectionMode ConnectionMode
        {
            get { return ConnectionMode.COM; }
        }

        public override IComm CreateCommClient()
        {
            return new SerialClient(PortName, BaudRate, Parity, DataBits, StopBits);
        }
    }

    /// <summary>
    /// A heat source on a USB virtual COM port.
    /// </summary>
    [ProtoContract]
    public class USBComConnectionSetting : SerialConnectionSetting
    {
        public override ConnectionMode ConnectionMode
        {
            get { return ConnectionMode.USB; }
        }
    }
}
