using System.Collections.Generic;
using LANTAFEN.Module.Electric;

namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// The configurations a channel keeps, one per function type, and the type in use.
    /// </summary>
    public class FunctionConfigList
    {
        private readonly Dictionary<ElectricalFunctionType, ElectricalFuncConfig> configs = new Dictionary<ElectricalFunctionType, ElectricalFuncConfig>();

        private ElectricalFunctionType _currentFunctionConfigType = ElectricalFunctionType.None;
        public ElectricalFunctionType CurrentFunctionConfigType
        {
            get { return _currentFunctionConfigType; }
            set { _currentFunctionConfigType = value; }
        }

        /// <summary>
        /// The configuration of the current type; an empty one is kept for a type never set.
        /// </summary>
        public ElectricalFuncConfig CurrentFunctionConfig
        {
            get
            {
                ElectricalFuncConfig config;
                if (!configs.TryGetValue(CurrentFunctionConfigType, out config))
                {
                    config = ElectricalFuncConfig.GetEmtryConfig(CurrentFunctionConfigType);
                    configs[CurrentFunctionConfigType] = config;
                }
                return config;
            }
        }

        /// <summary>
        /// Keeps the configuration (not a copy) for its function type, replacing the one before.
        /// </summary>
        public void SetFunctionConfig(ElectricalFuncConfig config)
        {
            if (config != null)
                configs[config.ElectricalFuncType] = config;
        }

        public FunctionConfigList Clone()
        {
            FunctionConfigList list = new FunctionConfigList();
            list.CurrentFunctionConfigType = CurrentFunctionConfigType;
            foreach (KeyValuePair<ElectricalFunctionType, ElectricalFuncConfig> item in configs)
                list.configs[item.Key] = item.Value.Clone();
            return list;
        }
    }
}
