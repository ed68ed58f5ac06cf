/*
 * Holds the temperature points for a sensor test, each with its own sampling, tolerance and timing
 * settings, along with the test range and error-grading data. It also converts the whole set into
 * the ConfigNew layout. The All* properties treat the per-point settings as one shared value:
 * reads come from the first point, and writes go to every point in the current list. Setpoints is
 * derived from SetpointsInfo, so the info list is the only source of point values.
 */
using System;
using System.Collections.Generic;
using LANTAFEN.Core.Module;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using Newtonsoft.Json;

namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// 温度传感器测试的温度点列表
    /// </summary>
    public class SetpointsList
    {
        /// <summary>
        /// Owns the points. Replacing the list through the setter swaps it entirely, and the All*
        /// properties and Count always work on whatever list is current.
        /// </summary>
        private List<SetpointInfo> _setpointsInfo = new List<SetpointInfo>();
        public List<SetpointInfo> SetpointsInfo
        {
            get { return _setpointsInfo; }
            set { _setpointsInfo = value; }
        }

        private List<double> _setpoints = new List<double>();
        public List<double> Setpoints
        {
            // Builds a new list from SetpointsInfo on every read, so editing the returned list
            // changes no stored point; for points at 20, 100 and 200 it returns a fresh [20, 100,
            // 200].
            get { return SetpointsInfo.ConvertAll<double>(x => x.Setpoint); }
            set { _setpoints = value; }
        }

        private double _rangeLow = 0;
        public double RangeLow
        {
            get { return _rangeLow; }
            set { _rangeLow = value; }
        }

        /// <summary>
        /// The constructor overwrites this initial value with 850, so a new instance starts with a
        /// range of 0 to 850.
        /// </summary>
        private double _rangeHigh = 419.527;
        public double RangeHigh
        {
            get { return _rangeHigh; }
            set { _rangeHigh = value; }
        }

        /// <summary>
        /// Reads only the first point, so if the points hold different intervals the getter shows
        /// just one of them. A write makes them all equal, but points added later keep their own
        /// value.
        /// </summary>
        public uint AllSampleInterval
        {
            get 
            {
                // With no points there is nothing to read or write. The getters fall back to fixed
                // defaults (0 here; 1, 0.04, 10 and 0 for the properties below), and the setter
                // loops do nothing, so a written value is not kept.
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].SampleInterval;
                }
                return 0;
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].SampleInterval = value;
                }
            }
        }

        public double AllTargetTolerance
        {
            get 
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].TargetTolerance;
                }
                return 1;
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].TargetTolerance = value;
                }
            }
        }

        public double AllStabilityTolerance
        {
            get 
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].StabilityTolerance;
                }
                return 0.04;
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].StabilityTolerance = value;
                }
            }
        }

        public int AllStabilityTime
        {
            get 
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].StabilityTime;
                }
                return 10;
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].StabilityTime = value;
                }
            }
        }

        public uint AllResidenceSeconds
        {
            get
            {
                if (SetpointsInfo.Count > 0)
                {
                    return SetpointsInfo[0].ResidenceSeconds;
                }
                return 0;
            }
            set
            {
                for (int i = 0; i < SetpointsInfo.Count; i++)
                {
                    SetpointsInfo[i].ResidenceSeconds = value;
                }
            }
        }

        /// <summary>
        /// Left out of Newtonsoft JSON output because it only mirrors SetpointsInfo.Count.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public int Count
        {
            get { return SetpointsInfo.Count; }
        }

        private TestErrorDataInfo _errorInfo;

        public TestErrorDataInfo ErrorInfo
        {
            get { return _errorInfo; }
            set { _errorInfo = value; }
        }

        /// <summary>
        /// Sets RangeHigh to 850, replacing the field initializer, and gives ErrorInfo an empty
        /// object so a new list starts with non-null error data.
        /// </summary>
        public SetpointsList()
        {
            SetpointsInfo = new List<SetpointInfo>();
            RangeLow = 0;
            RangeHigh = 850;
            ErrorInfo = new TestErrorDataInfo();
        }

        /// <summary>
        /// Copies every setting into a new ConfigNew.SetpointsList and leaves this object
        /// unchanged. Shared values pass through the All* getters, so they reflect the first point
        /// or the empty-list defaults. Per-point values are copied point by point and assigned last
        /// as the new SetpointsInfo.
        /// </summary>
        public ConfigNew.SetpointsList PraseToNewVersion()
        {
            ConfigNew.SetpointsList setpointList = new ConfigNew.SetpointsList();
            setpointList.AllResidenceSeconds = this.AllResidenceSeconds;
            setpointList.AllSampleInterval = this.AllSampleInterval;
            setpointList.AllStabilityTime = this.AllStabilityTime;
            setpointList.AllStabilityTolerance = this.AllStabilityTolerance;
            setpointList.AllTargetTolerance = this.AllTargetTolerance;
            setpointList.RangeLow = this.RangeLow;
            setpointList.RangeHigh = this.RangeHigh;
            // Setpoints yields a freshly built list, so the result does not share this list
            // object.
            setpointList.Setpoints = this.Setpoints;
            // A null ErrorInfo, possible through its setter, stays null in the result instead of
            // becoming an empty object.
            if (this.ErrorInfo != null)
            {
                setpointList.ErrorInfo = new ConfigNew.TestErrorDataInfo();
                setpointList.ErrorInfo.Level = this.ErrorInfo.Level;
                setpointList.ErrorInfo.Mark = this.ErrorInfo.Mark;
                setpointList.ErrorInfo.SensorType = this.ErrorInfo.SensorType;
                setpointList.ErrorInfo.SegmentErrorStrs = this.ErrorInfo.SegmentErrorStrs;
                setpointList.ErrorInfo.SegmentPoints = this.ErrorInfo.SegmentPoints;
            }
            else
            {
                setpointList.ErrorInfo = null;
            }
            // Each point becomes a new ConfigNew.SetpointInfo in the same order, keeping Index,
            // PointType and TestMethod alongside the tolerance and timing values.
            List<ConfigNew.SetpointInfo> setpointInfos = new List<ConfigNew.SetpointInfo>();
            foreach (var item in this.SetpointsInfo)
            {
                ConfigNew.SetpointInfo temp = new ConfigNew.SetpointInfo();
                temp.Setpoint = item.Setpoint;
                temp.SampleInterval = item.SampleInterval;
                temp.TargetTolerance = item.TargetTolerance;
                temp.StabilityTolerance = item.StabilityTolerance;
                temp.ResidenceSeconds = item.ResidenceSeconds;
                temp.Index = item.Index;
                temp.PointType = item.PointType;
                temp.TestMethod = item.TestMethod;
                setpointInfos.Add(temp);
            }
            setpointList.SetpointsInfo = setpointInfos;
            return setpointList;
        }
    }
}
