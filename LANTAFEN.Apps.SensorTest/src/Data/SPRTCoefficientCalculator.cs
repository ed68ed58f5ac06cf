/*
 * Fits SPRT deviation coefficients from resistances measured at set temperatures. GetCoefficients
 * averages R / Wr(T) over the reference points to get rtp. GetSPRTCoefficient then runs one
 * negative-range fit and one positive-range fit, each chosen by NegCoefficient and PosCoefficient.
 * Every fit turns resistances into ratios W = R / rtp and builds rows of powers of (W - 1) against
 * W - Wr(T) for Matrix.ITest; on success it recomputes each point's temperature to report
 * residuals. The cubic fits also solve for the ratio at 660.323 with Matrix.NewtonIterativeMethod.
 * GetWr and GetTemp pick the above-zero or below-zero library conversion.
 */
using System;
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Formulae.Temperature.SPRTS;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public class SPRTCoefficientCalculator : PRTCoefficientCalculator
    {
        /// <summary>
        /// Holds cubic deviation coefficients and the reference Wr at 660.323. Function is zero at
        /// the measured ratio x whose corrected value x - (a(x-1) + b(x-1)^2 + c(x-1)^3) equals
        /// wr660. Derivative is its exact derivative, and both are handed to the Newton solver.
        /// </summary>
        private sealed class ThreePointsW660Equation
        {
            public double a, b, c, wr660;

            public double Function(double x)
            {
                return a * (x - 1) + b * Math.Pow(x - 1, 2) + c * Math.Pow(x - 1, 3) + wr660 - x;
            }

            public double Derivative(double x)
            {
                return a + 2 * b * (x - 1) + 3 * c * Math.Pow(x - 1, 2) - 1;
            }
        }

        /// <summary>
        /// Same function and derivative as the three-point equation. The four-point fit uses it to
        /// find w660 before fitting d, because d's column depends on w660.
        /// </summary>
        private sealed class FourPointsW660Equation
        {
            public double a, b, c, wr660;

            public double Function(double x)
            {
                return a * (x - 1) + b * Math.Pow(x - 1, 2) + c * Math.Pow(x - 1, 3) + wr660 - x;
            }

            public double Derivative(double x)
            {
                return a + 2 * b * (x - 1) + 3 * c * Math.Pow(x - 1, 2) - 1;
            }
        }

        /// <summary>
        /// Defaults to a7b7c7. A value not named in the switches below runs no positive fit, adds
        /// no names and adds no parameters, yet GetSPRTCoefficient still returns true.
        /// </summary>
        protected SPRTCoefficientType _posCoefficient = SPRTCoefficientType.a7b7c7;

        public SPRTCoefficientType PosCoefficient
        {
            get { return _posCoefficient; }
            set { _posCoefficient = value; }
        }

        /// <summary>
        /// Only a4b4 and a5b5 run a negative-range fit. Any other value skips the negative range
        /// and leaves a4 and b4 out of both lists.
        /// </summary>
        protected SPRTCoefficientType _negCoefficient = SPRTCoefficientType.a4b4;

        public SPRTCoefficientType NegCoefficient
        {
            get { return _negCoefficient; }
            set { _negCoefficient = value; }
        }

        public SPRTCoefficientCalculator()
        {
        }

        public override bool GetCoefficients(PointValue[] allPoints, List<int> negPointIndex, List<int> posPointIndex, List<int> rtpPointIndex,
            out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            // Needs at least one reference-point index. With none, no fit is attempted and every
            // output is empty with a false result.
            if (rtpPointIndex.Count > 0)
            {
                PointValue[] negPoints, posPoints, rtpPoints;
                GetPointsValue(allPoints, negPointIndex, posPointIndex, rtpPointIndex, out negPoints, out posPoints, out rtpPoints);
                // Each reference point contributes R / Wr(set temperature), and the values are
                // averaged: 25.0001 and 25.0003 give rtp = 25.0002. If no index falls inside
                // allPoints, index stays 0 and the average becomes 0/0, which is NaN.
                double aveRtp = 0;
                int index = 0;
                foreach (var point in rtpPoints)
                {
                    aveRtp += point.ResistanceValue / GetWr(point.SetTemperature);
                    index++;
                }
                aveRtp = aveRtp / index;
                double rtp = aveRtp;
                double a4, b4, a, b, c, d, w660;
                var result = GetSPRTCoefficient(negPoints, posPoints, rtp, NegCoefficient, PosCoefficient, out paramDescription,
                    out a4, out b4, out a, out b, out c, out d, out w660, out residuals);
                // The parameter list is built even when result is false. It then holds rtp plus
                // zeros or partly fitted values, while paramDescription is empty. On success its
                // order matches the names GetSPRTCoefficient collects, with rtp first under Rtpw.
                List<double> paramList = new List<double>();
                paramList.Add(rtp);
                switch (NegCoefficient)
                {
                    case SPRTCoefficientType.a4b4:
                    case SPRTCoefficientType.a5b5:
                        // a5b5 writes its two coefficients into the a4/b4 slots, so both negative
                        // types contribute exactly two values.
                        paramList.AddRange(new[] { a4, b4 });
                        break;
                }
                switch (PosCoefficient)
                {
                    case SPRTCoefficientType.a6b6c6d:
                        // Only this type appends w660, matching the W(Al) name in the description.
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
                param = paramList.ToArray();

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
        /// 计算SPRT系数
        /// </summary>
        public static bool GetSPRTCoefficient(PointValue[] negPoints, PointValue[] posPoints, double rtp,
            SPRTCoefficientType NegCoefficient, SPRTCoefficientType PosCoefficient,
            out string[] paramDescription, out double a4, out double b4, out double a, out double b, out double c, out double d, out double w660, out List<ResidualInfo> residuals)
        {
            a4 = 0;
            b4 = 0;
            a = 0;
            b = 0;
            c = 0;
            d = 0;
            w660 = 0;
            residuals = new List<ResidualInfo>();
            paramDescription = new string[0];
            // Names are appended in the same order GetCoefficients appends values, so each name
            // lines up with its parameter by position.
            List<string> desList = new List<string>();
            desList.Add("Rtpw");  
            List<ResidualInfo> residual1 = new List<ResidualInfo>();
            List<ResidualInfo> residual2 = new List<ResidualInfo>();
            // If the negative fit fails, the method returns before the positive fit runs, and
            // residuals stays empty.
            switch (NegCoefficient)
            {
                case SPRTCoefficientType.a4b4:
                    if (GetNegPointsCoefficients(negPoints, rtp, out a4, out b4, out residual1))
                    {
                        desList.Add("a4");
                        desList.Add("b4");
                    }
                    else
                    {
                        a4 = 0;
                        b4 = 0;
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a5b5:
                    // a5b5 uses the same quadratic fit, with columns W-1 and (W-1)^2, that a8b8
                    // and a9b9 use on the positive points.
                    if (GetTwoPointsCoefficients(negPoints, rtp, out a4, out b4, out residual1))
                    {
                        desList.Add("a5");
                        desList.Add("b5");
                    }
                    else
                    {
                        a4 = 0;
                        b4 = 0;
                        return false;
                    }
                    break;

            }
            // Negative residuals are added before the positive fit. A later positive failure
            // therefore returns false with these residuals still in the list.
            residuals.AddRange(residual1);

            switch (PosCoefficient)
            {
                case SPRTCoefficientType.a6b6c6d:
                    // Requires at least three points at or below 665.323 and at least one above
                    // it; w660 is produced alongside the four coefficients.
                    if (GetFourPointsCoefficients(posPoints, rtp, out a, out b, out c, out d, out w660, out residual2))
                    {
                        desList.AddRange(new[] { "a6", "b6", "c6", "d", "W(Al)" });
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a7b7c7:
                    // The cubic fit also computes w660, but GetCoefficients lists only a, b and c
                    // for this type.
                    if (GetThreePointsCoefficients(posPoints, rtp, out a, out b, out c, out w660, out residual2))
                    {
                        desList.AddRange(new[] { "a7", "b7", "c7" });
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a8b8:
                case SPRTCoefficientType.a9b9:
                    // a8b8 and a9b9 run the identical quadratic fit; the enum value only decides
                    // which names are recorded.
                    if (GetTwoPointsCoefficients(posPoints, rtp, out a, out b, out residual2))
                    {
                        if (PosCoefficient == SPRTCoefficientType.a8b8)
                        {
                            desList.AddRange(new[] { "a8", "b8" });
                        }
                        else
                        {
                            desList.AddRange(new[] { "a9", "b9" });
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SPRTCoefficientType.a10:
                case SPRTCoefficientType.a11:
                    // a10 and a11 run the identical single-term fit and differ only in the
                    // recorded name.
                    if (GetOnePointCoefficient(posPoints, rtp, out a, out residual2))
                    {
                        if (PosCoefficient == SPRTCoefficientType.a10)
                        {
                            desList.AddRange(new[] { "a10" });
                        }
                        else
                        {
                            desList.AddRange(new[] { "a11" });
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
            }
            residuals.AddRange(residual2);
            // The description is published only here, so every false return leaves it as the empty
            // array set at the start.
            paramDescription = desList.ToArray();
            return true;
        }

        private static bool GetNegPointsCoefficients(PointValue[] points, double rtp, out double a4, out double b4,
            out List<ResidualInfo> residuals)
        {
            a4 = 0;
            b4 = 0;
            residuals = new List<ResidualInfo>();
            List<PointValue> list = new List<PointValue>();
            // Collection stops at the first point whose set temperature or resistance is NaN.
            // Every point after it is dropped as well, not only the NaN one.
            foreach (PointValue p in points)
            {
                PointValue point = p;
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.ResistanceValue))
                {
                    break;
                }
                list.Add(point);
            }

            #region n点
            // Two unknowns need at least two valid points.
            if (list.Count < 2)
            {
                return false;
            }
            // Row i holds W-1 and (W-1)·ln W with target W - Wr(T), where W = R / rtp.
            // Matrix.ITest's output entries are read in column order as a4 and b4.
            double[,] matrix = new double[list.Count, 2];
            double[] matrixValue = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                //计算参考温度的电阻
                double wrT = GetWr(list[i].SetTemperature);
                //测量温度的wr值
                double trueTemp = list[i].ResistanceValue / rtp;
                matrix[i, 0] = trueTemp - 1;
                matrix[i, 1] = (trueTemp - 1) * Math.Log(trueTemp);
                matrixValue[i] = trueTemp - wrT;
            }
            double[] result = new double[2];
            if (Matrix.ITest(matrix, matrixValue, out result))
            {
                a4 = result[0];
                b4 = result[1];
                // The residual subtracts the fitted deviation from W to get a reference ratio and
                // converts it with GetTemp. It then takes that temperature minus the set
                // temperature: computed -38.8341 against set -38.8344 gives 0.0003.
                foreach (var point in list)
                {
                    double trueTemp = point.ResistanceValue / rtp;
                    double temp = trueTemp - (a4 * (trueTemp - 1) + b4 * (trueTemp - 1) * Math.Log(trueTemp));
                    double tempValue = GetTemp(temp);
                    residuals.Add(new ResidualInfo(tempValue, tempValue - point.SetTemperature));
                }
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 计算SPRT系数 a10 a11
        /// </summary>
        private static bool GetOnePointCoefficient(PointValue[] points, double rtp, out double a,
            out List<ResidualInfo> residuals)
        {
            a = 0;
            residuals = new List<ResidualInfo>();
            List<PointValue> list = new List<PointValue>();
            foreach (PointValue p in points)
            {
                PointValue point = p;
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.ResistanceValue))
                {
                    break;
                }
                list.Add(point);
            }
            #region n点
            // A single unknown, so one valid point is enough; the only column is W - 1.
            if (list.Count < 1)
            {
                return false;
            }
            double[,] matrix = new double[list.Count, 1];
            double[] matrixValue = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                //计算参考温度的电阻
                double wrT = GetWr(list[i].SetTemperature);
                //测量温度的wr值
                double trueTemp = list[i].ResistanceValue / rtp;
                matrix[i, 0] = trueTemp - 1;
                matrixValue[i] = trueTemp - wrT;
            }
            double[] result = new double[1];
            if (Matrix.ITest(matrix, matrixValue, out result))
            {
                a = result[0];
                foreach (var point in list)
                {
                    double trueTemp = point.ResistanceValue / rtp;
                    // The corrected ratio is W - a(W-1). The residual pairs the resulting
                    // temperature with its difference from the set temperature.
                    double temp = trueTemp - a * (trueTemp - 1);
                    double tempValue = GetTemp(temp);
                    residuals.Add(new ResidualInfo(tempValue, tempValue - point.SetTemperature));
                }
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 计算SPRT系数 a5 b5 a8 b8 a9 b9
        /// </summary>
        private static bool GetTwoPointsCoefficients(PointValue[] points, double rtp, out double a, out double b,
            out List<ResidualInfo> residuals)
        {
            a = 0;
            b = 0;
            residuals = new List<ResidualInfo>();
            List<PointValue> list = new List<PointValue>();
            foreach (PointValue p in points)
            {
                PointValue point = p;
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.ResistanceValue))
                {
                    break;
                }
                list.Add(point);
            }
            #region n点
            if (list.Count < 2)
            {
                return false;
            }
            // The columns are W-1 and (W-1)^2, so a and b are the linear and quadratic deviation
            // terms, read from ITest's output in that order.
            double[,] matrix = new double[list.Count, 2];
            double[] matrixValue = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                //计算参考温度的电阻
                double wrT = GetWr(list[i].SetTemperature);
                //测量温度的wr值
                double trueTemp = list[i].ResistanceValue / rtp;
                matrix[i, 0] = trueTemp - 1;
                matrix[i, 1] = Math.Pow(trueTemp - 1, 2);
                matrixValue[i] = trueTemp - wrT;
            }
            double[] result = new double[2];
            if (Matrix.ITest(matrix, matrixValue, out result))
            {
                a = result[0];
                b = result[1];
                foreach (var point in list)
                {
                    // The corrected ratio removes both fitted terms before conversion. The
                    // residual is the computed temperature minus the set temperature.
                    double trueTemp = point.ResistanceValue / rtp;
                    double temp = trueTemp - (a * (trueTemp - 1) + b * Math.Pow(trueTemp - 1, 2));
                    double tempValue = GetTemp(temp);
                    residuals.Add(new ResidualInfo(tempValue, tempValue - point.SetTemperature));
                }
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 计算SPRT系数 a7 b7 c7 
        /// </summary>
        private static bool GetThreePointsCoefficients(PointValue[] points, double rtp, out double a7, out double b7, out double c7, out double w660,
            out List<ResidualInfo> residuals)
        {
            a7 = 0;
            b7 = 0;
            c7 = 0;
            w660 = 0;
            residuals = new List<ResidualInfo>();
            List<PointValue> list = new List<PointValue>();
            foreach (PointValue p in points)
            {
                PointValue point = p;
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.ResistanceValue))
                {
                    break;
                }
                list.Add(point);
            }
            #region n点
            // Three valid points are needed for the three cubic terms. Unlike the four-point fit,
            // all valid points go into one system whatever their temperature.
            if (list.Count < 3)
            {
                return false;
            }
            double[,] matrix = new double[list.Count, 3];
            double[] matrixValue = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                //计算参考温度的电阻
                double wrT = GetWr(list[i].SetTemperature);
                //测量温度的wr值
                double trueTemp = list[i].ResistanceValue / rtp;
                matrix[i, 0] = trueTemp - 1;
                matrix[i, 1] = Math.Pow(trueTemp - 1, 2);
                matrix[i, 2] = Math.Pow(trueTemp - 1, 3);
                matrixValue[i] = trueTemp - wrT;
            }
            double[] result = new double[3];
            if (Matrix.ITest(matrix, matrixValue, out result))
            {
                a7 = result[0];
                b7 = result[1];
                c7 = result[2];
                foreach (var point in list)
                {
                    double trueTemp = point.ResistanceValue / rtp;
                    // The corrected ratio removes all three cubic terms. Residuals are recorded
                    // before w660 is solved, so they do not depend on it.
                    double temp = trueTemp - (a7 * (trueTemp - 1) + b7 * Math.Pow(trueTemp - 1, 2) + c7 * Math.Pow(trueTemp - 1, 3));
                    double tempValue = GetTemp(temp);
                    residuals.Add(new ResidualInfo(tempValue, tempValue - point.SetTemperature));
                }

                //求出v660
                var coefficient = new ThreePointsW660Equation();
                coefficient.a = a7;
                coefficient.b = b7;
                coefficient.c = c7;
                coefficient.wr660 = GetWr(660.323);
                Func<double, double> function = coefficient.Function;
                Func<double, double> derivative = coefficient.Derivative;
                int index;
                // Solves Function(x) = 0 from the starting value Wr(660.323), passing 5000 and
                // 1.0E-9 as the remaining settings. The root becomes w660, the measured ratio that
                // the cubic maps onto the reference ratio at 660.323.
                w660 = Matrix.NewtonIterativeMethod(coefficient.wr660, 5000, 1.0E-9, out index, function, derivative);
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 计算SPRT系数 a6 b6 c6 d
        /// </summary>
        private static bool GetFourPointsCoefficients(PointValue[] points, double rtp, out double a6, out double b6,
            out double c6, out double d, out double w660, out List<ResidualInfo> residuals)
        {
            a6 = 0;
            b6 = 0;
            c6 = 0;
            d = 0;
            w660 = 0;
            residuals = new List<ResidualInfo>();
            List<PointValue> list = new List<PointValue>();
            List<PointValue> listLow = new List<PointValue>();
            List<PointValue> listTop = new List<PointValue>();
            foreach (PointValue p in points)
            {
                PointValue point = p;
                if (double.IsNaN(point.SetTemperature) || double.IsNaN(point.ResistanceValue))
                {
                    break;
                }
                // Points at or below 665.323 feed the cubic fit, and hotter points feed only the d
                // fit. Every valid point also goes into list, so residuals cover both groups.
                if (point.SetTemperature <= 665.323)
                {
                    listLow.Add(point);
                }
                else
                {
                    listTop.Add(point);
                }
                list.Add(point);
            }
            #region n点
            // Needs three low points for a6, b6 and c6 and one high point for d; otherwise nothing
            // is fitted.
            if (listLow.Count < 3 || listTop.Count < 1)
            {
                return false;
            }
            double[,] matrix = new double[listLow.Count, 3];
            double[] matrixValue = new double[listLow.Count];
            for (int i = 0; i < listLow.Count; i++)
            {
                //计算参考温度的电阻
                double wrT = GetWr(listLow[i].SetTemperature);
                //测量温度的wr值
                double trueTemp = listLow[i].ResistanceValue / rtp;
                matrix[i, 0] = trueTemp - 1;
                matrix[i, 1] = Math.Pow(trueTemp - 1, 2);
                matrix[i, 2] = Math.Pow(trueTemp - 1, 3);
                matrixValue[i] = trueTemp - wrT;
            }
            double[] result = new double[3];
            if (Matrix.ITest(matrix, matrixValue, out result))
            {
                a6 = result[0];
                b6 = result[1];
                c6 = result[2];
                //求出v660
                var coefficient = new FourPointsW660Equation();
                coefficient.a = a6;
                coefficient.b = b6;
                coefficient.c = c6;
                coefficient.wr660 = GetWr(660.323);
                Func<double, double> function = coefficient.Function;
                Func<double, double> derivative = coefficient.Derivative;
                int index;
                // w660 must be known before the high-range rows are built, because their only
                // column is (W - w660)^2.
                w660 = Matrix.NewtonIterativeMethod(coefficient.wr660, 5000, 1.0E-9, out index, function, derivative);

                matrix = new double[listTop.Count, 1];
                matrixValue = new double[listTop.Count];
                for (int i = 0; i < listTop.Count; i++)
                {
                    //计算参考温度的电阻
                    double wrT = GetWr(listTop[i].SetTemperature);
                    //测量温度的wr值
                    double trueTemp = listTop[i].ResistanceValue / rtp;
                    // Each high point's target is whatever of W - Wr(T) the cubic leaves
                    // unexplained, so d fits only that excess. If the cubic leaves 2.0E-5 and (W -
                    // w660)^2 is 0.01, that row asks for d = 0.002.
                    matrix[i, 0] = Math.Pow(trueTemp - w660, 2);
                    matrixValue[i] = trueTemp - wrT - (a6 * (trueTemp - 1) + b6 * Math.Pow(trueTemp - 1, 2) + c6 * Math.Pow(trueTemp - 1, 3));
                }
                double[] resulttemp = new double[1];
                if (Matrix.ITest(matrix, matrixValue, out resulttemp))
                {
                    d = resulttemp[0];
                    foreach (var point in list)
                    {
                        double trueTemp = point.ResistanceValue / rtp;
                        double temp;
                        // Points above 660.323 include the d term, and others use the cubic alone.
                        // Here the residual's first value is the set temperature rather than the
                        // computed one.
                        if (point.SetTemperature > 660.323)
                        {
                            temp = trueTemp - (a6 * (trueTemp - 1) + b6 * Math.Pow(trueTemp - 1, 2) + c6 * Math.Pow(trueTemp - 1, 3) + d * Math.Pow(trueTemp - w660, 2));
                        }
                        else
                        {
                            temp = trueTemp - (a6 * (trueTemp - 1) + b6 * Math.Pow(trueTemp - 1, 2) + c6 * Math.Pow(trueTemp - 1, 3));
                        }
                        double tempValue = GetTemp(temp);
                        residuals.Add(new ResidualInfo(point.SetTemperature, tempValue - point.SetTemperature));
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            #endregion
        }

        protected static double GetWr(double temp)
        {
            // Set temperatures above 0 use the above-zero conversion. Exactly 0 and below go
            // through the minus-range conversion.
            if (temp > 0)
            {
                return SPRT.TemperatureAboveZeroToWr(temp);
            }
            else
            {
                return SPRT.TemperatureMinusToWr(temp);
            }
        }

        protected static double GetTemp(double wr)
        {
            // Ratios above 1 go through the above-zero conversion, and 1 and below through the
            // minus-range one, paralleling GetWr's split at 0.
            if (wr > 1)
            {
                return SPRT.WrToTemperatureAboveZero(wr);
            }
            else
            {
                return SPRT.WrToTemperatureMinus(wr);
            }
        }
    }
}
