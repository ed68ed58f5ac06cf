/*
 * Holds the test settings for RTD sensors, and its test type is always RTD. It keeps a standard
 * resistance config: while that config's Id is null or empty, each read loads the global settings
 * and passes them to it. It also stores which R0 resistance value is selected.
 */
using System;

using SysEnum = System.Enum;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// DUT配置：RTD
    /// </summary>
    public class RtdDUTConfig : DUTConfig
    {
        public override TestSensorType TestType
        {
            get { return TestSensorType.RTD; }
        }

        /// <summary>
        /// 标准电阻Config
        /// </summary>
        protected StandardResistanceConfig _standardResElecConfig = null;
        /// <summary>
        /// 标准电阻Config
        /// </summary>
        public StandardResistanceConfig StandardResEConfig
        {
            get
            {
                // A null config is returned as null, and a config with a non-empty Id is returned
                // untouched. If SetGlobalSettings leaves Id empty, the next read loads the
                // settings again.
                if (_standardResElecConfig != null && string.IsNullOrEmpty(_standardResElecConfig.Id))
                    _standardResElecConfig.SetGlobalSettings(GlobalSettings.LoadSettings());
                return _standardResElecConfig;
            }
            set { _standardResElecConfig = value; }
        }

        /// <summary>
        /// The index is stored as given, with no range check, and it starts at 0.
        /// </summary>
        private int _r0SelectedIndex = 0;
        /// <summary>
        /// 当前选中的电阻值索引
        /// </summary>
        public int R0SelectedIndex
        {
            get { return _r0SelectedIndex; }
            set { _r0SelectedIndex = value; }
        }
    }
}
