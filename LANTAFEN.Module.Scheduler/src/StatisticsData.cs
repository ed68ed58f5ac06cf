using System;
using System.Collections.Generic;

namespace LANTAFEN.Module.Scheduler
{
    /// <summary>
    /// Readings of a reference channel over time, judged for stability over a trailing window.
    /// A window counts only once the readings reach back over all of it.
    /// </summary>
    public class StatisticsData
    {
        private readonly List<double> seconds = new List<double>();
        private readonly List<double> values = new List<double>();
        private double elapsedSeconds = 0;
        private double stableSinceSeconds = double.NaN;

        /// <summary>
        /// Adds a reading taken sincePrevious after the one before (after the start, for the
        /// first).
        /// </summary>
        public void AddPoint(TimeSpan sincePrevious, double value)
        {
            elapsedSeconds += sincePrevious.TotalSeconds;
            seconds.Add(elapsedSeconds);
            values.Add(value);
        }

        /// <summary>
        /// True when over the last window the mean is within targetTolerance of the setpoint and
        /// the readings spread (maximum - minimum) no more than stabilityTolerance.
        /// </summary>
        public bool GetStable(TimeSpan window, double setpoint, double targetTolerance, double stabilityTolerance)
        {
            List<double> points = GetWindow(window);
            if (points == null)
                return false;
            double min = double.PositiveInfinity, max = double.NegativeInfinity, sum = 0;
            foreach (double value in points)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
                sum += value;
            }
            return Math.Abs(sum / points.Count - setpoint) <= Math.Abs(targetTolerance)
                && max - min <= Math.Abs(stabilityTolerance);
        }

        /// <summary>
        /// True when the standard deviation of the readings over the last window has stayed
        /// within tolerance for residenceSeconds; stableSeconds tells for how long it has (0 when
        /// it is not).
        /// </summary>
        public bool GetStandardDeviationStable(TimeSpan window, double tolerance, double residenceSeconds, out double stableSeconds)
        {
            List<double> points = GetWindow(window);
            bool inside = points != null && StandardDeviation(points) <= Math.Abs(tolerance);
            if (!inside)
                stableSinceSeconds = double.NaN;
            else if (double.IsNaN(stableSinceSeconds))
                stableSinceSeconds = elapsedSeconds;
            stableSeconds = inside ? elapsedSeconds - stableSinceSeconds : 0;
            return inside && stableSeconds >= residenceSeconds;
        }

        public void Clear()
        {
            seconds.Clear();
            values.Clear();
            elapsedSeconds = 0;
            stableSinceSeconds = double.NaN;
        }

        /// <summary>
        /// The readings of the last window, null while the readings do not yet cover it.
        /// </summary>
        private List<double> GetWindow(TimeSpan window)
        {
            double start = elapsedSeconds - window.TotalSeconds;
            if (seconds.Count == 0 || seconds[0] > start)
                return null;
            List<double> points = new List<double>();
            for (int i = seconds.Count - 1; i >= 0 && seconds[i] >= start; i--)
                points.Add(values[i]);
            return points;
        }

        private static double StandardDeviation(List<double> points)
        {
            if (points.Count < 2)
                return 0;
            double mean = 0, squares = 0;
            foreach (double value in points)
                mean += value;
            mean /= points.Count;
            foreach (double value in points)
                squares += (value - mean) * (value - mean);
            return Math.Sqrt(squares / (points.Count - 1));
        }
    }
}
