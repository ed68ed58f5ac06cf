using System.Drawing;

namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// Represents a single vertical line on a <see cref="BezierChart"/> control.
    /// </summary>
    public class VerticalLine:ILine
    {
        #region fields
        private string name = string.Empty;
        private string legend = string.Empty;
        /// <summary>
        /// Both constructors replace this with a new pen. This class never disposes its pen.
        /// </summary>
        private Pen pen = new Pen(Color.White);
        private double value;
        private bool isBroken;
        #endregion

        #region properties



        /// <summary>
        /// The name of the data pointer.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The legend of the data pointer.
        /// </summary>
        public string Legend
        {
            get { return legend; }
            set { legend = value; }
        }

        /// <summary>
        /// The color in which the data pointer element is rendered.
        /// </summary>
        public Pen Pen
        {
            get { return pen; }
            set { pen = value; }
        }

        /// <summary>
        /// Line type.
        /// </summary>
        public LineStyle Style
        {
            get
            {
                // Always Vertical; the property has no setter.
                return LineStyle.Vertical;
            }
        }
        /// <summary>
        /// Value of the vertical line.
        /// </summary>
        public double Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        /// <summary>
        /// True if the line is broken into smaller segments.
        /// </summary>
        public bool IsBroken
        {
            get { return isBroken; }
            set { isBroken = value; }
        }


        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalLine"/> class.
        /// </summary>
        /// <param name="name">The name of the data pointer.</param>
        /// <param name="foreColor">The color in which the data pointer element is rendered.</param>
        /// <param name="width">The width of the pen to draw this line.</param>
        /// <param name="value">The value of the vertical line.</param>
        public VerticalLine(string name, Color foreColor, float width, double value)
        {
            // The width becomes the pen width. Legend stays empty and IsBroken stays false unless
            // set later.
            this.name = name;
            this.pen = new Pen(foreColor, width);
            this.value = value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalLine"/> class.
        /// </summary>
        /// <param name="name">The name of the data pointer.</param>
        /// <param name="foreColor">The color in which the data pointer element is rendered.</param>
        /// <param name="width">The width of the pen to draw this line.</param>
        /// <param name="value">The value of the vertical line.</param>
        /// <param name="isBroken">Whether or not the line is broken into smaller segments. If true, the line will be split everytime it reaches the render bounds of the chart.</param>
        public VerticalLine(string name, Color foreColor, float width, double value, bool isBroken):this(name,foreColor,width,value)
        {
            // Runs after the four-argument constructor, so name, pen and value are already set.
            this.isBroken = isBroken;
        }
        #endregion

        public void Add(DataPoint point)
        {

        }
    }
}
