/*
 * Picks measured points out of one shared array by integer position and returns three sub-arrays,
 * which a coefficient calculator then fits separately. Subclasses implement GetCoefficients. They
 * can call GetPointsValue first to split the points into their negative, positive and reference
 * groups.
 */
using System.Collections.Generic;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public abstract class PRTCoefficientCalculator
    {
        /// <summary>
        /// Reports whether the fit succeeded. C# requires every override to assign the description,
        /// parameter and residual outputs on every return path, including failure.
        /// </summary>
        public abstract bool GetCoefficients(PointValue[] allPoints,
            List<int> negPointIndex, List<int> posPointIndex, List<int> r0PointIndex,
            out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals);

        public static void GetPointsValue(PointValue[] allpoints, List<int> xPoints, List<int> yPoints, List<int> zPoints,
            out PointValue[] xPointsValue, out PointValue[] yPointsValue, out PointValue[] zPointsValue)
        {
            xPointsValue = new PointValue[0];
            yPointsValue = new PointValue[0];
            zPointsValue = new PointValue[0];
            List<PointValue> xList = new List<PointValue>();
            foreach (int xPoint in xPoints)
            {
                // Positions at or past the array length are silently skipped and duplicates are
                // kept. With five points, indices {0, 4, 7} yield points 0 and 4, so an output
                // array can be shorter than its index list.
                if (allpoints.Length > xPoint)
                {
                    xList.Add(allpoints[xPoint]);
                }                
            }
            xPointsValue = xList.ToArray();

            List<PointValue> yList = new List<PointValue>();
            foreach (int yPoint in yPoints)
            {
                if (allpoints.Length > yPoint)
                {
                    yList.Add(allpoints[yPoint]);
                }                
            }
            yPointsValue = yList.ToArray();

            List<PointValue> zList = new List<PointValue>();
            foreach (int zPoint in zPoints)
            {
                if (allpoints.Length > zPoint)
                {
                    zList.Add(allpoints[zPoint]);
                }
            }
            zPointsValue = zList.ToArray();
        }
    }
}
