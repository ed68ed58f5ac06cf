/*
 * Fits Callendar–Van Dusen coefficients for a platinum resistance sensor from calibration points.
 * GetCoefficients averages the R0 points into a zero-degree resistance. GetCVDCoefficient then
 * fits A and B from one point set, optionally fits C from another with A and B held fixed, and
 * derives α, δ and β from them. Each fit keeps only the points before the first NaN and solves
 * through Matrix.ITest. It records one residual per point by converting the measured resistance
 * back to temperature with the fitted equation.
 */
namespace LANTAFEN.Apps.SensorTest.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LANTAFEN.Apps.SensorTest.ConfigNew;
    using SelreFen.Formulae.Temperature;
    using SelreFen.Formulae.Temperature.RTDS;
    using SelreFen.Application.Core;

    public class CVDCoefficientCalculator : PRTCoefficientCalculator
    {
        /// <summary>
        /// Defaults to true, so C is fitted unless a caller turns it off; when false, C and β stay
        /// 0.
        /// </summary>
        private bool _withNegative = true;
        public bool WithNegative
        {
            get
            {
                return _withNegative;
            }
            set
            {
                _withNegative = value;
            }
        }

        public CVDCoefficientCalculator()
            : base()
        { 
        }

        /// <summary>
        /// Returns false with empty parameter, description and residual arrays when no R0 point
        /// index is given. Otherwise param and paramDescription are parallel, seven entries each,
        /// in the order R0, A, B, C, α, δ, β.
        /// </summary>
        public override bool GetCoefficients(PointValue[] allPoints, List<int> negPointIndex, List<int> posPointIndex, List<int> r0PointIndex, out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            if (r0PointIndex.Count > 0)
            {
                PointValue[] r0Points, posPoints, negPoints;
                GetPointsValue(allPoints, negPointIndex, posPointIndex, r0PointIndex, out posPoints, out negPoints, out r0Points);
                // Each R0 point is shifted to 0 °C using a linear slope of tcr × round(R)/100 ohms
                // per degree, and the corrected values are averaged. For example, a 100.39 Ω
                // reading at 1 °C gives 100.39 − 0.39083 = 99.99917 Ω.
                double tcr = 0.39083;
                /*计算平均阻值*/
                int index = 0;
                double r0TotalValue = 0;
                foreach (var item in r0Points)
                {
                    r0TotalValue += (item.ResistanceValue - item.SetTemperature * tcr * Math.Round(item.ResistanceValue) / 100);
                    index++;
                }
                double r0 = r0TotalValue / index;
                bool success = GetCVDCoefficient(posPoints, negPoints, r0, WithNegative, out double A, out double B, out double C, out double alpha, out double delta, out double beta, out residuals);
                param = new double[] { r0, A, B, C, alpha, delta, beta };
                paramDescription = new string[] { "R0", "A", "B", "C", "α", "δ", "β" };
                return success;
            }
            param = new double[0];
            residuals = new List<ResidualInfo>();
            paramDescription = new string[0];
            return false;
        }

        /// <summary>
        /// A and B are fitted first from posPoints; if that fails, every output is 0 and false is
        /// returned. C is fitted only when withNegative is set; if that fit fails, false is
        /// returned but A and B keep their fitted values. Residuals from the A–B fit come before
        /// those of the C fit.
        /// </summary>
        public static bool GetCVDCoefficient(PointValue[] negPoints, PointValue[] posPoints, double r0, bool withNegative, out double A, out double B, out double C, out double alpha, out double delta, out double beta, out List<ResidualInfo> residuals)
        {
            A = 0;
            B = 0;
            C = 0;
            alpha = 0;
            delta = 0;
            beta = 0;
            residuals = new List<ResidualInfo>();

            List<ResidualInfo> residualsA_B = new List<ResidualInfo>();
            if (GetTwoPointsCoefficients(posPoints, r0, out A, out B, out residualsA_B)) 
            {
                residuals.AddRange(residualsA_B);                
            }
            else
            {
                A = 0;
                B = 0;
                return false;
            }

            if (withNegative)
            {
                List<ResidualInfo> residualsC = new List<ResidualInfo>();
                if (GetOnePointCoefficient(negPoints, r0, A, B, out C, out residualsC))
                {
                    residuals.AddRange(residualsC);
                }
                else
                {
                    C = 0;
                    return false;
                }
            }
            // Example: A = 3.9083e-3 and B = −5.775e-7 give α = 3.85055e-3 and δ ≈ 1.4998; β is 0
            // whenever C is 0.
            alpha = A + B * 100;
            delta = -10000 * B / alpha;
            beta = -100000000 * C / alpha;
            return true;
        }

        /// <summary>
        /// Solves R/R0 − 1 − A·t − B·t² = C·(t − 100)·t³ for C alone, so A and B must already be
        /// fitted; at least one valid point is needed.
        /// </summary>
        private static bool GetOnePointCoefficient(PointValue[] points, double r0, double A, double B, out double C, out List<ResidualInfo> residuals)
        {
            C = 0;
            residuals = new List<ResidualInfo>();

            List<PointValue> points1 = new List<PointValue>();
            foreach (PointValue p in points)
            {
                if (double.IsNaN(p.SetTemperature) || double.IsNaN(p.ResistanceValue))
                {
                    // Stops at the first NaN rather than skipping it, so every point after it is
                    // ignored too.
                    break;
                }
                else
                {
                    points1.Add(p);
                }
            }
            if (points1.Count < 1)
            {
                return false;
            }
            double[,] x = new double[points1.Count, 1];
            double[] y = new double[points1.Count];
            for (int i = 0; i < points1.Count; i++)
            {
                double tempValue = points1[i].SetTemperature;
                double dut = points1[i].ResistanceValue;
                x[i, 0] = (tempValue - 100) * Math.Pow(tempValue, 3);
                y[i] = dut / r0 - 1 - A * tempValue - B * Math.Pow(tempValue, 2);
            }
            // On success z[0] becomes C; otherwise false is returned with C = 0 and no residuals.
            double[] z = new double[1];   //离散曲线生成的求系数
            if (Matrix.ITest(x, y, out z))
            {
                C = z[0];
                //verify residuals.
                CVDEquation rtds_eq = new CVDEquation(string.Empty, string.Empty, string.Empty, r0, A, B, C);
                foreach (PointValue p in points1)
                {
                    double calculatedTemp = rtds_eq.ConvertToTemperature(p.ResistanceValue);
                    // Each residual pairs the temperature computed from the measured resistance
                    // with its difference from the set temperature, so a positive value means the
                    // equation reads high.
                    residuals.Add(new ResidualInfo(calculatedTemp, calculatedTemp - p.SetTemperature));
                }

                return true;
            }
            return false;  
        }

        /// <summary>
        /// Fits R/R0 − 1 = A·t + B·t² from at least two valid points. For example, t = 100 °C and R
        /// = 138.51 Ω with R0 = 100 Ω give the row [100, 10000] and the target 0.3851.
        /// </summary>
        private static bool GetTwoPointsCoefficients(PointValue[] points, double r0, out double A, out double B, out List<ResidualInfo> residuals)
        {
            A = 0;
            B = 0;
            residuals = new List<ResidualInfo>();

            List<PointValue> points1 = new List<PointValue>();
            foreach (PointValue p in points)
            {
                if (double.IsNaN(p.SetTemperature) || double.IsNaN(p.ResistanceValue))
                {
                    break;
                }
                else
                {
                    points1.Add(p);
                }
            }
            if (points1.Count < 2)
            {
                return false;
            }
            double[,] x = new double[points1.Count, 2];
            double[] y = new double[points1.Count];
            for (int i = 0; i < points1.Count; i++)
            {
                x[i, 0] = points1[i].SetTemperature;
                x[i, 1] = Math.Pow(points1[i].SetTemperature, 2);
                y[i] = points1[i].ResistanceValue / r0 - 1;
            }
            double[] z = new double[2];   //离散曲线生成的求系数           
            if (Matrix.ITest(x, y, out z))
            {
                A = z[0];
                B = z[1];
                //verify residuals.
                CVDEquation rtds_eq = new CVDEquation(string.Empty, string.Empty, string.Empty, r0, A, B, 0);
                foreach (PointValue p in points1)
                {
                    double calculatedTemp = rtds_eq.ConvertToTemperature(p.ResistanceValue);
                    residuals.Add(new ResidualInfo(calculatedTemp, calculatedTemp - p.SetTemperature));
                }
                return true;
            }
            return false;
        }
    }    
}
