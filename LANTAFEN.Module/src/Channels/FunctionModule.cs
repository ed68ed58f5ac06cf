using System.Collections.Generic;
using LANTAFEN.Module.Electric;

namespace LANTAFEN.Module.Channels
{
    /// <summary>
    /// A measurement module on line, with the channels it carries.
    /// </summary>
    public class FunctionModule
    {
        private readonly MeasurementModule _device;
        private readonly ElectricModule _electricModule;
        private readonly List<FunctionChannel> _channels = new List<FunctionChannel>();

        internal FunctionModule(MeasurementModule device)
        {
            _device = device;
            _electricModule = new ElectricModule(device.Category);
        }

        /// <summary>
        /// Slot of the module: 0 the reference board, 1..4 the modules CH1..CH4.
        /// </summary>
        public byte ModuleIndex
        {
            get { return _device.Index; }
        }

        public ElectricModule ElectricModule
        {
            get { return _electricModule; }
        }

        internal MeasurementModule Device
        {
            get { return _device; }
        }

        internal List<FunctionChannel> Channels
        {
            get { return _channels; }
        }
    }
}
