/*
 * Builds RTD instances, converts through the delegates they carry, and keeps two static registries
 * for lookup by name. All constructors except the unit-id and parameterless ones funnel into the
 * twelve-argument one, which hands range data to TemperatureSensor and stores R0 plus both
 * delegates. The conversion overrides call those delegates with the instance's R0 and return NaN
 * when one is absent. The system registry is filled lazily by reflection over public static RTD
 * fields. The user registry grows only through InitializeUserRTDList, and the name lookups search
 * the user list before the system list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SelreFen.Formulae.Temperature.RTDS
{
    public partial class RTD : TemperatureSensor
    {
        #region Construtors of RTD

        /// <summary>
        /// 构造成一个RTD类型
        /// </summary>
        /// <param name="id">内部唯一编码</param>
        /// <param name="sn">序列标识符</param>
        /// <param name="name">RTD标准名称</param>
        /// <param name="officalName">RTD官方名称</param>
        /// <param name="r0">RTD参考电阻</param>
        /// <param name="eMin">最小电压值(mV)</param>
        /// <param name="eMax">最大电压值(mV)</param>
        /// <param name="tMin">最小温度值</param>
        /// <param name="tMax">最大温度值</param>
        /// <param name="isTemperatureConvertible">是否可以转换为电阻值</param>
        /// <param name="toTemperatureFunc">计算温度的匿名方法</param>
        /// <param name="toResistanceFunc">计算电阻的匿名方法</param>
        public RTD(string id, string sn, string name, string officalName, double r0, double eMin, double eMax, double tMin, double tMax, bool isTemperatureConvertible,
            Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : base(id, sn, name, officalName, eMin, eMax, 0x501, tMin, tMax, 0x3E9, isTemperatureConvertible)
        {
            // The base receives fixed codes 0x501 and 0x3E9; the unit-id constructor passes its
            // temperatureUnitId where this one passes 0x3E9. Either delegate may be null, and the
            // conversion overrides then return NaN.
            this.RtoTFunc = toTemperatureFunc;
            this.TtoRFunc = toResistanceFunc;
            // R0 is the only per-instance value every delegate receives, so copies with a new R0
            // reuse the same curve rescaled to that reference resistance.
            this.R0 = r0;// 阻值
        }

        /// <summary>
        /// 构造成一个RTD类型
        /// </summary>
        /// <param name="id">内部唯一编码</param>
        /// <param name="sn">序列标识符</param>
        /// <param name="name">RTD标准名称</param>
        /// <param name="officalName">RTD官方名称</param>
        /// <param name="r0">RTD参考电阻</param>
        /// <param name="eMin">最小电压值(mV)</param>
        /// <param name="eMax">最大电压值(mV)</param>
        /// <param name="tMin">最小温度值</param>
        /// <param name="tMax">最大温度值</param>
        /// <param name="toTemperatureFunc">计算温度的匿名方法</param>
        /// <param name="toResistanceFunc">计算电阻的匿名方法</param>
        public RTD(string id, string sn, string name, string officalName, double r0,
            double eMin, double eMax, double tMin, double tMax,
            Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc) :
            this(id, sn, name, officalName, r0, eMin, eMax, tMin, tMax, true, toTemperatureFunc, toResistanceFunc)
        { }

        /// <summary>
        /// 构造成一个RTD的副本
        /// </summary>
        /// <param name="rtd">原始RTD类型</param>
        public RTD(RTD rtd)
            : this(string.Empty, string.Empty, rtd.Name, rtd.OfficalName, rtd.R0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {

        }

        /// <summary>
        /// 构造成一个可定义为为用户新比率的RTD副本
        /// </summary>
        /// <param name="rtd">原始RTD类型</param>
        /// <param name="newR0">新的参考电阻R0</param>
        /// <param name="newName">新的RTD名称</param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn)
            : this(id, sn, newName, rtd.OfficalName, newR0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {

        }

        /// <summary>
        /// 构造成一个可定义为为用户新比率的RTD副本
        /// </summary>
        /// <param name="rtd">原始RTD类型</param>
        /// <param name="newR0">新的参考电阻R0</param>
        /// <param name="newName">新的RTD名称</param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn, bool reCalculate)
            : this(id, sn, newName, rtd.OfficalName, newR0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {
            // Without reCalculate the copy keeps the source's EMin and EMax although R0 changed.
            // With it, both are scaled by newR0 / rtd.R0: copying Pt100_385 (18.0786, 390.7737) to
            // newR0 = 1000 gives 180.786 and 3907.737.
            if(reCalculate)
            {
                EMin = newR0 / rtd.R0 * rtd.EMin;
                EMax = newR0 / rtd.R0 * rtd.EMax;
            }
        }

        /// <summary>
        /// 构造成一个RTD类型
        /// </summary>
        /// <param name="name">RTD标准名称</param>
        /// <param name="officalName">RTD官方名称</param>
        /// <param name="r0">RTD参考电阻</param>
        /// <param name="eMin">最小值</param>
        /// <param name="eMax">最大值</param>
        protected RTD(string name, string officalName, double r0,double eMin,
            double eMax) :
            this(string.Empty, string.Empty, name, officalName, r0, eMin, eMax, double.MinValue, double.MaxValue, false, null, null)
        { }

        /// <summary>
        /// 构造成一个RTD类型
        /// </summary>
        /// <param name="id">内部唯一编码</param>
        /// <param name="sn">序列标识符</param>
        /// <param name="name">RTD标准名称</param>
        /// <param name="officalName">RTD官方名称</param>
        /// <param name="r0">RTD参考电阻</param>
        /// <param name="eMin">最小电压值(mV)</param>
        /// <param name="eMax">最大电压值(mV)</param>
        /// <param name="tMin">最小温度值</param>
        /// <param name="tMax">最大温度值</param>
        protected RTD(string id, string sn, string name, string officalName, double r0,double eMin,
            double eMax, double tMin, double tMax) :
            this(id, sn, name, officalName, r0, eMin, eMax, tMin, tMax, null, null)
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">内部唯一编码</param>
        /// <param name="sn">序列标识符</param>
        /// <param name="name">RTD标准名称</param>
        /// <param name="officalName">RTD官方名称</param>
        /// <param name="temperatureUnitId">温度的单位id</param>
        /// <param name="r0">RTD参考电阻</param>
        /// <param name="eMin">最小值</param>
        /// <param name="eMax">最大值</param>
        /// <param name="tMin">最小温度值</param>
        /// <param name="tMax">最大温度值</param>
        protected RTD(string id, string sn, string name, string officalName, int temperatureUnitId, double r0,double eMin,
            double eMax, double tMin, double tMax)
            : base(id, sn, name, officalName, eMin, eMax, 0x501, tMin, tMax, temperatureUnitId, true)
        {
            // This constructor stores no delegates, so both conversions return NaN unless a
            // derived class sets RtoTFunc and TtoRFunc. It passes true for convertibility.
            this.R0 = r0;// 参考电阻
        }

        /// <summary>
        /// 初始化为空能够确保Protobuf抽象转换成功
        /// </summary>
        protected RTD()
            : base()
        {

        }
        #endregion

        #region Compare
        /// <summary>
        /// Equality compares only Name, ignoring case, and R0 to six decimal places. OfficalName,
        /// ranges and delegates are ignored. InitializeUserRTDList relies on this for its duplicate
        /// check.
        /// </summary>
        public override bool Equals(object obj)
        {
            RTD temp = obj as RTD;
            // Because obj is typed object, == compares references here, so the same instance
            // returns true at once.
            if (obj == this)
            {
                return true;
            }
            else if (temp != null)
            {
                // R0 is scaled by 10^6 and truncated. For example, 100.0000004 and 100.0000009
                // both become 100000000 and are equal, and "pt100(385)" matches "Pt100(385)".
                return string.Equals(temp.Name, this.Name, StringComparison.OrdinalIgnoreCase) && (int)(R0 * Math.Pow(10, 6)) == (int)(temp.R0 * Math.Pow(10, 6));
            }
            // Null and any non-RTD object end here as false.
            return false;
        }

        #endregion
        /// <summary>
        /// 计算阻值转换为温度值
        /// </summary>
        /// <param name="ohm">电阻(ohms)</param>
        /// <returns>返回温度(℃)</returns>
        public override double ConvertToTemperature(double ohm)
        {
            // The range-only built-ins (R100, R400, R4k) have no RtoTFunc and yield NaN.
            if (this.RtoTFunc != null)
            {
                return this.RtoTFunc(ohm, this.R0);
            }
            return double.NaN;
        }
        /// <summary>
        /// 计算阻值转换为温度值
        /// </summary>
        /// <param name="ohm">电阻(ohms)</param>
        /// <returns>返回温度(℃)</returns>
        public override double ConvertToTemperature(params double[] ohm)
        {
            // Only the first value is used. An empty array throws IndexOutOfRangeException and a
            // null array throws NullReferenceException.
            return ConvertToTemperature(ohm[0]);
        }
        /// <summary>
        /// 计算温度值转换为阻值
        /// </summary>
        /// <param name="celsius">温度(℃)</param>
        /// <returns>返回电阻(ohms)</returns>
        public override double ConvertToElectrical(double celsius)
        {
            // Uses the instance's TtoRFunc with its own R0, returning NaN when none is set.
            if (this.TtoRFunc != null)
            {
                return this.TtoRFunc(celsius, this.R0);
            }
            return double.NaN;
        }
        /// <summary>
        /// 计算温度值转换为阻值
        /// </summary>
        /// <param name="celsius">温度(℃)</param>
        /// <returns>返回电阻(ohms)</returns>
        public override double ConvertToElectrical(params double[] celsius)
        {
            // Only celsius[0] matters; any extra values are ignored.
            return ConvertToElectrical(celsius[0]);
        }

        #region RTD集合相关
        /// <summary>
        /// Backing value for ErrorTol, shared by every bisection in the class. The getter replaces
        /// non-positive values with 1E-6.
        /// </summary>
        private static double errorTol = 0.000001;
        /// <summary>
        /// Cache behind SystemRTDs, filled on first access.
        /// </summary>
        private static List<RTD> innerRTDs = new List<RTD>();
        /// <summary>
        /// User registry. InitializeUserRTDList is the only code here that adds to it, and nothing
        /// here removes entries.
        /// </summary>
        private static List<RTD> userRTDs = new List<RTD>();

        /// <summary>
        /// 获取系统中预定义的所有符合铂电阻系数铜电阻温度类型的集合
        /// </summary>
        public static List<RTD> SystemRTDs
        {// 铂电阻温度集合
            get
            {
                // The fill runs only while the cache is empty, so reflection happens once. The
                // same List instance is returned each time, so changes callers make through it
                // persist.
                if (innerRTDs.Count == 0)
                {
                    // FlattenHierarchy also returns public static fields inherited from
                    // TemperatureSensor. The type test keeps only RTD values, including
                    // RTDIndustry ones, and skips the public double constants. Field order is
                    // whatever reflection returns, and it decides which entry the name lookups hit
                    // first.
                    FieldInfo[] fields = typeof(RTD).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                    foreach (var f in fields)
                    {
                        // The target is null because the fields are static.
                        object obj = f.GetValue(null);
                        if (obj is RTD)
                        {
                            innerRTDs.Add((RTD)obj);
                        }
                    }
                }
                return innerRTDs;
            }
        }

        /// <summary>
        /// 获取用户自定义的所有铂电阻的集合
        /// </summary>
        public static RTD[] UserRTDs
        {
            // Returns a fresh array, so callers cannot change the registry through it.
            get { return userRTDs.ToArray(); }
        }

        /// <summary>
        /// 初始化用户铂电阻温度类型状态
        /// </summary>
        /// <param name="values">用户自定义的铂电阻温度类型集合</param>
        public static int InitializeUserRTDList(params RTD[] values)
        {
            // A null argument adds nothing and just reports the current count.
            if (values != null)
            {
                foreach (var rtd in values)
                {
                    // UserRTDs takes a new snapshot on each pass, so duplicates within one call
                    // are skipped too. Matching goes through RTD equality, by name and R0 as
                    // Equals defines.
                    if (!UserRTDs.Contains(rtd))
                    {
                        userRTDs.Add(rtd);
                    }
                }
            }
            // The return value is the total registry size, not the number added.
            return userRTDs.Count;
        }
        /// <summary>
        /// 初始化用户铂电阻温度类型状态
        /// </summary>
        /// <param name="values">用户自定义的铂电阻温度类型集合</param>
        public static int InitializeUserRTDList(List<RTD> values)
        {
            // Same behaviour as the params overload, for a List argument.
            if (values != null)
            {
                foreach (var rtd in values)
                {
                    if (!UserRTDs.Contains(rtd))
                    {
                        userRTDs.Add(rtd);
                    }
                }
            }
            return userRTDs.Count;
        }

        /// <summary>
        /// 根据温度类型名称
        /// </summary>
        /// <param name="rtdSensorName">温度类型名称</param>
        /// <param name="isUserRTDsOnly">是否仅从用户预置的类型中查找(true),是否还需要从系统预置的类型中查找(false)</param>
        /// <returns>如果找到则返回电阻温度类型对象，否则返回null</returns>
        public static RTD GetRTDByName(string rtdSensorName, bool isUserRTDsOnly)
        {
            // Null or empty names return null before any list is read.
            if (string.IsNullOrEmpty(rtdSensorName))
                return null;
            // User entries are searched first even when system types are wanted, so a user RTD
            // shadows a built-in one with the same name.
            RTD result = GetRTDByName(rtdSensorName, userRTDs.ToList());
            if (result != null)
                return result;
            if (isUserRTDsOnly == false)
            {
                // Reached only when nothing user-defined matched. It may trigger the first
                // reflection fill of SystemRTDs.
                result = GetRTDByName(rtdSensorName, SystemRTDs);
            }
            return result;
        }

        /// <summary>
        /// 根据温度类型名称的获取对应的RTD数据
        /// </summary>
        /// <param name="rtdSensorName">温度类型名称</param>
        /// <param name="sourceList">RTD数据来源列表</param>
        /// <returns>如果找到则返回RTD对象，否则返回null</returns>
        public static RTD GetRTDByName(string rtdSensorName, List<RTD> sourceList)
        {
            if (string.IsNullOrEmpty(rtdSensorName))
                return null;
            // A null sourceList throws in the foreach, while null entries in it are skipped. The
            // first case-insensitive Name match in list order is returned.
            foreach (var rtdSensor in sourceList)
            {
                if (rtdSensor != null)
                {
                    if (rtdSensorName.Equals(rtdSensor.Name, StringComparison.OrdinalIgnoreCase))
                        return rtdSensor;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据温度类型官方名称
        /// </summary>
        /// <param name="officalName">温度类型官方名称</param>
        /// <param name="isUserRTDsOnly">是否仅从用户预置的类型中查找(true),是否还需要从系统预置的类型中查找(false)</param>
        /// <returns>如果找到则返回电阻温度类型对象，否则返回null</returns>
        public static RTD GetRTDByOfficalName(string officalName, bool isUserRTDsOnly)
        {
            // Same flow as the Name lookup, but matched on OfficalName. For most built-ins the two
            // strings are identical; the range-only ones differ, for example "100Ω" and "R100".
            if (string.IsNullOrEmpty(officalName))
                return null;
            RTD result = GetRTDByOfficalName(officalName, userRTDs.ToList());
            if (result != null)
                return result;
            if (isUserRTDsOnly == false)
            {
                result = GetRTDByOfficalName(officalName, SystemRTDs);
            }
            return result;
        }

        /// <summary>
        /// 根据温度类型官方名称的获取对应的RTD数据
        /// </summary>
        /// <param name="officalName">温度类型官方名称</param>
        /// <param name="sourceList">RTD数据来源列表</param>
        /// <returns>如果找到则返回RTD对象，否则返回null</returns>
        public static RTD GetRTDByOfficalName(string officalName, List<RTD> sourceList)
        {
            if (string.IsNullOrEmpty(officalName))
                return null;
            // Linear scan in which the first match in list order wins and null entries are
            // skipped.
            foreach (var rtdSensor in sourceList)
            {
                if (rtdSensor != null)
                {
                    if (officalName.Equals(rtdSensor.OfficalName, StringComparison.OrdinalIgnoreCase))
                        return rtdSensor;
                }
            }
            return null;
        }
        #endregion
    }
}
