namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Function converting the reading of a temperature sensor. The sensor is named by the id of
    /// its record in the sensor library, or by the name of a built-in sensor model.
    /// </summary>
    public class TemperatureConfig : ElectricalFuncConfig
    {
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _sensorName = string.Empty;
        public string SensorName
        {
            get { return _sensorName; }
            set { _sensorName = value; }
        }

        private string _sensorSN = string.Empty;
        public string SensorSN
        {
            get { return _sensorSN; }
            set { _sensorSN = value; }
        }
    }
}
