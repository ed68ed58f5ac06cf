/*
 * Clips a chart's lines, markers and x-axis grid values to one horizontal range of the x axis,
 * from Lower to Upper, for an owning chart control. Callers create an area with its range and
 * chart, then call LoadGridValues, LoadLine for each line and LoadMarkers to fill the area's own
 * collections. Each Load call works from the current Lower and Upper, so the bounds must be set
 * before loading. Sort orders a list of areas along the axis by comparing their ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// 水平区域
    /// </summary>
    public class HorizontalArea
    {
        /// <summary>
        /// 区域名字
        /// </summary>
        private string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// 区域左下界
        /// </summary>
        private double lower;
        public double Lower
        {
            get { return this.lower; }
            set { this.lower = value; }
        }

        /// <summary>
        /// 区域右上界
        /// </summary>
        private double upper;
        public double Upper
        {
            get { return this.upper; }
            set { this.upper = value; }
        }

        /// <summary>
        /// 时间轴系数
        /// </summary>
        private double scale = 1.0;
        public double Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }

        /// <summary>
        /// 区域内的曲线或直线
        /// </summary>
        private Dictionary<string, ILine> lines = new Dictionary<string, ILine>();
        /// <summary>
        /// Builds a new list from the stored lines on every read, so adding to or removing from it
        /// does not change what the area holds; only LoadLine does that.
        /// </summary>
        public List<ILine> Lines
        {
            get
            {
                return new List<ILine>(this.lines.Values);
            }
        }

        /// <summary>
        /// 区域内的标记点
        /// </summary>
        private List<Marker> markers = new List<Marker>();
        /// <summary>
        /// Unlike Lines, this returns the stored list itself, and LoadMarkers clears and refills
        /// that same list.
        /// </summary>
        public List<Marker> Markers
        {
            get { return this.markers; }
            set { this.markers = value; }
        }

        public List<double> GridValuesX
        {
            get { return this.gridValuesX; }
        }


        /// <summary>
        /// 区域所属图表的句柄
        /// </summary>
        private ucChart chart;
        public ucChart Chart
        {
            get { return this.chart; }
        }

        /// <summary>
        /// 区域的 x 轴网格
        /// </summary>
        private List<double> gridValuesX = new List<double>();


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="lower">区域左下界</param>
        /// <param name="upper">区域右上界</param>
        /// <param name="chart">区域所属图表的句柄</param>
        public HorizontalArea(double lower, double upper, ucChart chart)
        {
            this.Lower = lower;
            this.Upper = upper;
            this.chart = chart;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="lower">区域左下界</param>
        /// <param name="upper">区域右上界</param>
        /// <param name="scale">时间轴比例系数</param>
        /// <param name="chart">区域所属图表的句柄</param>
        public HorizontalArea(double lower, double upper, double scale, ucChart chart)
        {
            this.Lower = lower;
            this.Upper = upper;
            this.chart = chart;
            // Only this constructor sets Scale; the other one keeps the default of 1.0.
            this.scale = scale;
        }
        

        /// <summary>
        /// 区域排序
        /// </summary>
        /// <param name="areas">区域链</param>
        public static void Sort(List<HorizontalArea> areas)
        {
            areas.Sort(Compare);
        }

        /// <summary>
        /// 区域比较
        /// </summary>
        /// <param name="area1">区域1</param>
        /// <param name="area2">区域2</param>
        /// <returns></returns>
        private static int Compare(HorizontalArea area1, HorizontalArea area2)
        {
            // Area 1 sorts first only when it ends at or before the point where area 2 starts,
            // e.g. [0,10] before [10,20]. Overlapping ranges such as [0,10] and [5,15] compare as
            // equal, so their order after List.Sort is not fixed.
            if (area1.Upper <= area2.Lower) return -1;
            if (area1.Lower >= area2.Upper) return 1;

            return 0;
        }


        /// <summary>
        /// 加载栅格线值
        /// </summary>
        public void LoadGridValues()
        {
            this.gridValuesX.Clear();
            int index = 0;

            // The start is aligned down to a grid step measured from the axis origin. For example,
            // Lower 17, origin 0 and grid 5 start at 15. 15 is skipped because it is below Lower,
            // then 20 is added. A Lower of Double.MinValue starts at the origin.
            double val1 = this.Lower == Double.MinValue ? this.chart.AxisX.OriginVale : this.Lower - this.chart.AxisX.OriginVale - (this.Lower - this.chart.AxisX.OriginVale) % this.chart.AxisX.GridValue + this.chart.AxisX.OriginVale;
            // Caps the number of steps at the number of grid cells that fit across the axis, and
            // skipped values count too. For example, a pixel length of 400 plus offset 0 over
            // 50-pixel cells gives 8, so at most 9 values are tried.
            int gridCount = (this.chart.AxisX.PixelLength + this.chart.AxisX.OffsetPixel) / this.chart.AxisX.GridPixelLength;
            while (val1 <= this.Upper && index <= gridCount)
            {
                // Values below Lower can only come from the aligned start, and they are stepped
                // past without being added.
                if (val1 >= this.Lower)
                {
                    this.gridValuesX.Add(val1);
                }
                val1 += this.chart.AxisX.GridValue;
                index++;
            }
        }

        /// <summary>
        /// 加载区域内的曲线或直线
        /// </summary>
        /// <param name="line">曲线或直线</param>
        public void LoadLine(ILine line)
        {
            // An earlier line with the same name is dropped first, so a horizontal line or an
            // out-of-range vertical line also clears a previous entry with that name.
            if (this.lines.ContainsKey(line.Name)) this.lines.Remove(line.Name);
            if (line.Style == LineStyle.Horizontal) return;

            if (line.Style == LineStyle.Vertical)
            {
                // A vertical line is kept whole only when its Value lies in the closed range from
                // Lower to Upper.
                if (line.Value > this.upper || line.Value < this.Lower)
                {
                    return;
                }
                else
                {
                    this.lines.Add(line.Name, line);
                    return;
                }
            }

            int index = 0;
            // Every other style is treated as a DataLine whose points the search below assumes are
            // ordered by X.
            DataLine dataLine = (DataLine)line;
            if (dataLine.Count > 0)
            {
                // Runs only when the last point is right of Lower, so the search stops before the
                // end. The index jumps by half the remaining span while the midpoint is still left
                // of Lower. For example, with 100 points and the first 70 below Lower, the index
                // jumps to 50, then 75 is tested and the search stops at 50.
                if (dataLine.Last().X > this.Lower)
                {
                    while (dataLine[index + (dataLine.Count - index) / 2].X < this.Lower)
                    {
                        index += (dataLine.Count - index) / 2;
                    }
                }
            }


            DataLine line1 = new DataLine(line.Name, line.Pen);
            while (index < dataLine.Count)
            {
                // Points still left of Lower after the search are skipped one at a time.
                if (dataLine[index].X < this.lower)
                {
                    index++;
                    continue;
                }

                // A point right of Upper is skipped when the next point is back inside the range.
                // Two points in a row past Upper, or such a point at the end, end the copy.
                if (dataLine[index].X > this.upper)
                {
                    if (dataLine.Count > index + 1)
                    {
                        if (dataLine[index + 1].X <= this.upper)
                        {
                            index++;
                            continue;
                        }
                        else
                        {
                            break;
                        }

                    }
                    else
                    {
                        break;
                    }
                }

                line1.Add(dataLine[index]);
                index++;
            }

            // The clipped copy is stored in place of the caller's line, whose points are only read
            // here.
            this.lines.Add(line1.Name, line1);
        }


        /// <summary>
        /// 加载区域内的标记点
        /// </summary>
        /// <param name="markers">指定的标记点集合</param>
        public void LoadMarkers(List<Marker> markers)
        {
            this.markers.Clear();
            foreach (Marker marker in markers)
            {
                // Markers use a half-open range, with Lower included and Upper excluded, so a
                // marker on a border shared by two adjacent areas goes only to the area that
                // starts there.
                if (marker.X >= this.lower && marker.X < this.upper)
                {
                    this.markers.Add(marker);
                }
            }
        }
    }
}
