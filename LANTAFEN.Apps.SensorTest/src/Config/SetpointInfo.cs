/*
 * Holds the settings for one test setpoint: its target value, sampling interval, target and
 * stability tolerances, stability and residence times, list position, point type, linked
 * temperature source and test method. Protocol Buffers stores ten of its properties by the field
 * numbers on their ProtoMember tags. DisplayUnit has no tag and is also excluded from JSON, so it
 * falls back to C after a reload. The defaults set here are the same ones SetpointsList's All*
 * getters return when it holds no points.
 */
using System;

using SelreFen.Application.Core;
using LANTAFEN.Apps.SensorTest.Enum;
using Newtonsoft.Json;
using ProtoBuf;

namespace LANTAFEN.Apps.SensorTest.Config
{
    [ProtoContract]
    public class SetpointInfo
    {
        /// <summary>
        /// NaN marks a setpoint that has no value yet. The parameterless constructor leaves it that
        /// way.
        /// </summary>
        private double _setpoint = double.NaN;
        [ProtoMember(1)]
        public double Setpoint
        {
            get { return _setpoint; }
            set { _setpoint = value; }
        }

        private uint _sampleInterval = 0;
        [ProtoMember(2)]
        public uint SampleInterval
        {
            get { return _sampleInterval; }
            set { _sampleInterval = value; }
        }

        private double targetTolerance = 1.0;
        [ProtoMember(3)]
        public double TargetTolerance
        {
            get { return targetTolerance; }
            set { targetTolerance = value; }
        }

        private double stabilityTolerance = 0.04;
        [ProtoMember(4)]
        public double StabilityTolerance
        {
            get { return stabilityTolerance; }
            set { stabilityTolerance = value; }
        }

        private int stabilityTime = 10;
        [ProtoMember(5)]
        public int StabilityTime
        {
            get { return stabilityTime; }
            set { stabilityTime = value; }
        }

        private uint _residenceSeconds = 0;
        [ProtoMember(6)]
        public uint ResidenceSeconds
        {
            get { return _residenceSeconds; }
            set { _residenceSeconds = value; }
        }

        private int _index = 0;
        [ProtoMember(7)]
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private TestPointType _pointType = TestPointType.Unknow;
        /// <summary>
        /// IsRequired makes protobuf-net write the point type even when it still holds the enum's
        /// default value.
        /// </summary>
        [ProtoMember(8,IsRequired = true)]
        public TestPointType PointType
        {
            get { return _pointType; }
            set { _pointType = value; }
        }

        private string _relationTempSource = string.Empty;
        [ProtoMember(9)]
        public string RelationTempSource
        {
            get { return _relationTempSource; }
            set { _relationTempSource = value; }
        }
        /// <summary>
        /// Neither JSON nor protobuf stores this value, so every deserialized instance shows C
        /// until it is set again.
        /// </summary>
        private TemperatureUnit _displayUnit = TemperatureUnit.C;
        [JsonIgnore]
        public TemperatureUnit DisplayUnit
        {
            get { return _displayUnit; }
            set { _displayUnit = value; }
        }

        private SPRTTestMethod _testMethod = SPRTTestMethod.ComparisonMethod;
        [ProtoMember(10,IsRequired = true)]
        public SPRTTestMethod TestMethod
        {
            get { return _testMethod; }
            set { _testMethod = value; }
        }

        public SetpointInfo()
        {

        }
        /// <summary>
        /// The value is stored as given, without unit conversion. SetpointsList.GetSetpoint uses
        /// the pair (NaN, -1) as its "no such point" result.
        /// </summary>
        public SetpointInfo(double setpointCelsius, int index)
        {
            Setpoint = setpointCelsius;
            Index = index;
        }
    }
}
