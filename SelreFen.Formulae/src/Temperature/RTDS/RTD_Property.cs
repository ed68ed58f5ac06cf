/*
 * Declares the shared bisection tolerance, and the per-instance reference resistance and
 * conversion delegates that the RTD constructors fill and the conversion methods read.
 */
using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// 表示温度计量之中所使用的传感器的参数类型，如Pt100;或者其他的传感器的电阻的类型名称
    /// </summary>
    public partial class RTD:TemperatureSensor
    {
        /// <summary>
        /// 获取或设置二分法计算时的容错值
        /// </summary>
        public static double ErrorTol 
        { 
            // Any value that is not positive, NaN included, reads back as 1E-6.
            get { return errorTol > 0 ? errorTol : 1E-6; }
            set { errorTol = value; }
        }

        /// <summary>
        /// 电阻的参考电阻R0
        /// </summary>
        public double R0 { get; protected set; }



        #region RtoTFunc definition

        /// <summary>
        /// 根据阻值(ohms)和参考阻值(ohms)计算温度值（℃）的匿名方法
        /// </summary>
        protected Func<double, double, double> RtoTFunc = null;
        #endregion

        #region TtoRFunc definition

        /// <summary>
        /// 根据温度值(℃)和参考阻值(ohms)计算阻值(ohms)的匿名方法
        /// </summary>
        protected Func<double, double, double> TtoRFunc = null;
        #endregion
    }
}
