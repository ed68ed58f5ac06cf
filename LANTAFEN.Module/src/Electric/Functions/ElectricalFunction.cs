using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Application.Core;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// An electrical function working on a channel: what its readings are and how a reading
    /// becomes the channel's process value. This class serves the functions that show the
    /// electrical value itself.
    /// </summary>
    public class ElectricalFunction
    {
        private readonly ElectricalFuncConfig _config;

        protected ElectricalFunction(ElectricalFuncConfig config)
        {
            _config = config;
        }

        internal ElectricalFuncConfig Config
        {
            get { return _config; }
        }

        public ElectricalFunctionType ElectricalFuncType
        {
            get { return _config.ElectricalFuncType; }
        }

        /// <summary>
        /// The function measured, e.g. "RTD".
        /// </summary>
        public string MeasureItem
        {
            get { return ElectricalFuncType.ToString(); }
        }

        /// <summary>
        /// The unit the module measures in, e.g. "mV".
        /// </summary>
        public string Measurement
        {
            get { return ElectricalUnit.Name; }
        }

        /// <summary>
        /// Unit of the readings: millivolts for thermocouples and emf, volts, milliamperes, and
        /// ohms for the resistance functions and the rest.
        /// </summary>
        internal virtual Unit ElectricalUnit
        {
            get
            {
                switch (ElectricalFuncType)
                {
                    case ElectricalFunctionType.TC:
                    case ElectricalFunctionType.StandardTC:
                    case ElectricalFunctionType.Thermocouple:
                    case ElectricalFunctionType.ThermocoupleEmulation:
                    case ElectricalFunctionType.EMF:
                    case ElectricalFunctionType.EMFMultiChannel:
                        return ElectricUnit.mV;
                    case ElectricalFunctionType.Voltage:
                    case ElectricalFunctionType.VoltageMultiChannel:
                    case ElectricalFunctionType.MonitorVoltage:
                    case ElectricalFunctionType.PowerSupply24V:
                    case ElectricalFunctionType.VoltageTransmitter:
                    case ElectricalFunctionType.TransmitterVoltage:
                    case ElectricalFunctionType.UD_R2W:
                        return ElectricUnit.V;
                    case ElectricalFunctionType.Current:
                    case ElectricalFunctionType.ExtCurrentSupplyPass:
                    case ElectricalFunctionType.CurrentTransmitter:
                    case ElectricalFunctionType.TransmitterCurrent:
                    case ElectricalFunctionType.AI116:
                    case ElectricalFunctionType.AIAITransmitter:
                        return ElectricUnit.mA;
                    default:
                        return ElectricUnit.ohm;
                }
            }
        }

        /// <summary>
        /// Unit of the process value.
        /// </summary>
        internal virtual Unit ProcessValueUnit
        {
            get { return ElectricalUnit; }
        }

        internal virtual double ToProcessValue(double electrical)
        {
            return electrical;
        }

        /// <summary>
        /// Span of the process value the function covers; NaN when it has no fixed range.
        /// </summary>
        internal virtual double RangeLow
        {
            get { return double.NaN; }
        }

        internal virtual double RangeHigh
        {
            get { return double.NaN; }
        }

        /// <summary>
        /// The function that works with the configuration (by its class), null for none.
        /// </summary>
        public static ElectricalFunction GetFunctionByConfig(ElectricalFuncConfig config)
        {
            if (config == null)
                return null;
            if (config is RTDConfig)
                return new RTDFunction((RTDConfig)config);
            if (config is TCConfig)
                return new TCFunction((TCConfig)config);
            if (config is TemperatureConfig)
                return new TemperatureFunction((TemperatureConfig)config);
            if (config is StandardResistanceConfig)
                return new StandardResistanceFunction((StandardResistanceConfig)config);
            if (config is TransmitterConfig)
                return new TransmitterFunction((TransmitterConfig)config);
            return new ElectricalFunction(config);
        }
    }
}
