/*
 * Supplies transmitter-specific defaults for a device under test. These are seven evenly spaced
 * setpoints, a 0–100 range with a single ±1.0 error segment, a four-wire fallback channel, and
 * current or voltage transmitter choices. Clone copies the reference channel list entry by entry,
 * along with the module count and the test-channel dictionary.
 */
using System;
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
	public class TransmitterDUTConfig : DUTConfig
	{
		public override TestSensorType TestType
		{
			get
			{
				return TestSensorType.Transmitter;
			}
		}

		public override ModuleCategory TestModuleCategory
		{
			get
			{
				return ModuleCategory.Transducer;
			}
		}

		public TransmitterDUTConfig()
		{
		}

		/// <summary>
		/// Divides |rangeHigh − rangeLow| into 6 steps and returns 7 values. The ends are kept
		/// exact, and the five interior points are rounded to 2 decimals. For example, 0..100 gives
		/// 0, 16.67, 33.33, 50, 66.67, 83.33, 100.
		/// </summary>
		public override List<double> GetDefaultSetpoints(double rangeLow, double rangeHigh)
		{
			List<double> list = new List<double>();
			int num = 6;
			double num2 = Math.Abs(rangeHigh - rangeLow) / (double)num;
			list.Add(rangeLow);
			for (int i = 1; i <= num - 1; i++)
			{
				list.Add(Math.Round(rangeLow + (double)i * num2, 2));
			}
			list.Add(rangeHigh);
			return list;
		}

		/// <summary>
		/// Points {0, 100} bound a single segment, so each of the two string arrays holds exactly
		/// one entry. ConvertErrorStrToError reads "± (1.0) °C" as a fixed limit of 1.0 with no |t|
		/// term.
		/// </summary>
		public override void GetDefaultRange(out double rangeLow, out double rangeHigh, out DITErrorDataInfo errorInfo)
		{
			rangeLow = 0.0;
			rangeHigh = 100.0;
			string musterDesc = "";
			string interval = "1.0";
			string levelDesc = "Transmitter";
			TestSensorType sensorType = TestSensorType.Transmitter;
			bool isTransmitter = true;
			double[] segmentPoints = new double[]
			{
				0.0,
				100.0
			};
			string[] segmentErrorStrs = new string[]
			{
				"± (1.0) °C"
			};
			string[] segmentUncertainties = new string[]
			{
				"± (1.0) °C"
			};
			errorInfo = new DITErrorDataInfo(musterDesc, interval, levelDesc, sensorType, isTransmitter, segmentPoints, segmentErrorStrs, segmentUncertainties);
		}

		/// <summary>
		/// A stored channel is returned as-is. Otherwise a new UD_R2W config forced to four-wire is
		/// built and returned without being added to TestChannels, so repeated calls yield separate
		/// objects.
		/// </summary>
		public override TestChannelInfo GetNotEmtryChannelInfo(ushort channel)
		{
			if (base.TestChannels.ContainsKey(channel))
			{
				return base.TestChannels[channel];
			}
			TestChannelInfo channelInfo = new TestChannelInfo(channel)
			{
				EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.UD_R2W)
			};
			channelInfo.EConfig.Wire = Wires.FourWire;
			return channelInfo;
		}

		public override List<SelectedSensorType> GetAlternateTypes(ArrangeType arrangeType)
		{
			if (arrangeType == ArrangeType.DUT)
			{
				return new List<SelectedSensorType>
				{
					SelectedSensorType.CurrentTransmitter,
					SelectedSensorType.VoltageTransmitter
				};
			}
			return base.GetAlternateTypes(arrangeType);
		}

		/// <summary>
		/// Each reference channel is cloned, so edits to the copy do not reach this config's list
		/// entries.
		/// </summary>
		public override DUTConfig Clone()
		{
			List<TestChannelInfo> list = new List<TestChannelInfo>();
			foreach (TestChannelInfo current in this.RefChannels)
			{
				list.Add(current.Clone());
			}
			return new TransmitterDUTConfig
			{
				refChannels = list,
				ModuleCount = this.ModuleCount,
				TestChannels = base.DicChannelsClone()
			};
		}
	}
}
