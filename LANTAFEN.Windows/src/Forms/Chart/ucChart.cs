/*
 * A Windows Forms chart control that holds a keyed collection of lines (data polylines plus
 * vertical and horizontal reference lines) and a list of point markers, and draws them over a grid
 * that can scroll. Adding points or lines, dragging inside the plot area and resizing all call
 * Invalidate, so those changes reach the screen through OnPaint. OnPaint draws titles and tick
 * labels onto a bitmap the size of the whole control. It draws grid, series, markers and border
 * onto a separate plot-area bitmap, copies that bitmap in at the padding offset, and puts the
 * result on screen in one call. The two Axis objects carry the shared scroll state. Dragging and
 * AddPoint change their OffsetValue, and OnPaint reads their minimum, maximum, scale and pixel
 * offset to turn data values into pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using LANTAFEN.Windows.Drawing;

namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// 图表
    /// </summary>
    public class ucChart : ucUserControl
    {
        /// <summary>
        /// 系列
        /// </summary>
        DataSeries series = new DataSeries();
        /// <summary>
        /// 系列
        /// </summary>
        protected DataSeries Series 
        {
            get { return this.series; }
        }

        /// <summary>
        /// 标记列表
        /// </summary>
        private List<Marker> markers = new List<Marker>();

        /// <summary>
        /// 标记列表
        /// </summary>
        public List<Marker> Markers
        {
            get { return this.markers; }
            // The setter stores the caller's list reference itself, so later changes to that list
            // show up in the chart on its next repaint.
            set { this.markers = value; }
        }

        /// <summary>
        /// 是否序列化Markers
        /// </summary>
        /// <returns></returns>
        private bool ShouldSerializeMarkers()
        {
            // Returning false keeps the Windows Forms designer from writing the marker list into
            // generated code, so markers exist only at run time.
            return false;
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return this.title; }
            // When a title is set, OnPaint grows the top padding if it is shorter than one text
            // line.
            set { this.title = value; }
        }    

        /// <summary>
        /// 字体
        /// </summary>
        private Font font = new Font("Arial", 12.0f, FontStyle.Regular);
        
        /// <summary>
        /// 字体
        /// </summary>
        public override Font Font
        {
            get { return this.font; }
            // This field starts as Arial 12. OnPaint uses it to measure a "0" for label spacing
            // and for all text it draws, including titles, tick labels and marker labels.
            set { this.font = value; }
        }

        /// <summary>
        /// X轴
        /// </summary>
        Axis axisX = new Axis();

        /// <summary>
        /// X轴
        /// </summary>
        public virtual Axis AxisX 
        {
            get { return this.axisX; }
        }

        /// <summary>
        /// Y轴
        /// </summary>
        Axis axisY = new Axis();

        /// <summary>
        /// Y轴
        /// </summary>
        public virtual Axis AxisY 
        {
            get { return this.axisY; }
        }

        /// <summary>
        /// 填补
        /// </summary>
        Padding padding = new Padding(50, 25, 10, 50);

        /// <summary>
        /// 填补
        /// </summary>
        public Padding Padding
        {
            get { return this.padding; }
            // The padding gives the left, top, right and bottom margins in pixels around the plot
            // area, and titles and tick labels are drawn into these margins. Setting it does not
            // update the axes' PixelLength; that happens on the next resize, or when OnPaint grows
            // the padding to fit titles.
            set { this.padding = value; }
        }

        /// <summary>
        /// 线
        /// </summary>
        Pen gridPen = new Pen(Color.FromArgb(35, 35, 35), 1.0f);

        /// <summary>
        /// 线
        /// </summary>
        public Pen GridPen 
        {
            get { return this.gridPen; }
            set { this.gridPen = value; }
        }

        /// <summary>
        /// 网格区域
        /// </summary>
        public Size GridArea
        {
            get
            { 
                // The plot area is the control size minus the padding. With the default padding
                // (50, 25, 10, 50), a 400x300 control gives 340x225. On a small control the result
                // can be zero or negative, which is why OnPaint clamps its plot bitmap to at least
                // 1x1.
                return new Size(this.Width - this.padding.Left - this.padding.Right, this.Height - this.padding.Top - this.padding.Bottom); 
            }
        }

        /// <summary>
        /// 边线
        /// </summary>
        Pen borderPen = new Pen(Color.Gray, 2.0f);

        /// <summary>
        /// 边线
        /// </summary>
        public Pen BorderPen
        {
            get { return this.borderPen; }
            set { this.borderPen = value; }
        }             

        /// <summary>
        /// 是否按下按键
        /// </summary>
        private bool isMouseDown = false; 
        /// <summary>
        /// 使用者拖动图表的X轴按键按下时的坐标
        /// </summary>
        private Point mouseDownPoint = new Point();
        /// <summary>
        /// 按键按下是引发
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press with any mouse button starts a drag only when it falls strictly inside the
            // plot area. A press on the margins leaves isMouseDown false, so OnMouseMove ignores
            // the move.
            if (e.X > this.padding.Left && e.X < this.Width - this.padding.Right && e.Y > this.padding.Top && e.Y < this.Height - this.padding.Bottom)
            {
                this.isMouseDown = true;
                this.mouseDownPoint.X = e.X;
                this.mouseDownPoint.Y = e.Y;
            }
        }

        /// <summary>
        /// 按键松开时引发
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button anywhere ends the drag.
            this.isMouseDown = false;
        }       

        /// <summary>
        /// 鼠标偏移量X
        /// </summary>
        public static int offsetX = 0;

        /// <summary>
        /// 鼠标移动就会引发
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves are ignored until a press inside the plot area has started a drag.
            if (!this.isMouseDown)
                return;
            // A move that leaves the plot area is skipped without updating the anchor. When the
            // pointer comes back, the next delta is measured from the last point that was inside.
            if (e.X > this.padding.Left && e.X < this.Width - this.padding.Right && e.Y > this.padding.Top && e.Y < this.Height - this.padding.Bottom)
            {
                // The X offset goes down by the pixel delta times Scale. For example, dragging 10
                // px to the right with Scale 0.5 lowers OffsetValue by 5.
                if (this.AxisX.IsScroll)
                    this.AxisX.OffsetValue -= (e.X - this.mouseDownPoint.X) * this.AxisX.Scale;
                // Y is added rather than subtracted because screen Y grows downward, while OnPaint
                // plots larger values higher (y = areaHeight - ...).
                if (this.AxisY.IsScroll)
                    this.AxisY.OffsetValue += (e.Y - this.mouseDownPoint.Y) * this.AxisY.Scale;
                // The static offsetX is shared by every chart instance. It builds up the raw
                // horizontal pixel drag whether or not the X axis scrolls.
                offsetX -= e.X - this.mouseDownPoint.X;
                // Moving the anchor to the current point makes each move apply only the delta
                // since the previous move.
                this.mouseDownPoint.X = e.X;
                this.mouseDownPoint.Y = e.Y;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 尺寸改变时就会引发
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnResize(EventArgs e)
        {
            // Axis lengths are updated only while both dimensions are positive, so a zero-size
            // control does not overwrite them.
            if (this.Width>0&&this.Height>0)
            {
                // PixelLength tracks the plot area. OnPaint uses it as the full extent of vertical
                // reference lines (Y axis) and horizontal ones (X axis).
                this.AxisX.PixelLength = this.GridArea.Width;
                this.AxisY.PixelLength = this.GridArea.Height;
            }
            this.Invalidate();
        }

        /// <summary>
        /// 不绘制背景
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The plot size is read once here and used for the whole paint, even if the padding
            // changes further down.
            int areaWidth = this.GridArea.Width;
            int areaHeight = this.GridArea.Height;

            // This buffer covers the whole control and receives the background, titles and tick
            // labels. The plot bitmap below is copied into it, and the result goes to the screen
            // in one call, which together with the empty OnPaintBackground avoids flicker.
            Bitmap drawRanBitmap = new Bitmap(this.Width, this.Height);
            Graphics drawRanGraphics = Graphics.FromImage(drawRanBitmap);
            drawRanGraphics.Clear(this.BackColor);

            // The size is clamped to at least 1x1 because Bitmap rejects zero or negative sizes,
            // which occur when the control is smaller than its padding.
            Bitmap bitmap = new Bitmap(Math.Max(areaWidth, 1), Math.Max(areaHeight, 1));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(this.BackColor);
                Brush brush = new SolidBrush(this.ForeColor);
                // This is the height of one text line in the chart font. It sets the minimum top
                // padding for a title, twice it for the bottom padding with an X-axis title, and
                // centers Y tick labels on their grid lines.
                SizeF f = drawRanGraphics.MeasureString("0", this.Font);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;

                if (!string.IsNullOrEmpty(this.Title))
                {
                    // The top margin grows to one line plus 2 px, and the Y axis length is
                    // recomputed for the smaller plot. For example, a 20 px line with a top
                    // padding of 10 makes the top 22.
                    if (this.Padding.Top<f.Height)
                    {
                        this.padding.Top = (int)f.Height + 2;
                        this.AxisY.PixelLength = this.GridArea.Height;
                    }

                    // The title is centered over the plot width, in the band between the control's
                    // top edge and the plot.
                    drawRanGraphics.DrawString(this.Title, this.Font, brush, new RectangleF(this.Padding.Left, 0, areaWidth, this.Padding.Top), sf);
                }
                if (!string.IsNullOrEmpty(this.AxisX.Title))
                {
                    // The bottom margin needs two lines: its upper half holds the X tick labels
                    // and its lower half holds the axis title.
                    if (this.Padding.Bottom < f.Height*2)
                    {
                        this.padding.Bottom = (int)f.Height*2 + 2;
                        this.AxisY.PixelLength = this.GridArea.Height;
                    }

                    drawRanGraphics.DrawString(this.AxisX.Title, this.Font, brush, new RectangleF(this.Padding.Left, this.Height - this.Padding.Bottom / 2, areaWidth, this.Padding.Bottom / 2), sf);
                }
                if (!string.IsNullOrEmpty(this.AxisY.Title))
                {
                    // The Y title goes in the left half of the left margin. Tick labels are
                    // right-aligned so they end 5 px short of the plot.
                    drawRanGraphics.DrawString(this.AxisY.Title, this.Font, brush, new RectangleF(0, this.Padding.Top, this.Padding.Left / 2, areaHeight), sf);
                }

                // The visible data range is read from the axes once. Series and markers are mapped
                // with (value - minimum) / Scale, so Scale acts as data units per pixel.
                double xMinimumValue = this.AxisX.MinimumValue;
                double yMinimumValue = this.AxisY.MinimumValue;

                double xMaximumValue = this.AxisX.MaximumValue;
                double yMaximumValue = this.AxisY.MaximumValue;

                StringFormat yaxisSF = new StringFormat();
                yaxisSF.Alignment = StringAlignment.Far;

                // The double modulo gives a non-negative remainder of OffsetPixel within one grid
                // cell, even for negative offsets. For OffsetPixel -30 and GridPixelLength 50 it
                // gives ((-30 % 50) + 50) % 50 = 20, whereas -30 % 50 alone is -30.
                int startZeroOffsetY = ((this.AxisY.OffsetPixel % this.AxisY.GridPixelLength) + this.AxisY.GridPixelLength) % this.AxisY.GridPixelLength;
                // Subtracting the remainder first makes the division exact and gives the number of
                // whole cells before the offset. For example, -30 yields (-30 - 20) / 50 = -1.
                int startGridY = (this.AxisY.OffsetPixel - startZeroOffsetY) / this.AxisY.GridPixelLength;
                // The first horizontal line starts below the plot bottom by the remainder. The
                // loop then walks upward one cell at a time and draws only lines within
                // 0..areaHeight.
                int yIndex = areaHeight + Math.Abs(startZeroOffsetY);
                // This is the tick value of the first line actually drawn. With a zero remainder
                // that line sits on the bottom edge and is cell startGridY; otherwise it is the
                // next cell. For example, startGridY -1 with remainder 20 gives OriginVale + 0 *
                // GridValue.
                double yTick = this.AxisY.OriginVale + (startZeroOffsetY == 0 ? startGridY * this.AxisY.GridValue : (startGridY + 1) * this.AxisY.GridValue);

                // GridPixelLength must be positive: zero makes the modulo above throw
                // DivideByZeroException, and a negative step would never end the loop.
                for (; yIndex >= 0; yIndex -= this.AxisY.GridPixelLength)
                {
                    if (yIndex <= areaHeight)
                    {
                        graphics.DrawLine(this.GridPen, 0, yIndex, areaWidth, yIndex);
                        // Each label box is centered vertically on its line, by moving it up half
                        // a text line, and shifted into control coordinates by the top padding.
                        drawRanGraphics.DrawString(this.AxisY.Format(yTick), this.Font, brush, new RectangleF(0, yIndex + this.Padding.Top - f.Height / 2, this.Padding.Left - 5, this.AxisY.GridPixelLength), yaxisSF);
                        yTick += this.AxisY.GridValue;
                    }
                }

                StringFormat xaxisSF = new StringFormat();
                xaxisSF.Alignment = StringAlignment.Center;

                // This computes the same non-negative remainder as for Y, now along X.
                int startZeroOffsetX = ((this.AxisX.OffsetPixel % this.AxisX.GridPixelLength) + this.AxisX.GridPixelLength) % this.AxisX.GridPixelLength;
                int startGridX = (this.AxisX.OffsetPixel - startZeroOffsetX) / this.AxisX.GridPixelLength;
                // X lines start left of the plot by the remainder and walk right. The first line
                // drawn is at GridPixelLength minus the remainder (30 for 50 and 20), or at 0 when
                // the remainder is zero.
                int xIndex = -Math.Abs(startZeroOffsetX);
                double xTick = this.AxisX.OriginVale + (startZeroOffsetX == 0 ? startGridX * this.AxisX.GridValue : (startGridX + 1) * this.AxisX.GridValue);

                for (; xIndex <= areaWidth; xIndex += this.AxisX.GridPixelLength)
                {
                    if (xIndex >= 0)
                    {
                        graphics.DrawLine(this.GridPen, xIndex, areaHeight, xIndex, 0);
                        // Each X label box is one grid cell wide, centered on its line, and placed
                        // 5 px below the plot in the upper half of the bottom margin.
                        drawRanGraphics.DrawString(this.AxisX.Format(xTick), this.Font, brush, new RectangleF(xIndex + this.Padding.Left - this.AxisX.GridPixelLength / 2, this.Height - this.Padding.Bottom + 5, this.AxisX.GridPixelLength, this.Padding.Bottom / 2), xaxisSF);
                        xTick += this.AxisX.GridValue;
                    }
                }


                // Style decides which concrete type each entry is cast to. An entry whose Style
                // does not match its class throws InvalidCastException here.
                foreach (ILine line in this.Series.Values)
                {
                    if (line.Style == LineStyle.Vertical)
                    {
                        VerticalLine vline = (VerticalLine)line;
                        // Reference lines on or outside the edges of the visible range are
                        // skipped, because both comparisons are strict.
                        if (vline.Value > xMinimumValue && vline.Value < xMaximumValue)
                        {
                            // For example, Value 15 with minimum 10 and Scale 0.5 gives x = 10 px
                            // from the plot's left edge.
                            int x = (int)((vline.Value - xMinimumValue) / this.AxisX.Scale);
                            int startIndex = 0;
                            int endIndex = this.AxisY.PixelLength;
                            if (!vline.IsBroken)
                                graphics.DrawLine(vline.Pen, x, startIndex, x, endIndex);
                            else
                            {
                                // Broken lines draw dashes one third of a cell long, starting
                                // every two thirds of a cell. With GridPixelLength 60 that is 20
                                // px drawn, then 20 px left empty.
                                while (startIndex < endIndex)
                                {
                                    graphics.DrawLine(vline.Pen, x, startIndex, x, startIndex + this.AxisY.GridPixelLength / 3);
                                    startIndex += this.AxisY.GridPixelLength * 2 / 3;
                                }
                            }
                        }
                    }
                    else if (line.Style == LineStyle.Horizontal)
                    {
                        HorizontalLine hline = (HorizontalLine)line;
                        if (hline.Value > yMinimumValue && hline.Value < yMaximumValue)
                        {
                            // Y is flipped so larger values sit higher. For example, value 30 with
                            // minimum 10 and Scale 0.5 in a 225 px plot gives y = 225 - 40 = 185.
                            int y = areaHeight - (int)((hline.Value - yMinimumValue) / this.AxisY.Scale);
                            int startIndex = 0;
                            int endIndex = this.AxisX.PixelLength;
                            if (!hline.IsBroken)
                                graphics.DrawLine(hline.Pen, startIndex, y, endIndex, y);
                            else
                            {
                                while (startIndex < endIndex)
                                {
                                    // This uses the same dash pattern as the vertical case, laid
                                    // along X.
                                    graphics.DrawLine(hline.Pen, startIndex, y, startIndex + this.AxisX.GridPixelLength / 3, y);
                                    startIndex += this.AxisX.GridPixelLength * 2 / 3;
                                }
                            }
                        }
                    }
                    else
                    {
                        int startIndex = 0;
                        DataLine dataLine = (DataLine)line;
                        List<Point> points = new List<Point>(dataLine.Count);

                        //快速筛选
                        if (dataLine.Count > 0 && dataLine.Last().X > xMinimumValue)
                        {
                            // This search expects points sorted by X. While the midpoint of the
                            // remaining span lies left of the minimum, it jumps halfway forward;
                            // with 100 points it checks index 50, then 75, and so on. The guard
                            // above ensures the last point is past the minimum, so the loop stops.
                            // The jump may land before the first visible point, and the scan below
                            // covers the rest.
                            while (dataLine[startIndex + (dataLine.Count - startIndex) / 2].X < xMinimumValue)
                                startIndex += (dataLine.Count - startIndex) / 2;
                        }

                        while (startIndex < dataLine.Count)
                        {
                            // A point is kept if it lies inside the X range or is the neighbour
                            // just outside either edge. This lets the polyline run to the plot
                            // borders, with the outside part falling beyond the bitmap.
                            if ((dataLine[startIndex].X >= xMinimumValue || (startIndex < dataLine.Count - 1 && dataLine[startIndex + 1].X >= xMinimumValue)) &&
                                (dataLine[startIndex].X <= xMaximumValue || (startIndex >= 1 && dataLine[startIndex - 1].X <= xMaximumValue)))
                            {
                                int x = (int)((dataLine[startIndex].X - xMinimumValue) / this.AxisX.Scale);
                                int y = areaHeight - (int)((dataLine[startIndex].Y - yMinimumValue) / this.AxisY.Scale);
                                points.Add(new Point(x, y));
                            }

                            startIndex++;
                        }

                        // DrawLines needs at least two points, so a single kept point draws
                        // nothing.
                        if (points.Count > 1)
                            graphics.DrawLines(dataLine.Pen, points.ToArray());

                        // This block sits in the DataLine branch, so the marker list is drawn once
                        // for each data line and not at all when the series has none.
                        if (this.Markers.Count > 0)
                        {
                            foreach (Marker marker in this.Markers)
                            {
                                // Unlike reference lines, markers use inclusive bounds, and
                                // markers with Visible false are skipped.
                                if (marker.Visible && marker.X >= xMinimumValue && marker.X <= xMaximumValue && marker.Y >= yMinimumValue && marker.Y <= yMaximumValue)
                                {
                                    int x = (int)((marker.X - xMinimumValue) / this.AxisX.Scale);
                                    int y = areaHeight - (int)((marker.Y - yMinimumValue) / this.AxisY.Scale);
                                    // The shape is centered on the mapped point. A style other
                                    // than Square or Round draws no shape but can still show its
                                    // label.
                                    if (marker.Style == MarkerStyle.Square)
                                        graphics.FillRectangle(new SolidBrush(marker.Color), new Rectangle(x - marker.Size.Width / 2, y - marker.Size.Height / 2, marker.Size.Width, marker.Size.Height));
                                    else if (marker.Style == MarkerStyle.Round)
                                        graphics.FillEllipse(new SolidBrush(marker.Color), new Rectangle(x - marker.Size.Width / 2, y - marker.Size.Height / 2, marker.Size.Width, marker.Size.Height));
                                    if (!string.IsNullOrEmpty(marker.Label))
                                        graphics.DrawString(marker.Label, this.Font, new SolidBrush(marker.Color), x + 2, y);
                                }
                            }
                        }
                    }
                }
                // The border is drawn after everything else, so it sits on top of grid lines and
                // series along the plot edges.
                graphics.DrawLine(this.BorderPen, 0, areaHeight, areaWidth, areaHeight);
                graphics.DrawLine(this.BorderPen, 0, 0, areaWidth, 0);
                graphics.DrawLine(this.BorderPen, areaWidth, areaHeight, areaWidth, 0);
                graphics.DrawLine(this.BorderPen, 0, areaHeight, 0, 0);
            }
            // The plot bitmap is placed at the padding offset inside the full buffer, and the full
            // buffer is then drawn to the screen.
            drawRanGraphics.DrawImage(bitmap, this.Padding.Left, this.Padding.Top);
            e.Graphics.DrawImage(drawRanBitmap, 0, 0);
            bitmap.Dispose();
            drawRanBitmap.Dispose();
            drawRanGraphics.Dispose();
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="value">数值</param>
        /// <param name="decimals">值保留小数位数</param>
        /// <returns>字符串</returns>
        protected virtual string Format(double value, int decimals)
        {
            // A negative decimals count skips rounding and returns the value's default ToString
            // text, including for NaN and infinities.
            if (decimals < 0)
                return value.ToString();
            value = Math.Round(value, decimals);
            // NaN and infinities become a fixed dash placeholder instead of their names.
            if (double.IsNaN(value) || double.IsInfinity(value))
                return "------";
            // This builds a fixed-point pattern such as {0:F2}, so 3.14159 with 2 decimals becomes
            // 3.14, formatted with the current culture.
            string formatFixed = "{0:F" + decimals + "}";
            string result = string.Format(formatFixed, value);
            return result;
        }

        /// <summary>
        /// 获取小数有效位数 [0~6]
        /// </summary>
        /// <param name="value">数值</param>
        /// <returns>小数有效位数</returns>
        private int DecimalBits(double value)
        {
            // The loop finds the fewest decimals, from 0 to 6, at which rounding leaves the value
            // non-zero. For example, 0.004 gives 3, because it rounds to 0 at 0, 1 and 2 places; 5
            // gives 0; and zero, or a value under about 0.000005 in size, runs the loop out and
            // gives 6.
            int decimalsValue;
            for (decimalsValue = 0; decimalsValue < 6; decimalsValue++)
            {
                if (Math.Round(value, decimalsValue) != 0)
                    break;
            }
            return decimalsValue;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public virtual void Clear()
        {
            // This empties the lines and markers and resets both axis offsets to zero; the static
            // offsetX keeps its value.
            this.series.Clear();
            this.Markers.Clear();
            this.AxisX.OffsetValue = this.AxisY.OffsetValue = 0;
            this.Invalidate();
        }

        /// <summary>
        /// 移除线条
        /// </summary>
        /// <param name="name">线名</param>
        public void RemoveLine(string name)
        {
            this.series.Remove(name);
            this.Invalidate();
        }

        /// <summary>
        /// 添加线
        /// </summary>
        /// <param name="line">线</param>
        public void AddLine(ILine line)
        {
            // Lines are keyed by line.Name, the same key that RemoveLine and AddPoint look up.
            this.series.Add(line.Name, line);
            this.Invalidate();
        }

        /// <summary>
        /// 添加Marker
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="type">样式</param>
        /// <param name="color">颜色</param>
        public virtual void AddMarker(double x, double y, MarkerStyle type, Color color)
        {
            // Unlike the line methods, this does not invalidate, so the marker appears at the next
            // repaint.
            this.markers.Add(new Marker(x, y, type, color));
        }

        /// <summary>
        /// 添加Marker
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="label">标签文本</param>
        /// <param name="type">样式</param>
        /// <param name="color">颜色</param>
        public virtual void AddMarker(double x, double y, string label, MarkerStyle type, Color color)
        {
            this.markers.Add(new Marker(x, y, label, type, color));
        }

        /// <summary>
        /// 添加点
        /// </summary>
        /// <param name="point">点</param>
        public void AddPoint(DataPoint point)
        {
            // Points given without a line name go to the line keyed by the empty string.
            this.AddPoint(string.Empty, point);
        }

        /// <summary>
        /// 添加点
        /// </summary>
        /// <param name="lineName">线名</param>
        /// <param name="point">点</param>
        public virtual void AddPoint(string lineName, DataPoint point)
        {
            // An unknown name creates a white, 1 px DataLine on demand.
            if (!this.series.ContainsKey(lineName))
                this.series.Add(lineName, new DataLine(lineName, Color.White, 1F));

            // With a scrolling axis, the offset moves by exactly the overshoot. For example, with
            // maximum 100, a point at 104 raises OffsetValue by 4, and a point below the minimum
            // lowers it by the gap.
            if (this.AxisX.IsScroll)
            {
                if (point.X > this.AxisX.MaximumValue)
                    this.AxisX.OffsetValue += point.X - this.AxisX.MaximumValue;
                else if (point.X < this.AxisX.MinimumValue)
                    this.AxisX.OffsetValue += point.X - this.AxisX.MinimumValue;
            }
            if (this.AxisY.IsScroll)
            {
                if (point.Y > this.AxisY.MaximumValue)
                    this.AxisY.OffsetValue += point.Y - this.AxisY.MaximumValue;
                else if (point.Y < this.AxisY.MinimumValue)
                    this.AxisY.OffsetValue += point.Y - this.AxisY.MinimumValue;
            }

            // OnPaint's quick search expects each data line in ascending X order, which holds when
            // points are added in that order.
            this.series[lineName].Add(point);
            this.Invalidate();
        }
    }
}
