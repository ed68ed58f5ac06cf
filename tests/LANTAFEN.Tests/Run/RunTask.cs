using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Services;
using SelreFen.Formulae.Temperature.RTDS;
using Stubs.TempControllers;

namespace LANTAFEN.Tests.Run
{
    /// <summary>
    /// A comparison task as the wizard leaves it (REF1 and DUTs on CH1, setpoints tied to a
    /// stored heat source), the virtual bath behind it, and the storage card the results go to.
    /// </summary>
    internal sealed class RunTask : IDisposable
    {
        public readonly VirtualBath Bath = new VirtualBath(0, 50);
        public readonly Guid HeatSourceId = Guid.NewGuid();
        private readonly List<TestConfig> configs = new List<TestConfig>();
        private readonly List<TestRunningManager> managers = new List<TestRunningManager>();
        private readonly string db = Path.Combine(Path.GetTempPath(), "run-" + Guid.NewGuid().ToString("N") + ".db");

        public RunTask()
        {
            // The card is a mount point on the instrument; here the run provides it.
            Directory.CreateDirectory(@"\Storage_Card");
            MeasurementModule.ReadingMilliseconds = 5;
            Bath.Start();
            ControllerTable.InitializeTable(db);
            ControllerTable.SaveBinaryData(new DIControllerInfo
            {
                Id = HeatSourceId,
                Name = "Bath",
                SN = Bath.SN,
                ServiceURN = AsciiServiceStub.URN,
                LRV = -40,
                URV = 300,
                ConnectionSetting = new TCPConnectionSetting { IpAddress = IPAddress.Loopback.ToString(), Port = Bath.Port },
            });
        }

        public static TestChannelInfo Channel(ushort index, string sn, RTD sensor)
        {
            RTDConfig config = (RTDConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            config.SensorName = sensor.Name;
            return new TestChannelInfo(index) { EConfig = config, SensorName = sensor.Name, Model = sensor.Name, SensorSN = sn };
        }

        /// <summary>
        /// An RTD task: Pt100 reference on REF1, Pt100 DUTs on CH1-01A and CH1-02A, one linear loop
        /// per setpoint, stable at once within 0.5 deg C of the setpoint.
        /// </summary>
        public TestConfig Rtd(string name, params double[] setpoints)
        {
            TestConfig config = TestConfig.CreateTestConfig(TestSensorType.RTD);
            config.ConfigName = name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
            config.Creator = "ann";
            config.TestName = name;
            config.Operator = "bob";
            config.TestLastAccessedTime = DateTime.Now;
            TestChannelInfo reference = Channel(1, "REF-1", RTD.Pt100_385);
            config.TestChannelInfoConfig.AddRefChannels(reference);
            config.TestChannelInfoConfig.SetTestChannelInfo(Channel(101, "DUT-1", RTD.Pt100_385));
            config.TestChannelInfoConfig.SetTestChannelInfo(Channel(102, "DUT-2", RTD.Pt100_385));
            List<SetpointInfo> points = new List<SetpointInfo>();
            Dictionary<int, HeatSourceInfo> sources = new Dictionary<int, HeatSourceInfo>();
            HeatSourceInfo heatSource = new HeatSourceInfo(new ControllerInfo(ControllerTable.LoadBinaryData(HeatSourceId)));
            for (int i = 0; i < setpoints.Length; i++)
            {
                points.Add(new SetpointInfo(setpoints[i], i) { StabilityTime = 0, ResidenceSeconds = 0, TargetTolerance = 0.5, StabilityTolerance = 0.05, Ref1 = reference });
                sources[i] = heatSource;
            }
            config.UpdateAllSetpoints(points);
            config.UpdateTemperatureSource(sources);
            config.TestRunningInfo.LoopCount = 1;
            config.TestRunningInfo.SampleOrder = OrderType.Linear;
            configs.Add(config);
            return config;
        }

        /// <summary>
        /// A manager on a form as SensorTestForm makes it (its scan handlers hand the next
        /// setpoint to the form's thread); stopped at the end as leaving the form does.
        /// </summary>
        public TestRunningManager Manager(TestConfig config, TestData data)
        {
            LANTAFEN.Windows.Forms.ucForm form = new LANTAFEN.Windows.Forms.ucForm();
            IntPtr handle = form.Handle;
            TestRunningManager manager = new TestRunningManager(new TaskInfo(config), data, form);
            managers.Add(manager);
            return manager;
        }

        /// <summary>
        /// Pumps the form thread's messages until done holds or the seconds are up.
        /// </summary>
        public static bool Pump(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public void Dispose()
        {
            foreach (TestRunningManager manager in managers)
                manager.Stop();
            // A test-reading scan the run restarts on its own thread (after 100 ms) may start
            // after the stop: it is stopped too, so no scan outlives the test.
            Thread.Sleep(300);
            LANTAFEN.Module.Scheduler.ScanScheduler.Entity.StopScan();
            foreach (ITempControlService service in TempControlServiceManager.ConnectedServices.ToArray())
                TempControlServiceManager.StopService(service);
            Bath.Dispose();
            foreach (TestConfig config in configs)
                DataStorageHelper.Entity.DeleteTempFile(config.ConfigFileName);
        }
    }
}
