using System;
using System.Globalization;
using System.Threading;
using LANTAFEN.Core.Module;
using LANTAFEN.TempControllers.DataAccess;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Ascii;

namespace LANTAFEN.TempControllers.Services
{
    /// <summary>
    /// Creates AsciiTempControlService: heat sources that take the instrument's ASCII commands
    /// ("001:PV?" answered "001:F:PV?:&lt;data&gt;").
    /// </summary>
    public class AsciiServiceStub : ServiceStub
    {
        public const string URN = "urn:lantafen:tempcontroller:ascii";

        public override ITempControlService CreateService(ControllerInfo info, IComm comm, ConnectionSetting setting)
        {
            return new AsciiTempControlService(info, comm);
        }
    }

    /// <summary>
    /// A heat source spoken to in ASCII commands: IDN? (identity, asked on connect), PV? (the
    /// temperature in Celsius), SP &lt;t&gt; (control toward t Celsius), CTRL 0 (stop controlling).
    /// While started it reads PV every ReadInterval ms.
    /// </summary>
    public class AsciiTempControlService : ITempControlService
    {
        private const byte Address = 1;
        private const int ReadInterval = 500;
        private const int JoinTimeout = 2000;

        private readonly IComm comm;
        private readonly AsciiDispatcher dispatcher;
        private readonly AsciiTempController controller;
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread readThread = null;

        public AsciiTempControlService(ControllerInfo info, IComm comm)
        {
            this.comm = comm;
            dispatcher = new AsciiDispatcher(comm);
            controller = new AsciiTempController(info, this);
        }

        public ITempController Controller
        {
            get { return controller; }
        }

        /// <summary>
        /// Sends a command; the data of an OK reply, or null when there is none.
        /// </summary>
        internal string Execute(string command)
        {
            try
            {
                AsciiResponse response = dispatcher.Execute(new AsciiCommand(Address, command)) as AsciiResponse;
                return AsciiResponse.IsNullOrNotOk(response) ? null : response.Data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public ServiceError Connect()
        {
            try
            {
                comm.Connect();
            }
            catch (Exception)
            {
                return new ServiceError(TempControlServiceManager.ConnectFailed);
            }
            if (!comm.IsOpen || Execute("IDN?") == null)
            {
                comm.Close();
                return new ServiceError(TempControlServiceManager.ConnectFailed);
            }
            return null;
        }

        public ServiceError Start()
        {
            if (!comm.IsOpen) return new ServiceError(TempControlServiceManager.ConnectFailed);
            lock (stopEvent)
            {
                if (readThread == null)
                {
                    stopEvent.Reset();
                    readThread = new Thread(ReadLoop) { IsBackground = true };
                    readThread.Start();
                }
            }
            return null;
        }

        private void ReadLoop()
        {
            do
            {
                double celsius;
                string data = Execute("PV?");
                if (data != null && double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out celsius))
                {
                    controller.Update(celsius);
                }
            }
            while (!stopEvent.WaitOne(ReadInterval));
        }

        public void Stop()
        {
            Thread thread;
            lock (stopEvent)
            {
                thread = readThread;
                readThread = null;
                stopEvent.Set();
            }
            // A handler of OnProcessVarChanged may stop the service from the read thread itself,
            // or wait (Control.Invoke) on the thread that stops it: the read ends after that pass.
            if (thread != null && thread != Thread.CurrentThread) thread.Join(JoinTimeout);
            comm.Close();
        }
    }

    /// <summary>
    /// The controller of an AsciiTempControlService; PV is in Celsius.
    /// </summary>
    public class AsciiTempController : ITempController
    {
        private readonly AsciiTempControlService service;

        internal AsciiTempController(ControllerInfo info, AsciiTempControlService service)
        {
            ControllerInfo = info;
            this.service = service;
        }

        public string Name { get { return ControllerInfo.Name; } }
        public string SN { get { return ControllerInfo.SN; } }
        public TVar PV { get; private set; }
        public ControllerRange Range { get { return ControllerInfo.Range; } }
        public ControllerInfo ControllerInfo { get; private set; }
        public ITempControlService Service { get { return service; } }

        public event ProcessVarChangedEventHandler OnProcessVarChanged;

        public void SetTarget(double value, TemperatureUnit unit)
        {
            double celsius = Unit.Convert(value, unit, TemperatureUnit.C);
            service.Execute(string.Format(CultureInfo.InvariantCulture, "SP {0:0.000}", celsius));
        }

        public void SetMeasure()
        {
            service.Execute("CTRL 0");
        }

        internal void Update(double celsius)
        {
            if (PV == null) PV = new TVar(TemperatureUnit.C, 4, 3);
            TVar.SetValue(PV, celsius, TemperatureUnit.C);
            ProcessVarChangedEventHandler handler = OnProcessVarChanged;
            if (handler != null) handler(this, new TVar[] { PV });
        }

        /// <summary>
        /// Stops the service and closes its link.
        /// </summary>
        public void Dispose()
        {
            TempControlServiceManager.StopService(service);
        }
    }
}
