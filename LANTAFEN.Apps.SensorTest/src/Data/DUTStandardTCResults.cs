/*
 * Builds the results of a test that compares a sensor under test with reference thermometers,
 * using a base sensor's temperature–electrical curve. The constructor stores the channel, run and
 * setpoint data and computes the per-setpoint results at once. For every setpoint it produces
 * aligned raw data lists, a corrected electrical value labelled E(setpoint), and a temperature
 * indication error with a pass flag. The corrected value moves the DUT's measured value from the
 * reference temperature actually reached to the nominal setpoint. In the two-reference mode, the
 * average of both reference temperatures is used wherever a second channel and calculator exist.
 */
namespace LANTAFEN.Apps.SensorTest.Data
{
    using System;
    using System.Collections.Generic;
    using LANTAFEN.Apps.SensorTest.ConfigNew;
    using LANTAFEN.Core.Settings;
    using SelreFen.Application.Core;
    using SelreFen.Conversion;
    using SelreFen.Formulae.Temperature;
    using DUT  = LANTAFEN.Apps.SensorTest.Enum;
    
    public class DUTStandardTCResults : DUTTestResults
    {
        /// <summary>
        /// Starts as the type S thermocouple, but the constructor replaces it with baseSensor.
        /// </summary>
        readonly TemperatureSensor _markSensor = SelreFen.Formulae.Temperature.TCS.TC.S;
        /// <summary>
        /// Both arrays hold one entry per setpoint, index-matched to the setpoint list. Each
        /// description reads E(setpoint value in the display unit, followed by the unit name).
        /// </summary>
        private string[] _paramDescription;
        private double[] _paramValues;

        public string[] ParamDescription
        {
            get { return _paramDescription; }
        }

        public double[] ParamValues
        {
            get { return _paramValues; }
        }

        /// <summary>
        /// All derived lists, errors and parameter arrays are filled before the constructor
        /// returns.
        /// </summary>
        public DUTStandardTCResults(bool isWithRef2, Dictionary<int, TestChannelInfo[]> chRefs, TestChannelInfo chDut, TemperatureSensor baseSensor, DUT.TestSensorType type, TestRunningInfo runningInfo, DataCollection[] dCollecRef1, DataCollection[] dCollecRef2, DataCollection[] dCollecDut, bool withError, SetpointsList setpoints)
        {
            ChannelRefs = chRefs;
            TestChannel = chDut;
            TestType = type;
            LoopCount = runningInfo.LoopCount;
            SampleOrder = runningInfo.SampleOrder;
            _channelRefData = dCollecRef1;
            _channelRef2Data = dCollecRef2;
            _testData = dCollecDut;
            WithTolerance = withError;
            _markSensor = baseSensor;
            _setpoints = setpoints;

            GetResultsComputational(isWithRef2, setpoints, ChannelRefs, chDut, _markSensor, dCollecRef1, dCollecRef2, dCollecDut, out _setpointsValue, out _dataRef, out _dataRef2, out _dataTest, out _errorTemp, out _paramDescription, out _paramValues);
        }

        /// <summary>
        /// channelRefs needs an entry for every setpoint index, or the dictionary indexer throws.
        /// ref1Data and testData must be non-null, while ref2Data may be null.
        /// </summary>
        private static void GetResultsComputational(bool isWithRef2, SetpointsList setpointsList, Dictionary<int, TestChannelInfo[]> channelRefs, TestChannelInfo chDut, TemperatureSensor baseSensor, DataCollection[] ref1Data, DataCollection[] ref2Data, DataCollection[] testData, out List<SetpointInfo> setpoints, out List<DataCell[]> dataRef1, out List<DataCell[]> dataRef2, out List<DataCell[]> dataTest, out List<TestError> errorTemp, out string[] paramDescription, out double[] param) 
        {
            // The display unit affects only the description text; setpoints are converted from
            // Celsius for display only.
            TemperatureUnit displayUnit = SystemSettings.SystemTemperatureUnit;

            setpoints = new List<SetpointInfo>();
            dataRef1 = new List<DataCell[]>();
            dataRef2 = new List<DataCell[]>();
            dataTest = new List<DataCell[]>();
            errorTemp = new List<TestError>();
            paramDescription = new string[setpointsList.Count];
            param = new double[setpointsList.Count];
            // The DUT calculator is resolved once and reused for every setpoint's error check.
            var dutCalc = GetCalculator(chDut);

            if (!isWithRef2)
            {
                for (int index = 0; index < setpointsList.Count; index++)
                {
                    var calcRef = GetCalculator(channelRefs[index][0]);
                    SetpointInfo setpoint = setpointsList.GetSetpoint(index);
                    setpoints.Add(setpoint);
                    paramDescription[index] = string.Format("E({0}{1})", TextConverter.Format(displayUnit.ConvertFromCelsius(setpoint.Setpoint), 4, false), displayUnit.Name);                    
                    // A missing collection becomes an empty array, so dataRef1, dataRef2 and
                    // dataTest stay index-aligned with the setpoints.
                    if (ref1Data.Length > index)
                    {
                        dataRef1.Add(ref1Data[index].GetAllDataCell());
                    }
                    else
                        dataRef1.Add(new DataCell[0]);

                    // In this branch ref2 data is collected for the results but is not used for
                    // the reference temperature.
                    if (ref2Data != null && ref2Data.Length > index)
                    {
                        dataRef2.Add(ref2Data[index].GetAllDataCell());
                    }
                    else
                        dataRef2.Add(new DataCell[0]);

                    if (testData.Length > index)
                    {
                        dataTest.Add(testData[index].GetAllDataCell());
                    }
                    else
                        dataTest.Add(new DataCell[0]);

                    double tRef = GetTAvg(dataRef1[index], calcRef);
                    double[] eAvg = GetEAvg(dataTest[index]);
                    //计算E(TRef）
                    double ETRef = baseSensor.ConvertToElectrical(tRef);
                    //计算E(T0)
                    double ET0 = baseSensor.ConvertToElectrical(setpoint.Setpoint);
                    //计算E(T)，根据公式反查e0后查找对应温度ErrorT
                    double ET= baseSensor.ConvertToElectrical(baseSensor.ConvertToTemperature(eAvg));
                    // Moves the measured value from the reference temperature to the setpoint. For
                    // example, ET = 9.600, ET0 = 9.587 and ETRef = 9.599 give 9.588. ET itself
                    // round-trips the averaged readings through the base sensor's curve.
                    param[index] = ET + ET0 - ETRef;
                    
                    //compute temperature error
                    if (setpointsList.ErrorInfo != null && dutCalc.IsTemperatureConvertable)
                    {
                        double tDut = GetTAvg(dataTest[index], dutCalc);
                        //温差
                        double t = tDut - tRef;
                        bool passed = true;
                        // The limit is checked at the reference temperature, not the setpoint. For
                        // example, DUT 1000.4 °C against reference 1000.1 °C checks an error of
                        // 0.3 at 1000.1.
                        passed = setpointsList.ErrorInfo.CheckPassed(tRef, t);
                        errorTemp.Add(new TestError() { IndicationError = t, IsPassed = passed });
                    }
                    else
                    {
                        // Keeps errorTemp at one entry per setpoint even when limits are absent or
                        // the DUT calculator can't give a temperature; such points count as
                        // failed.
                        errorTemp.Add(new TestError() { IndicationError = double.NaN, IsPassed = false });
                    }
                }
            }
            else 
            {
                // Same per-setpoint steps as the single-reference branch, except that the
                // reference temperature may average two channels.
                for (int index = 0; index < setpointsList.Count; index++)
                {
                    var calcRef = GetCalculator(channelRefs[index][0]);

                    // A second reference counts only when this setpoint has a second, non-null
                    // channel that yields a calculator; otherwise the first reference is used
                    // alone.
                    bool hasRef2 = channelRefs[index].Length > 1 && channelRefs[index][1] != null;
                    var calcRef2 = hasRef2 ? GetCalculator(channelRefs[index][1]) : null;
                    hasRef2 = hasRef2 && calcRef2 != null;


                    SetpointInfo setpoint = setpointsList.GetSetpoint(index);
                    setpoints.Add(setpoint);
                    paramDescription[index] = string.Format("E({0}{1})", TextConverter.Format(displayUnit.ConvertFromCelsius(setpoint.Setpoint), 4, false), displayUnit.Name);
                    if (ref1Data.Length > index)
                    {
                        dataRef1.Add(ref1Data[index].GetAllDataCell());
                    }
                    else
                        dataRef1.Add(new DataCell[0]);

                    if (ref2Data != null && ref2Data.Length > index)
                    {
                        dataRef2.Add(ref2Data[index].GetAllDataCell());
                    }
                    else
                        dataRef2.Add(new DataCell[0]);

                    if (testData.Length > index)
                    {
                        dataTest.Add(testData[index].GetAllDataCell());
                    }
                    else
                        dataTest.Add(new DataCell[0]);

                    double tRef = 0;
                    double tRef1 = GetTAvg(dataRef1[index], calcRef);
                    if (hasRef2)
                    {
                        double tRef2 = GetTAvg(dataRef2[index], calcRef2);
                        // For example, 1000.2 and 999.8 average to 1000.0.
                        tRef = (tRef1 + tRef2) / 2;
                    }
                    else
                    { 
                        tRef = tRef1;
                    }
                    double[] eAvg = GetEAvg(dataTest[index]);
                    //计算E(TRef）
                    double ETRef = baseSensor.ConvertToElectrical(tRef);
                    //计算E(T0)
                    double ET0 = baseSensor.ConvertToElectrical(setpoint.Setpoint);
                    //计算E(T)，根据公式反查e0后查找对应温度ErrorT
                    double ET = baseSensor.ConvertToElectrical(baseSensor.ConvertToTemperature(eAvg));
                    param[index] = ET + ET0 - ETRef;

                    //compute temperature error
                    if (setpointsList.ErrorInfo != null && dutCalc.IsTemperatureConvertable)
                    {
                        // The DUT average is compared with the same tRef, so in two-reference mode
                        // the error is relative to the averaged reference.
                        double tDut = GetTAvg(dataTest[index], dutCalc);
                        //温差
                        double t = tDut - tRef;
                        bool passed = true;
                        passed = setpointsList.ErrorInfo.CheckPassed(tRef, t);
                        errorTemp.Add(new TestError() { IndicationError = t, IsPassed = passed });
                    }
                    else
                    {
                        errorTemp.Add(new TestError() { IndicationError = double.NaN, IsPassed = false });
                    }
                }
            }
        }
       
    }    
}
