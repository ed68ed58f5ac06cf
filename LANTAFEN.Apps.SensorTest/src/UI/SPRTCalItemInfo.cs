/*
 * Defines the calibration items a user can pick for an SPRT, each pairing a coefficient set with
 * the test points it needs and a Celsius range. The static constructor builds one shared instance
 * per item, and GetItems returns those same instances, filtered by the sensor's measurement range.
 * Per-item properties turn that data into display text, and GetPoints asks SprtDUTConfig and
 * FixedPoints for the default point values. GetTestPoints merges a chosen positive item and a
 * chosen negative item into one list of points to test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelreFen.Application.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LANTAFEN.Apps.SensorTest.ConfigNew;
	using LANTAFEN.Apps.SensorTest.Enum;
	using LANTAFEN.Core.Settings;
	using SelreFen.Application.Core;

	public class SPRTCalItemInfo
	{
		/// <summary>
		/// Shared instances set up once in the static constructor; GetItems hands out these objects
		/// rather than copies, so callers can compare selections by reference.
		/// </summary>
		public static SPRTCalItemInfo a6b6c6d;
		public static SPRTCalItemInfo a7b7c7;
		public static SPRTCalItemInfo a8b8;
		public static SPRTCalItemInfo a9b9;
		public static SPRTCalItemInfo a10;
		public static SPRTCalItemInfo a11;
		public static SPRTCalItemInfo PositiveNone;
		public static SPRTCalItemInfo a5b5;
		public static SPRTCalItemInfo a4b4;
		public static SPRTCalItemInfo NegativeNone;

		static SPRTCalItemInfo()
		{
			a6b6c6d = new SPRTCalItemInfo("a6,b6,c6,d", new TestPointType[] { TestPointType.TPW, TestPointType.Ag_FP, TestPointType.Al_FP, TestPointType.Zn_FP, TestPointType.Sn_FP }, 0, 961.78, SPRTCoefficientType.a6b6c6d);
			a7b7c7 = new SPRTCalItemInfo("a7,b7,c7", new TestPointType[] { TestPointType.TPW, TestPointType.Al_FP, TestPointType.Zn_FP, TestPointType.Sn_FP }, 0, 660.323, SPRTCoefficientType.a7b7c7);
			a8b8 = new SPRTCalItemInfo("a8,b8", new TestPointType[] { TestPointType.TPW, TestPointType.Zn_FP, TestPointType.Sn_FP }, 0, 419.527, SPRTCoefficientType.a8b8);
			a9b9 = new SPRTCalItemInfo("a9,b9", new TestPointType[] { TestPointType.TPW, TestPointType.Sn_FP, TestPointType.In_FP }, 0, 231.928, SPRTCoefficientType.a9b9);
			a10 = new SPRTCalItemInfo("a10", new TestPointType[] { TestPointType.TPW, TestPointType.In_FP }, 0, 156.5985, SPRTCoefficientType.a10);
			a11 = new SPRTCalItemInfo("a11", new TestPointType[] { TestPointType.TPW, TestPointType.Ga_TP }, 0, 29.7646, SPRTCoefficientType.a11);
			// PositiveNone has equal limits (0.01) and one point, so CalibrationRangeText shows a
			// single value; NegativeNone has no points and shows a blank.
			PositiveNone = new SPRTCalItemInfo("None", new TestPointType[] { TestPointType.TPW }, 0.01, 0.01, SPRTCoefficientType.None);
			a5b5 = new SPRTCalItemInfo("a5,b5", new TestPointType[] { TestPointType.Ga_TP, TestPointType.Hg_TP }, -38.8344, 0.01, SPRTCoefficientType.a5b5);
			a4b4 = new SPRTCalItemInfo("a4,b4", new TestPointType[] { TestPointType.Hg_TP, default(TestPointType) }, -189.3442, 0.01, SPRTCoefficientType.a4b4);
			NegativeNone = new SPRTCalItemInfo("None", new TestPointType[] { }, 0.01, 0.01, SPRTCoefficientType.None);
		}

		/// <summary>
		/// Example: rangeLow 0, rangeHigh 500 gives minStep 5 and a margin of 10, so a6b6c6d is
		/// skipped (500 ≤ 670.323) and the result is a7b7c7, a8b8, a9b9, a10, a11, PositiveNone.
		/// </summary>
		public static List<SPRTCalItemInfo> GetItems(bool isPositive, double rangeLow, double rangeHigh)
		{
			List<SPRTCalItemInfo> result = new List<SPRTCalItemInfo>();
			// minStep is 1% of the range width and widens every threshold below, so an item is
			// offered only when the range clearly passes the next narrower item's limit.
			double minStep = Math.Abs(rangeHigh - rangeLow) * 0.01f;

			if (isPositive)
			{
				// Each positive item is added when rangeHigh exceeds the upper value of the next
				// narrower item plus 2×minStep, which keeps the list in widest-first order.
				if (rangeHigh > 660.323 + minStep * 2)
				{
					result.Add(a6b6c6d);
				}

				if (rangeHigh > 419.527 + minStep * 2)
				{
					result.Add(a7b7c7);
				}

				if (rangeHigh > 231.928 + minStep * 2)
				{
					result.Add(a8b8);
				}

				if (rangeHigh > 156.5985 + minStep * 2)
				{
					result.Add(a9b9);
				}

				if (rangeHigh > 29.7646 + minStep * 2)
				{
					result.Add(a10);
				}

				if (rangeHigh > 0.01 + minStep)
				{
					result.Add(a11);
				}

				// A None entry always ends the list in both branches, so the result is never
				// empty.
				result.Add(PositiveNone);
			}
			else
			{
				// Example: rangeLow -50 with rangeHigh 0 gives minStep 0.5; -50 ≤ -39.8344 adds
				// a4b4, and -50 ≤ -0.49 adds a5b5.
				if (rangeLow <= -38.8344 - minStep * 2)
				{
					result.Add(a4b4);
				}

				if (rangeLow <= 0.01 - minStep)
				{
					result.Add(a5b5);
				}

				result.Add(NegativeNone);
			}

			return result;
		}

		private readonly string itemDescription = string.Empty;
		public string ItemDescription
		{
			get { return this.itemDescription; }
		}

		private readonly TestPointType[] relationFixedPoints = new TestPointType[] { };
		public TestPointType[] RelationFixedPoints
		{
			get { return this.relationFixedPoints; }
		}

		private readonly double calLrvCelsius = 0;
		public double CalibrationLrvCelsius
		{
			get { return this.calLrvCelsius; }
		}

		private readonly double calUrvCelsius = 0;
		public double CalibrationUrvCelsius
		{
			get { return this.calUrvCelsius; }
		}

		public string CalibrationRangeText
		{
			get
			{
				TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
				// Produces "(low~high)unit" when the limits differ, a single value when they match
				// and points exist, and otherwise a single space; values are converted to the
				// system temperature unit.
				if (this.CalibrationLrvCelsius != this.CalibrationUrvCelsius)
				{
					return string.Format("({0}~{1}){2}", unit.ConvertFromCelsius(this.CalibrationLrvCelsius), unit.ConvertFromCelsius(this.CalibrationUrvCelsius), unit.Name);
				}
				else
				{
					if (this.RelationFixedPoints.Length > 0)
					{
						return string.Format("{0}{1}", unit.ConvertFromCelsius(this.CalibrationLrvCelsius), unit.Name);
					}
					else
					{
						return " ";
					}
				}
			}
		}

		public string RelationPointsText
		{
			get
			{
				List<string> tmp = new List<string>();

				foreach (var item in this.RelationFixedPoints)
				{
					string str = EnumDescription.GetEnumDescription(item);
					tmp.Add(str);
				}

				return string.Join(",", tmp.ToArray());
			}
		}

		public SPRTCalItemInfo(string description, TestPointType[] relationPoints, double lrv, double urv, SPRTCoefficientType coefficient)
		{
			this.itemDescription = description;

			this.relationFixedPoints = relationPoints;
			this.calLrvCelsius = lrv;
			this.calUrvCelsius = urv;
			this.coefficientType = coefficient;
		}

		/// <summary>
		/// Positive points come first in their own order; negative points are appended only if not
		/// already listed, so shared points appear once. Repeats inside posi itself are kept.
		/// </summary>
		public static List<TestPointType> GetTestPoints(SPRTCalItemInfo posi, SPRTCalItemInfo nega)
		{
			List<TestPointType> result = new List<TestPointType>();
			result.AddRange(posi.RelationFixedPoints);

			foreach (var item in nega.RelationFixedPoints)
			{
				if (!result.Contains(item))
				{
					result.Add(item);
				}
			}

			return result;
		}

		private readonly SPRTCoefficientType coefficientType = SPRTCoefficientType.None;
		public SPRTCoefficientType CoefficientType
		{
			get
			{
				return this.coefficientType;
			}
		}

		public List<double> GetPoints
		{
			get
			{
				List<TestPointType> points = new List<TestPointType>();
				// Positive coefficient types are passed as the first argument and negative ones as
				// the second, with None filling the other slot; None itself yields an empty list.
				switch (this.CoefficientType)
				{
					case SPRTCoefficientType.a6b6c6d:
					case SPRTCoefficientType.a7b7c7:
					case SPRTCoefficientType.a8b8:
					case SPRTCoefficientType.a9b9:
					case SPRTCoefficientType.a10:
					case SPRTCoefficientType.a11:
						points.AddRange(SprtDUTConfig.GetCoefficientPointsType(this.CoefficientType, SPRTCoefficientType.None));
						break;
					case SPRTCoefficientType.a4b4:
					case SPRTCoefficientType.a5b5:
						points.AddRange(SprtDUTConfig.GetCoefficientPointsType(SPRTCoefficientType.None, this.CoefficientType));
						break;

					default:
						break;
				}

				return points.ConvertAll<double>(x => FixedPoints.GetPointDefaultPoint(x));
			}
		}


		public override bool Equals(object obj)
		{
			if (base.Equals(obj))
			{
				return true;
			}

			if (obj is SPRTCalItemInfo other)
			{
				// RelationFixedPoints is compared by array reference, so two items match only when
				// they share the same array instance, not merely equal contents.
				if (this.ItemDescription.Equals(other.ItemDescription) && this.RelationFixedPoints == other.RelationFixedPoints)
				{
					return true;
				}
			}

			return false;
		}
	}
}
