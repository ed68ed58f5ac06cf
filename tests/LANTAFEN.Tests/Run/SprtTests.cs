using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI.Result;
using LANTAFEN.Apps.SensorTest.UI.Running;
using SelreFen.Formulae.Temperature.SPRTS;
using Xunit;

namespace LANTAFEN.Tests.Run
{
    /// <summary>
    /// SPRT calibration: ITS-90 deviation coefficients from the fixed points read, and the saved
    /// result files.
    /// </summary>
    [Collection("WinForms")]
    public class SprtTests
    {
        private const double Rtp = 25.5, A8 = -1.5e-4, B8 = 2.0e-5, A4 = -1.0e-4, B4 = 1.0e-5;

        /// <summary>
        /// W of a thermometer whose deviation from the reference function is
        /// a8 (W - 1) + b8 (W - 1)^2 above 0.01 deg C and a4 (W - 1) + b4 (W - 1) ln W below.
        /// </summary>
        internal static double W(double t)
        {
            double wr = t >= 0.01 ? SPRT.TemperatureAboveZeroToWr(t) : SPRT.TemperatureMinusToWr(t);
            double w = wr;
            for (int i = 0; i < 50; i++)
                w = wr + (t >= 0.01 ? A8 * (w - 1) + B8 * (w - 1) * (w - 1) : A4 * (w - 1) + B4 * (w - 1) * Math.Log(w));
            return w;
        }

        /// <summary>
        /// The default SPRT task (a8b8 above, a4b4 below 0.01 deg C, the triple point of water
        /// between the fixed points) with two UUTs, and a manager holding what the fixed-point
        /// runs record: the entered reference temperature on REF1 and the UUT's resistance.
        /// </summary>
        internal static SprtRunningManager FixedPointReadings(string name)
        {
            TestConfig config = TestConfig.CreateTestConfig(TestSensorType.SPRT);
            config.ConfigName = config.TestName = name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
            config.Creator = "ann";
            config.Operator = "bob";
            config.TestLastAccessedTime = config.LastUpdateTime = DateTime.Now;
            foreach (string sn in new[] { "SPRT-1", "SPRT-2" })
            {
                TestChannelInfo uut = new TestChannelInfo(0) { SensorSN = sn, SensorName = "SPRT" };
                uut.EConfig = LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.SPRT);
                config.TestChannelInfoConfig.TestChannelsInfo.Add(uut);
            }
            foreach (SetpointInfo sp in config.SetpointsInfo.SetpointsInfo)
                sp.TestMethod = SPRTTestMethod.FixedPointMethod;
            SprtRunningManager manager = new SprtRunningManager(new TaskInfo(config), null);
            foreach (SetpointInfo sp in config.SetpointsInfo.SetpointsInfo)
            {
                foreach (TestChannelInfo uut in config.TestChannelInfoConfig.TestChannelsInfo)
                {
                    // Fetch (SPRTTestRunningForm) enters the reference temperature, the scan the reading.
                    manager.TestData.AddPoint(uut.Id.ToString(), sp.Index, 0, true, new DataCell(double.NaN, sp.Setpoint), true, false);
                    manager.TestData.AddPoint(TestData.REF1CHANNEL_NAME, sp.Index, 0, true, new DataCell(double.NaN, sp.Setpoint), false, false);
                    manager.TestData.AddPoint(uut.Id.ToString(), sp.Index, 0, true, new DataCell(Rtp * W(sp.Setpoint), sp.Setpoint), false, false);
                }
            }
            return manager;
        }

        [Fact]
        public void FixedPoints_GiveRtpAndTheDeviationCoefficients()
        {
            SprtRunningManager manager = FixedPointReadings("fixed");
            string uut = manager.TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo[0].Id.ToString();

            Dictionary<string, CoefficientResult> coefficients;
            using (SprtResultViewForm view = new SprtResultViewForm(manager))
                coefficients = view.Coefficients;

            CoefficientResult result = coefficients[uut];
            Dictionary<string, double> values = result.ParamDescription.Zip(result.Param, (n, v) => new KeyValuePair<string, double>(n, v)).ToDictionary(x => x.Key, x => x.Value);
            Assert.Equal(Rtp, values["Rtpw"], 6);
            Assert.Equal(A8, values["a8"], 9);
            Assert.Equal(B8, values["b8"], 9);
            Assert.Equal(A4, values["a4"], 9);
            Assert.Equal(B4, values["b4"], 9);
        }

        [Fact]
        public void Save_WritesAPbFilePerUut_ThatReadsBackWithItsResistancesAndCoefficients()
        {
            SprtRunningManager manager = FixedPointReadings("sprt save");
            TestConfig config = manager.TaskInfo.Config;
            Dictionary<string, CoefficientResult> coefficients;
            using (SprtResultViewForm view = new SprtResultViewForm(manager))
                coefficients = view.Coefficients;

            Assert.True(SprtRunningManager.ResultSave(manager.TaskInfo, manager.GetTestReaingResults(), coefficients,
                new Dictionary<string, double>(), new Dictionary<string, CoefficientResult>(), true, false));

            string folder = System.IO.Directory.GetDirectories(@"\Storage_Card\ApplicationData\SensorTest").Single(x => x.Contains(config.TestName));
            string[] files = System.IO.Directory.GetFiles(folder, "*.pb").OrderBy(x => x).ToArray();
            string csv = DataStorageHelper.GetStr(files[0], false);
            System.IO.Directory.Delete(folder, true);
            Assert.Equal(2, files.Length);
            Assert.Contains("SPRT-1", csv);
            Assert.Contains((Rtp * W(FixedPoints.Zn_FP)).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture), csv);
            Assert.Contains("a8", csv);
        }

        /// <summary>
        /// SPRTTestRunningForm at the second fixed point (zero-power results on): the √2 mA pass the
        /// form starts when the 1 mA pass completes is filed under that point, not the first.
        /// </summary>
        [Fact]
        public void FixedPoint_Root2PassAtASecondPoint_IsFiledUnderIt()
        {
            using (RunTask task = new RunTask())
            {
                SprtRunningManager manager = FixedPointReadings("root2");
                TestConfig config = manager.TaskInfo.Config;
                ((SprtDUTConfig)config.TestChannelInfoConfig).EnableZeroPower = true;
                foreach (SetpointInfo sp in config.SetpointsInfo.SetpointsInfo)
                    sp.StabilityTime = 0;
                manager = new SprtRunningManager(new TaskInfo(config), null);
                TestChannelInfo uut = config.TestChannelInfoConfig.TestChannelsInfo[0];
                Func<int, DataCell[]> root2 = i => manager.TestData.GetTestResult(uut.Id.ToString(), i, false, true).GetAllDataCell();
                using (SPRTTestRunningForm form = new SPRTTestRunningForm(manager, config.SetpointsInfo.GetSetpoint(1), uut))
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    DateTime end = DateTime.Now.AddSeconds(30);
                    timer.Tick += delegate { if (root2(0).Length + root2(1).Length > 0 || DateTime.Now > end) form.DialogResult = System.Windows.Forms.DialogResult.Cancel; };
                    timer.Start();
                    form.ShowDialog();
                }
                DataStorageHelper.Entity.DeleteTempFile(config.ConfigFileName);
                Assert.Empty(root2(0));
                Assert.NotEmpty(root2(1));
            }
        }

        /// <summary>
        /// A comparison point as SPRTTestForm starts it (StartCompareRunning): reference and UUT
        /// channels confirmed, the pre-run check passed, Start on SensorSPRTTestForm; the bath goes
        /// to the point and each UUT is read against the reference there, at 1 mA and then √2 mA.
        /// </summary>
        [Fact]
        public void ComparisonPoint_ReadsEachUutAgainstTheReferenceInTheBath()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = TestConfig.CreateTestConfig(TestSensorType.SPRT);
                config.ConfigName = config.TestName = "sprt compare " + Guid.NewGuid().ToString("N").Substring(0, 6);
                config.Creator = "ann";
                config.Operator = "bob";
                config.TestLastAccessedTime = DateTime.Now;
                SprtDUTConfig dut = (SprtDUTConfig)config.TestChannelInfoConfig;
                foreach (ushort channel in new ushort[] { 101, 102 })
                {
                    TestChannelInfo uut = new TestChannelInfo(channel) { SensorSN = "SPRT-" + channel, SensorName = "SPRT" };
                    uut.EConfig = LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.SPRT);
                    ((LANTAFEN.Module.Electric.FunctionConfig.TemperatureConfig)uut.EConfig).SensorName = SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R400.Name;
                    dut.SetTestChannelInfo(uut);
                }
                // The UUT page asks for a standard resistor (here left unused).
                dut.StandardResEConfig = (LANTAFEN.Module.Electric.FunctionConfig.StandardResistanceConfig)LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.StandardResistance);
                TestChannelInfo reference = RunTask.Channel(1, "REF-1", SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385);
                dut.AddRefChannels(reference);
                dut.EnableZeroPower = true;     // a √2 mA pass follows the 1 mA pass
                SetpointInfo point = new SetpointInfo(40, config.SetpointsInfo.Count) { TestMethod = SPRTTestMethod.ComparisonMethod, StabilityTime = 0, StabilityTolerance = 0.01, Ref1 = reference };
                config.SetpointsInfo.AddSetpoints(point);
                foreach (SetpointInfo sp in config.SetpointsInfo.SetpointsInfo)
                    if (sp != point) sp.TestMethod = SPRTTestMethod.FixedPointMethod;
                config.UpdateTemperatureSource(new Dictionary<int, HeatSourceInfo> { { point.Index, new HeatSourceInfo(new LANTAFEN.TempControllers.DataAccess.ControllerInfo(LANTAFEN.TempControllers.DataAccess.ControllerTable.LoadBinaryData(task.HeatSourceId))) } });
                SprtRunningManager manager = new SprtRunningManager(new TaskInfo(config), null);

                bool started = false, answered = false;
                HashSet<System.Windows.Forms.Form> acting = new HashSet<System.Windows.Forms.Form>();
                DateTime end = DateTime.Now.AddSeconds(60);
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 })
                {
                    timer.Tick += delegate
                    {
                        System.Windows.Forms.Form top = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(x => x.Visible);
                        if (top == null || !acting.Add(top)) return;
                        top.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
                        {
                            if (DateTime.Now > end) top.DialogResult = System.Windows.Forms.DialogResult.Abort;
                            else if (top is LANTAFEN.UI.Components.IMessageBox)
                            {
                                top.DialogResult = System.Windows.Forms.DialogResult.OK;
                                answered = true;
                            }
                            else if (top is LANTAFEN.Apps.SensorTest.UI.Settings.ChannelsModuleArrangeForm)
                                top.DialogResult = System.Windows.Forms.DialogResult.OK;
                            else if (top is LANTAFEN.Apps.SensorTest.UI.PreRunTestForm && answered)
                                top.DialogResult = System.Windows.Forms.DialogResult.OK;
                            else if (top is LANTAFEN.Apps.SensorTest.UI.Running.SensorSPRTTestForm)
                            {
                                if (!started)
                                    LANTAFEN.Tests.Windows.Touch.Tap(top, new System.Drawing.Point(1220, 745));    // Start
                                started = true;
                                if (manager.Progress == RunningProgress.Complete)
                                    top.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            }
                            acting.Remove(top);
                        }));
                    };
                    timer.Start();
                    SprtRunningManager.StartCompareRunning(ref manager, point);
                }

                Assert.Equal(RunningProgress.Complete, manager.Progress);
                foreach (TestChannelInfo uut in dut.TestChannelsInfo)
                {
                    DataCell reading = manager.TestData.GetTestResult(uut.Id.ToString(), point.Index, false, false).GetAllDataCell().Single();
                    DataCell standard = manager.TestData.GetTestResult(uut.Id.ToString(), point.Index, true, false).GetAllDataCell().Single();
                    Assert.Equal(40, standard.TempValueCelsius, 1);
                    Assert.Equal(25.5 * SPRT.TemperatureAboveZeroToWr(40), reading.ElectricalValue, 2);
                    DataCell root2 = manager.TestData.GetTestResult(uut.Id.ToString(), point.Index, false, true).GetAllDataCell().Single();
                    Assert.InRange(root2.ElectricalValue - reading.ElectricalValue, 0.00005, 0.0002);
                }
                manager.Stop();
            }
        }
    }
}
