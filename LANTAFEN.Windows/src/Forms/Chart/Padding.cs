namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// Chart padding with four settable sides. No value is checked, so negative sides are kept as
    /// given.
    /// </summary>
    public class Padding
    {
        #region fields
        private int bottom;
        private int top;
        private int left;
        private int right;
        #endregion

        #region properties
        /// <summary>
        /// The padding on the bottom of the chart.
        /// </summary>
        public int Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }
        /// <summary>
        /// The padding on the top of the chart.
        /// </summary>
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        /// <summary>
        /// The padding on the left-hand side of the chart.
        /// </summary>
        public int Left
        {
            get { return left; }
            set { left = value; }
        }
        /// <summary>
        /// The padding on the right-hand side of the chart.
        /// </summary>
        public int Right
        {
            get { return right; }
            set { right = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Padding"/> class.
        /// </summary>
        /// <param name="left">The padding on the left side of the chart.</param>
        /// <param name="top">The padding on the top side of the chart.</param>
        /// <param name="right">The padding on the right side of the chart.</param>
        /// <param name="bottom">The padding on the bottom side of the chart.</param>
        public Padding(int left, int top, int right, int bottom)
        {
            // Takes left, top, right, bottom, an order unlike the field order, so positional calls
            // must follow the parameters.
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
        #endregion


    }



}
