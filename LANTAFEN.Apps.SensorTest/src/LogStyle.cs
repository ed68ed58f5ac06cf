namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Selects how results are printed.
    /// </summary>
    public enum LogStyle
    {
        /// <summary>
        /// 正常打印
        /// </summary>
        Normal,

        /// <summary>
        /// 以误差带方式打印
        /// </summary>
        ErrorBand
    }
}
