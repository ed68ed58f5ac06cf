/*
 * Pairs a temperature with a residual value. Both start at zero and are set together by the only
 * constructor.
 */
namespace LANTAFEN.Apps.SensorTest.Data
{
    public class ResidualInfo
    {
        private double _temperature = 0.0;
        public double Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        private double _residual = 0.0;
        public double Residual
        {
            get { return _residual; }
            set { _residual = value; }
        }

        public ResidualInfo(double temp, double residual)
        {
            Temperature = temp;
            Residual = residual;
        }
    }
}
