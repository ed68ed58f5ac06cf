using System;
using System.Collections.Generic;
using System.Threading;
using LANTAFEN.Core.Module;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric.Functions;

namespace LANTAFEN.Module.Channels
{
    public delegate void OnScanDataReceivedEventHandler(object sender, List<FunctionChannel> channels);

    /// <summary>
    /// The instrument's measuring channels: the reference board (REF1, REF2) and the modules
    /// CH1..CH4 found on line, each with channels CHm-01A..CHm-10A and CHm-01B..CHm-10B. Applies
    /// channel configurations and scans channels, one reading after another, on its own thread.
    /// </summary>
    public class FunctionManager
    {
        private static readonly object locker = new object();
        private static FunctionManager entity = null;

        private const ushort REF1_INDEX = 1;
        private const ushort REF2_INDEX = 2;
        private const int ROW_B_OFFSET = 10;
        private const int JOIN_TIMEOUT_MS = 2000;

        private readonly List<FunctionModule> modules = new List<FunctionModule>();
        private readonly Dictionary<ushort, FunctionChannel> channels = new Dictionary<ushort, FunctionChannel>();

        private readonly object scanLocker = new object();
        private Thread scanThread = null;
        private ManualResetEvent scanStop = null;

        public event OnScanDataReceivedEventHandler OnScanDataReceived;

        public static FunctionManager Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (locker)
                    {
                        if (entity == null)
                            entity = new FunctionManager();
                    }
                }
                return entity;
            }
        }

        private FunctionManager()
        {
            foreach (MeasurementModule device in MeasurementModule.Detect())
            {
                FunctionModule module = new FunctionModule(device);
                modules.Add(module);
                for (int n = 1; n <= device.ChannelCount; n++)
                {
                    if (device.Category == ModuleCategory.REF)
                    {
                        AddChannel(module, (ushort)n, string.Format("REF{0}", n));
                    }
                    else if (device.Category == ModuleCategory.Transducer)
                    {
                        // Named as a transmitter channel is, without a row letter: 411 is "CH4-11".
                        AddChannel(module, (ushort)n, string.Format("CH{0}-{1:00}", device.Index, n));
                        AddChannel(module, (ushort)(ROW_B_OFFSET + n), string.Format("CH{0}-{1:00}", device.Index, ROW_B_OFFSET + n));
                    }
                    else
                    {
                        AddChannel(module, (ushort)n, string.Format("CH{0}-{1:00}A", device.Index, n));
                        AddChannel(module, (ushort)(ROW_B_OFFSET + n), string.Format("CH{0}-{1:00}B", device.Index, n));
                    }
                }
            }
            Electricity.Entity.ModuleStatus = ModuleStatus.Started;
        }

        /// <summary>
        /// The instrument-wide index of a module channel is module * 100 + its number on the
        /// module; REF channels keep their number.
        /// </summary>
        private void AddChannel(FunctionModule module, ushort channelIndex, string name)
        {
            ushort index = (ushort)(module.ModuleIndex * 100 + channelIndex);
            FunctionChannel channel = new FunctionChannel(module, channelIndex, index, name);
            module.Channels.Add(channel);
            channels[index] = channel;
        }

        public FunctionChannel Ref1
        {
            get { return GetChannel(REF1_INDEX); }
        }

        /// <summary>
        /// The channel the standard resistor is connected to.
        /// </summary>
        public FunctionChannel Ref2
        {
            get { return GetChannel(REF2_INDEX); }
        }

        /// <summary>
        /// Null when no module on line has the channel.
        /// </summary>
        public FunctionChannel GetChannel(ushort internalChannelIndex)
        {
            FunctionChannel channel;
            return channels.TryGetValue(internalChannelIndex, out channel) ? channel : null;
        }

        /// <summary>
        /// By name, ignoring case; a module channel named without its row ("CH2-03") is the one of
        /// row A. Null when none is found.
        /// </summary>
        public FunctionChannel GetChannel(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (FunctionChannel channel in channels.Values)
            {
                if (channel.Name.Equals(name, StringComparison.OrdinalIgnoreCase)
                    || channel.Name.Equals(name + "A", StringComparison.OrdinalIgnoreCase))
                    return channel;
            }
            return null;
        }

        public List<FunctionModule> GetAllModules()
        {
            return new List<FunctionModule>(modules);
        }

        /// <summary>
        /// Gives each channel its configurations and settings. With disableOthers, every channel
        /// not among the settings is disabled. False when an entry has no channel or no value.
        /// </summary>
        public bool ApplyChannelSettings(Dictionary<FunctionChannel, FunctionConfigList> configLists, Dictionary<FunctionChannel, FunctionChannelSettings> settings, bool disableOthers)
        {
            if (configLists == null || settings == null)
                return false;
            bool applied = true;
            foreach (KeyValuePair<FunctionChannel, FunctionConfigList> item in configLists)
            {
                if (item.Key == null || item.Value == null)
                    applied = false;
                else
                    item.Key.ApplyConfigList(item.Value);
            }
            foreach (KeyValuePair<FunctionChannel, FunctionChannelSettings> item in settings)
            {
                if (item.Key == null || item.Value == null)
                    applied = false;
                else
                    item.Key.ApplySettings(item.Value);
            }
            if (disableOthers)
            {
                foreach (FunctionChannel channel in channels.Values)
                {
                    if (!settings.ContainsKey(channel) && channel.Enabled)
                    {
                        FunctionChannelSettings disabled = channel.ChannelSettings;
                        disabled.FunctionChannelConfig.Enabled = false;
                        channel.ApplySettings(disabled);
                    }
                }
            }
            return applied;
        }

        /// <summary>
        /// Starts reading the channels in turn, in place of any scan running: count passes over
        /// them, or until StopScanning when count is 0. Each reading raises OnScanDataReceived
        /// with its channel. False, and nothing started, when a channel is missing or disabled.
        /// </summary>
        public bool StartScanningSelf(int count, params FunctionChannel[] scanChannels)
        {
            if (scanChannels == null || scanChannels.Length == 0)
                return false;
            foreach (FunctionChannel channel in scanChannels)
            {
                if (channel == null || !channel.Enabled)
                    return false;
            }
            StopScanning(true);
            lock (scanLocker)
            {
                if (scanStop != null)
                    scanStop.Set();
                ManualResetEvent stop = new ManualResetEvent(false);
                FunctionChannel[] list = (FunctionChannel[])scanChannels.Clone();
                scanStop = stop;
                scanThread = new Thread(() => Scan(count, list, stop));
                scanThread.IsBackground = true;
                scanThread.Start();
            }
            return true;
        }

        /// <summary>
        /// Stops the scan; with wait, returns once its thread has ended (not when called from the
        /// scan itself, e.g. from a data handler), or after JOIN_TIMEOUT_MS while a handler of its
        /// still runs (one waiting on the caller's thread would never return).
        /// </summary>
        public void StopScanning(bool wait = true)
        {
            Thread thread;
            lock (scanLocker)
            {
                if (scanStop != null)
                    scanStop.Set();
                thread = scanThread;
                scanThread = null;
                scanStop = null;
            }
            if (wait && thread != null && thread != Thread.CurrentThread)
                thread.Join(JOIN_TIMEOUT_MS);
        }

        private void Scan(int count, FunctionChannel[] scanChannels, ManualResetEvent stop)
        {
            for (int pass = 0; count == 0 || pass < count; pass++)
            {
                foreach (FunctionChannel channel in scanChannels)
                {
                    // The module's integration time; a stop ends the wait at once.
                    if (stop.WaitOne(MeasurementModule.ReadingMilliseconds))
                        return;
                    double junctionCelsius;
                    double reading = channel.Module.Device.Measure(channel.InternalChannel.Function, out junctionCelsius);
                    if (stop.WaitOne(0))
                        return;
                    channel.SetReading(reading, junctionCelsius, StandardResistance, DateTime.Now);
                    Electricity.Entity.AddLiveData(channel.InternalChannel.SensorTrimmedVar);
                    OnScanDataReceivedEventHandler handler = OnScanDataReceived;
                    if (handler != null)
                        handler(this, new List<FunctionChannel>() { channel });
                }
            }
        }

        /// <summary>
        /// Value of the standard resistor configured on REF2 (the instrument's default one,
        /// GlobalSettings.RsValue, when configured without a value), NaN when REF2 has none.
        /// </summary>
        internal double StandardResistance
        {
            get
            {
                FunctionChannel ref2 = Ref2;
                StandardResistanceFunction function = ref2 == null ? null : ref2.InternalChannel.Function as StandardResistanceFunction;
                if (function == null)
                    return double.NaN;
                return double.IsNaN(function.SResConfig.ResValue) ? GlobalSettings.LoadSettings().RsValue : function.SResConfig.ResValue;
            }
        }
    }
}
