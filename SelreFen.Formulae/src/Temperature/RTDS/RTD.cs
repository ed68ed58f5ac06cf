/*
 * Holds the coefficient tables, the built-in sensor instances and most of the paired conversion
 * functions for resistance thermometers. Each sensor type has a TtoR function, which evaluates a
 * resistance polynomial from temperature and R0, and an RtoT function, which inverts it either in
 * closed form or by bisection against the matching TtoR under the shared ErrorTol. Each static
 * instance binds a reference resistance, range limits and one such pair of delegates.
 * ConvertToTemperature and ConvertToElectrical later call those delegates with the instance's own
 * R0. The three range-only instances (R100, R400, R4k) carry no delegates.
 */
using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// 表示一个抽象的铂电阻温度的类型
    /// </summary>
    public partial class RTD : TemperatureSensor
    {
        #region RTD Parameter

        /// <summary>
        /// JJG 229-2010标准下的铜电阻常量1
        /// </summary>
        private const double CU428_2009_A = 0.00428;
        /// <summary>
        /// JJG 229-2010标准下的铜电阻常量2
        /// </summary>
        private const double CU428_2009_B = -6.2032E-07;
        /// <summary>
        /// JJG 229-2010标准下的铜电阻常量3
        /// </summary>
        private const double CU428_2009_C = 8.5154E-10;

        /// <summary>
        /// JJG 弃用标准下的PT3916铂电阻常量1
        /// </summary>
        private const double PT3916_A = 0.0039739;
        /// <summary>
        /// JJG 弃用标准下的PT3916铂电阻常量2
        /// </summary>
        private const double PT3916_B = -5.79E-07;
        /// <summary>
        /// JJG 弃用标准下的PT3916铂电阻常量3
        /// </summary>
        private const double PT3916_C = -4.146E-12;

        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量1
        /// </summary>
        private const double NI618_A = 0.005485;
        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量2
        /// </summary>
        private const double NI618_B = 6.65E-06;
        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量3
        /// </summary>
        private const double NI618_C = 0;
        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量4
        /// </summary>
        private const double NI618_D = 2.805E-11;
        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量5
        /// </summary>
        private const double NI618_E = 0;
        /// <summary>
        /// JJG 弃用标准下的NI618镍电阻常量6
        /// </summary>
        private const double NI618_F = -2.0E-17;

        /// <summary>
        /// JJG 弃用标准下的铂电阻常量1
        /// </summary>
        private const double PT3926_A = 0.0039848;
        /// <summary>
        /// JJG 弃用标准下的铂电阻常量2
        /// </summary>
        private const double PT3926_B = -5.87E-07;
        /// <summary>
        /// JJG 弃用标准下的铂电阻常量3
        /// </summary>
        private const double PT3926_C = -4.0E-12;

        /// <summary>
        /// JJG 弃用标准下的NI617镍电阻常量1
        /// </summary>
        private const double NI617_A = 0.0054963;
        /// <summary>
        /// JJG 弃用标准下的NI617镍电阻常量2
        /// </summary>
        private const double NI617_B = 6.7556e-06;
        /// <summary>
        /// JJG 弃用标准下的NI617镍电阻常量3
        /// </summary>
        private const double NI617_C = 9.2004e-09;

        /// <summary>
        /// JJG 弃用标准下的PT3911铂电阻常量1
        /// </summary>
        private const double PT3911_A = 0.0039692;
        /// <summary>
        /// JJG 弃用标准下的PT3911铂电阻常量2
        /// </summary>
        private const double PT3911_B = -5.8495E-07;
        /// <summary>
        /// JJG 弃用标准下的PT3911铂电阻常量3
        /// </summary>
        private const double PT3911_C = -4.2325E-12;

        /// <summary>
        /// JJG 弃用标准下的PT3910铂电阻常量1
        /// </summary>
        private const double PT3910_A = 0.003969;
        /// <summary>
        /// JJG 弃用标准下的PT3910铂电阻常量2
        /// </summary>
        private const double PT3910_B = -5.841E-07;
        /// <summary>
        /// JJG 弃用标准下的PT3910铂电阻常量3
        /// </summary>
        private const double PT3910_C = -4.33E-12;

        /// <summary>
        /// JJG 弃用标准下的镍电阻常量1
        /// </summary>
        private const double NI1000_A = 0.004427;
        /// <summary>
        /// JJG 弃用标准下的镍电阻常量2
        /// </summary>
        private const double NI1000_B = 5.172E-06;
        /// <summary>
        /// JJG 弃用标准下的镍电阻常量3
        /// </summary>
        private const double NI1000_C = 5.585E-09;
        /// <summary>
        /// JJG 弃用标准下的镍电阻常量4
        /// </summary>
        private const double NI1000_D = 0;
        /// <summary>
        /// JJG 弃用标准下的镍电阻常量5
        /// </summary>
        private const double NI1000_E = 0;
        /// <summary>
        /// JJG 弃用标准下的镍电阻常量6
        /// </summary>
        private const double NI1000_F = 0;

        /// <summary>
        /// JJG 弃用标准下的铜电阻常量1
        /// </summary>
        private const double CU428_A = 0.00428;
        /// <summary>
        /// JJG 弃用标准下的铜电阻常量2
        /// </summary>
        private const double CU428_B = -9.31E-08;
        /// <summary>
        /// JJG 弃用标准下的铜电阻常量3
        /// </summary>
        private const double CU428_C = 1.23E-09;

        /// <summary>
        /// IEC60751标准下的铂电阻常量1
        /// </summary>
        public const double PT3850_A = 0.0039083;
        /// <summary>
        /// IEC60751标准下的铂电阻常量2
        /// </summary>
        public const double PT3850_B = -5.775E-07;
        /// <summary>
        /// IEC60751标准下的铂电阻常量3
        /// </summary>
        public const double PT3850_C = -4.183E-12;

        
        /// <summary>
        /// Ni120(672)镍电阻的分段系数[0]:W0,[1]:W1,[2]:W2,[3]:W3,[4]:U低,[5]:U高
        /// </summary>
        private static readonly double[,] NI672_COEFFS = new double[,] {
            {9.980384367E-01,0.005779005438,4.519218356E-06,1.883007648E-08,-80,-60},
            {0.9995545058,0.005854808892,5.782609262E-06,2.584891485E-08,-60,-30},
            {1,0.005899358312,7.267589932E-06,4.234870007E-08,-30,0},
            {1,0.005899358312,7.267589932E-06,1.154640832E-08,0,30},
            {1.000118847,0.005887473643,7.663745572E-06,7.144678985E-09,30,60},
            {1.002329124,0.005776959768,9.50564349E-06,-3.088087226E-09,60,90},
            {0.9940315172,0.006053466667,6.432455728E-06,8.294089672E-09,90,120},
            {1.007022904,0.005728761999,9.138994624E-06,7.7592607E-10,120,150},
            {0.891859209,0.008032035898,-6.216164699E-06,3.489850234E-08,150,180},
            {0.9060247382,0.007795943744,-4.904541625E-06,3.246957072E-08,180,210},
            {1.103473241,0.004975250849,8.527329303E-06,1.114941068E-08,210,240},
            {1.437355995,0.0008017164189,2.59170561E-05,-1.300325764E-08,240,260}

        };

        /// <summary>
        /// CU427所对应的三组铜电阻温度系数
        /// </summary>
        private static readonly double[,] RTD_CA = new double[,]{
            {0.0392313,-7.45044E-06},
            {0.0042743,0},
            {0.00262628,2.43732E-08}
        };
        #endregion

        #region Protected RTD System Class Definition

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Ω100（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD RTD_R100 = new RTD("100Ω","R100", 100, -1, 105);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Ω400（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD RTD_R400 = new RTD("400Ω", "R400", 400, -1, 410);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Ω4000（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD RTD_R4k = new RTD("4kΩ", "R4k", 4000, -1, 4050);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt100(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt100_385 = new RTDIndustry("Pt100(385)", "Pt100(385)", 100, PT3850_A, PT3850_B, PT3850_C, 18.0786, 390.7737, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt10(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt10_385 = new RTDIndustry("Pt10(385)", "Pt10(385)", 10, PT3850_A, PT3850_B, PT3850_C, 1.8088, 39.0774, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt50(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt50_385 = new RTDIndustry("Pt50(385)", "Pt50(385)", 50, PT3850_A, PT3850_B, PT3850_C, 9.0440, 195.3870, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt200(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt200_385 = new RTDIndustry("Pt200(385)", "Pt200(385)", 200, PT3850_A, PT3850_B, PT3850_C, 36.1760, 781.5480, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt400(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt400_385 = new RTDIndustry("Pt400(385)", "Pt400(385)", 400, PT3850_A, PT3850_B, PT3850_C, 72.3520, 1563.0960, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt500(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt500_385 = new RTDIndustry("Pt500(385)", "Pt500(385)", 500, PT3850_A, PT3850_B, PT3850_C, 90.4378, 1953.8687, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt1000(385)（国家标准IEC 60751-2008）
        /// </summary>
        public static readonly RTD Pt1000_385 = new RTDIndustry("Pt1000(385)", "Pt1000(385)", 1000, PT3850_A, PT3850_B, PT3850_C, 180.8756, 3907.7373, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 系统内置量程的铂电阻（标准铂电阻）Pt25(385)
        /// </summary>
        public static readonly RTD Pt25_385 = new RTDIndustry("Pt25(385)", "Pt25(385)", 25, PT3850_A, PT3850_B, PT3850_C, 4.63002, 96.62028, -200, 850,
            Pt3850_RtoT, Pt3850_TtoR);

        /// <summary>
        /// 已弃用的铂电阻Pt100(3916)（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Pt100_3916 = new RTDIndustry("Pt100(3916)", "Pt100(3916)", 100, PT3916_A, PT3916_B, PT3916_C, 18.8213, 395.4168, -200, 850,
            Pt3916_RtoT, Pt3916_TtoR);

        /// <summary>
        /// 已弃用的铂电阻Pt100(3926)（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Pt100_3926 = new RTDIndustry("Pt100(3926)", "Pt100(3926)", 100, PT3926_A, PT3926_B, PT3926_C, 16.5563, 396.5959, -200, 850,
            Pt3926_RtoT, Pt3926_TtoR);

        /// <summary>
        /// 已弃用的铂电阻Pt100(391)（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Pt100_3910 = new RTDIndustry("Pt100(391)", "Pt100(391)", 100, PT3910_A, PT3910_B, PT3910_C, 16.8049, 395.4613, -200, 850,
            Pt3910_RtoT, Pt3910_TtoR);

        /// <summary>
        /// 已弃用的铜电阻Cu100（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Cu100_428 = new RTD(string.Empty, string.Empty, "Cu100(428)", "Cu100(428)", 100, 78.052, 164.6993, -50, 150,
            Cu428_RtoT, Cu428_TtoR);

        /// <summary>
        /// 已弃用的铜电阻Cu50（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Cu50_428 = new RTD(string.Empty, string.Empty, "Cu50(428)", "Cu50(428)", 50, 39.026, 82.3497, -50, 150,
            Cu428_RtoT, Cu428_TtoR);

        /// <summary>
        /// 已弃用的铜电阻Cu10（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Cu10_427 = new RTD(string.Empty, string.Empty, "Cu10(427)", "Cu10(427)", 9.035, 1.0161, 19.1547, -200, 260,
            Cu427_RtoT, Cu427_TtoR);

        /// <summary>
        /// 已弃用的镍电阻Ni100(617)（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Ni100_617 = new RTD(string.Empty, string.Empty, "Ni100(617)", "Ni100(617)", 100, 68.9863, 224.0565, -60, 180,
            NI617_RtoT, NI617_TtoR);

        /// <summary>
        /// 已弃用的镍电阻Ni100(618)（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Ni100_618 = new RTD(string.Empty, string.Empty, "Ni100(618)", "Ni100(618)", 100, 51.6749, 300.8433, -100, 260,
            NI618_RtoT, NI618_TtoR);

        /// <summary>
        /// 镍电阻Ni120（国家标准GB/T3163.1-2007）
        /// </summary>
        public static readonly RTD Ni120_672 = new RTD(string.Empty, string.Empty, "Ni120(672)", "Ni120(672)", 120, 65.9499, 381.7089, -80, 260,
            NI672_RtoT, NI672_TtoR);

        /// <summary>
        /// 已弃用的镍电阻Ni1000（国家标准JJG 弃用）
        /// </summary>
        public static readonly RTD Ni1000 = new RTD(string.Empty, string.Empty, "Ni1000", "Ni1000", 1000, 786.9, 1805.6, -50, 150,
            NI500_RtoT, NI500_TtoR);

        #endregion

        #region NI672_TtoR(double t, double R0) : double
        /// <summary>
        /// 将摄氏温度转换为GB/T3163.1中的镍电阻等效电阻
        /// </summary>
        /// <param name="t">温度</param>
        /// <param name="R0">镍电阻T~R变化曲线中R默认电阻值</param>
        /// <returns></returns>
        public static double NI672_TtoR(double t, double R0)
        {
            int i = 0;
            double r, W0 = 0, W1 = 0, W2 = 0, W3 = 0;
            // Below the first row's lower bound (-80) the first row's cubic is extrapolated, and
            // above the last row's upper bound (260) the last row's cubic is used. Out-of-range
            // temperatures therefore still get real coefficients instead of the zero defaults.
            if (t < NI672_COEFFS[0, 4]) { W0 = NI672_COEFFS[0, 0]; W1 = NI672_COEFFS[0, 1]; W2 = NI672_COEFFS[0, 2]; W3 = NI672_COEFFS[0, 3]; }
            else if (t > NI672_COEFFS[11, 5]) { W0 = NI672_COEFFS[11, 0]; W1 = NI672_COEFFS[11, 1]; W2 = NI672_COEFFS[11, 2]; W3 = NI672_COEFFS[11, 3]; }
            else
            {
                // Rows are scanned in order and the first closed interval holding t wins, so a
                // shared boundary such as 0 resolves to the lower row (-30..0). For t = 100 the
                // match is row 6, bounds 90..120. A NaN t matches no row, but the NaN still
                // propagates through the polynomial.
                for (i = 0; i < 12; i++)
                {
                    if (t >= NI672_COEFFS[i, 4] && t <= NI672_COEFFS[i, 5])
                    {
                        W0 = NI672_COEFFS[i, 0]; W1 = NI672_COEFFS[i, 1]; W2 = NI672_COEFFS[i, 2]; W3 = NI672_COEFFS[i, 3];
                        break;
                    }
                }
            }
            // The segment cubic is evaluated in absolute temperature, not relative to the segment
            // start, and then scaled by R0. At t = 0 the selected row has W0 = 1, so the result is
            // exactly R0.
            r = R0 * (W0 + W1 * t + W2 * Math.Pow(t, 2) + W3 * Math.Pow(t, 3));
            return r;
        }

        #endregion

        #region NI672_RtoT(double r, double R0) : double
        /// <summary>
        /// 将镍电阻等效电阻转换为GB/T3163.1摄氏温度
        /// </summary>
        /// <param name="r">镍电阻等效电阻</param>
        /// <param name="R0">镍电阻T~R变化曲线中R默认电阻值</param>
        /// <returns></returns>
        public static double NI672_RtoT(double r, double R0)
        {
            // The bisection relies on resistance rising with temperature across the bracket, so a
            // larger r always moves the lower end up. The bracket extends one degree past each end
            // of the table (-80..260).
            double tempHigh = 261, tempLow = -81;
            // The first guess is (261 + -81) / 2 = 90.
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = NI672_TtoR(tempMid, R0);
            int counter = 0;
            // The tolerance is absolute ohms, the same for R0 = 10 as for R0 = 1000. A NaN r fails
            // this comparison, so the loop is skipped and 90 is returned.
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
                rMid = NI672_TtoR(tempMid, R0);// 再次计算对应的电阻
                // Because the check reads the counter before incrementing, the loop runs at most
                // 102 passes. For r outside the resistances at the bracket ends, tempMid creeps
                // toward 261 or -81 and only this cap ends the loop.
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            // This is the last midpoint, not a bracket end, so it can differ from the root by up
            // to half the final bracket width.
            return tempMid;// 返回温度的真实温度值
        }
        #endregion

        #region Cu427_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 弃用，根据温度计算铜电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的阻值，单位：ohms</returns>
        public static double Cu427_TtoR(double t, double R0)
        {
            // Three pieces: a quadratic in (t + 200) below -50, a straight line from -50 to 150,
            // and a quadratic in (t - 150) above 150. Each row of RTD_CA serves one piece; the
            // middle row's zero second entry is never read.
            double r = 0;
            // This factor makes the low piece meet the line. At t = -50: 1 + 0.0392313 * 150 -
            // 7.45044E-06 * 22500 = 6.71706, and times 0.117058 that is about 0.78629, matching 1
            // + 0.0042743 * (-50) = 0.786285.
            double RelaCoef = 1.17058E-01;
            double CoefA1 = RTD_CA[0, 0], CoefB1 = RTD_CA[0, 1];
            double CoefA2 = RTD_CA[1, 0];
            // This equals the line's factor at 150, since 1 + 0.0042743 * 150 = 1.641145. The high
            // piece therefore starts exactly where the line ends.
            double RelaCoef150 = 1.641145E+00;
            double CoefA3 = RTD_CA[2, 0], CoefB3 = RTD_CA[2, 1];
            if (t < -50)
            {
                r = RelaCoef * R0 * (1 + CoefA1 * (t + 200) + CoefB1 * Math.Pow(t + 200, 2));
            }
            else if (t >= -50 && t <= 150)
            {
                r = R0 * (1 + CoefA2 * t);
            }
            else
            {
                // At t = 150 this reduces to RelaCoef150 * R0, the line's value there.
                r = RelaCoef150 * R0 * (1 + CoefA3 * (t - 150) + CoefB3 * Math.Pow(t - 150, 2));
            }
            return r;
        }

        #endregion

        #region Cu427_RtoT(double r, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 弃用，根据电阻计算铜电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的温度阻值，单位：摄氏度</returns>
        public static double Cu427_RtoT(double r, double R0)
        {
            double t = 0;
            double RelaCoef = 1.17058E-01;
            double CoefA1 = RTD_CA[0, 0], CoefB1 = RTD_CA[0, 1];
            double CoefA2 = RTD_CA[1, 0];
            double RelaCoef150 = 1.641145E+00;
            double CoefA3 = RTD_CA[2, 0], CoefB3 = RTD_CA[2, 1];
            // These are fixed ohm values, not ratios to R0. They equal the line's resistance at
            // -50 and 150 for R0 = 9.035, the value Cu10_427 uses: 9.035 * 0.786285 ≈ 7.1041 and
            // 9.035 * 1.641145 ≈ 14.8277.
            double Rrangestart = 7.1041, Rrangeend = 14.8277;
            double tempA, tempB, tempC;
            if (r < Rrangestart)
            {
                // Substituting u = t + 200 into 1 + A1 u + B1 u^2 = r / (RelaCoef R0) and
                // expanding gives B1 t^2 + (400 B1 + A1) t + (1 + 200 A1 + 40000 B1 - r /
                // (RelaCoef R0)) = 0.
                tempA = CoefB1;
                tempB = 400 * CoefB1 + CoefA1;
                tempC = 1 + 200 * CoefA1 + 40000 * CoefB1 - r / (RelaCoef * R0);
                // B1 is negative, so the +sqrt root lies left of the vertex, on the rising side of
                // this downward parabola. A negative discriminant makes Math.Sqrt return NaN, and
                // that NaN is returned.
                t = (Math.Sqrt(tempB * tempB - 4 * tempA * tempC) - tempB) / (2 * tempA);
            }
            else if (r >= Rrangestart && r <= Rrangeend)
            {
                // The line inverts directly: t = (r / R0 - 1) / 0.0042743.
                t = (r / R0 - 1) / CoefA2;
            }
            else
            {
                // With u = t - 150, the same expansion gives B3 t^2 + (A3 - 300 B3) t + (1 - 150
                // A3 + 22500 B3 - r / (RelaCoef150 R0)) = 0.
                tempA = CoefB3;
                tempB = CoefA3 - 300 * CoefB3;
                tempC = 1 - 150 * CoefA3 + 22500 * CoefB3 - r / (RelaCoef150 * R0);
                // B3 is positive, so the +sqrt root lies right of the vertex, on the rising branch
                // of this upward parabola.
                t = (Math.Sqrt(tempB * tempB - 4 * tempA * tempC) - tempB) / (2 * tempA);
            }
            return t;
        }

        #endregion

        #region Cu428_2009_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 229-2010，根据温度计算铜电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns></returns>
        public static double Cu428_2009_TtoR(double t, double R0)
        {
            double r = 0;
            // A cubic correction applies below zero and the straight line at and above zero, so
            // both branches give exactly R0 at t = 0.
            if (t < 0)
            {
                // Example at t = -50: 1 - 0.214 - 0.00134299 - 0.00010644 ≈ 0.784551, so R0 = 100
                // yields about 78.455 ohms.
                r = R0 * (1 + CU428_A * t + CU428_2009_B * t * (t + 6.7) + CU428_2009_C * Math.Pow(t, 3));
            }
            else
            {
                r = R0 * (1 + CU428_A * t);
            }
            return r;
        }

        #endregion

        #region Cu428_2009_RtoT(double r, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 229-2010，根据电阻计算铜电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的温度，单位：摄氏度</returns>
        public static double Cu428_2009_RtoT(double r, double R0)
        {
            // Bisection over -60..160 with a first midpoint of 50. It follows the same exit rules
            // as NI672_RtoT: stop within ErrorTol, at most 102 passes, and a NaN r returns the
            // first midpoint.
            double tempHigh = 160, tempLow = -60;
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = Cu428_2009_TtoR(tempMid, R0);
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
                rMid = Cu428_2009_TtoR(tempMid, R0);// 再次计算对应的电阻
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            return tempMid;// 返回温度的真实温度值
        }
        #endregion

        #region Cu426_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铜电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的阻值，单位：ohms</returns>
        public static double Cu426_TtoR(double t, double R0)
        {
            // This is a purely linear model at 0.00426 per degree. For example, 100 °C on R0 = 50
            // gives 50 * 1.426 = 71.3 ohms.
            double r = R0 * (1 + 0.0042600 * t);
            return r;
        }
        #endregion

        #region Cu426_RtoT(double r, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 229-94弃用，根据电阻计算铜电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铜电阻的温度，单位：摄氏度</returns>
        public static double Cu426_RtoT(double r, double R0)
        {
            // This is the exact algebraic inverse of Cu426_TtoR: (71.3 - 50) / (50 * 0.00426) =
            // 100. With R0 = 0 the double division yields an infinity or NaN rather than throwing.
            double t = (r - R0) / (R0 * 0.0042600);
            return t;
        }

        #endregion

        #region Pt3916_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt3916_TtoR(double t, double R0)
        {
            // Delegates to the shared platinum curve with the 3916 coefficients. The two-argument
            // signature fits the Func<double, double, double> the constructors store.
            return Pt_TtoR(t, R0, PT3916_A, PT3916_B, PT3916_C);
        }
        #endregion

        #region Pt3916_RtoT(double r, double R0) : double

        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt3916_RtoT(double r, double R0)
        {
            // Inverts through Pt_RtoT with the same 3916 coefficients, so it round-trips with
            // Pt3916_TtoR within ErrorTol below zero and in closed form above.
            return Pt_RtoT(r, R0, PT3916_A, PT3916_B, PT3916_C);
        }
        #endregion

        #region NI618_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算镍电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的阻值，单位：ohms</returns>
        public static double NI618_TtoR(double t, double R0)
        {
            // The C and E constants are zero, so only powers 1, 2, 4 and 6 contribute. At t = 100:
            // 1 + 0.5485 + 0.0665 + 0.002805 - 0.00002 = 1.617785, about 161.78 ohms for R0 = 100.
            double r = R0 * (1 + NI618_A * t + NI618_B * Math.Pow(t, 2) +
                NI618_C * Math.Pow(t, 3) + NI618_D * Math.Pow(t, 4) +
                NI618_E * Math.Pow(t, 5) + NI618_F * Math.Pow(t, 6));
            return r;
        }
        #endregion

        #region NI618_RtoT(double r, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 弃用，根据电阻计算镍电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的温度，单位：摄氏度</returns>
        public static double NI618_RtoT(double r, double R0)
        {
            // The bracket -101..261 sits one degree outside the Ni100(618) range of -100..260, and
            // the first midpoint is 80. The loop rules match NI672_RtoT.
            double tempHigh = 261, tempLow = -101;
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = NI618_TtoR(tempMid, R0);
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
                rMid = NI618_TtoR(tempMid, R0);// 再次计算对应的电阻
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            return tempMid;// 返回温度的真实温度值
        }

        #endregion

        #region Pt3926_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt3926_TtoR(double t, double R0)
        {
            // Same shape as the other Pt wrappers, with the 3926 coefficients fixed.
            return Pt_TtoR(t, R0, PT3926_A, PT3926_B, PT3926_C);
        }

        #endregion

        #region Pt3926_RtoT(double r, double R0) : double

        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt3926_RtoT(double r, double R0)
        {
            // Inverse of Pt3926_TtoR through Pt_RtoT, with the same coefficients.
            return Pt_RtoT(r, R0, PT3926_A, PT3926_B, PT3926_C);
        }

        #endregion

        #region NI617_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算镍电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的阻值，单位：ohms</returns>
        public static double NI617_TtoR(double t, double R0)
        {
            double r = 0;
            // Below 100 the curve is a quadratic; from 100 up, C (t - 100) t^2 is added. That
            // extra term is zero at 100, so the branches meet at 1 + 0.54963 + 0.067556 = 1.617186
            // times R0.
            if (t < 100)
            {
                r = R0 * (1 + NI617_A * t + NI617_B * Math.Pow(t, 2));
            }
            else
            {
                r = R0 * (1 + NI617_A * t + NI617_B * Math.Pow(t, 2) + NI617_C * (t - 100) * Math.Pow(t, 2));
            }
            return r;
        }

        #endregion

        #region NI617_RtoT(double r, double R0) : double
        /// <summary>
        /// 根据国家标准JJG 弃用，根据电阻计算镍电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回镍电阻的温度，单位：摄氏度</returns>
        public static double NI617_RtoT(double r, double R0)
        {
            // The bracket -101..261 is wider than the -60..180 range of Ni100_617, and the first
            // midpoint is 80. The loop rules match the other bisections.
            double tempHigh = 261, tempLow = -101;
            double tempMid = (tempHigh + tempLow) / 2;
            double rMid = NI617_TtoR(tempMid, R0);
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
                rMid = NI617_TtoR(tempMid, R0);// 再次计算对应的电阻
                if (counter++ > 100)
                {// 超过最大迭代次数则退出
                    break;
                }
            }
            return tempMid;// 返回温度的真实温度值
        }
        #endregion

        #region Pt3911_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt3911_TtoR(double t, double R0)
        {
            // Pt wrapper with the 3911 coefficients fixed.
            return Pt_TtoR(t, R0, PT3911_A, PT3911_B, PT3911_C);
        }
        #endregion

        #region Pt3911_RtoT(double r, double R0) : double

        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt3911_RtoT(double r, double R0)
        {
            // Inverse for the 3911 coefficients through Pt_RtoT.
            return Pt_RtoT(r, R0, PT3911_A, PT3911_B, PT3911_C);
        }
        #endregion

        #region Pt3910_TtoR(double t, double R0) : double
        /// <summary>
        /// 根据温度计算铂电阻的阻值
        /// </summary>
        /// <param name="t">温度，单位：摄氏度</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的阻值，单位：ohms</returns>
        public static double Pt3910_TtoR(double t, double R0)
        {
            // Pt wrapper with the 3910 coefficients fixed; Pt100_3910 stores it.
            return Pt_TtoR(t, R0, PT3910_A, PT3910_B, PT3910_C);
        }
        #endregion

        #region Pt3910_RtoT(double r, double R0) : double

        /// <summary>
        /// 根据电阻计算铂电阻的温度
        /// </summary>
        /// <param name="r">电阻阻值，单位：ohms</param>
        /// <param name="R0">R0，单位：ohms</param>
        /// <returns>返回铂电阻的温度，单位：摄氏度</returns>
        public static double Pt3910_RtoT(double r, double R0)
        {
            // Inverse for the 3910 coefficients through Pt_RtoT.
            return Pt_RtoT(r, R0, PT3910_A, PT3910_B, PT3910_C);
        }

        #endregion
    }
}
