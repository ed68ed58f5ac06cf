/*
 * Converts thermocouple EMF and Celsius temperature with piecewise polynomials, one list for each
 * direction, where each segment holds a temperature range and coefficients in ascending powers.
 * The constructor stores both lists, gives every EMF-to-temperature segment EMF bounds by
 * converting its temperature bounds with the temperature-to-EMF polynomials, and records the EMF
 * at three fixed-point temperatures as SensorParameter. Both conversions evaluate the first
 * segment whose range holds the input with Horner's rule; an input outside the segments gives an
 * infinity, and an empty list gives NaN. EMF to temperature first adds the EMF of a
 * reference-junction temperature. Two presets, types S and B, are built statically.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// 标准分度表TC：多项式方程定义,数据源SystemHardware4::Meas::TC
    /// 超出标准分度范围的，一律为double.PositivityInfinity or double.NegativityInfinity
    /// </summary>
    [ProtoContract]
    public class StandardTC_Polynom : StandardTC
    {
		#region Constants
		/// <summary>
		/// Type S preset: four EMF-to-temperature segments, then three temperature-to-EMF segments,
		/// all bounded in °C.
		/// </summary>
		public static readonly StandardTC_Polynom TCPolynom_S = new StandardTC_Polynom(string.Empty, string.Empty, "S", TCS.TC.S, new List<PolynomSegment>
		{
			new PolynomSegment(
				rangeLow: -50,
				rangeHigh: 250,
				parameters: new []{0,
				184.94946, -80.0504062,
				102.23743, -152.248592, 188.821343, -159.085941, 82.302788, -23.4181944, 2.7978626}),
			new PolynomSegment(
				rangeLow: 250,
				rangeHigh: 1064.18,
				parameters: new [] {12.91507177, 146.6298863, -15.34713402,
				3.145945973, -0.41632578389999997, 0.03187963771,-0.0012916375,
				2.183475087e-05, -0.1447379511e-6, 8.211272125e-9}),
			new PolynomSegment(
				rangeLow: 1064.18,
				rangeHigh: 1664.5,
				parameters: new [] {-80.87801117, 162.1573104,
				-8.536869453, 0.47196869760000004, -0.014416936659999999,
				0.000208161889, 0.0,0.0,0.0,0.0}),
			new PolynomSegment(
				rangeLow: 1664.5,
				rangeHigh: 1768.1,
				parameters: new [] {
				53338.75126,-12358.92298, 1092.657613, -42.65693686, 0.624720542,
				0.0,0.0,0.0,0.0,0})
		},

		new List<PolynomSegment>
		{
			new PolynomSegment(
				rangeLow: -50,
				rangeHigh: 1064.18,
				parameters: new [] {0.0,
				5.40313308631e-3, 1.25934289740e-5, -2.32477968689e-8, 3.22028823036e-11,
				-3.31465196389e-14, 2.55744251786e-17, -1.25068871393e-20, 2.71443176145e-24}),

			new PolynomSegment(
				rangeLow: 1064.18,
				rangeHigh: 1664.5,
				parameters: new [] {1.32900444085,
				3.34509311344e-3,
				6.54805192818e-6, -1.64856259209e-9, 1.29989605174e-14,
				0.0,0.0,0.0,0.0}),
			new PolynomSegment(
				rangeLow: 1664.5,
				rangeHigh: 1768.1,
				parameters: new [] {146.628232636,
				-0.258430516752, 1.63693574641e-4, -3.30439046987e-8, -9.43223690612e-15, 0.0,0.0,0.0,0.0})
		});

		/// <summary>
		/// Type B preset: two segments in each direction; its EMF-to-temperature segments start at
		/// 250 °C, while its temperature-to-EMF segments start at 0 °C.
		/// </summary>
		public static readonly StandardTC_Polynom TCPolynom_B = new StandardTC_Polynom(string.Empty, string.Empty, "B", TCS.TC.B, new List<PolynomSegment>
		{
			new PolynomSegment(rangeLow:250, rangeHigh:700,
				parameters:new []{98.423321,
				699.715, -847.65304, 1005.2644, -833.45952, 455.08542, -155.23037, 29.88675, -2.474286}),
			new PolynomSegment(rangeLow:700, rangeHigh:1820,
				parameters: new []{213.15071, 285.10504, -52.742887, 9.9160804, -1.2965303, 0.1119587, -0.0060625199, 0.00018661696, -2.4878585e-6})
		},
		new List<PolynomSegment>
		{
			new PolynomSegment(rangeLow:0,rangeHigh:630.615,
				parameters: new []{0.0,-2.4650818346e-4, 5.9040421171e-6, -1.3257931636e-9, 1.5668291901e-12,
				-1.694452924e-15, 6.2990347094e-19,0.0,0.0}),
			new PolynomSegment(rangeLow:630.615, rangeHigh:1820,
				parameters:new []{-3.8938168621, 2.857174747e-2, -8.4885104785e-5, 1.5785280164e-7, -1.6835344864e-10,
				1.1109794013e-13, -4.4515431033e-17,
				9.8975640821e-21,-9.3791330289e-25})
		});
		#endregion

		public List<PolynomSegment> EmfToTempPolynomSegments
		{
			get { return _emfToTempPolynomSegments; }
			set { _emfToTempPolynomSegments = value; }
		}

		public List<PolynomSegment> TempToEmfPolynomSegments
		{
			get { return _tempToEmfPolynomSegments; }
			set { _tempToEmfPolynomSegments = value; }
		}


		public TC BaseTC
		{
			get { return baseTC; }
			set { baseTC = value; }
		}

		private TC baseTC;
		private List<PolynomSegment> _emfToTempPolynomSegments = new List<PolynomSegment>();
		private List<PolynomSegment> _tempToEmfPolynomSegments = new List<PolynomSegment>();

		public StandardTC_Polynom(string id, string sn, string name, TC baseTC, List<PolynomSegment> EtoTps, List<PolynomSegment> TtoEps)
			: base(id, sn, name, baseTC, new Dictionary<double, double>())
		{
			this.EmfToTempPolynomSegments = EtoTps;
			// This list must be in place before the loop below, because TtoEFunction reads it to
			// fill the EMF bounds.
			this.TempToEmfPolynomSegments = TtoEps;
			this.BaseTC = baseTC;
			#region 公共参数的赋值
			// 初始化热电势值
			foreach (var segment in EmfToTempPolynomSegments)
			{
				// Converting the segment's temperature bounds gives its EMF bounds; for type S's
				// first segment these are TtoEFunction(-50) and TtoEFunction(250). A bound outside
				// every temperature-to-EMF segment becomes an infinity.
				segment.EmfRangeHigh = TtoEFunction(segment.RangeHigh);
				segment.EmfRangeLow = TtoEFunction(segment.RangeLow);
			}
			// The EMF at Zn_T_C, Al_T_C and Cu_T_C replaces the empty dictionary passed to the
			// base; Dictionary.Add throws if two of these temperatures are equal.
			var SMethod = new Dictionary<double, double>();
			SMethod.Add(Zn_T_C, TtoEFunction(Zn_T_C));
			SMethod.Add(Al_T_C, TtoEFunction(Al_T_C));
			SMethod.Add(Cu_T_C, TtoEFunction(Cu_T_C));
			SensorParameter = SMethod;
			#endregion
		}



		private double TtoEFunction(double t)
		{
			double result = double.NaN;
			// Segments are scanned in order, and the first one that holds t, with both ends
			// inclusive, is used, so a shared bound such as 1064.18 goes to the earlier segment.
			// Until then, each segment that t lies below or above sets negative or positive
			// infinity, so an input beyond every segment ends with the infinity from the last one.
			// An empty list leaves NaN.
			foreach (var segment in TempToEmfPolynomSegments)
			{
				if (segment != null)
				{
					if (t >= segment.RangeLow && t <= segment.RangeHigh)
					{
						int i;
						if (segment.PolynomialCoefficient != null && segment.PolynomialCoefficient.Length > 0)
						{
							// Horner's rule from the highest coefficient down. Example:
							// coefficients {1, 2, 3} at t = 2 give 3, then 3·2 + 2 = 8, then 8·2 +
							// 1 = 17, which equals 1 + 2·2 + 3·4.
							i = segment.PolynomialCoefficient.Length - 1;
							result = segment.PolynomialCoefficient[i];
							while (i >= 1)
							{
								result = t * result + segment.PolynomialCoefficient[i - 1];
								i--;
							}
						}
						break;
                    }
                    else if (t < segment.RangeLow)
                    {
                        result = double.NegativeInfinity;
                    }
                    else if (t > segment.RangeHigh)
                    {
                        result = double.PositiveInfinity;
                    }
				}
			}
			return result;
		}

		private double EtoTFunction(double mv, double tRef)
		{
			var result = double.NaN;
			// The reference-junction EMF is added before the lookup; for type S with tRef 0 the
			// first polynomial's constant is 0, so mv passes through unchanged. A NaN reference
			// EMF matches no branch, and the result stays NaN.
			var mvRef = TtoEFunction(tRef) + mv;
			foreach (var segment in EmfToTempPolynomSegments)
			{
				if (segment != null)
				{
					// The same scan as in TtoEFunction, but against the EMF bounds set in the
					// constructor, with the polynomial evaluated at mvRef.
					if (mvRef >= segment.EmfRangeLow && mvRef <= segment.EmfRangeHigh)
					{
						int i;
						if (segment.PolynomialCoefficient != null && segment.PolynomialCoefficient.Length > 0)
						{
							i = segment.PolynomialCoefficient.Length - 1;
							result = segment.PolynomialCoefficient[i];
							while (i >= 1)
							{
								result = mvRef * result + segment.PolynomialCoefficient[i - 1];
								i--;
							}
						}

						break;
                    }
                    else if (mvRef < segment.EmfRangeLow)
                    {
                        result = double.NegativeInfinity;
                    }
                    else if (mvRef > segment.EmfRangeHigh)
                    {
                        result = double.PositiveInfinity;
                    }
				}
			}
			return result;
		}

		public override double ConvertToTemperature(double elecParam)
		{
			// A single value is taken as EMF with the reference junction at 0 °C.
			return EtoTFunction(elecParam, 0);
		}

		public override double ConvertToTemperature(params double[] value)
		{
			if (value.Length > 1)
			{
				// With two or more values, the second is the reference-junction temperature; an
				// empty array throws IndexOutOfRangeException.
				return EtoTFunction(value[0], value[1]);
			}
			else
				return ConvertToTemperature(value[0]);
		}

		public override double ConvertToElectrical(double celsius)
		{
			return TtoEFunction(celsius);
		}

		public override double ConvertToElectrical(params double[] value)
		{
			// Only the first value is used.
			return ConvertToElectrical(value[0]);
		}

	}
}
