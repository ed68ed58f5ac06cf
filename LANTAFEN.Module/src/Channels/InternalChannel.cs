using System.Globalization;
using LANTAFEN.Core.Module;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric.Functions;

namespace LANTAFEN.Module.Channels
{
    /// <summary>
    /// The module side of a channel: its index on the instrument, its function configurations
    /// and the function in use, and the electrical value last read.
    /// </summary>
    public class InternalChannel
    {
        private readonly ushort _internalChannelIndex;
        private FunctionConfigList _funcConfigList = new FunctionConfigList();
        private ElectricalFunction _function;

        internal InternalChannel(ushort internalChannelIndex)
        {
            _internalChannelIndex = internalChannelIndex;
            _function = ElectricalFunction.GetFunctionByConfig(_funcConfigList.CurrentFunctionConfig);
        }

        /// <summary>
        /// 1 and 2 for REF1 and REF2; module * 100 + n for channel n (1..10) of a module's A
        /// row and module * 100 + 10 + n for its B row, e.g. CH2-03B is 213.
        /// </summary>
        public ushort InternalChannelIndex
        {
            get { return _internalChannelIndex; }
        }

        public FunctionConfigList FuncConfigList
        {
            get { return _funcConfigList; }
            internal set
            {
                _funcConfigList = value;
                _function = ElectricalFunction.GetFunctionByConfig(value.CurrentFunctionConfig);
            }
        }

        public ElectricalFunction Function
        {
            get { return _function; }
        }

        /// <summary>
        /// The electrical value last read (with the module's trim applied).
        /// </summary>
        public TVar SensorTrimmedVar { get; internal set; }

        /// <summary>
        /// The function's range, e.g. "[-200, 850] °C"; empty when it has none.
        /// </summary>
        public string RangeText
        {
            get
            {
                if (double.IsNaN(_function.RangeLow) || double.IsNaN(_function.RangeHigh))
                    return string.Empty;
                return string.Format(CultureInfo.InvariantCulture, "[{0}, {1}] {2}", _function.RangeLow, _function.RangeHigh, _function.ProcessValueUnit.Name);
            }
        }
    }
}
