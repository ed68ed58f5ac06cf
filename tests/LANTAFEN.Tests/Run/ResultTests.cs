using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace LANTAFEN.Tests.Run
{
    /// <summary>
    /// What the results view shows and computes from a run's readings: reference and DUT means,
    /// errors judged against the task's tolerance, and the CVD coefficients of each DUT.
    /// </summary>
    [Collection("WinForms")]
    public class ResultTests
    {
        private const double R0 = 100.08, A = 3.9083e-3, B = -5.775e-7;

        private static double Dut(double t)
        {
            return R0 * (1 + A * t + B * t * t);
        }

        /// <summary>
        /// A task at 0, 100 and 200 deg C (class A: 0.15 + 0.002|t|) whose manager holds the
        /// readings an exact reference and a DUT of R0 100.08 would give.
        /// </summary>
        internal static TestRunningManager Readings(RunTask task, string name)
        {
            TestConfig config = task.Rtd(name, 0, 100, 200);
            config.SetpointsInfo.ErrorInfo = new TestErrorDataInfo { Level = "A", SegmentPoints = new[] { -200.0, 850 }, SegmentErrorStrs = new[] { "± (0.15+0.002*|t|) °C" } };
            TestRunningManager manager = task.Manager(config, null);
            RTD pt100 = RTD.Pt100_385;
            for (int sp = 0; sp < 3; sp++)
            {
                double t = config.SetpointsInfo.Setpoints[sp];
                manager.TestData.AddPoint(TestData.REF1CHANNEL_NAME, sp, 0, true, new DataCell(pt100.ConvertToElectrical(t), t), false, false);
                foreach (TestChannelInfo dut in config.TestChannelInfoConfig.TestChannelsInfo)
                    manager.TestData.AddPoint(dut.Id.ToString(), sp, 0, true, new DataCell(Dut(t), pt100.ConvertToTemperature(Dut(t))), false, false);
            }
            return manager;
        }

        [Fact]
        public void Results_GiveMeansErrorsAndPassFail_AndTheCvdFitGivesTheDutsCoefficients()
        {
            using (RunTask task = new RunTask())
            {
                TestRunningManager manager = Readings(task, "results");
                SetpointsList setpoints = manager.TaskInfo.Config.SetpointsInfo;

                List<DUTResults> results = manager.GetTestReaingResults();

                Assert.Equal(2, results.Count);
                DUTResults first = results[0];
                Assert.Equal(new[] { 0, 100, 200.0 }, first.GetPointsValue().Select(x => System.Math.Round(x.SetTemperature, 6)));
                Assert.Equal(new[] { Dut(0), Dut(100), Dut(200) }, first.GetPointsValue().Select(x => x.ResistanceValue));
                double[] errors = new[] { 0, 100, 200.0 }.Select(t => RTD.Pt100_385.ConvertToTemperature(Dut(t)) - t).ToArray();
                for (int i = 0; i < 3; i++)
                    Assert.Equal(errors[i], first.ErrorTemp[i].IndicationError, 6);
                // 0.21 against 0.15 at 0 deg C; 0.29 against 0.35 and 0.38 against 0.55
                Assert.Equal(new[] { false, true, true }, first.ErrorTemp.Select(x => x.IsPassed));

                // The reference calculation as the results view runs it with the CVD choice.
                List<int> r0, negative, positive;
                ReferenceCalculatingForm.SeparationCVDSetpoints(setpoints, out r0, out negative, out positive);
                Dictionary<ushort, CoefficientResult> coefficients = RtdDUTConfig.ComputeCoefficientResults(results, new CVDCoefficientCalculator(), r0, negative, positive);

                CoefficientResult cvd = coefficients[101];
                Assert.Equal(new[] { "R0", "A", "B" }, cvd.ParamDescription.Take(3));
                Assert.Equal(R0, cvd.Param[0], 6);
                Assert.Equal(A, cvd.Param[1], 9);
                Assert.Equal(B, cvd.Param[2], 12);
            }
        }

        /// <summary>
        /// The reference calculation opened with an earlier ITS-90 choice (a7b7c7) that a 0 to
        /// 100 deg C range does not offer: the first choice the range offers is taken.
        /// </summary>
        [Fact]
        public void ReferenceCalculation_WithAnEarlierChoiceTheRangeDoesNotOffer_TakesTheRangesFirst()
        {
            SetpointsList setpoints = new SetpointsList { RangeLow = 0, RangeHigh = 100 };
            SPRTCoefficientCalculator earlier = new SPRTCoefficientCalculator { NegCoefficient = SPRTCoefficientType.a4b4, PosCoefficient = SPRTCoefficientType.a7b7c7 };

            using (ReferenceCalculatingForm form = new ReferenceCalculatingForm(setpoints, earlier))
                Assert.Equal(SPRTCoefficientType.a10, form.SPRTCalculator.PosCoefficient);
        }

        [Fact]
        public void Save_WritesAPbFilePerDut_ThatReadsBackAsCsvWithReadingsAndCoefficients()
        {
            using (RunTask task = new RunTask())
            {
                string name = "save " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
                TestRunningManager manager = Readings(task, name);
                TestConfig config = manager.TaskInfo.Config;
                config.LastUpdateTime = System.DateTime.Now;
                List<DUTResults> results = manager.GetTestReaingResults();
                List<int> r0, negative, positive;
                ReferenceCalculatingForm.SeparationCVDSetpoints(config.SetpointsInfo, out r0, out negative, out positive);
                Dictionary<ushort, CoefficientResult> coefficients = RtdDUTConfig.ComputeCoefficientResults(results, new CVDCoefficientCalculator(), r0, negative, positive);

                Assert.True(manager.ResultSave(coefficients, true, false));

                string folder = System.IO.Directory.GetDirectories(@"\Storage_Card\ApplicationData\SensorTest").Single(x => x.Contains(name));
                string[] files = System.IO.Directory.GetFiles(folder, "*.pb").OrderBy(x => x).ToArray();
                Assert.Equal(2, files.Length);
                string csv = DataStorageHelper.GetStr(files[0], false);
                // A result whose report cannot be built (tolerance on, no error info) gives no CSV
                // rather than a cut-off one.
                SEPBDataSaveModel model;
                using (var stream = System.IO.File.OpenRead(files[0]))
                    model = ProtoBuf.Serializer.Deserialize<SEPBDataSaveModel>(stream);
                model.IsWithTolerance = true;
                model.ErrorInfo = null;
                using (var stream = System.IO.File.Create(files[0]))
                    ProtoBuf.Serializer.Serialize(stream, model);
                string failedCsv = DataStorageHelper.GetStr(files[0], false);
                System.IO.Directory.Delete(folder, true);
                Assert.Contains("DUT-1", csv);
                Assert.Contains("REF-1", csv);
                Assert.Contains(Dut(100).ToString(System.Globalization.CultureInfo.InvariantCulture), csv);
                Assert.Contains("R0,1.0008E+02", csv);
                Assert.Null(failedCsv);
            }
        }

        [Fact]
        public void Save_KeepsASetpointOfZeroDegrees_InThePbFile()
        {
            using (RunTask task = new RunTask())
            {
                string name = "zero " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
                TestRunningManager manager = Readings(task, name);
                manager.TaskInfo.Config.LastUpdateTime = System.DateTime.Now;

                Assert.True(manager.ResultSave(new Dictionary<ushort, CoefficientResult>(), true, false));

                string folder = System.IO.Directory.GetDirectories(@"\Storage_Card\ApplicationData\SensorTest").Single(x => x.Contains(name));
                SEPBDataSaveModel model;
                using (System.IO.Stream file = System.IO.File.OpenRead(System.IO.Directory.GetFiles(folder, "*.pb").First()))
                    model = ProtoBuf.Serializer.Deserialize<SEPBDataSaveModel>(file);
                System.IO.Directory.Delete(folder, true);
                Assert.Equal(new[] { 0, 100, 200.0 }, model.SetpointsInfo.Select(x => x.Setpoint));
            }
        }

        /// <summary>
        /// The first setpoint has no reference (its readings were taken without one), the later
        /// ones have REF1: the results still save.
        /// </summary>
        [Fact]
        public void Save_WhenOnlyLaterSetpointsHaveAReference_WritesTheFiles()
        {
            using (RunTask task = new RunTask())
            {
                string name = "noref " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
                TestRunningManager manager = Readings(task, name);
                TestConfig config = manager.TaskInfo.Config;
                config.SetpointsInfo.SetpointsInfo[0].Ref1 = null;
                config.LastUpdateTime = System.DateTime.Now;

                Assert.True(manager.ResultSave(new Dictionary<ushort, CoefficientResult>(), true, false));

                string folder = System.IO.Directory.GetDirectories(@"\Storage_Card\ApplicationData\SensorTest").Single(x => x.Contains(name));
                int files = System.IO.Directory.GetFiles(folder, "*.pb").Length;
                System.IO.Directory.Delete(folder, true);
                Assert.Equal(2, files);
            }
        }

        /// <summary>
        /// A standard thermocouple task with a second reference: REF-2's readings are REF-2's.
        /// </summary>
        [Fact]
        public void Results_OfAStandardTcTask_GiveRef2ItsOwnReadings()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = task.Rtd("stc", 200);
                DUTConfig stc = TestConfig.CreateTestConfig(TestSensorType.StandardTC).TestChannelInfoConfig;
                stc.AddRefChannels(config.TestChannelInfoConfig.RefChannels.Single());
                stc.SetTestChannelInfo(stc.GetNotEmtryChannelInfo(101));
                config.TestChannelInfoConfig = stc;
                TestRunningManager manager = task.Manager(config, null);
                manager.TestData.AddPoint(TestData.REF1CHANNEL_NAME, 0, 0, true, new DataCell(RTD.Pt100_385.ConvertToElectrical(200), 200), false, false);
                manager.TestData.AddPoint(TestData.REF2CHANNEL_NAME, 0, 0, true, new DataCell(RTD.Pt100_385.ConvertToElectrical(200.5), 200.5), false, false);

                DUTResults result = manager.GetTestReaingResults().Single();

                Assert.Equal(200.5, result.DataRef2[0].Single().TempValueCelsius);
            }
        }

        /// <summary>
        /// A thermocouple under test (its channel as the TC task makes it) is saved in mV with
        /// cold-junction compensation.
        /// </summary>
        [Fact]
        public void Save_OfATcTask_GivesItsUutInMvWithColdJunctionCompensation()
        {
            using (RunTask task = new RunTask())
            {
                string name = "tc " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
                TestConfig config = task.Rtd(name, 200);
                DUTConfig tc = TestConfig.CreateTestConfig(TestSensorType.TC).TestChannelInfoConfig;
                tc.AddRefChannels(config.TestChannelInfoConfig.RefChannels.Single());
                TestChannelInfo uut = tc.GetNotEmtryChannelInfo(101);
                uut.SensorSN = "TC-1";
                tc.SetTestChannelInfo(uut);
                config.TestChannelInfoConfig = tc;
                config.LastUpdateTime = System.DateTime.Now;
                TestRunningManager manager = task.Manager(config, null);
                manager.TestData.AddPoint(TestData.REF1CHANNEL_NAME, 0, 0, true, new DataCell(RTD.Pt100_385.ConvertToElectrical(200), 200), false, false);
                manager.TestData.AddPoint(uut.Id.ToString(), 0, 0, true, new DataCell(8.138, 200), false, false);

                Assert.True(manager.ResultSave(new Dictionary<ushort, CoefficientResult>(), true, false));

                string folder = System.IO.Directory.GetDirectories(@"\Storage_Card\ApplicationData\SensorTest").Single(x => x.Contains(name));
                SEPBDataSaveModel model;
                using (System.IO.Stream file = System.IO.File.OpenRead(System.IO.Directory.GetFiles(folder, "*.pb").Single()))
                    model = ProtoBuf.Serializer.Deserialize<SEPBDataSaveModel>(file);
                System.IO.Directory.Delete(folder, true);
                Assert.Equal("mV", model.UUTElecUnitName);
                Assert.True(model.IsUUTWithCjc);
            }
        }
    }
}
