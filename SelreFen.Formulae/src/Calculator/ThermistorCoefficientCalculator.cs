/*
 * Fits models for thermistors whose resistance falls with temperature, using least squares through
 * Matrix.ResolveOverdeterminedEquations. One GetCoefficients overload fits the single B value of
 * ln(R/R0) = B(1/T − 1/T0) against a chosen reference point and builds an NTC. The other fits
 * polynomials in ln R and 1/T, optionally in Steinhart–Hart shape with the squared term forced to
 * zero, and builds an NTC_Steinhart_Hart3. Temperatures become kelvin by subtracting
 * FixedPoints.AbsoluteZero.
 */
using System;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.MathMethod;

namespace SelreFen.Formulae.Calculator
{
    public static class ThermistorCoefficientCalculator
    {
        /// <summary>
        /// 应用B=2ln(R1/R2)/(1/T1-1/T2)计算 T1和T2为0 20 50 80/100 120五个试验点
        /// 如果试验点数大于5，按照求超定方程组(用Ax=B方式求解),
        /// 目前软件设置的标校点为五个点（0 20 50 80/100 120）
        /// </summary>
        /// <param name="allPoints">各个点对(代表T1和T2的各个实验点)标校点</param>
        /// <param name="zeroPointIndex">为0℃的电阻参考点P0在各点标校点数中的索引</param>
        /// <param name="paramDes">参数描述集合B值等</param>
        /// <param name="ntcSensor">NTC计算模板</param>
        /// <returns></returns>
        public static bool GetCoefficients(PointValue[] allPoints, int zeroPointIndex, out List<ParamDescription> paramDes, out NTC ntcSensor)
        {
            paramDes = new List<ParamDescription>();
            ntcSensor = null;
            // At least one point besides the reference is needed, because the reference
            // contributes no row.
            if (allPoints.Length < 2) return false;

            var tempZeroIndex = zeroPointIndex;//电阻参考点索引值(防止改变原值，中间使用变量赋值)
            if (zeroPointIndex >= allPoints.Length || zeroPointIndex < 0)
            {
                return false;//索引值判断
            }
            // P0 and T0 are the reference resistance and temperature that every other point is
            // compared against.
            var P0 = allPoints[tempZeroIndex].ElectricValue;//电阻参考点阻值(例如R25)
            var T0 = allPoints[tempZeroIndex].SetTemperatureCelsius;//电阻参考点温度值(例如25)
            double B = 0;
            //为了在使用最小二乘法(有公式准备)时解出2阶范数误差最小的B值，将模型如下公式: 
            //ln(R1/R0)=B*(1/T1-1/T0)
            double[,] A = new double[allPoints.Length - 1, 1];//TC=1/t+273.15，单位:开尔文 依据上面的公式，进行转换
            double[] Y = new double[allPoints.Length - 1];
            int tempIndex = 0;
            for (int i = 0; i < allPoints.Length; i++)//计算中不计算参考点
            {
                if (i != tempZeroIndex)//跳过参考点
                {
                    // Row value 1/T − 1/T0 in kelvin, target ln(R/P0). Example: a reference of
                    // 10000 Ω at 25 °C and a point of 3588 Ω at 50 °C give −2.5948e-4 and −1.0250,
                    // so that point alone implies B ≈ 3950.
                    A[tempIndex, 0] = 1 / (allPoints[i].SetTemperatureCelsius - FixedPoints.AbsoluteZero)
                        - 1 / (T0 - FixedPoints.AbsoluteZero);
                    Y[tempIndex] = Math.Log(allPoints[i].ElectricValue / P0);

                    tempIndex++;
                }
            }
            double[] result = new double[1];
            // If the fit fails, ntcSensor stays null and paramDes stays empty.
            if (Matrix.ResolveOverdeterminedEquations(A, Y, out result))
            {
                B = result[0];
                // Identifiers are empty, and 1001, FixedPoints.AbsoluteZero and 9999 are passed as
                // fixed arguments alongside the fitted P0, T0 and B.
                ntcSensor = new NTC(string.Empty, string.Empty,
                        string.Empty, string.Empty,
                        1001,
                        FixedPoints.AbsoluteZero, 9999,
                        P0, T0, B);

                paramDes.Add(new ParamDescription("Rn", P0));
                paramDes.Add(new ParamDescription("Tn", T0));
                paramDes.Add(new ParamDescription("B", B));

                return true;
            }
            else return false;


        }
        /// <summary>
        /// (注意 Steinhart_Hart的多项式求解过程分为两次，R_T1，这部分可以直接调用这个方法)
        /// （---求超定方程）X =(A.T*A)^(-1)B.T(无使用到约束近似) 或者
        /// （---为最小范数超定方程）X=(A.T*A)^(-1)A.T*B+(I-(A.T*A)(A.T*A)^(-1))*Z调用超定方程求解(此方法使用到了约束近似) 选择
        /// X 值多项式(或近似)阶数
        /// </summary>
        /// <param name="allPoints"></param>
        /// <param name="powerOfPolynomial"></param>
        /// <param name="isSteinhartHart"></param>
        /// <param name="paramDes"></param>
        /// <param name="ntcSensor"></param>
        /// <returns></returns>
        public static bool GetCoefficients(PointValue[] allPoints, int powerOfPolynomial, bool isSteinhartHart, out List<ParamDescription> paramDes, out NTC_Steinhart_Hart3 ntcSensor)
        {
            paramDes = new List<ParamDescription>();
            ntcSensor = null;
            // k counts the reported coefficients. n counts the fitted columns, which is one fewer
            // in Steinhart–Hart form because the squared term is left out. Example:
            // powerOfPolynomial 3 with isSteinhartHart gives k = 4, n = 3 and the columns 1, ln R,
            // (ln R)³.
            var k = powerOfPolynomial + 1;
            var n = isSteinhartHart ? powerOfPolynomial : powerOfPolynomial + 1;
            // At least n points are needed for n columns.
            if (allPoints.Length < n) return false;//校准点数要大于多项式次数
            //TC =A(0)+A(1)lnR+A(3)(lnR)^3 (Steinhart Hart方程)
            //注意在系数A中为的系数A为0
            double[,] A = new double[allPoints.Length, n];
            double[] Y = new double[allPoints.Length];

            // A2 and Y2 set up the inverse fit, with ln R as a polynomial in 1/T using the same
            // column pattern.
            double[,] A2 = new double[allPoints.Length, n];
            double[] Y2 = new double[allPoints.Length];
            for (int i = 0; i < allPoints.Length; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    if (isSteinhartHart && j >= 2)
                    {
                        // In Steinhart–Hart form, columns from index 2 up use power j + 1, which
                        // skips the square.
                        A[i, j] = Math.Pow(Math.Log(allPoints[i].ElectricValue), j + 1);
                        A2[i, j] = 1 / Math.Pow(allPoints[i].SetTemperatureCelsius - FixedPoints.AbsoluteZero, j + 1);
                    }
                    else
                    {
                        A[i, j] = Math.Pow(Math.Log(allPoints[i].ElectricValue), j);
                        A2[i, j] = 1 / Math.Pow(allPoints[i].SetTemperatureCelsius - FixedPoints.AbsoluteZero, j);
                    }
                }
                // Y is 1/T in kelvin, fitted against powers of ln R.
                Y[i] = 1 / (allPoints[i].SetTemperatureCelsius - FixedPoints.AbsoluteZero);
                Y2[i] = Math.Log(allPoints[i].ElectricValue);
            }
            double[] result = new double[n];
            List<double> resultList = new List<double>();
            bool steinhardRet = false;
            if (Matrix.ResolveOverdeterminedEquations(A, Y, out result))
            {
                resultList.AddRange(result);
                if (isSteinhartHart)
                {
                    // A zero is inserted at index 2 so the list again has k entries, one per power
                    // from 0 up, with the squared term 0.
                    resultList.Insert(2, 0);
                }
                ntcSensor = new NTC_Steinhart_Hart3(
                    string.Empty, string.Empty,
                    string.Empty, string.Empty,
                    1001,
                    FixedPoints.AbsoluteZero, 9999,
                    resultList.ToArray(), new double[resultList.Count]
                    );

                steinhardRet = true;

                // resultList has k entries in both forms, so indexing up to k stays in range.
                for (int i = 0; i < k; i++)
                {
                    paramDes.Add(new ParamDescription(string.Format("A{0}", i), resultList[i]));
                }
            }

            double[] result2 = new double[k];
            // The second fit only adds the B entries and rebuilds ntcSensor with both coefficient
            // arrays; if it fails, the first sensor and the return value are left as they are.
            if (Matrix.ResolveOverdeterminedEquations(A2, Y2, out result2))
            {
                List<double> resultList2 = new List<double>();
                resultList2.AddRange(result2);
                if (isSteinhartHart)
                {
                    resultList2.Insert(2, 0);
                }
                for (int i = 0; i < k; i++)
                {
                    paramDes.Add(new ParamDescription(string.Format("B{0}", i), resultList2[i]));
                }
                ntcSensor = new NTC_Steinhart_Hart3(
                   string.Empty, string.Empty,
                   string.Empty, string.Empty,
                   1001,
                   FixedPoints.AbsoluteZero, 9999,
                   resultList.ToArray(), resultList2.ToArray()
                   );
            }
            // The return value reflects only the first fit; when that fit fails and the second
            // succeeds, ntcSensor is still set, with an empty first coefficient array.
            return steinhardRet;
        }
    }
}
