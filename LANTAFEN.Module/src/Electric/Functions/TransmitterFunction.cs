using System;
using System.Collections.Generic;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Application.Core;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Temperature transmitter: the readings are its output current or voltage; the process
    /// value is the temperature the library record's range maps them to.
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

        internal override Unit ProcessValueUnit
        {
            get { return _transmitter == null ? ElectricalUnit : TemperatureUnit.C; }
        }

        internal override double ToProcessValue(double electrical)
        {
            return _transmitter == null ? electrical : _transmitter.GetNominalOutput(electrical);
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
