using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// 工业铂电阻
    /// </summary>
    public class RTDIndustry : RTD
    {
        /// <summary>
        /// 电阻温度系数A
        /// </summary>
        public double A { get; protected set; }
        /// <summary>
        /// 电阻温度系数B
        /// </summary>
        public double B { get; protected set; }
        /// <summary>
        /// 电阻温度系数C
        /// </summary>
        public double C { get; protected set; }
        /// <summary>
        /// 电阻最小值
        /// </summary>
        public override double EMin
        {
            // Derived on every read from the temperature limit through the resistance delegate, so
            // the eMin passed to the constructor is not what this property returns.
            get { return ConvertToElectrical(TMin); }
        }
        /// <summary>
        /// 电阻最大值
        /// </summary>
        public override double EMax
        {
            get { return ConvertToElectrical(TMax); }
        }

        /// <summary>
        /// ctor 工业热电阻模型
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="officalName">官方名</param>
        /// <param name="r0">0℃时的电阻值</param>
        /// <param name="a">电阻温度系数A</param>
        /// <param name="b">电阻温度系数B</param>
        /// <param name="c">电阻温度系数C，绝大部分的C为0</param>
        /// <param name="eMin">电阻最小值</param>
        /// <param name="eMax">电阻最大值</param>
        /// <param name="tMin">最小测温值</param>
        /// <param name="tMax">最大测温值</param>
        /// <param name="toTemperatureFunc">阻值转温度计算委托</param>
        /// <param name="toResistanceFunc">温度转阻值计算委托</param>
        internal RTDIndustry(string name, string officalName, double r0, double a, double b, double c, double eMin, double eMax,
            double tMin, double tMax, Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : base(string.Empty, string.Empty, name, officalName, r0, eMin, eMax, tMin, tMax,
            toTemperatureFunc, toResistanceFunc)
        {
            A = a;
            B = b;
            C = c;
        }

        /// <summary>
        /// 比较两个工业铂电阻对象是否一致
        /// </summary>
        /// <param name="obj">另一个工业铂电阻对象</param>
        /// <returns>True一致，False不一致</returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as RTDIndustry;
            if (obj == this)
            {
                return true;
            }
            else if (rhs != null)
            {
                // Names match ignoring case; R0 is compared after truncating to six decimal
                // places, so values that differ only past the sixth decimal count as equal, while
                // A, B and C must match exactly.
                return string.Equals(rhs.Name, this.Name, StringComparison.OrdinalIgnoreCase)
                    && (int)(this.R0 * Math.Pow(10, 6)) == (int)(rhs.R0 * Math.Pow(10, 6))
                    && object.Equals(this.A, rhs.A)
                    && object.Equals(this.B, rhs.B)
                    && object.Equals(this.C, rhs.C);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///阻值计算温度
        /// </summary>
        /// <param name="ohm"></param>
        /// <returns></returns>
        public override double ConvertToTemperature(double ohm)
        {
            // The conversion is delegated to the function handed in at construction, always fed
            // with this instance's R0.
            return RtoTFunc(ohm, R0);
        }

        /// <summary>
        /// 阻值计算温度
        /// </summary>
        /// <param name="ohm">回路阻值[0]为被测值，[1]为导线当作温度源的阻值</param>
        /// <returns></returns>
        public override double ConvertToTemperature(params double[] ohm)
        {
            // Only the first element is used; an empty array throws IndexOutOfRangeException.
            return ConvertToTemperature(ohm[0]);
        }

        /// <summary>
        /// 温度计算电阻
        /// </summary>
        /// <param name="celsius"></param>
        /// <returns></returns>
        public override double ConvertToElectrical(double celsius)
        {
            return TtoRFunc(celsius, R0);
        }

        /// <summary>
        ///温度计算电阻
        /// </summary>
        /// <param name="celsius"></param>
        /// <returns></returns>
        public override double ConvertToElectrical(params double[] celsius)
        {
            return ConvertToElectrical(celsius[0]);
        }
    }
}
