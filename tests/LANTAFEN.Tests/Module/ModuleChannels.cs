using System.Collections.Generic;
using LANTAFEN.Module;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using Xunit;

namespace LANTAFEN.Tests.Module
{
    /// <summary>
    /// The module tests share FunctionManager.Entity and the simulated source: one collection,
    /// run one after another.
    /// </summary>
    [CollectionDefinition("Module", DisableParallelization = true)]
    public class ModuleCollection
    {
    }

    internal static class ModuleChannels
    {
        static ModuleChannels()
        {
            MeasurementModule.ReadingMilliseconds = 5;
        }

        /// <summary>
        /// Configures and enables channels the way the sensor test does: a clone of each
        /// channel's configuration list with the new configuration made current, applied in one
        /// call.
        /// </summary>
        public static void Apply(params KeyValuePair<FunctionChannel, ElectricalFuncConfig>[] channelConfigs)
        {
            var lists = new Dictionary<FunctionChannel, FunctionConfigList>();
            var settings = new Dictionary<FunctionChannel, FunctionChannelSettings>();
            foreach (var item in channelConfigs)
            {
                FunctionConfigList list = item.Key.InternalChannel.FuncConfigList.Clone();
                list.SetFunctionConfig(item.Value);
                list.CurrentFunctionConfigType = item.Value.ElectricalFuncType;
                lists[item.Key] = list;
                FunctionChannelSettings s = item.Key.ChannelSettings;
                s.FunctionChannelConfig.Enabled = true;
                settings[item.Key] = s;
            }
            Assert.True(FunctionManager.Entity.ApplyChannelSettings(lists, settings, false));
        }

        public static KeyValuePair<FunctionChannel, ElectricalFuncConfig> Config(string channel, ElectricalFuncConfig config)
        {
            return new KeyValuePair<FunctionChannel, ElectricalFuncConfig>(FunctionManager.Entity.GetChannel(channel), config);
        }
    }
}
