using System;
using LANTAFEN.Core.Module;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric.Functions;
using SelreFen.Application.Core;

namespace LANTAFEN.Module.Channels
{
    public delegate void OnFunctionValueReceivedEventHandler(FunctionChannel channel);
    public delegate void OnFunctionFunctionChangedEventHandler(FunctionChannel channel, ElectricalFunction function);

    /// <summary>
    /// A measuring channel of the instrument, e.g. "REF1" or "CH1-01A". PV is the process value
    /// (Celsius when the configured sensor converts, else the electrical value), SV the
    /// electrical value, TV the ratio Rx/Rs when the channel measures against the standard
    /// resistor. FV is not produced by these modules and stays null.
    /// </summary>
    public class FunctionChannel
    {
        private readonly string _name;
        private readonly ushort _channelIndex;
        private readonly FunctionModule _module;
        private readonly InternalChannel _internalChannel;
        private FunctionChannelSettings _settings = new FunctionChannelSettings();
        private TVar _pv;
        private TVar _tv;
        private DateTime _updateTime = DateTime.MinValue;

        public event OnFunctionValueReceivedEventHandler OnFunctionValueReceived;
        public event OnFunctionFunctionChangedEventHandler OnFunctionFunctionChanged;

        internal FunctionChannel(FunctionModule module, ushort channelIndex, ushort internalChannelIndex, string name)
        {
            _module = module;
            _channelIndex = channelIndex;
            _name = name;
            _internalChannel = new InternalChannel(internalChannelIndex);
            CreateVars();
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Number of the channel on its module: 1 and 2 for REF1 and REF2, n for CHm-nnA and
        /// 10 + n for CHm-nnB.
        /// </summary>
        public ushort ChannelIndex
        {
            get { return _channelIndex; }
        }

        public FunctionModule Module
        {
            get { return _module; }
        }

        public InternalChannel InternalChannel
        {
            get { return _internalChannel; }
        }

        public bool Enabled
        {
            get { return _settings.FunctionChannelConfig.Enabled; }
        }

        /// <summary>
        /// A copy: changes take effect through FunctionManager.ApplyChannelSettings.
        /// </summary>
        public FunctionChannelSettings ChannelSettings
        {
            get { return _settings.Clone(); }
        }

        public TVar PV
        {
            get { return _pv; }
        }

        public TVar SV
        {
            get { return _internalChannel.SensorTrimmedVar; }
        }

        public TVar TV
        {
            get { return _tv; }
        }

        public TVar FV
        {
            get { return null; }
        }

        /// <summary>
        /// The process value as shown on the channel's tile.
        /// </summary>
        public double PVOffset
        {
            get { return _pv.Value; }
        }

        public string UnitText
        {
            get { return _pv.UnitName; }
        }

        /// <summary>
        /// Width of the function's range in the unit of PV; 0 when it has none.
        /// </summary>
        public double RangeSpan
        {
            get
            {
                ElectricalFunction function = _internalChannel.Function;
                double span = function.RangeHigh - function.RangeLow;
                return double.IsNaN(span) || double.IsInfinity(span) ? 0 : span;
            }
        }

        /// <summary>
        /// Time of the last reading.
        /// </summary>
        public DateTime UpdateTime
        {
            get { return _updateTime; }
        }

        internal void ApplySettings(FunctionChannelSettings settings)
        {
            _settings = settings.Clone();
        }

        /// <summary>
        /// Takes the channel's configurations; the function of the current one replaces the one
        /// in use, and the values restart empty in its units.
        /// </summary>
        internal void ApplyConfigList(FunctionConfigList configList)
        {
            _internalChannel.FuncConfigList = configList;
            CreateVars();
            if (OnFunctionFunctionChanged != null)
                OnFunctionFunctionChanged(this, _internalChannel.Function);
        }

        private void CreateVars()
        {
            ElectricalFunction function = _internalChannel.Function;
            _pv = new TVar(function.ProcessValueUnit, 8, 4);
            _internalChannel.SensorTrimmedVar = new TVar(function.ElectricalUnit, 8, 6);
            _tv = null;
        }

        /// <summary>
        /// Takes one reading of the module: ohms, millivolts, volts or milliamperes, or the ratio
        /// to the standard resistor when the function measures a ratio (then referred to
        /// standardResistance ohms). junctionCelsius is the module's terminal temperature.
        /// </summary>
        internal void SetReading(double reading, double junctionCelsius, double standardResistance, DateTime time)
        {
            ElectricalFunction function = _internalChannel.Function;
            double electrical = reading;
            if (function is RTDFunction && (function as RTDFunction).IsRatio)
            {
                electrical = reading * standardResistance;
                _tv = new TVar(RatioUnit.Instance, 8, 7, reading);
            }
            if (function is TCFunction)
                (function as TCFunction).MeasuredCJCCelsius = junctionCelsius;
            TVar.SetValue(_internalChannel.SensorTrimmedVar, electrical, function.ElectricalUnit);
            TVar.SetValue(_pv, function.ToProcessValue(electrical), function.ProcessValueUnit);
            _updateTime = time;
            if (OnFunctionValueReceived != null)
                OnFunctionValueReceived(this);
        }

        /// <summary>
        /// The (nameless) unit of a ratio.
        /// </summary>
        private sealed class RatioUnit : Unit
        {
            internal static readonly RatioUnit Instance = new RatioUnit();

            private RatioUnit()
                : base(0, string.Empty, UnitType.None, 1, 0)
            {
            }
        }
    }
}
