/*
 * Fits SPRT deviation-function coefficients from calibration readings. Each reading's resistance
 * is turned into a ratio Wt against one or two nearby reference-point readings, not against one
 * shared reference value. GetCoefficients averages the reference readings into an Rtpw value. It
 * then calls GetSPRTCoefficientBySetpointsMethod, which pairs every non-reference point with its
 * references, splits the pairs into negative- and positive-range lists by the given indices, and
 * passes them to a fitting routine chosen by coefficient type. Each fitting routine builds a
 * design matrix in powers of (Wt − 1), solves it with Matrix.ITest and reports residuals as
 * temperature errors through GetTemp. GetZeroPowerPoints extrapolates readings at two currents to
 * zero power so GetZeroPowerCoefficients can run the same fit, and two self-heating helpers
 * compare readings taken at those two currents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Data
{
    /// <summary>
    /// 实际过程中，首先根据校准温度点的Wt从大到小的顺序相减作差，并计算出，直到除去负温度点时停止
    ///系数项数公式为：n=N-Nr-1（n表示系数项数，N为校准温度总数，Nr为水三相点和锡三相点，其他
    ///Rt/Wr的计数与系数项数一致。）
    /// </summary>
    public class SPRTFixedCoefficientCalculator : SPRTCoefficientCalculator
    {
        #region sprt

        /// <summary>
        /// SPRT设定点方法
        /// </summary>
        public enum SprtFixedRtpMethod
        {
            /// <summary>
            /// Single pairs every point with the one reference reading, used on both sides of the
            /// average.
            /// </summary>
            Single,
            /// <summary>
            /// Dual averages the first two references in list order for every point, whatever its
            /// position.
            /// </summary>
            Dual,
            /// <summary>
            /// Around pairs each point with the nearest reference index below it and the nearest
            /// above it; this is the starting mode when there are three or more references.
            /// </summary>
            Around,      
            After,          //先后的参考点
        }

        /// <summary>
        /// SPRTCoefficientCalculator 的新实例
        /// </summary>
        public SPRTFixedCoefficientCalculator()
        {

        }

        /// <summary>
        /// 根据已知温区获取特定分度系数
        /// </summary>
        /// <param name="allPoints">所有检定点数据</param>
        /// <param name="negPointIndex">负温区激活的校准点索引</param>
        /// <param name="posPointIndex">正温区激活的校准点索引</param>
        /// <param name="rtpPointIndex">SRTP校准点索引</param>
        /// <param name="paramDescription">coefficient's description</param>
        /// <param name="param">coefficient value</param>
        /// <param name="residuals"></param>
        /// <returns>result</returns>
        public override bool GetCoefficients(
            PointValue[] allPoints, List<int> negPointIndex, List<int> posPointIndex, List<int> rtpPointIndex,
            out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            // With no reference indices there is nothing to divide by, so all outputs come back
            // empty and the call fails without attempting a fit.
            if (rtpPointIndex.Count > 0)
            {
                PointValue[] aPtValues, bPtValues, preRtps;
                // GetPointsValue splits allPoints by the three index lists; of its outputs only
                // preRtps, the reference readings, is used below.
                GetPointsValue(allPoints, negPointIndex, posPointIndex, rtpPointIndex, out aPtValues, out bPtValues, out preRtps);

                //先计算机测得1个反响平均Wt值
                double sumWt = 0;
                int count = 0;

                // Each reference reading becomes its resistance divided by GetWr at its set
                // temperature, and the mean of these ratios is reported first as Rtpw; for
                // example, ratios 25.0001 and 25.0003 give 25.0002.
                foreach (PointValue prePvalue in preRtps)
                {
                    sumWt += prePvalue.ResistanceValue / GetWr(prePvalue.SetTemperature);
                    count++;
                }
                double WrPaverage = sumWt / count;

                // The coefficient types come from the instance's NegCoefficient and
                // PosCoefficient; the static method also returns the W values of every fitted
                // point and the residuals of both ranges.
                bool result = GetSPRTCoefficientBySetpointsMethod(allPoints, negPointIndex, posPointIndex, rtpPointIndex, NegCoefficient, PosCoefficient, out paramDescription, out var wName, out double[] wValue, out double a4,
                    out double b4, out double a, out double b, out double c, out double d, out double w660,out residuals);

                // Names and values are built in the same order, so index i of the two output
                // arrays belongs together: Rtpw, then the W values in descending temperature, then
                // the coefficients.
                List<string> nameList = new List<string>();
                List<double> paramList = new List<double>();

                nameList.Add("Rtpw");
                paramList.Add(WrPaverage);
                nameList.AddRange(wName);
                paramList.AddRange(wValue);
                nameList.AddRange(paramDescription);
                // These switches mirror the descriptions added in
                // GetSPRTCoefficientBySetpointsMethod on success, so a type that adds no
                // description name adds no value either.
                switch (NegCoefficient)
                {
                    case SPRTCoefficientType.a4b4:
                    case SPRTCoefficientType.a5b5:
                        paramList.AddRange(new[] { a4, b4 });
                        break;
                }
                switch (PosCoefficient)
                {
                    case SPRTCoefficientType.a6b6c6d:
                        // w660 is appended only for this type, matching its W(Al) description; for
                        // a7b7c7 it is computed but not reported.
                        paramList.AddRange(new[] { a, b, c, d, w660 });
                        break;
                    case SPRTCoefficientType.a7b7c7:
                        paramList.AddRange(new[] { a, b, c });
                        break;
                    case SPRTCoefficientType.a8b8:
                    case SPRTCoefficientType.a9b9:
                        paramList.AddRange(new[] { a, b });
                        break;
                    case SPRTCoefficientType.a10:
                    case SPRTCoefficientType.a11:
                        paramList.Add(a);
                        break;
                }
                // The descriptions out parameter is overwritten with the combined names, replacing
                // the coefficient-only list it held after the call above.
                paramDescription = nameList.ToArray();
                param = paramList.ToArray();

                // The success flag of the fit is passed through unchanged.
                return result;
            }
            else
            {
                param = new double[0];
                residuals = new List<ResidualInfo>();
                paramDescription = new string[0];
                return false;
            }
        }

        /// <summary>
        /// 计算设定点（SetTemperature）的系数值
        /// </summary>
        /// <param name="allPoints">所有检定点数据</param>
        /// <param name="negPIndex">负温区激活的校准点索引</param>
        /// <param name="posPIndex">正温区激活的校准点索引</param>
        /// <param name="rtdPIndex">SRTP校准点索引</param>
        /// <param name="negCoefficientType">负温区系数</param>
        /// <param name="posCoefficientType">正温区系数</param>
        /// <param name="paramDescription">系数描述信息</param>
        /// <param name="wDescription"></param>
        /// <param name="wValue"></param>
        /// <param name="a4">温度区间为（-200℃～0℃）的系数</param>
        /// <param name="b4">温度区间为（-200℃～0℃）的系数</param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="w660"></param>
        /// <param name="residuals">残差</param>
        /// <returns>计算结果是否成功</returns>
        public static bool GetSPRTCoefficientBySetpointsMethod(
                            PointValue[] allPoints, List<int> negPIndex, List<int> posPIndex, List<int> rtdPIndex,
                            SPRTCoefficientType negCoefficientType, SPRTCoefficientType posCoefficientType,
                            out string[] paramDescription, out string[] wDescription, out double[] wValue, out double a4, out double b4,
                            out double a, out double b, out double c, out double d, out double w660, out List<ResidualInfo> residuals)
        {
            // Every out value is set up front because the method can return early from any failed
            // fit.
            a4 = 0;
            b4 = 0;
            a = 0;
            b = 0;
            c = 0;
            d = 0;
            w660 = 0;

            residuals = new List<ResidualInfo>();
            paramDescription = new string[0];
            wDescription = new string[0];
            wValue = new double[0];
            List<string> paramDescriptionList = new List<string>();
            List<ResidualInfo> aResiduals = new List<ResidualInfo>();
            List<ResidualInfo> bResiduals = new List<ResidualInfo>();

            // Keyed by point index, this table holds one SetTestPointValue for every non-reference
            // point, whichever range it belongs to; the range lists are picked from it afterwards.
            Dictionary<int, SetTestPointValue> posPValueTable = new Dictionary<int, SetTestPointValue>();
            // The pairing mode depends only on how many reference indices there are: one gives
            // Single, two give Dual, and three or more start as Around and may become After below.
            SprtFixedRtpMethod rtpMethod = SprtFixedRtpMethod.Around;
            if (rtdPIndex.Count == 1)
            {
                rtpMethod = SprtFixedRtpMethod.Single;
            }
            else if (rtdPIndex.Count == 2)
            {
                rtpMethod = SprtFixedRtpMethod.Dual;
            }
            // preRtpIndex ends non-zero only when index 0 is a reference and some later point is
            // not; it then holds the first non-reference index. For example, rtdPIndex {0,2,4}
            // over five points gives 1.
            int preRtpIndex = 0;
            if (rtdPIndex.Contains(0))
            {
                for (int pIndex = 1; pIndex < allPoints.Length; pIndex++)
                {
                    if (!rtdPIndex.Contains(pIndex))
                    {
                        preRtpIndex = pIndex;
                        break;
                    }
                }
            }
            //没有第一个参考点并且是 其他项默认为附近的一个参考点
            if (preRtpIndex == 0 && rtpMethod != SprtFixedRtpMethod.Single && rtpMethod != SprtFixedRtpMethod.Dual)
            {
                // When the references do not include index 0, or every point is a reference,
                // Around becomes After and each point is paired with the next reference alone. For
                // example, rtdPIndex {2,4,6} leaves preRtpIndex at 0 and switches the mode to
                // After.
                rtpMethod = SprtFixedRtpMethod.After;
            }

            // Reference points themselves are skipped, so the table never holds an entry for an
            // index in rtdPIndex.
            for (int index = 0; index < allPoints.Length; index++)// 设定温度的值
            {
                if (rtdPIndex.Contains(index))
                    continue;
                switch (rtpMethod)
                {
                    case SprtFixedRtpMethod.Single:
                        // Passing the same reading twice makes Wt equal the resistance divided by
                        // that single reference ratio.
                        posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[rtdPIndex[0]], allPoints[rtdPIndex[0]]);
                        break;
                    case SprtFixedRtpMethod.Dual:
                        posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[rtdPIndex[0]], allPoints[rtdPIndex[1]]);
                        break;
                    case SprtFixedRtpMethod.After:
                        {
                            // FindIndex gives the list position of the first reference index
                            // greater than the point. With {2,4,6}, point 3 maps to position 1, so
                            // reference 4 is used for both sides.
                            int id1 = rtdPIndex.FindIndex(x => x > index);
                            if (id1 < 0)//Set Temperature Index 大于所有的参考点
                            {
                                // Points past the last reference fall back to that last one; with
                                // {2,4,6}, point 7 uses reference 6 twice.
                                int faterIndex = rtdPIndex.Last();
                                posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[faterIndex], allPoints[faterIndex]);
                            }
                            else
                            {
                                posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[rtdPIndex[id1]], allPoints[rtdPIndex[id1]]);
                            }

                            break;
                        }
                    // Around pairs the nearest lower reference with the nearest higher one. With
                    // {0,2,4}, point 1 gets 0 and 2 and point 3 gets 2 and 4. Because index 0 is a
                    // reference in this mode, a lower reference always exists.
                    default:
                        {
                            //反之，默认为附近的两个参考点拟合
                            int preIndex = FindMaxValueInLessThanX(rtdPIndex, index);
                            //找比当前index更大的第一个index
                            int id2 = rtdPIndex.FindIndex(x => x > index);

                            // With no higher reference, the lower one is used on both sides, as in
                            // Single.
                            if (id2 < 0)//Set Temperature Index 大于所有的参考点
                            {
                                posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[preIndex], allPoints[preIndex]);
                            }
                            else
                            {
                                posPValueTable[index] = new SetTestPointValue(allPoints[index], allPoints[preIndex], allPoints[rtdPIndex[id2]]);
                            }
                            break;
                        }
                }
            }

            // Indices that are references or absent from the table are dropped without notice, so
            // each list follows the order of posPIndex or negPIndex.
            List<SetTestPointValue> posSetTestV = new List<SetTestPointValue>();
            List<SetTestPointValue> negSetTestV = new List<SetTestPointValue>();

            foreach (int posI in posPIndex)
            {
                if (posPValueTable.ContainsKey(posI))
                {
                    posSetTestV.Add(posPValueTable[posI]);
                }
            }

            foreach (var negI in negPIndex)
            {
                // Negative-range points are also read from posPValueTable, which holds every
                // non-reference point regardless of range.
                if (posPValueTable.ContainsKey(negI))
                {
                    negSetTestV.Add(posPValueTable[negI]);
                }
            }

            // Only a4b4 and a5b5 trigger a negative fit; any other type leaves a4 and b4 at zero
            // and adds no names.
            switch (negCoefficientType)
            {
                case SPRTCoefficientType.a4b4:
                    // a4b4 uses the (Wt−1)·ln Wt model, while a5b5 reuses the quadratic model of
                    // the positive range; both write into a4 and b4.
                    if (GetNegPointsCoefficients(negSetTestV, out a4, out b4, out aResiduals))
                    {
                        paramDescriptionList.Add("a4");
                        paramDescriptionList.Add("b4");
                    }
                    else
                    {
                        a4 = 0;
                        b4 = 0;
                        // A failed negative fit stops the method before the positive fit runs,
                        // leaving the descriptions and W arrays empty.
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a5b5:
                    if (GetTwoPointsCoefficients(negSetTestV, out a4, out b4, out aResiduals))
                    {
                        paramDescriptionList.Add("a5");
                        paramDescriptionList.Add("b5");
                    }
                    else
                    {
                        a4 = 0;
                        b4 = 0;
                        return false;
                    }
                    break;
            }

            // Negative-range residuals come before positive-range ones in the combined list.
            residuals.AddRange(aResiduals);
            switch (posCoefficientType)
            {
                case SPRTCoefficientType.a6b6c6d:
                    // a6b6c6d fits a cubic over the lower points plus a single d term for the
                    // higher ones, and also returns w660.
                    if (GetFourPointsCoefficients(posSetTestV, out a, out b, out c, out d, out w660,out bResiduals))
                    {
                        paramDescriptionList.AddRange(new[] { "a6", "b6", "c6", "d", "W(Al)" });
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a7b7c7:
                    // The w660 from this cubic fit is computed but not given a name in the
                    // descriptions.
                    if (GetThreePointsCoefficients(posSetTestV, out a, out b, out c, out w660, out bResiduals))
                    {
                        paramDescriptionList.AddRange(new[] { "a7", "b7", "c7" });
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a8b8:
                case SPRTCoefficientType.a9b9:
                    if (GetTwoPointsCoefficients(posSetTestV, out a, out b, out bResiduals))
                    {
                        // a8b8 and a9b9 share the quadratic fit and differ only in their names;
                        // the same holds for a10 and a11 below.
                        if (posCoefficientType == SPRTCoefficientType.a8b8)
                        {
                            paramDescriptionList.AddRange(new[] { "a8", "b8" });
                        }
                        else
                        {
                            paramDescriptionList.AddRange(new[] { "a9", "b9" });
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a10:
                case SPRTCoefficientType.a11:
                    if (GetOnePointCoefficient(posSetTestV, out a, out bResiduals))
                    {
                        if (posCoefficientType == SPRTCoefficientType.a10)
                        {
                            paramDescriptionList.AddRange(new[] { "a10" });
                        }
                        else
                        {
                            paramDescriptionList.AddRange(new[] { "a11" });
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
            }

            // W values are gathered only after both fits succeed, so any failure returns empty W
            // arrays.
            GetDecrementWInfos(posSetTestV, negSetTestV, out wDescription, out wValue);
            residuals.AddRange(bResiduals);
            paramDescription = paramDescriptionList.ToArray();
            return true;
        }

        /// <summary>
        /// 获取需要计算的温度对应的Wt（降序）
        /// </summary>
        /// <param name="posSetTest">正温区温度计算信息</param>
        /// <param name="negSetTest">负温区温度计算信息</param>
        /// <param name="wDescription">Wt描述</param>
        /// <param name="wValue">Wt值</param>
        private static void GetDecrementWInfos(List<SetTestPointValue> posSetTest, List<SetTestPointValue> negSetTest, out string[] wDescription, out double[] wValue)
        {
            // The unit comes from the global system settings, so the names follow the configured
            // temperature unit while the values stay the same.
            TemperatureUnit tempUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            List<SetTestPointValue> setTestPointValues = new List<SetTestPointValue>();
            setTestPointValues.AddRange(posSetTest);
            // Contains compares SetTestPointValue instances by reference, which works here because
            // both lists take their instances from the same table; a point listed in both ranges
            // appears once.
            foreach (var negV in negSetTest)
            {
                if (!setTestPointValues.Contains(negV))
                {
                    setTestPointValues.Add(negV);
                }
            }

            // Negating CompareTo sorts by set temperature from highest to lowest, which gives the
            // descending W order that GetCoefficients reports.
            setTestPointValues.Sort((x, y) => -x.SetTemperature.CompareTo(y.SetTemperature));
            List<string> wName = new List<string>();
            List<double> wD = new List<double>();
            foreach (var setTestPointValue in setTestPointValues)
            {
                // Each name reads W(value unit), with the set temperature converted from Celsius
                // and formatted by TextConverter with 4 as its second argument; the paired value
                // is that point's Wt.
                wName.Add(string.Format("W({0}{1})", SelreFen.Conversion.TextConverter.Format(tempUnit.ConvertFromCelsius(setTestPointValue.SetTemperature), 4, false), tempUnit.Name));
                wD.Add(setTestPointValue.Wt);
            }

            wDescription = wName.ToArray();
            wValue = wD.ToArray();
        }

        #region 计算领域系数参数方法

        /// <summary>
        /// 获取负温区系数参数（a4，b4，即分度表标准命名a5，b5）
        /// 温度区间为（-200℃～0℃）的系数
        /// </summary>
        /// <param name="points">检定点集合</param>
        /// <param name="a4">a4值</param>
        /// <param name="b4">b4值</param>
        /// <param name="residuals">残差</param>
        /// <returns>操作执行结果，true成功，false失败</returns>
        private static bool GetNegPointsCoefficients(List<SetTestPointValue> points, out double a4, out double b4, out List<ResidualInfo> residuals)
        {
            a4 = 0;
            b4 = 0;
            residuals = new List<ResidualInfo>();

            List<SetTestPointValue> validPoints = new List<SetTestPointValue>();
            // The scan stops at the first NaN, so later points are left out even if they are
            // valid, and the order of the input list matters.
            foreach (var point in points)
            {
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.Wt))
                {
                    break;
                }

                validPoints.Add(point);
            }

            // Two unknowns need at least two points.
            if (validPoints.Count < 2)
            {
                return false;
            }

            // Each row states wt − wr = a4·(wt−1) + b4·(wt−1)·ln wt, where wr is GetWr at the
            // point's set temperature; a true result from Matrix.ITest marks a solution.
            double[,] leftMatrix = new double[validPoints.Count, 2];
            double[] rightMatrix = new double[validPoints.Count];
            for (int i = 0; i < validPoints.Count; i++)
            {
                double wr = GetWr(validPoints[i].SetTemperature);
                double wt = validPoints[i].Wt;
                leftMatrix[i, 0] = wt - 1;
                leftMatrix[i, 1] = (wt - 1) * Math.Log(wt);
                rightMatrix[i] = wt - wr;
            }

            double[] XMatrix = new double[2]; //引用传建, 外部传入具体长度

            if (Matrix.ITest(leftMatrix, rightMatrix, out XMatrix))
            {
                a4 = XMatrix[0];
                b4 = XMatrix[1];

                // Residuals invert the fitted deviation: wr is rebuilt from each measured Wt,
                // turned into a temperature with GetTemp, and compared with the set temperature,
                // so a perfect fit gives zero.
                foreach (var point in validPoints)
                {
                    double wt = point.Wt;
                    double wr = wt - (a4 * (wt - 1) + b4 * (wt - 1) * Math.Log(wt));
                    double temp = GetTemp(wr);
                    residuals.Add(new ResidualInfo(temp, temp - point.SetTemperature));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取正温区系数参数（a10，即分度表标准命名a11）
        /// 残差法，一个校准点计算a（或全量程高阶系数）
        /// </summary>
        /// <param name="points">温度-设定点</param>
        /// <param name="a">a值</param>
        /// <param name="residuals">残差数组</param>
        /// <returns>操作执行结果，true成功；false失败</returns>
        private static bool GetOnePointCoefficient(List<SetTestPointValue> points, out double a, out List<ResidualInfo> residuals)
        {
            a = 0;
            residuals = new List<ResidualInfo>();

            List<SetTestPointValue> validPoints = new List<SetTestPointValue>();
            foreach (var point in points)
            {
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.Wt))
                {
                    break;
                }

                validPoints.Add(point);
            }

            // One unknown, so a single valid point is enough.
            if (validPoints.Count < 1)
            {
                return false;
            }

            // Rows state wt − wr = a·(wt−1); with a single point this gives a = (wt − wr)/(wt −
            // 1). For example, wt 1.1 and wr 1.09 give a = 0.1.
            double[,] leftMatrix = new double[validPoints.Count, 1];
            double[] rightMatrix = new double[validPoints.Count];
            for (int i = 0; i < validPoints.Count; i++)
            {
                double wt = validPoints[i].Wt;
                double wr = GetWr(validPoints[i].SetTemperature);
                leftMatrix[i, 0] = wt - 1;
                rightMatrix[i] = wt - wr;
            }

            double[] XMatrix = new double[1]; //引用传建, 外部传入具体长度

            if (Matrix.ITest(leftMatrix, rightMatrix, out XMatrix))
            {
                a = XMatrix[0];

                foreach (var point in validPoints)
                {
                    double wt = point.Wt;
                    // The residual applies the fitted linear deviation backwards and compares the
                    // resulting temperature with the set temperature.
                    double wr = wt - a * (wt - 1);
                    double temp = GetTemp(wr);
                    residuals.Add(new ResidualInfo(temp, temp - point.SetTemperature));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取正温区系数参数（a5,b5，a8，b8，a9，b9即分度表标准命名a89）
        /// 残差法，2个校准点
        /// </summary>
        /// <param name="points">温度-设定点</param>
        /// <param name="a">系数a</param>
        /// <param name="b">系数b</param>
        /// <param name="residuals">残差数组</param>
        /// <returns>操作执行结果，true成功；false失败</returns>
        private static bool GetTwoPointsCoefficients(List<SetTestPointValue> points, out double a, out double b, out List<ResidualInfo> residuals)
        {
            a = 0;
            b = 0;
            residuals = new List<ResidualInfo>();

            List<SetTestPointValue> validPoints = new List<SetTestPointValue>();
            foreach (var point in points)
            {
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.Wt))
                {
                    break;
                }

                validPoints.Add(point);
            }

            if (validPoints.Count < 2)
            {
                return false;
            }

            // Rows state wt − wr = a·(wt−1) + b·(wt−1)²; the same quadratic model serves a5b5 for
            // the negative range.
            double[,] leftMatrix = new double[validPoints.Count, 2];
            double[] rightMatrix = new double[validPoints.Count];
            for (int i = 0; i < validPoints.Count; i++)
            {
                double wr = GetWr(validPoints[i].SetTemperature);
                double wt = validPoints[i].Wt;
                leftMatrix[i, 0] = wt - 1;
                leftMatrix[i, 1] = Math.Pow(wt - 1, 2);
                rightMatrix[i] = wt - wr;
            }

            double[] XMatrix = new double[2]; //引用传建, 外部传入具体长度
            if (Matrix.ITest(leftMatrix, rightMatrix, out XMatrix))
            {
                a = XMatrix[0];
                b = XMatrix[1];
                foreach (var point in validPoints)
                {
                    double wt = point.Wt;
                    // The fitted quadratic deviation is removed from each Wt before GetTemp, so
                    // residuals show how well the two-term model reproduces every point.
                    double wr = wt - (a * (wt - 1) + b * Math.Pow(wt - 1, 2));
                    double temp = GetTemp(wr);
                    residuals.Add(new ResidualInfo(temp, temp - point.SetTemperature));
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取正温区系数参数（a7，b7，c7）
        /// 残差法，3个校准点
        /// </summary>
        /// <param name="points">温度-设定点</param>
        /// <param name="a7">a系数</param>
        /// <param name="b7">b系数</param>
        /// <param name="c7">c系数</param>
        /// <param name="w660">计算得出的w(660℃)</param>
        /// <param name="residuals">残差数组</param>
        /// <returns>操作执行结果，true成功；false失败</returns>
        private static bool GetThreePointsCoefficients(List<SetTestPointValue> points, out double a7, out double b7, out double c7, out double w660, out List<ResidualInfo> residuals)
        {
            a7 = 0;
            b7 = 0;
            c7 = 0;
            w660 = 0;
            residuals = new List<ResidualInfo>();

            List<SetTestPointValue> validPoints = new List<SetTestPointValue>();
            foreach (var point in points)
            {
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.Wt))
                {
                    break;
                }
                validPoints.Add(point);
            }

            // Three unknowns need at least three points.
            if (validPoints.Count < 3)
            {
                return false;
            }

            // Adds a cubic column (wt−1)³ to the quadratic model of the two-point fit.
            double[,] leftMatrix = new double[validPoints.Count, 3];
            double[] rightMatrix = new double[validPoints.Count];
            for (int i = 0; i < validPoints.Count; i++)
            {
                double wr = GetWr(validPoints[i].SetTemperature);
                double wt = validPoints[i].Wt;
                leftMatrix[i, 0] = wt - 1;
                leftMatrix[i, 1] = Math.Pow(wt - 1, 2);
                leftMatrix[i, 2] = Math.Pow(wt - 1, 3);
                rightMatrix[i] = wt - wr;
            }

            double[] XMatrix = new double[3];//引用传建, 外部传入具体长度
            if (Matrix.ITest(leftMatrix, rightMatrix, out XMatrix))
            {
                a7 = XMatrix[0];
                b7 = XMatrix[1];
                c7 = XMatrix[2];

                foreach (var point in validPoints)
                {
                    double wt = point.Wt;
                    double wr = wt - (a7 * (wt - 1) + b7 * Math.Pow(wt - 1, 2) + c7 * Math.Pow(wt - 1, 3));
                    double temp = GetTemp(wr);
                    residuals.Add(new ResidualInfo(temp, temp - point.SetTemperature));
                }

                //通过一个点计算得到W（660）
                double wr660_t = GetWr(660.323);

                // C# does not allow out parameters to be captured by lambdas, so the coefficients
                // are copied into locals first.
                double a7Value = a7;
                double b7Value = b7;
                double c7Value = c7;
                // f is zero where x minus the fitted deviation equals GetWr(660.323), so its root
                // is the measured W whose reference value is the one at 660.323; df is its
                // derivative for the Newton steps.
                Func<double, double> f = (x) => a7Value * (x - 1) + b7Value * Math.Pow((x - 1), 2) + c7Value * Math.Pow((x - 1), 3) + wr660_t - x;
                Func<double, double> df = (x) => a7Value + 2 * b7Value * (x - 1) + 3 * c7Value * Math.Pow((x - 1), 2) - 1;
                int k;
                // Newton iteration starts from the reference value itself, with at most 5000 steps
                // and a tolerance of 1E-9; the step count k is not used.
                w660 = Matrix.NewtonIterativeMethod(wr660_t, 5000, 1E-9, out k, f, df);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取正温区系数参数（a6，b6，c6，d）
        /// 残差法，4个校准点
        /// </summary>
        /// <param name="points">温度-设定点</param>
        /// <param name="a6">a值</param>
        /// <param name="b6">b值</param>
        /// <param name="c6">c值</param>
        /// <param name="d">d值</param>
        /// <param name="w660">计算得出的w(660℃)</param>
        /// <param name="residuals">残差数组</param>
        /// <returns>操作执行结果，true成功；false失败</returns>
        private static bool GetFourPointsCoefficients(List<SetTestPointValue> points, out double a6, out double b6, out double c6, out double d, out double w660, out List<ResidualInfo> residuals)
        {
            a6 = 0;
            b6 = 0;
            c6 = 0;
            d = 0;
            w660 = 0;
            residuals = new List<ResidualInfo>();

            List<SetTestPointValue> validPoints = new List<SetTestPointValue>();
            List<SetTestPointValue> validPointsLow = new List<SetTestPointValue>(); //温度不大于665.323度的点
            List<SetTestPointValue> validPointsHigh = new List<SetTestPointValue>(); //温度大于665.323度的点
            foreach (var point in points)
            {
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.Wt))
                {
                    break;
                }

                // Points up to 665.323 feed the cubic and the rest feed the d term; both groups
                // keep input order, and the scan still stops at the first NaN.
                if (point.SetTemperature <= 665.323)
                {
                    validPointsLow.Add(point);
                }
                else
                {
                    validPointsHigh.Add(point);
                }

                validPoints.Add(point);
            }

            // The cubic needs three low points and d needs at least one high point; otherwise
            // nothing is fitted.
            if (validPointsLow.Count < 3 || validPointsHigh.Count < 1)
            {
                return false;
            }

            //计算系数a6、b6和c6
            double[,] leftLowMatrix = new double[validPointsLow.Count, 3];
            double[] rightLowMatrix = new double[validPointsLow.Count];
            // These are the same cubic rows as in the three-point fit, but built only over the low
            // group.
            for (int i = 0; i < validPointsLow.Count; i++)
            {
                double wr = GetWr(validPointsLow[i].SetTemperature);
                double wt = validPointsLow[i].Wt;
                leftLowMatrix[i, 0] = wt - 1;
                leftLowMatrix[i, 1] = Math.Pow((wt - 1), 2);
                leftLowMatrix[i, 2] = Math.Pow((wt - 1), 3);
                rightLowMatrix[i] = wt - wr;
            }

            double[] XLowMatrix = new double[3];//引用传建, 外部传入具体长度
            if (Matrix.ITest(leftLowMatrix, rightLowMatrix, out XLowMatrix))
            {
                a6 = XLowMatrix[0];
                b6 = XLowMatrix[1];
                c6 = XLowMatrix[2];

                //通过一个点计算得到W（660）
                double wr660_t = GetWr(660.323);

                // As in the three-point fit, w660 is solved from the low cubic before d is fitted,
                // because the high rows depend on it.
                double a6Value = a6;
                double b6Value = b6;
                double c6Value = c6;
                Func<double, double> f = (x) => a6Value * (x - 1) + b6Value * Math.Pow((x - 1), 2) + c6Value * Math.Pow((x - 1), 3) + wr660_t - x;
                Func<double, double> df = (x) => a6Value + 2 * b6Value * (x - 1) + 3 * c6Value * Math.Pow((x - 1), 2) - 1;
                int k;
                w660 = Matrix.NewtonIterativeMethod(wr660_t, 5000, 1E-9, out k, f, df);

                // Each high row states that the part of wt − wr left after the cubic equals d·(wt
                // − w660)², so d is fitted alone on that remainder.
                double[,] leftHighMatrix = new double[validPointsHigh.Count, 1];
                double[] rightHighMatrix = new double[validPointsHigh.Count];
                for (int i = 0; i < validPointsHigh.Count; i++)
                {
                    double wr = GetWr(validPointsHigh[i].SetTemperature);
                    double wt = validPointsHigh[i].Wt;
                    leftHighMatrix[i, 0] = Math.Pow((wt - w660), 2);
                    rightHighMatrix[i] = wt - wr - (a6 * (wt - 1) + b6 * Math.Pow((wt - 1), 2) + c6 * Math.Pow((wt - 1), 3));
                }

                double[] XHigh = new double[1];//引用传建, 外部传入具体长度
                if (Matrix.ITest(leftHighMatrix, rightHighMatrix, out XHigh))
                {
                    d = XHigh[0];
                    foreach (var point in validPoints)
                    {
                        double wt = point.Wt;
                        // Residuals include the d term only for set temperatures above 660.323,
                        // and the first ResidualInfo value here is the set temperature rather than
                        // the computed one.
                        double wr = point.SetTemperature > 660.323 ? wt - (a6 * (wt - 1) + b6 * Math.Pow((wt - 1), 2) + c6 * Math.Pow((wt - 1), 3) + d * Math.Pow((wt - w660), 2)) : wt - (a6 * (wt - 1) + b6 * Math.Pow((wt - 1), 2) + c6 * Math.Pow((wt - 1), 3));
                        double temp = GetTemp(wr);
                        residuals.Add(new ResidualInfo(point.SetTemperature, temp - point.SetTemperature));
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Reached when the low cubic fails; a failing d fit returns false above.
            return false;
        }

        #endregion

        /// <summary>
        /// 获取最佳自热飘移值(unit:℃)
        /// </summary>
        /// <param name="pRtp">输入流（设定点）Rt（t）</param>
        /// <param name="pRtpRoot">输入流（零点功率输入流）Rt（t）</param>
        /// <returns>自热偏移量</returns>
        public double GetSelfHeatCelsius(PointValue pRtp, PointValue pRtpRoot)
        {
            // Both readings become ratios against GetWr at their own set temperatures, so readings
            // at different set points can be compared.
            double Wl = pRtp.ResistanceValue / GetWr(pRtp.SetTemperature);
            double Wh = pRtpRoot.ResistanceValue / GetWr(pRtpRoot.SetTemperature);
            //  将电阻值计算为G = [ωT (0.011) - ωT (0.009)] / (0.011 - 0.009)
            double G = (GetWr(0.011) - GetWr(0.009000000000000001)) / 0.002;
            // G is the slope of GetWr per degree, taken as a finite difference across 0.009 to
            // 0.011 over their 0.002 gap. Dividing the relative ratio change by it gives a
            // temperature; for example, (Wh − Wl)/Wl of 4E-6 with G of 4E-3 gives H = 0.001.
            double H = (Wh - Wl) / Wl / G;
            return H;
        }

        /// <summary>
        /// 获取最佳自热飘移值(unit:μK)
        /// </summary>
        /// <param name="psRtp">输入流（设定点）Rt（t）</param>
        /// <param name="psRtpRoot">输入流（零点功率输入流）Rt（t）</param>
        /// <returns>自热偏移量</returns>
        public double GetSelfHeatMilliKelvin(PointValue[] psRtp, PointValue[] psRtpRoot)
        {
            // This is the same calculation as GetSelfHeatCelsius, but each side first averages its
            // ratios over all its readings, using each array's own length, so the two arrays may
            // differ in size.
            double wl = 0;
            double wh = 0;
            foreach (PointValue p in psRtp)
            {
                wl += p.ResistanceValue / GetWr(p.SetTemperature);
            }
            foreach (PointValue p in psRtpRoot)
            {
                wh += p.ResistanceValue / GetWr(p.SetTemperature);
            }
            double Wl = wl / psRtp.Length;
            double Wh = wh / psRtpRoot.Length;
            //  将电阻值计算为G = [ωT (0.011) - ωT (0.009)] / (0.011 - 0.009)
            double G = (GetWr(0.011) - GetWr(0.009000000000000001)) / 0.002; //k
            // No further unit scaling is applied, so with one element per array the result equals
            // GetSelfHeatCelsius.
            double H = (Wh - Wl) / Wl / G;
            return H;
        }

        /// <summary>
        /// 获取零点功率测试点，R(0mA) = 2*R(1mA) - R(√2mA)/Wr(√2mA)*Wr(1mA)
        /// </summary>
        /// <param name="points">1mA电流下的检定点数据</param>
        /// <param name="pointsRoot">√2mA电流下的检定点数据</param>
        /// <param name="pointsAt0mA">0mA电流下的检定点数据</param>
        public bool GetZeroPowerPoints(PointValue[] points, PointValue[] pointsRoot, out PointValue[] pointsAt0mA)
        {
            // The output array is created before the length check, so a false result still returns
            // an array of that length holding default entries.
            pointsAt0mA = new PointValue[points.Length];
            if (points.Length != pointsRoot.Length)
            {
                return false;
            }

            // Points pair by index with the √2 mA readings. Since √2 mA doubles the I²R power,
            // 2·R(1mA) − R(√2mA) extrapolates linearly to zero power, after the GetWr ratio shifts
            // the √2 mA reading to the 1 mA set temperature. For example, equal set temperatures
            // with 100.010 and 100.020 give 100.000.
            for (int i = 0; i < points.Length; i++)
            {
                pointsAt0mA[i] = new PointValue
                {
                    SetTemperature = points[i].SetTemperature,
                    ResistanceValue = 2 * points[i].ResistanceValue - pointsRoot[i].ResistanceValue / GetWr(pointsRoot[i].SetTemperature) * GetWr(points[i].SetTemperature)
                };
            }

            return true;
        }

        /// <summary>
        /// 根据已知温区获取分度系数（插值方式：梯度插值）
        /// </summary>
        /// <param name="pointsAt1mA">1mA电流下的检定点数据</param>
        /// <param name="pointsAtRoot2mA">√2mA电流下的检定点数据</param>
        /// <param name="negPointIndex">负温区激活的校准点索引</param>
        /// <param name="posPointIndex">正温区激活的校准点索引</param>
        /// <param name="rtpPointIndex">SRTP校准点索引</param>
        /// <param name="paramDescription">coefficient's description</param>
        /// <param name="param">coefficient value</param>
        /// <param name="residuals"></param>
        /// <returns>result</returns>
        public bool GetZeroPowerCoefficients(PointValue[] pointsAt1mA, PointValue[] pointsAtRoot2mA, List<int> negPointIndex, List<int> posPointIndex,
            List<int> rtpPointIndex, out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            // Only the zero-power readings reach the fit; a length mismatch returns empty outputs
            // instead.
            if (GetZeroPowerPoints(pointsAt1mA, pointsAtRoot2mA, out var pointsAt0MA))
            {
                return GetCoefficients(pointsAt0MA, negPointIndex, posPointIndex, rtpPointIndex, out paramDescription, out param,
                    out residuals);
            }

            paramDescription = new string[0];
            param = new double[0];
            residuals = new List<ResidualInfo>();
            return false;
        }

        #region 计算设定点系数辅助方法

        /// <summary>
        /// 寻找比points列表中小于index的最大值
        /// </summary>
        /// <param name="points">列表</param>
        /// <param name="index">参考索引</param>
        /// <returns></returns>
        private static int FindMaxValueInLessThanX(List<int> points, int index)
        {
            // An empty list returns 0.
            if (points.Count <= 0)
                return 0;
            // -1 marks that no smaller value has been found yet, which works because valid array
            // indices are never negative.
            int maxValue = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i] < index && points[i] > maxValue)
                    maxValue = points[i];
            }

            // Without a smaller value the first list element is returned, not the smallest one.
            // For {0,2,4}, index 3 gives 2 and index 0 gives 0.
            return maxValue >= 0 ? maxValue : points[0];
        }

        /// <summary>
        /// 设集温度测量点信息
        /// </summary>
        protected class SetTestPointValue
        {
            /// <summary>
            /// 检定点的温度计算值
            /// </summary>
            private double _setTemperature;

            /// <summary>
            /// 检定点温度
            /// </summary>
            public double SetTemperature
            {
                get
                {
                    return _setTemperature;
                }
                set
                {
                    _setTemperature = value;
                }
            }

            /// <summary>
            /// 检定点电阻
            /// </summary>
            private double _resistanceValue;

            /// <summary>
            /// 检定点电阻
            /// </summary>
            public double ResistanceValue
            {
                get
                {
                    return _resistanceValue;
                }
                set
                {
                    _resistanceValue = value;
                }
            }

            /// <summary>
            /// 检定前参考点的电阻比
            /// </summary>
            private double _preSRtpResistance;

            /// <summary>
            /// 检定前参考点的电阻比
            /// </summary>
            public double PreSetRtpResistance
            {
                get
                {
                    return _preSRtpResistance;
                }
                set
                {
                    _preSRtpResistance = value;
                }
            }

            /// <summary>
            /// 检定后参考点的电阻比
            /// </summary>
            private double _sufSRtpResistance;

            /// <summary>
            /// 检定后参考点的电阻比
            /// </summary>
            public double SufSRtpResistance
            {
                get
                {
                    return _sufSRtpResistance;
                }
                set
                {
                    _sufSRtpResistance = value;
                }
            }

            /// <summary>
            /// 获取的Wt
            /// </summary>
            public double Wt
            {
                get
                {
                    // Wt divides the resistance by the mean of the two reference ratios; when both
                    // references are the same reading, this is just the resistance over that
                    // ratio. For example, resistance 30 with ratios 25 and 25.002 gives 60/50.002,
                    // about 1.19995.
                    return ResistanceValue * 2 / (SufSRtpResistance + PreSetRtpResistance);
                }
            }

            /// <summary>
            /// 初始化SetTestPointValue的新实例
            /// </summary>
            /// <param name="pointV">当前检定点</param>
            /// <param name="preRtp">前后的参考点</param>
            /// <param name="sufRtp">前后的参考点</param>
            public SetTestPointValue(PointValue pointV, PointValue preRtp, PointValue sufRtp)
            {
                SetTemperature = pointV.SetTemperature;

                ResistanceValue = pointV.ResistanceValue;
                // The reference properties hold ratios, not raw resistance: each reference
                // resistance is divided by GetWr at its own set temperature, and Wt is computed
                // from them on every read.
                PreSetRtpResistance = preRtp.ResistanceValue / GetWr(preRtp.SetTemperature);
                SufSRtpResistance = sufRtp.ResistanceValue / GetWr(sufRtp.SetTemperature);
            }
        }

        #endregion

        #endregion sprt
    }
}
