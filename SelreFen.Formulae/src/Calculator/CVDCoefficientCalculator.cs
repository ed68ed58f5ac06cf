/*
 * Fits Callendar–Van Dusen coefficients for a platinum resistance thermometer from calibration
 * points, each holding a set temperature in °C and a measured resistance. The first two
 * GetCoefficients overloads only sort the points into an R0 set, a positive set and a negative
 * set, either by temperature band or by caller-given indexes. They pass these sets to the third
 * overload. That overload estimates R0, fits A and B by least squares over the positive points
 * and, when negative points exist, fits C with A and B held fixed. Both fits go through
 * Matrix.ResolveOverdeterminedEquations. CalculationOfCoefficients instead derives its
 * coefficients in closed form from one averaged point per set.
 */
using System;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.MathMethod;

namespace SelreFen.Formulae.Calculator
{
    /// <summary>
    /// 铂电阻系数计算器
    /// </summary>
    public static class CVDCoefficientCalculator
    {
        /// <summary>
        /// 应用为需要校准的铂热电阻值线性回归的CVD方程和参考点电阻值计算
        /// 数组中包含必要校准点信息 (A,B,C，R0)系数
        /// </summary>
        /// <param name="allPoints">全部校准点，按温度分为 -5~5、大于5、小于-5 三组，单位 ℃</param>
        /// <param name="paramDes">校准参数描述</param>
        /// <param name="cvdSensor">铂热电阻计算方案</param>
        /// <returns></returns>
        public static bool GetCoefficients(PointValue[] allPoints, out List<ParamDescription> paramDes, out CVDEquation cvdSensor)
        {
            // Each point lands in at most one list; a point whose temperature is NaN fails all
            // three comparisons and is dropped.
            List<PointValue> r0PointValues = new List<PointValue>();
            List<PointValue> posPointValues = new List<PointValue>();
            List<PointValue> negPointValues = new List<PointValue>();
            for (int i = 0; i < allPoints.Length; i++)
            {
                // Points below -5 °C go to the negative set, points above 5 °C to the positive
                // set, and -5 up to and including 5 go to the R0 set.
                if (allPoints[i].SetTemperatureCelsius < -5)
                    negPointValues.Add(allPoints[i]);
                else if (allPoints[i].SetTemperatureCelsius > 5)
                    posPointValues.Add(allPoints[i]);
                else if (allPoints[i].SetTemperatureCelsius >= -5 && allPoints[i].SetTemperatureCelsius <= 5)
                    r0PointValues.Add(allPoints[i]);
            }
            // When no point lies between -5 and 5 °C the R0 set is empty, so the call below
            // returns false.
            return GetCoefficients(r0PointValues.ToArray(), posPointValues.ToArray(), negPointValues.ToArray(), out paramDes, out cvdSensor);
        }

        /// <summary>
        /// 应用为需要校准的铂热电阻值线性回归的CVD方程和参考点电阻值计算
        /// 数组中包含必要校准点信息 (A,B,C，R0)系数
        /// </summary>
        /// <param name="r0PointIndex">共享集合 -5 0 +5度校准点信息 为T0单位 ℃</param>
        /// <param name="posPointIndex">共享集合 20 50 80/100 120度校准点信息 为T0单位 ℃</param>
        /// <param name="negPointIndex">特有集合 -40 -80 -100 -120度校准点信息  为T0单位 ℃</param>
        /// <param name="paramDes">校准参数描述</param>
        /// <param name="cvdSensor">铂热电阻计算方案</param>
        /// <returns></returns>
        public static bool GetCoefficients(PointValue[] allPoints, int[] r0PointIndex,
                                  int[] posPointIndex, int[] negPointIndex, out List<ParamDescription> paramDes, out CVDEquation cvdSensor)
        {
            // Indexes outside 0..allPoints.Length-1 are skipped without throwing; a repeated index
            // adds the same point twice, which weights it twice in the R0 average and in the fits.
            List<PointValue> r0Points = new List<PointValue>();
            for (int i = 0; i < r0PointIndex.Length; i++)
            {
                if (r0PointIndex[i] >= 0 && r0PointIndex[i] < allPoints.Length)
                {
                    r0Points.Add(allPoints[r0PointIndex[i]]);
                }
            }
            List<PointValue> positivePoints = new List<PointValue>();
            for (int i = 0; i < posPointIndex.Length; i++)
            {
                if (posPointIndex[i] >= 0 && posPointIndex[i] < allPoints.Length)
                {
                    positivePoints.Add(allPoints[posPointIndex[i]]);
                }
            }
            List<PointValue> negativePoints = new List<PointValue>();
            // With an empty index array the negative list stays empty, so the final overload skips
            // the C fit and C stays 0.
            if (negPointIndex.Length > 0)//特有集合
            {
                for (int i = 0; i < negPointIndex.Length; i++)
                {
                    if (negPointIndex[i] >= 0 && negPointIndex[i] < allPoints.Length)
                    {
                        negativePoints.Add(allPoints[negPointIndex[i]]);
                    }
                }
            }
            return GetCoefficients(r0Points.ToArray(), positivePoints.ToArray(), negativePoints.ToArray(), out paramDes, out cvdSensor);
        }
        /// <summary>
        /// Returns true only when r0Points is non-empty and the A/B fit succeeds. paramDes is
        /// filled whenever r0Points is non-empty, even when that fit fails. cvdSensor stays null
        /// unless the A/B fit succeeds.
        /// </summary>
        public static bool GetCoefficients(PointValue[] r0Points, PointValue[] posPoints,
                                         PointValue[] negPoints, out List<ParamDescription> paramDes, out CVDEquation cvdSensor)
        {
            paramDes = new List<ParamDescription>();
            cvdSensor = null;
            if (r0Points.Length > 0)//判断数组中是否存在共享点
            {
                bool existNegPoints = (negPoints.Length > 0);//判断特有点是否存在，若为DIN43760-1987标准，则不需要该点
                // Multiplied by the rounded resistance and divided by 100, this constant
                // approximates the R0·A·t term, which is subtracted from each reading to estimate
                // R0.
                double penc0 = 0.39083;//取IEC-751的A值
                double r0 = 0;
                int count = 0;
                foreach (PointValue item in r0Points)
                {
                    // Example: a point at 5 °C reading 101.95 Ω rounds to 102, and
                    // 5·0.39083·102/100 = 1.993233, so it contributes 99.956767 Ω to the sum.
                    r0 += item.ElectricValue - item.SetTemperatureCelsius * penc0 * Math.Round(item.ElectricValue) / 100;
                    count++;
                }
                // count is at least 1 because r0Points is non-empty here, so r0 is the mean of the
                // corrected values.
                r0 = r0 / count;
                bool result = false;

                double cvdA = 0;
                double cvdB = 0;
                double cvdC = 0;
                double α = 0;
                double δ = 0;
                double β = 0;
                // The positive fit needs r0 first because it regresses R/R0 − 1; if it fails, no
                // equation is built and result stays false.
                if (GetPositivePointsCoefficients(posPoints, r0, out cvdA, out cvdB))
                {
                    result = true;
                    if (existNegPoints)
                    {
                        // The C fit subtracts A·t + B·t² using the A and B just fitted; its
                        // outcome does not change result, so a failed C fit leaves C at 0 and the
                        // method still returns true.
                        if (GetNegativePointCoefficient(negPoints, r0, cvdA, cvdB, out cvdC))
                        {
                        }
                    }
                    // CVDEquation receives R0, A, B and C; the three string arguments are empty.
                    cvdSensor = new CVDEquation(
                                            string.Empty,
                                            string.Empty, string.Empty,
                                            r0, cvdA, cvdB, cvdC);
                }
                //RTP=R0(1+α.T-δ(T/100-1)T-βT^3(T/100-1))，若为线性使用这个
                α = cvdA + cvdB * 100;
                // α = A + 100B, δ = −10⁴B/α and β = −10⁸C/α. Example: A = 3.9083e-3 and B =
                // −5.775e-7 give α = 3.85055e-3 and δ ≈ 1.4998, and C = 0 gives β = 0.
                δ = -10000 * cvdB / α;
                β = -100000000 * cvdC / α;

                // Seven entries are added in the fixed order R0, A, B, C, α, δ, β.
                paramDes.Add(new ParamDescription("R0", r0));
                paramDes.Add(new ParamDescription("A", cvdA));
                paramDes.Add(new ParamDescription("B", cvdB));
                paramDes.Add(new ParamDescription("C", cvdC));
                paramDes.Add(new ParamDescription("α", α));
                paramDes.Add(new ParamDescription("δ", δ));
                paramDes.Add(new ParamDescription("β", β));

                return result;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 应用为需要校准的铂热电阻值线性回归的CVD方程和参考点电阻值计算
        /// 数组中包含必要校准点信息 (A,B,C，R0)系数
        /// 为第2种方案,直接计算铂电阻校准参数
        /// </summary>
        /// <param name="r0Points">共享集合 R0铂电阻校准点信息 为T0单位 ℃</param>
        /// <param name="r100Points">共享集合 R100度铂电阻校准点信息 为T0单位 ℃</param>
        /// <param name="posPoints">共享集合 20 50 80/100 120度校准点信息 为T0单位 ℃</param>
        /// <param name="negPoints">特有集合 -40 -80 -100 -120度校准点信息  为T0单位 ℃</param>
        /// <param name="paramDes">校准参数描述</param>
        /// <param name="cvdSensor">铂热电阻计算方案</param>
        /// <returns></returns>
        public static bool CalculationOfCoefficients(PointValue[] r0Points, PointValue[] r100Points,
                              PointValue[] posPoints, PointValue[] negPoints, List<ParamDescription> paramDes, out CVDEquation cvdSensor)
        {
            paramDes = new List<ParamDescription>();
            cvdSensor = null;
            // Each set is reduced to one averaged point; null entries are left out of the average,
            // and a null or empty array gives null.
            var r0PointsAvg = GetPointValueAvg(r0Points);
            var r100PointAvg = GetPointValueAvg(r100Points);//假设只有一个R100的铂电阻
            var posPointsAvg = GetPointValueAvg(posPoints);
            var negPointsAvg = GetPointValueAvg(negPoints);
            // The R0, R100 and positive sets are required; the negative set is optional and only
            // supplies the cubic term.
            if (r0PointsAvg != null && r100PointAvg != null && posPointsAvg != null)
            {

                double a = 0, b = 0, c = 0, cvdC = 0, δ = 0, β = 0;

                var r0 = r0PointsAvg.ElectricValue;
                // b is the mean slope from R0 to the R100 point. Example: R0 = 100 Ω and 138.5 Ω
                // at 100 °C give b = 38.5/(100·100) = 0.00385.
                b = (r100PointAvg.ElectricValue - r0) / ((r100PointAvg.SetTemperatureCelsius) * r0);
                // posPointsAvg is not null here; an empty or null posPoints returns false above.
                double partT = posPointsAvg.SetTemperatureCelsius / 100;
                // c is the gap between the set temperature and the linear temperature (R −
                // R0)/(R0·b), divided by (T/100 − 1)·T/100; a positive average at exactly 0 or 100
                // °C makes that divisor zero.
                c = (posPointsAvg.SetTemperatureCelsius - (posPointsAvg.ElectricValue - r0) / (r0 * b)) / ((partT - 1) * partT);
                // Example continued: with b = 0.00385 and c = 1.5, a = 0.00385 + 0.00005775 =
                // 0.00390775 and δ = −5.775e-7.
                a = b + b * c / 100;
                δ = -(b * c) / 10000;

                if (negPointsAvg != null)
                {
                    double partT2 = negPointsAvg.SetTemperatureCelsius / 100;
                    // β is the gap left after also removing the c term, divided by (T/100 −
                    // 1)·(T/100)³; cvdC then follows as −b·β/10⁸. Without negative points cvdC
                    // stays 0.
                    β = (negPointsAvg.SetTemperatureCelsius - (negPointsAvg.ElectricValue - r0) / (r0 * b) - c * (partT2 - 1) * partT2) /
                            ((partT2 - 1) * Math.Pow(partT2, 3));
                    cvdC = -(b * β) / 100000000;
                }

                // r0, a, δ and cvdC fill the R0, A, B and C positions of the equation.
                cvdSensor = new CVDEquation(string.Empty, string.Empty, string.Empty, r0, a, δ, cvdC);

                return true;
            }
            else
            {
                return false;
            }
        }
        #region 算法细节
        /// <summary>
        /// 以点对(3~5)单位点为基础,计算R,A,B
        /// 若使用方程3,选择数组中校准点为3个数据
        /// 若使用方程4,选择数组中校准点为4个数据
        /// </summary>
        /// <param name="points">(3~5)单位点校准值</param>
        /// <param name="r0">0度的电阻值</param>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static bool GetPositivePointsCoefficients(PointValue[] points, double r0, out double A, out double B)
        {
            A = default(double); B = default(double);
            var tempPoints = new List<PointValue>();
            // Points are taken in order until the first one with a NaN temperature or resistance;
            // that point and every point after it are ignored.
            foreach (var item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                else
                {
                    tempPoints.Add(item);
                }
            }
            // Two unknowns need at least two points.
            if (tempPoints.Count < 2)
            {
                return false;
            }
            // Each row is [t, t²] with target R/R0 − 1, so the least-squares solution gives A and
            // B of R = R0(1 + A·t + B·t²). Example: t = 100, R = 138.5 and R0 = 100 give the row
            // [100, 10000] with target 0.385.
            double[,] A2 = new double[tempPoints.Count, 2];//根据阶段的不同A矩阵
            double[] Y2 = new double[tempPoints.Count];
            for (int i = 0; i < tempPoints.Count; i++)
            {
                A2[i, 0] = tempPoints[i].SetTemperatureCelsius;
                A2[i, 1] = Math.Pow(tempPoints[i].SetTemperatureCelsius, 2);
                Y2[i] = (tempPoints[i].ElectricValue / r0) - 1;
            }
            var ABvalue = new double[2];
            // On failure A and B stay 0 and false is returned.
            if (Matrix.ResolveOverdeterminedEquations(A2, Y2, out ABvalue))
            {
                A = ABvalue[0];
                B = ABvalue[1];
                return true;
            }
            else return false;
        }
        /// <summary>
        /// 负的温度点输入
        /// </summary>
        /// <param name="points"></param>
        /// <param name="r0"></param>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static bool GetNegativePointCoefficient(PointValue[] points, double r0, double A, double B, out double C)
        {
            C = default(double);
            var tempPoints = new List<PointValue>();
            // As in the positive fit, collection stops at the first point with a NaN value.
            foreach (var item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                else
                {
                    tempPoints.Add(item);
                }
            }
            // One unknown needs one point.
            if (tempPoints.Count < 1)
            {
                return false;
            }
            // One column: each row is (t − 100)·t³ and the target is what is left of R/R0 − 1
            // after the fitted A·t + B·t². Example: t = −100 gives the row value (−200)·(−10⁶) =
            // 2·10⁸.
            double[,] A2 = new double[tempPoints.Count, 1];//根据阶段的不同A矩阵
            double[] Y2 = new double[tempPoints.Count];
            for (int i = 0; i < tempPoints.Count; i++)
            {
                var t = tempPoints[i].SetTemperatureCelsius;
                var ev = tempPoints[i].ElectricValue;
                A2[i, 0] = (t - 100) * Math.Pow(t, 3);
                Y2[i] = ev / r0 - 1 - (A * t) - (B * (Math.Pow(t, 2)));
            }
            var Cvalue = new double[1];
            if (Matrix.ResolveOverdeterminedEquations(A2, Y2, out Cvalue))
            {
                C = Cvalue[0];
                return true;
            }
            else return false;
        }
        #endregion
        /// <summary>
        /// 输入的点集合求解平均值
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private static PointValue GetPointValueAvg(PointValue[] points)
        {
            // Only non-null entries are averaged; if every entry is null, num stays 0, both
            // divisions give NaN, and a non-null point holding NaN values is returned.
            if (points != null && points.Length > 0)
            {
                double allt = 0;
                double alle = 0;
                int num = 0;
                for (int i = 0; i < points.Length; i++)
                {
                    if (points[i] != null)
                    {
                        allt += points[i].SetTemperatureCelsius;
                        alle += points[i].ElectricValue;
                        num++;
                    }
                }
                return new PointValue(allt / num, alle / num);
            }
            else
            {
                return null;
            }
        }
    }
}
