/*
 * Maps pixel positions along a chart axis to coordinate values. The axis starts at originVale plus
 * offsetValue and advances scale units per pixel, so the last pixel of pixelLength reaches
 * MaximumValue. Initialize derives the grid size, scale and origin from a value range. OffsetValue
 * is clamped by two bounds that subclasses may override. Format renders a value either as a
 * rounded number or as a clock time in seconds.
 */
using System;

using SelreFen.Conversion;

namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// 坐标轴
    /// </summary>
    public class Axis
    {
        private string title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private bool isScroll=false;
        /// <summary>
        /// 是否可滚动
        /// </summary>
        public bool IsScroll
        {
            get { return isScroll; }
            set { isScroll = value; }
        }
        private int gridPixelLength = 50;
        /// <summary>
        /// 网格线像素长度
        /// </summary>
        public int GridPixelLength
        {
            get { return gridPixelLength; }
            set { gridPixelLength = value; }
        }
        /// <summary>
        /// 网格线对应的坐标值
        /// </summary>
        public double GridValue
        {
            // Coordinate span of one grid cell, for example scale 0.1 times 50 pixels gives 5. The
            // setter ignores values of zero or less and changes scale rather than the pixel
            // length.
            get { return this.scale * GridPixelLength; }
            set { if (value > 0) this.scale =value /this.GridPixelLength; }
        }
        private int pixelLength;
        /// <summary>
        /// 轴像素长度
        /// </summary>
        public int PixelLength
        {
            get { return pixelLength; }
            set { pixelLength = value; }
        }
        /// <summary>
        /// A negative value makes Format use plain ToString; zero or more fixes the number of
        /// decimal places.
        /// </summary>
        private int decimals=-1;
        /// <summary>
        /// 最大刻度
        /// </summary>
        public int Decimals
        {
            get { return decimals; }
            set { decimals = value; }
        }
        private double originVale;
        /// <summary>
        /// 初始坐标值
        /// </summary>
        public double OriginVale
        {
            get { return originVale; }
            set { originVale = value; }
        }
        private double scale=.1;
        /// <summary>
        /// 单位像素刻度
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { if (scale > 0) scale = value; }
        }
        private double offsetValue;
        /// <summary>
        /// 坐标偏移值
        /// </summary>
        public double OffsetValue
        {
            get { return offsetValue; }
            set
            {
                // Values below the lower bound take the offsetValueLower field and values above
                // the upper bound take offsetValeUpper. The default bounds span the whole double
                // range, so by default nothing is clamped.
                if (value < OffsetValueLower)
                    offsetValue = offsetValueLower;
                else if (value > OffsetValeUpper)
                    offsetValue = offsetValeUpper;
                else
                 offsetValue = value; 
            }
        }
        private double offsetValueLower = double.MinValue;
        /// <summary>
        /// 坐标偏移最小值
        /// </summary>
        public virtual double OffsetValueLower
        {
            get { return offsetValueLower; }
            set { offsetValueLower = value; }
        }
        private double offsetValeUpper =double.MaxValue;
        /// <summary>
        /// 坐标偏移最大值
        /// </summary>
        public virtual  double OffsetValeUpper
        {
            get { return offsetValeUpper; }
            set { offsetValeUpper = value; }
        }
        private CoordinateFormat valueType;
        /// <summary>
        /// 坐标格式
        /// </summary>
        public CoordinateFormat CoorFormat
        {
            get { return valueType; }
            set { valueType = value; }
        }
        /// <summary>
        /// 距离坐标原点的像素长度
        /// </summary>
        public int OffsetPixel
        {
            // Offset expressed in pixels and rounded up, for example offset 5 at scale 2 gives
            // 2.5, which becomes 3.
            get { return (int)Math.Ceiling(OffsetValue / scale); }
        }
        /// <summary>
        /// 最小坐标值
        /// </summary>
        public virtual double MinimumValue
        {
            get { return originVale + offsetValue; }
            // Moves the offset so the start lands on the given value while the origin stays fixed.
            // It writes the field directly, so the OffsetValue clamp is not applied.
            set { offsetValue = value - originVale; }
        }
        /// <summary>
        /// 最大坐标值
        /// </summary>
        public virtual double MaximumValue
        {
            // Start value plus the span of every pixel. For example origin 0, offset 0, scale 0.2
            // and 500 pixels give 100.
            get { return originVale + offsetValue + scale * pixelLength; }
            // Keeps the start fixed and solves for scale. For example a maximum of 100 with a
            // start of 0 over 500 pixels sets scale to 0.2.
            set { scale = (value - (originVale + offsetValue)) / pixelLength; }
        }
        public Axis()
        {          
        }
        public Axis(int pixelLength)
        {
            this.pixelLength = pixelLength;
        }
        /// <summary>
        /// 格式化坐标值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual string Format(double value)
        {
            if (CoorFormat == CoordinateFormat.Numeric)
            {
                // With a negative decimals value the number is not rounded and uses default
                // formatting.
                if (decimals < 0)
                    return value.ToString();
                else
                {
                    value = Math.Round(value, decimals);
                    // Rounding is done first, so NaN or an infinite value is shown as a dash
                    // placeholder instead of being passed to TextConverter.
                    if (double.IsNaN(value) || double.IsInfinity(value))
                        return "------";
                    string number = TextConverter.Format((float)value,decimals,false); 
                    return number;
                }

            }
            else
            {
                // Any format other than Numeric treats the value as seconds. For example 125 gives
                // 02:05 and 3725 gives 01:02:05. TimeSpan.Hours drops whole days, so 90000 seconds
                // shows as 01:00:00.
                TimeSpan time = TimeSpan.FromSeconds(value);
                if (time.Hours == 0)
                    return string.Format("{0}:{1}", time.Minutes.ToString("D2"), time.Seconds.ToString("D2"));
                else
                    return string.Format("{0}:{1}:{2}", time.Hours.ToString("D2"), time.Minutes.ToString("D2"), time.Seconds.ToString("D2"));
            }

        }
        /// <summary>
        /// 初始化坐标系
        /// </summary>
        /// <param name="minimumValue">X轴最小坐标数值</param>
        /// <param name="maximumValue">X轴最大坐标数值</param>
        /// <param name="gridCount">X轴网格数量</param>
        public void Initialize(double minimumValue, double maximumValue, int gridCount)
        {
            // A reversed range is swapped, so Initialize(100, 0, n) behaves like Initialize(0,
            // 100, n).
            if (minimumValue > maximumValue)
            {
                double temp = minimumValue;
                minimumValue = maximumValue;
                maximumValue = temp;
            }
            // Integer division: 500 pixels over 10 grids gives 50 pixels each, and any remainder
            // pixels are dropped. A gridCount of zero throws DivideByZeroException here.
            gridPixelLength = pixelLength / gridCount;
            // Units per pixel, for example (100 - 0) / 10 / 50 = 0.2.
            scale = (maximumValue - minimumValue) / gridCount / gridPixelLength;
            // offsetValue is not reset, so MinimumValue equals minimumValue only when the offset
            // is already zero.
            originVale = minimumValue;
           

        }
    }
}
