/*
 * Provides static dense-matrix routines for fitting polynomials by least squares and for scalar
 * root finding. ITest builds the normal equations AᵀA·x = Aᵀb with matrixTransport and matrixMul,
 * then solves them with Gauss elimination, which never swaps rows. Separately, maqr factors a tall
 * matrix in place as Q·R with Householder reflections, and gmqr uses that factorization to solve a
 * least-squares system by forming Qᵀb and back-substituting through R. NewtonIterativeMethod is
 * independent of the others, and no state is shared between calls.
 */
using System;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public class Matrix
    {
        #region 矩阵转置
        /// <summary>
        /// Replaces whatever matrixT referred to with a new column-by-row array. For example, a 3×2
        /// input gives a 2×3 result with matrixT[1,0] = matrix[0,1].
        /// </summary>
        private static void matrixTransport(double[,] matrix, ref double[,] matrixT, int row, int column)
        {
            matrixT = new double[column, row];
            for (int i = 0; i < column; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    matrixT[i, j] = matrix[j, i];
                }
            }
        }
        #endregion

        #region 矩阵乘法
        /// <summary>
        /// C is allocated before the dimension check, so it is assigned even when false is
        /// returned. Entries are filled for i &lt; rowA and j &lt; columnB, summing over k &lt;
        /// columnA, so columnA acts as the shared inner dimension. With ITest's arguments C is
        /// column by row, and only its leading column-by-column block is written and later read.
        /// </summary>
        private static bool matrixMul(double[,] A, double[,] B, out double[,] C, int rowA, int columnB, int columnA)
        {
            C = new double[rowA, columnA];
            if (A.GetLength(1) != B.GetLength(0))
            {
                return false;
            }
            for (int i = 0; i < rowA;  i++)
            {
                for (int j = 0; j < columnB; j++)
                {
                    C[i, j] = 0.0;
                    for (int k = 0; k < columnA; k++)
                    {
                        C[i, j] += A[i, k] * B[k, j];
                    }
                }
            }
            return true;
        }

        #endregion

        #region 高斯消去法
        /// <summary>
        /// 高斯消去法
        /// </summary>
        /// <param name="a">矩阵</param>
        /// <param name="b">列向量</param>
        /// <param name="rowA">矩阵行数</param>
        /// <param name="colA">矩阵列数</param>
        /// <param name="X">解</param>
        /// <returns></returns>
        private static bool Gauss(double[,] a, double[,] b, int rowA, int colA, out double[] X)
        {
            // Works on copies a1 and b1, so the caller's arrays stay unchanged. Only the first
            // column of b is used.
            X = new double[0];
            double[,] a1 = new double[rowA, colA];
            double[] b1 = new double[rowA];
            int M = rowA; // 行数
            int N = colA; // 列数

            for (int i = 0; i < M; i++)
            {
                for (int j = 0; j < N; j++)
                    a1[i, j] = a[i, j];
            }
            for (int i = 0; i < M; i++)
                b1[i] = b[i, 0];

            // 首先对矩阵进行三角化
            for (int i = 0; i < M; i++)
            {
                // Each diagonal entry becomes a divisor, so a zero on the starting diagonal fails
                // the solve.
                if (a1[i, i] == 0)
                {
                    return false;
                }
            }

            double[] cArray = new double[M];
            // For each pivot row k, multiplier c = a1[i,k]/a1[k,k] subtracts row k from the rows
            // below it, applying the same step to b1. For example, [2 1 | 5] and [4 3 | 11] give c
            // = 2, and the second row becomes [0 1 | 1].
            for (int k = 0; k < M - 1; k++)
            {
                for (int i = k + 1; i < M; i++)
                    cArray[i] = a1[i, k] / a1[k, k];  //首先计算出cArray

                for (int i = k + 1; i < M; i++)
                {
                    for (int j = 0; j < M; j++)
                        a1[i, j] = a1[i, j] - cArray[i] * a1[k, j];
                    b1[i] = b1[i] - cArray[i] * b1[k];
                }
            }

            // 回代求解
            X = new double[M];
            // Back substitution runs from the last row upward. Continuing the example, X[1] = 1/1
            // = 1 and X[0] = (5 − 1·1)/2 = 2.
            X[M - 1] = b1[M - 1] / a1[M - 1, M - 1];

            for (int i = M - 2; i >= 0; i--)
            {
                double sum = 0;
                for (int j = i + 1; j < M; j++)
                {
                    sum += a1[i, j] * X[j];
                }
                X[i] = (b1[i] - sum) / a1[i, i];
            }

            return true;
        }
        #endregion

        #region 范数法 对线性回归方程进行最小二乘法 矩阵解 适用于多项式
        ///范数法 当反映地温与SPRT电阻的线性关系不明显时，可用多项式来近似反映地温与SPRT电阻关系
        public static bool ITest(double[,] A, double[] B, out double[] result)
        {
            // Each row of A is one sample's design row, and B holds the sample values. Worked
            // example: rows [1,x] for x = 0, 1, 2 with B = 1, 3, 5 give ATA [[3,3],[3,5]] and ATB
            // [9,13]. The solution is 1 and 2, which is y = 1 + 2x.
            result = new double[A.GetLength(1)];
            double[,] AT = new double[0, 0];
            double[,] ATA = new double[0, 0];
            double[,] B1 = new double[B.Length, 1];
            for (int i = 0; i < B.Length; i++)
            {
                B1[i, 0] = B[i];
            }
            double[,] ATB = new double[A.GetLength(1), 1];
            //矩阵行列
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            //矩阵转置并乘法
            matrixTransport(A, ref AT, row, column);
            matrixMul(AT, A, out ATA, column, column, row);
            matrixMul(AT, B1, out ATB, column, 1, row);
            //Gauss解
            if (!Gauss(ATA, ATB, column, column, out double[] re))
            {
                return false;
            }
            for (int i = 0; i < re.Length; i++)
            {
                result[i] = re[i];
            }
            return true;
        }
        #endregion

        #region docin: 奇异解
        #region Householder正交变换求解线性方程组

        #region Householder正交变换
        /// <summary>
        /// Householder正交变换
        /// </summary>
        /// <param name="a"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public static bool maqr(double[,] a, int row, int col, out double[,] q)
        {
            // Needs row ≥ col. On success, a's upper triangle holds R with zeros below the
            // diagonal, and q holds an orthogonal Q with original a = Q·R.
            q = new double[row, row];
            if (row < col)
                return false;
            else
            {
                int i, j, k;
                for (i = 0; i <= row - 1; i++)
                    for (j = 0; j <= row - 1; j++)
                        if (i == j)
                            q[i, j] = 1;
                        else
                            q[i, j] = 0;
                // A square matrix needs no reflection for its last column, so only col−1 steps
                // run.
                if (row == col)
                    k = col - 1;
                else
                    k = col;

                int k1;
                double tg, h, v, beta, v1, v2;
                v2 = 0;



                for (k1 = 0; k1 <= k - 1; k1++)
                {
                    {
                        // The column is scaled by its largest magnitude before squaring, to keep
                        // the sum of squares in range. h then becomes the column norm, with its
                        // sign chosen opposite to a[k1,k1] so that a[k1,k1] − h does not cancel.
                        tg = 0;
                        for (i = k1; i <= row - 1; i++)
                        {
                            v = Math.Abs(a[i, k1]);
                            if (v > tg)
                                tg = v;
                        }
                        h = 0;
                        for (i = k1; i <= row - 1; i++)
                        {
                            v1 = a[i, k1] / tg;
                            h += v1 * v1;
                        }
                    }

                    if (a[k1, k1] > 0)
                    {
                        tg = -tg;
                    }
                    h = tg * Math.Sqrt(h);
                    // A norm negligible against 1 counts as a zero column and returns false. a and
                    // q have already been changed by earlier steps.
                    if (Math.Abs(h) + 1 == 1)
                        return false;
                    // Since ‖x − h·e‖² = 2h(h − x₁), dividing by tg makes the vector stored in
                    // column k1 unit length, so the reflection is I − 2uuᵀ.
                    tg = Math.Sqrt(2 * h * (h - a[k1, k1]));
                    if (tg + 1 != 1)
                    {
                        a[k1, k1] = (a[k1, k1] - h) / tg;

                        for (i = k1 + 1; i <= row - 1; i++)
                        {
                            a[i, k1] = a[i, k1] / tg;

                        }
                        for (j = 0; j <= row - 1; j++)
                        {
                            v2 = 0;
                            for (i = k1; i <= row - 1; i++)
                                v2 += a[i, k1] * q[i, j];
                            for (i = k1; i <= row - 1; i++)
                            {
                                q[i, j] = q[i, j] - 2 * v2 * a[i, k1];
                            }
                        }
                        for (j = k1 + 1; j <= col - 1; j++)
                        {
                            v2 = 0;
                            for (i = k1; i <= row - 1; i++)
                                v2 += a[i, k1] * a[i, j];
                            for (i = k1; i <= row - 1; i++)
                            {
                                a[i, j] = a[i, j] - 2 * v2 * a[i, k1];
                            }
                        }

                        // The reflection maps the column to h·e, so writing h and zeros overwrites
                        // the stored vector with the reflected column.
                        a[k1, k1] = h;
                        for (i = k1 + 1; i <= row - 1; i++)
                            a[i, k1] = 0;
                    }
                    else continue;
                }
                // The loop built q as the product of reflections applied on the left. Transposing
                // that product gives Q.
                for (i = 0; i <= row - 2; i++)
                    for (j = i + 1; j <= row - 1; j++)
                    {
                        beta = q[i, j];
                        q[i, j] = q[j, i];
                        q[j, i] = beta;
                    }
                return true;
            }
        }
        #endregion

        #region 求Householder变换后的矩阵
        /// <summary>
        /// 求Householder变换后的矩阵
        /// </summary>
        /// <param name="a">变换的矩阵</param>
        /// <param name="m">变换矩阵的行数</param>
        /// <param name="n">变换矩阵的列数</param>
        /// <param name="b">b=alb2,alb3即是变换后的矩阵</param>
        /// <returns></returns>
        public static bool gmqr(double[,] a, int m, int n, double[] b, out double[,] q, out double[] result)
        {
            /*  求Householder变换后的矩阵  */

            double[] y = new double[n];
            // Overwrites both inputs. a becomes R, and the first n entries of b receive the
            // solution, which is also copied to result. y holds the first n entries of Qᵀb, since
            // q[j,i] reads Q transposed.
            result = new double[n];
            bool f = maqr(a, m, n, out q);
            if (!f)
            {
                return false;
            }

            for (int i = 0; i <= n - 1; i++)
            {
                double s = 0;
                for (int j = 0; j <= m - 1; j++)
                {
                    s = s + q[j, i] * b[j];
                }
                y[i] = s;
            }
            b[n - 1] = y[n - 1] / a[n - 1, n - 1];
            for (int i = n - 2; i >= 0; i--)
            {
                double s = 0;
                for (int j = i + 1; j <= n - 1; j++)
                {
                    s = s + a[i, j] * b[j];
                }
                b[i] = (y[i] - s) / a[i, i];
            }

            for (int i = 0; i < n; i++)
            {
                result[i] = b[i];
            }
            return true;
        }
        #endregion
        #endregion

        #region newton迭代法 by docin

        /// <summary>
        /// 牛顿迭代法
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="N"></param>
        /// <param name="tol"></param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        public static double NewtonIterativeMethod(double x0, int N, double tol, out int iterations, Func<double, double> FunctionW, Func<double, double> DerivedFuncW)
        {
            // Applies x ← x − f(x)/f′(x). It returns the first iterate within tol of its
            // predecessor; if none is found in N steps, it returns the last iterate with
            // iterations = N. If N ≤ 0, it returns 0. Example: f(x) = x² − 2 from x0 = 1 gives
            // 1.5, then 1.4167, and so on.
            double Result_0 = 0;
            iterations = N;
            for (int i = 0; i < N; i++)
            {
                Result_0 = x0 - (FunctionW(x0)) / DerivedFuncW(x0);
                if (Math.Abs(Result_0 - x0) < tol)
                {
                    // Zero-based, so convergence on the first step reports 0.
                    iterations = i;//注意我们是从0开始的
                    break;
                }
                x0 = Result_0;
                // A zero derivative yields an infinite or NaN step. A NaN difference never passes
                // the tol test above, so that case reaches this check and returns NaN.
                if (double.IsNaN(Result_0) || double.IsInfinity(Result_0))
                    return double.NaN;

            }
            return Result_0;
        }
        #endregion
        #endregion
    }
}
