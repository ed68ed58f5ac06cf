namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// None is zero, so a default-initialised field holds no marker.
    /// </summary>
    public enum MarkerStyle
    {
        None,

        /// <summary>
        /// 矩形
        /// </summary>
        Square,

        /// <summary>
        /// 圆形
        /// </summary>
        Round
    }
}
