/*
 * Converts between resistance and Celsius for an NTC thermistor using the three-coefficient form
 * 1/T = a + b·lnR + c·ln³R, with T in kelvin. The same a, b and c serve both directions: RtoT
 * evaluates the form directly, while TtoR solves that cubic in lnR in closed form. Non-finite
 * results become NaN, and the constructor without electrical bounds derives them from TMin and
 * TMax after a, b and c are set.
 */
using System;

namespace SelreFen.Formulae.Temperature.NTCS
{
    public class NTC_Steinhart_Hart2 : TemperatureSensor
    {
        public double a { get; set; }
        public double b { get; set; }
        public double c { get; set; }

        public NTC_Steinhart_Hart2(string id, string sn, string name, string officalName, int temperatureUnitId,
            double eMin, double eMax, double tMin, double tMax, double a, double b, double c) :
            base(id, sn, name, officalName, eMin, eMax, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        public NTC_Steinhart_Hart2(string id, string sn, string name, string officalName, int temperatureUnitId,
            double tMin, double tMax, double a, double b, double c) :
            base(id, sn, name, officalName, 0, 5e+06, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.a = a;
            this.b = b;
            this.c = c;

            // Resistance at TMax goes to EMin and resistance at TMin goes to EMax, since
            // resistance falls as temperature rises. Non-finite values fall back to 0 and 5e+06.
            var eMax = ConvertToElectrical( TMax);
            var eMin = ConvertToElectrical( TMin);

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
            double temperature = RtoT(ohm, this.a, this.b, this.c);

            if (double.IsNaN(temperature) || double.IsNegativeInfinity(temperature) || double.IsPositiveInfinity(temperature))
                return double.NaN;
            else
            {
                return temperature;
            }
        }
        public override double ConvertToTemperature(params double[] ohm)
        {
            return ConvertToTemperature(ohm[0]);
        }

        public override double ConvertToElectrical(double celsius)
        {
            double t = celsius;
            {
                double ohm = TtoR(t, this.a, this.b, this.c);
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

        public static double RtoT(double ohm, double a, double b, double c)
        {
            double nNumber = 1.0 / (a + b * Math.Log(ohm) + c * Math.Pow(Math.Log(ohm), 3.0));

            return nNumber - 273.15;
        }



        public static double TtoR(double celsius, double a, double b, double c)
        {
            double t = celsius + 273.15;

            // Dividing by c turns c·x³ + b·x + (a − 1/T) = 0, with x = lnR, into the reduced cubic
            // x³ + p·x + q = 0, where numerator is q and p is b/c. A c of zero makes this infinite
            // or NaN.
            double numerator = (a - (1.0 / t)) / c;
            // This is Cardano's root sqrt(p³/27 + q²/4), and a negative radicand makes it NaN.
            // Because root is at least |q/2|, both cube-root arguments below stay non-negative,
            // which Math.Pow needs for the 1/3 power.
            double root = Math.Sqrt(Math.Pow(b / (3.0 * c), 3.0) + (Math.Pow(numerator, 2.0) / 4.0));
            // exp((root-(numerator/2))^(1/3)-(root+(numerator/2))^(1/3))
            return Math.Exp(Math.Pow(root - (numerator / 2.0), (1.0 / 3.0)) - Math.Pow(root + (numerator / 2.0), (1.0 / 3.0)));
        }
    }
}
