using System;
using LANTAFEN.Core.Module;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// Reads a temperature sensor: the reading is converted to Celsius through the sensor's
    /// model. A sensor that converts nothing (a plain resistance range) leaves the reading as it
    /// is.
    /// </summary>
    public class TemperatureFunction : ElectricalFunction
    {
        private readonly TemperatureSensor _sensor;

        internal TemperatureFunction(TemperatureConfig config)
            : base(config)
        {
            _sensor = FindSensor(config);
        }

        public TemperatureConfig TemperatureConfig
        {
            get { return (TemperatureConfig)Config; }
        }

        /// <summary>
        /// The sensor model, null when the configuration names none that is known.
        /// </summary>
        public TemperatureSensor Sensor
        {
            get { return _sensor; }
        }

        public string SensorName
        {
            get { return TemperatureConfig.SensorName; }
        }

        public string SensorSN
        {
            get { return TemperatureConfig.SensorSN; }
        }

        public bool IsSensorConvertible
        {
            get { return _sensor != null && _sensor.IsTemperatureConvertible; }
        }

        /// <summary>
        /// -1 below the sensor's temperature range, 1 above it, 0 inside it or when the range is
        /// unknown.
        /// </summary>
        public sbyte CheckTemperatureOverRange(TVar pv)
        {
            if (!IsSensorConvertible || pv == null)
                return 0;
            double celsius = pv.Unit is TemperatureUnit ? (pv.Unit as TemperatureUnit).ConvertToCelsius(pv.Value) : pv.Value;
            if (celsius < _sensor.TMin)
                return -1;
            if (celsius > _sensor.TMax)
                return 1;
            return 0;
        }

        internal override Unit ElectricalUnit
        {
            get { return _sensor is TC || _sensor is StandardTC ? ElectricUnit.mV : base.ElectricalUnit; }
        }

        internal override Unit ProcessValueUnit
        {
            get { return IsSensorConvertible ? TemperatureUnit.C : ElectricalUnit; }
        }

        internal override double ToProcessValue(double electrical)
        {
            return IsSensorConvertible ? _sensor.ConvertToTemperature(electrical) : electrical;
        }

        internal override double RangeLow
        {
            get { return _sensor == null ? double.NaN : (IsSensorConvertible ? _sensor.TMin : _sensor.EMin); }
        }

        internal override double RangeHigh
        {
            get { return _sensor == null ? double.NaN : (IsSensorConvertible ? _sensor.TMax : _sensor.EMax); }
        }

        /// <summary>
        /// The sensor library record the configuration's id names, else the built-in model of its
        /// sensor name (resistance thermometers, thermocouples, user thermistors).
        /// </summary>
        private static TemperatureSensor FindSensor(TemperatureConfig config)
        {
            TemperatureSensor sensor = null;
            Guid id;
            if (TryParseGuid(config.Id, out id))
            {
                try
                {
                    sensor = ToSensorModel(TableUUTSensor.GetSensor(id));
                }
                catch (Exception)
                {
                }
            }
            if (sensor == null)
                sensor = RTD.GetRTDByName(config.SensorName, false);
            if (sensor == null)
                sensor = TC.GetTCByName(config.SensorName);
            if (sensor == null && !string.IsNullOrEmpty(config.SensorName))
            {
                foreach (TemperatureSensor ntc in NTC.UserNTCs)
                {
                    if (config.SensorName.Equals(ntc.Name, StringComparison.OrdinalIgnoreCase))
                        return ntc;
                }
            }
            return sensor;
        }

        private static bool TryParseGuid(string text, out Guid id)
        {
            id = Guid.Empty;
            if (string.IsNullOrEmpty(text))
                return false;
            try
            {
                id = new Guid(text);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// The model of a library record: RTD (an R0 over a built-in curve), Callendar-Van Dusen,
        /// SPRT (ITS-90 deviation coefficients), beta thermistor and standard thermocouple (its base
        /// type with the deviation a + b·t + c·t²); null for other records.
        /// </summary>
        private static TemperatureSensor ToSensorModel(TemperatureSensorInfo info)
        {
            string id = info == null ? null : info.Id.ToString("N");
            if (info is RTDSensor)
            {
                RTDSensor r = (RTDSensor)info;
                RTD curve = RTD.GetRTDByOfficalName(r.BaseSensorName, false);
                return curve == null ? null : new RTD(curve, r.R0, r.Name, id, r.SN, true);
            }
            if (info is RTDCVDSensor)
            {
                RTDCVDSensor c = (RTDCVDSensor)info;
                return new CVDEquation(id, c.SN, c.Name, c.R0, c.A, c.B, c.C);
            }
            if (info is SPRTSensor)
            {
                SPRTSensor s = (SPRTSensor)info;
                return new SPRT(id, s.SN, s.Name, s.Name, s.TemperatureUnitId, s.TMin, s.TMax, s.Rtp, s.W660_323,
                    s.a, s.b, s.c, s.d, s.a4, s.b4, (SPRT_LR_Type)s.LRType, (SRPT_HR_Type)s.HRType);
            }
            if (info is NTCSensor)
            {
                NTCSensor n = (NTCSensor)info;
                return new NTC(id, n.SN, n.Name, n.Name, n.TemperatureUnitId, n.TMin, n.TMax, n.Rn, n.Tn, n.B);
            }
            if (info is TCSStandardSensor)
            {
                TCSStandardSensor t = (TCSStandardSensor)info;
                TC tc = TC.GetTCByName(t.BaseTCName);
                return tc == null ? null : new StandardTC_S(id, t.SN, t.Name, tc, t.a, t.b, t.c);
            }
            return null;
        }
    }
}
