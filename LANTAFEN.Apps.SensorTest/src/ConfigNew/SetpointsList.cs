/*
 * Keeps the ordered setpoints of a test together with the temperature range they cover and the
 * error-limit data. Points can be built from plain values (the Setpoints setter, UpdateAllPoints,
 * AddSetpoints) or from a pair of SPRT coefficient types, which picks fixed points and the range.
 * Each entry's Index is meant to equal its list position, and the add and update methods assign it
 * that way. The All* properties read their value from the first entry and write it to every entry.
 * New points copy those values, so points added later take on the first point's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LANTAFEN.Apps.SensorTest.Config;
using LANTAFEN.Apps.SensorTest.Enum;
using Newtonsoft.Json;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class SetpointsList
    {
        [JsonIgnore]
        public int Count { get { return SetpointsInfo.Count; } }

        private List<SetpointInfo> _setpointsInfo = new List<SetpointInfo>();
        public List<SetpointInfo> SetpointsInfo
        {
            get { return _setpointsInfo; }
            set { _setpointsInfo = value; }
        }

        private TestErrorDataInfo _errorInfo;
        public TestErrorDataInfo ErrorInfo
        {
            get { return _errorInfo; }
            set { _errorInfo = value; }
        }

        private List<double> _setpoints = new List<double>();
        public List<double> Setpoints
        {
            // The getter builds a new list from SetpointsInfo on every call, so changing the
            // returned list does not change any setpoint.
            get { return SetpointsInfo.ConvertAll(x => x.Setpoint); }
            set
            {
                _setpoints = value;
                // Points are only rebuilt from the values when the list is empty. If points
                // already exist, they are left unchanged.
                if (SetpointsInfo == null || SetpointsInfo.Count == 0)
                {
                    UpdateAllPoints(value);
                }
            }
        }

        private double _rangeLow = 0.0;
        public double RangeLow
        {
            get { return _rangeLow; }
            set { _rangeLow = value; }
        }

        /// <summary>
        /// Both value-free constructors overwrite this with 850.0. The value 419.527 only comes
        /// back through the coefficient constructor with a8b8.
        /// </summary>
        private double _rangeHigh = 419.527;
        public double RangeHigh
        {
            get { return _rangeHigh; }
            set { _rangeHigh = value; }
        }

        public SetpointsList()
        {
            SetpointsInfo = new List<SetpointInfo>();
            RangeLow = 0.0;
            RangeHigh = 850.0;
            ErrorInfo = new TestErrorDataInfo();
        }
        /// <summary>
        /// Uses the same list and range defaults as the parameterless constructor, with the error
        /// data built from the given DIT error info.
        /// </summary>
        public SetpointsList(DITErrorDataInfo errorInfo)
        {
            SetpointsInfo = new List<SetpointInfo>();
            RangeLow = 0.0;
            RangeHigh = 850.0;
            ErrorInfo = new TestErrorDataInfo(errorInfo);
        }

        public SetpointsList(SPRTCoefficientType negCoeff, SPRTCoefficientType posCoeff)
        {
            // Adds one setpoint per fixed point required by the coefficient pair, in the returned
            // order. Each point gets its type's default value and its position as Index.
            // SetpointsInfo is non-null here because of the field initializer.
            var listUsedPoints = SprtDUTConfig.GetCoefficientPointsType(posCoeff, negCoeff);
            for (int i = 0; i < listUsedPoints.Count; i++)
            {
                SetpointInfo sp = new SetpointInfo(FixedPoints.GetPointDefaultPoint(listUsedPoints[i]), i);
                sp.PointType = listUsedPoints[i];
                SetpointsInfo.Add(sp);
            }
            // The low end of the range follows the negative-range coefficient. Any type not listed
            // falls back to 0.01.
            switch (negCoeff)
            {
                case SPRTCoefficientType.a4b4:
                    RangeLow = -189.3442;
                    break;
                case SPRTCoefficientType.a5b5:
                    RangeLow = -38.8344;
                    break;
                default:
                    RangeLow = 0.01;
                    break;
            }

            // Any positive type not listed gives 0.01. Combined with a negative type that is not
            // listed, the range width becomes zero.
            switch (posCoeff)
            {
                case SPRTCoefficientType.a6b6c6d:
                    RangeHigh = 961.78;
                    break;
                case SPRTCoefficientType.a7b7c7:
                    RangeHigh = 660.323;
                    break;
                case SPRTCoefficientType.a8b8:
                    RangeHigh = 419.527;
                    break;
                case SPRTCoefficientType.a9b9:
                    RangeHigh = 231.928;
                    break;
                case SPRTCoefficientType.a10:
                    RangeHigh = 156.5985;
                    break;
                case SPRTCoefficientType.a11:
                    RangeHigh = 29.7646;
                    break;
                default:
                    RangeHigh = 0.01;
                    break;
            }

            // Unlike the other constructors, this leaves ErrorInfo null, so readers must check it
            // before use.
            ErrorInfo = null;
        }

        /// <summary>
        /// An index outside the list returns a new placeholder (setpoint NaN, Index -1) instead of
        /// throwing. Changes made to that placeholder are not kept anywhere.
        /// </summary>
        public SetpointInfo GetSetpoint(int spIndex)
        {
            if (SetpointsInfo != null && SetpointsInfo.Count > spIndex && spIndex >= 0)
            {
                return SetpointsInfo[spIndex];
            }
            else
            {
                return new SetpointInfo(double.NaN, -1);
            }
        }
        public TestChannelInfo[] GetSetpointRefChannels(int spIndex)
        {
            if (SetpointsInfo != null && SetpointsInfo.Count > spIndex && spIndex >= 0)
            {
                // Returns Ref1 then Ref2 of the setpoint. For a bad index, both array elements are
                // null.
                return new TestChannelInfo[] { SetpointsInfo[spIndex].Ref1, SetpointsInfo[spIndex].Ref2 };
            }
            else
            {
                return new TestChannelInfo[2];
            }
        }
        public bool IsFirstRtp(SetpointInfo spInfo)
        {
            // A point counts as "near zero" when it lies within 1% of the range width. For
            // example, the range -189.3442 ... 419.527 has a width of 608.8712, giving delta
            // 6.088712, so a setpoint of 0.01 qualifies.
            double delta = Math.Abs(this.RangeHigh - this.RangeLow) * 0.01;
            if (spInfo.Setpoint > -delta && spInfo.Setpoint < delta)
            {
                foreach (var sp in SetpointsInfo)
                {
                    if (sp.Setpoint > -delta && sp.Setpoint < delta)
                    {
                        // Only a near-zero point with a strictly lower Index disqualifies spInfo.
                        // Because of that, spInfo matching itself in the list does not block it.
                        if (sp.Index < spInfo.Index)
                            return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each point gets its list position as Index, and every other setting keeps SetpointInfo's
        /// defaults.
        /// </summary>
        public static List<SetpointInfo> GetDefaultPoints(List<double> points)
        {
            List<SetpointInfo> defpoints = new List<SetpointInfo>();
            for (int i = 0; i < points.Count; i++)
            {
                SetpointInfo sp = new SetpointInfo(points[i], i);
                defpoints.Add(sp);
            }
            return defpoints;
        }
        public void AddSetpoints(double point)
        {
            // The new point is appended with Index equal to the current count. Its settings come
            // from the first point, or from the class defaults when the list is empty.
            SetpointInfo sp = new SetpointInfo(point, SetpointsInfo.Count)
            {
                SampleInterval = this.AllSampleInterval,
                ResidenceSeconds = this.AllResidenceSeconds,
                StabilityTime = this.AllStabilityTime,
                StabilityTolerance = this.AllStabilityTolerance,
                TargetTolerance = this.AllTargetTolerance
            };
            SetpointsInfo.Add(sp);
        }
        public void AddSetpoints(SetpointInfo sp)
        {
            // Only Index is overwritten. Every other setting of the caller's object is kept as
            // given.
            sp.Index = SetpointsInfo.Count;
            SetpointsInfo.Add(sp);
        }
        public void UpdateAllPoints(List<double> points)
        {
            // Settings are taken from the current first point so the rebuilt list keeps them. On
            // an empty list the class defaults apply.
            var interval = this.AllSampleInterval;
            var targetTol = this.AllTargetTolerance;
            var stabilityTol = this.AllStabilityTolerance;
            var stabilityTime = this.AllStabilityTime;
            var residenceSeconds = this.AllResidenceSeconds;
            List<SetpointInfo> list = new List<SetpointInfo>();
            for (int i = 0; i < points.Count; i++)
            {
                SetpointInfo sp = new SetpointInfo(points[i], i)
                {
                    SampleInterval = interval,
                    TargetTolerance = targetTol,
                    StabilityTolerance = stabilityTol,
                    StabilityTime = stabilityTime,
                    ResidenceSeconds = residenceSeconds
                };
                list.Add(sp);
            }
            // The list object is replaced, so any reference to the old list held elsewhere still
            // sees the old points.
            SetpointsInfo = list;
        }
        /// <summary>
        /// Takes over the caller's list and renumbers it in place; the old list, if a different one, is cleared first.
        /// </summary>
        public void UpdateAllPoints(List<SetpointInfo> points)
        {
            // Clearing is skipped when the caller passes the current list, because clearing it
            // would empty the very points being renumbered.
            if (!ReferenceEquals(SetpointsInfo, points))
                SetpointsInfo.Clear();
            for (int i = 0; i < points.Count; i++)
            {
                points[i].Index = i;
            }
            SetpointsInfo = points;
        }

        public void UpdateTemperatureSource(Dictionary<int, HeatSourceInfo> sources)
        {
            for (int i = 0; i < Count; i++)
            {
                // Lookup uses each setpoint's Index, not its list position. For example, with
                // sources {0: s} and points with Index 0 and 1, point 0 gets s.Id as text and
                // point 1 gets an empty link.
                if (sources.ContainsKey(SetpointsInfo[i].Index) && sources[SetpointsInfo[i].Index] != null)
                {
                    SetpointsInfo[i].RelationTempSource = sources[SetpointsInfo[i].Index].Id.ToString();
                }
                else
                {
                    SetpointsInfo[i].RelationTempSource = string.Empty;
                }
            }
        }
        #region "AllPointsParam"
        /// <summary>
        /// Get or Set AllSampleInterval
        /// </summary>
        public uint AllSampleInterval
        {
            get
            {
                // Only the first point is consulted, so if points hold different values this shows
                // the first one's value.
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].SampleInterval;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // On an empty list nothing is stored, so a value set before any points exist is
                // lost and the getter returns 0.
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].SampleInterval = value;
                }
            }
        }
        /// <summary>
        /// Get or Set AllTargetTolerance
        /// </summary>
        public double AllTargetTolerance
        {
            get
            {
                // The fallback of 1 matches SetpointInfo's default target tolerance.
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].TargetTolerance;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                // Writes to every existing point. With no points this does nothing.
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].TargetTolerance = value;
                }
            }
        }
        /// <summary>
        /// Get or Set AllStabilityTolerance
        /// </summary>
        public double AllStabilityTolerance
        {
            get
            {
                // The fallback of 0.04 matches SetpointInfo's default stability tolerance.
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].StabilityTolerance;
                }
                else
                {
                    return 0.04;
                }
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].StabilityTolerance = value;
                }
            }
        }
        /// <summary>
        /// Get or Set AllStabilityTime
        /// </summary>
        public int AllStabilityTime
        {
            // Returns the first point's value, or 10 (the class default) when there are no points.
            get
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].StabilityTime;
                }
                else
                {
                    return 10;
                }
            }
            set
            {
                // Writes to every existing point. With no points the value is dropped.
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].StabilityTime = value;
                }
            }
        }
        /// <summary>
        /// Get or Set AllResidenceSeconds
        /// </summary>
        public uint AllResidenceSeconds
        {
            // Returns the first point's value, or 0 when there are no points.
            get
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].ResidenceSeconds; //Residence Seconds
                }
                else
                {
                    return 0u; //Residence Seconds
                }
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].ResidenceSeconds = value;
                }
            }
        }
        #endregion
    }
}
