/*
 * Holds temperatures in degrees Celsius that match the ITS-90 defining fixed points, and maps a
 * test point type to its temperature. Callers turn a list of point types into numeric setpoints
 * through GetPointDefaultPoint.
 */
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public static class FixedPoints
    {
        public const double TPW = 0.01;
        public const double Cu_FP = 1084.62;
        public const double Ag_FP = 961.78;
        public const double Al_FP = 660.323;
        public const double Sb_FP = 630.63;
        public const double Zn_FP = 419.527;
        public const double Sn_FP = 231.928;
        public const double In_FP = 156.5985;
        public const double Ga_TP = 29.7646;
        public const double Hg_TP = -38.8344;
        public const double Ar_TP = -189.3442;

        /// <summary>
        /// Any point type without its own case, including the default, returns double.NaN rather
        /// than throwing, so callers get NaN as the setpoint. Cu_FP and Sb_FP have constants but no
        /// case here.
        /// </summary>
        public static double GetPointDefaultPoint(TestPointType point)
        {
            switch (point)
            {
                case TestPointType.TPW:
                    return TPW;
                case TestPointType.Ag_FP:
                    return Ag_FP;
                case TestPointType.Al_FP:
                    return Al_FP;
                case TestPointType.Zn_FP:
                    return Zn_FP;
                case TestPointType.Sn_FP:
                    return Sn_FP;
                case TestPointType.In_FP:
                    return In_FP;
                case TestPointType.Ga_TP:
                    return Ga_TP;
                case TestPointType.Hg_TP:
                    return Hg_TP;
                case TestPointType.Ar_TP:
                    return Ar_TP;
                default:
                    return double.NaN;
            }
        }
    }
}
