/*
 * Represents a standard platinum resistance thermometer whose conversions call the static
 * reference functions in the other part of this partial class. The resistance Rtp splits the
 * ranges: above it the coefficients a, b, c, d and W660_323 apply, and below it a4 and b4, with
 * LRType choosing how the low range is computed. Both conversion directions report non-finite
 * results as NaN. Equals compares every coefficient and bound with a relative tolerance.
 */
using System;
using System.Linq;
using ProtoBuf;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using Study.Formulae;

namespace SelreFen.Formulae.Temperature.SPRTS
{
	/// <summary>
	/// 国家基准铂热电阻,必须有Rt参数。其他的
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1000, typeof(SPRT_MC1990))]
	public partial class SPRT : TemperatureSensor
	{
		#region Private Members
		private double coefficientA;
		private double coefficientB;
		private double coefficientC;
		private double coefficientD;
		private double coefficient4A;
		private double coefficient4B;
		private double rtp;
		private double w660_323;
		private SRPT_HR_Type sprtHtype;
		private SPRT_LR_Type sprtLRType;
		#endregion

		#region Public Properties

		public double a
		{
			get { return coefficientA; }
			protected set { coefficientA = value; }
		}

		public double b
		{
			get { return coefficientB; }
			protected set { coefficientB = value; }
		}

		public double c
		{
			get { return coefficientC; }
			protected set { coefficientC = value; }
		}

		public double d
		{
			get { return coefficientD; }
			protected set { coefficientD = value; }
		}

		public double a4
		{
			get { return coefficient4A; }
			protected set { coefficient4A = value; }
		}

		public double b4
		{
			get { return coefficient4B; }
			protected set { coefficient4B = value; }
		}

		/// <summary>
		/// 水三相点（0.01度）处铂电阻的电阻值
		/// </summary>
		public double Rtp
		{
			get { return rtp; }
			protected set { rtp = value; }
		}

		public double W660_323
		{
			get { return w660_323; }
			protected set { w660_323 = value; }
		}

		public SRPT_HR_Type HRType
		{
			get { return sprtHtype; }
			protected set { sprtHtype = value; }
		}


		/// <summary>
		/// 判别属于什么类型表
		/// </summary>
		public SPRT_LR_Type LRType
		{
			get { return sprtLRType; }
			protected set { sprtLRType = value; }
		}


		#endregion

		#region Constructors

		/// <summary>
		/// temerpature
		/// 因为W660和323可以是0，出于函数处理的要求，必须区分无W660和W323val的情况，因此，val = 0 相当于无效的代替了null的含义
		/// 因此, 不可有负值
		/// </summary>
		public SPRT(string id, string sn, string name, string officalName, int temperatureUnitId, double eMin, double eMax, double tMin, double tMax, double Rtp,
			double w660_323,
			double a6, double b6, double c6, double d, double a4, double b4, SPRT_LR_Type lrType, SRPT_HR_Type hrType)
			: base(id, sn, name, officalName, eMin, eMax, (int)PhysicalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
		{
			this.Rtp = Rtp;
			// Zero stands for "no W660_323 value", so negative inputs are clamped to 0 as well;
			// the reference function tests for 0 to choose its branch.
			if (w660_323 > 0)
				this.W660_323 = w660_323;
			else
				this.W660_323 = 0;
			// a6, b6 and c6 fill a, b and c, the coefficients used above Rtp.
			this.a = a6; this.b = b6; this.c = c6; this.d = d; this.a4 = a4; this.b4 = b4;
			this.LRType = lrType;
			this.HRType = hrType;
		}

		public SPRT(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax, double Rtp,
			double w660_323,
			double a, double b, double c, double d, double a4, double b4, SPRT_LR_Type lrType, SRPT_HR_Type hrType)
			: base(id, sn, name, officalName, 0, 10000, (int)PhysicalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
		{
			this.Rtp = Rtp;
			this.W660_323 = w660_323 > 0 ? w660_323 : 0;
			this.a = a; this.b = b; this.c = c; this.d = d; this.a4 = a4; this.b4 = b4;
			// The resistance range is taken two degrees beyond TMin and TMax; a non-finite result
			// keeps the base bound of 0 or 10000 ohm.
			var emin = ConvertToElectrical(TMin - 2);
			var emax = ConvertToElectrical(TMax + 2);
			EMin = double.IsNaN(emin) || double.IsInfinity(emin) ? 0 : emin;
			EMax = double.IsNaN(emax) || double.IsInfinity(emax) ? 10000 : emax;
			this.LRType = lrType;
			this.HRType = hrType;
		}
		#endregion

		#region temperatureSensorInterface

		public override bool Equals(object obj)
		{
			SPRT other = obj as SPRT;
			// On top of the base comparison, every coefficient, both types, and the electrical and
			// temperature bounds must agree within DoubleEqule's tolerance; any object that is not
			// an SPRT gives false.
			if (other != null)
				return base.Equals(obj)
					&& DoubleEqule(Rtp, other.Rtp)
					&& LRType == other.LRType
					&& HRType == other.HRType
					&& DoubleEqule(a, other.a)
					&& DoubleEqule(b, other.b)
					&& DoubleEqule(c, other.c)
					&& DoubleEqule(d, other.d)
					&& DoubleEqule(a4, other.a4)
					&& DoubleEqule(b4, other.b4)
					&& DoubleEqule(W660_323, other.W660_323)
					&& DoubleEqule(EMax, other.EMax)
					&& DoubleEqule(EMin, other.EMin)
					&& DoubleEqule(TMax, other.TMax)
					&& DoubleEqule(TMin, other.TMin);
			else
				return false;
		}

		private static bool DoubleEqule(double a, double b)
		{
			// The allowed gap is 1e-12 of the larger magnitude. Example: 100 and 100.00000000005
			// differ by 5e-11, which is under the limit of 1e-10, so they match; 0 matches only 0,
			// and NaN never matches.
			var max = Math.Max(Math.Abs(a), Math.Abs(b));
			var ab = max * 1e-12;
			return Math.Abs(a - b) <= ab;
		}
		/// <summary>
		/// 将阻值R换算为温度
		/// </summary>
		public override double ConvertToTemperature(double ohm)
		{
			double result;
			// Resistances below Rtp use the low range: A4B4 and any other type use the a4/b4
			// deviation with its logarithm term, while A5B5 reuses the above-zero function with a4
			// and b4 as its a and b and with no W660_323, c or d.
			if (ohm < Rtp)
			{
				switch (this.LRType)
				{
					case SPRT_LR_Type.A4B4: result = RToTemperatureMinus(ohm, Rtp, a4, b4); break;
					case SPRT_LR_Type.A5B5: result = RToTemperatureAboveZero(ohm, Rtp, 0, a4, b4, 0, 0); break;
					default: result = RToTemperatureMinus(ohm, Rtp, this.a4, this.b4); break;
				}
			}
			else
				result = RToTemperatureAboveZero(ohm, Rtp, W660_323, a, b, c, d);

			if (double.IsNaN(result) || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result))
				return double.NaN;
			else
				return result;
		}

		public override double ConvertToTemperature(params double[] ohm)
		{
			// Only the first value is used; an empty array throws IndexOutOfRangeException.
			return ConvertToTemperature(ohm[0]);
		}

		/// <summary>
		/// 将温度转换为电阻值
		/// </summary>
		public override double ConvertToElectrical(double tempCelsius)
		{
			double result = double.NaN;
			// The temperature split here is 0 °C, while ConvertToTemperature splits resistance at
			// Rtp.
			if (tempCelsius >= 0)
			{
				result = TemperatureAboveZeroToR(tempCelsius, Rtp, W660_323, a, b, c, d);
			}
			else
			{
				// Each LRType picks the inverse of the low-range formula that ConvertToTemperature
				// uses for that type.
				switch (this.LRType)
				{
					case SPRT_LR_Type.A4B4: result = TemperatureMinusToR(tempCelsius, Rtp, a4, b4); break;
					case SPRT_LR_Type.A5B5: result = TemperatureAboveZeroToR(tempCelsius, Rtp, 0, a4, b4, 0, 0); break;
					default: result = TemperatureMinusToR(tempCelsius, Rtp, this.a4, this.b4); break;
				}
			}
			if (double.IsNaN(result) || double.IsNegativeInfinity(result) || double.IsPositiveInfinity(result))
				return double.NaN;
			else
				return result;
		}

		public override double ConvertToElectrical(params double[] tempWithUnit)
		{
			return ConvertToElectrical(tempWithUnit[0]);
		}
		#endregion
	}
}
