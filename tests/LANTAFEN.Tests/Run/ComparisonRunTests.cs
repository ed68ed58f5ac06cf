using System;
using System.Linq;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Task;
using Xunit;

namespace LANTAFEN.Tests.Run
{
    /// <summary>
    /// A comparison calibration run through TestRunningManager over the measurement and
    /// heat-source stand-ins.
    /// </summary>
    [Collection("WinForms")]
    public class ComparisonRunTests
    {
        [Fact]
        public void Run_DrivesTheBathToEachSetpoint_ReadsReferenceAndDutsThere_AndCompletes()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = task.Rtd("two points", 30, 45);
                TestRunningManager manager = task.Manager(config, null);

                Assert.True(manager.Start());
                Assert.True(RunTask.Pump(() => manager.Progress == RunningProgress.Complete, 60));

                string[] keys = new[] { TestData.REF1CHANNEL_NAME }.Concat(config.TestChannelInfoConfig.TestChannelsInfo.Select(x => x.Id.ToString())).ToArray();
                foreach (string key in keys)
                {
                    for (int sp = 0; sp < 2; sp++)
                    {
                        DataCell cell = manager.TestData.GetLoopData(key, sp, 0, true);
                        Assert.NotNull(cell);
                        Assert.Equal(config.SetpointsInfo.Setpoints[sp], cell.TempValueCelsius, 0);
                    }
                }
                Assert.True(manager.CheckTestData());
            }
        }

        /// <summary>
        /// Closing mid-run leaves the readings in the temp file; the task manager offers them
        /// (ReadTempReadingData) and the run goes on from them to completion.
        /// </summary>
        [Fact]
        public void StoppedRun_LeavesItsReadingsInTheTempFile_AndARunResumedFromItCompletes()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = task.Rtd("resume", 30, 45);
                string dut = config.TestChannelInfoConfig.TestChannelsInfo[0].Id.ToString();
                TestRunningManager first = task.Manager(config, null);
                Assert.True(first.Start());
                Assert.True(RunTask.Pump(() => first.CurrentSetpointIndex == 1, 30));
                first.Stop();
                TestData saved = null;
                Assert.True(RunTask.Pump(() => DataStorageHelper.Entity.ReadTempReadingData(config.ConfigFileName, out saved), 5));
                Assert.NotNull(saved.GetLoopData(dut, 0, 0, true));
                Assert.Null(saved.GetLoopData(dut, 1, 0, true));

                TestRunningManager resumed = task.Manager(config, saved);
                Assert.True(resumed.WithLastRunningData);
                Assert.Equal(saved.GetLoopData(dut, 0, 0, true).ElectricalValue, resumed.TestData.GetLoopData(dut, 0, 0, true).ElectricalValue);
                Assert.False(resumed.CheckTestData());
                Assert.True(resumed.Start());
                Assert.True(RunTask.Pump(() => resumed.Progress == RunningProgress.Complete, 60));
                Assert.True(resumed.CheckTestData());
            }
        }

        /// <summary>
        /// A point for a channel the run did not list at its start is kept, and a reference on a
        /// channel no module holds reads as disabled rather than failing.
        /// </summary>
        [Fact]
        public void ChannelsTheRunDoesNotKnow_KeepTheirPoints_AndAnAbsentReferenceIsDisabled()
        {
            using (RunTask task = new RunTask())
            {
                TestRunningManager manager = task.Manager(task.Rtd("late channel", 30, 45), null);
                manager.TestData.AddPoint("late", 1, 0, true, new DataCell(117.47, 45), false, false);
                Assert.Equal(45, manager.TestData.GetLoopData("late", 1, 0, true).TempValueCelsius);

                RunningRefChannel absent = RunningRefChannel.CreateRunningRefChannel(new TestChannelInfo(499), TestSensorType.RTD);
                Assert.False(absent.Enabled);
                Assert.Equal(string.Empty, absent.Name);
            }
        }

        /// <summary>
        /// The run form's Next and Prev move between setpoints (the bath follows; Prev at the first
        /// one stops the run), and Accept reads the DUTs at once without waiting for stability.
        /// </summary>
        [Fact]
        public void NextPrevAndAccept_DoWhatTheRunFormsButtonsSay()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = task.Rtd("steps", 30, 45);
                foreach (SetpointInfo sp in config.SetpointsInfo.SetpointsInfo)
                    sp.StabilityTime = 60;
                string dut = config.TestChannelInfoConfig.TestChannelsInfo[0].Id.ToString();
                TestRunningManager manager = task.Manager(config, null);
                Assert.True(manager.Start());
                Assert.True(RunTask.Pump(() => manager.Progress == RunningProgress.RefReading && manager.CurrentSetpointIndex == 0, 10));

                manager.NextSetpointStep();
                Assert.Equal(1, manager.CurrentSetpointIndex);
                Assert.True(RunTask.Pump(() => Math.Abs(task.Bath.Temperature - 45) < 0.5, 10));
                manager.PrevSetpointStep();
                Assert.Equal(0, manager.CurrentSetpointIndex);
                Assert.True(RunTask.Pump(() => Math.Abs(task.Bath.Temperature - 30) < 0.5, 10));

                manager.StartTestReading();
                Assert.True(RunTask.Pump(() => manager.TestData.GetLoopData(dut, 0, 0, true) != null, 10));
                Assert.Equal(30, manager.TestData.GetLoopData(dut, 0, 0, true).TempValueCelsius, 0);
                Assert.Null(manager.TestData.GetLoopData(dut, 1, 0, true));

                Assert.True(RunTask.Pump(() => manager.Progress == RunningProgress.RefReading && manager.CurrentSetpointIndex == 1, 10));
                manager.PrevSetpointStep();
                manager.PrevSetpointStep();
                Assert.Equal(RunningProgress.Stop, manager.Progress);
            }
        }

        /// <summary>
        /// Stop ends the heat source's service; Start again (the run form's Start after a Stop)
        /// connects it anew and drives the bath to the setpoints again.
        /// </summary>
        [Fact]
        public void Run_StartedAgainAfterAStop_DrivesTheBathAgain()
        {
            using (RunTask task = new RunTask())
            {
                TestConfig config = task.Rtd("restart", 30, 45);
                TestRunningManager manager = task.Manager(config, null);
                Assert.True(manager.Start());
                Assert.True(RunTask.Pump(() => manager.CurrentSetpointIndex == 1, 30));
                manager.Stop();
                // Left to itself the bath goes back to the ambient temperature.
                Assert.True(RunTask.Pump(() => task.Bath.Temperature == task.Bath.Ambient, 5));

                Assert.True(manager.Start());
                Assert.True(RunTask.Pump(() => manager.Progress == RunningProgress.Complete, 30));
                Assert.True(manager.CheckTestData());
            }
        }
    }
}
