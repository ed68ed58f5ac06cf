using System;
using LANTAFEN.Module.Scheduler;
using Xunit;

namespace LANTAFEN.Tests.Module
{
    public class StatisticsDataTests
    {
        private static readonly TimeSpan Second = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan Window = TimeSpan.FromSeconds(10);

        [Fact]
        public void StableOnlyOnceTheWindowsSpreadIsInsideTheTolerance()
        {
            StatisticsData data = new StatisticsData();
            // approaching 100 by halves, one reading a second: 90, 95, 97.5, ...
            double value = 90;
            int firstStable = -1;
            for (int i = 0; i < 30 && firstStable < 0; i++)
            {
                data.AddPoint(Second, value);
                if (data.GetStable(Window, 100, 0.5, 0.05))
                    firstStable = i;
                value = 100 - (100 - value) / 2;
            }
            // reading i is 100 - 10 / 2^i: the ten seconds back from reading 18 spread 0.0391
            Assert.Equal(18, firstStable);
        }

        [Theory]
        [InlineData(5, 100.0, 0.001, false)]    // readings cover only half the window
        [InlineData(20, 100.6, 0.001, false)]   // steady but off the setpoint by more than 0.5
        [InlineData(20, 100.0, 0.06, false)]    // spreading more than 0.05
        [InlineData(20, 100.4, 0.04, true)]
        public void StableNeedsAWholeWindowOnTarget(int readings, double level, double ripple, bool stable)
        {
            StatisticsData data = new StatisticsData();
            for (int i = 0; i < readings; i++)
                data.AddPoint(Second, level + (i % 2 == 0 ? ripple : 0));
            Assert.Equal(stable, data.GetStable(Window, 100, 0.5, 0.05));
        }

        [Fact]
        public void StandardDeviationStableAfterTheResidenceTime()
        {
            StatisticsData data = new StatisticsData();
            double stableSeconds = 0;
            bool stable = false;
            for (int i = 0; i < 10; i++)
            {
                data.AddPoint(Second, 50 + (i % 2) * 0.001);
                stable = data.GetStandardDeviationStable(TimeSpan.FromSeconds(5), 0.01, 3, out stableSeconds);
            }
            // the window is covered from the sixth reading (5 s after the first) on
            Assert.Equal(4, stableSeconds, 6);
            Assert.True(stable);

            data.AddPoint(Second, 51);
            Assert.False(data.GetStandardDeviationStable(TimeSpan.FromSeconds(5), 0.01, 3, out stableSeconds));
            Assert.Equal(0, stableSeconds);

            data.Clear();
            data.AddPoint(Second, 50);
            Assert.False(data.GetStandardDeviationStable(TimeSpan.FromSeconds(5), 0.01, 0, out stableSeconds));
        }
    }
}
