using System.IO;
using System.Net;
using System.Net.Sockets;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.TempControllers.Communication;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace LANTAFEN.Tests.ProgramStart
{
    /// <summary>
    /// The program's remote link: lines sent on it reach the sensor-test application's command
    /// table in ScpiListener, and the replies come back on it.
    /// </summary>
    public class RemoteLinkTests
    {
        [Fact]
        public void WrongHeaderGoesToTheErrorQueue_AndTheNextCommandIsAnsweredOnTheLink()
        {
            int before = ScpiListener.Entity.GetCommands().Length;
            ScpiListener.Entity.AddCommands(new SensorTestApp().InitializeApplicationCommands());
            TcpListener far = new TcpListener(IPAddress.Loopback, 0);
            far.Start();
            try
            {
                new RemoteClient(new TcpCommClient(IPAddress.Loopback.ToString(), ((IPEndPoint)far.LocalEndpoint).Port)).Start();
                using (TcpClient remote = far.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(remote.GetStream()))
                using (StreamWriter writer = new StreamWriter(remote.GetStream()))
                {
                    remote.ReceiveTimeout = 5000;
                    ScpiListener.Entity.ClearErrorQueue();
                    writer.Write("NOPE:HEAD 1\r\nDEL:TDAT:SE \"no such result\"\r\n");
                    writer.Flush();

                    Assert.Equal("False", reader.ReadLine());
                    Assert.StartsWith("-256,", ScpiListener.Entity.GetItemFromErrorQueue());
                    Assert.StartsWith("-110,", ScpiListener.Entity.GetItemFromErrorQueue());
                }
            }
            finally
            {
                far.Stop();
                while (ScpiListener.Entity.GetCommands().Length > before)
                    ScpiListener.Entity.RemoveCommandAt(before);
            }
        }
    }
}
