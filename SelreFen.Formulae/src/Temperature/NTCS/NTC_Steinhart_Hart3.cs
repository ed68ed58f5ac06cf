/*
 * Converts between resistance and Celsius for an NTC thermistor using polynomials of up to degree
 * six: 1/T in kelvin as a polynomial in ln R, and ln R as a polynomial in 1/T. The coefficients
 * live in two fixed seven-element arrays. The A0–A6 and B0–B6 properties index into these arrays,
 * and PolynomialA and PolynomialB expose them directly, so writes through either route change the
 * same storage. UpdatePolynomials fills both arrays from caller input, and the conversions read
 * them on every call. The constructor without electrical bounds fills the arrays before deriving
 * EMin and EMax from TMin and TMax.
 */
using System;

namespace SelreFen.Formulae.Temperature.NTCS
{
    public class NTC_Steinhart_Hart3 : TemperatureSensor
    {
        public  double A0
        {
            get { return _polynomialA[0]; }
            set { _polynomialA[0] = value; }
        }
        public  double A1
        {
            get { return _polynomialA[1]; }
            set { _polynomialA[1] = value; }
        }
        public  double A2
        {
            get { return _polynomialA[2]; }
            set { _polynomialA[2] = value; }
        }
        public  double A3
        {
            get { return _polynomialA[3]; }
            set { _polynomialA[3] = value; }
        }
        public  double A4
        {
            get { return _polynomialA[4]; }
            set { _polynomialA[4] = value; }
        }
        public  double A5
        {
            get { return _polynomialA[5]; }
            set { _polynomialA[5] = value; }
        }
        public  double A6
        {
            get { return _polynomialA[6]; }
            set { _polynomialA[6] = value; }
        }

        public  double B0
        {
            get { return _polynomialB[0]; }
            set { _polynomialB[0] = value; }
        }
        public  double B1
        {
            get { return _polynomialB[1]; }
            set { _polynomialB[1] = value; }
        }
        public  double B2
        {
            get { return _polynomialB[2]; }
            set { _polynomialB[2] = value; }
        }
        public  double B3
        {
            get { return _polynomialB[3]; }
            set { _polynomialB[3] = value; }
        }
        public  double B4
        {
            get { return _polynomialB[4]; }
            set { _polynomialB[4] = value; }
        }
        public  double B5
        {
            get { return _polynomialB[5]; }
            set { _polynomialB[5] = value; }
        }
        public  double B6
        {
            get { return _polynomialB[6]; }
            set { _polynomialB[6] = value; }
        }


        /// <summary>
        /// Returns the internal array itself, not a copy, so callers can change coefficients
        /// through it; its length stays seven.
        /// </summary>
        public double[] PolynomialA
        {
            get { return _polynomialA; }
        }
        public double[] PolynomialB
        {
            get { return _polynomialB; }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so both arrays exist by the time
        /// UpdatePolynomials is called.
        /// </summary>
        private double[] _polynomialA = new double[7];
        private double[] _polynomialB = new double[7];

        public NTC_Steinhart_Hart3(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax,
            double tMin, double tMax, double[] polyA, double[] polyB)
            :
            base(id, sn, name, officalName, eMin, eMax, 1281, tMin, tMax, temperatureUnitId, true)
        {
            UpdatePolynomials(polyA, polyB);
        }

        //另以算出EMin與EMax
        public NTC_Steinhart_Hart3(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax, double[] polyA, double[] polyB)
            :
            base(id, sn, name, officalName, 0, 5e+06, 1281, tMin, tMax, temperatureUnitId, true)
        {
            UpdatePolynomials(polyA, polyB);
            // Resistance at TMax becomes EMin and resistance at TMin becomes EMax, as resistance
            // falls when temperature rises. Non-finite values fall back to 0 and 5e+06.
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


        /// <summary>
        /// Copies values element by element into the existing arrays rather than keeping the
        /// caller's arrays. Entries beyond seven are ignored, missing entries become zero, and a
        /// null or empty input zeroes the whole polynomial. For example, pA = {A0, A1, A2, A3}
        /// leaves A4–A6 at zero, which gives the same 1/T polynomial as NTC_Steinhart_Hart1.
        /// </summary>
        public void UpdatePolynomials(double[] pA, double[] pB)
        {
            if (pA != null && pA.Length > 0)
            {
                int i;
                for (i = 0; i < _polynomialA.Length; i++)
                {
                    if (i < pA.Length)
                    {
                        _polynomialA[i] = pA[i];
                    }
                    else
                    {
                        _polynomialA[i] = 0.0;
                    }
                }
            }
            else
            {
                int i;
                for (i = 0; i < _polynomialA.Length; i++)
                {
                    _polynomialA[i] = 0.0;
                }
            }

            if (pB != null && pB.Length > 0)
            {
                int i;
                for (i = 0; i < PolynomialB.Length; i++)
                {
                    if (i < pB.Length)
                    {
                        _polynomialB[i] = pB[i];
                    }
                    else
                    {
                        _polynomialB[i] = 0.0;
                    }
                }
            }
            else
            {
                int i;
                for (i = 0; i < PolynomialB.Length; i++)
                {
                    _polynomialB[i] = 0.0;
                }
            }
        }


        public override double ConvertToTemperature(double ohm)
        {
            double temperature = RtoT(ohm, PolynomialA);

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
                double ohm = TtoR(t, PolynomialB);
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

        /// <summary>
        /// Sums A[i]·(ln R)^i over all seven terms, so zero coefficients simply drop out. The
        /// reciprocal of the sum is the temperature in kelvin, and subtracting 273.15 gives
        /// Celsius. All-zero coefficients make the sum zero and the result infinite, which
        /// ConvertToTemperature reports as NaN.
        /// </summary>
        public static double RtoT(double ohm, double[] A)
        {
            double ReciprocalTemperatureKelvin = 0;

            double nANumber = 0;

            for (int i = 0; i < A.Length; i++)
                nANumber += (A[i] * Math.Pow(Math.Log(ohm), i));

            ReciprocalTemperatureKelvin = 1.0 / nANumber;

            return ReciprocalTemperatureKelvin - 273.15;
        }

        /// <summary>
        /// Adds B[i]·T^(−i) with T in kelvin, so B[0] is the constant term and B[1] multiplies 1/T,
        /// then exponentiates the sum to get resistance. All-zero coefficients give exp(0) = 1.
        /// </summary>
        public static double TtoR(double celsius, double[] B)
        {
            double t = celsius + 273.15;

            double nBNumber = 0;

            for (int i = 0; i < B.Length; i++)
                nBNumber += (B[i] * Math.Pow(t, -1 * i));

            return Math.Exp(nBNumber);
        }
    }
}
