/*
 * Dense linear algebra on double[,] arrays for the calibration fits: transpose, multiply, Gaussian
 * elimination, a least-squares solver built on the normal equations, and a Householder QR path.
 * ResolveOverdeterminedEquations chains MatrixTransposition, MatrixMultiplication and
 * GaussEliminationMethod. Householder calls MatrixQRDecomposition and then back-substitutes. The
 * count arguments set the loop bounds directly, independent of the actual array lengths.
 */
using System;

namespace SelreFen.Formulae.MathMethod
{
    public static class Matrix
    {
        /// <summary>
        /// 矩阵转置 矩阵A 行数 row 列数 column
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="matrixT"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public static void MatrixTransposition(double[,] matrix, ref double[,] matrixT, int row, int column)
        {
            // matrixT is replaced by a new column×row array, so whatever the ref argument held
            // before is discarded.
            matrixT = new double[column, row];//转置矩阵尺寸
            for (int i = 0; i < column; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    matrixT[i, j] = matrix[j, i];
                }
            }
        }


        /// <summary>
        /// 矩阵乘法
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="rowA"></param>
        /// <param name="columnB"></param>
        /// <param name="columnA"></param>
        /// <returns></returns>
        public static bool MatrixMultiplication(double[,] A, double[,] B, out double[,] C, int rowA, int columnB, int columnA)
        {
            C = new double[rowA, columnB];
            // Only A's column count is checked against B's row count; rowA, columnB and columnA
            // still set the loop bounds. C is allocated before the check, so on false it is a zero
            // matrix.
            if (A.GetLength(1) != B.GetLength(0))
            {
                return false;
            }
            for (int i = 0; i < rowA; i++)
            {
                for (int j = 0; j < columnB; j++)
                {
                    C[i, j] = 0;
                    // Entry (i, j) is the dot product of row i of A with column j of B.
                    for (int k = 0; k < columnA; k++)
                    {
                        C[i, j] += A[i, k] * B[k, j];
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///高斯消元法解线性方程组
        /// </summary>
        /// <param name="a">系数矩阵</param>
        /// <param name="rowA">系数矩阵A的X行</param>
        /// <param name="colA">系数矩阵A的Y行</param>
        /// <param name="b">方程组右边向量</param>
        /// <returns>方程组解</returns>
        public static bool GaussEliminationMethod(double[,] a, double[,] b, int rowA, int colA, out double[] X)
        {
            // Works on the copies a2 and b2, so the caller's matrix and right-hand side are left
            // unchanged; only the first column of b is read.
            X = new double[0];
            double[,] a2 = new double[rowA, colA];
            double[] b2 = new double[rowA];
            int n = rowA;
            int k = colA;
            for (int i = 0; i < n; ++i)
            {
                for (int u = 0; u < k; u++)
                {
                    a2[i, u] = a[i, u];
                }
            }
            for (int i = 0; i < n; ++i)
            {
                b2[i] = b[i, 0];
            }
            //检查主对角线上的数据是否为0
            for (int i = 0; i < n; ++i)
            {
                // A diagonal entry of exactly 0 in the input makes the method return false with X
                // empty; rows are never reordered.
                if (a2[i, i] == 0)
                {
                    return false;
                }
            }
            double[] temp = new double[n];
            // Forward elimination: for each pivot column j, the multipliers for all lower rows are
            // computed first, then multiplier × row j is subtracted from each lower row, leaving
            // a2 upper triangular.
            for (int j = 0; j < n - 1; j++)
            {
                for (int i = j + 1; i < n; ++i)
                {//化为上三角
                    temp[i] = a2[i, j] / a2[j, j];
                }
                for (int i = j + 1; i < n; ++i)
                {
                    for (int u = 0; u < n; u++)
                    {
                        a2[i, u] = a2[i, u] - temp[i] * a2[j, u];
                    }
                    b2[i] = b2[i] - temp[i] * b2[j];
                }
            }

            X = new double[n];
            // Back substitution from the last row up. Example: a2 = [[2,1],[0,3]] and b2 = [5,6]
            // give X[1] = 2, then X[0] = (5 − 1·2)/2 = 1.5.
            X[n - 1] = b2[n - 1] / a2[n - 1, n - 1];//对上三角方程组求解
            for (int ii = n - 2; ii >= 0; ii--)
            {
                double s = 0;
                for (int u = ii + 1; u < n; u++)
                {
                    s += a2[ii, u] * X[u];
                }
                X[ii] = (b2[ii] - s) / a2[ii, ii];
            }
            return true;
        }

        /// <summary>
        /// 解决超定方程(之比较常见的超定方程问题是:最小二乘曲线拟合,偏微分方程求解,以及弱核解决问题。)
        /// 采用 X=(A.T*A)^(-1)A.T*B+(I-(A.T*A)(A.T*A)^(-1))*Z 方法(为最小范数证明)
        /// 文献 Solving overdetermined systems by the subset selection method
        ///文献 MultivariateStatistics Data Description and Interpretation with Microsoft Excel
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="resultX"></param>
        public static bool ResolveOverdeterminedEquations(double[,] A, double[] B, out double[] resultX)
        {
            // Least squares through AᵀA (columns × columns) and Aᵀy. Example: rows [1,1], [1,2],
            // [1,3] with y = 1, 2, 2 give AᵀA = [[3,6],[6,14]] and Aᵀy = [5,11], which solve to
            // intercept 2/3 and slope 1/2.
            resultX = new double[A.GetLength(1)];
            double[,] T = new double[0, 0];
            double[,] A_T_Mul_A = new double[0, 0];
            // B is copied into a one-column matrix so MatrixMultiplication can take it as a
            // matrix.
            double[,] B2 = new double[B.Length, 1];
            for (int i = 0; i < B.Length; i++)//函数结果Y矩阵更改为列
            {
                B2[i, 0] = B[i];
            }
            double[,] A_T_Mul_B = new double[A.GetLength(1), 1];
            int row = A.GetLength(0);
            int column = A.GetLength(1);
            // T is column×row, so both products below have matching inner dimensions.
            MatrixTransposition(A, ref T, row, column);//矩阵A转置
            MatrixMultiplication(T, A, out A_T_Mul_A, column, column, row);//矩阵T和矩阵A相乘
            MatrixMultiplication(T, B2, out A_T_Mul_B, column, 1, row);//矩阵T和矩阵B相乘
            double[] tempResultX;
            // The normal equations (A transpose A) x = A transpose y are solved; a false result
            // here makes the method return false with resultX left all zeros.
            if (!GaussEliminationMethod(A_T_Mul_A, A_T_Mul_B, column, column, out tempResultX))
            {
                return false;
            }
            for (int i = 0; i < tempResultX.Length; i++)
            {
                resultX[i] = tempResultX[i];
            }
            return true;
        }

        /// <summary>
        /// 正交分解求解线性方程(Householder方法或Givens方法)文献:(国)马克.S.高兰特.数值分析 版本1-2 2ED P-167
        /// </summary>
        /// <param name="a"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public static bool MatrixQRDecomposition(double[,] a, int row, int col, out double[,] q)
        {
            // q starts as the row×row identity and accumulates the Householder reflections. a is
            // changed in place and ends holding R: column n becomes beta on the diagonal with
            // zeros below.
            q = new double[row, row];//分解成Q * R
            //文献(国)高兰特 数值分析 版本1-2 2ED P-167
            if (row < col) return false;//不满足条件，直接退出
            int n;
            for (n = 0; n <= row - 1; n++)
                for (int i = 0; i <= row - 1; i++)
                    q[n, i] = ((n == i) ? 1 : 0);
            int limitCol = col;
            // A square matrix needs one fewer reflection, since its last column has nothing below
            // the diagonal.
            if (row == col) limitCol = row - 1;
            for (n = 0; n <= limitCol - 1; n++)
            {
                double alpha = 0.0;
                int i;
                // alpha is the largest absolute entry at or below the diagonal in column n;
                // dividing by it before squaring keeps the sum of squares in beta from
                // overflowing.
                for (i = n; i <= row - 1; i++)
                {
                    double tempA = Math.Abs(a[i, n]);
                    if (tempA > alpha) alpha = tempA;//获取u1--Um中最大绝对值
                }
                double beta = 0.0;
                for (i = n; i <= row - 1; i++)
                {
                    double tempA = a[i, n] / alpha;
                    beta += tempA * tempA;
                }
                // alpha takes the sign opposite to a[n, n], so beta − a[n, n] adds magnitudes
                // instead of cancelling.
                if (a[n, n] > 0.0)
                {
                    alpha = -alpha;
                }
                beta = alpha * Math.Sqrt(beta);//求出beta 计算方式参照(国)高兰特 数值分析 版本1-2 2ED P-166
                // When beta is too small to change 1 in double precision, the method returns
                // false, with q and a possibly already changed by earlier columns.
                if (Math.Abs(beta) + 1 == 1)//当前的情况不能参照公式求解，直接退出(要求 Alpha!=0)
                {
                    return false;
                }
                //可以进行矩阵u的计算操作
                alpha = Math.Sqrt(2 * beta * (beta - a[n, n]));//求解论文中的2阶范数(误差2阶范数)
                // alpha becomes ‖x − beta·e‖, so column n of a from row n down holds the
                // reflection vector w scaled to unit length.
                if (alpha + 1 != 1)
                {
                    a[n, n] = (a[n, n] - beta) / alpha;//矩阵A对n行n列操作
                    for (i = n + 1; i <= row - 1; i++) a[i, n] = a[i, n] / alpha;//矩阵A对n 行n+列~m 操作
                    // Each column of q is multiplied by I − 2wwᵀ.
                    for (i = 0; i <= row - 1; i++)
                    {
                        double ak = 0.0;
                        for (int j = n; j <= row - 1; j++) ak += a[j, n] * q[j, i];//转置矩阵作用于Q矩阵,求出矩阵(I-wwT)Q[k]的中间值
                        for (int j = n; j <= row - 1; j++)
                            q[j, i] = q[j, i] - 2 * ak * a[j, n];//(I-wwT)Q[k],注意顺序
                    }
                    // The remaining columns of a are reflected the same way before column n is set
                    // to beta and zeros.
                    for (i = n + 1; i <= col - 1; i++)
                    {
                        double ak = 0.0;
                        for (int j = n; j <= row - 1; j++)
                            ak += a[j, n] * a[j, i];//找到矩阵(I-wwT)A[k-1]的中间值
                        for (int j = n; j <= row - 1; j++)
                            a[j, i] = a[j, i] - 2 * ak * a[j, n];//得出矩阵乘积(I-wwT)A[k-1]
                    }
                    a[n, n] = beta;//[A]对n行n列操作
                    for (i = n + 1; i <= row - 1; i++) a[i, n] = 0.0;//[A]对n行n+1~m操作
                }
            }
            // The reflections applied to the identity form Qᵀ; swapping entries across the
            // diagonal turns q into Q, so the input matrix equals q times the R left in a.
            for (n = 0; n <= row - 2; n++)
            {//(R,主三角)
                for (int k = n + 1; k <= row - 1; k++)
                {
                    double alpha = q[n, k];
                    q[n, k] = q[k, n];
                    q[k, n] = alpha;
                }
            }
            return true;
        }

        /// <summary>
        /// 用householder方法迭代[Ax=b]
        /// </summary>
        /// <param name="a">系数矩阵A</param>
        /// <param name="row">系数矩阵的行数</param>
        /// <param name="column">系数矩阵的列数</param>
        /// <param name="b">系数矩阵B</param>
        /// <param name="q">输出矩阵Q</param>
        /// <param name="result">矩阵X</param>
        /// <returns></returns>
        public static bool Householder(double[,] a, int row, int column, double[] b, out double[,] q, out double[] result)
        {
            // MatrixQRDecomposition overwrites a with R, and the back substitution overwrites b,
            // so both inputs are lost to the caller.
            double[] d = new double[column];
            result = new double[column];
            bool result1 = MatrixQRDecomposition(a, row, column, out q);
            if (!result1)
            {
                return false;
            }
            // d[k] is column k of Q dotted with b, which gives the first column entries of Qᵀb.
            for (int k = 0; k <= column - 1; k++)//Y=QT.b
            {
                double alpha = 0.0;
                for (int i = 0; i <= row - 1; i++)
                {
                    alpha += q[i, k] * b[i];
                }
                d[k] = alpha;
            }
            //以下过程中A为上三角矩阵参照<<数值分析(5-2版)>>(马克.S.高兰特)-P168
            b[column - 1] = d[column - 1] / a[column - 1, column - 1];
            // Back substitution on the upper-triangular R, writing the solution into b before it
            // is copied to result.
            for (int i = column - 2; i >= 0; i--)
            {//回代过程
                double alpha = 0.0;
                for (int j = i + 1; j <= column - 1; j++)
                {
                    alpha += a[i, j] * b[j];
                }
                b[i] = (d[i] - alpha) / a[i, i];
            }
            for (int i = 0; i < column; i++)
            {
                result[i] = b[i];
            }
            return true;
        }

    }
}
