/*
 * Converts between resistance and Celsius for an NTC thermistor using two separate cubic fits in
 * the natural log of resistance: the A coefficients give 1/T in kelvin from ln R, and the B
 * coefficients give ln R from powers of 1/T. Each conversion goes through a static formula (RtoT
 * or TtoR) and turns any NaN or infinite result into NaN. The constructor without electrical
 * bounds derives them from TMin and TMax through ConvertToElectrical, so the B coefficients must
 * be assigned before that call.
 */
using System;

namespace SelreFen.Formulae.Temperature.NTCS
{
    public class NTC_Steinhart_Hart1 : TemperatureSensor
    {
        public double A0 { get; set; }
        public double A1 { get; set; }
        public double A2 { get; set; }
        public double A3 { get; set; }


        public double B0 { get; set; }
        public double B1 { get; set; }
        public double B2 { get; set; }
        public double B3 { get; set; }
        public NTC_Steinhart_Hart1(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax,
            double tMin, double tMax, double A0,double A1,double A2,double A3,double B0,double B1,double B2,double B3)
            :
            base(id, sn, name, officalName, eMin, eMax, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.A0 = A0;
            this.A1 = A1;
            this.A2 = A2;
            this.A3 = A3;

            this.B0 = B0;
            this.B1 = B1;
            this.B2 = B2;
            this.B3 = B3;
        }
        //另以算出EMin與EMax
        public NTC_Steinhart_Hart1(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax, double A0, double A1, double A2, double A3, double B0, double B1, double B2, double B3)
            :
            base(id, sn, name, officalName, 0, 5e+06, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.A0 = A0;
            this.A1 = A1;
            this.A2 = A2;
            this.A3 = A3;

            this.B0 = B0;
            this.B1 = B1;
            this.B2 = B2;
            this.B3 = B3;
            // Resistance at TMax becomes EMin and resistance at TMin becomes EMax, which matches a
            // resistance that falls as temperature rises. A NaN or infinite result falls back to
            // the same 0 or 5e+06 passed to the base constructor.
            var eMax = ConvertToElectrical(TMax);
            var eMin = ConvertToElectrical(TMin);

            if (double.IsNaN(eMax) || double.IsInfinity(eMax))
                EMin = 0;
            else
                EMin = eMax;

            if (double.IsNaN(eMin) || double.IsInfinity(eMin))
                EMax = 5e+06;
            else
                EMax = eMin;

        }

        public override double ConvertToTemperature(double ohm)
        {
            double temperature = RtoT(ohm, this.A0,this.A1,this.A2,this.A3);

            if (double.IsNaN(temperature) || double.IsNegativeInfinity(temperature) || double.IsPositiveInfinity(temperature))
                return double.NaN;
            else
            {
                return temperature;
            }
        }
        /// <summary>
        /// Only the first element is used; an empty array throws IndexOutOfRangeException.
        /// </summary>
        public override double ConvertToTemperature(params double[] ohm)
        {
            return ConvertToTemperature(ohm[0]);
        }

        public override double ConvertToElectrical(double celsius)
        {
            double t = celsius;
            {
                double ohm = TtoR(t, this.B0, this.B1, this.B2,this.B3);
                if (double.IsNaN(ohm) || double.IsNegativeInfinity(ohm) || double.IsPositiveInfinity(ohm))
                    return double.NaN;
                else
                    return ohm;
            }
        }
        public override double ConvertToElectrical(params double[] celsius)
        {
            return ConvertToElectrical(celsius[0]);
        }

        public static double RtoT(double ohm,double A0,double A1,double A2,double A3)
        {
            // The bracket is 1/T in kelvin, so a sum of 1/298.15 gives 298.15 K and returns 25 °C.
            // Math.Log of a negative resistance is NaN, and that NaN carries through to the
            // result.
            double nNumber = 1.0 / (A0 + A1 * Math.Log(ohm) + A2 * Math.Pow(Math.Log(ohm), 2.0) + A3 * Math.Pow(Math.Log(ohm), 3.0));

            return nNumber - 273.15;
        }



        public static double TtoR(double celsius, double B0, double B1, double B2, double B3)
        {
            // Kelvin is needed because the B terms are powers of 1/T. At 25 °C, t is 298.15 and
            // the exponent is B0 + B1/298.15 + B2/298.15² + B3/298.15³.
            double t = celsius + 273.15;

            return Math.Exp(B0 + (B1 * Math.Pow(t, -1.0)) + (B2 * Math.Pow(t, -2.0)) + (B3 * Math.Pow(t, -3.0)));
        }
    }
}
