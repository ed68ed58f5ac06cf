using System;
using System.Collections.Generic;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Temperature transmitter: the readings are its output current or voltage.
    /// </summary>
    public class TransmitterFunction : ElectricalFunction
    {
        private readonly TransducerInfo _transmitter;

        internal TransmitterFunction(TransmitterConfig config)
            : base(config)
        {
            _transmitter = FindTransducer(config);
        }

        public TransmitterConfig TransmitterConfig
        {
            get { return (TransmitterConfig)Config; }
        }

        /// <summary>
        /// The transducer library record the configuration's id names, null for none.
        /// </summary>
        public TransducerInfo Transmitter
        {
            get { return _transmitter; }
        }

        private static TransducerInfo FindTransducer(TransmitterConfig config)
        {
            if (string.IsNullOrEmpty(config.Id))
                return null;
            try
            {
                Guid id = new Guid(config.Id);
                OutputType output = config.ElectricalFuncType == ElectricalFunctionType.CurrentTransmitter ? OutputType.Current : OutputType.Voltage;
                List<TransducerInfo> transducers = TableUUTTransducer.GetSensorHeaders(output, InputType.Temperature);
                return transducers.Find(x => x.Id == id);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
