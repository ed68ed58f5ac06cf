/*
 * Converts between thermistor resistance and Celsius temperature with the Beta equation, from a
 * nominal resistance Rn at a nominal temperature Tn and a constant B. Constructors take a
 * resistance range directly, derive it from the temperature range by converting TMax and TMin, or
 * zero the coefficients for user-defined sensors. The instance conversions call the static RtoT
 * and TtoR, which shift Celsius by Celsius.AbsoluteZeroTemperature onto an absolute scale, and
 * report any non-finite result as NaN. Temperature to resistance can take B from an optional
 * per-temperature function, while resistance to temperature uses only the constant B. A static
 * list caches sensors registered by callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace SelreFen.Formulae.Temperature.NTCS
{
    /// <summary>
    /// 热敏电阻NTC常用公式
    /// T = 1/（ln(R/Rn) /B +1/Tn）
    /// 本类型的T，单位为K,Rn与R的阻值单位一致，
    /// 其中B值一定由厂商提供，Tn，Rn也是由厂商提供
    /// </summary>
   [ProtoContract]
    public class NTC : TemperatureSensor
    {
        #region Protected Members

        private double nominalResistance;
        private double nominalTemperature;
        private double bValue;
        #endregion

        #region Public Properties


        /// <summary>
        /// NTC的标称电阻值
        /// </summary>
        public double Rn
        {
            get { return nominalResistance; }
            set { nominalResistance = value; }
        }
        /// <summary>
        /// NTC的标称温度
        /// </summary>
        public double Tn
        {
            get { return nominalTemperature; }
            set { nominalTemperature = value; }
        }



        /// <summary>
        /// NTC的B(常量)值（Reference）
        /// </summary>
        public double B
        {
            get { return bValue; }
            set { bValue = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Optional function from Celsius temperature to B, passed to TtoR by ConvertToElectrical;
        /// while it is null the constant B is used, and ConvertToTemperature never reads it.
        /// </summary>
        public Func<double, double> TtoB = null;
        /// <summary>
        /// with temperatrue function
        /// </summary>
        /// <param name="TtoB">如果NTC的Ｂ值与温度存在折线或曲线关系，则可以函数表示</param>
        public NTC(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax, double tMin, double tMax, double Rn, double Tn, double B, Func<double, double> TtoB)
            : this(id, sn, name, officalName, temperatureUnitId, eMin, eMax, tMin, tMax, Rn, Tn, B)
        {
            // A null argument leaves the field null, so the sensor behaves like one built without
            // a function.
            if (TtoB != null) this.TtoB = TtoB;
        }

        public NTC(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax, double tMin, double tMax, double Rn, double Tn, double B)
            : base(id, sn, name, officalName, eMin, eMax, (int)PhysicalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
        {
            this.Rn = Rn;
            this.Tn = Tn;
            this.B = B;
        }

        /// <summary>
        /// 根据测温范围Temperature Span、量程最小值Tmin 和 量程最大值Tmax，计算得Rmin 和 Rmax，
        ///　电阻值的范围就确定为Rmin 和 Rmax 之间。
        /// </summary>
        public NTC(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax, double Rn, double Tn, double B)
            : base(id, sn, name, officalName, 0, 5.0E+006, (int)PhysicalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
        {
            this.Rn = Rn;
            this.Tn = Tn;
            this.B = B;
            // For a positive B resistance falls as temperature rises, so the lower resistance
            // bound comes from TMax and the upper one from TMin; Rn, Tn and B must already be set
            // for these calls.
            var tempEMin = ConvertToElectrical(TMax);
            var tempEMax = ConvertToElectrical(TMin);
            // A failed conversion (NaN or infinity) keeps the bound given to the base constructor,
            // 0 or 5.0E+006 ohm.
            EMin = double.IsNaN(tempEMin) || double.IsInfinity(tempEMin) ? 0 : tempEMin;
            EMax = double.IsNaN(tempEMax) || double.IsInfinity(tempEMax) ? 5.0E+006 : tempEMax;
        }


        /// <summary>
        /// Constructor for UserDefine
        /// </summary>
        /// <param name="elecUnitId">单位由用户决定</param>
        public NTC(string name, string officalName, int elecUnitId, double eMin, double eMax)
            : base(string.Empty, string.Empty, name, officalName, eMin, eMax, elecUnitId, double.MinValue, double.MaxValue, (int)PhysicalUnit.Celsius, false)
        {
            // User-defined sensors carry no Beta coefficients; the base gets the caller's
            // electrical unit, Celsius, and the full double range as temperature limits.
            Rn = 0;
            Tn = 0;
            B = 0;
        }
        #endregion

        /// <summary>
        /// 根据当前术语用于转换为温度
        /// </summary>
        public override double ConvertToTemperature(double ohm)
        {
            var result = RtoT(ohm, this.Rn, this.Tn, this.B);
            // Every non-finite result, such as the NaN that Math.Log gives for a negative
            // resistance, is reported as NaN.
            if (double.IsNaN(result) || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result)) return double.NaN;
            else
                return result;
        }

        public override double ConvertToTemperature(params double[] ohm)
        {
            // Only the first value is used; an empty array throws IndexOutOfRangeException.
            return ConvertToTemperature(ohm[0]);
        }

        /// <summary>
        /// 根据当前术语将温度转换为阻值
        /// </summary>
        public override double ConvertToElectrical(double celsius)
        {
            double T = celsius;
            double result = TtoR(T, this.Rn, this.Tn, this.B, TtoB);
            if (double.IsNaN(result) || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result))
                return double.NaN;
            else
                return result;
        }

        /// <summary>
        /// 取数组中的第一个温度值转换为阻值
        /// </summary>
        public override double ConvertToElectrical(params double[] celsius)
        {
            return ConvertToElectrical(celsius[0]);
        }

        #region　Functions
        /// <summary>
        /// 根据电阻R与NTC的常数B，计算温度T（摄氏度）
        /// <code>T = 1/(ln(R/Rn)/B + 1/Tn);</code>
        /// </summary>
        public static double RtoT(double ohm, double Rn, double Tn, double B)
        {
            // Solves the Beta equation on the absolute scale: Tn is shifted by
            // AbsoluteZeroTemperature, the reciprocal is taken, and the shift is undone to give
            // Celsius. Example: with Rn 2252, Tn 25 and ohm 2252, Math.Log(1) is 0, so the result
            // is 1/(1/(25 - shift)) + shift = 25.
            double Result = 1.0 / (Math.Log(ohm / Rn) / B + 1.0 / (Tn - Study.Formulae.Celsius.AbsoluteZeroTemperature));
            return Result + Study.Formulae.Celsius.AbsoluteZeroTemperature;
        }

        /// <summary>
        /// T是摄氏度
        /// </summary>
        public static double TtoR(double celsius, double Rn, double Tn, double B, Func<double, double> TtoB)
        {
            // Inverse of RtoT, R = Rn·exp(B·(1/T − 1/Tn)) with both temperatures on the absolute
            // scale; when TtoB is given, B comes from it at the Celsius input. At celsius equal to
            // Tn the exponent is 0 and the result is Rn.
            double T = celsius - Study.Formulae.Celsius.AbsoluteZeroTemperature;
            double result = B;
            if (TtoB != null) result = TtoB(celsius);
            return Rn * Math.Exp(result * (1 / T - 1 / (Tn - Study.Formulae.Celsius.AbsoluteZeroTemperature)));
        }
        #endregion

        /// <summary>
        /// Preset sensor with Rn 2252 ohm at Tn 25, B 3891, resistance limits -1 to 1665000 and
        /// temperature limits -80 to 150.
        /// </summary>
        public static readonly NTC YSI_44104 = new NTC(string.Empty, string.Empty, "YSI_44004", "YSI_44004", (int)PhysicalUnit.Celsius, -1, 1665000, -80, 150, 2252, 25, 3891);
        #region 用户自定义操作方法

        /// <summary>
        /// Shared by every caller in the process; UserNTCs hands out a copy, so changing that array
        /// does not change the cache.
        /// </summary>
        static List<TemperatureSensor> userNTCs = new List<TemperatureSensor>();
        /// <summary>
        /// 业务方缓存的NTCs
        /// </summary>
        public static TemperatureSensor[] UserNTCs
        {
            get { return userNTCs.ToArray(); }
        }

        /// <summary>
        /// 将尚未在缓存中的配置加入缓存，返回缓存数量
        /// </summary>
        public static int InitializeUserNTCList(params TemperatureSensor[] values)
        {
            // A null argument adds nothing and just returns the current count.
            if (values != null)
            {
                foreach (var ntc in values)
                {
                    // Contains uses the sensors' Equals, so a sensor equal to a cached one is
                    // skipped; the copy is rebuilt on each pass, so duplicates inside values are
                    // added only once.
                    if (!NTC.UserNTCs.Contains(ntc))
                    {
                        userNTCs.Add(ntc);
                    }
                }
            }
            return userNTCs.Count;
        }
        #endregion
    }
}
