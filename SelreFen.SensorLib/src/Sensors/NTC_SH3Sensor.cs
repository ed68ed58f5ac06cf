/*
 * Stores a sensor of the NTC_SH3Sensor type as two sets of seven polynomial coefficients, A0–A6
 * and B0–B6, plus a polynomial power. Together these make up subclass fields 1–15 under base
 * ProtoInclude tag 211. Coefficients are loaded through UpdatePolynomials, which the main
 * constructor calls. PolynomialA and PolynomialB hand them back as fixed seven-element arrays.
 * WithPolynomialB reports whether any B coefficient is set, so a caller can tell whether the B set
 * is in use.
 */
using System;
using ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// SH3 sensor is a ntc sensor, its aginst with T(∞C) = exp(a0 + a1×z1 + a2×z2 + a3×z3 + a4×z4 + a5×z[6])
    /// and Z(ohm) = exp(b0 + b1× T + b2×T2 + b3×T3+ b4×T4+ b5×T[5]+ b6×T[6]) -1000 ohm
    /// the max polynomial power is : 6 
    /// the default polynomial power is 3(3 +1  =  4), so it provide 7 constants of a and b
    /// </summary>
    [ProtoContract]
    public class NTC_SH3Sensor : TemperatureSensorInfo
    {
        private double _a0;
        [ProtoMember(1)]
        public double A0
        {
            get { return _a0; }
            set { _a0 = value; }
        }

        private double _a1;
        [ProtoMember(2)]
        public double A1
        {
            get { return _a1; }
            set { _a1 = value; }
        }

        private double _a2 = 0;
        [ProtoMember(3)]
        public double A2
        {
            get { return _a2; }
            set { _a2 = value; }
        }

        private double _a3;
        [ProtoMember(4)]
        public double A3
        {
            get { return _a3; }
            set { _a3 = value; }
        }

        private double _a4;
        [ProtoMember(5)]
        public double A4
        {
            get { return _a4; }
            set { _a4 = value; }
        }

        private double _a5 = 0;
        [ProtoMember(6)]
        public double A5
        {
            get { return _a5; }
            set { _a5 = value; }
        }
        private double _a6;
        [ProtoMember(7)]
        public double A6
        {
            get { return _a6; }
            set { _a6 = value; }
        }

        private double _b0;
        [ProtoMember(8)]
        public double B0
        {
            get { return _b0; }
            set { _b0 = value; }
        }

        private double _b1;
        [ProtoMember(9)]
        public double B1
        {
            get { return _b1; }
            set { _b1 = value; }
        }

        private double _b2;
        [ProtoMember(10)]
        public double B2
        {
            get { return _b2; }
            set { _b2 = value; }
        }

        private double _b3;
        [ProtoMember(11)]
        public double B3
        {
            get { return _b3; }
            set { _b3 = value; }
        }

        private double _b4;
        [ProtoMember(12)]
        public double B4
        {
            get { return _b4; }
            set { _b4 = value; }
        }

        private double _b5;
        [ProtoMember(13)]
        public double B5
        {
            get { return _b5; }
            set { _b5 = value; }
        }

        private double _b6;
        [ProtoMember(14)]
        public double B6
        {
            get { return _b6; }
            set { _b6 = value; }
        }

        /// <summary>
        /// PolynomialPower is stored separately from the coefficients, and nothing here trims or
        /// checks the arrays against it. Setting it to 2 still leaves A3–A6 and B3–B6 in place.
        /// </summary>
        private int _polynomialPower = 3;
        /// <summary>
        /// the power of the polynomial,default value is 3, means the polynomial use 4 constants
        /// </summary>
        [ProtoMember(15)]
        public int PolynomialPower
        {
            get { return _polynomialPower;}
            set { _polynomialPower = value; }
        }

        /// <summary>
        /// Builds a new seven-element array on every read, so writing into the returned array does
        /// not change A0–A6. PolynomialA and PolynomialB carry no ProtoMember attribute, so they
        /// are not serialized separately from the individual fields.
        /// </summary>
        public double[] PolynomialA
        {
            get { return new[] { A0, A1, A2, A3, A4, A5, A6 }; }
        }

        public double[] PolynomialB
        {
            get { return new[] { B0, B1, B2, B3, B4, B5, B6 }; }
        }

        /// <summary>
        /// Returns true as soon as any B coefficient is nonzero. For example, with all B values
        /// zero except B3 = 1e-5 it returns true, and with all seven zero it returns false. A NaN
        /// coefficient also counts as set, because NaN != 0 is true.
        /// </summary>
        public bool WithPolynomialB
        {
            get {
                foreach (double d in PolynomialB)
                {
                    if (d != 0)
                        return true;
                }
                return false;
            }

        }

        /// <summary>
        /// A parameterless constructor is kept for deserialization. It leaves every coefficient at
        /// 0 and PolynomialPower at 3.
        /// </summary>
        public NTC_SH3Sensor()
        {
        }

        public NTC_SH3Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, string note, int powerOfPolynomial, double[] polyA, double[] polyB)
            : base(id, name, Enums.SensorType.NTC_SH3Sensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        { 
            // The coefficients are loaded before PolynomialPower is assigned, but the two steps do
            // not depend on each other.
            UpdatePolynomials(polyA, polyB);
            this.PolynomialPower = powerOfPolynomial;
        }

        /// <summary>
        /// Replaces both coefficient sets with the given arrays. Index i goes to Ai or Bi, for
        /// indexes 0 through 6.
        /// </summary>
        public void UpdatePolynomials(double[] pA, double[] pB)
        {
            // All A coefficients are cleared first so a shorter array leaves no stale values. For
            // example, pA = {1, 2, 3} gives A0 = 1, A1 = 2, A2 = 3 and A3–A6 = 0. A null array
            // clears the whole set, and entries past index 6 are ignored. The B set below follows
            // the same rule.
            A6 = A5 = A4 = A3 = A2 = A1 = A0 = 0;
            if (pA != null)
            {
                if (pA.Length > 0) A0 = pA[0];
                if (pA.Length > 1) A1 = pA[1];
                if (pA.Length > 2) A2 = pA[2];
                if (pA.Length > 3) A3 = pA[3];
                if (pA.Length > 4) A4 = pA[4];
                if (pA.Length > 5) A5 = pA[5];
                if (pA.Length > 6) A6 = pA[6];
            }
            B6 = B5 = B4 = B3 = B2 = B1 = B0 = 0;
            if (pB != null)
            {
                if (pB.Length > 0) B0 = pB[0];
                if (pB.Length > 1) B1 = pB[1];
                if (pB.Length > 2) B2 = pB[2];
                if (pB.Length > 3) B3 = pB[3];
                if (pB.Length > 4) B4 = pB[4];
                if (pB.Length > 5) B5 = pB[5];
                if (pB.Length > 6) B6 = pB[6];
            }
        }


    }
}
