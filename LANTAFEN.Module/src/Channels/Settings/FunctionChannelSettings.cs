namespace LANTAFEN.Module.Channels.Settings
{
    /// <summary>
    /// Settings of a channel apart from its functions.
    /// </summary>
    public class FunctionChannelSettings
    {
        private FunctionChannelConfig _functionChannelConfig = new FunctionChannelConfig();
        public FunctionChannelConfig FunctionChannelConfig
        {
            get { return _functionChannelConfig; }
        }

        public FunctionChannelSettings Clone()
        {
            FunctionChannelSettings settings = new FunctionChannelSettings();
            settings._functionChannelConfig = _functionChannelConfig.Clone();
            return settings;
        }
    }

    public class FunctionChannelConfig
    {
        private bool _enabled = false;
        /// <summary>
        /// Only enabled channels are scanned.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        private string _label = string.Empty;
        /// <summary>
        /// The user's name for what is connected to the channel.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public FunctionChannelConfig Clone()
        {
            return (FunctionChannelConfig)MemberwiseClone();
        }
    }
}
