/*
 * Holds one temperature setpoint of a test plan, with the value kept in Celsius and its sampling,
 * tolerance, stability, residence and method settings. Protobuf-net persists the members tagged
 * with field numbers 1 to 10. DisplayUnit has no ProtoMember and is ignored by JSON, so it only
 * changes how ToString renders the value. Ref1 and Ref2 carry no ProtoMember attribute and are
 * left out of the protobuf form.
 */
using Newtonsoft.Json;
using ProtoBuf;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Protocols;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    [ProtoContract]
    public class SetpointInfo
    {
        /// <summary>
        /// NaN marks a setpoint that was never assigned through the constructor or setter.
        /// </summary>
        private double _setpoint = double.NaN;
        /// <summary>
        /// Celsius
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double Setpoint { get { return this._setpoint; } set { this._setpoint = value; } }

        private uint _sampleInterval = 0;
        [ProtoMember(2, IsRequired = false)]
        public uint SampleInterval { get { return this._sampleInterval; } set { this._sampleInterval = value; } }

        /// <summary>
        /// Protobuf-net runs field initializers when it builds the object, so these defaults of 1,
        /// 0.04 and 10 remain when fields 3, 4 and 5 are absent from a message.
        /// </summary>
        private double targetTolerance = 1;
        [ProtoMember(3, IsRequired = false)]
        public double TargetTolerance { get { return this.targetTolerance; } set { this.targetTolerance = value; } }

        private double stabilityTolerance = 0.04;
        [ProtoMember(4, IsRequired = false)]
        public double StabilityTolerance { get { return this.stabilityTolerance; } set { this.stabilityTolerance = value; } }

        private int stabilityTime = 10;
        [ProtoMember(5, IsRequired = false)]
        public int StabilityTime { get { return this.stabilityTime; } set { this.stabilityTime = value; } }

        private uint _residenceSeconds = 0;
        [ProtoMember(6, IsRequired = false)]
        public uint ResidenceSeconds
        {
            get { return this._residenceSeconds; }
            set { this._residenceSeconds = value; }
        }
        private int _index = 0;
        [ProtoMember(7, IsRequired = false)]
        public int Index
        {
            get { return this._index; }
            set { this._index = value; }
        }
        /// <summary>
        /// Unknow is the starting value until a caller sets a real point type.
        /// </summary>
        private TestPointType _pointType = TestPointType.Unknow;
        [ProtoMember(8, IsRequired = true)]
        public TestPointType PointType
        {
            get { return this._pointType; }
            set { this._pointType = value; }
        }
        private string _relationTempSource = string.Empty;
        [ProtoMember(9, IsRequired = false)]
        public string RelationTempSource
        {
            get { return this._relationTempSource; }
            set { this._relationTempSource = value; }
        }
        /// <summary>
        /// Because it is skipped by JSON and protobuf, a loaded setpoint always shows in C until a
        /// caller sets the unit again.
        /// </summary>
        private TemperatureUnit _displayUnit = TemperatureUnit.C;
        [JsonIgnore]
        public TemperatureUnit DisplayUnit
        {
            get { return this._displayUnit; }
            set { this._displayUnit = value; }
        }

        private SPRTTestMethod _testMethod = SPRTTestMethod.ComparisonMethod;
        [ProtoMember(10, IsRequired = true)]
        public SPRTTestMethod TestMethod
        {
            get { return this._testMethod; }
            set { this._testMethod = value; }
        }

        private TestChannelInfo ref1 = null;
        public TestChannelInfo Ref1
        {
            get { return ref1; }
            set { ref1 = value; }
        }

        private TestChannelInfo ref2 = null;
        public TestChannelInfo Ref2
        {
            get { return ref2; }
            set { ref2 = value; }
        }

        public SetpointInfo() { }
        /// <summary>
        /// Only the value and index are set here, so every other member keeps its field default.
        /// </summary>
        public SetpointInfo(double setpointCelsius, int index)
        {
            this.Setpoint = setpointCelsius;
            this.Index = index;
        }

        public override string ToString()
        {
            // The stored Celsius value is first converted into DisplayUnit and then formatted, so
            // with the default unit C the Celsius number itself is shown.
            return TextConverter.Format(DisplayUnit.ConvertFromCelsius(Setpoint), 4, false);
        }
    }
}
