/*
 * Turns a TestConfig's setpoint list into the ordered sequence of points that a test run steps
 * through. Each configured setpoint yields one entry. When the channel config is an SprtDUTConfig
 * and it reports that the setpoint needs root-2 data, a second entry with IsRoot2 set is added
 * right after it. Running indices run without gaps from 0, and GetSetpoint looks entries up by
 * that index.
 */
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.ConfigNew;
namespace LANTAFEN.Apps.SensorTest.Task
{
    public class RunningSetpointList
    {
        private List<RunningSetpointInfo> _runningPoints = new List<RunningSetpointInfo>();
        public List<RunningSetpointInfo> RunningPoints
        {
            get { return _runningPoints; }
            // Only the constructor fills the list, so Count and the running indices stay in step
            // with the order in which entries were added.
            private set { _runningPoints = value; }
        }
        public int Count
        {
            get { return _runningPoints.Count; }
        }
        public RunningSetpointList(TestConfig config)
        {   
            // Counts the entries added, not the configured setpoints, so it runs ahead of i after
            // any root-2 entry. For example, with setpoints A and B where only A needs root-2
            // data, A gets 0, A's root-2 entry gets 1, and B gets 2.
            int runningIndex = 0;
            //遍历，添加SetpointInfo
            for (int i = 0; i < config.SetpointsInfo.Count; i++)
            {
                SetpointInfo point = config.SetpointsInfo.GetSetpoint(i);
                RunningSetpointInfo info = new RunningSetpointInfo(point, runningIndex, false,
                    config.GetHeatSourceInfo(point));
                _runningPoints.Add(info);
                runningIndex++;
                //专用SPRT，添加开根号点。
                if (config.TestChannelInfoConfig is SprtDUTConfig)
                {
                    SprtDUTConfig sprtConfig = config.TestChannelInfoConfig as SprtDUTConfig;
                    if (sprtConfig.IsCurrentSetpointWithRoot2Data(point, config.SetpointsInfo))
                    {
                        // The root-2 entry reuses the same SetpointInfo and heat source as the
                        // entry before it, and differs only in its flag and its index.
                        RunningSetpointInfo infoForRoot2 = new RunningSetpointInfo(point, runningIndex, true,
                        config.GetHeatSourceInfo(point));
                        _runningPoints.Add(infoForRoot2);
                        runningIndex++;
                    }
                }
            }

        }

        public RunningSetpointInfo GetSetpoint(int runningIndex)
        {
            // A negative or too-large index gives null instead of throwing, so callers must check
            // the result.
            if (runningIndex < RunningPoints.Count && runningIndex >= 0)
            {
                return RunningPoints[runningIndex];
            }
            return null;
        }


    }
    public class RunningSetpointInfo
    {
        private SetpointInfo _setpointInfo;
        public SetpointInfo SetpointInfo
        {
            get { return _setpointInfo; }
            set { _setpointInfo = value; }
        }
        public double Setpoint
        {
            // Reads through SetpointInfo on each access, so it throws if SetpointInfo was set to
            // null.
            get { return SetpointInfo.Setpoint; }
        }
        private int _runningIndex = 0;
        public int RunningIndex
        {
            get { return _runningIndex; }
            set { _runningIndex = value; }
        }
        private bool _isRoot2 = false;
        public bool IsRoot2
        {
            get { return _isRoot2; }
            set { _isRoot2 = value; }
        }
        private HeatSourceInfo _heatSourceInfo;

        public HeatSourceInfo HeatSourceInfo
        {
            get { return _heatSourceInfo; }
            set { _heatSourceInfo = value; }
        }


        public RunningSetpointInfo(SetpointInfo setpoint, int runningIndex, bool isRoot2, HeatSourceInfo heatInfo)
        {
            SetpointInfo = setpoint;
            RunningIndex = runningIndex;
            IsRoot2 = isRoot2;
            HeatSourceInfo = heatInfo;
        }
    }
}
