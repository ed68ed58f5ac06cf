/*
 * Builds SPRT test results from raw reference and device-under-test data for two measurement sets.
 * The normal set goes into the base result fields, and the root set goes into its own lists. Both
 * sets are processed by GetResultsComputational, which turns each setpoint's data into cell arrays
 * and computes the device's average temperature minus the reference's. GetPointsValue pairs each
 * setpoint's reference temperature with the device's average electrical value. It serves the
 * normal data through the override and the root data through GetRootPointsValue.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Core.Module;
using LANTAFEN.Resources;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Data
{
	public class DUTSprtResults : DUTResults
	{
		public List<DataCell[]> DataRefRoot
		{
			get
			{
				return this._dataRefRoot;
			}
		}

		public List<DataCell[]> DataTestRoot
		{
			get
			{
				return this._dataTestRoot;
			}
		}

		public List<TestError> Root2ErrorTemp
		{
			get
			{
				return this._Root2ErrorTemp;
			}
			private set
			{
				this._Root2ErrorTemp = value;
			}
		}

		/// <summary>
		/// setpoints is copied into _setpointsValue one entry at a time by index. Both result sets
		/// are then computed immediately, so the properties are ready once construction ends.
		/// </summary>
		public DUTSprtResults(Dictionary<int, TestChannelInfo[]> chRefs, TestChannelInfo chDut, TestRunningInfo runningInfo, DataCollection[] dataRef, DataCollection[] dataDut, DataCollection[] dataRefRoot, DataCollection[] dataDutRoot, bool withTolerance, SetpointsList setpoints)
		{
			base.ChannelRefs = chRefs;
			base.TestChannel = chDut;
			base.TestType = TestSensorType.SPRT;
			base.LoopCount = runningInfo.LoopCount;
			base.SampleOrder = runningInfo.SampleOrder;
			this._channelRefData = dataRef;
			this._testData = dataDut;
			this._dataTestRefRoot = dataRefRoot;
			this._dataTestDutRoot = dataDutRoot;
			base.WithTolerance = withTolerance;
			this._setpoints = setpoints;
			this._setpointsValue = new List<SetpointInfo>();
			for (int i = 0; i < this._setpoints.Count; i++)
			{
				this._setpointsValue.Add(this._setpoints.GetSetpoint(i));
			}
			DUTSprtResults.GetResultsComputational(base.ChannelRefs, base.TestChannel, setpoints, dataRef, dataDut, out this._dataRef, out this._dataTest, out this._errorTemp);
			DUTSprtResults.GetResultsComputational(base.ChannelRefs, base.TestChannel, setpoints, dataRefRoot, dataDutRoot, out this._dataRefRoot, out this._dataTestRoot, out this._Root2ErrorTemp);
		}

		/// <summary>
		/// Produces "description-SensorName-Model". The description is the localized text for the
		/// test type's enum description.
		/// </summary>
		public string GetTestFunctionStr()
		{
			return string.Format("{0}-{1}-{2}", StringsManager.GetString(EnumDescription.GetEnumDescription(this.TestType)), this.TestChannel.SensorName, this.TestChannel.Model);
		}

		public override List<PointValue> GetPointsValue()
		{
			return DUTSprtResults.GetPointsValue(this.ChannelRefs, this._setpoints, this.DataRef, this.DataTest);
		}

		public List<PointValue> GetRootPointsValue()
		{
			return DUTSprtResults.GetPointsValue(this.ChannelRefs, this._setpoints, this.DataRefRoot, this.DataTestRoot);
		}

		/// <summary>
		/// Returns one PointValue per setpoint. testChs must have a key for every setpoint index. A
		/// value is NaN when there is no data for that index.
		/// </summary>
		public static List<PointValue> GetPointsValue(Dictionary<int, TestChannelInfo[]> testChs, SetpointsList setpoints, List<DataCell[]> dataRef, List<DataCell[]> dataTest)
		{
			List<PointValue> list = new List<PointValue>();
			for (int i = 0; i < setpoints.Count; i++)
			{
				DUTResults.TCalculator calculator = null;
				TestChannelInfo[] array = testChs[i];
				// A reference calculator is used only when there are at least two reference
				// channels and the first has an index below 500. Otherwise GetTAvg gets null.
				if (array != null && array.Length > 1 && array[0] != null && array[0].ChannelIndex < 500)
				{
					calculator = DUTResults.GetCalculator(testChs[i][0]);
				}
				double setTemperature = double.NaN;
				if (i < dataRef.Count)
				{
					setTemperature = DUTResults.GetTAvg(dataRef[i], calculator);
				}
				double resistanceValue = double.NaN;
				if (i < dataTest.Count)
				{
					resistanceValue = DUTResults.GetETAvg(dataTest[i]);
				}
				PointValue item = new PointValue
				{
					SetTemperature = setTemperature,
					ResistanceValue = resistanceValue
				};
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// For every setpoint index, produces one reference cell array, one device cell array and
		/// one TestError, so all three lists match the setpoint count. testRefs must contain each
		/// index as a key.
		/// </summary>
		private static void GetResultsComputational(Dictionary<int, TestChannelInfo[]> testRefs, TestChannelInfo testCh, SetpointsList setpointsList, DataCollection[] refData, DataCollection[] testData, out List<DataCell[]> dataRef, out List<DataCell[]> dataTest, out List<TestError> errorTemp)
		{
			dataRef = new List<DataCell[]>();
			dataTest = new List<DataCell[]>();
			errorTemp = new List<TestError>();
			DUTResults.TCalculator calculator = DUTResults.GetCalculator(testCh);
			for (int i = 0; i < setpointsList.Count; i++)
			{
				if (refData.Length > i)
				{
					dataRef.Add(refData[i].GetAllDataCell());
				}
				else
				{
					// A missing data collection becomes an empty array, so later averaging runs on
					// zero cells instead of indexing past the end.
					dataRef.Add(new DataCell[0]);
				}
				if (testData.Length > i)
				{
					dataTest.Add(testData[i].GetAllDataCell());
				}
				else
				{
					dataTest.Add(new DataCell[0]);
				}
				TestChannelInfo[] array = testRefs[i];
				DUTResults.TCalculator calculator2 = null;
				// Here a single reference channel is enough, provided its index is below 500.
				// Otherwise the calculator stays null.
				if (array != null && array.Length > 0 && array[0] != null && array[0].ChannelIndex < 500)
				{
					calculator2 = DUTResults.GetCalculator(testRefs[i][0]);
				}
				double tAvg = DUTResults.GetTAvg(dataTest[i], calculator);
				double tAvg2 = DUTResults.GetTAvg(dataRef[i], calculator2);
				// The error is device average minus reference average. For example, a device at
				// 100.03 and a reference at 100.01 give +0.02. IsPassed is always set true here.
				double indicationError = tAvg - tAvg2;
				errorTemp.Add(new TestError
				{
					IndicationError = indicationError,
					IsPassed = true
				});
			}
		}

		protected List<DataCell[]> _dataRefRoot;

		protected List<DataCell[]> _dataTestRoot;

		/// <summary>
		/// Both root collections default to empty, and the constructor replaces them with the
		/// supplied arrays.
		/// </summary>
		private DataCollection[] _dataTestRefRoot = new DataCollection[0];

		private DataCollection[] _dataTestDutRoot = new DataCollection[0];

		private List<TestError> _Root2ErrorTemp = new List<TestError>();
	}
}
