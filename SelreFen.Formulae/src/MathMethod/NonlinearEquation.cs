/*
 * Finds a root of a one-variable function with Newton's method, taking the function and its
 * derivative as delegates, either plain or damped by halving the step. Both methods stop when two
 * successive iterates differ by less than tol and report the loop index at that point through
 * iterations, or N if they never do. They return NaN once an iterate becomes NaN or infinite.
 * Otherwise they return the last iterate, even without convergence.
 */
using System;
namespace SelreFen.Formulae.MathMethod
{
    public static class NonlinearEquation
    {
        /// <summary>
        /// 牛顿法解非线性方程
        /// </summary>
        /// <param name="x0">初始点</param>
        /// <param name="N">最大迭代次数(5)</param>
        /// <param name="tol">精度（0.0001）</param>
        /// <param name="iterations">实时迭代次数</param>
        /// <param name="FunctionW"></param>
        /// <param name="DerivedFuncW"></param>
        /// <returns></returns>
        public static double NewtonIterativeMethod(double x0,int N, double tol,out int iterations, Func<double, double> FunctionW, Func<double, double> DerivedFuncW)
        {

            double x1 = 0;
            iterations = N;
            for (int i = 0; i < N; i++)
            {
                // Example: f(x) = x² − 2 with x0 = 1 gives x1 = 1 − (−1)/2 = 1.5, then 1.41667.
                x1 = x0 - FunctionW(x0) / DerivedFuncW(x0);//牛顿迭代
                if (Math.Abs(x1-x0) < tol)//和不动点比较->精度
                {
                    iterations = i;
                    break;
                }
                x0 = x1;
                if (double.IsNaN(x1) || double.IsInfinity(x1)) return double.NaN;
            }
            return x1;
        }
        /// <summary>
        /// 下坡算法方法解方程方法
        /// </summary>
        /// <param name="x0">初始点</param>
        /// <param name="N">最大次数</param>
        /// <param name="tol">精度</param>
        /// <param name="e">t约束经验值</param>
        /// <param name="iterations">实时迭代次数</param>
        /// <param name="FunctionW"></param>
        /// <param name="DerivedFuncW"></param>
        /// <returns></returns>
        public static double NewtonDownhillMethod(double x0, int N, double tol, double e, out int iterations,
                                                  Func<double, double> FunctionW, Func<double, double> DerivedFuncW)
        {
            double x1 = 0;
            iterations = N;
            for (int i = 0; i < N; i++)
            {
                double t = 1;//初始值 t=1
                x1 = x0 - t * (FunctionW(x0) / DerivedFuncW(x0));
                // t is halved until |f| decreases or t drops to e or below; the last halved step
                // is kept even if |f| did not decrease.
                while (Math.Abs(FunctionW(x1)) >= Math.Abs(FunctionW(x0)) && t > e) //如果更新出现异常(不做下坡移)，并且t>e(使得算法可以继续执行)，反复执行
                {
                    t = t / 2;//如果Ft-1[f(x0)]小于等于Ft[f(x0)],用1/2Ft替换Ft继续计算
                    x1 = x0 - t * (FunctionW(x0) / DerivedFuncW(x0));
                }
                if (Math.Abs(x1 - x0) < tol)//和不动点比较->精度
                {
                    iterations = i;
                    break;
                }
                x0 = x1;
                if (double.IsNaN(x1) || double.IsInfinity(x1)) return double.NaN;
            }
            return x1;
        }
    }
}
