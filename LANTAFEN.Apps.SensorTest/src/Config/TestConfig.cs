/*
 * Holds one sensor-test configuration that Newtonsoft.Json writes and reads: descriptive text, lab
 * conditions, setpoints, heat sources, channel settings, running state and a format version.
 * Fields marked JsonIgnore are not persisted, and all other state round-trips through the public
 * properties. After loading, ParseVersion brings an older object up to a newer Version by running
 * the upgrade step for that version pair on the object passed in.
 */
using System;
using Newtonsoft.Json;
using LANTAFEN.Apps.AppBase;
using SelreFen.OS;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class TestConfig
    {
        #region  Members

        /// <summary>
        /// ParseVersion implements only the step from 0 to this value.
        /// </summary>
        public const int LastVersion = 1;

        private string configName = string.Empty;
        /// <summary>
        /// Configuration name
        /// </summary>
        public string ConfigName { set { configName = value; } get { return configName; } }
        private string creator = string.Empty;
        /// <summary>
        /// Creator Information
        /// </summary>
        public string Creator { set { creator = value; } get { return creator; } }
        private string configNote = string.Empty;
        /// <summary>
        /// Configuration Notes
        /// </summary>
        public string ConfigNote { set { configNote = value; } get { return configNote; } }
        private string testName = string.Empty;
        /// <summary>
        /// Test Name
        /// </summary>
        public string TestName { set { testName = value; } get { return testName; } }

        private string _operator = string.Empty;
        /// <summary>
        /// Operator's name
        /// </summary>
        public string Operator { set { _operator = value; } get { return _operator; } }

        /// <summary>
        /// Starts as NaN rather than 0, so an unset reading must be tested with double.IsNaN;
        /// comparing with == against NaN is always false.
        /// </summary>
        private Double _labTemperature = Double.NaN;
        /// <summary>
        /// Laboratory Conditions - Temperature
        /// </summary>
        public Double LabTemperature { set { _labTemperature = value; } get { return _labTemperature; } }

        private Double _labHumidity = Double.NaN;
        /// <summary>
        /// Laboratory Conditions - Relative Humidity
        /// </summary>
        public Double LabHumidity { set { _labHumidity = value; } get { return _labHumidity; } }

        /// <summary>
        /// Not stored in JSON, so on a loaded object it holds the time the object was constructed,
        /// not the time of the last edit.
        /// </summary>
        private DateTime lastUpdateTime = DateTime.Now;
        /// <summary>
        /// Last modification time
        /// </summary>
        [JsonIgnore]
        public DateTime LastUpdateTime { set { lastUpdateTime = value; } get { return lastUpdateTime; } }

        private string note = string.Empty;
        /// <summary>
        /// Notes
        /// </summary>
        public string Note { set { note = value; } get { return note; } }

        private bool saveToUDisk = false;
        /// <summary>
        /// Save To U-Disk
        /// </summary>
        public bool SaveToUDisk { set { saveToUDisk = value; } get { return saveToUDisk; } }

        /// <summary>
        /// Not serialized and null until assigned.
        /// </summary>
        private string _taskDicPath;
        /// <summary>
        /// Configuration Task Dictionary Path.
        /// </summary>
        [JsonIgnore]
        public string TaskDicPath { set { _taskDicPath = value; } get { return _taskDicPath; } }
        /// <summary>
        /// Built once when the type is first used, with backslash separators, as "&lt;startup
        /// path&gt;\Applications\Profiles\SensorTest".
        /// </summary>
        internal static string ConfigDicPath = string.Format("{0}\\Applications\\Profiles\\SensorTest", Utility.StartupPath);

        private bool _isAutoSave = false;
        /// <summary>
        /// Auto-save the test data.
        /// </summary>
        public bool IsAutoSave { set { _isAutoSave = value; } get { return _isAutoSave; } }

        private SetpointsList _setpointsInfo;
        /// <summary>
        /// Setpoints information.
        /// </summary>
        public SetpointsList SetpointsInfo
        {
            set { _setpointsInfo = value; }
            // Created on first read, so this getter never returns null, even after null was
            // assigned or deserialized.
            get
            {
                if (_setpointsInfo == null)
                    _setpointsInfo = new SetpointsList();
                return _setpointsInfo;
            }
        }

        /// <summary>
        /// Unlike SetpointsInfo, the setter accepts null and the getter passes it through.
        /// </summary>
        private HeatSourceList _heatSourcesList = new HeatSourceList();
        /// <summary>
        /// The heat source list
        /// </summary>
        public HeatSourceList HeatSourcesList
        {
            set { _heatSourcesList = value; }
            get { return _heatSourcesList; }
        }

        /// <summary>
        /// Has no default and stays null until assigned; the 0-to-1 upgrade in ParseVersion needs
        /// it to be set.
        /// </summary>
        private DUTConfig _testChannelInfo;
        /// <summary>
        /// Test channel models.
        /// </summary>
        public DUTConfig TestChannelInfo
        {
            set { _testChannelInfo = value; }
            get { return _testChannelInfo; }
        }

        private TestRunningInfo _testRunningInfo = new TestRunningInfo();
        /// <summary>
        /// The Running Information
        /// </summary>
        public TestRunningInfo TestRunningInfo
        {
            set { _testRunningInfo = value; }
            get { return _testRunningInfo; }
        }

        private DateTime _testLastAccessedTime = DateTime.Now;
        /// <summary>
        /// Test Last Accessed Time
        /// </summary>
        public DateTime TestLastAccessedTime
        {
            set { _testLastAccessedTime = value; }
            get { return _testLastAccessedTime; }
        }

        /// <summary>
        /// A JSON document without a Version member leaves this at 0, so it is treated as the
        /// oldest format.
        /// </summary>
        private int _version = 0;
        /// <summary>
        /// Version.
        /// </summary>
        public int Version { set { _version = value; } get { return _version; } }
        #endregion

        public TestConfig()
        {

        }

        public TestConfig(int version)
        {
            this.Version = version;
        }

        /// <summary>
        /// Runs the upgrade step for the (current, target) pair. For example, 0 to 1 calls
        /// TestChannelInfo.UpdateToVersion1 and then sets Version to 1. Pairs with no matching case
        /// run no step.
        /// </summary>
        public static void ParseVersion(ref TestConfig config, int currentVersion, int targetVersion)
        {
            switch (currentVersion)
            {
                //0.x Version
                case 0:
                    switch (targetVersion)
                    {
                        case 1:
                            config.TestChannelInfo.UpdateToVersion1();
                            break;
                    }
                    break;
            }
            // Set even when no upgrade case matched, so a pair such as 1 to 2 only relabels the
            // object.
            config.Version = targetVersion;
        }
    }
}
