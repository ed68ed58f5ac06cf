/*
 * Holds the per-setpoint outcome of a device-under-test run: the setpoint list, the reference and
 * test data cells, and one error entry per setpoint, which derived classes fill in. Static helpers
 * average a set of data cells' electrical, cold-junction and temperature values. When a channel's
 * electrical configuration yields a temperature or transmitter function, a TCalculator turns the
 * averaged electrical reading into a temperature. GetMaxError reduces the stored errors to one
 * formatted line, and GetPointsValue is left to derived classes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Resources;
using SelreFen.Application;
using SelreFen.Formulae.Temperature;
using SelreFen.Protocols;
using EnumDescription = SelreFen.Application.Core.EnumDescription;
using LANTAFEN.ComputingLib.Transducer;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public abstract class DUTResults
    {

        /// <summary>
        /// The derived class looks this up by setpoint index and reads element 0 as the reference
        /// channel, plus element 1 when a second reference is used.
        /// </summary>
        protected Dictionary<int, TestChannelInfo[]> _channelRefs = new Dictionary<int, TestChannelInfo[]>();

        private TestChannelInfo _testChannel;
        private TestSensorType _testType = TestSensorType.RTD;
        private bool _withTolerance = true;
        private ushort _loopCount = 1;

        private OrderType _sampleOrder = OrderType.Bidirectional;
        /// <summary>
        /// In bidirectional order each loop gives two readings, so LoopCount 3 yields 6. The
        /// product is cast to ushort, so a LoopCount above 32767 wraps around.
        /// </summary>
        public ushort ReadingCount
        {
            get{
                if (SampleOrder == OrderType.Bidirectional)
                    return (ushort)(2 * LoopCount);
                return LoopCount;
            }
        }
        /// <summary>
        /// These lists stay null until a derived constructor fills them through out parameters.
        /// GetMaxError and GetPointsValue read them, so they must be filled before either is
        /// called.
        /// </summary>
        protected List<SetpointInfo> _setpointsValue;
        protected List<DataCell[]> _dataRef;
        protected List<DataCell[]> _dataRef2;
        protected List<DataCell[]> _dataTest;
        protected List<TestError> _errorTemp;
        protected SetpointsList _setpoints;

        /// <summary>
        /// Start as empty arrays rather than null, so Length checks on them work before a
        /// constructor assigns real collections.
        /// </summary>
        protected DataCollection[] _channelRefData = new DataCollection[0];
        protected DataCollection[] _channelRef2Data = new DataCollection[0];
        protected DataCollection[] _testData = new DataCollection[0];

        protected DUTResults()
        {
        }

        public Dictionary<int, TestChannelInfo[]> ChannelRefs {
            get {
                return _channelRefs;
            }
            protected set {
                _channelRefs = value;
            }
        }

        public TestChannelInfo TestChannel {
            get {
                return _testChannel;
            }
            protected set {
                _testChannel = value;
            }
        }
        public TestSensorType TestType {
            get {
                return _testType;
            }
            protected set {
                _testType = value;
            }
        }
        public bool WithTolerance {
            get {
                return _withTolerance;
            }
            protected set {
                _withTolerance = value;
            }
        }
        public ushort LoopCount {
            get {
                return _loopCount;
            }
            set {
                _loopCount = value;
            }
        }

        public OrderType SampleOrder {
            get {
                return _sampleOrder;
            }
            set {
                _sampleOrder = value;
            }
        }
        public List<SetpointInfo> SetPointsValue {
            get {
                return _setpointsValue;
            }
        }
        public List<DataCell[]> DataRef {
            get {
                return _dataRef;
            }
        }
        public List<DataCell[]> DataRef2 {
            get {
                return _dataRef2;
            }
        }
        public List<DataCell[]> DataTest {
            get {
                return _dataTest;
            }
        }
        public List<TestError> ErrorTemp {
            get {
                return _errorTemp;
            }
        }
        /// <summary>
        /// Throws if TestChannel has not been assigned, because it reads the sensor name and model
        /// directly.
        /// </summary>
        public string GetTestFunctionStr()
        {
            return string.Format("{0}-{1}-{2}", StringsManager.GetString(EnumDescription.GetEnumDescription(TestType)),TestChannel.SensorName,TestChannel.Model);
        }
        /// <summary>
        /// Wraps either a TemperatureSensor or a TransducerInfo in an object-typed property. The
        /// two supported kinds are told apart at run time with type checks.
        /// </summary>
        protected class TCalculator
        {
            public object Calculator
            {
                get;
                set;
            }

            /// <summary>
            /// A transducer is treated as always convertible. Any other object stored in Calculator
            /// reports false.
            /// </summary>
            public bool IsTemperatureConvertable
            {
                get
                {
                    if (Calculator is TemperatureSensor)
                        return (Calculator as TemperatureSensor).IsTemperatureConvertible;
                    else if (Calculator is TransducerInfo)
                        return true;
                    else return false;
                }
            }
            /// <summary>
            /// A TemperatureSensor gets every value passed in, which is the electrical mean and the
            /// CJC mean from GetTAvg. A TransducerInfo uses only the first value. An empty argument
            /// list or an unrecognised Calculator type gives NaN.
            /// </summary>
            public double ConverterToTemperature(params double[] e)
            {
                if (e.Length > 0)
                {
                    if (Calculator is TemperatureSensor)
                    {
                        return (Calculator as TemperatureSensor).ConvertToTemperature(e);
                    }
                    else if (Calculator is TransducerInfo)
                    {
                        return (Calculator as TransducerInfo).GetNominalOutput(e[0]);
                    }
                }
                return double.NaN;
            }
            public TCalculator(TemperatureSensor sensor)
            {
                Calculator = sensor;
            }
            public TCalculator(TransducerInfo transducer)
            {
                Calculator = transducer;
            }
        }
        /// <summary>
        /// Returns null for a null channel, a temperature-source channel, or a function that is
        /// neither temperature nor transmitter. A null result makes GetTAvg average the stored
        /// Celsius values instead of converting.
        /// </summary>
        protected static DUTResults.TCalculator GetCalculator(TestChannelInfo chInfo)
        {
            if (chInfo != null && !TestChannelInfo.IsTempSourceChannel(chInfo))
            {
                ElectricalFunction elcETempFuntion = ElectricalFunction.GetFunctionByConfig(chInfo.EConfig);
                if (elcETempFuntion is TemperatureFunction)
                    return new TCalculator((elcETempFuntion as TemperatureFunction).Sensor);
                else if (elcETempFuntion is TransmitterFunction)
                    return new TCalculator((elcETempFuntion as TransmitterFunction).Transmitter);

            }
            return null;
        }

        /// <summary>
        /// Returns {mean electrical, mean CJC}. For example, cells of 100 and 102 with CJC 20 and
        /// 22 give {101, 21}. An empty array gives {NaN, NaN}.
        /// </summary>
        protected static double[] GetEAvg(DataCell[] cells)
        {
            if (cells.Length > 0)
            {
                double elc = 0, cjc = 0;
                for (int i = 0; i < cells.Length;i++)
                {
                    elc += cells[i].ElectricalValue;
                    cjc += cells[i].CJCValueCelsius;
                }
                return new double[] { elc / cells.Length, cjc / cells.Length };
            }else
                return new double[] { double.NaN, double.NaN };
        }

        /// <summary>
        /// With a calculator, the electrical and CJC readings are averaged first and then converted
        /// once, rather than each cell being converted separately. An empty array gives NaN, which
        /// then carries into any error computed from it.
        /// </summary>
        protected static double GetTAvg(DataCell[] cells,TCalculator cal)
        {
            if (cells.Length > 0)
            {
                if (cal==null) {
                    double tValue = 0;
                    for (int i = 0; i < cells.Length; i++)
                    {

                        tValue += cells[i].TempValueCelsius;
                    }
                    return tValue/cells.Length;
                }else {
                    double elc=0, cjc = 0;
                    for (int i = 0; i < cells.Length; i++)
                    {
                        elc += cells[i].ElectricalValue;
                        cjc += cells[i].CJCValueCelsius;
                    }
                    double[] eds = new double[] { elc / cells.Length, cjc / cells.Length };
                    return cal.ConverterToTemperature(eds);
                }

            }else
                return double.NaN;
        }

        protected static double GetETAvg(DataCell[] cells)
        {
            if (cells.Length > 0)
            {
                double elc = 0;
                for (int i = 0; i < cells.Length; i++)
                {
                    elc += cells[i].ElectricalValue;
                }
                return elc / cells.Length;
            }
            else
                return double.NaN;
        }

        protected static double GetCjcAvg(DataCell[] cells)
        {
            if (cells.Length > 0)
            {
                double cjc = 0;
                for (int i = 0; i < cells.Length; i++)
                {
                    cjc += cells[i].CJCValueCelsius;
                }
                return cjc / cells.Length;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// Keeps the signed error with the largest magnitude: errors -0.3 and 0.2 give -0.3. A NaN
        /// error never wins the comparison, so an all-NaN or empty list reports 0. Returns an empty
        /// string when tolerance is off.
        /// </summary>
        public string GetMaxError()
        {
            if (this.WithTolerance)
            {
                double str = 0;
                foreach (TestError error in ErrorTemp)
                {
                    if (Math.Abs(error.IndicationError) > Math.Abs(str))
                    {
                        str = error.IndicationError;
                    }
                }
                return string.Format("{0}:{1}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_MaxError"), SelreFen.Conversion.TextConverter.Format(str, 4, true));
            }
            else
                return string.Empty;
        }
        /// <summary>
        /// 获取测量点
        /// </summary>
        /// <returns></returns>
        public abstract List<PointValue> GetPointsValue();

    }
}
