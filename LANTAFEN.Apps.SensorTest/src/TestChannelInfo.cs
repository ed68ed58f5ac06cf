/*
 * Describes one test channel: its index, the electrical function config used to read it, and the
 * sensor identity shown to the user. Indexes above 100 are split into a main channel (the
 * hundreds) and a sub-channel (the remainder). That split drives naming, the master/slave decision
 * and reference-channel lookup through FunctionManager. Unit and raw-value queries inspect EConfig
 * and the function built from it. The fixed index 65535 marks the temperature source channel.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using LANTAFEN.Module.Channels;
using SelreFen.Formulae.Temperature;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Application.Core;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Formulae.Temperature.RTDS;
using LANTAFEN.Resources;
using SelreFen.Formulae;
using LANTAFEN.ComputingLib.Transducer;

namespace LANTAFEN.Apps.SensorTest
{
    public class TestChannelInfo
    {
        #region Vars
        private Guid _id;
        private ushort _channelIndex = 0;
        private ElectricalFuncConfig _eConfig = null;
        private string _model = string.Empty;
        private string _sensorName = string.Empty;
        private string _sensorSN = string.Empty;
        private bool _withTolerance = true;
        protected IndexingMethod _indexMethod = IndexingMethod.None;
        #endregion

        #region Appearance
        public Guid Id { get { return _id; } set { _id = value; } }

        public ushort ChannelIndex { get { return _channelIndex; } set { _channelIndex = value; } }

        [JsonIgnore]
        public bool IsMaster
        {
            get
            {
                // Indexes below 100 and above 500 are single channels and count as master,
                // including TEMP_SOURCE_CH (65535). Between the two bounds the remainder decides:
                // 205 gives 5 and is master, 215 gives 15 and is not, and exact multiples such as
                // 200 give 0 and are master.
                if (this.ChannelIndex < CHANNEL_REF_INDEX_BOUNDARY || this.ChannelIndex > CHANNEL_INDEX_BOUNDARY)//CH1~CH4
                {
                    return true;
                }
                else//different electric value combination channel
                {
                    int ii = this.ChannelIndex % CHANNEL_REF_INDEX_BOUNDARY;
                    if (ii <= 10)  //First electric value combination channel, e.g. 101, 201, 301..., 401~405 are the Slave channel of Temperature source channel
                        return true;
                    else // Second electric value combination channel, e.g. 110, 120, 130, ..., 415
                        return false;
                }
            }
        }

        public ElectricalFuncConfig EConfig { get { return _eConfig; } set { _eConfig = value; } }

        public string Model { get { return _model; } set { _model = value; } }

        public string SensorName { get { return _sensorName; } set { _sensorName = value; } }

        public string SensorSN { get { return _sensorSN; } set { _sensorSN = value; } }

        [JsonIgnore]
        public string EConfigDetail
        {
            get
            {
                // Builds two lines. The first is the model, or the sensor name when no model is
                // set, and the second is the serial number. When an indexing method is set, its
                // localized description replaces the first line.
                if (this.IndexMethod == IndexingMethod.None)
                {
                    return string.Format("{0}\r\n{1}", (!string.IsNullOrEmpty(this.Model) ? this.Model : this.SensorName), this.SensorSN);
                }
                else
                {
                    return string.Format("{0}\r\n{1}", StringsManager.GetString(EnumDescription.GetEnumDescription(this.IndexMethod)), this.SensorSN);
                }
            }
        }

        [JsonIgnore]
        public bool WithCJC
        {
            get
            {
                // True only for the mV and mV_Cold function types; a null config gives false.
                if (this.EConfig != null)
                {
                    switch (this.EConfig.ElectricalFuncType)
                    {
                        case ElectricalFunctionType.mV:
                        case ElectricalFunctionType.mV_Cold:
                            return true;
                        default:
                            break;
                    }
                }
                return false;
            }
        }

        [JsonIgnore]
        public bool WithTolerance
        {
            get
            {
                bool withTol = true;
                // These names are raw mV, the three resistance ranges, auto range and the empty
                // current and voltage transducers, and for them the result is false. Any other
                // name, including an empty one, gives true.
                if (this.SensorName.Equals(((TemperatureSensor)TC.mV).Name) ||
                    this.SensorName.Equals(((TemperatureSensor)RTD.RTD_R100).Name) ||
                    this.SensorName.Equals(((TemperatureSensor)RTD.RTD_R400).Name) ||
                    this.SensorName.Equals(((TemperatureSensor)RTD.RTD_R4k).Name) ||
                    this.SensorName.Equals(StringsManager.GetString("LANTAFEN_AutoRange")) ||
                    this.SensorName.Equals("Auto") ||
                    this.SensorName.Equals(TransducerInfo.EmtryCurrent.Name) ||
                    this.SensorName.Equals(TransducerInfo.EmtryVoltage.Name))
                {
                    withTol = false;
                }
                return withTol;
            }
        }
		
		public IndexingMethod IndexMethod { get { return _indexMethod; } set { _indexMethod = value; } }
        #endregion

        #region Methods
        public TestChannelInfo()
        {
            _id = Guid.NewGuid();
        }

        public TestChannelInfo(ushort channelIndex)
        {
            ChannelIndex = channelIndex;
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Keeps the caller's id instead of generating a new one, unlike the other two
        /// constructors.
        /// </summary>
        public TestChannelInfo(ushort channelIndex, Guid id)
        {
            ChannelIndex = channelIndex;
            _id = id;
        }

        public string GetChannelName(TestSensorType testType)
        {
            return GetChannelName(testType, this.ChannelIndex);
        }

        /// <summary>
        /// Indexes above 100 are formatted from the hundreds and the remainder. A transmitter at
        /// 203 gives CH2-03. Other test types fold remainders above 10 into a B sub-channel, so 203
        /// gives CH2-03A and 215 gives CH2-05B. Indexes up to and including 100 take the name of
        /// the FunctionManager channel with that index, or an empty string when there is none.
        /// </summary>
        public static string GetChannelName(TestSensorType testType, ushort InternalChannelIndex)
        {
            string name = string.Empty;
            if (InternalChannelIndex > CHANNEL_REF_INDEX_BOUNDARY)
            {
                switch (testType)
                {
                    case TestSensorType.Transmitter:
                        name = string.Format("CH{0}-{1:00}", Convert.ToInt32(InternalChannelIndex / CHANNEL_REF_INDEX_BOUNDARY), InternalChannelIndex % CHANNEL_REF_INDEX_BOUNDARY);
                        break;
                    default:
                        int ch_no = InternalChannelIndex % CHANNEL_REF_INDEX_BOUNDARY;
                        name = string.Format("CH{0}-{1:00}{2}", Convert.ToInt32(InternalChannelIndex / CHANNEL_REF_INDEX_BOUNDARY), ch_no > 10 ? ch_no - 10 : ch_no, ch_no <= 10 ? 'A' : 'B');
                        break;
                }
            }
            else
            {
                FunctionChannel fc = FunctionManager.Entity.GetChannel(InternalChannelIndex);
                if (fc != null)
                {
                    name = fc.Name;
                }
            }
            return name;
        }

        /// <summary>
        /// testType is not used; the channel is looked up by index alone.
        /// </summary>
        public FunctionChannel GetTestChannel(TestSensorType testType)
        {
            return FunctionManager.Entity.GetChannel(this.ChannelIndex);
        }

        /// <summary>
        /// Looks the channel up by its formatted name. For combined indexes this asks for a name
        /// such as CH2-03A; for indexes up to 100 it uses the channel's own name.
        /// </summary>
        public FunctionChannel GetRefChannel(TestSensorType testType)
        {
            string name = this.GetChannelName(testType);
            FunctionChannel refChannel = FunctionManager.Entity.GetChannel(name);
            return refChannel;
        }

        /// <summary>
        /// Builds a sibling channel for another index. The copy gets a fresh id, its own clone of
        /// EConfig, and the serial number suffixed with the new index, so SN1 copied to 3 becomes
        /// SN1_3.
        /// </summary>
        public TestChannelInfo CopyTo(ushort channelIndex)
        {
            TestChannelInfo newChannelInfo = new TestChannelInfo()
            {
                _id = Guid.NewGuid(),
                ChannelIndex = channelIndex,
                EConfig = this.EConfig != null ? this.EConfig.Clone() : null,
                SensorName = this.SensorName,
                SensorSN = string.Format("{0}_{1}", this.SensorSN, channelIndex),
                Model = this.Model,
                IndexMethod = this.IndexMethod
            };
            return newChannelInfo;
        }

        /// <summary>
        /// Unlike CopyTo, keeps the same id, index and serial number. Only EConfig is cloned; the
        /// strings are shared.
        /// </summary>
        public TestChannelInfo Clone()
        {
            TestChannelInfo newChannelInfo = new TestChannelInfo()
            {
                _id = this.Id,
                ChannelIndex = this.ChannelIndex,
                EConfig = this.EConfig != null ? this.EConfig.Clone():null,
                SensorName = this.SensorName,
                SensorSN = this.SensorSN,
                Model = this.Model,
                IndexMethod = this.IndexMethod
            };
            return newChannelInfo;
        }

        /// <summary>
        /// Maps the electrical function type to its reading unit, with Temperature mapping to
        /// degrees Celsius. A null config, or any type not listed, falls back to ohm.
        /// </summary>
        public Unit GetElecUnit()
        {
            if (EConfig != null)
            {
                switch (this.EConfig.ElectricalFuncType)
                {
                    case ElectricalFunctionType.Mix_Cold:
                        return ElectricUnit.V;
                    case ElectricalFunctionType.mA:
                        return ElectricUnit.mA;
                    case ElectricalFunctionType.R:
                    case ElectricalFunctionType.R_2w3w:
                    case ElectricalFunctionType.R_Cold:
                    case ElectricalFunctionType.R_Potentiometer:
                    case ElectricalFunctionType.R_Hotspot://热点电阻
                        return ElectricUnit.ohm;
                    case ElectricalFunctionType.mV:
                    case ElectricalFunctionType.mV_Cold:
                        return ElectricUnit.mV;
                    case ElectricalFunctionType.Temperature:
                        return TemperatureUnit.C;
                }
            }
            return ElectricUnit.ohm;
        }

        /// <summary>
        /// A temperature config whose function can convert the sensor reading uses the system
        /// temperature unit. A transmitter config that has a transmitter uses that transmitter's
        /// input unit. Everything else uses the electrical unit. GetWithRawValue tests the same two
        /// conditions, so the two methods must change together.
        /// </summary>
        public string GetChannelUnit(TemperatureUnit sysUnit)
        {
            if (this.EConfig is TemperatureConfig)
            {
                TemperatureFunction tf = ElectricalFunction.GetFunctionByConfig(this.EConfig) as TemperatureFunction;
                if (tf != null && tf.IsSensorConvertible)
                {
                    return sysUnit.Name;
                }
            }
            else if (this.EConfig is TransmitterConfig)
            {
                TransmitterFunction transmitter = ElectricalFunction.GetFunctionByConfig(this.EConfig) as TransmitterFunction;
                if (transmitter != null && transmitter.Transmitter != null)
                {
                    return transmitter.Transmitter.InputUnitName;
                }
            }
            return this.GetElecUnit().Name;
        }

        /// <summary>
        /// True exactly when GetChannelUnit returns a temperature or transmitter input unit instead
        /// of the electrical unit.
        /// </summary>
        public bool GetWithRawValue()
        {
            if (this.EConfig is TemperatureConfig)
            {
                TemperatureFunction tf = ElectricalFunction.GetFunctionByConfig(this.EConfig) as TemperatureFunction;
                if (tf != null && tf.IsSensorConvertible)
                {
                    return true;
                }
            }
            else if (this.EConfig is TransmitterConfig)
            {
                TransmitterFunction transmitter = ElectricalFunction.GetFunctionByConfig(this.EConfig) as TransmitterFunction;
                if (transmitter != null && transmitter.Transmitter != null)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetNotTemperatureConverableRange(byte rangeIndex)
        {
            // A missing config is replaced by an empty resistance config, so the switch below
            // always has a type to test.
            if(this.EConfig==null)
                this.EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.R);
            switch (this.EConfig.ElectricalFuncType)
            {
                case ElectricalFunctionType.R:
                case ElectricalFunctionType.R_2w3w:
                case ElectricalFunctionType.R_Potentiometer:
                    // Range 0, 1 and 2 select the R100, R400 and R4k sensor identities, the same
                    // three resistance ranges that WithTolerance lists. Any other index leaves the
                    // config unchanged, as do function types other than R, R_2w3w and
                    // R_Potentiometer.
                    TemperatureConfig tConfig = this.EConfig as TemperatureConfig;
                    switch (rangeIndex)
                    {
                        case 0:
                            tConfig.SensorName = ((TemperatureSensor)RTD.RTD_R100).Name;
                            tConfig.SensorSN = ((TemperatureSensor)RTD.RTD_R100).Sn;
                            tConfig.Id = ((TemperatureSensor)RTD.RTD_R100).Id;
                            break;
                        case 1:
                            tConfig.SensorName = ((TemperatureSensor)RTD.RTD_R400).Name;
                            tConfig.SensorSN = ((TemperatureSensor)RTD.RTD_R400).Sn;
                            tConfig.Id = ((TemperatureSensor)RTD.RTD_R400).Id;
                            break;
                        case 2:
                            tConfig.SensorName = ((TemperatureSensor)RTD.RTD_R4k).Name;
                            tConfig.SensorSN = ((TemperatureSensor)RTD.RTD_R4k).Sn;
                            tConfig.Id = ((TemperatureSensor)RTD.RTD_R4k).Id;
                            break;
                    }
                    break;
            }
        }

        public static bool IsTempSourceChannel(TestChannelInfo channelInfo)
        {
            // A null channel is reported as not being the temperature source.
            return channelInfo != null && channelInfo.ChannelIndex == TEMP_SOURCE_CH;
        }

        /// <summary>
        /// Upper bound used only by IsMaster; indexes above it are treated as single channels.
        /// </summary>
        public const int CHANNEL_INDEX_BOUNDARY = 500;
        /// <summary>
        /// Divisor that splits an index into main channel and sub-channel, for example 305 into 3
        /// and 5.
        /// </summary>
        public const int CHANNEL_REF_INDEX_BOUNDARY = 100;

        /// <summary>
        /// ushort.MaxValue lies above both boundaries, so IsMaster reports it as master.
        /// </summary>
        public const ushort TEMP_SOURCE_CH = ushort.MaxValue;
        #endregion
    }
}
