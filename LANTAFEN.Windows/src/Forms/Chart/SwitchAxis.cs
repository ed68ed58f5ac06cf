/*
 * Extends Axis with horizontal areas, each covering a value range with its own scale. The list
 * starts empty. The first CreateArea splits the whole line into an open-ended area below, the new
 * area and an open-ended area above. Every later area must sit inside an existing one or share one
 * of its ends; that area is then replaced by the pieces left over, and the list is re-sorted.
 * MinimumValue and MaximumValue shift the base values by the widths that scaled areas add or
 * remove before them.
 */
using System;
using System.Collections.Generic;

namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// 可切换视图坐标系
    /// </summary>
    public class SwitchAxis : Axis
    {
        private ucChart chart;
        /// <summary>
        /// 坐标偏移最小值
        /// </summary>
        public override  double OffsetValueLower
        {
            get
            {
                // Only the getter is overridden, so an assignment reaches the base setter while
                // reads still return 0.
                return 0;
            }
        }

        /// <summary>
        /// 宿主
        /// </summary>
        public ucChart Chart
        {
            get { return chart; }
            set
            {
                // The host can be set only once; later assignments are ignored.
                if (chart == null)
                    chart = value;
            }
        }
        /// <summary>
        /// 最小坐标值
        /// </summary>
        public override double MinimumValue
        {
            get
            {
                // Walks the areas in list order and accumulates how much each finite,
                // non-unit-scale area shifts the base minimum. Example: for area [10,20] with
                // scale 0.5 and a base minimum of 30, diffValue is 10 × 0.5 = 5 and 20 - 5 = 15 ≤
                // 30, so the result is 35. With a base minimum of 12, 15 > 12, so only (12 - 10) ×
                // 0.5 = 1 is added, giving 13.
                if (this.areas.Count > 0)
                {
                    double valueTotal = 0;
                    foreach (HorizontalArea horizontalArea in this.areas)
                    {
                        // Open-ended areas and areas with scale 1 contribute nothing, so they are
                        // skipped.
                        if (horizontalArea.Lower == double.MinValue || horizontalArea.Upper == double.MaxValue || horizontalArea.Scale == 1)
                            continue;
                        // Once an area starts at or beyond the base value after the shift so far,
                        // the loop stops, so no later area counts.
                        if (horizontalArea.Lower - valueTotal >= base.MinimumValue)
                            break;
                        double diffValue = (horizontalArea.Upper - horizontalArea.Lower) * (1 - horizontalArea.Scale);
                        if (horizontalArea.Upper - valueTotal - diffValue <= base.MinimumValue)
                            valueTotal += diffValue;
                        else
                            valueTotal += (base.MinimumValue - (horizontalArea.Lower - valueTotal)) * (1 - horizontalArea.Scale);
                    }
                    return base.MinimumValue + valueTotal;
                }
                else
                    return base.MinimumValue;
            }
            set
            {
                base.MinimumValue = value;
            }
        }

        /// <summary>
        /// 最大坐标值
        /// </summary>
        public override double MaximumValue
        {
            get
            {
                // Same accumulation as MinimumValue, measured against the base maximum instead.
                if (this.areas.Count > 0)
                {
                    double valueTotal = 0;
                    foreach (HorizontalArea horizontalArea in this.areas)
                    {
                        if (horizontalArea.Lower == double.MinValue || horizontalArea.Upper == double.MaxValue || horizontalArea.Scale == 1)
                            continue;
                        if (horizontalArea.Lower - valueTotal >= base.MaximumValue)
                            break;
                        double diffValue = (horizontalArea.Upper - horizontalArea.Lower) * (1 - horizontalArea.Scale);
                        // As for the minimum, the full diffValue counts once Upper - valueTotal -
                        // diffValue is at or below the base maximum.
                        if (horizontalArea.Upper - valueTotal - diffValue <= base.MaximumValue)
                            valueTotal += diffValue;
                        else
                            valueTotal += (base.MaximumValue - (horizontalArea.Lower - valueTotal)) * (1 - horizontalArea.Scale);
                    }
                    return base.MaximumValue + valueTotal;
                }
                else
                    return base.MaximumValue;
            }
            set
            {
                base.MaximumValue = value;
            }
        }

        /// <summary>
        /// Kept sorted after every successful CreateArea. ClearAreas leaves a single unbounded area
        /// in it.
        /// </summary>
        private List<HorizontalArea> areas = new List<HorizontalArea>();
        /// <summary>
        /// 列出所有区域
        /// </summary>
        public HorizontalArea[] Areas
        {
            // Returns a copy, so callers cannot change the list, and CreateArea can add and remove
            // entries while it loops over the copy.
            get { return this.areas.ToArray(); }
        }
        /// <summary>
        /// 清空所有创建区域
        /// </summary>
        public void ClearAreas()
        {
            // After clearing, one unbounded area is added, so a later CreateArea splits it in the
            // else branch instead of creating the two flanks.
            areas.Clear();
            areas.Add(new HorizontalArea(double.MinValue, double.MaxValue, chart));
        }
        /// <summary>
        /// 创建新区域
        /// </summary>
        /// <param name="lower"></param>
        /// <param name="upper"></param>
        /// <returns></returns>
        public bool CreateArea(double lower, double upper)
        {
            // Scale 1 creates an area that neither stretches nor compresses values.
            return this.CreateArea(lower, upper, 1);
        }
        /// <summary>
        /// 创建新区域
        /// </summary>
        /// <param name="lower"></param>
        /// <param name="upper"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public bool CreateArea(double lower, double upper,double scale)
        {
            // An empty or reversed range is rejected before any area is built.
            if (lower >= upper)
                return false;
            return this.CreateArea(new HorizontalArea(lower, upper, scale, chart));
        }
        /// <summary>
        /// 创建新区域
        /// </summary>
        /// <param name="horizontalArea"></param>
        /// <returns></returns>
        public bool CreateArea(HorizontalArea horizontalArea)
        {
            // The same check is repeated for callers that pass an area directly.
            if (horizontalArea.Lower >= horizontalArea.Upper)
                return false;
            bool validArea = false;
            HorizontalArea _horizontalArea = horizontalArea;
            // Only a fresh instance reaches this branch, because ClearAreas always leaves one area
            // behind.
            if (areas.Count == 0)
            {
                areas.Add(new HorizontalArea(double.MinValue, _horizontalArea.Lower,this.Chart));
                areas.Add(new HorizontalArea(_horizontalArea.Upper, double.MaxValue,this.Chart));
                validArea = true;
            }
            else
            {
                // Iterates over the Areas copy because the list itself is modified inside the
                // loop.
                foreach (HorizontalArea area in this.Areas)
                {
                    // Strictly inside an existing area, the area is split in two around the new
                    // one. For example, inserting [20,30] into [0,100] leaves [0,20] and [30,100].
                    if (_horizontalArea.Lower > area.Lower && _horizontalArea.Upper < area.Upper)
                    {
                        areas.Add(new HorizontalArea(area.Lower, _horizontalArea.Lower,this.Chart));
                        areas.Add(new HorizontalArea(_horizontalArea.Upper, area.Upper,this.Chart));
                        validArea = true;
                    }
                    else if (_horizontalArea.Lower == area.Lower && _horizontalArea.Upper < area.Upper)
                    {
                        areas.Add(new HorizontalArea(_horizontalArea.Upper, area.Upper,this.Chart));
                        validArea = true;
                    }
                    else if (_horizontalArea.Upper == area.Upper && _horizontalArea.Lower > area.Lower)
                    {
                        areas.Add(new HorizontalArea(area.Lower, _horizontalArea.Lower,this.Chart));
                        validArea = true;
                    }
                    // The first matching area is removed and the search stops. A range that spans
                    // two areas matches none of them and is rejected.
                    if (validArea)
                    {
                        areas.Remove(area);
                        break;
                    }
                }
            }
            if (validArea)
            {
                areas.Add(_horizontalArea);
                // The getters stop at the first area whose shifted Lower reaches the base value,
                // so the order produced here decides which areas count.
                HorizontalArea.Sort(areas);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
