namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// What the user picked for a channel's function: a range, or a sensor (or standard
    /// resistor) from a library, to be written into the function's configuration.
    /// </summary>
    public class FunctionSelectedInfo
    {
        public bool IsAutoRange { get; set; }
        public byte RangeIndex { get; private set; }
        public string SensorId { get; private set; }
        public string SensorName { get; private set; }
        public string SensorSN { get; private set; }
        public double ResValue { get; private set; }

        public FunctionSelectedInfo(bool isAutoRange, byte rangeIndex)
        {
            IsAutoRange = isAutoRange;
            RangeIndex = rangeIndex;
        }

        public FunctionSelectedInfo(string sensorId, string sensorName, string sensorSN)
            : this(sensorId, sensorName, sensorSN, double.NaN)
        {
        }

        public FunctionSelectedInfo(string sensorId, string sensorName, string sensorSN, double resValue)
        {
            SensorId = sensorId;
            SensorName = sensorName;
            SensorSN = sensorSN;
            ResValue = resValue;
        }
    }
}
