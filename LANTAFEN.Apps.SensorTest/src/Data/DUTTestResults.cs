/*
 * Builds a complete result set at construction from the raw per-setpoint data collections. The
 * constructor stores the channel and run settings, then passes everything to
 * GetResultsComputational, which writes the base class lists through out parameters in one pass.
 * For each setpoint it averages the reference data (or the mean of two references) and the test
 * data into temperatures. It records test minus reference as the error, together with a pass flag
 * from the setpoint list's error rules. GetPointsValue later pairs each reference temperature with
 * the test channel's mean electrical reading.
 */
using System;
using System.Xml.Serialization;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric;
using System.Collections.Generic;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Resources;
using EnumDescription = SelreFen.Application.Core.EnumDescription;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public class DUTTestResults :DUTResults
    {

        /// <summary>
        /// Leaves every result list null. A derived class using it must fill them before
        /// GetMaxError or GetPointsValue is called.
        /// </summary>
        protected DUTTestResults():base()
        {

        }

        /// <summary>
        /// The loop and order settings are assigned before the computation. The computation writes
        /// straight into the inherited _setpointsValue, _dataRef, _dataRef2, _dataTest and
        /// _errorTemp fields.
        /// </summary>
        public DUTTestResults(bool isWithRef2,Dictionary<int, TestChannelInfo[]> chRefs, TestChannelInfo chDut,
            TestSensorType type,
			TestRunningInfo runningInfo,
            DataCollection[] dataRef1,
            DataCollection[] dataRef2,
            DataCollection[] dataDut,
            bool withError, SetpointsList  setpoints)
        {
            this.ChannelRefs = chRefs;
            TestChannel = chDut;
            TestType = type;
            LoopCount = runningInfo.LoopCount;
            SampleOrder = runningInfo.SampleOrder;
            _channelRefData = dataRef1;
            _testData = dataDut;
            WithTolerance = withError;
            _setpoints = setpoints;
            GetResultsComputational(isWithRef2, setpoints, ChannelRefs, chDut,dataRef1,dataRef2,dataDut,out _setpointsValue, out _dataRef, out _dataRef2, out _dataTest, out _errorTemp);
        }

        /// <summary>
        /// Hides the base method with identical output, so calling it through a DUTResults
        /// reference gives the same string.
        /// </summary>
        public new string GetTestFunctionStr()
        {
            return String.Format("{0}-{1}-{2}",
                                 StringsManager.GetString(EnumDescription.GetEnumDescription(TestType)),
                                 TestChannel.SensorName, TestChannel.Model);
        }

        /// <summary>
        /// Every output list gets exactly one entry per setpoint, so index i lines up across all of
        /// them. A missing data collection becomes an empty array, which averages to NaN. chRefs
        /// needs a key for every index from 0 to Count-1, or the lookup throws.
        /// </summary>
        private  static void GetResultsComputational(bool isWithRef2,  SetpointsList  setpointsList, Dictionary<int, TestChannelInfo[]> chRefs, TestChannelInfo testInfo, DataCollection[] refData1, DataCollection[] refData2, DataCollection[] testData, out List<SetpointInfo> setpoints, out List<DataCell[]> dataRef1, out List<DataCell[]> dataRef2, out List<DataCell[]> dataTest, out List<TestError > errorTemp)
        {
            setpoints = new List<SetpointInfo>();
            dataRef1 = new List<DataCell[]>();
            dataRef2 = new List<DataCell[]>();
            dataTest = new List<DataCell[]>();
            errorTemp = new List<TestError>();
            DUTResults.TCalculator calTest= GetCalculator(testInfo);
            // The single-reference branch uses only refChs[0] and leaves dataRef2 empty.
            if(!isWithRef2)
            {
                for (int i = 0; i < setpointsList.Count;i++)
                {
                    TestChannelInfo[] refChs = chRefs[i];
                    DUTResults.TCalculator calRef = GetCalculator(refChs[0]);
                    setpoints.Add(setpointsList.GetSetpoint(i));
                    if (refData1.Length > i)
                    {
                        dataRef1.Add(refData1[i].GetAllDataCell());
                    }else
                        dataRef1.Add(new DataCell[]{});
                    if(testData.Length > i)
                    {
                        dataTest.Add(testData[i].GetAllDataCell());
                    }else
                        dataTest.Add(new DataCell[]{});
                    // Without error rules, each setpoint still gets an entry, marked NaN and not
                    // passed, so ErrorTemp stays aligned with the setpoints.
                    if (setpointsList.ErrorInfo != null)
                    {
                        double tRef = GetTAvg(dataRef1[i], calRef);

                        double tTest = GetTAvg(dataTest[i], calTest);
                        // For example, a test average of 100.12 against a reference of 100.05
                        // gives an error of +0.07. The reference temperature is also passed to
                        // CheckPassed.
                        double error = tTest - tRef;
                        bool pass = true;
                        pass=setpointsList.ErrorInfo.CheckPassed(tRef,error);
                        errorTemp.Add(new TestError() { IndicationError=error, IsPassed=pass});
                    }else
                    {
                        errorTemp.Add(new TestError() { IndicationError = double.NaN, IsPassed = false });
                    }
                }
            }else{
                for (int i = 0; i < setpointsList.Count; i++)
                {
                    TestChannelInfo[] refChs = chRefs[i];
                    DUTResults.TCalculator calRef = GetCalculator(refChs[0]);
                    // refChs must have at least two elements here. A null second entry gives a
                    // null calculator from GetCalculator.
                    DUTResults.TCalculator calRef2 = GetCalculator(refChs[1]);
                    setpoints.Add(setpointsList.GetSetpoint(i));
                    if (refData1.Length > i)
                    {
                        dataRef1.Add(refData1[i].GetAllDataCell());
                    }
                    else
                        dataRef1.Add(new DataCell[] { });
                    if (refData2.Length > i)
                    {
                        dataRef2.Add(refData2[i].GetAllDataCell());
                    }
                    else
                        dataRef2.Add(new DataCell[] { });
                    if (testData.Length > i)
                    {
                        dataTest.Add(testData[i].GetAllDataCell());
                    }
                    else
                        dataTest.Add(new DataCell[] { });
                    if (setpointsList.ErrorInfo != null)
                    {
                        double tRef = 0;
                        // Two references are averaged, so 99.98 and 100.02 give 100.00. When the
                        // second channel is null, its data is still stored but ignored for the
                        // reference value.
                        if(refChs[1]!=null){
                            double offset = (GetTAvg(dataRef1[i], calRef) + GetTAvg(dataRef2[i], calRef2)) / 2;
                            tRef = offset;
                        }else
                            tRef = GetTAvg(dataRef1[i], calRef);
                       
                            
                        double tTest = GetTAvg(dataTest[i], calTest);
                        double error = tTest - tRef;
                        bool pass = true;
                        pass=setpointsList.ErrorInfo.CheckPassed(tRef,error);
                        errorTemp.Add(new TestError() { IndicationError = error, IsPassed = pass });
                    }
                    else
                    {
                        errorTemp.Add(new TestError() { IndicationError = double.NaN, IsPassed = false });
                    }
                }
            }
            
        }

        /// <summary>
        /// Yields one point per setpoint. A data index beyond the stored lists leaves that value as
        /// NaN.
        /// </summary>
        public override List<PointValue>GetPointsValue()
        {
            List<PointValue> pvs= new List<PointValue>();
            for (int i = 0; i < _setpoints.Count;i++)
            {

                // ChannelRefs is indexed before the bounds checks below, so a missing key throws
                // even when the data lists are short.
                DUTResults.TCalculator chCalRef = GetCalculator(ChannelRefs[i][0]);
                double tempRef = double.NaN;
                if(i<DataRef.Count){
                    tempRef = GetTAvg(DataRef[i], chCalRef);
                }
                double resistanceTest = double.NaN;
                if(i<DataTest.Count){
                    // The test value is the raw mean electrical reading (element 0 of GetEAvg),
                    // not converted to temperature.
                    double[] eds = GetEAvg(DataTest[i]);
                    resistanceTest = eds[0];
                }
               
                


                PointValue pv = new PointValue() { SetTemperature=tempRef, ResistanceValue= resistanceTest};
                pvs.Add(pv);
            }
            return pvs;
        }
    }
}
