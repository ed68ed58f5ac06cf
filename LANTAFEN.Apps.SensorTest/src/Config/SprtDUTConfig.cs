/*
 * Configuration for an SPRT device under test, building on the RTD configuration. It adds
 * coefficient types for the negative and positive ranges, self-heating and zero-power options, a
 * filter window and an integration-time setting. It also keeps its own list of test channels.
 * TestType always reports SPRT.
 */
using System.Collections.Generic;

using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric.Enums;
namespace LANTAFEN.Apps.SensorTest.Config
{
    public class SprtDUTConfig : RtdDUTConfig
    {
        public const string EMTRY_REF_NAME = "Reference";
        public override TestSensorType TestType
        {
            get { return TestSensorType.SPRT; }
        }

        /// <summary>
        /// With the default pair a8b8 / a4b4, SetpointsList's coefficient constructor sets the
        /// range to -189.3442 ... 419.527.
        /// </summary>
        private SPRTCoefficientType _posCoefficientType = SPRTCoefficientType.a8b8;
        public SPRTCoefficientType PosCoefficientType
        {
            get { return _posCoefficientType; }
            set { _posCoefficientType = value; }
        }

        private SPRTCoefficientType _negCoefficientType = SPRTCoefficientType.a4b4;
        public SPRTCoefficientType NegCoefficientType
        {
            get { return _negCoefficientType; }
            set { _negCoefficientType = value; }
        }


        private bool _enableSelfHeat = false;
        public bool EnableSelfHeat
        {
            get { return _enableSelfHeat; }
            set { _enableSelfHeat = value; }
        }
        private uint _selfHeatStabilizingTime = 60;
        public uint SelfHeatStabilizingTime
        {
            get { return _selfHeatStabilizingTime; }
            set { _selfHeatStabilizingTime = value; }
        }

        private bool _enableZeroPower = false;
        public bool EnableZeroPower
        {
            get { return _enableZeroPower; }
            set { _enableZeroPower = value; }
        }
        private int _filterWindow = 1;
        public int FilterWindow
        {
            get { return _filterWindow; }
            set { _filterWindow = value; }
        }

        private NPLCType _nplc = NPLCType.NPLC1000;
        public NPLCType Nplc
        {
            get { return _nplc; }
            // Assigning NPLC100 is silently ignored and the previous value stays, so reading Nplc
            // right after setting it may not return what was written.
            set { if (value != NPLCType.NPLC100) _nplc = value; }
        }

        private List<TestChannelInfo> _testChannelsInfo = new List<TestChannelInfo>();
        /// <summary>
        /// This override backs the base property with its own list, which starts empty rather than
        /// null.
        /// </summary>
        public override List<TestChannelInfo> TestChannelsInfo
        {
            get { return _testChannelsInfo; }
            set { _testChannelsInfo = value; }
        }

    }
}
