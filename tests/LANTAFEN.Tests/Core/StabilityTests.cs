using System;
using System.Linq;
using LANTAFEN.Core.Stability;
using Xunit;

namespace LANTAFEN.Tests.Core
{
    public class StabilityTests
    {
        private static float Sample(int i)
        {
            // A known series: a slow ramp with a small alternating ripple.
            return (float)(10 + 0.01 * i + ((i % 2 == 0) ? 0.003 : -0.002));
        }

        [Theory]
        [InlineData(100, 20, 10)]      // window inside the buffer
        [InlineData(100, 130, 50)]     // window across the buffer's end
        [InlineData(1200, 1200, 1000)] // over 500 samples: segmented window
        public void StatisticsOfTheLastSamples(int capacity, int added, int window)
        {
            SampledData data = new SampledData(capacity);
            for (int i = 0; i < added; i++)
                data.Add(Sample(i));

            data.SetSamplesInfo(window);
            AssertWindow(data, added, window);

            // A new sample slides the window forward.
            data.Add(Sample(added));
            AssertWindow(data, added + 1, window);
        }

        private static void AssertWindow(SampledData data, int added, int window)
        {
            float[] expected = Enumerable.Range(added - window, window).Select(Sample).ToArray();
            StatisticInfo info = data.Statistics.StatisticInfo;

            Assert.Equal(window, info.Count);
            Assert.Equal((double)expected.Average(), info.Average, 1e-4);
            Assert.Equal((double)(expected.Max() - expected.Min()), info.PeakToPeak, 1e-4);
        }

        [Fact]
        public void StableTimeCountsTheSettledSamples()
        {
            SampledData data = new SampledData(100);
            foreach (float v in new float[] { 9.0f, 9.5f, 9.8f, 9.96f, 10.01f, 9.99f, 10.02f, 10.0f })
                data.Add(v);

            // The newest 5 lie within 0.05 of the target and of the newest value.
            Assert.Equal(5, data.GetStabledTime(10f, 0.05f, 60, 0.05f));
            // The dwell time caps the count.
            Assert.Equal(3, data.GetStabledTime(10f, 0.05f, 3, 0.05f));
        }
    }
}
