/*
 * Fits the Beta thermistor model to measured points. One reference point supplies Rn and Tn. β is
 * then fitted by regression over the other points, pairing ln(R/Rn) with the difference of the
 * inverted offset temperatures. An NTC converter built from the three values converts each point
 * back to a temperature to give a residual. The method returns false if there are fewer than two
 * points or if Matrix.ITest fails.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Data
{
    /// <summary>
    /// Beta法（一点法）计算热电阻R0,Beta三个系数
    /// </summary>
    public class BetaThCoefficientCalculator : ThermistorCoefficientCalculator
    {
        /// <summary>
        /// 温度轭值点的索引
        /// </summary>
        private int _zeroPointIndex = 0;

        /// <summary>
        /// 温度轭值点的索引
        /// </summary>
        public int ZeroPointIndex
        {
            get { return _zeroPointIndex; }
            set { _zeroPointIndex = value; }
        }

        public override bool GetCoefficients(PointValue[] allPoints, out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            paramDescription = new string[3] { "Rn", "Tn", "β" };
            param = new double[3];
            residuals = new List<ResidualInfo>();
            // On this early return, param holds three zeros and residuals is empty, but the
            // descriptions are already filled in.
            if (allPoints.Length < 2) return false;

            //第一步计算R0和Tn
            int zeroPointIndex = ZeroPointIndex;//轭点的索引
            // Only an index at or past the array length falls back to point 0.
            if (!(ZeroPointIndex < allPoints.Length))
            {
                zeroPointIndex = 0;
            }
            double R0 = allPoints[zeroPointIndex].ResistanceValue;
            double T0 = allPoints[zeroPointIndex].SetTemperature;
            //第二步利用轭点温度值求B值
            double[,] X = new double[allPoints.Length - 1, 1];
            double[] Y = new double[allPoints.Length - 1];
            int index = 0;

            for (int i = 0; i < allPoints.Length; i++)
            {
                if (i == zeroPointIndex) continue;

                // Under the model ln(R/Rn) = β·x, the fitted slope is β. For example, a point
                // whose resistance is half of Rn gives y = ln 0.5 ≈ −0.693.
                X[index, 0] = 1.0 / (allPoints[i].SetTemperature - ABSOLUTE_ZERO) - 1.0 / (T0 - ABSOLUTE_ZERO);
                Y[index] = Math.Log(allPoints[i].ResistanceValue / R0);
                index++;
            }

            double[] B = new double[1] { 0 };
            if (Matrix.ITest(X, Y, out B))
            {
                double bConst = B[0];

                var inst = new SelreFen.Formulae.Temperature.NTCS.NTC(string.Empty, string.Empty, string.Empty, string.Empty, TemperatureUnit.C.Id
                    , ABSOLUTE_ZERO, 9999, R0, T0, bConst);
                // The values go in the same order as paramDescription: Rn, Tn, β.
                param = new double[] { R0, T0, bConst };

                //计算残差
                foreach (var point in allPoints)
                {
                    double calculatRes = inst.ConvertToTemperature(point.ResistanceValue);
                    residuals.Add(new ResidualInfo(calculatRes, calculatRes - point.SetTemperature));
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
