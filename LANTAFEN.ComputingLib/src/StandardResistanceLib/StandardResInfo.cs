using System;
using ProtoBuf;

namespace LANTAFEN.StandardResistanceLib
{
    /// <summary>
    /// One standard resistor of the library (a row of the StandardResistance table); result files
    /// store it with the readings it corrected. The ProtoMember numbers are its stored form.
    /// </summary>
    [ProtoContract]
    public class StandardResInfo
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public DateTime CalibrateDate { get; set; }

        /// <summary>
        /// Days the calibration stays valid.
        /// </summary>
        [ProtoMember(4)]
        public int IndateDays { get; set; }

        [ProtoMember(5)]
        public DateTime NextCalDate { get; set; }

        [ProtoMember(6)]
        public string SN { get; set; }

        [ProtoMember(7)]
        public string Note { get; set; }

        /// <summary>
        /// Calibrated resistance (Ω).
        /// </summary>
        [ProtoMember(8)]
        public double ResistanceValue { get; set; }
    }
}
