/*
 * Derives calibration coefficients for an SPRT from readings taken at set temperatures. Each
 * reading becomes a resistance ratio t against an Rtp value. The deviation t − Wr(T) is fitted as
 * a polynomial in (t − 1) through Matrix.ResolveOverdeterminedEquations, and the results are
 * packed into an SPRT object plus named ParamDescription entries. The PointValue overloads divide
 * every reading by one Rtp averaged over all Rtp readings. GetFixedCoefficients instead brackets
 * each reading with nearby Rtp readings through SetTestPointValue, and
 * GetZeroPowerFixedCoefficients first merges two reading sets into zero-power readings. The
 * self-heating methods turn the Rtp shift between two reading sets into a temperature through the
 * slope of Wr near 0.01 °C.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Formulae.MathMethod;
using SelreFen.Formulae.Temperature.SPRTS;

namespace SelreFen.Formulae.Calculator
{
    /// <summary>
    /// SPRT的计算器
    /// </summary>
    public class SPRTCoefficientCalculator
    {
        /// <summary>
        /// 求解SPRT的A系数、B系数、C系数、W66
        /// </summary>
        /// <param name="allPoints">SPRT电压数组</param>
        /// <param name="rtpPointIndex">RTP点的电压数组下标</param>
        /// <param name="posPointIndex">正温度点的电压数组下标</param>
        /// <param name="negPointIndex">负温度点电压数组下标</param>
        /// <param name="hrType">高温区类型</param>
        /// <param name="lrType">低温区类型</param>
        /// <param name="paramDes">系数集</param>
        /// <param name="sprtSensor">SPRT传感器</param>
        /// <returns>求解成功与否</returns>
        public static bool GetCoefficients(PointValue[] allPoints, int[] rtpPointIndex, int[] posPointIndex, int[] negPointIndex, SRPT_HR_Type hrType, SPRT_LR_Type lrType, out List<ParamDescription> paramDes, out SPRT sprtSensor)
        {
            // Each index array is mapped onto allPoints in its own order. An index below zero or
            // past the end is dropped without error, so a set may come out shorter than its index
            // array, or empty.
            List<PointValue> rtpPoints = new List<PointValue>();
            for (int i = 0; i < rtpPointIndex.Length; i++)
            {
                if (rtpPointIndex[i] >= 0 && rtpPointIndex[i] < allPoints.Length)
                {
                    rtpPoints.Add(allPoints[rtpPointIndex[i]]);
                }
            }

            List<PointValue> posPoints = new List<PointValue>();
            for (int i = 0; i < posPointIndex.Length; i++)
            {
                if (posPointIndex[i] >= 0 && posPointIndex[i] < allPoints.Length)
                {
                    posPoints.Add(allPoints[posPointIndex[i]]);
                }
            }

            // With an empty negPointIndex, negPoints stays empty; a low-range fit then fails its
            // point-count check, while the default low-range type never looks at it.
            List<PointValue> negPoints = new List<PointValue>();
            if (negPointIndex.Length > 0)
            {
                for (int i = 0; i < negPointIndex.Length; i++)
                {
                    if (negPointIndex[i] >= 0 && negPointIndex[i] < allPoints.Length)
                    {
                        negPoints.Add(allPoints[negPointIndex[i]]);
                    }
                }
            }

            // The array overload does all the work, so this returns exactly what it returns,
            // including false when no Rtp index was in range.
            return GetCoefficients(rtpPoints.ToArray(), posPoints.ToArray(), negPoints.ToArray(), hrType, lrType, out paramDes, out sprtSensor);
        }

        /// <summary>
        /// 求解SPRT的A系数、B系数、C系数、W66
        /// </summary>
        /// <param name="rtpPoints">Rtp参考电阻</param>
        /// <param name="posPoints">正温电压数组</param>
        /// <param name="negPoints">负温电压数组</param>
        /// <param name="hrType">高温区类型</param>
        /// <param name="lrType">低温区类型</param>
        /// <param name="paramDes">系数集</param>
        /// <param name="sprtSensor">SPRT传感器</param>
        /// <returns>求解成功与否</returns>
        public static bool GetCoefficients(PointValue[] rtpPoints, PointValue[] posPoints, PointValue[] negPoints, SRPT_HR_Type hrType, SPRT_LR_Type lrType, out List<ParamDescription> paramDes, out SPRT sprtSensor)
        {
            // The outs are set first, so the empty-Rtp return still leaves paramDes as an empty
            // list and sprtSensor as null.
            paramDes = new List<ParamDescription>();
            sprtSensor = null;
            if (rtpPoints.Length > 0)
            {
                double rtpValues = 0;
                int count = 0;
                foreach (PointValue item in rtpPoints)
                {
                    // Each Rtp reading is reduced by Wr of its own set temperature before
                    // averaging, so readings taken slightly off the reference point can be
                    // combined; e.g. 25.50 and 25.52 with Wr of 1 each give rtp 25.51.
                    rtpValues += item.ElectricValue / GetWr(item.SetTemperatureCelsius);
                    count++;
                }
                // count always equals rtpPoints.Length, since no Rtp reading is filtered out; one
                // NaN reading makes rtp NaN and with it every later ratio.
                double rtp = rtpValues / count;

                // a4 and b4 take the low-range pair whichever low-range type is chosen, while a,
                // b, c, d and w660 take the high-range values; whatever no case sets stays 0 and
                // still goes to the SPRT constructor.
                double a4 = 0, b4 = 0;
                double a = 0, b = 0, c = 0, d = 0, w660 = 0;
                // rad and wrv start at TPW and change only when the matching fit succeeds, so a
                // failed fit or a default type leaves them at TPW.
                double rad = FixedPoints.TPW;
                double wrv = FixedPoints.TPW;
                bool result = true;
                // Rtp is always the first entry of paramDes; coefficients follow in the order the
                // two switches add them.
                paramDes.Add(new ParamDescription("Rtp", rtp));
                switch (lrType)
                {
                    case SPRT_LR_Type.A4B4:
                        // Each row of this fit is t − Wr = a4·(t − 1) + b4·(t − 1)·ln t with t =
                        // reading / rtp; at least two valid negative points are needed.
                        if (GetNegPointsCoefficients(negPoints, rtp, out a4, out b4))
                        {
                            paramDes.Add(new ParamDescription("a4", a4));
                            paramDes.Add(new ParamDescription("b4", b4));
                            rad = FixedPoints.Ar_TP;
                        }
                        else
                        {
                            // A failure only clears result; the high-range switch and the SPRT
                            // construction still run, so the caller must check the returned flag.
                            result = false;
                        }
                        break;
                    case SPRT_LR_Type.A5B5:
                        if (GetTwoPointsCoefficients(negPoints, rtp, out a4, out b4))
                        {
                            paramDes.Add(new ParamDescription("a5", a4));
                            paramDes.Add(new ParamDescription("b5", b4));
                            rad = FixedPoints.Hg_TP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    default:
                        break;
                }

                // Both switches run independently, so result ends true only when every selected
                // fit succeeds; a default case leaves result unchanged.
                switch (hrType)
                {
                    case SRPT_HR_Type.A6B6C6DW660_323:
                        // This case needs at least three points at or below 665.323 °C for the
                        // cubic and at least one above it for d; w660 comes out of the cubic and
                        // feeds the d fit.
                        if (GetFourPointsCoefficients(posPoints, rtp, out a, out b, out c, out d, out w660))
                        {
                            paramDes.Add(new ParamDescription("a6", a));
                            paramDes.Add(new ParamDescription("b6", b));
                            paramDes.Add(new ParamDescription("c6", c));
                            paramDes.Add(new ParamDescription("d", d));
                            paramDes.Add(new ParamDescription("W(Al)", w660));
                            // wrv is set to a different fixed point for each high-range type and
                            // is passed to the SPRT constructor unchanged.
                            wrv = FixedPoints.Ag_FP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A7B7C7:
                        // w660 is also computed here, but unlike the A6 case it is not listed in
                        // paramDes; it still reaches the SPRT through the constructor.
                        if (GetThreePointsCoefficients(posPoints, rtp, out a, out b, out c, out w660))
                        {
                            paramDes.Add(new ParamDescription("a7", a));
                            paramDes.Add(new ParamDescription("b7", b));
                            paramDes.Add(new ParamDescription("c7", c));
                            wrv = FixedPoints.Al_FP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A8B8:
                    case SRPT_HR_Type.A9B9:
                    case SRPT_HR_Type.A5B5:
                        // The three types share one quadratic fit a·(t − 1) + b·(t − 1)² and
                        // differ only in labels and wrv. With A5B5 chosen as both the low and the
                        // high type, paramDes holds two a5/b5 pairs.
                        if (GetTwoPointsCoefficients(posPoints, rtp, out a, out b))
                        {
                            if (hrType == SRPT_HR_Type.A8B8)
                            {
                                paramDes.Add(new ParamDescription("a8", a));
                                paramDes.Add(new ParamDescription("b8", b));
                                wrv = FixedPoints.Zn_FP;
                            }
                            else if (hrType == SRPT_HR_Type.A9B9)
                            {
                                paramDes.Add(new ParamDescription("a9", a));
                                paramDes.Add(new ParamDescription("b9", b));
                                wrv = FixedPoints.Sn_FP;
                            }
                            else
                            {
                                paramDes.Add(new ParamDescription("a5", a));
                                paramDes.Add(new ParamDescription("b5", b));
                                wrv = FixedPoints.Ga_TP;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A10:
                    case SRPT_HR_Type.A11:
                        // The linear fit needs only one valid point; A10 and A11 share it and
                        // differ only in label and wrv.
                        if (GetOnePointCoefficient(posPoints, rtp, out a))
                        {
                            if (hrType == SRPT_HR_Type.A10)
                            {
                                paramDes.Add(new ParamDescription("a10", a));
                                wrv = FixedPoints.In_FP;
                            }
                            else
                            {
                                paramDes.Add(new ParamDescription("a11", a));
                                wrv = FixedPoints.Ga_TP;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    default:
                        break;
                }

                // The SPRT is built even when result is false, with zeros for coefficients that
                // failed or were never fitted; the empty strings and 1001 are passed as they
                // stand.
                sprtSensor = new SPRT(string.Empty, string.Empty, string.Empty, string.Empty, 1001, rad, wrv, rtp, w660, a, b, c, d, a4, b4, lrType, hrType);
                return result;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 得到校准点对应的SPRT的A系数，B系数，C系数，W66
        /// </summary>
        /// <param name="allPoints">SPRT电压数组,被校准点位置固定,其他电压位置和Rtp，正温，负温传入的电压数组下标一致</param>
        /// <param name="rtpPIndex">Rtp点的数组下标</param>
        /// <param name="posPIndex">校准点正温度点的数组下标</param>
        /// <param name="negPIndex">校准点负温度点的数组下标</param>
        /// <param name="hrType">高温区类型</param>
        /// <param name="lrType">低温区类型</param>
        /// <param name="paramDes">系数集</param>
        /// <param name="paramWDes">不同点的W值</param>
        /// <param name="sprtSensor">SPRT传感器</param>
        /// <returns>求解成功与否</returns>
        public static bool GetFixedCoefficients(PointValue[] allPoints, List<int> rtpPIndex, List<int> posPIndex, List<int> negPIndex, SRPT_HR_Type hrType, SPRT_LR_Type lrType, out List<ParamDescription> paramDes, out List<ParamDescription> paramWDes, out SPRT sprtSensor)
        {
            // As in GetCoefficients, the outs are initialised first, so the early false return
            // yields two empty lists and a null sensor.
            paramDes = new List<ParamDescription>();
            paramWDes = new List<ParamDescription>();
            sprtSensor = null;
            if (rtpPIndex.Count > 0)
            {
                double rtpValues = 0;
                int count = 0;
                // Only in-range Rtp indices enter this average. It is what paramDes reports as Rtp
                // and what the SPRT receives, while the fits below use each reading's own
                // bracketing Rtp values.
                foreach (int i in rtpPIndex)
                {
                    if (i >= 0 && i < allPoints.Length)
                    {
                        PointValue item = allPoints[i];
                        rtpValues += item.ElectricValue / GetWr(item.SetTemperatureCelsius);
                        count++;
                    }
                }
                double rtp = rtpValues / count;

                double a4 = 0, b4 = 0;
                double a = 0, b = 0, c = 0, d = 0, w660 = 0;
                // rad starts at 1 here, not at TPW, so an SPRT built without a successful
                // low-range fit carries 1.
                double rad = 1;
                double wrv = FixedPoints.TPW;
                bool result = true;
                //每个温度点前后对应的Rtp的集合
                Dictionary<int, SetTestPointValue> dPreSufRtp = new Dictionary<int, SetTestPointValue>();
                // The Rtp count picks the bracketing rule: one Rtp index gives Single, two give
                // Dual, and three or more start as Around and may switch to After below.
                SprtFixedRtpMethod curMethod = SprtFixedRtpMethod.Around;

                if (rtpPIndex.Count == 1)
                {
                    curMethod = SprtFixedRtpMethod.Single;
                }
                else if (rtpPIndex.Count == 2)
                {
                    curMethod = SprtFixedRtpMethod.Dual;
                }

                int firstIndex = 0;
                // firstIndex becomes the first non-Rtp index after 0 only when index 0 is itself
                // an Rtp reading; otherwise, or when every point is an Rtp reading, it stays 0.
                if (rtpPIndex.Contains(0))
                {
                    for (int i = 1; i < allPoints.Length; i++)
                    {
                        if (!rtpPIndex.Contains(i))
                        {
                            firstIndex = i;
                            break;
                        }
                    }
                }
                // So with three or more Rtp indices, Around survives only when index 0 is an Rtp
                // reading followed by a non-Rtp reading; e.g. Rtp indices {0, 3, 5} keep Around,
                // while {2, 5, 7} switch to After.
                if (firstIndex == 0 && !(curMethod == SprtFixedRtpMethod.Single || curMethod == SprtFixedRtpMethod.Dual))
                {
                    curMethod = SprtFixedRtpMethod.After;
                }

                // Rtp readings get no entry, so dPreSufRtp is keyed by every non-Rtp index of
                // allPoints and is the only source for the positive and negative sets below.
                for (int i = 0; i < allPoints.Length; i++)
                {
                    if (rtpPIndex.Contains(i))
                    {
                        continue;
                    }
                    switch (curMethod)
                    {
                        case SprtFixedRtpMethod.Single:
                            {
                                // Single uses the one Rtp reading on both sides, so Wt reduces to
                                // the reading divided by that Rtp value.
                                dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[rtpPIndex[0]], allPoints[rtpPIndex[0]]);
                            }
                            break;
                        case SprtFixedRtpMethod.Dual:
                            {
                                // Dual pairs every reading with the first two listed Rtp indices,
                                // in list order, whatever their position relative to the reading.
                                dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[rtpPIndex[0]], allPoints[rtpPIndex[1]]);
                            }
                            break;
                        case SprtFixedRtpMethod.After:
                            {
                                // FindIndex scans rtpPIndex in list order and returns a list
                                // position, so After takes the first listed Rtp index above i;
                                // e.g. with {2, 5, 7}, readings 0 and 1 use 2 and reading 6 uses
                                // 7.
                                int index = rtpPIndex.FindIndex(x => x > i);
                                if (index < 0)
                                {
                                    // A reading past every Rtp index falls back to the last listed
                                    // Rtp index, used on both sides.
                                    int index2 = rtpPIndex.Last();
                                    dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[index2], allPoints[index2]);
                                }
                                else
                                {
                                    dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[rtpPIndex[index]], allPoints[rtpPIndex[index]]);
                                }
                            }
                            break;
                        default:
                            {
                                // FindMaxValueInLessThanX returns the greatest Rtp index below i,
                                // and index2 is the first Rtp after i, so the two bracket the
                                // reading.
                                int index = FindMaxValueInLessThanX(rtpPIndex, i);
                                int index2 = rtpPIndex.FindIndex(x => x > i);
                                if (index2 < 0)
                                {
                                    // When no Rtp lies after i, the preceding Rtp is used on both
                                    // sides.
                                    dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[index], allPoints[index]);
                                }
                                else
                                {
                                    // With Rtp indices {0, 3, 5}, readings 1 and 2 get pre 0 and
                                    // suf 3, and reading 4 gets pre 3 and suf 5; index2 is a list
                                    // position, hence rtpPIndex[index2].
                                    dPreSufRtp[i] = new SetTestPointValue(allPoints[i], allPoints[index], allPoints[rtpPIndex[index2]]);
                                }
                            }
                            break;
                    }
                }

                List<SetTestPointValue> posSetTest = new List<SetTestPointValue>();
                List<SetTestPointValue> negSetTest = new List<SetTestPointValue>();
                // Positive and negative indices that are Rtp readings or out of range have no
                // entry and are skipped; an index listed in both sets yields the same
                // SetTestPointValue object in each.
                foreach (int index in posPIndex)
                {
                    if (dPreSufRtp.ContainsKey(index))
                    {
                        posSetTest.Add(dPreSufRtp[index]);
                    }
                }
                foreach (int index in negPIndex)
                {
                    if (dPreSufRtp.ContainsKey(index))
                    {
                        negSetTest.Add(dPreSufRtp[index]);
                    }
                }
                // The W list is built before any fit, so paramWDes is filled even when a fit later
                // fails.
                GetDecrementWInfos(posSetTest, negSetTest, out paramWDes);

                paramDes.Add(new ParamDescription("Rtp", rtp));
                switch (lrType)
                {
                    case SPRT_LR_Type.A4B4:
                        // These overloads take each row's ratio from Wt, the reading over its
                        // bracketing Rtp mean, not from the single averaged rtp.
                        if (GetNegPointsCoefficients(negSetTest, out a4, out b4))
                        {
                            paramDes.Add(new ParamDescription("a4", a4));
                            paramDes.Add(new ParamDescription("b4", b4));
                            rad = FixedPoints.Ar_TP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SPRT_LR_Type.A5B5:
                        if (GetTwoPointsCoefficients(negSetTest, out a4, out b4))
                        {
                            paramDes.Add(new ParamDescription("a5", a4));
                            paramDes.Add(new ParamDescription("b5", b4));
                            rad = FixedPoints.Hg_TP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    default:
                        break;
                }

                switch (hrType)
                {
                    case SRPT_HR_Type.A6B6C6DW660_323:
                        if (GetFourPointsCoefficients(posSetTest, out a, out b, out c, out d, out w660))
                        {
                            paramDes.Add(new ParamDescription("a6", a));
                            paramDes.Add(new ParamDescription("b6", b));
                            paramDes.Add(new ParamDescription("c6", c));
                            paramDes.Add(new ParamDescription("d", d));
                            paramDes.Add(new ParamDescription("W(Al)", w660));
                            wrv = FixedPoints.Ag_FP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A7B7C7:
                        if (GetThreePointsCoefficients(posSetTest, out a, out b, out c, out w660))
                        {
                            paramDes.Add(new ParamDescription("a7", a));
                            paramDes.Add(new ParamDescription("b7", b));
                            paramDes.Add(new ParamDescription("c7", c));
                            wrv = FixedPoints.Al_FP;
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A8B8:
                    case SRPT_HR_Type.A9B9:
                    case SRPT_HR_Type.A5B5:
                        if (GetTwoPointsCoefficients(posSetTest, out a, out b))
                        {
                            if (hrType == SRPT_HR_Type.A8B8)
                            {
                                paramDes.Add(new ParamDescription("a8", a));
                                paramDes.Add(new ParamDescription("b8", b));
                                wrv = FixedPoints.Zn_FP;
                            }
                            else if (hrType == SRPT_HR_Type.A9B9)
                            {
                                paramDes.Add(new ParamDescription("a9", a));
                                paramDes.Add(new ParamDescription("b9", b));
                                wrv = FixedPoints.Sn_FP;
                            }
                            else
                            {
                                paramDes.Add(new ParamDescription("a5", a));
                                paramDes.Add(new ParamDescription("b5", b));
                                wrv = FixedPoints.Ga_TP;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case SRPT_HR_Type.A10:
                    case SRPT_HR_Type.A11:
                        if (GetOnePointCoefficient(posSetTest, out a))
                        {
                            if (hrType == SRPT_HR_Type.A10)
                            {
                                paramDes.Add(new ParamDescription("a10", a));
                                wrv = FixedPoints.In_FP;
                            }
                            else
                            {
                                paramDes.Add(new ParamDescription("a11", a));
                                wrv = FixedPoints.Ga_TP;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    default:
                        break;
                }

                // As in GetCoefficients, the SPRT is built regardless of result; its rtp is the
                // plain average, even though the coefficients came from bracketed Wt values.
                sprtSensor = new SPRT(string.Empty, string.Empty, string.Empty, string.Empty, 1001, rad, wrv, rtp, w660, a, b, c, d, a4, b4, lrType, hrType);
                return result;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 得到校准点对应的SPRT的A系数，B系数，C系数，W66
        /// </summary>
        /// <param name="pointsAt1mA">SPRT[1mA]电压数组,被校准点位置固定,其他电压位置和Rtp，正温，负温传入的电压数组下标一致</param>
        /// <param name="pointsAtRoot2mA">SPRT[Root2mA]电压数组</param>
        /// <param name="rtpPointIndex">Rtp点的数组下标</param>
        /// <param name="posPointIndex">校准点正温度点的数组下标</param>
        /// <param name="negPointIndex">校准点负温度点的数组下标</param>
        /// <param name="hrType">高温区类型</param>
        /// <param name="lrType">低温区类型</param>
        /// <param name="paramDes">系数集</param>
        /// <param name="paramWDes">不同点的W值</param>
        /// <param name="sprtSensor">SPRT传感器</param>
        /// <returns>求解成功与否</returns>
        public static bool GetZeroPowerFixedCoefficients(PointValue[] pointsAt1mA, PointValue[] pointsAtRoot2mA, List<int> rtpPointIndex, List<int> posPointIndex, List<int> negPointIndex, SRPT_HR_Type hrType, SPRT_LR_Type lrType, out List<ParamDescription> paramDes, out List<ParamDescription> paramWDes, out SPRT sprtSensor)
        {
            PointValue[] pointsAt0mA;
            // The zero-power array keeps the index layout of the inputs, so the Rtp, positive and
            // negative indices apply to it unchanged.
            if (GetZeroPowerPoints(pointsAt1mA, pointsAtRoot2mA, out pointsAt0mA))
            {
                return GetFixedCoefficients(pointsAt0mA, rtpPointIndex, posPointIndex, negPointIndex, hrType, lrType, out paramDes, out paramWDes, out sprtSensor);
            }
            else
            {
                // A length mismatch between the two reading sets ends here with empty lists and a
                // null sensor, the same shape as an empty-Rtp failure.
                paramDes = new List<ParamDescription>();
                paramWDes = new List<ParamDescription>();
                sprtSensor = null;
                return false;
            }
        }


        /// <summary>
        /// 计算自热温度
        /// </summary>
        /// <param name="pRtp">Rtp电压</param>
        /// <param name="pRtpRoot">Rtp[Root2mA]电压</param>
        /// <returns>自热温度</returns>
        public static double GetSelfHeatCelsius(PointValue pRtp, PointValue pRtpRoot)
        {
            // Both readings are reduced to Rtp as in the coefficient methods, so they can be
            // compared even when their set temperatures differ slightly.
            double rtp = pRtp.ElectricValue / GetWr(pRtp.SetTemperatureCelsius);
            double root2Rtp = pRtpRoot.ElectricValue / GetWr(pRtpRoot.SetTemperatureCelsius);
            // The slope of Wr per °C is a central difference over 0.009 to 0.011 °C, a 0.002 °C
            // span around 0.01 °C.
            double rtpPerCelsius = (GetWr(0.011) - GetWr(0.009000000000000001)) / (2 * 0.001);
            // The relative Rtp rise divided by that slope gives degrees; e.g. 25.0000 rising to
            // 25.0025 is 1e-4 relative, which at a slope of 0.004 per °C would give 0.025 °C.
            double selfHeatCelsius = (root2Rtp - rtp) / rtp / rtpPerCelsius;
            return selfHeatCelsius;
        }

        /// <summary>
        /// 计算自热温度
        /// </summary>
        /// <param name="psRtp">Rtp电压的多个点</param>
        /// <param name="psRtpRoot">Rtp[Root2mA]的多个点</param>
        /// <returns>自热温度</returns>
        public static double GetSelfHeatMilliKelvin(PointValue[] psRtp, PointValue[] psRtpRoot)
        {
            double rtpTotal = 0;
            double root2RtpTotal = 0;
            // Each set is averaged on its own, and the two sets may differ in length; an empty set
            // gives 0/0, so the result is NaN.
            foreach (PointValue item in psRtp)
            {
                rtpTotal += item.ElectricValue / GetWr(item.SetTemperatureCelsius);
            }
            foreach (PointValue item in psRtpRoot)
            {
                root2RtpTotal += item.ElectricValue / GetWr(item.SetTemperatureCelsius);
            }
            double avgRtp = rtpTotal / psRtp.Length;
            double avgRoot2Rtp = root2RtpTotal / psRtpRoot.Length;

            // This is the central-difference slope of GetSelfHeatCelsius taken per millikelvin,
            // so the result is 1000 times that method's.
            double rtpPreMilliKelvin = (GetWr(0.011) - GetWr(0.009000000000000001)) / (2 * 0.001) / 1000;
            // With the same 1e-4 relative rise and a slope of 0.004 per °C, this yields 25 mK.
            double selfHeatMilliKelvin = (avgRoot2Rtp - avgRtp) / avgRtp / rtpPreMilliKelvin;
            return selfHeatMilliKelvin;

        }

        /// <summary>
        /// 找到小于待校准点下标的最大Rtp点，如果没有找到就选取第一个点
        /// </summary>
        private static int FindMaxValueInLessThanX(List<int> points, int index)
        {
            // This returns an Rtp index value, not its list position; starting at -1 means
            // negative entries never win.
            if (points.Count > 0)
            {
                int max = -1;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i] < index && points[i] > max)
                    {
                        max = points[i];
                    }

                }
                // With nothing below index, the first listed Rtp is returned, e.g. {2, 5} and
                // index 1 give 2; an empty list returns 0.
                return max >= 0 ? max : points[0];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// GetFixedCoefficients chooses the value from the number of Rtp indices and whether index
        /// 0 is among them; the value fixes which Rtp readings become a reading's pre and suf
        /// values.
        /// </summary>
        private enum SprtFixedRtpMethod
        {
            Single,//固定选用一个Rtp计算
            Dual,//固定选择所有点前后的两个Rtp计算
            Around,//正温度点选择比它小的SRTP，负温度点选择比它大的SRTP
            After//正温度点和负温度点都选择比它大的SRTP，用于Rtp作为第一个点
        }
        /// <summary>
        /// Builds the per-reading W list returned as paramWDes: positive entries first, then
        /// negative entries not already present, sorted from the highest set temperature down.
        /// </summary>
        private static void GetDecrementWInfos(List<SetTestPointValue> posSetTest, List<SetTestPointValue> negSetTest, out List<ParamDescription> wDes)
        {
            wDes = new List<ParamDescription>();
            List<SetTestPointValue> allPoints = new List<SetTestPointValue>();
            allPoints.AddRange(posSetTest);

            foreach (SetTestPointValue item in negSetTest)
            {
                // Contains compares object references, because SetTestPointValue does not override
                // Equals; the dictionary hands one object to both sets for a shared index, so that
                // reading appears once.
                if (!allPoints.Contains(item))
                {
                    allPoints.Add(item);
                }
            }

            // Negating the comparison gives descending order; List.Sort is not stable, so readings
            // with equal set temperatures may come out in any order.
            allPoints.Sort((x, y) => -x.SetTemperature.CompareTo(y.SetTemperature));//降序
            foreach (SetTestPointValue item in allPoints)
            {
                // The label embeds the set temperature with default formatting, and the value is
                // Wt; two readings at the same set temperature give two entries with the same
                // label.
                wDes.Add(new ParamDescription(string.Format("W({0}℃)", item.SetTemperature), item.Wt));
            }

        }

        /// <summary>
        /// Fits the low-range pair from bracketed Wt values; each row is t − Wr(T) = a4·(t − 1) +
        /// b4·(t − 1)·ln t with t = Wt.
        /// </summary>
        private static bool GetNegPointsCoefficients(List<SetTestPointValue> points, out double a4, out double b4)
        {
            a4 = 0;
            b4 = 0;
            List<SetTestPointValue> psValid = new List<SetTestPointValue>();
            foreach (SetTestPointValue item in points)
            {
                // The scan stops at the first NaN temperature or Wt, so valid points after it are
                // dropped too; only the leading run of valid points is fitted.
                if (double.IsNaN(item.SetTemperature) || double.IsNaN(item.Wt))
                {
                    break;
                }
                psValid.Add(item);
            }

            // Two unknowns need at least two rows.
            if (psValid.Count < 2)
            {
                return false;
            }

            // Each valid point is one row: the columns hold the two basis terms and equal holds t
            // − Wr(T), so the solved weights are a4 and b4.
            double[,] martix = new double[psValid.Count, 2];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperature);
                double t = psValid[i].Wt;
                martix[i, 0] = t - 1;
                martix[i, 1] = (t - 1) * Math.Log(t);
                equal[i] = t - wr;
            }

            double[] result = new double[2];
            // A false from the solver is passed on, with a4 and b4 left at 0.
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a4 = result[0];
                b4 = result[1];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fits t − Wr(T) = a·(t − 1). With one point and an exact solve, a = (t − Wr)/(t − 1);
        /// e.g. t = 1.6 and Wr = 1.5994 give a = 0.001.
        /// </summary>
        private static bool GetOnePointCoefficient(List<SetTestPointValue> points, out double a)
        {
            a = 0;
            List<SetTestPointValue> psValid = new List<SetTestPointValue>();
            foreach (SetTestPointValue item in points)
            {
                if (double.IsNaN(item.SetTemperature) || double.IsNaN(item.Wt))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 1)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 1];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperature);
                double t = psValid[i].Wt;
                martix[i, 0] = t - 1;
                equal[i] = t - wr;
            }

            double[] result = new double[1];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a = result[0];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Quadratic deviation a·(t − 1) + b·(t − 1)², shared by the A5B5, A8B8 and A9B9 high types
        /// and the A5B5 low type.
        /// </summary>
        private static bool GetTwoPointsCoefficients(List<SetTestPointValue> points, out double a, out double b)
        {
            a = 0;
            b = 0;
            List<SetTestPointValue> psValid = new List<SetTestPointValue>();
            foreach (SetTestPointValue item in points)
            {
                if (double.IsNaN(item.SetTemperature) || double.IsNaN(item.Wt))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 2)
            {
                return false;
            }

            // The second column is the squared term, so curvature away from t = 1 goes to b, and a
            // carries the slope.
            double[,] martix = new double[psValid.Count, 2];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperature);
                double t = psValid[i].Wt;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                equal[i] = t - wr;
            }

            double[] result = new double[2];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a = result[0];
                b = result[1];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 先假设T[600℃,660.323℃]
        /// </summary>
        private static bool GetThreePointsCoefficients(List<SetTestPointValue> points, out double a7, out double b7, out double c7, out double w660)
        {
            // Cubic deviation fit over at least three valid points, followed by a Newton solve for
            // w660; it returns true once the fit succeeds.
            a7 = 0;
            b7 = 0;
            c7 = 0;
            w660 = 0;
            List<SetTestPointValue> psValid = new List<SetTestPointValue>();
            foreach (SetTestPointValue item in points)
            {
                if (double.IsNaN(item.SetTemperature) || double.IsNaN(item.Wt))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 3)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 3];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperature);
                double t = psValid[i].Wt;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                martix[i, 2] = Math.Pow(t - 1, 3);
                equal[i] = t - wr;
            }

            double[] result = new double[3];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {

                a7 = result[0];
                b7 = result[1];
                c7 = result[2];
                // w660 is the t for which the fitted cubic maps t onto Wr at Al_FP, i.e. the root
                // of a(t − 1) + b(t − 1)² + c(t − 1)³ + Wr − t.
                double wr660 = GetWr(FixedPoints.Al_FP);
                //牛顿迭代求t
                Func<double, double> fa = x => result[0] * (x - 1) + result[1] * Math.Pow(x - 1, 2) + result[2] * Math.Pow(x - 1, 3) + wr660 - x;
                Func<double, double> fb = x => result[0] + 2 * result[1] * (x - 1) + 3 * result[2] * Math.Pow(x - 1, 2) - 1;
                int count = 0;
                // Newton starts from Wr itself, with at most 5000 steps and a 1e-9 tolerance, and
                // uses fb as the derivative of fa; the step count comes back in count but is not
                // read.
                w660 = NonlinearEquation.NewtonIterativeMethod(wr660, 5000, 0.000000001, out count, fa, fb);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Splits the valid points at 665.323 °C and fits the cubic on those at or below it. It
        /// then solves w660 as in the three-point fit and fits d on the points above the split from
        /// what the cubic leaves over.
        /// </summary>
        private static bool GetFourPointsCoefficients(List<SetTestPointValue> points, out double a6, out double b6, out double c6, out double d, out double w660)
        {
            a6 = 0;
            b6 = 0;
            c6 = 0;
            d = 0;
            w660 = 0;
            List<SetTestPointValue> psValid = new List<SetTestPointValue>();
            List<SetTestPointValue> psHigh = new List<SetTestPointValue>();
            List<SetTestPointValue> psLow = new List<SetTestPointValue>();
            foreach (SetTestPointValue item in points)
            {
                if (double.IsNaN(item.SetTemperature) || double.IsNaN(item.Wt))
                {
                    break;
                }

                // Points at or below 665.323 °C go into psHigh and those above into psLow; a NaN
                // ends the scan for both lists.
                if (item.SetTemperature <= 665.323)
                {
                    psHigh.Add(item);
                }
                else
                {
                    psLow.Add(item);
                }

                psValid.Add(item);
            }

            // The cubic needs three rows and d needs one; e.g. readings at 156, 232, 420 and 962
            // °C pass, while four readings all below 665.323 °C fail.
            if (psHigh.Count < 3 || psLow.Count < 1)
            {
                return false;
            }

            // Only psHigh rows enter the cubic, so points above 665.323 °C never influence a6, b6
            // or c6.
            double[,] martix = new double[psHigh.Count, 3];
            double[] equal = new double[psHigh.Count];
            for (int i = 0; i < psHigh.Count; i++)
            {
                double wr = GetWr(psHigh[i].SetTemperature);
                double t = psHigh[i].Wt;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                martix[i, 2] = Math.Pow(t - 1, 3);
                equal[i] = t - wr;
            }

            double[] result = new double[3];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {

                a6 = result[0];
                b6 = result[1];
                c6 = result[2];
                double wr660 = GetWr(FixedPoints.Al_FP);
                //牛顿迭代求t
                Func<double, double> fa = x => result[0] * (x - 1) + result[1] * Math.Pow(x - 1, 2) + result[2] * Math.Pow(x - 1, 3) + wr660 - x;
                Func<double, double> fb = x => result[0] + 2 * result[1] * (x - 1) + 3 * result[2] * Math.Pow(x - 1, 2) - 1;
                int count = 0;
                w660 = NonlinearEquation.NewtonIterativeMethod(wr660, 5000, 0.000000001, out count, fa, fb);

                double[,] martix2 = new double[psLow.Count, 1];
                double[] equal2 = new double[psLow.Count];
                for (int i = 0; i < psLow.Count; i++)
                {
                    double wr = GetWr(psLow[i].SetTemperature);
                    double t = psLow[i].Wt;
                    // Each row is d·(t − w660)² = t − Wr − cubic(t), so d fits only what the cubic
                    // leaves over for the points above the split.
                    martix2[i, 0] = Math.Pow(t - w660, 2);
                    equal2[i] = t - wr - (a6 * (t - 1) + b6 * Math.Pow(t - 1, 2) + c6 * Math.Pow(t - 1, 3));
                }

                double[] result2 = new double[1];
                if (Matrix.ResolveOverdeterminedEquations(martix2, equal2, out result2))
                {
                    d = result2[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 对于每个点，用“[1mA时的伏特读数 ×2]减去[乘上根号2(1.414213562)的0.5mA时的电压读数],之后再根据对应温度点的WT值求得的电压，从而得到“零功率”电压
        /// </summary>
        private static bool GetZeroPowerPoints(PointValue[] points, PointValue[] pointsRoot, out PointValue[] pointsAt0mA)
        {
            // The output array is allocated before the length check, so a mismatch returns false
            // with an array of nulls.
            pointsAt0mA = new PointValue[points.Length];
            if (points.Length != pointsRoot.Length)
            {
                return false;
            }
            for (int i = 0; i < points.Length; i++)
            {
                // Readings pair by index, so both arrays must list the same points in the same
                // order. The second reading is rescaled to the first one's set temperature before
                // subtracting; with equal set temperatures, 100.0 and 100.2 give 99.8.
                pointsAt0mA[i] = new PointValue()
                {
                    SetTemperatureCelsius = points[i].SetTemperatureCelsius,
                    ElectricValue = 2 * points[i].ElectricValue - (pointsRoot[i].ElectricValue / GetWr(pointsRoot[i].SetTemperatureCelsius)) * GetWr(points[i].SetTemperatureCelsius)
                };
            }
            return true;
        }

        /// <summary>
        /// Same low-range fit as the SetTestPointValue overload, except that t is ElectricValue
        /// divided by the single averaged rtp.
        /// </summary>
        private static bool GetNegPointsCoefficients(PointValue[] points, double rtp, out double a4, out double b4)
        {
            a4 = 0;
            b4 = 0;
            List<PointValue> psValid = new List<PointValue>();
            foreach (PointValue item in points)
            {
                // As in the other overloads, the first NaN ends the scan and later points are
                // ignored.
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 2)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 2];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperatureCelsius);
                double t = psValid[i].ElectricValue / rtp;
                martix[i, 0] = t - 1;
                martix[i, 1] = (t - 1) * Math.Log(t);
                equal[i] = t - wr;
            }

            double[] result = new double[2];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a4 = result[0];
                b4 = result[1];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Linear fit with t = ElectricValue / rtp; one valid point is enough.
        /// </summary>
        private static bool GetOnePointCoefficient(PointValue[] points, double rtp, out double a)
        {
            a = 0;
            List<PointValue> psValid = new List<PointValue>();
            foreach (PointValue item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 1)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 1];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperatureCelsius);
                double t = psValid[i].ElectricValue / rtp;
                martix[i, 0] = t - 1;
                equal[i] = t - wr;
            }

            double[] result = new double[1];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a = result[0];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Quadratic fit with t = ElectricValue / rtp, used for both a low-range and several
        /// high-range types.
        /// </summary>
        private static bool GetTwoPointsCoefficients(PointValue[] points, double rtp, out double a, out double b)
        {
            a = 0;
            b = 0;
            List<PointValue> psValid = new List<PointValue>();
            foreach (PointValue item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 2)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 2];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperatureCelsius);
                // Every point here shares one rtp, so Rtp drift between readings is averaged out
                // instead of tracked per reading.
                double t = psValid[i].ElectricValue / rtp;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                equal[i] = t - wr;
            }

            double[] result = new double[2];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a = result[0];
                b = result[1];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Cubic fit plus the Newton solve for w660, as in the SetTestPointValue overload but with
        /// t = ElectricValue / rtp.
        /// </summary>
        private static bool GetThreePointsCoefficients(PointValue[] points, double rtp, out double a7, out double b7, out double c7, out double w660)
        {
            a7 = 0;
            b7 = 0;
            c7 = 0;
            w660 = 0;
            List<PointValue> psValid = new List<PointValue>();
            foreach (PointValue item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }
                psValid.Add(item);
            }

            if (psValid.Count < 3)
            {
                return false;
            }

            double[,] martix = new double[psValid.Count, 3];
            double[] equal = new double[psValid.Count];
            for (int i = 0; i < psValid.Count; i++)
            {
                double wr = GetWr(psValid[i].SetTemperatureCelsius);
                double t = psValid[i].ElectricValue / rtp;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                martix[i, 2] = Math.Pow(t - 1, 3);
                equal[i] = t - wr;
            }

            double[] result = new double[3];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {
                a7 = result[0];
                b7 = result[1];
                c7 = result[2];
                double wr660 = GetWr(FixedPoints.Al_FP);
                //牛顿迭代求t
                Func<double, double> fa = x => result[0] * (x - 1) + result[1] * Math.Pow(x - 1, 2) + result[2] * Math.Pow(x - 1, 3) + wr660 - x;
                Func<double, double> fb = x => result[0] + 2 * result[1] * (x - 1) + 3 * result[2] * Math.Pow(x - 1, 2) - 1;
                int count = 0;
                w660 = NonlinearEquation.NewtonIterativeMethod(wr660, 5000, 0.000000001, out count, fa, fb);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Two-stage fit of the cubic and d, as in the SetTestPointValue overload, with the 665.323
        /// °C split taken on SetTemperatureCelsius.
        /// </summary>
        private static bool GetFourPointsCoefficients(PointValue[] points, double rtp, out double a6, out double b6, out double c6, out double d, out double w660)
        {
            a6 = 0;
            b6 = 0;
            c6 = 0;
            d = 0;
            w660 = 0;
            List<PointValue> psValid = new List<PointValue>();
            List<PointValue> psHigh = new List<PointValue>();
            List<PointValue> psLow = new List<PointValue>();
            foreach (PointValue item in points)
            {
                if (double.IsNaN(item.SetTemperatureCelsius) || double.IsNaN(item.ElectricValue))
                {
                    break;
                }

                if (item.SetTemperatureCelsius <= 665.323)
                {
                    psHigh.Add(item);
                }
                else
                {
                    psLow.Add(item);
                }

                psValid.Add(item);
            }

            if (psHigh.Count < 3 || psLow.Count < 1)
            {
                return false;
            }

            double[,] martix = new double[psHigh.Count, 3];
            double[] equal = new double[psHigh.Count];
            for (int i = 0; i < psHigh.Count; i++)
            {
                double wr = GetWr(psHigh[i].SetTemperatureCelsius);
                double t = psHigh[i].ElectricValue / rtp;
                martix[i, 0] = t - 1;
                martix[i, 1] = Math.Pow(t - 1, 2);
                martix[i, 2] = Math.Pow(t - 1, 3);
                equal[i] = t - wr;
            }

            double[] result = new double[3];
            if (Matrix.ResolveOverdeterminedEquations(martix, equal, out result))
            {

                a6 = result[0];
                b6 = result[1];
                c6 = result[2];
                double wr660 = GetWr(FixedPoints.Al_FP);
                //牛顿迭代求t
                Func<double, double> fa = x => result[0] * (x - 1) + result[1] * Math.Pow(x - 1, 2) + result[2] * Math.Pow(x - 1, 3) + wr660 - x;
                Func<double, double> fb = x => result[0] + 2 * result[1] * (x - 1) + 3 * result[2] * Math.Pow(x - 1, 2) - 1;
                int count = 0;
                w660 = NonlinearEquation.NewtonIterativeMethod(wr660, 5000, 0.000000001, out count, fa, fb);

                // psLow holds at least one entry here, so the single-column system for d always
                // has a row.
                double[,] martix2 = new double[psLow.Count, 1];
                double[] equal2 = new double[psLow.Count];
                for (int i = 0; i < psLow.Count; i++)
                {
                    double wr = GetWr(psLow[i].SetTemperatureCelsius);
                    double t = psLow[i].ElectricValue / rtp;
                    martix2[i, 0] = Math.Pow(t - w660, 2);
                    equal2[i] = t - wr - (a6 * (t - 1) + b6 * Math.Pow(t - 1, 2) + c6 * Math.Pow(t - 1, 3));
                }

                double[] result2 = new double[1];
                if (Matrix.ResolveOverdeterminedEquations(martix2, equal2, out result2))
                {
                    d = result2[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the reference function by sign: exactly 0 °C goes to TemperatureMinusToWr and
        /// anything above it to TemperatureAboveZeroToWr; every ratio in this class is measured
        /// against this value.
        /// </summary>
        private static double GetWr(double temp)
        {
            if (temp > 0)
            {
                return SPRT.TemperatureAboveZeroToWr(temp);
            }
            else
            {
                return SPRT.TemperatureMinusToWr(temp);
            }
        }

        /// <summary>
        /// The inverse direction is keyed on Wr, and a Wr of exactly 1 goes to the above-zero
        /// inverse.
        /// </summary>
        private static double GetTemp(double wr)
        {
            if (wr >= 1)
            {
                return SPRT.WrToTemperatureAboveZero(wr);
            }
            else
            {
                return SPRT.WrToTemperatureMinus(wr);
            }
        }


        /// <summary>
        /// Holds one reading with the Rtp values before and after it, so its W ratio is taken
        /// against the Rtp measured around that reading rather than a global average.
        /// </summary>
        private class SetTestPointValue
        {
            private double _setTemperature;
            /// <summary>
            /// 设置温度
            /// </summary>
            public double SetTemperature
            {
                get { return _setTemperature; }
                set { _setTemperature = value; }
            }

            private double _resistanceValue;
            /// <summary>
            /// 电阻值
            /// </summary>
            public double ResistanceValue
            {
                get { return _resistanceValue; }
                set { _resistanceValue = value; }
            }

            /// <summary>
            /// The constructor stores the pre and suf values already divided by Wr of the Rtp
            /// reading's set temperature; the setters store whatever they are given.
            /// </summary>
            private double _preSRtpResistance;
            /// <summary>
            /// 上SRtp电阻值
            /// </summary>
            public double PreSetRtpResistance
            {
                get { return _preSRtpResistance; }
                set { _preSRtpResistance = value; }
            }

            private double _sufSRtpResistance;
            /// <summary>
            /// 下SRtp电阻值
            /// </summary>
            public double SufSRtpResistance
            {
                get { return _sufSRtpResistance; }
                set { _sufSRtpResistance = value; }
            }

            /// <summary>
            /// Wt
            /// </summary>
            public double Wt
            {
                // Wt divides the reading by the mean of the two Rtp values; e.g. 30 with 25.4 and
                // 25.6 gives 60 / 51 ≈ 1.17647. When both sides are the same reading, it is the
                // plain ratio.
                get { return ResistanceValue * 2 / (SufSRtpResistance + PreSetRtpResistance); }
            }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="pointV">设置值-电压数组</param>
            /// <param name="preRtp">前Rtp值</param>
            /// <param name="sufRtp">后Rtp值</param>
            public SetTestPointValue(PointValue pointV, PointValue preRtp, PointValue sufRtp)
            {
                // ResistanceValue takes the raw ElectricValue with no Wr correction, unlike the
                // two Rtp values below.
                SetTemperature = pointV.SetTemperatureCelsius;
                ResistanceValue = pointV.ElectricValue;
                PreSetRtpResistance = preRtp.ElectricValue / GetWr(preRtp.SetTemperatureCelsius);
                SufSRtpResistance = sufRtp.ElectricValue / GetWr(sufRtp.SetTemperatureCelsius);
            }
        }
    }
}
