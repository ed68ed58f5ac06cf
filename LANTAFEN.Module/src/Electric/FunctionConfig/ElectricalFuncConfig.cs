using LANTAFEN.Module.Electric;

namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Settings of one electrical function of a channel. Test tasks keep these in their JSON
    /// files, so every setting is a public read/write property.
    /// </summary>
    public class ElectricalFuncConfig
    {
        private ElectricalFunctionType _electricalFuncType = ElectricalFunctionType.None;
        public ElectricalFunctionType ElectricalFuncType
        {
            get { return _electricalFuncType; }
            set { _electricalFuncType = value; }
        }

        private Wires _wire = Wires.Four;
        public Wires Wire
        {
            get { return _wire; }
            set { _wire = value; }
        }

        private bool _isAutoRange = false;
        public bool IsAutoRange
        {
            get { return _isAutoRange; }
            set { _isAutoRange = value; }
        }

        private byte _electricalRangeIndex = 0;
        /// <summary>
        /// Range used when IsAutoRange is off.
        /// </summary>
        public byte ElectricalRangeIndex
        {
            get { return _electricalRangeIndex; }
            set { _electricalRangeIndex = value; }
        }

        public virtual ElectricalFuncConfig Clone()
        {
            return (ElectricalFuncConfig)MemberwiseClone();
        }

        /// <summary>
        /// A fresh configuration of the class that serves the function type, with nothing chosen
        /// yet (no sensor, four wires, fixed range 0).
        /// </summary>
        public static ElectricalFuncConfig GetEmtryConfig(ElectricalFunctionType type)
        {
            ElectricalFuncConfig config;
            switch (type)
            {
                case ElectricalFunctionType.SPRT:
                    config = new SPRTConfig();
                    break;
                case ElectricalFunctionType.RTD:
                case ElectricalFunctionType.CVD:
                case ElectricalFunctionType.R:
                case ElectricalFunctionType.R_2w3w:
                case ElectricalFunctionType.R_Potentiometer:
                case ElectricalFunctionType.Resistance:
                    config = new RTDConfig();
                    break;
                case ElectricalFunctionType.TC:
                case ElectricalFunctionType.StandardTC:
                    config = new TCConfig();
                    break;
                case ElectricalFunctionType.Thermistor:
                    config = new TemperatureConfig();
                    break;
                case ElectricalFunctionType.StandardResistance:
                    config = new StandardResistanceConfig();
                    break;
                case ElectricalFunctionType.VoltageTransmitter:
                case ElectricalFunctionType.CurrentTransmitter:
                case ElectricalFunctionType.UD_R2W:
                    config = new TransmitterConfig();
                    break;
                default:
                    config = new ElectricalFuncConfig();
                    break;
            }
            config.ElectricalFuncType = type;
            return config;
        }
    }
}
