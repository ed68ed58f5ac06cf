/*
 * Converts between resistance and Celsius for a platinum resistance thermometer by delegating to
 * SPRT's above-zero functions. It passes the triple-point resistance Rtp and only the a and b
 * deviation coefficients, with zero for the other three coefficients. Non-finite results become
 * NaN. The electrical range is not stored but recomputed from TMin and TMax on every read.
 */
namespace SelreFen.Formulae.Temperature.SPRTS
{
    public class ITS_SR5 : TemperatureSensor
    {
        public double a5
        {
            get;
            protected set;
        }
        public double b5
        {
            get;
            protected set;
        }
        public double Rtp
        {
            get;
            protected set;
        }
        /// <summary>
        /// These overrides ignore the eMin and eMax given to the constructor. EMin clamps a
        /// negative resistance to 0, while a NaN from the conversion passes through because NaN
        /// &lt; 0 is false.
        /// </summary>
        public override double EMin
        {
            get
            {
                var eMin = ConvertToElectrical(TMin);
                return eMin < 0 ? 0 : eMin;
            }
        }
        public override double EMax
        {
            get
            {
                return ConvertToElectrical(TMax);
            }
        }



        public ITS_SR5(string id, string sn, string name, string officalName, int temperatureUnitId,
             double eMin, double eMax, double tMin, double tMax, double Rtp, double a, double b) :
             base(id, sn, name, officalName, eMin, eMax, 1281, tMin, tMax, temperatureUnitId, true)
        {
            this.Rtp = Rtp;
            a5 = a;
            b5 = b;
        }

        public override double ConvertToTemperature(double ohm)
        {
            double temperature = SPRT.RToTemperatureAboveZero(ohm, this.Rtp, 0.0, a5, b5, 0.0, 0.0);

            if (double.IsNaN(temperature) || double.IsNegativeInfinity(temperature) || double.IsPositiveInfinity(temperature))
                return double.NaN;
            else
            {
                return temperature;
            }
        }
        /// <summary>
        /// Only the first element is used; an empty array throws.
        /// </summary>
        public override double ConvertToTemperature(params double[] ohm)
        {
            return ConvertToTemperature(ohm[0]);
        }

        public override double ConvertToElectrical(double celsius)
        {
            double t = celsius;
            {
                double ohm = SPRT.TemperatureAboveZeroToR(t, this.Rtp, 0.0, a5, b5, 0.0, 0.0);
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
    }
}
