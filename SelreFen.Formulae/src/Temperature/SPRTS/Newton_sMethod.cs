/*
 * Solves for the resistance ratio W whose residual against the stored ratio Wr is zero, using one
 * of two reference deviation functions: a polynomial in (W - 1) plus a d term around W660_323 for
 * the range above zero, or a4/b4 terms with a logarithm for the range below zero. Each public
 * solver hands a residual function and its analytic derivative to NonlinearEquation. Callers must
 * set the coefficients for the chosen range before solving. The constructors give those that a
 * range does not use the value zero.
 */
using SelreFen.Formulae.MathMethod;
using System;
namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// 牛顿法
    /// </summary>
    class Newton_sMethod
    {
        /// <summary>
        /// 三相点电阻比
        /// </summary>
        public double Wr { get; set; }

        /// <summary>
        /// 锡点电阻比
        /// </summary>
        public double W660_323 { get; set; }

        /// <summary>
        /// 各参考函数系数:0℃至锡，第一标定区
        /// </summary>
        public double a { get; set; }

        /// <summary>
        /// 各参考函数系数:0℃至锡，第二标定区
        /// </summary>
        public double b { get; set; }

        /// <summary>
        /// 各参考函数系数:0℃至锡，第三标定区
        /// </summary>
        public double c { get; set; }

        /// <summary>
        /// 各参考函数系数:0℃至锡，第四标定区
        /// </summary>
        public double d { get; set; }

        /// <summary>
        /// 各参考函数系数:零下
        /// </summary>
        public double a4 { get; set; }

        /// <summary>
        /// 各参考函数系数:零下
        /// </summary>
        public double b4 { get; set; }

        /// <summary>
        /// Above-zero setup: a4 and b4 are passed as 0f, a float literal widened to double, so
        /// FunctionWMinus reduces to Wr - W for an instance built this way.
        /// </summary>
        public Newton_sMethod(double Wr, double W660_323, double a, double b, double c, double d) : this(Wr, W660_323, a, b, c, d, 0f, 0f)
        {
        }

        /// <summary>
        /// Below-zero setup: W660_323 and a through d become zero, so FunctionWAboveZero reduces to
        /// Wr - W.
        /// </summary>
        public Newton_sMethod(double Wr, double a4, double b4) : this(Wr, 0f, 0f, 0f, 0f, 0f, a4, b4)
        {
        }

        public Newton_sMethod(double Wr, double W660_323, double a, double b, double c, double d, double a4, double b4)
        {
            this.Wr = Wr;
            this.W660_323 = W660_323;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.a4 = a4;
            this.b4 = b4;
        }

        /// <summary>
        /// 实际Wr转换到0以上
        /// </summary>
        /// <param name="W0"></param>
        /// <param name="N"></param>
        /// <param name="tol"></param>
        /// <param name="e">下山法控制常数</param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        public double WrToWAboveZero(double W0, int N, double tol, double e, out int iterations)
        {
            // A positive e selects the downhill Newton variant with e as its control constant;
            // zero or a negative e selects plain Newton iteration. Both start from W0 and are
            // given N, tol and the iteration count output.
            if (e > 0f)
                return NonlinearEquation.NewtonDownhillMethod(W0, N, tol, e, out iterations, FunctionWAboveZero, DerivedFuncWAboveZero);
            else
                return NonlinearEquation.NewtonIterativeMethod(W0, N, tol, out iterations, FunctionWAboveZero, DerivedFuncWAboveZero);
        }

        /// <summary>
        /// 实际Wr转换到0以下
        /// </summary>
        /// <param name="W0"></param>
        /// <param name="N"></param>
        /// <param name="tol"></param>
        /// <param name="e">下山法控制常数</param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        public double WrToWMinus(double W0, int N, double tol, double e, out int iterations)
        {
            if (e > 0f)
                return NonlinearEquation.NewtonDownhillMethod(W0, N, tol, e, out iterations, FunctionWMinus, DerivedFuncWMinus);
            else
                return NonlinearEquation.NewtonIterativeMethod(W0, N, tol, out iterations, FunctionWMinus, DerivedFuncWMinus);
        }

        private double FunctionWAboveZero(double W)
        {
            // Residual whose root is the sought W. With a = b = c = d = 0 it is Wr - W, so Wr =
            // 1.2 gives W = 1.2.
            return Wr - W + a * (W - 1) + b * Math.Pow(W - 1, 2) + c * Math.Pow(W - 1, 3) + d * Math.Pow(W - W660_323, 2);
        }

        private double DerivedFuncWAboveZero(double W)
        {
            // Exact derivative of FunctionWAboveZero, term by term: -1 + a + 2b(W-1) + 3c(W-1)^2 +
            // 2d(W-W660_323).
            return a - 1 + 2 * b * (W - 1) + 3 * c * Math.Pow(W - 1, 2) + 2 * d * (W - W660_323);
        }

        private double FunctionWMinus(double W)
        {
            // Math.Log needs W > 0: it returns -Infinity at 0 and NaN below 0, so iterates must
            // stay positive. At W = 1 the log term vanishes and f = Wr - 1.
            return Wr - W + a4 * (W - 1) + b4 * (W - 1) * Math.Log(W);
        }

        private double DerivedFuncWMinus(double W)
        {
            // Derivative of FunctionWMinus: the product rule on (W-1)ln W gives ln W + (W-1)/W. It
            // divides by W and equals a4 - 1 at W = 1.
            return -1 + a4 + b4 * Math.Log(W) + b4 * (W - 1) / W;
        }
    }
}
