/*
 * Carries the same heat source identity and test settings as the Config version, plus a check of
 * whether this source still has setpoints to run. That check compares the source's setpoint
 * indexes against the index of the next setpoint.
 */
using System;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers;
using LANTAFEN.Module.Channels;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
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
        /// Copies only four fields; SetpointIndexList stays null until assigned, and IsTestFinished
        /// needs it.
        /// </summary>
        public HeatSourceInfo(ControllerInfo controllerInfo)
        {
            this.Id = controllerInfo.Id;
            this.Name = controllerInfo.Name;
            this.SN = controllerInfo.SN;
            this.RangeText = controllerInfo.RangeText;
        }

        /// <summary>
        /// True when nextSpIndex is -1 or no listed index is at or above it. With the list {0, 2,
        /// 5}: next 3 gives false because 5 &gt;= 3, and next 6 gives true.
        /// </summary>
        public bool IsTestFinished(int nextSpIndex)
        {            
            bool finished = true;
            // The -1 case returns before the list is read, so a null list is only a problem for
            // other values.
            if (nextSpIndex == -1)
                return true;

            // A null list throws NullReferenceException here; an empty list leaves finished true.
            foreach (int index in SetpointIndexList)
            {
                if (index >= nextSpIndex)
                {
                    finished = false;
                    break;
                }
            }
            return finished;
        }
    }
}
