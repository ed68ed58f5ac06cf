using System;
using LANTAFEN.Core.Settings;
using LANTAFEN.StandardResistanceLib;
using Newtonsoft.Json;

namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Standard resistor on a channel, named by the id of its record in the standard-resistor
    /// library; ResValue is the resistance the readings are referred to.
    /// </summary>
    public class StandardResistanceConfig : ElectricalFuncConfig
    {
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private double _resValue = double.NaN;
        public double ResValue
        {
            get { return _resValue; }
            set { _resValue = value; }
        }

        private bool _isSuperThermometer = false;
        public bool IsSuperThermometer
        {
            get { return _isSuperThermometer; }
            set { _isSuperThermometer = value; }
        }

        private bool _isSquareRooting2Current = false;
        public bool IsSquareRooting2Current
        {
            get { return _isSquareRooting2Current; }
            set { _isSquareRooting2Current = value; }
        }

        private string _resInfoId = null;
        private StandardResInfo _resInfo = null;
        /// <summary>
        /// The library record of the resistor, null when Id names none (or the library cannot be
        /// read). Looked up again only when Id changes.
        /// </summary>
        [JsonIgnore]
        public StandardResInfo ResInfo
        {
            get
            {
                if (_resInfoId != Id)
                {
                    _resInfoId = Id;
                    _resInfo = null;
                    try
                    {
                        if (!string.IsNullOrEmpty(Id))
                            _resInfo = TableStandardResistance.GetStandardResInfo(new Guid(Id));
                    }
                    catch (Exception)
                    {
                    }
                }
                return _resInfo;
            }
        }

        /// <summary>
        /// Takes the resistor saved as the instrument's default standard resistor.
        /// </summary>
        public void SetGlobalSettings(GlobalSettings settings)
        {
            if (settings != null)
            {
                Id = settings.RsId;
                ResValue = settings.RsValue;
            }
        }

        public static StandardResistanceConfig GetGlobalRsSettings(GlobalSettings settings, bool isAutoRange, int rangeIndex)
        {
            StandardResistanceConfig config = GetEmtryConfig(ElectricalFunctionType.StandardResistance) as StandardResistanceConfig;
            config.IsAutoRange = isAutoRange;
            config.ElectricalRangeIndex = (byte)rangeIndex;
            config.SetGlobalSettings(settings);
            return config;
        }
    }
}
