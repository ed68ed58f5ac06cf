/*
 * Fits thermistor coefficients from points that pair a set temperature in °C with a measured
 * resistance. The subclass builds two matrices from the same points, one for 1/T in kelvin as a
 * polynomial in ln R (the A set) and one for ln R as a polynomial in 1/T (the B set), and passes
 * each to Matrix.ITest. The A set is then checked by converting each point's resistance back to a
 * temperature through NTC_Steinhart_Hart3, which produces the residuals.
 */
using System;
using System.Collections.Generic;

using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public abstract class ThermistorCoefficientCalculator
    {
        /// <summary>
        /// Subtracting this from a Celsius temperature gives kelvin.
        /// </summary>
        protected const double ABSOLUTE_ZERO = -273.15;

        public abstract bool GetCoefficients(PointValue[] allPoints, out string[] paramDescription, out double[] param,
                                              out List<ResidualInfo> residuals);
    }

    public class NTCSH3CoefficientCalculator : ThermistorCoefficientCalculator
    {
        /// <summary>
        /// When true, the squared term is left out of both fits and later put back as 0, giving the
        /// Steinhart-Hart form with powers 0, 1 and 3.
        /// </summary>
        private bool _isSteinhartHart = false;

        public bool IsSteinhartHart
        {
            get { return _isSteinhartHart; }
            set { _isSteinhartHart = value; }
        }

        private int _powerOfPolynomial = 3;//3次多项式

        public int PowerOfPolynomial
        {
            get { return _powerOfPolynomial; }
            set { _powerOfPolynomial = value; }
        }


        /// <summary>
        /// 计算阻值测量热敏电阻系统系数
        /// </summary>
        public override bool GetCoefficients(PointValue[] allPoints, out string[] paramDescription, out double[] param, out List<ResidualInfo> residuals)
        {
            paramDescription = new string[0];
            param = new double[0];
            residuals = new List<ResidualInfo>();

            int ACount = PowerOfPolynomial + 1;//按照多项式形式计算的系数数量
            // E.g. with the cubic default, the full polynomial needs 4 points and Steinhart-Hart
            // mode needs 3.
            int BCount = IsSteinhartHart ? PowerOfPolynomial : PowerOfPolynomial + 1;//按照多项式计算时，需要测量模块测量点的数量,如果是Steinhart-Hart，则少一个

            // Too few points returns false with empty names, parameters and residuals.
            if (allPoints.Length < BCount)
                return false;


            // For power 3 the names are A0..A3 followed by B0..B3, matching the layout of param.
            paramDescription = new string[(PowerOfPolynomial + 1) * 2];
            string[] paramAs = new string[PowerOfPolynomial + 1], paramBs = new string[PowerOfPolynomial + 1];
            for (int i = 0; i < ACount; i++)
            {
                paramAs[i] = string.Format("A{0}", i);
                paramBs[i] = string.Format("B{0}", i);
            }
            Array.Copy(paramAs, 0, paramDescription, 0, paramAs.Length);
            Array.Copy(paramBs, 0, paramDescription, paramAs.Length, paramBs.Length);

            param = new double[ACount * 2];

            //系数线性拟合矩阵信息
            double[,] nTemperatures = new double[allPoints.Length, BCount];
            double[] steinhartHartTemperatures = new double[allPoints.Length];
            double[,] nInverseResistors = new double[allPoints.Length, BCount];
            double[] lnResistors = new double[allPoints.Length];

            for (int i = 0; i < allPoints.Length; i++)
            {
                for (int j = 0; j < BCount; j++)
                {
                    // In Steinhart-Hart mode the columns use powers 0, 1 and 3, so every index
                    // from 2 on is shifted up by one.
                    if (IsSteinhartHart && j >= 2)
                    {
                        nTemperatures[i, j] = Math.Pow(Math.Log(allPoints[i].ResistanceValue), j + 1);
                        nInverseResistors[i, j] = 1.0 / Math.Pow(allPoints[i].SetTemperature - ABSOLUTE_ZERO, j + 1);
                    }
                    else
                    {
                        nTemperatures[i, j] = Math.Pow(Math.Log(allPoints[i].ResistanceValue), j);
                        nInverseResistors[i, j] = 1.0 / Math.Pow(allPoints[i].SetTemperature - ABSOLUTE_ZERO, j);
                    }
                }
                steinhartHartTemperatures[i] = 1.0 / (allPoints[i].SetTemperature - ABSOLUTE_ZERO);
                lnResistors[i] = Math.Log(allPoints[i].ResistanceValue);
            }

            double[] SHParams = new double[BCount];
            bool result = false;
            if (Matrix.ITest(nTemperatures, steinhartHartTemperatures, out SHParams))
            {
                List<double> SHP = new List<double>();
                SHP.AddRange(SHParams);
                if (IsSteinhartHart)
                {
                    // Inserting 0 at index 2 turns the three fitted values back into a four-term
                    // list for the model and for param.
                    SHP.Insert(2, 0);
                }

                //计算残差
                NTC_Steinhart_Hart3 NTC_SH3_2_TempModule = new NTC_Steinhart_Hart3("", "", "", "", TemperatureUnit.C.Id, ABSOLUTE_ZERO, 9999, SHP.ToArray(), new double[SHP.Count]);
                foreach (var item in allPoints)
                {
                    double resultTempBuffer = NTC_SH3_2_TempModule.ConvertToTemperature(item.ResistanceValue);
                    // Each residual holds the converted temperature and its difference from the
                    // set temperature.
                    residuals.Add(new ResidualInfo(resultTempBuffer, resultTempBuffer - item.SetTemperature));
                }

                result = true;

                Array.Copy(SHP.ToArray(), 0, param, 0, SHP.Count);
            }
            double[] RParams = new double[ACount];

            if (Matrix.ITest(nInverseResistors, lnResistors, out RParams))
            {
                List<double> RP = new List<double>();
                RP.AddRange(RParams);
                if (IsSteinhartHart)
                {
                    RP.Insert(2, 0);
                }
                Array.Copy(RP.ToArray(), 0, param, ACount, RP.Count);
            }
            // The return value reflects only the A fit; if the B fit fails, the B slots stay 0 and
            // true can still be returned.
            return result;
        }
    }
}
