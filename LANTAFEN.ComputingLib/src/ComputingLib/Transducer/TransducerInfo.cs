using System;
using ProtoBuf;

namespace LANTAFEN.ComputingLib.Transducer
{
    /// <summary>
    /// One transducer (transmitter) of the library: a linear map from its input range onto its
    /// output signal range. The ProtoMember numbers are its stored form.
    /// </summary>
    [ProtoContract]
    public class TransducerInfo
    {
        /// <summary>
        /// The generic 4-20 mA transmitter: 0-100 % of span, no transducer of the library behind it.
        /// </summary>
        public static readonly TransducerInfo EmtryCurrent = new TransducerInfo(Guid.Empty, "mA", string.Empty, OutputType.Current, InputType.Accuracy, 0, 100, 4, 20);

        /// <summary>
        /// The generic 0-10 V transmitter: 0-100 % of span.
        /// </summary>
        public static readonly TransducerInfo EmtryVoltage = new TransducerInfo(Guid.Empty, "V", string.Empty, OutputType.Voltage, InputType.Accuracy, 0, 100, 0, 10);

        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public string SN { get; set; }

        [ProtoMember(4)]
        public OutputType OutputType { get; set; }

        [ProtoMember(5)]
        public InputType InputType { get; set; }

        /// <summary>
        /// Input range (in the unit of InputType) mapped onto OutputLower..OutputUpper (mA or V).
        /// </summary>
        [ProtoMember(6)]
        public double InputLower { get; set; }

        [ProtoMember(7)]
        public double InputUpper { get; set; }

        [ProtoMember(8)]
        public double OutputLower { get; set; }

        [ProtoMember(9)]
        public double OutputUpper { get; set; }

        [ProtoMember(10)]
        public DateTime CalibrateDate { get; set; }

        [ProtoMember(11)]
        public int IndateDays { get; set; }

        [ProtoMember(12)]
        public string Note { get; set; }

        public TransducerInfo()
        {
        }

        /// <summary>
        /// The unit of the input range: ℃ for temperature, mV for a thermocouple input, % of span
        /// otherwise.
        /// </summary>
        public string InputUnitName
        {
            get { return InputType == InputType.Temperature ? "℃" : InputType == InputType.ThermocoupleMillivoltDC ? "mV" : "%"; }
        }

        public TransducerInfo(Guid id, string name, string sn, OutputType outputType, InputType inputType, double inputLower, double inputUpper, double outputLower, double outputUpper)
        {
            Id = id;
            Name = name;
            SN = sn;
            OutputType = outputType;
            InputType = inputType;
            InputLower = inputLower;
            InputUpper = inputUpper;
            OutputLower = outputLower;
            OutputUpper = outputUpper;
        }

        /// <summary>
        /// The input value a measured output signal stands for nominally (the transducer taken as
        /// ideal): 12 mA of a 4-20 mA, 0-100 ℃ transmitter gives 50 ℃.
        /// </summary>
        public double GetNominalOutput(double output)
        {
            return InputLower + (output - OutputLower) * (InputUpper - InputLower) / (OutputUpper - OutputLower);
        }
    }
}
