using System.Linq;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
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
                TestRunningManager manager = RunTask.Manager(config, null);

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
    }
}
