namespace SelreFen.Formulae.Calculator
{
    /// <summary>
    /// 温度固定点(℃)
    /// </summary>
    public static class FixedPoints
    {
        /// <summary>
        /// 水三相点
        /// </summary>
        public const double TPW = 0.01;
        /// <summary>
        /// 铜凝固点
        /// </summary>
        public const double Cu_FP = 1084.62;
        /// <summary>
        /// 银凝固点
        /// </summary>
        public const double Ag_FP = 961.78;
        /// <summary>
        /// 铝凝固点
        /// </summary>
        public const double Al_FP = 660.323;
        /// <summary>
        /// 锑凝固点
        /// </summary>
        public const double Sb_FP = 630.63;
        /// <summary>
        /// 锌凝固点
        /// </summary>
        public const double Zn_FP = 419.527;
        /// <summary>
        /// 锡凝固点
        /// </summary>
        public const double Sn_FP = 231.928;
        /// <summary>
        /// 铟凝固点
        /// </summary>
        public const double In_FP = 156.5985;
        /// <summary>
        /// 镓三相点
        /// </summary>
        public const double Ga_TP = 29.7646;
        /// <summary>
        /// 汞三相点
        /// </summary>
        public const double Hg_TP = -38.8344;
        /// <summary>
        /// 氩三相点
        /// </summary>
        public const double Ar_TP = -189.3442;
        /// <summary>
        /// 绝对零度(0开尔文)
        /// </summary>
        public const double AbsoluteZero = -273.15;
    }
}
