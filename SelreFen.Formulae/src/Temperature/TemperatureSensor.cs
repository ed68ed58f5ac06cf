/*
 * Defines the common base for temperature sensors. It holds identity (Id, Sn), names, valid
 * electrical and temperature ranges, unit ids and a convertibility flag, all set through the
 * constructors or protected setters. Derived types must supply both directions of conversion, as
 * single-value and params overloads. Equality goes by name without regard to case. The == and !=
 * operators also require the same runtime type, so they can disagree with Equals across
 * subclasses.
 */
namespace SelreFen.Formulae.Temperature
{
    /// <summary>
    /// 温度传感器
    /// </summary>
    public abstract class TemperatureSensor : ITemperatureSensor
    {
        /// <summary>
        /// Leaves Id and Sn as empty strings through their field initializers. Name and OfficalName
        /// stay null and the numeric members stay zero until a derived class sets them.
        /// </summary>
        protected TemperatureSensor()
        {
        }

        public TemperatureSensor(string id, string sn, string name, string officalName, double eMin, double eMax, int electricalUnitId, double tMin, double tMax, int temperatureUnitId, bool isConvertible)
        {
            Id = id;
            Sn = sn;
            Name = name;
            OfficalName = officalName;
            EMin = eMin;
            EMax = eMax;
            TMin = tMin;
            TMax = tMax;
            ElectricalUnitId = electricalUnitId;
            TemperatureUnitId = temperatureUnitId;
            IsTemperatureConvertible = isConvertible;
        }

        /// <summary>
        /// For sensors without identity: Id and Sn are passed as empty strings.
        /// </summary>
        public TemperatureSensor(string name, string officalName, double eMin, double eMax, int electricalUnitId, double tMin, double tMax, int temperatureUnitId, bool isConvertible)
            : this(string.Empty, string.Empty, name, officalName, eMin, eMax, electricalUnitId, tMin, tMax, temperatureUnitId, isConvertible)
        {
        }

        private string _Id = string.Empty;
        /// <summary>
        /// 按 GUID.ToString() 来表示 ID
        /// </summary>
        public string Id
        {
            get
            {
                return _Id;
            }
            protected set
            {
                _Id = value;
            }
        }

        private string _Sn = string.Empty;
        /// <summary>
        /// 按传感器N/S来表示 SN
        /// </summary>
        public string Sn
        {
            get
            {
                return _Sn;
            }
            protected set
            {
                _Sn = value;
            }
        }

        /// <summary>
        /// 温度传感器名称
        /// </summary>
        public string Name
        {
            get;
            protected set;
        }

        /// <summary>
        /// 温度传感器官方名称
        /// </summary>
        public string OfficalName
        {
            get;
            protected set;
        }

        public override string ToString()
        {
            // A null Name gives an empty string instead of null.
            return string.IsNullOrEmpty(Name) ? string.Empty : Name;
        }

        /// <summary>
        /// 有效电学参数最小值
        /// </summary>
        public virtual double EMin
        {
            // EMin and EMax are virtual, so a derived sensor can override how the electrical range
            // is reported instead of using the stored value.
            get;
            protected set;
        }

        /// <summary>
        /// 有效电学参数最大值
        /// </summary>
        public virtual double EMax
        {
            get;
            protected set;
        }

        /// <summary>
        /// 有效温度参数最小值
        /// </summary>
        public double TMin
        {
            get;
            protected set;
        }

        /// <summary>
        /// 有效温度参数最大值
        /// </summary>
        public double TMax
        {
            get;
            protected set;
        }

        /// <summary>
        /// 电阻单位Id
        /// </summary>
        public int ElectricalUnitId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 温度单位Id
        /// </summary>
        public int TemperatureUnitId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 电学参数与温度参数是否能进行 转换
        /// </summary>
        public bool IsTemperatureConvertible
        {
            get;
            protected set;
        }

        /// <summary>
        /// 绑定的传感器信息，用于特殊绑定
        /// </summary>
        public object BindingSensorInfo
        {
            // The only publicly settable member. Neither the constructors nor equality touch it.
            get;
            set;
        }

        /// <summary>
        /// All four conversion members are abstract, so every concrete sensor must implement each
        /// of them.
        /// </summary>
        public abstract double ConvertToTemperature(double elecParam);

        public abstract double ConvertToTemperature(params double[] value);

        public abstract double ConvertToElectrical(double celsius);

        public abstract double ConvertToElectrical(params double[] value);

        public override bool Equals(object obj)
        {
            // as gives null for a null object or one that is not a sensor, which ends in the false
            // branch below.
            TemperatureSensor item = obj as TemperatureSensor;
            if (obj == this)
            {
                return true;
            }

            if (item != null)
            {
                // Only Name is compared, ignoring case. Id, Sn, ranges and runtime type are
                // ignored, and two sensors whose names are both null compare equal.
                return string.Equals(item.Name, Name, System.StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        public static bool operator ==(TemperatureSensor sensor1, TemperatureSensor sensor2)
        {
            // object.Equals is used instead of == so this operator does not call itself. Both null
            // gives true, exactly one null gives false.
            if (object.Equals(sensor1, null) || object.Equals(sensor2, null))
            { return object.Equals(sensor1, sensor2); }

            // Instances of different subclasses with the same name give false here even though
            // Equals returns true.
            if (sensor1.GetType() == sensor2.GetType())
            { return sensor1.Equals(sensor2); }

            return false;
        }

        public static bool operator !=(TemperatureSensor sensor1, TemperatureSensor sensor2)
        {
            // Mirrors operator == and negates each case, including the runtime-type check below.
            if (object.Equals(sensor1, null) || object.Equals(sensor2, null))
            { return !object.Equals(sensor1, sensor2); }

            if (sensor1.GetType() == sensor2.GetType())
            { return !sensor1.Equals(sensor2); }

            return true;
        }
    }
}
