/*
 * Holds one heat source's identity and its test settings. Id, name, serial and range text can be
 * copied from a ControllerInfo, while the setpoint index list and the post-test target are
 * assigned separately. SetTargetAfterTest starts as NaN so that an unset target is distinct from
 * any real one.
 */
using System;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.Module.Channels;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class HeatSourceInfo
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _sn;
        public string SN
        {
            get { return _sn; }
            set { _sn = value; }
        }

        private string _rangeText;
        public string RangeText
        {
            get { return _rangeText; }
            set { _rangeText = value; }
        }

        private int[] _setpointIndexList;
        public int[] SetpointIndexList
        {
            get { return _setpointIndexList; }
            set { _setpointIndexList = value; }
        }

        /// <summary>
        /// NaN means no target was given; any comparison with NaN is false, so test it with
        /// double.IsNaN.
        /// </summary>
        private double _setTargetAfterTest = double.NaN;
        public double SetTargetAfterTest
        {
            get { return _setTargetAfterTest; }
            set { _setTargetAfterTest = value; }
        }

        public HeatSourceInfo()
        {
        }

        /// <summary>
        /// Copies only four fields; SetpointIndexList stays null and SetTargetAfterTest stays NaN
        /// until assigned.
        /// </summary>
        public HeatSourceInfo(ControllerInfo controllerInfo)
        {
            this.Id = controllerInfo.Id;
            this.Name = controllerInfo.Name;
            this.SN = controllerInfo.SN;
            this.RangeText = controllerInfo.RangeText;
        }
    }
}
