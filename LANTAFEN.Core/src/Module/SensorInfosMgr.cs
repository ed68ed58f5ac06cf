namespace LANTAFEN.Core.Module
{
    /// <summary>
    /// 传感器信息的类别标题
    /// </summary>
    public static class SensorInfosMgr
    {
        /// <summary>
        /// 标准热电偶
        /// </summary>
        public const string StandardTC = "StandardTC";
        /// <summary>
        /// 标准铂电阻
        /// </summary>
        public const string SPRTHead = "SPRT";
        /// <summary>
        /// 热敏电阻
        /// </summary>
        public const string NTCHead = "NTC";
        /// <summary>
        /// 铂电阻
        /// </summary>
        public const string RTDHead = "RTD";
    }
}
