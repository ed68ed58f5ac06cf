/*
 * Converts temperature sensor voltages to temperatures and back for a fixed set of predefined
 * sensor types, each held as a public static TC instance built from a pair of static conversion
 * functions. Each type's temperature-to-millivolt function evaluates a piecewise polynomial from
 * its coefficient matrix by Horner's rule. Each millivolt-to-temperature function first adds the
 * voltage at the reference temperature, then either picks an inverse polynomial row by voltage
 * range, bisects on the forward function in a few low ranges, or returns an infinity outside its
 * table. Instance methods route readings through the stored delegates and turn a missing delegate
 * or non-finite input into NaN or a passed-through infinity. The list of instances is collected by
 * reflection on first use and backs lookup by name, while the mV type has its ranges set at run
 * time.
 */
using System;
using System.Collections.Generic;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// 温度传感器定义类。
    /// </summary>
    public class TC : TemperatureSensor
    {
        #region NIST 温度传感器转换系数

        /// <summary>
        /// N类温度传感器，当TMin小于0摄氏度则选0摄氏度以下的系数进行计算， 否则采用0摄氏度以上的系数进行计算。
        /// </summary>
        public static double TC_N_TtoE(double t) { int i; double res; if (t < 0) { res = CoeTtoE_N[0, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_N[0, i - 1]; i--; } return res; } res = CoeTtoE_N[1, 10]; i = 10; while (i >= 1) { res = t * res + CoeTtoE_N[1, i - 1]; i--; } return res; }
        /// <summary>
        /// N类温度传感器，当mV处于-4.345和-3.99之间时，采用截断迭代法； 当mV处于-3.99和0之间，采用0度以下系数； 当mV处于0和20.613之间，采用0度以上系数； 当mV处于20.613和47.513之间，采用0度以上系数； 当mV小于-4.345时返回负无穷大， 大于47.513返回正无穷大
        /// </summary>
        public static double TC_N_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_N_TtoE(tRef) + mv; if (mv1 >= -4.345 && mv1 < -3.99) { double t1 = -270.1; double t2 = -200; res = (t1 + t2) / 2; double value = TC_N_TtoE(res); for (i = 0; Math.Abs(mv1 - value) > ErrorTol && i <= 50; i++) { if (mv1 > value)t1 = res; else t2 = res; res = (t1 + t2) / 2; value = TC_N_TtoE(res); } } else if (mv1 >= -3.99 && mv1 < 0) { res = CoeEtoT_N[0, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_N[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 < 20.613) { res = CoeEtoT_N[1, 7]; i = 7; while (i >= 1) { res = mv1 * res + CoeEtoT_N[1, i - 1]; i--; } } else if (mv1 >= 20.613 && mv1 <= 47.513) { res = CoeEtoT_N[2, 5]; i = 5; while (i >= 1) { res = mv1 * res + CoeEtoT_N[2, i - 1]; i--; } } else if (mv1 < -4.345) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// L类温度传感器，当TMin小于0摄氏度则选负0摄氏度以下的系数进行计算， 否则采用0摄氏度以上的系数进行计算。
        /// </summary>
        public static double TC_L_TtoE(double t) { int i; double res; if (t < 0) { res = CoeTtoE_L[0, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_L[0, i - 1]; i--; } return res / 1000; } else { res = CoeTtoE_L[1, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_L[1, i - 1]; i--; } return res / 1000; } }
        /// <summary>
        /// L类温度传感器， 当mv处于-8.17和0的时候用负0摄氏度以下系数； 当mv处于0和53.135的时候用负0摄氏度以上系数； 当mv小于-8.17的时候返回负无穷大， 大于53.135时，返回正无穷大。
        /// </summary>
        public static double TC_L_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_L_TtoE(tRef) + mv; if (mv1 >= -8.17 && mv1 < 0) { res = CoeEtoT_L[0, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_L[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 <= 53.135) { res = CoeEtoT_L[1, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_L[1, i - 1]; i--; } } else if (mv1 < -8.17) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// K类温度传感器。当t处于0摄氏度以上和以下的情况均用到
        /// </summary>
        public static double TC_K_TtoE(double t) { int i; double res; if (t < 0) { res = CoeTtoE_K[0, 10]; i = 10; while (i >= 1) { res = t * res + CoeTtoE_K[0, i - 1]; i--; } } else { res = CoeTtoE_K[1, 9]; i = 9; while (i >= 1) { res = t * res + CoeTtoE_K[1, i - 1]; i--; } res = res + CoeTtoE_K[2, 0] * Math.Exp(CoeTtoE_K[2, 1] * (t - 126.9686) * (t - 126.9686)); } return res; }
        /// <summary>
        /// K类温度传感器
        /// </summary>
        public static double TC_K_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_K_TtoE(tRef) + mv; if (mv1 < -6.458) res = double.NegativeInfinity; else if (mv1 >= -6.458 && mv1 < -5.891) { double t1 = -270.1; double t2 = -200; res = (t1 + t2) / 2; double value = TC_K_TtoE(res); for (i = 0; Math.Abs(mv1 - value) > ErrorTol && i <= 50; i++) { if (mv1 > value)t1 = res; else t2 = res; res = (t1 + t2) / 2; value = TC_K_TtoE(res); } } else if (mv1 >= -5.891 && mv1 < 0) { res = CoeEtoT_K[0, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_K[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 < 20.644) { res = CoeEtoT_K[1, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_K[1, i - 1]; i--; } } else if (mv1 <= 54.886) { res = CoeEtoT_K[2, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_K[2, i - 1]; i--; } } else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// J类温度传感器。当t小于760时候用修订系数atoe
        /// </summary>
        public static double TC_J_TtoE(double t) { int i; double res; if (t < 760) { res = CoeTtoE_J[0, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_J[0, i - 1]; i--; } } else { res = CoeTtoE_J[1, 5]; i = 5; while (i >= 1) { res = t * res + CoeTtoE_J[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// J类温度传感器， 当mv处于-8.096和0的时候用负0摄氏度以下系数； 当mv处于0和42.919的时候用负0摄氏度以上系数； 当mv处于42.919和69.554之间时候用修订等式； 当mv小于-8.095的时候返回负无穷大、 当mv大于69.554的时候返回正无穷大。
        /// </summary>
        public static double TC_J_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_J_TtoE(tRef) + mv; if (mv1 >= -8.096 && mv1 < 0) { res = CoeEtoT_J[0, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_J[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 < 42.919) { res = CoeEtoT_J[1, 7]; i = 7; while (i >= 1) { res = mv1 * res + CoeEtoT_J[1, i - 1]; i--; } } else if (mv1 >= 42.919 && mv1 <= 69.554) { res = CoeEtoT_J[2, 5]; i = 5; while (i >= 1) { res = mv1 * res + CoeEtoT_J[2, i - 1]; i--; } } else if (mv1 < -8.095) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }

        /// <summary>
        ///线性10uV/摄氏度转换
        /// </summary>
        public static double TtoE10uVPerDegree(double t)
        {
            // Divides the temperature by 100 through TtoEPerDegree, so 250 degrees gives 2.5, the
            // millivolt value at 10 microvolts per degree.
            return TtoEPerDegree(t, kTtoE10uV);
        }

        /// <summary>
        /// 线性1mV/摄氏度转换
        /// </summary>
        public static double TtoE1mVPerDegree(double t)
        {
            // With a factor of 1 the temperature is returned unchanged as millivolts, so 37.5
            // gives 37.5.
            return TtoEPerDegree(t, kTtoE1mV);
        }

        /// <summary>
        /// 线性10uV/度转换
        /// </summary>
        public static double EtoT10uVPerDegree(double e, double notUse)
        {
            // The second argument exists only to fit the two-argument shape of EtoTFunc and is
            // ignored, so no reference temperature is added for this linear type; multiplying by
            // 100 turns 2.5 back into 250 degrees.
            return EtoTPerDegree(e, kTtoE10uV);
        }

        /// <summary>
        /// 线性1mV/度转换
        /// </summary>
        public static double EtoT1mVPerDegree(double e, double notUse)
        {
            // Same delegate shape as above with the reference argument ignored; a factor of 1
            // leaves the value unchanged.
            return EtoTPerDegree(e, kTtoE1mV);
        }

        #region All temperature Convert Util
        /// <summary>
        /// Voltage to temperature for a linear type: kTtoE is degrees per unit of e, so the value
        /// is multiplied, which makes this the exact inverse of TtoEPerDegree for any nonzero
        /// factor.
        /// </summary>
        public static double EtoTPerDegree(double e, double kTtoE)
        {
            return e * kTtoE;
        }

        /// <summary>
        /// Temperature to voltage divides by the same factor; a zero factor would give an infinity
        /// or NaN, and in this class only the constants 100 and 1 are passed in.
        /// </summary>
        public static double TtoEPerDegree(double t, double kTtoE)
        {
            return t / kTtoE;
        }
        #endregion

        /// <summary>
        /// Degrees per millivolt at 10 microvolts per degree (1 mV divided by 0.01 mV is 100);
        /// being a double, this field is skipped by the TC type test in InnerTCs.
        /// </summary>
        public static readonly double kTtoE10uV = 100;
        /// <summary>
        /// One degree per millivolt for the 1 mV per degree type.
        /// </summary>
        public static readonly double kTtoE1mV = 1;

        /// <summary>
        /// G类温度传感器， 当t小于630.615的时候用修订系数atoe1； 当t大于630.615的时候用修订系数atoe2.
        /// </summary>
        public static double TC_G_TtoE(double t) { int i; double res; if (t <= 630.615) { res = CoeTtoE_G[0, 5]; i = 5; while (i >= 1) { res = t * res + CoeTtoE_G[0, i - 1]; i--; } } else { res = CoeTtoE_G[1, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_G[1, i - 1]; i--; } } return res; }
        /// <summary>
        ///  G类温度传感器， 当mv处于0和2.055的时候用0摄氏度以上系数； 当mv处于2.055和38.578的时候用0摄氏度以上系数； 当mv小于0的时候返回负无穷大， 当mv大于38.578的时候返回正无穷大。 低于0度无法转换。
        /// </summary>
        public static double TC_G_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_G_TtoE(tRef) + mv; if (mv1 >= 0 && mv1 <= 2.055) { res = CoeEtoT_G[0, 11]; i = 11; while (i >= 1) { res = mv1 * res + CoeEtoT_G[0, i - 1]; i--; } } else if (mv1 > 2.055 && mv1 <= 38.578) { res = CoeEtoT_G[1, 10]; i = 10; while (i >= 1) { res = mv1 * res + CoeEtoT_G[1, i - 1]; i--; } } else if (mv1 < 0) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// E类温度传感器。当T处于0摄氏度两端的时候用到
        /// </summary>
        public static double TC_E_TtoE(double t) { int i; double res; if (t < 0) { res = CoeTtoE_E[0, 13]; i = 13; while (i >= 1) { res = t * res + CoeTtoE_E[0, i - 1]; i--; } } else { res = CoeTtoE_E[1, 10]; i = 10; while (i >= 1) { res = t * res + CoeTtoE_E[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// E类温度传感器， 当mv处于-9.835和-8.825的时候用档mv小于0时候的截断迭代法； 当mv处于-8.825和0的时候用档mv小于0时候的系数表达式； 当mv处于0和76.373的时候用档mv大于等于0时候的系数表达式； 当mv小于-9.835的时候返回负无穷大， 当mv大于76.373的时候返回正无穷大。
        /// </summary>
        public static double TC_E_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_E_TtoE(tRef) + mv; if (mv1 >= -9.835 && mv1 < -8.825) { double t1 = -270; double t2 = -200; res = (t1 + t2) / 2; double value = TC_E_TtoE(res); for (i = 0; Math.Abs(mv1 - value) > ErrorTol && i <= 50; i++) { if (mv1 > value)t1 = res; else t2 = res; res = (t1 + t2) / 2; value = TC_E_TtoE(res); } } else if (mv1 >= -8.825 && mv1 < 0) { res = CoeEtoT_E[0, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_E[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 <= 76.373) { res = CoeEtoT_E[1, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_E[1, i - 1]; i--; } } else if (mv1 < -9.385) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// U类温度传感器。当t小于0摄氏度用一个系数，当t大于0摄氏度用一个系数
        /// </summary>
        public static double TC_U_TtoE(double t) { int i; double res; if (t <= 0) { res = CoeTtoE_U[0, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_U[0, i - 1]; i--; } return res / 1000; } else { res = CoeTtoE_U[1, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_U[1, i - 1]; i--; } return res / 1000; } }
        /// <summary>
        /// U类温度传感器， 当mv处于-5.7和0之间的时候用负0摄氏度以下系数； 当mv处于0和34.31的时候用负0摄氏度以上系数； 当mv小于-5.7的时候返回负无穷大， 当mv大于34.31的时候返回正无穷大。
        /// </summary>
        public static double TC_U_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_U_TtoE(tRef) + mv; if (mv1 >= -5.7 && mv1 < 0) { res = CoeEtoT_U[0, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_U[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 <= 34.31) { res = CoeEtoT_U[1, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_U[1, i - 1]; i--; } } else if (mv1 < -5.7) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// D类温度传感器。当t小于783的时候用一个系数，当t大于783的时候用另外一个系数
        /// </summary>
        public static double TC_D_TtoE(double t) { int i; double res; if (t <= 783) { res = CoeTtoE_D[0, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_D[0, i - 1]; i--; } } else { res = CoeTtoE_D[1, 7]; i = 7; while (i >= 1) { res = t * res + CoeTtoE_D[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// D类温度传感器
        /// </summary>
        public static double TC_D_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_D_TtoE(tRef) + mv; res = CoeEtoT_D[0, 11]; i = 11; while (i >= 1) { res = mv1 * res + CoeEtoT_D[0, i - 1]; i--; } return res; }
        /// <summary>
        /// T类温度传感器。当t小于-0摄氏度以下的时候用到一个系数。 当t大于等于0的时候用到系数
        /// </summary>
        public static double TC_T_TtoE(double t) { int i; double res; if (t < 0) { res = CoeTtoE_T[0, 14]; i = 14; while (i >= 1) { res = t * res + CoeTtoE_T[0, i - 1]; i--; } } else { res = CoeTtoE_T[1, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_T[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// T类温度传感器， 当mv处于-6.258和-5.603的时候用修订系数； 当mv处于-5.603和0的时候用0摄氏度以下系数； 当mv处于0和20.872的时候用0摄氏度以上系数； 当mv小于-6.258的时候返回负无穷大， 当mv>20.872的时候返回正无穷大。
        /// </summary>
        public static double TC_T_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_T_TtoE(tRef) + mv; if (mv1 >= -6.258 && mv1 < -5.603) { double t1 = -270.1; double t2 = -200; res = (t1 + t2) / 2; double value = TC_T_TtoE(res); for (i = 0; Math.Abs(mv1 - value) > ErrorTol && i <= 50; i++) { if (mv1 > value)t1 = res; else t2 = res; res = (t1 + t2) / 2; value = TC_T_TtoE(res); } } else if (mv1 >= -5.603 && mv1 < 0) { res = CoeEtoT_T[0, 7]; i = 7; while (i >= 1) { res = mv1 * res + CoeEtoT_T[0, i - 1]; i--; } } else if (mv1 >= 0 && mv1 <= 20.872) { res = CoeEtoT_T[1, 6]; i = 6; while (i >= 1) { res = mv1 * res + CoeEtoT_T[1, i - 1]; i--; } } else if (mv1 < -6.258) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }

        #endregion
        /// <summary>
        /// Forward conversion from degrees Celsius to millivolts; it is null for the mV type, and
        /// ConvertToElectrical then returns NaN.
        /// </summary>
        protected Func<double, double> TtoEFunc;
        /// <summary>
        /// Reverse conversion taking the measured millivolts and the reference temperature in
        /// Celsius; when null, ConvertToTemperature returns NaN for any finite reading.
        /// </summary>
        protected Func<double, double, double> EtoTFunc;

        /// <summary>
        /// Every construction path ends here: it stores both delegates and forwards the voltage
        /// range, temperature range and convertibility flag to the base, together with two fixed
        /// integers that are the same for every instance.
        /// </summary>
        public TC(string name, string officalName, double eMin, double eMax, double tMin, double tMax,
            bool isTermperatureConvertible, Func<double, double> toMillivoltFunc, Func<double, double, double> toTemperatureFunc)
            : base(name, officalName, eMin, eMax, 1243, tMin, tMax, 1001, isTermperatureConvertible)
        {
            // The delegates are stored as given with no null check; the conversion methods test
            // for null at call time instead.
            this.EtoTFunc = toTemperatureFunc;
            this.TtoEFunc = toMillivoltFunc;
        }

        /// <summary>
        /// Used by every predefined type that has conversion functions; it marks the type as
        /// convertible.
        /// </summary>
        public TC(string name, string officalName, double eMin, double eMax, double tMin, double tMax,
            Func<double, double> toMillivoltFunc, Func<double, double, double> toTemperatureFunc)
            : this(name, officalName, eMin, eMax, tMin, tMax, true, toMillivoltFunc, toTemperatureFunc)
        {
        }

        /// <summary>
        /// Builds a type with no conversions: the temperature range spans the whole double range
        /// and both delegates are null, so every conversion gives NaN or echoes an infinite
        /// reading. In this class only mV uses it, and InitializeTCmV later overwrites its bounds.
        /// </summary>
        protected TC(string name, string officalName, double eMin, double eMax)
            : this(name, officalName, eMin, eMax, double.MinValue, double.MaxValue, false, null, null)
        {
        }

        #region TemperatureUtil Convert

        /// <summary>
        /// A single reading is converted with 0 degrees Celsius as the reference temperature.
        /// </summary>
        public override double ConvertToTemperature(double mv)
        {
            return ConvertToTemperature(mv, 0);
        }

        /// <summary>
        /// Calls EtoTFunc only for a finite reading; NaN gives NaN and an infinity is returned as
        /// is, even when no delegate is set. Each inverse function returns an infinity of its own
        /// once the compensated voltage leaves its table.
        /// </summary>
        public virtual double ConvertToTemperature(double mv, double refCelsius)
        {
            // The null test comes first, so a finite reading on a type without a delegate falls to
            // the last branch and yields NaN.
            if (EtoTFunc != null && !double.IsNaN(mv) && !double.IsInfinity(mv))
                return EtoTFunc(mv, refCelsius);
            else if (double.IsInfinity(mv))
                return mv;
            else
                return double.NaN;
        }

        /// <summary>
        /// Expects at least two values, the reading first and the reference temperature second;
        /// fewer than two throws IndexOutOfRangeException and any further values are ignored.
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            return ConvertToTemperature(values[0], values[1]);
        }

        /// <summary>
        /// Returns the forward delegate's millivolt value for the temperature, or NaN when the type
        /// has no forward delegate.
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            if (TtoEFunc != null)
                return TtoEFunc(celsius);
            else
                return double.NaN;
        }

        /// <summary>
        /// One temperature gives its voltage directly; with two or more, the result is the voltage
        /// at the first minus the voltage at the second, the reading expected with the reference at
        /// the second temperature. This undoes ConvertToTemperature(mv, ref), which adds the
        /// reference voltage back. An empty array throws IndexOutOfRangeException.
        /// </summary>
        public override double ConvertToElectrical(params double[] celsius)
        {
            if (celsius.Length > 1)
            {
                // For the 1 mV per degree type, (100, 25) gives 100 minus 25, which is 75; values
                // after the second are ignored.
                return ConvertToElectrical(celsius[0]) - ConvertToElectrical(celsius[1]);
            }
            else
            {
                return ConvertToElectrical(celsius[0]);
            }
        }
        #endregion

        /// <summary>
        /// get all the predefined tc list, collected on first use.
        /// </summary>
        public static List<TC> InnerTCs
        {
            // Fills the shared list lazily on first read; if the scan finds nothing, it runs again
            // on the next read.
            get
            {
                if (innerTCs.Count == 0)
                {
                    // Public static fields only, so the private list and the private coefficient
                    // matrices are left out; FlattenHierarchy also brings in public static fields
                    // declared on base types.
                    var fieldInfos = typeof(TC).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy);

                    foreach (var field in fieldInfos)
                    {
                        // The target is null because the fields are static.
                        var obj = field.GetValue(null);
                        // Keeps only values that are TC instances and drops the double constants;
                        // in this class that gives the 18 predefined types from mV through
                        // _1mVPerDegree.
                        if (obj is TC)
                        {
                            innerTCs.Add((TC)obj);
                        }
                    }
                }

                // The same list object is returned every time, so a caller that changes it changes
                // what later lookups see.
                return innerTCs;
            }
        }

        /// <summary>
        /// Gets the tc by the given name, if found the matched tc, it will return, or else, return null.
        /// </summary>
        public static TC GetTCByName(string tcSensorName)
        {
            // A null or empty name returns null without touching the list.
            if (string.IsNullOrEmpty(tcSensorName)) return null;

            // Reading InnerTCs here triggers the first-use collection when the list is still
            // empty.
            foreach (var tcSensor in InnerTCs)
            {
                // Comparison is ordinal and ignores case, so "k" finds the K instance; the first
                // match in list order is returned.
                if (tcSensor != null && tcSensorName.Equals(tcSensor.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return tcSensor;
                }
            }

            // An unknown name returns null rather than throwing, so callers must test the result.
            return null;
        }

        /// <summary>
        /// If the mV TC type, it's lrv and urv is dynamic, so needs to setup before use.
        /// The mV lrv and urv equal to the tcTag lrv and urv
        /// </summary>
        public static void InitializeTCmV(double lrv, double urv)
        {
            // The mV type uses one pair of bounds for both its voltage and temperature ranges;
            // because mV is a shared static instance, the change is seen by every user of it.
            mV.EMin = mV.TMin = lrv;
            mV.EMax = mV.TMax = urv;
        }

        #region Inner TC Enum Default Definitions
        /// <summary>
        /// The Errror Value Tolerance.
        /// </summary>
        public static double ErrorTol
        {
            // Falls back to 1e-6 when the stored value is zero or negative, so a bisection always
            // has a positive stopping tolerance.
            get { return errorTol > 0 ? errorTol : 1e-6; }
            // Any value is stored, including non-positive ones that the getter then ignores; the
            // one tolerance is shared by the bisection branches of every type.
            set { errorTol = value; }
        }

        /// <summary>
        /// C类温度传感器， 当t小于630.615的时候采用修订系数atoe1； 当t大于630.615的时候采用修订系数atoe2
        /// </summary>
        public static double TC_C_TtoE(double t) { int i; double res; if (t <= 630.615) { res = CoeTtoE_C[0, 6]; i = 6; while (i >= 1) { res = t * res + CoeTtoE_C[0, i - 1]; i--; } } else { res = CoeTtoE_C[1, 6]; i = 6; while (i >= 1) { res = t * res + CoeTtoE_C[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// C类温度传感器，采用0度以上系数进行转换。
        /// </summary>
        public static double TC_C_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_C_TtoE(tRef) + mv; res = CoeEtoT_C[0, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_C[0, i - 1]; i--; } return res; }
        /// <summary>
        /// S类温度传感器。当t小于1064.18的时候用到一个系数，当t大于1064.18小于1664.5的时候用到另外一个系数。 当大于1664.5的时候用到第三个修订系数
        /// </summary>
        public static double TC_S_TtoE(double t) { int i; double res; if (t < 1064.18) { res = CoeTtoE_S[0, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_S[0, i - 1]; i--; } } else if (t >= 1064.18 && t < 1664.5) { res = CoeTtoE_S[1, 4]; i = 4; while (i >= 1) { res = t * res + CoeTtoE_S[1, i - 1]; i--; } } else { res = CoeTtoE_S[2, 4]; i = 4; while (i >= 1) { res = t * res + CoeTtoE_S[2, i - 1]; i--; } } return res; }
        /// <summary>
        /// S类温度传感器. 当mv处于-0.235和1.874的时候用第一组系数表达式； 当mv处于1.874和10.332的时候用第二组系数表达式； 当mv处于10.332和17.536的时候用第三组系数表达式； 当mv处于17.536和18.693的时候用修订值； 当mv小于-0.235的时候返回负无穷大、 当mv大于18.693的时候返回正无穷大。
        /// </summary>
        public static double TC_S_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_S_TtoE(tRef) + mv; if (mv1 >= -0.235 && mv1 < 1.874) { res = CoeEtoT_S[0, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_S[0, i - 1]; i--; } } else if (mv1 >= 1.874 && mv1 < 10.332) { res = CoeEtoT_S[1, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_S[1, i - 1]; i--; } } else if (mv1 >= 10.332 && mv1 < 17.536) { res = CoeEtoT_S[2, 5]; i = 5; while (i >= 1) { res = mv1 * res + CoeEtoT_S[2, i - 1]; i--; } } else if (mv1 >= 17.536 && mv1 <= 18.693) { res = CoeEtoT_S[3, 4]; i = 4; while (i >= 1) { res = mv1 * res + CoeEtoT_S[3, i - 1]; i--; } } else if (mv1 < -0.235) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// B类温度传感器。当T小于630.615的时候用到一个系数。 当T大于等于630.615的时候用到另外一个系数。
        /// </summary>
        public static double TC_B_TtoE(double t) { int i; double res; if (t < 630.615) { res = CoeTtoE_B[0, 6]; i = 6; while (i >= 1) { res = t * res + CoeTtoE_B[0, i - 1]; i--; } } else { res = CoeTtoE_B[1, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_B[1, i - 1]; i--; } } return res; }
        /// <summary>
        /// B类温度传感器， 当mv处于0和0.291之间的时候用截断迭代法； 当mv处于0.291和2.431之间的时候用0度以上系数； 当mv处于2.431和13.821的时候用0度以上系数； 当mv小于0的时候返回负无穷大， 当mv大于13.821的时候返回正无穷大
        /// </summary>
        public static double TC_B_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_B_TtoE(tRef); mv1 += mv; if (mv1 >= 0 && mv1 < 0.291) { double t1 = 0; double t2 = 250; res = (t1 + t2) / 2; double value = TC_B_TtoE(res); for (i = 0; Math.Abs(mv1 - value) > ErrorTol && i <= 50; i++) { if (mv1 > value)t1 = res; else t2 = res; res = (t1 + t2) / 2; value = TC_B_TtoE(res); } } else if (mv1 >= 0.291 && mv1 < 2.431) { res = CoeEtoT_B[0, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_B[0, i - 1]; i--; } } else if (mv1 >= 2.431 && mv1 <= 13.821) { res = CoeEtoT_B[1, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_B[1, i - 1]; i--; } } else if (mv1 < 0) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// R类温度传感器。当t小于1064.18的时候用到一个系数。当t大于1064.18小于1664.5的时候用到另外一个系数。当大于1664.5的时候用到第三个修订系数
        /// </summary>
        public static double TC_R_TtoE(double t) { int i; double res; if (t < 1064.18) { res = CoeTtoE_R[0, 9]; i = 9; while (i >= 1) { res = t * res + CoeTtoE_R[0, i - 1]; i--; } } else if (t >= 1064.18 && t < 1664.5) { res = CoeTtoE_R[1, 5]; i = 5; while (i >= 1) { res = t * res + CoeTtoE_R[1, i - 1]; i--; } } else { res = CoeTtoE_R[2, 4]; i = 4; while (i >= 1) { res = t * res + CoeTtoE_R[2, i - 1]; i--; } } return res; }
        /// <summary>
        /// R类温度传感器， 当mv小于-0.226的时候返回负无穷大， 当mv处于-0.226和1.923的时候用档mv小于1.923时候的系数表达式；
        /// </summary>
        public static double TC_R_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_R_TtoE(tRef) + mv; if (mv1 >= -0.226 && mv1 < 1.923) { res = CoeEtoT_R[0, 10]; i = 10; while (i >= 1) { res = mv1 * res + CoeEtoT_R[0, i - 1]; i--; } } else if (mv1 >= 1.923 && mv1 < 13.228) { res = CoeEtoT_R[1, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_R[1, i - 1]; i--; } } else if (mv1 >= 11.361 && mv1 < 19.739) { res = CoeEtoT_R[2, 5]; i = 5; while (i >= 1) { res = mv1 * res + CoeEtoT_R[2, i - 1]; i--; } } else if (mv1 >= 19.739 && mv1 <= 21.103) { res = CoeEtoT_R[3, 4]; i = 4; while (i >= 1) { res = mv1 * res + CoeEtoT_R[3, i - 1]; i--; } } else if (mv1 < -0.226) res = double.NegativeInfinity; else res = double.PositiveInfinity; return res; }
        /// <summary>
        /// A类温度传感器。只有一个温度系数
        /// </summary>
        public static double TC_A_TtoE(double t) { int i; double res; res = CoeTtoE_A[0, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_A[0, i - 1]; i--; } return res; }
        /// <summary>
        /// A类温度传感器
        /// </summary>
        public static double TC_A_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_A_TtoE(tRef) + mv; res = CoeEtoT_A[0, 8]; i = 8; while (i >= 1) { res = mv1 * res + CoeEtoT_A[0, i - 1]; i--; } return res; }
        #region LR
        /// <summary>
        /// LR类温度传感器（钼铼类温度传感器）
        /// </summary>
        public static double TC_LR_TtoE(double t) { int i; double res; res = CoeTtoE_LR[0, 8]; i = 8; while (i >= 1) { res = t * res + CoeTtoE_LR[0, i - 1]; i--; } return res; }
        /// <summary>
        /// LR类温度传感器（钼铼类温度传感器）
        /// </summary>
        public static double TC_LR_EtoT(double mv, double tRef) { int i; double res; double mv1 = TC_LR_TtoE(tRef) + mv; res = CoeEtoT_LR[0, 9]; i = 9; while (i >= 1) { res = mv1 * res + CoeEtoT_LR[0, i - 1]; i--; } return res; }
        #endregion

        #region Coefficient Matrix
        /// <summary>
        /// Forward rows for N. Row r holds c0 to cn, and TC_N_TtoE starts with res = c[n], then
        /// repeats res = t*res + c[i-1] down to i = 1, which yields c0 + c1 t + ... + cn t^n. Row 0
        /// (degree 8, t &lt; 0) is padded with zeros to the 11 columns of row 1 (degree 10, t at or
        /// above 0) because the array is rectangular.
        /// </summary>
        static readonly double[,] CoeTtoE_N = new double[,] {
        { 0.0000000000, 2.6159105962E-02, 1.0957484228E-05, -9.3841111554E-08, -4.6412039759E-11, -2.6303357710E-12, -2.2653438003E-14,
              -7.6089300790E-17, -9.3419667835E-20, 0.0000000000, 0.0000000000 },
 { 0.0000000000, 2.5929394601E-02, 1.5710141880E-05, 4.3825627237E-08, -2.5261169794E-10, 6.4311819339E-13, -1.0063471519E-15,
              9.9745338992E-19, -6.0863245607E-22, 2.0849229339E-25, -3.0682196151E-29 }};
        /// <summary>
        /// Inverse rows for N, chosen by the compensated voltage: row 0 degree 9 for -3.99 ≤ E &lt;
        /// 0, row 1 degree 7 for 0 ≤ E &lt; 20.613, row 2 degree 5 for 20.613 ≤ E ≤ 47.513. From
        /// -4.345 to -3.99 TC_N_EtoT instead bisects TC_N_TtoE between -270.1 and -200 degrees,
        /// starting at -235.05, until the voltage is within ErrorTol or after 51 halvings.
        /// </summary>
        static readonly double[,] CoeEtoT_N = new double[,] {
        { 0, 3.843684700E+01, 1.101048500E+00, 5.222931200E+00, 7.206052500E+00, 5.848858600E+00, 2.775491600E+00, 7.707516600E-01,
              1.158266500E-01, 7.313886800E-03 },
 { 0, 3.868960000E+01, -1.082670000E+00, 4.702050000E-02, -2.121690000E-06, -1.172720000E-04, 5.392800000E-06, -7.981560000E-08,
              0, 0 },
 { 1.972485000E+01, 3.300943000E+01, -3.915159000E-01, 9.855391000E-03, -1.274371000E-04, 7.767022000E-07, 0, 0, 0, 0 }};
        /// <summary>
        /// Forward rows for L, both degree 7: row 0 for t &lt; 0 and row 1 otherwise. TC_L_TtoE
        /// divides the Horner result by 1000 before returning it.
        /// </summary>
        static readonly double[,] CoeTtoE_L = new double[,] {
        { 0.0000000000, 5.171695298e+001, 2.7996778E-02, -1.1062E-04, 2.79121E-07, -2.0213E-10, 1.27534E-11, 9.0306E-14 },
 { 0.0000000000, 5.115498827e+001, 4.0273933E-02, -1.8216e-04, 4.75668E-07, -7.1249E-10, 5.74996E-13, -1.8749e-16 }};
        /// <summary>
        /// Inverse rows for L, both degree 6: row 0 for -8.17 ≤ E &lt; 0 and row 1 for 0 ≤ E ≤
        /// 53.135; outside these TC_L_EtoT returns negative or positive infinity.
        /// </summary>
        static readonly double[,] CoeEtoT_L = new double[,] {
        { 0, 0.19411006e2, -0.27947245e0, -0.14394260e-1, 0.73235700e-2, 0.41765060e-2, 0.29726300e-3 },
 { 0, 0.19215707e2, -0.14775967e0, 0.73511090e-2, -0.17138000e-3, 0.15196200e-5, -0.37520000e-8 }};
        /// <summary>
        /// Forward rows for K: row 0 degree 10 for t &lt; 0, and row 1 degree 9 for t at or above 0
        /// with one padding zero. Row 2 holds only the two constants of the term a0·exp(a1·(t −
        /// 126.9686)²) that TC_K_TtoE adds for t at or above 0; at t = 126.9686 the exponent is
        /// zero and the term equals 0.1185976.
        /// </summary>
        static readonly double[,] CoeTtoE_K = new double[,] {
        { 0, 3.9450128025E-02, 2.3622373598E-05, -3.2858906784E-07, -4.9904828777E-09, -6.7509059173E-11, -5.7410327428E-13,
              -3.1088872894E-15, -1.0451609365E-17, -1.9889266878E-20, -1.6322697486E-23 },
 { -1.7600413686e-2, 3.8921204975E-02, 1.8558770032E-05, -9.9457592874E-08, 3.1840945719E-10, -5.6072844889E-13,
              5.6075059059E-16, -3.2020720003E-19, 9.7151147152E-23, -1.2104721275E-26, 0 },
 { 0.1185976e0, -0.1183432e-3, 0, 0, 0, 0, 0, 0, 0, 0, 0 }};
        /// <summary>
        /// Inverse rows for K: row 0 degree 8 for -5.891 ≤ E &lt; 0, row 1 degree 9 for 0 ≤ E &lt;
        /// 20.644, row 2 degree 6 up to 54.886. From -6.458 to -5.891 the temperature is found by
        /// bisection over -270.1 to -200 degrees; below -6.458 gives negative and above 54.886
        /// positive infinity.
        /// </summary>
        static readonly double[,] CoeEtoT_K = new double[,] {
        { 0, 2.5173462E+01, -1.1662878E+00, -1.0833638E+00, -8.9773540E-01, -3.7342377E-01, -8.6632643E-02, -1.0450598E-02,
              -5.1920577E-04, 0 },
 { 0, 2.5083550E+01, 7.8601060E-02, -2.5031310E-01, 8.3152700E-02, -1.2280340E-02, 9.8040360E-04, -4.4130300E-05, 1.0577340E-06,
              -1.0527550E-08 },
 { -1.3180580E+02, 4.830222E+01, -1.646031E+00, 5.464731E-02, -9.650715E-04, 8.802193E-06, -3.11081E-08, 0, 0, 0 }};
        /// <summary>
        /// Forward rows for J: row 0 degree 8 for t &lt; 760, and row 1 degree 5 from 760 upward,
        /// padded with zeros.
        /// </summary>
        static readonly double[,] CoeTtoE_J = new double[,] {
        { 0, 5.0381187815E-02, 3.0475836930E-05, -8.5681065720E-08, 1.3228195295E-10, -1.7052958337E-13, 2.0948090697E-16,
              -1.2538395336E-19, 1.5631725697E-23 },
 { 2.9645625681E+002, -1.4976127786E+000, 3.1787103924E-003, -3.1847686701E-006, 1.5720819004E-009, -3.0691369056E-013, 0, 0, 0 }};
        /// <summary>
        /// Inverse rows for J: row 0 degree 8 for -8.096 ≤ E &lt; 0, row 1 degree 7 for 0 ≤ E &lt;
        /// 42.919, row 2 degree 5 for 42.919 ≤ E ≤ 69.554; anything lower yields negative and
        /// anything higher positive infinity.
        /// </summary>
        static readonly double[,] CoeEtoT_J = new double[,] { { 0, 19.528268, -1.2286185, -1.0752178, -0.59086933, -0.17256713, -0.028131513, -0.0023963370, -8.3823321E-05 },
 { 0, 19.78425, -0.2001204, 1.036969E-02, -2.549687E-04, 3.585153E-06, -5.344285E-08, 5.099890E-10, 0 },
 { -3.11358187E3, 3.00543684E2, -9.94773230, 1.70276630E-01, -1.43033468E-03, 4.73886084E-06, 0, 0, 0 } };
        /// <summary>
        /// Forward rows for G: row 0 degree 5 for t ≤ 630.615 and row 1 degree 8 above it, so the
        /// boundary value itself takes row 0.
        /// </summary>
        static readonly double[,] CoeTtoE_G = new double[,] {
        { 0, 1.2792201e-3, 2.1634754e-5, -1.1393234000e-8, 4.3850022e-12, -1.7089202e-15, 0, 0, 0 },
 { -1.1064412e0, 9.4962455e-3, -3.6467516e-6, 3.114133e-8, -3.8615222e-11, 2.4455012e-14, -8.9888053e-18, 1.8120237e-21,
              -1.5534591e-25 }};
        /// <summary>
        /// Inverse rows for G: row 0 degree 11 for 0 ≤ E ≤ 2.055, and row 1 degree 10 for 2.055
        /// &lt; E ≤ 38.578 with its last column as padding. A negative compensated voltage gives
        /// negative infinity, so this type reports no temperature whose voltage is below zero.
        /// </summary>
        static readonly double[,] CoeEtoT_G = new double[,] {
        { 0, 6.7059606016E+02, -3.28089788190E+03, 1.446584572E+04, -4.14732694260E+04, 7.72143836490E+04, -95063.968167,
              7.79497930090E+04, -42065.825209, 14337.670237, -2796.132683, 237.68901683 },
 { 86.64425199, 129.0908123, -15.86839697, 2.131216354, -0.1986846344, 0.01261591085, -0.0005394483372, 1.523931582E-5, -2.719045571E-7, 2.769535582E-9,
              -1.224060077E-11, 0 }};
        /// <summary>
        /// Forward rows for E: row 0 degree 13 for t &lt; 0, and row 1 degree 10 for t at or above
        /// 0, padded with three zeros.
        /// </summary>
        static readonly double[,] CoeTtoE_E = new double[,] {
        { 0, 5.8665508708E-02, 4.5410977124E-05, -7.7998048686E-07, -2.5800160843E-08, -5.9452583057E-10, -9.3214058667E-12,
              -1.0287605534E-13, -8.0370123621E-16, -4.3979497391E-18, -1.6414776355E-20, -3.9673619516E-23, -5.5827328721E-26,
              -3.4657842013E-29 },
 { 0, 5.8665508710E-02, 4.5032275582E-05, 2.8908407212E-08, -3.3056896652E-10, 6.5024403270E-13, -1.91974955040E-16,
              -1.2536600497E-18, 2.1489217569E-21, -1.4388041782E-24, 3.5960899481E-28, 0, 0, 0 }};
        /// <summary>
        /// Inverse rows for E: row 0 degree 8 for -8.825 ≤ E &lt; 0 and row 1 degree 9 for 0 ≤ E ≤
        /// 76.373. From -9.835 to -8.825 TC_E_EtoT bisects between -270 and -200 degrees, starting
        /// at -235, rather than the -270.1 lower bound used for N, K and T.
        /// </summary>
        static readonly double[,] CoeEtoT_E = new double[,] {
        { 0, 1.697728800E+01, -4.351497000E-01, -1.585969700E-01, -9.250287100E-02, -2.608431400E-02, -4.136019900E-03,
              -3.403403E-04, -1.156489000E-05, 0 },
 { 0, 1.705703500E+01, -2.330175900E-01, 6.543558500E-03, -7.356274900E-05, -1.789600100E-06, 8.403616500E-08, -1.373587900E-09,
              1.062982300E-11, -3.244708700E-14 }};
        /// <summary>
        /// Forward rows for U, both degree 7: row 0 for t ≤ 0, so 0 itself takes row 0, and row 1
        /// above it; like L, TC_U_TtoE divides the result by 1000.
        /// </summary>
        static readonly double[,] CoeTtoE_U = new double[,] {
            { 0, 3.9014259610E+01, 4.0617893000E-02, -7.6773000000E-05,
                2.8105400000E-07, -2.0134000000E-10, -2.7360000000E-11, -8.6619000000E-14 },
 { 0, 3.9050505540E+01, 4.4911930000E-02, -2.2570000000E-04, 1.6743100000E-06, -5.3127000000E-09, 7.4429900000E-12,
              -3.8464000000E-15 }};
        /// <summary>
        /// Inverse rows for U, both degree 6: row 0 for -5.7 ≤ E &lt; 0 and row 1 for 0 ≤ E ≤
        /// 34.31, with infinities outside.
        /// </summary>
        static readonly double[,] CoeEtoT_U = new double[,] {
        { 0, 25.576443, -.63435822, .10924012e0, -.01911926, -.00565604, -.00080136 },
 { 0, 25.193282, -.36079726, -.01135305, .00138630400, -.4167500E-4, .41640300E-6 }};
        /// <summary>
        /// Forward rows for D, both degree 7: row 0 for t ≤ 783 and row 1 above it.
        /// </summary>
        static readonly double[,] CoeTtoE_D = new double[,] {
        { 0, 9.5921929E-03, 2.0068371E-05, -1.3786121E-08, -1.1620542E-11, 3.98753E-14,
              -4.2429757E-17, 1.6821225E-20 },
 { 2.2097354E00, -1.4500612E-03, 4.2898234E-05, -4.2816409E-08, 2.4132609E-11, -8.1885541E-15,
              1.5873209E-18, -1.4320975E-22 }};
        /// <summary>
        /// Single degree 11 inverse row for D; TC_D_EtoT applies it to every compensated voltage
        /// without a range test, so values outside the fitted range are extrapolated instead of
        /// becoming infinities.
        /// </summary>
        static readonly double[,] CoeEtoT_D = new double[,] {
        { 0, 101.387193, -15.1768468, 3.13787524, -0.446716692, 0.0427451436, -0.002749759, 0.000118845993, -3.39703227E-06,
              6.15028058E-08, -6.38332695E-10, 2.89238418E-12 } };
        /// <summary>
        /// Forward rows for T: row 0 degree 14 for t &lt; 0, and row 1 degree 8 for t at or above
        /// 0, padded with six zeros to the 15 columns of row 0.
        /// </summary>
        static readonly double[,] CoeTtoE_T = new double[,] {
        { 0, 3.8748106364E-02, 4.4194434347E-05, 1.1844323105E-07, 2.0032973554E-08, 9.0138019559E-10, 2.2651156593E-11,
              3.6071154205E-13, 3.8493939883E-15, 2.8213521925E-17, 1.4251594779E-19, 4.8768662286E-22, 1.0795539270E-24,
              1.3945027062E-27, 7.9795153927E-31 },
 { 0, 3.8748106364E-02, 3.3292227880E-05, 2.0618243404E-07, -2.1882256846E-09, 1.0996880928E-11, -3.0815758772E-14,
              4.5479135290E-17, -2.7512901673E-20, 0, 0, 0, 0, 0, 0 }};
        /// <summary>
        /// Inverse rows for T: row 0 degree 7 for -5.603 ≤ E &lt; 0, and row 1 degree 6 for 0 ≤ E ≤
        /// 20.872 with its last column as padding; -6.258 to -5.603 is solved by bisection over
        /// -270.1 to -200 degrees.
        /// </summary>
        static readonly double[,] CoeEtoT_T = new double[,] {
        { 0, 25.949192, -.21316967, 0.7901869200E0, 0.4252777700E0, 0.1330447300E0, 0.0202414460E0, 0.0012668171E0 },
 { 0, 25.928, -7.602961E-01, 4.637791000000000E-02, -2.165394000000000E-03, 6.048144000000000E-05,
              -7.293422E-07, 0 }};
        /// <summary>
        /// Forward rows for C, both degree 6: row 0 for t ≤ 630.615 and row 1 above it.
        /// </summary>
        static readonly double[,] CoeTtoE_C = new double[,] {
        { 0, 1.3406032E-02, 1.1924992E-05, -7.9806354E-09, -5.0787515E-12, 1.3164197E-14,
              -7.9197332E-18 },
 { 4.0528823E-01, 1.1509355E-02, 1.5696453E-05, -1.3704412E-08, 5.2290873E-12, -9.2082758E-16,
              4.5245112E-20 }};
        /// <summary>
        /// Single degree 9 inverse row for C, applied by TC_C_EtoT with no range test, so any
        /// voltage is extrapolated.
        /// </summary>
        static readonly double[,] CoeEtoT_C = new double[,] {
        { 0, 74.1247326, -4.28082813, 0.52113892E0, -0.0457487201E0, 0.00280578284E0, -1.13145137E-4, 2.85489684E-6,
              -4.07643828E-8, 2.51358071E-10 }};
        /// <summary>
        /// Forward rows for S: row 0 degree 8 for t &lt; 1064.18, row 1 degree 4 for 1064.18 ≤ t
        /// &lt; 1664.5, and row 2 degree 4 from 1664.5 upward; rows 1 and 2 are padded to nine
        /// columns.
        /// </summary>
        static readonly double[,] CoeTtoE_S = new double[,] {
        { 0, 5.40313308631E-03, 1.2593428974E-05, -2.32477968689E-08, 3.22028823036E-11,
              -3.31465196389E-14, 2.55744251786E-17, -1.25068871393E-20,
              2.71443176145E-24 },
 { 1.32900444085E0, 3.34509311344E-03, 6.54805192818E-06, -1.64856259209E-09, 1.29989605174E-14,
              0, 0, 0, 0 },
 { 1.46628232636E+02, -2.58430516752E-01, 1.63693574641E-04, -3.30439046987E-08, -9.43223690612E-15, 0, 0,
              0, 0 }};
        /// <summary>
        /// Inverse rows for S: row 0 degree 9 for -0.235 ≤ E &lt; 1.874, row 1 degree 9 for 1.874 ≤
        /// E &lt; 10.332, row 2 degree 5 for 10.332 ≤ E &lt; 17.536, and row 3 degree 4 for 17.536
        /// ≤ E ≤ 18.693; infinities are returned outside.
        /// </summary>
        static readonly double[,] CoeEtoT_S = new double[,] {
        { 0, 184.94946, -80.0504062, 102.23743, -152.248592, 188.821343, -159.085941, 82.302788, -23.4181944, 2.7978626E0 },
 { 12.91507177, 146.6298863, -15.34713402, 3.145945973, -0.41632578389999997, 0.03187963771, -0.0012916375E0, 2.183475087E-05,
              -1.447379511E-07, 8.211272125E-09 },
 { -80.87801117, 162.1573104, -8.536869453, 0.47196869760000004, -0.01441693666, 0.000208161889E0, 0, 0, 0, 0 },
 { 53338.75126E0, -12358.92298E0, 1092.657613E0, -42.65693686E0, 0.624720542E0, 0, 0, 0, 0, 0 }};
        /// <summary>
        /// Forward rows for B: row 0 degree 6 for t &lt; 630.615 with padding, and row 1 degree 8
        /// from 630.615 upward.
        /// </summary>
        static readonly double[,] CoeTtoE_B = new double[,] {
        { 0, -2.4650818346E-04, 5.9040421171E-06, -1.3257931636E-09, 1.5668291901E-12,
              -1.694452924E-15, 6.2990347094E-19, 0, 0 },
 { -3.8938168621E0, 2.8571747470E-02, -8.4885104785E-05, 1.5785280164E-07, -1.6835344864E-10, 1.1109794013E-13, -4.4515431033E-17,
              9.8975640821E-21, -9.3791330289E-25 }};
        /// <summary>
        /// Inverse rows for B, both degree 8: row 0 for 0.291 ≤ E &lt; 2.431 and row 1 for 2.431 ≤
        /// E ≤ 13.821. For 0 ≤ E &lt; 0.291 TC_B_EtoT bisects TC_B_TtoE between 0 and 250 degrees,
        /// starting at 125, and negative voltages give negative infinity.
        /// </summary>
        static readonly double[,] CoeEtoT_B = new double[,] {
        { 9.8423321E+01, 6.99715E+02, -8.4765304E+02, 1.0052644E+03, -8.3345952E+02, 4.5508542E+02, -1.5523037E+02, 2.988675E+01,
              -2.474286E+00 },
 { 2.1315071E+02, 2.8510504E+02, -5.2742887E+01, 9.9160804E+00, -1.2965303E+00, 1.1195870E-01, -6.0625199E-03, 1.8661696E-04,
              -2.4878585E-06 }};
        /// <summary>
        /// Forward rows for R: row 0 degree 9 for t &lt; 1064.18, row 1 degree 5 for 1064.18 ≤ t
        /// &lt; 1664.5, and row 2 degree 4 from 1664.5 upward.
        /// </summary>
        static readonly double[,] CoeTtoE_R = new double[,] {
        { 0, 5.28961729765E-03, 1.39166589782E-05, -2.38855693017E-08, 3.56916001063E-11,
              -4.62347666298E-14, 5.00777441034E-17, -3.73105886191E-20,
              1.57716482367E-23, -2.81038625251E-27 },
 { 2.95157925316E0, -2.52061251332E-03, 1.59564501865E-05, -7.64085947576E-09, 2.05305291024E-12,
              -2.93359668173E-16, 0, 0, 0, 0 },
 { 1.52232118209E+02, -2.68819888545E-01, 1.71280280471E-04, -3.45895706453E-08, -9.34633971046E-15, 0, 0, 0, 0, 0 }};
        /// <summary>
        /// Inverse rows for R: row 0 degree 10 for -0.226 ≤ E &lt; 1.923 and row 1 degree 9 for
        /// 1.923 ≤ E &lt; 13.228. Because the branches are tested in order, row 2 (degree 5) is
        /// reached only from 13.228 up to 19.739, and row 3 (degree 4) covers 19.739 to 21.103;
        /// infinities are returned outside.
        /// </summary>
        static readonly double[,] CoeEtoT_R = new double[,] {
        { 0, 188.9138e0, -93.835290e0, 130.68619e0, -227.0358e0, 351.45659e0, -389.53900e0, 282.39471e0, -126.07281e0,
              31.353611e0, -3.3187769e0 },
 { 13.34584505e0, 147.2644573e0, -18.44024844e0, 4.031129726e0, -0.624942836e0, 0.06468412046e0, -0.004458750426e0,
              1.994710149E-04, -5.31340179E-06, 6.481976217E-08, 0 },
 { -81.99599416e0, 155.3962042e0, -8.342197663e0, 0.4279433549e0, -0.01191577910e0, 1.492290091E-04, 0, 0, 0, 0, 0 },
 { 34061.77836e0, -7023.729171e0, 558.2903813e0, -19.52394635e0, 0.2560740231e0, 0, 0, 0, 0, 0, 0 }};
        /// <summary>
        /// Single degree 8 forward row for A with a nonzero constant term, used at every
        /// temperature.
        /// </summary>
        static readonly double[,] CoeTtoE_A = new double[,] { { 7.1564735E-04, 1.1951905E-02, 1.6672625E-05, -2.8287807E-08, 2.8397839E-11, -1.8505007E-14,
              7.3632123E-18, -1.6148878E-21, 1.4901679E-25 } };
        /// <summary>
        /// Single degree 8 inverse row for A, applied without a range test, so voltages outside the
        /// fitted range are extrapolated.
        /// </summary>
        static readonly double[,] CoeEtoT_A = new double[,] { { .96430270E0, 7.9495086E1, -.4999031E1, .63417760E0, -.047440967E0, .00218113370E0, -.000058324228E0, .000000824337250E0,
              -.000000004592848E0 } };
        /// <summary>
        /// Single degree 8 forward row for LR, used at every temperature.
        /// </summary>
        static readonly double[,] CoeTtoE_LR = new double[,] { { -4.162693E-06, 6.331088E-02, 6.0118088E-05, -7.9469796E-08, 9.3101891E-11,
              -2.429963E-14, -2.6547176E-16, 4.4332477E-19, -2.1172626E-22 } };
        /// <summary>
        /// Single degree 9 inverse row for LR, applied to any compensated voltage without range
        /// checks.
        /// </summary>
        static readonly double[,] CoeEtoT_LR = new double[,] {
        { 0.0311160850E0, 1.5632542E1, -0.2281310E0, .0160616580E0, -0.0012036818E0, 5.760223E-05, -1.6144584E-06, 2.5988757E-08, -2.2286755E-10, 7.8910747E-13 } };
        /// <summary>
        /// Backing store for ErrorTol; with the 1e-6 default a bisection stops once the computed
        /// voltage is within 1e-6 millivolts of the target.
        /// </summary>
        static double errorTol = 1E-06;
        #endregion
        #endregion

        /// <summary>
        /// Type without conversion delegates; its voltage and temperature bounds stay at -76 and 76
        /// until InitializeTCmV replaces them.
        /// </summary>
        public static readonly TC mV = new TC("mV", "MV", -76, 76);
        /// <summary>
        /// Each predefined type passes its voltage bounds, then its temperature bounds, then its
        /// forward and inverse functions. ConvertToTemperature and ConvertToElectrical here do not
        /// test readings against these bounds; each inverse function applies its own voltage limits
        /// instead.
        /// </summary>
        public static readonly TC S = new TC("S", "S", -0.54, 18.76, -50, 1768.1, TC_S_TtoE, TC_S_EtoT);
        public static readonly TC R = new TC("R", "R", -0.53, 21.17, -50, 1768.1, TC_R_TtoE, TC_R_EtoT);
        /// <summary>
        /// The temperature range starts at 0 for B, and its inverse function returns negative
        /// infinity for any compensated voltage below zero.
        /// </summary>
        public static readonly TC B = new TC("B", "B", -0.01, 13.83, 0, 1820, TC_B_TtoE, TC_B_EtoT);
        public static readonly TC K = new TC("K", "K", -8.49, 55.32, -270, 1372, TC_K_TtoE, TC_K_EtoT);
        public static readonly TC N = new TC("N", "N", -5.69, 47.81, -270, 1300, TC_N_TtoE, TC_N_EtoT);
        public static readonly TC E = new TC("E", "E", -12.89, 77.03, -270, 1000, TC_E_TtoE, TC_E_EtoT);
        public static readonly TC J = new TC("J", "J", -10.7, 70.12, -210, 1200, TC_J_TtoE, TC_J_EtoT);
        public static readonly TC T = new TC("T", "T", -8.3, 21.32, -270, 400, TC_T_TtoE, TC_T_EtoT);
        /// <summary>
        /// C, D, A and LR use inverse functions without range tests, so readings beyond their
        /// stored bounds are extrapolated rather than turned into infinities.
        /// </summary>
        public static readonly TC C = new TC("C", "C", 1, 37.22, 0, 2315, TC_C_TtoE, TC_C_EtoT);
        public static readonly TC D = new TC("D", "D", -1, 39.66, 0, 2320, TC_D_TtoE, TC_D_EtoT);
        public static readonly TC G = new TC("G", "G", -1, 39, 0, 2315, TC_G_TtoE, TC_G_EtoT);
        public static readonly TC L = new TC("L", "L", -10.84, 54, -200, 900, TC_L_TtoE, TC_L_EtoT);
        public static readonly TC U = new TC("U", "U", -7.76, 35, -200, 600, TC_U_TtoE, TC_U_EtoT);
        public static readonly TC LR = new TC("LR", "LR", 9.515, 66.55, -200, 800, TC_LR_TtoE, TC_LR_EtoT);
        public static readonly TC A = new TC("A", "A", -0.01, 33.65, 0, 2500, TC_A_TtoE, TC_A_EtoT);

        /// <summary>
        /// Linear type whose inverse ignores the reference argument; its name holds the micro sign
        /// and the degree Celsius sign, which a name passed to GetTCByName must match.
        /// </summary>
        public static readonly TC _10uVPerDegree = new TC("10μV/℃", "10μV/℃", -99, 99, -9999, 9999, TtoE10uVPerDegree, EtoT10uVPerDegree);

        /// <summary>
        /// Linear 1 mV per degree type with symmetric bounds of 9999 on both voltage and
        /// temperature.
        /// </summary>
        public static readonly TC _1mVPerDegree = new TC("1mV/℃", "1mV/℃", -9999, +9999, -9999, 9999, TtoE1mVPerDegree, EtoT1mVPerDegree);

        /// <summary>
        /// Private, so the public-only reflection scan in InnerTCs never lists it; it starts empty
        /// and is filled on the first read of InnerTCs.
        /// </summary>
        private static List<TC> innerTCs = new List<TC>();
    }
}
