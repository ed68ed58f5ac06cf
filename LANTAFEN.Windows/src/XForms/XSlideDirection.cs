namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// 窗口滑动方向
    /// </summary>
    public enum XSlideDirection
    {
        /// <summary>
        /// None is explicitly zero, and the four directions follow as 1 to 4.
        /// </summary>
        None = 0,

        /// <summary>
        /// 从左向右滑动
        /// </summary>
        LeftToRight,

        /// <summary>
        /// 从右向左滑动
        /// </summary>
        RightToLeft,

        /// <summary>
        /// 从上向下滑动
        /// </summary>
        TopToBottom,

        /// <summary>
        /// 从下向上滑动
        /// </summary>
        BottomToTop
    }

    /// <summary>
    /// Here None comes last, so a default-initialised value means Vertical, not None.
    /// </summary>
    public enum XSlideDirections
    {
        /// <summary>
        /// 垂直滑动
        /// </summary>
        Vertical,

        /// <summary>
        /// 水平滑动
        /// </summary>
        Horizontal,

        /// <summary>
        /// 垂直水平
        /// </summary>
        Both,

        None
    }
}
