namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// 滑动速度
    /// </summary>
    public struct XSlideSpeed
    {
        /// <summary>
        /// 垂直速度
        /// </summary>
        public float Vertical;

        /// <summary>
        /// 水平速度
        /// </summary>
        public float Horizontal;
    }
}
