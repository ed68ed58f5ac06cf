// Stand-in for the measurement hardware of the instrument: the reference board (REF1, REF2) and
// the measurement modules CH1..CH4 that FunctionManager reads over the module bus. All probes sit
// in one simulated heat source (SimulatedSource.Temperature); a channel reads what the sensor its
// function is configured for would give there, with a little noise.
using System;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Electric.Functions;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;

namespace LANTAFEN.Module
{
    /// <summary>
    /// The simulated heat source all probes are in; the heat-source stand-in or a test sets it.
    /// </summary>
    public static class SimulatedSource
    {
        public static double Temperature = 23.0;
    }

    public class MeasurementModule
    {
        /// <summary>
        /// Time one reading takes (the integration time).
        /// </summary>
        public static int ReadingMilliseconds = 200;

        private const double TERMINAL_CELSIUS = 23.0;
        private const double NOISE_CELSIUS = 0.0002;
        private const double SELF_HEATING_CELSIUS = 0.001;
        private const double IDEAL_SPRT_RTP = 25.5;

        private static readonly Random noise = new Random();

        internal byte Index { get; private set; }
        internal ModuleCategory Category { get; private set; }
        internal int ChannelCount { get; private set; }

        private MeasurementModule(byte index, ModuleCategory category, int channelCount)
        {
            Index = index;
            Category = category;
            ChannelCount = channelCount;
        }

        /// <summary>
        /// The modules that answer: the reference board and four modules of ten terminals, CH1..CH3
        /// meter modules and CH4 a transducer module (transmitters).
        /// </summary>
        internal static MeasurementModule[] Detect()
        {
            return new MeasurementModule[]
            {
                new MeasurementModule(0, ModuleCategory.REF, 2),
                new MeasurementModule(1, ModuleCategory.Meter, 10),
                new MeasurementModule(2, ModuleCategory.Meter, 10),
                new MeasurementModule(3, ModuleCategory.Meter, 10),
                new MeasurementModule(4, ModuleCategory.Transducer, 10),
            };
        }

        /// <summary>
        /// One reading of a channel working with the function: ohms, millivolts (against the
        /// junction temperature), volts or milliamperes, or Rx/Rs for a ratio function. NaN when
        /// nothing that gives a reading is configured. junctionCelsius is the terminal temperature.
        /// </summary>
        internal double Measure(ElectricalFunction function, out double junctionCelsius)
        {
            junctionCelsius = TERMINAL_CELSIUS + Noise();
            double celsius = SimulatedSource.Temperature + Noise();

            if (function is StandardResistanceFunction)
            {
                // A resistor configured without its value is the instrument's default one.
                double rs = (function as StandardResistanceFunction).SResConfig.ResValue;
                return (double.IsNaN(rs) ? GlobalSettings.LoadSettings().RsValue : rs) * (1 + Noise() * 1e-3);
            }
            if (function is TransmitterFunction)
            {
                TransducerInfo t = (function as TransmitterFunction).Transmitter;
                return t == null ? double.NaN : t.OutputLower + (celsius - t.InputLower) * (t.OutputUpper - t.OutputLower) / (t.InputUpper - t.InputLower);
            }
            if (!(function is TemperatureFunction))
                return double.NaN;

            TemperatureFunction temperature = function as TemperatureFunction;
            TemperatureSensor sensor = temperature.Sensor;
            if (function is TCFunction || sensor is TC || sensor is StandardTC)
            {
                TCConfig tc = temperature.TemperatureConfig as TCConfig;
                double junction = tc != null && tc.CjcType == CJCType.Fixed ? tc.FixCJCCelsius : junctionCelsius;
                TemperatureSensor couple = temperature.IsSensorConvertible ? sensor : TC.K;
                return couple.ConvertToElectrical(celsius, junction);
            }

            RTDFunction rtd = function as RTDFunction;
            if (rtd != null)
                celsius += rtd.IsSquareRooting2Current ? 2 * SELF_HEATING_CELSIUS : SELF_HEATING_CELSIUS;
            double ohms;
            if (temperature.IsSensorConvertible)
                ohms = sensor.ConvertToElectrical(celsius);
            else
                ohms = IDEAL_SPRT_RTP * (celsius >= 0.01 ? SPRT.TemperatureAboveZeroToWr(celsius) : SPRT.TemperatureMinusToWr(celsius));
            if (rtd != null && rtd.IsRatio)
                return ohms / LANTAFEN.Module.Channels.FunctionManager.Entity.StandardResistance;
            return ohms;
        }

        private static double Noise()
        {
            lock (noise)
                return (noise.NextDouble() * 2 - 1) * NOISE_CELSIUS;
        }
    }
}
