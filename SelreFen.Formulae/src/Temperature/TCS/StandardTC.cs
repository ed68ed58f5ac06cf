/*
 * Models a standard thermocouple as a reference thermocouple (BaseTC) plus a deviation learned
 * from calibration points, where SensorParameter maps a temperature in °C to the emf measured
 * there. StandardTC_S fits a quadratic deviation a + b·t + c·t² through three calibration points.
 * StandardTC_B keeps one deviation per point (GEA) and picks or interpolates between them. In
 * both, ConvertToElectrical adds the deviation to BaseTC's emf, and emf-to-temperature conversion
 * inverts that by bisection seeded with BaseTC's own inverse. The two-argument overloads treat the
 * second value as the reference-junction temperature.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    ///     標準熱電偶
    /// </summary>
    public abstract class StandardTC : TemperatureSensor
    {
        #region 溫度固定點(℃)

        /// <summary>
        ///     鋅固定點(℃)
        /// </summary>
        public const double Zn_T_C = 419.527;

        /// <summary>
        ///     鋁固定點(℃)
        /// </summary>
        public const double Al_T_C = 660.323;

        /// <summary>
        ///     銅固定點(℃)
        /// </summary>
        public const double Cu_T_C = 1084.62;

        /// <summary>
        ///     銻固定點(℃)
        /// </summary>
        public const double Sb_T_C = 630.63;

        #endregion

        #region 公差

        /// <summary>
        ///     誤差容許值(預設值=1E-9)
        /// </summary>
        public static double ErrorTol
        {
            // Static, so one tolerance is shared by every instance; zero or negative values read
            // back as 1E-9.
            get { return errorTol > 0 ? errorTol : 1E-9; }
            set { errorTol = value; }
        }

        /// <summary>
        ///     感測參數
        /// </summary>
        public Dictionary<double, double> SensorParameter
        {
            get { return _sensorParameter; }
            set { _sensorParameter = value; }
        }

        public TC BaseTC { get; set; }

        #endregion

        #region PrivateMember

        private Dictionary<double, double> _sensorParameter = new Dictionary<double, double>();

        private static double errorTol = 1E-9;

        #endregion

        #region ctor & function

        /// <summary>
        /// Id and Sn are set here rather than passed to the base constructor. sensorParam is kept
        /// as given, so a null stays null.
        /// </summary>
        public StandardTC(string id, string sn, string name, TC tc,
            Dictionary<double, double> sensorParam)
            : base(name, tc.OfficalName, tc.EMin, tc.EMax, tc.ElectricalUnitId, tc.TMin, tc.TMax,
                tc.TemperatureUnitId, tc.IsTemperatureConvertible)
        {
            Id = id;
            Sn = sn;
            BaseTC = tc;
            SensorParameter = sensorParam;
        }


        /// <summary>
        /// Inverts ConvertToElectrical by bisection. The reference-junction emf is added first so
        /// that vo is the emf against 0 °C, and BaseTC's inverse gives a starting guess. The root
        /// is bracketed in the 10-degree span above the guess or, failing that, the span below;
        /// with no sign change in either, the result is NaN. For example, f(100) &lt; 0 and f(110)
        /// &gt; 0 brackets [100, 110], and the first midpoint is 105. Here tol limits the bracket
        /// half-width in °C, and the loop stops early on an exact zero.
        /// </summary>
        protected virtual double StandardTCEtoTemp(double elecParam, double cjcCelsius, double tol)
        {
            const int max_Lamda = 10000;
            double vo = elecParam + ConvertToElectrical(cjcCelsius);
            double workT = BaseTC.ConvertToTemperature(vo);
            double oldFVal = ConvertToElectrical(workT) - vo;
            double computedValue1;
            double computedValue2;
            double oldDFVal = ConvertToElectrical(workT + 10) - vo;
            const double deltaX = 10.0;
            double x1, x2;
            if (oldFVal * oldDFVal >= 0)
            {
                computedValue1 = ConvertToElectrical(workT - deltaX) - vo;
                if (oldFVal * computedValue1 <= 0)
                {
                    x1 = workT - deltaX;
                    x2 = workT;
                }
                else
                {
                    return double.NaN;
                }
            }
            else
            {
                x1 = workT;
                x2 = workT + deltaX;
            }

            computedValue1 = ConvertToElectrical(x1) - vo;
            computedValue2 = ConvertToElectrical(x2) - vo;
            double tX = double.NaN;
            // computedValue1 is never refreshed. x1 only moves to a midpoint whose f has the same
            // sign, so the sign test against the starting value stays valid.
            for (int lamda = 1; lamda < max_Lamda; lamda++)
            {
                tX = (x1 + x2) / 2.0;
                double computedValue3 = ConvertToElectrical(tX) - vo;
                if (computedValue3 == 0 || ((((x2 - x1) / 2.0)) < tol))
                {
                    break; // Solution found
                }
                if ((computedValue1 * computedValue3) < 0)
                    x2 = tX; // Solution is between x1 and x3 now
                else
                    x1 = tX; // Solution is between x2 and x3 now
            }

            return tX;
        }

        #endregion
    }

    /// <summary>
    ///     特定式
    /// </summary>
    public class StandardTC_S : StandardTC
    {
        public StandardTCType STCType { get; set; }

        public double a { get; set; }
        public double b { get; set; }
        public double c { get; set; }

        #region ctor

        public StandardTC_S(string id, string sn, string name, TC tc,
            Dictionary<double, double> sensorParam, StandardTCType stcType) :
            base(id, sn, name, tc, sensorParam)
        {
            STCType = stcType;

            // Solves for a, b and c so that a + b·t + c·t² equals the measured-minus-BaseTC emf at
            // the first three keys as enumerated. With fewer than three keys, or if elimination
            // fails, a, b and c keep their default of zero.
            if (SensorParameter != null && SensorParameter.Keys.Count >= 3)
            {
                // Dictionary has at least 3 keys, use the first 3 key values to quadratic fit
                double deltaV1 = 0, deltaV2 = 0, deltaV3 = 0;
                var keys = SensorParameter.Keys.ToList();
                deltaV1 = SensorParameter[keys[0]] - BaseTC.ConvertToElectrical(keys[0]);
                deltaV2 = SensorParameter[keys[1]] - BaseTC.ConvertToElectrical(keys[1]);
                deltaV3 = SensorParameter[keys[2]] - BaseTC.ConvertToElectrical(keys[2]);

                // Each row is [1, t, t²] for one calibration temperature, so the system is A·[a,
                // b, c] = B.
                double[,] A = new double[3, 3]{
                    {1.0, 0, 0},
                    {1.0, 0, 0},
                    {1.0, 0, 0}
                };
                A[0, 1] = keys[0];
                A[0, 2] = keys[0] * keys[0];
                A[1, 1] = keys[1];
                A[1, 2] = keys[1] * keys[1];
                A[2, 1] = keys[2];
                A[2, 2] = keys[2] * keys[2];
                double[,] B = new double[3, 1]{
                    {deltaV1},
                    {deltaV2},
                    {deltaV3}
                };
                double[] x;
                if (MathMethod.Matrix.GaussEliminationMethod(A, B, 3, 3, out x) && x != null && x.Length >= 3)
                {
                    a = x[0];
                    b = x[1];
                    c = x[2];
                }
            }
        }

        /// <summary>
        /// Chains with a null dictionary so the fit is skipped, then stores the given coefficients.
        /// It builds calibration points at the zinc, aluminium and copper fixed points as BaseTC's
        /// emf plus the quadratic deviation there.
        /// </summary>
        public StandardTC_S(string id, string sn, string name, TC tc,
            double a, double b, double c) : this(id, sn, name, tc, null, StandardTCType.A_B_C)
        {
            this.a = a;
            this.b = b;
            this.c = c;

            if (SensorParameter == null)
                SensorParameter = new Dictionary<double, double>();
            double[] keys = { Zn_T_C, Al_T_C, Cu_T_C };
            foreach (var key in keys)
            {
                SensorParameter[key] = BaseTC.ConvertToElectrical(key) + a + b * key + c * System.Math.Pow(key, 2);
            }
        }

        #endregion

        #region Function

        public override double ConvertToTemperature(double elecParam)
        {
            return StandardTCEtoTemp(elecParam, 0, ErrorTol);
        }
        /// <summary>
        /// A second value is the reference-junction temperature, which StandardTCEtoTemp converts
        /// back to emf and adds.
        /// </summary>
        public override double ConvertToTemperature(params double[] value)
        {
            if (value.Length > 1)
                return StandardTCEtoTemp(value[0], value[1], ErrorTol);
            else
                return ConvertToTemperature(value[0]);
        }

        /// <summary>
        /// maxKey ends up holding the smallest calibration temperature, since the test keeps
        /// smaller keys. Below 0 °C the BaseTC emf is returned unchanged. From 0 °C up to that key,
        /// the measured deviation there is scaled linearly from zero, so halfway to the key adds
        /// half of it. At or above that key, or when there are no points, the quadratic deviation
        /// is added.
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            double maxKey = double.NaN;
            double maxvalue = double.NaN;
            foreach (var key in SensorParameter)
            {
                if (double.IsNaN(maxKey) || key.Key < maxKey)
                {
                    maxKey = key.Key;
                    maxvalue = key.Value;
                }
            }

            if (celsius < 0)
            {
                return BaseTC.ConvertToElectrical(celsius);
            }
            else if (!double.IsNaN(maxKey) && (celsius < maxKey) && (celsius >= 0))
            {
                var val = BaseTC.ConvertToElectrical(maxKey);
                return BaseTC.ConvertToElectrical(celsius) + celsius * (maxvalue - val) / maxKey;
            }
            else
            {
                return BaseTC.ConvertToElectrical(celsius) + (celsius * celsius * c) + (celsius * b) + a;
            }
        }
        /// <summary>
        /// With two values this is the emf of a junction at value[0] measured against a reference
        /// at value[1].
        /// </summary>
        public override double ConvertToElectrical(params double[] value)
        {
            if (value.Length > 1)
            {
                return ConvertToElectrical(value[0]) - ConvertToElectrical(value[1]);
            }
            else
                return ConvertToElectrical(value[0]);
        }
        #endregion
    }

    /// <summary>
    ///     搭配校正紀錄
    /// </summary>
    public class StandardTC_B : StandardTC
    {
        #region member

        private double[] _gEA;

        /// <summary>
        ///     配對誤差
        /// </summary>
        public double[] GEA
        {
            get { return _gEA; }
            set { _gEA = value; }
        }

        #endregion Member

        #region ctor

        /// <summary>
        /// Each GEA entry is the measured emf minus BaseTC's emf at the same key, in the keys'
        /// enumeration order, and ConvertToElectrical reuses that order by index. With no points
        /// GEA stays null.
        /// </summary>
        public StandardTC_B(string id, string sn, string name, TC tc,
            Dictionary<double, double> sensorParam) :
            base(id, sn, name, tc, sensorParam)
        {
            GEA = null;
            if (SensorParameter != null && SensorParameter.Keys.Count > 0)
            {
                GEA = new double[SensorParameter.Count];
                var keys = SensorParameter.Keys.ToList();
                for (int i = 0; i < keys.Count; i++)
                {
                    GEA[i] = SensorParameter[keys[i]] - BaseTC.ConvertToElectrical(keys[i]);
                }
            }
        }

        #endregion

        #region

        /// <summary>
        /// Picks the deviation by walking the keys in enumeration order. At or below key+30 the
        /// point's own deviation is used. Between key+30 and key+70 it blends linearly toward the
        /// next point's deviation across 40 degrees, so with keys 419.527 and 660.323 a temperature
        /// of 469.527 gets the average of the two. Beyond the last key the last deviation applies.
        /// Without GEA, or when BaseTC returns NaN, the result is NaN.
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            var rValue = double.NaN;

            if (GEA != null && GEA.Length > 0)
            {
                double workDelta1 = 0;
                double workDelta2 = 0;
                double[] keys = SensorParameter.Keys.ToArray();
                for (int i = 0; i < keys.Length; i++)
                {
                    if (celsius <= keys[i] + 30.0)
                    {
                        if (i == 0)
                        {
                            // Below the first key minus 300, the first deviation is scaled down
                            // toward zero. It uses (celsius − 23)/(key − 23) from 23 °C upward and
                            // celsius/key below that, so both 23 °C and 0 °C add nothing;
                            // workDelta1 is always 0 here.
                            if (celsius <= (keys[i] + 30) && celsius >= (keys[i] - 300))
                                workDelta2 = GEA[i];
                            else
                            {
                                if (celsius >= 23)
                                    workDelta2 = ((GEA[i] - workDelta1) * ((celsius - 23) / (keys[i] - 23)));
                                else
                                    workDelta2 = (GEA[i] * celsius / keys[i]);
                            }
                        }
                        else
                            workDelta2 = GEA[i];
                        break;
                    }

                    if (celsius > (keys[i] + 30.0) && celsius < (keys[i] + 70.0))
                    {
                        if (i == keys.Length - 1)
                            workDelta2 = GEA[i];
                        else
                            workDelta2 = GEA[i] + ((GEA[i + 1] - GEA[i]) * ((celsius - (keys[i]) - 30.0) / (40.0)));
                        break;
                    }
                    if (i == keys.Length - 1)
                        workDelta2 = GEA[i];
                }

                rValue = BaseTC.ConvertToElectrical(celsius);
                if (!double.IsNaN(rValue))
                    return rValue + workDelta2;
            }
            return rValue;
        }
        public override double ConvertToElectrical(params double[] value)
        {
            if (value.Length > 1)
                return ConvertToElectrical(value[0]) - ConvertToElectrical(value[1]);
            else
                return ConvertToElectrical(value[0]);
        }
        /// <summary>
        /// Searches by bisection on this sensor's ConvertToElectrical, starting from a ±20-degree
        /// bracket around BaseTC's inverse. Here ErrorTol limits the emf residual rather than the
        /// bracket width, and at most 101 passes are made.
        /// </summary>
        public override double ConvertToTemperature(double elecParam)
        {
            var rValue = double.NaN;

            if (GEA != null && GEA.Length > 0)
            {
                // A reading more than 0.002 below the sensor's lowest emf returns a fixed 25 °C
                // rather than searching.
                if (elecParam <= EMin - 0.002)
                {
                    return 25.0;
                }
                double sTemp = BaseTC.ConvertToTemperature(elecParam);
                int lamda = 0;
                double x1 = sTemp - 20.0;
                double x2 = sTemp + 20.0;
                double x3 = sTemp;
                double oX1 = ConvertToElectrical(x1);
                double oX2 = ConvertToElectrical(x2);
                double oXTemp = ConvertToElectrical(x3) - elecParam;
                try
                {
                    // If the starting guess already meets the tolerance, the loop is skipped and
                    // sTemp is returned.
                    while (lamda <= 100 && Math.Abs(oXTemp) > ErrorTol && (oXTemp != 0))
                    {
                        x3 = (x1 + x2) / 2.0;
                        oXTemp = ConvertToElectrical(x3) - elecParam;
                        oX1 = ConvertToElectrical(x1) - elecParam;
                        oX2 = ConvertToElectrical(x2) - elecParam;
                        if (oXTemp * oX1 < 0)
                            x2 = x3;
                        else
                            x1 = x3;
                        lamda++;

                        // If f has the same sign at both ends and at the midpoint, the root is not
                        // bracketed. The bracket is then rebuilt around the starting guess with a
                        // half-width of 20 times the pass count.
                        if ((oXTemp > 0 && oX1 > 0 && oX2 > 0) || (oXTemp < 0 && oX1 < 0 && oX2 < 0))
                        {
                            x1 = sTemp - (20 * lamda);
                            x2 = sTemp + (20 * lamda);
                        }
                    }
                    // Running out of passes is accepted only when the bracket has collapsed so far
                    // that its midpoint equals an end; otherwise the result is NaN.
                    if (lamda > 100)
                    {
                        x3 = (x1 + x2) / 2.0;
                        if (x3 == x1 || x3 == x2)
                            rValue = x3;
                        else
                            rValue = double.NaN;
                    }
                    else
                        rValue = x3;
                }
                catch (Exception)
                {
                    return double.NaN;
                }
                return rValue;
            }
            else
                return rValue;
        }
        /// <summary>
        /// With a reference-junction temperature this uses the base class search, not the GEA
        /// bisection above.
        /// </summary>
        public override double ConvertToTemperature(params double[] value)
        {
            if (value.Length > 1)
                return StandardTCEtoTemp(value[0], value[1], ErrorTol);
            else
                return ConvertToTemperature(value[0]);
        }
        #endregion Function
    }
}
