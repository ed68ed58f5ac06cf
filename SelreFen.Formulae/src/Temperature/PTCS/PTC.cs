using System;
using SelreFen.Formulae.Calculator;

namespace SelreFen.Formulae.Temperature.PTCS
{
    /// <summary>
    /// PTC类热敏电阻
    /// </summary>
    public class PTC : TemperatureSensor
    {
        /// <summary>
        /// 参考温度Tn时的点阻值，也有用R25表示
        /// </summary>
        public double Rtn { get; set; }

        /// <summary>
        /// 参考温度，一般为25℃，也有取0或者50的
        /// </summary>
        public double Tn { get; set; }

        /// <summary>
        /// B值
        /// </summary>
        public double Bp { get; set; }

        /// <summary>
        /// 温度转B值
        /// </summary>
        public Func<double, double> TtoB = null;

        /// <summary>
        /// 正温度系数热敏电阻
        /// </summary>
        /// <param name="id">热敏电阻ID</param>
        /// <param name="sn">热敏电阻Serial Number</param>
        /// <param name="name">名称</param>
        /// <param name="officalName">官方名</param>
        /// <param name="temperatureUnitId">热电偶校准输出单位</param>
        /// <param name="eMin">量化电阻器阻值下限</param>
        /// <param name="eMax">量化电阻器阻值上限</param>
        /// <param name="tMin">测温范围最小值</param>
        /// <param name="tMax">测温范围最大值</param>
        /// <param name="Rtn">参考温度Tn时的点阻值，也有用R25表示</param>
        /// <param name="Tn">参考温度，一般为25℃，也有取0或者50的</param>
        /// <param name="Bp">B值</param>
        public PTC(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax, double tMin, double tMax,
            double Rtn, double Tn, double Bp)
            : base(id, sn, name, officalName, eMin, eMax, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.Rtn = Rtn;
            this.Tn = Tn;
            this.Bp = Bp;
        }

        /// <summary>
        /// 正温度系数热敏电阻
        /// </summary>
        /// <param name="id">热敏电阻ID</param>
        /// <param name="sn">热敏电阻Serial Number</param>
        /// <param name="name">名称</param>
        /// <param name="officalName">官方名</param>
        /// <param name="temperatureUnitId">热电偶校准输出单位</param>
        /// <param name="eMin">量化电阻器阻值下限</param>
        /// <param name="eMax">量化电阻器阻值上限</param>
        /// <param name="tMin">测温范围最小值</param>
        /// <param name="tMax">测温范围最大值</param>
        /// <param name="Rtn">参考温度Tn时的点阻值，也有用R25表示</param>
        /// <param name="Tn">参考温度，一般为25℃，也有取0或者50的</param>
        /// <param name="Bp">B值</param>
        /// <param name="TtoB">温度转B值方法</param>
        public PTC(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax, double tMin, double tMax,
            double Rtn, double Tn, double Bp, Func<double, double> TtoB)
            : this(id, sn, name, officalName, temperatureUnitId, eMin, eMax, tMin, tMax, Rtn, Tn, Bp)
        {
            // A null delegate leaves TtoB as null, so TtoR then uses the fixed Bp at every
            // temperature.
            if (TtoB != null) this.TtoB = TtoB;
        }


        /// <summary>
        /// 电阻计算温度
        /// </summary>
        /// <param name="ohm"></param>
        /// <returns></returns>
        public override double ConvertToTemperature(double ohm)
        {
            var result = RtoT(ohm, this.Rtn, this.Tn, this.Bp);
            // With a temperature-to-B delegate, B is taken again at each result until it settles.
            for (int i = 0; TtoB != null && i < 100; i++)
                result = RtoT(ohm, this.Rtn, this.Tn, TtoB(result - FixedPoints.AbsoluteZero));
            // Infinite or NaN results, for example from a zero or negative resistance through the
            // logarithm, are all reported as NaN.
            if (double.IsNaN(result)
                 || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result))
                return double.NaN;
            else
                return result;
        }
        /// <summary>
        /// 电阻计算温度
        /// </summary>
        /// <param name="ohm"></param>
        /// <returns></returns>
        public override double ConvertToTemperature(params double[] ohm)
        {
            // Only the first element is used; an empty array throws.
            return ConvertToTemperature(ohm[0]);
        }
        /// <summary>
        /// 温度计算电阻
        /// </summary>
        /// <param name="celsius"></param>
        /// <returns></returns>
        public override double ConvertToElectrical(double celsius)
        {
            var T = celsius;
            var result = TtoR(T, this.Rtn, this.Tn, this.Bp, this.TtoB);
            if (double.IsNaN(result)
                 || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result))
                return double.NaN;
            else
                return result;
        }
        /// <summary>
        /// 温度计算电阻
        /// </summary>
        /// <param name="celsius"></param>
        /// <returns></returns>
        public override double ConvertToElectrical(params double[] celsius)
        {
            return ConvertToElectrical(celsius[0]);
        }


        /// <summary>
        /// 电阻计算温度
        /// </summary>
        /// <param name="ohm"></param>
        /// <param name="Rtn"></param>
        /// <param name="Tn"></param>
        /// <param name="Bp"></param>
        /// <returns></returns>
        public static double RtoT(double ohm, double Rtn, double Tn, double Bp)
        {
            // Subtracting AbsoluteZero and adding it back cancels, so the result is ln(ohm / Rtn)
            // / Bp + Tn in Celsius; for ohm equal to Rtn it returns Tn.
            var C_inF = Math.Log(ohm / Rtn) / Bp + Tn - FixedPoints.AbsoluteZero;//原值为开尔文型，故减去FixedPoints.AbsoluteZero
            return (C_inF + FixedPoints.AbsoluteZero);//返回时将FixedPoints.AbsoluteZero加上
        }

        /// <summary>
        /// 温度计算电阻
        /// </summary>
        /// <param name="celsius"></param>
        /// <param name="Rtn"></param>
        /// <param name="Tn"></param>
        /// <param name="Bp"></param>
        /// <param name="TtoB">温度转B值方法</param>
        /// <returns></returns>
        public static double TtoR(double celsius, double Rtn, double Tn, double Bp, Func<double, double> TtoB)
        {
            // The delegate receives the temperature in kelvin, for example 25 °C becomes 298.15.
            var celsius_inF = celsius - FixedPoints.AbsoluteZero;
            var BpTemp = Bp;
            if (TtoB != null)
                BpTemp = TtoB(celsius_inF);
            // The exponent works with the kelvin difference, which equals celsius minus Tn; at
            // celsius equal to Tn it returns Rtn.
            return Rtn * Math.Exp(BpTemp * (celsius_inF - (Tn - FixedPoints.AbsoluteZero)));
        }

    }
}
