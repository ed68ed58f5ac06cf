/*
 * Implements the platinum thermometer reference functions and their deviation equations as static
 * methods. A and B hold the coefficients of the reference ratio Wr as a function of temperature
 * below 0 °C and of its inverse, while C and D hold the same pair at and above 0 °C. Resistance to
 * temperature forms W = Rt/Rtp, subtracts the deviation to get Wr and inverts the reference
 * function. Temperature to resistance computes Wr, obtains W from Newton_sMethod, and scales it by
 * Rtp.
 */
using System;
using SelreFen.Formulae.Calculator;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// 铂电阻温度计的参考函数模型
    /// </summary>
    public partial class SPRT : TemperatureSensor
    {
        #region Constants
        protected static readonly double[] A = { -2.13534729, 3.1832472, -1.80143597, 0.71727204, 0.50344027,
                -0.61899395,  -0.05332322, 0.28021362, 0.10715224,  -0.29302865, 0.04459872, 0.11868632,  -0.05248134};
        protected static readonly double[] B = { 0.183324722, 0.240975303, 0.209108771, 0.190439972, 0.142648498, 0.077993465,
                   0.012475611,  -0.032267127,  -0.075291522,  -0.056470670,  0.076201285, 0.123893204,
                   -0.029201193,  -0.091173542,  0.001317696,  0.026025526 };
        protected static readonly double[] C ={2.78157254, 1.64650916, -0.13714390, -0.00649767, -0.00234444,
                        0.00511868, 0.00187982, -0.00204472, -0.00046122, 0.00045724};

        protected static readonly double[] D = {439.932854, 472.418020, 37.684494, 7.472018, 2.920828,
                        0.005184, -0.963864, -0.188732, 0.191203, 0.049025};
        #endregion

        /// <summary>
        /// 0度以上的PRT热力学温度和电阻的换算
        /// </summary>
        public static double RToTemperatureAboveZero(double Rt, double Rtp,
            double w660_323,
            double a, double b, double c, double d)
        {
            double W, W_t;
            // d applies only from the aluminium point up, where the ratio reaches w660_323. A zero
            // w660_323 always takes the second branch, where d is still applied.
            if (w660_323 != 0 && Rt / Rtp < w660_323)
            {
                // The deviation W − Wr is a cubic in W − 1, so Wr = W − W_t; at Rt equal to Rtp, W
                // is 1, every term is 0 and Wr is 1.
                W = Rt / Rtp;
                W_t = a * (W - 1) + b * Math.Pow((W - 1), 2) + c * Math.Pow((W - 1), 3);
                return WrToTemperatureAboveZero(W - W_t);
            }
            else
            {
                W = Rt / Rtp;
                // The same cubic plus d·(W − w660_323)²; with w660_323 at 0 this term becomes
                // d·W².
                W_t = a * (W - 1) + b * Math.Pow((W - 1), 2) + c * Math.Pow((W - 1), 3) + d * Math.Pow((W - w660_323), 2);
                return WrToTemperatureAboveZero(W - W_t);
            }
        }

        /// <summary>
        /// Tolerance for the Newton solves below, shared across the class; a zero or negative value
        /// reads as 1e-9.
        /// </summary>
        static double errorTol = 1e-9;
        public static double ErrorTol
        {
            get { return errorTol > 0 ? errorTol : 1e-9; }
            set { errorTol = value; }
        }

        public static double RToTemperatureMinus(double Rt, double Rtp, double a4, double b4)
        {
            double W = Rt / Rtp;
            // Low-range deviation a4·(W − 1) + b4·(W − 1)·ln W, which is 0 at W = 1; a W of 0 or
            // below makes Math.Log non-finite.
            double W_t = a4 * (W - 1) + b4 * (W - 1) * Math.Log(W);
            return WrToTemperatureMinus(W - W_t);
        }

        #region Methods

        public static double TemperatureAboveZeroToR(double temperatrue, double Rtp,
            double w660_323,
            double a, double b, double c, double d)
        {
            double wr = TemperatureAboveZeroToWr(temperatrue);
            // d enters only above FixedPoints.Al_FP; Newton gets up to 100 iterations with
            // ErrorTol, and the iteration count is discarded.
            Newton_sMethod method = new Newton_sMethod(wr, w660_323, a, b, c, temperatrue > FixedPoints.Al_FP ? d : 0);
            int k;
            double wAboveZero = method.WrToWAboveZero(wr, 100, ErrorTol, 1E-11, out k);
            return Rtp * (wAboveZero);
        }

        public static double TemperatureMinusToR(double celsius, double Rtp, double a4, double b4)
        {
            double wr = TemperatureMinusToWr(celsius);

            // Only a4 and b4 are passed here, with at most 50 iterations.
            Newton_sMethod method = new Newton_sMethod(wr, a4, b4);
            int k;
            double wMinus = method.WrToWMinus(wr, 50, ErrorTol, 1E-11, out k);
            return Rtp * wMinus;
        }

        /// <summary>
        /// 亚(负)温度范围的温度和电阻值的换算函数用下述转换函数进行
        /// 二个常量将复直线化为用总的表示的直线值
        /// 由熔融温度是程度开始降低温度，而先提到的直线式是由特定值事例开始看截至于同熔融温度的温度。
        /// 通过分度值比率电池计算（-200~20）temperature parameter
        /// </summary>
        public static double TemperatureMinusToWr(double t90)
        {
            double W = A[0];

            // The temperature becomes an absolute value divided by 273.16, and the 13 coefficients
            // of A weight powers of (ln ratio + 1.5)/1.5; the sum is ln Wr, hence the final
            // exponential. A temperature at or below absolute zero makes the logarithm non-finite.
            double tRatio = (t90 - Study.Formulae.Celsius.AbsoluteZeroTemperature) / 273.16;
            for (int i = 1; i < 13; i++)
            {
                W += A[i] * Math.Pow((Math.Log(tRatio) + 1.5) / 1.5, i);
            }
            return Math.Pow(Math.E, W);
        }


        public static double WrToTemperatureMinus(double Wr)
        {
            double result = B[0];
            // The sixth root of Wr, scaled as (root − 0.65)/0.35, feeds a 16-term series that
            // matches B's length; the series gives temperature divided by 273.16, so it is
            // multiplied back and shifted to Celsius.
            double wrRoot6 = Math.Pow(Wr, 1 / 6.0);
            for (int i = 1; i < 16; i++)
            {
                result += B[i] * Math.Pow((wrRoot6 - 0.65) / 0.35, i);
            }

            return result * 273.16 + Study.Formulae.Celsius.AbsoluteZeroTemperature;
        }

        /// <summary>
        /// 零度或正的温度范围的铂电阻中的变大系数w是和t90的下列函数关系可得到
        /// </summary>
        public static double TemperatureAboveZeroToWr(double t90)
        {
            double W = C[0];//Constant

            // Celsius is scaled as (t − 481)/481 into a 10-term series that matches C's length; at
            // 481 °C every power is 0 and the result is C[0].
            double tScaled = (t90 - 481.0) / 481.0;

            for (int i = 1; i < 10; i++)
            {
                W += C[i] * Math.Pow(tScaled, i);
            }
            return W;
        }

        /// <summary>
        /// 利用Wr的温度换算是将上面说明过的公式相应作为Wr的函数来表示
        /// </summary>
        public static double WrToTemperatureAboveZero(double wr)
        {
            double result = D[0];//Constant

            // Wr is scaled as (wr − 2.64)/1.64 into a 10-term series over D; at wr 2.64 the result
            // is D[0].
            double wrScaled = (wr - 2.64) / 1.64;
            for (int i = 1; i < 10; i++)
            {
                result += D[i] * Math.Pow(wrScaled, i);
            }

            return result;
        }
        #endregion
    }
}
