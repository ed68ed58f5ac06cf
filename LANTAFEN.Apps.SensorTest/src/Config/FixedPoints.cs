namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// Defining fixed-point temperatures in °C, used as default test points.
    /// </summary>
    public static class FixedPoints
    {
        /// <summary>
        /// 三相点水
        /// </summary>
        public const double TPW = 0.01;

        /// <summary>
        /// 铜点
        /// </summary>
        public const double Cu_FP = 1084.62;

        /// <summary>
        /// 银点
        /// </summary>
        public const double Ag_FP = 961.78;

        /// <summary>
        /// 铝点
        /// </summary>
        public const double Al_FP = 660.323;

        /// <summary>
        /// 锑点
        /// </summary>
        public const double Sb_FP = 630.63;

        /// <summary>
        /// 锌点
        /// </summary>
        public const double Zn_FP = 419.527;

        /// <summary>
        /// 锡点
        /// </summary>
        public const double Sn_FP = 231.928;

        /// <summary>
        /// 铟点
        /// </summary>
        public const double In_FP = 156.5985;

        /// <summary>
        /// 镓点
        /// </summary>
        public const double Ga_TP = 29.7646;

        /// <summary>
        /// 汞点
        /// </summary>
        public const double Hg_TP = -38.8344;

        /// <summary>
        /// 氩点
        /// </summary>
        public const double Ar_TP = -189.3442;
    }
}
