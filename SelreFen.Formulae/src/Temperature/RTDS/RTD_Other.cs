/*
 * Provides the platinum curve shared by every Pt type, plus the polynomial pairs behind the Ni1000
 * instance and the Cu428 conversions. Pt_TtoR evaluates the Callendar–Van Dusen form with A, B and
 * C passed in. Each PtXXXX wrapper fixes those coefficients so it fits the (value, R0) delegate
 * shape the constructors store. Pt_RtoT inverts the curve in closed form at or above R0 and by
 * bisection below it, using the same ErrorTol as the other inversions.
 */
using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// 表示一个抽象的铂电阻温度的类型
    /// </summary>
    public partial class RTD : TemperatureSensor
    {
        #region NI500_TtoR(double t, double R0) : double
        /// <summary>
        /// 已作废！根据温度计算镍电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的阻值，单位：ohms</returns>
        public static double NI500_TtoR(double t, double R0)
        {
            // Uses the NI1000 constants; D, E and F are zero, so this is a cubic. At t = 100: 1 +
            // 0.4427 + 0.05172 + 0.005585 = 1.500005, about 1500 ohms for the Ni1000 instance's R0
            // of 1000.
            double r = R0 * (1 + NI1000_A * t + NI1000_B * Math.Pow(t, 2) +
                NI1000_C * Math.Pow(t, 3) + NI1000_D * Math.Pow(t, 4) +
                NI1000_E * Math.Pow(t, 5) + NI1000_F * Math.Pow(t, 6));
            return r;
        }
        #endregion

        #region NI500_RtoT(double r, double R0) : double
        /// <summary>
        /// 已作废！根据国家标准JJG 弃用，根据电阻计算镍电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的温度，单位：摄氏度</returns>
        public static double NI500_RtoT(double r, double R0)
        {
            // The bracket -51..151 sits one degree past the Ni1000 instance's -50..150 range, and
            // the first midpoint is 50.
            double tempHigh = 151, tempLow = -51;
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = NI500_TtoR(tempMid, R0);
            int counter = 0;
            while (Math.Abs(r - rMid) >= ErrorTol)
            {// 如果根据tempMid得到的电阻和实际电阻相减小于容错值1E-6（0.000001），那么该tempMid就是温度的真实值，否则需要继续进行二分递加运算。
                if (r > rMid)
                {// 如果实际的电阻大于根据tempMid反算得到的电阻值
                    tempLow = tempMid;//那么最低温度tempLow可以调整为tempMid
                }
                else
                { // 否则如果实际的电阻小于根据tempMid得到的电阻值，那么最高温度调整为tempMid
                    tempHigh = tempMid;
                }
                tempMid = (tempHigh + tempLow) / 2;// 对半计算折中温度
                rMid = NI500_TtoR(tempMid, R0);// 再次计算对应的电阻
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            return tempMid;// 返回温度的真实温度值
        }
        #endregion

        #region Cu428_TtoR(double t, double R0) : double
        /// <summary>
        /// 已作废！根据国家标准JJG 弃用，根据温度计算铜电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的阻值，单位：ohms</returns>
        public static double Cu428_TtoR(double t, double R0)
        {
            // Both correction terms vanish at t = 0 and t = 100, so R(0) = R0 and R(100) = 1.428
            // R0 whatever B and C are.
            double r = R0 * (1 + CU428_A * t + CU428_B * t * (t - 100) + CU428_C * Math.Pow(t, 2) * (t - 100));
            return r;
        }
        #endregion

        #region Cu428_RtoT(double r, double R0) : double
        /// <summary>
        /// 已作废！根据国家标准JJG 弃用，根据电阻计算铜电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的温度，单位：摄氏度</returns>
        public static double Cu428_RtoT(double r, double R0)
        {
            // The bracket is -60..160 with a first midpoint of 50. The cap and NaN behaviour match
            // the other bisections.
            double tempHigh = 160, tempLow = -60;
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = Cu428_TtoR(tempMid, R0);
            int counter = 0;
            while (Math.Abs(r - rMid) >= ErrorTol)
            {// 如果根据tempMid得到的电阻和实际电阻相减小于容错值1E-6（0.000001），那么该tempMid就是温度的真实值，否则需要继续进行二分递加运算。
                if (r > rMid)
                {// 如果实际的电阻大于根据tempMid反算得到的电阻值
                    tempLow = tempMid;//那么最低温度tempLow可以调整为tempMid
                }
                else
                { // 否则如果实际的电阻小于根据tempMid得到的电阻值，那么最高温度调整为tempMid
                    tempHigh = tempMid;
                }
                tempMid = (tempHigh + tempLow) / 2;// 对半计算折中温度
                rMid = Cu428_TtoR(tempMid, R0);// 再次计算对应的电阻
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            return tempMid;// 返回温度的真实温度值
        }

        #endregion

        #region Pt3850_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt3850_TtoR(double t, double R0)
        {
            // Passes the public PT3850 IEC 60751 constants, the ones every built-in Pt(385)
            // instance stores.
            return Pt_TtoR(t, R0, PT3850_A, PT3850_B, PT3850_C);
        }
        #endregion

        #region Pt3850_RtoT(double r, double R0) : double

        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt3850_RtoT(double r, double R0)
        {
            // Inverse of Pt3850_TtoR through Pt_RtoT with the same constants.
            return Pt_RtoT(r, R0, PT3850_A, PT3850_B, PT3850_C);
        }
        #endregion

        #region Pt_TtoR(double t, double R0, double A, double B, double C) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <param name="A">A系数，一般为0.0039083(IEC60751)</param>
        /// <param name="B">B系数，一般为-5.775E-07(IEC60751)</param>
        /// <param name="C">C系数，一般为-4.183E-12(IEC60751)</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt_TtoR(double t, double R0, double A, double B, double C)
        {
            // NaN and both infinities give NaN, so a non-finite value never reaches the
            // polynomial.
            if (double.IsNaN(t) || double.IsNegativeInfinity(t) || double.IsPositiveInfinity(t))
                return double.NaN;
            double r = 0;
            if (t >= 0)
            {
                // At and above 0 the curve is the quadratic R0 (1 + A t + B t^2), whose peak lies
                // at t = -A / (2B). With the IEC values that is 0.0039083 / 1.155E-06 ≈ 3383.8 °C.
                // Larger t is clamped there, so resistance never falls as temperature rises.
                double maxT = -1 * A / (2 * B);
                t = t < maxT ? t : maxT;
                r = R0 * (1 + A * t + B * Math.Pow(t, 2));
            }
            else
            {
                // Below 0 the C (t - 100) t^3 term is added. At t = -200 with IEC values it
                // contributes about -0.01004, giving 1 - 0.78166 - 0.0231 - 0.01004 ≈ 0.1852,
                // which is 18.52 ohms for Pt100.
                r = R0 * (1 + A * t + B * Math.Pow(t, 2) + C * (t - 100) * Math.Pow(t, 3));
            }
            return r;
        }
        #endregion

        #region Pt_RtoT(double r, double R0, double A, double B, double C) : double
        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <param name="A">A系数，一般为0.0039083(IEC60751)</param>
        /// <param name="B">B系数，一般为-5.775E-07(IEC60751)</param>
        /// <param name="C">C系数，一般为-4.183E-12(IEC60751)</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt_RtoT(double r, double R0, double A, double B, double C)
        {
            // Non-finite r comes back unchanged: NaN stays NaN and each infinity keeps its sign.
            // Pt_TtoR instead turns every non-finite input into NaN.
            if (double.IsNaN(r) || double.IsNegativeInfinity(r) || double.IsPositiveInfinity(r))
                return r;
            if (r >= R0)
            {
                double t;
                // Solves B t^2 + A t + (1 - r / R0) = 0. For Pt100(385) at r = 138.5055: tempR =
                // 1.52748E-05 - 8.8948E-07 = 1.43853E-05 and sqrt ≈ 0.0037928. Then (0.0037928 -
                // 0.0039083) / -1.155E-06 ≈ 100 °C. When r = R0, tempR = A^2 and t = 0.
                double tempR = A * A - 4 * B * (1 - r / R0);
                if (tempR >= 0)
                {
                    t = (Math.Sqrt(tempR) - A) / (2 * B);
                }
                else
                {
                    // A negative discriminant means r exceeds the quadratic's peak, (1 + A^2 /
                    // (-4B)) R0, which is about 761.25 ohms for Pt100 with IEC values.
                    t = double.PositiveInfinity;
                }
                return t;
            }
            else
            {
                // The floor is the curve's value at -205, about 0.16354 R0 with IEC values,
                // roughly 16.354 ohms for Pt100. When that factor lies between 0 and 1, R0 <=
                // rMinLimit holds only for R0 zero or negative. Those cases, and readings below
                // the floor, return negative infinity.
                double rMinLimit = Pt_TtoR(-205, R0, A, B, C);
                if (R0 <= rMinLimit || r < rMinLimit)// 如果r小于了rMinLimit（系统设定的最小值)，达不到铂电阻的基础条件
                    return double.NegativeInfinity;// 返回比较结果代表电阻不工作就返回非常小的温度值

                int counter = 0;// 递归退出运算
                // For r between the floor and R0 the root lies between -205 and 0, so this bracket
                // always contains it; the first midpoint is -100.
                double tempHigh = 5, tempLow = -205;// 计算时的最大温度和最小温度值
                double tempMid = (tempHigh + tempLow) / 2;// 求取中间温度
                // The below-zero formula is evaluated inline, so the C term also applies to
                // midpoints between 0 and 5, where Pt_TtoR would use the plain quadratic.
                double rMid = R0 * (1 + A * tempMid + B * tempMid * tempMid + C * (tempMid - 100) * tempMid * tempMid * tempMid);// 计算上述中间温度的电阻
                while (Math.Abs(rMid - r) >= ErrorTol)
                {// 如果根据tempMid得到的电阻和实际电阻相减小于容错值1E-6（0.000001），那么该tempMid就是温度的真实值，否则需要继续进行二分递加运算。
                    if (r > rMid)
                    {// 如果实际的电阻大于根据tempMid反算得到的电阻值
                        tempLow = tempMid;//那么最低温度tempLow可以调整为tempMid
                    }
                    else
                    { // 否则如果实际的电阻小于根据tempMid得到的电阻值，那么最高温度调整为tempMid
                        tempHigh = tempMid;
                    }
                    tempMid = (tempHigh + tempLow) / 2;// 对半计算折中温度
                    rMid = R0 * (1 + A * tempMid + B * tempMid * tempMid + C * (tempMid - 100) * tempMid * tempMid * tempMid);// 再次计算对应的电阻
                    // The check reads the counter before incrementing, so the loop allows 102
                    // passes. The last midpoint is returned whether or not ErrorTol was met.
                    if (counter++ > 100)
                    {// 超过最大迭代次数则退出
                        break;
                    }
                }
                return tempMid;// 返回温度的真实温度值
            }
        }
        #endregion
    }
}
