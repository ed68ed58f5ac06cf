using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANTAFEN.Module;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Services;
using SelreFen.Application.Core;
using Stubs.TempControllers;
using Xunit;

namespace LANTAFEN.Tests.TempControllers
{
    public class TempControllerTests : IDisposable
    {
        readonly string dbPath = Path.Combine(Path.GetTempPath(), "tc-" + Guid.NewGuid().ToString("N") + ".db");

        public TempControllerTests()
        {
            ControllerTable.InitializeTable(dbPath);
        }

        public void Dispose()
        {
            File.Delete(dbPath);
        }

        static DIControllerInfo Record(ConnectionSetting setting)
        {
            return new DIControllerInfo
            {
                Id = Guid.NewGuid(),
                Name = "Bath",
                SN = "VB-0001",
                ServiceURN = AsciiServiceStub.URN,
                LRV = -20,
                URV = 150,
                ConnectionSetting = setting,
            };
        }

        static TCPConnectionSetting Loopback(int port)
        {
            return new TCPConnectionSetting { IpAddress = IPAddress.Loopback.ToString(), Port = port };
        }

        /// <summary>
        /// The path SensorTestManager takes: stored record by Id, comm client, service stub.
        /// </summary>
        static ITempControlService CreateService(Guid id)
        {
            Assert.NotNull(ControllerTable.LoadBinaryData(id));
            ControllerInfo info = ControllerInfoManager.Load(0, ControllerTable.GetTotalCount()).Find(x => x.Id == id);
            return info.ServiceIdentifier.ServiceStub.CreateService(info, info.ConnectionSetting.CreateCommClient(), info.ConnectionSetting);
        }

        [Fact]
        public void StoredController_ReachesTarget_UntilStopped()
        {
            using (VirtualBath bath = new VirtualBath(0, 100))
            {
                bath.Start();
                DIControllerInfo record = Record(Loopback(bath.Port));
                ControllerTable.SaveBinaryData(record);
                ITempControlService service = CreateService(record.Id);
                ServiceError error = null;
                Assert.True(TempControlServiceManager.ConnectService(service, ref error));
                Assert.True(TempControlServiceManager.StartService(service, ref error));
                Assert.Null(error);
                ITempController controller = service.Controller;
                Assert.Same(controller, TempControlServiceManager.FindConnectedController(controller.ControllerInfo));

                int updates = 0;
                bool stopping = false;
                ManualResetEvent stopped = new ManualResetEvent(false);
                AutoResetEvent reached = new AutoResetEvent(false);
                controller.OnProcessVarChanged += (sender, pvs) =>
                {
                    Interlocked.Increment(ref updates);
                    if (Math.Abs(pvs[0].Value - 50) <= 0.05) reached.Set();
                    // As a view's handler does (Control.Invoke), waits on the thread that stops.
                    if (stopping) stopped.WaitOne();
                };
                controller.SetTarget(50, TemperatureUnit.C);
                Assert.True(reached.WaitOne(5000));
                Assert.Equal(50, controller.PV.Value, 2);
                // The probes of the measurement stand-in sit in the bath.
                Assert.InRange(SimulatedSource.Temperature, 49.95, 50.05);

                stopping = true;
                Thread.Sleep(700);
                Thread stopper = new Thread(() => TempControlServiceManager.StopService(service));
                stopper.Start();
                Assert.True(stopper.Join(5000));
                stopped.Set();
                Assert.DoesNotContain(service, TempControlServiceManager.ConnectedServices);
                Assert.Null(TempControlServiceManager.FindConnectedController(controller.ControllerInfo));
                int stoppedAt = updates;
                Thread.Sleep(1200);
                Assert.Equal(stoppedAt, updates);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UnreachableController_GivesServiceError(bool silentListener)
        {
            // A closed port refuses the link; a silent listener accepts it but never answers.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (!silentListener) listener.Stop();
            try
            {
                DIControllerInfo record = Record(Loopback(port));
                ControllerTable.SaveBinaryData(record);
                ITempControlService service = CreateService(record.Id);
                ServiceError error = null;
                Assert.False(TempControlServiceManager.ConnectService(service, ref error));
                Assert.NotEmpty(error.Message);
                Assert.DoesNotContain(service, TempControlServiceManager.ConnectedServices);
                error = null;
                Assert.False(TempControlServiceManager.StartService(service, ref error));
                Assert.NotNull(error);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Table_KeepsConnectionSettings_AndReplacesById()
        {
            DIControllerInfo usb = Record(new USBComConnectionSetting { PortName = "COM3", BaudRate = 115200, DataBits = 8, StopBits = System.IO.Ports.StopBits.Two });
            DIControllerInfo tcp = Record(Loopback(5025));
            ControllerTable.SaveBinaryData(usb);
            ControllerTable.SaveBinaryData(tcp);
            usb.Name = "Dry-well";
            ControllerTable.SaveBinaryData(usb);

            Assert.Equal(2, ControllerTable.GetTotalCount());
            Assert.Null(ControllerTable.LoadBinaryData(Guid.NewGuid()));
            var infos = ControllerInfoManager.Load(0, 2);
            Assert.Equal(new[] { usb.Id, tcp.Id }, infos.ConvertAll(x => x.Id).ToArray());
            Assert.Equal("Dry-well", infos[0].Name);
            USBComConnectionSetting setting = Assert.IsType<USBComConnectionSetting>(infos[0].ConnectionSetting);
            Assert.Equal(ConnectionMode.USB, setting.ConnectionMode);
            Assert.Equal(115200, setting.BaudRate);
            Assert.Equal(System.IO.Ports.StopBits.Two, setting.StopBits);
            Assert.Equal(5025, ((TCPConnectionSetting)infos[1].ConnectionSetting).Port);
            Assert.Equal(ConnectionMode.NETWORK, infos[1].ConnectionSetting.ConnectionMode);
            Assert.Single(ControllerInfoManager.Load(1, 2));
        }
    }
}
