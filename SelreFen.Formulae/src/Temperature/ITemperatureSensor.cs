namespace SelreFen.Formulae.Temperature
{
    /// <summary>
    /// Contract for a sensor that converts electrical readings to degrees Celsius and back. The
    /// params overloads take a composite reading, with R first and L second.
    /// </summary>
    public interface ITemperatureSensor
    {
        string Id { get; }
        string Name { get; }
        /// <summary>
        /// The name is spelled OfficalName, and implementers have to match that spelling.
        /// </summary>
        string OfficalName { get; }
        string Sn { get; }
        /// <summary>
        /// TMin and TMax give the range of the sensor in degrees Celsius.
        /// </summary>
        double TMin { get; }
        double TMax { get; }

        /// <summary>
        /// 电学单位Id，用于区分测温传感器的电学计量差异．
        /// </summary>
        int ElectricalUnitId { get; }

        /// <summary>
        /// 温度（摄氏度）单位Id，用于未来区分传感器是否能测摄氏度以外的温度单位．
        /// </summary>
        int TemperatureUnitId { get; }

        /// <summary>
        /// 扩展属性，绑定到SensorInfo，主要是为了少声明一个Context．当串口只会对接单一测温传感器时，可以用ISensorInfo标定该传感器．
        /// </summary>
        object BindingSensorInfo { get; set; }

        /// <summary>
        /// 电学测参＝＞温度（摄氏度）换算．
        /// </summary>
        double ConvertToTemperature(double elecParam);

        /// <summary>
        /// 复合参数计算时采用，value[0] = R, value[1] = L，电学测参＝＞温度（摄氏度）换算．
        /// </summary>
        /// <param name="value">value[0] = R, value[1] = L</param>
        double ConvertToTemperature(params double[] value);

        /// <summary>
        /// 温度（摄氏度）＝＞ 电学测参换算．
        /// </summary>
        double ConvertToElectrical(double celsius);

        /// <summary>
        /// 复合参数计算时采用，value[0] = R, value[1] = L
        /// 温度（摄氏度）＝＞ 电学测参换算．
        /// </summary>
        double ConvertToElectrical(params double[] value);
    }
}
