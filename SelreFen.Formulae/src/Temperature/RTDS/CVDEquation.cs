/*
 * Models a resistance thermometer by the Callendar–Van Dusen equation R = R0·(1 + A·T + B·T² +
 * C·(T − 100)·T³), with T in Celsius. Temperature to resistance evaluates this directly;
 * resistance to temperature solves the quadratic in closed form when r is at or above R0, and
 * otherwise runs Newton's method from 0 °C with the equation and its derivative. EMin and EMax are
 * read by converting TMin and TMax, and an exception in either conversion is returned as NaN. A
 * bisection solver and the Newton solver share the class-wide ErrorTol.
 */
using System;
using ProtoBuf;

namespace SelreFen.Formulae.Temperature.RTDS
{
	/// <summary>
	/// CVD方程定义温度和电阻的数学关系，初始化必须有R0，除此之外，需要CVD方程中的A，B，C参数。
	/// 在套管式的ＲＴＤ中，一般出厂自带的ＲＴＤ才存在CVD值，用户扩展的话，不存在CVD值。
	/// </summary>
	[ProtoContract]
	public class CVDEquation : RTD
	{
		#region Protected Members
		private double coefficientA;
		private double coefficientB;
		private double coefficientC;

		#endregion

		#region Public Properties 
		public static double ErrorTol
		{
			// A zero or negative tolerance reads as 1e-9; the value is shared by every instance.
			get { return errorTol > 0 ? errorTol : 1e-9; }
			set { errorTol = value; }
		}

		/// <summary>
		/// CVD方程的A参数
		/// </summary>
		public double A
		{
			get { return coefficientA; }
			protected set { coefficientA = value; }
		}

		/// <summary>
		/// CVD方程的B参数
		/// </summary>
		public double B
		{
			get { return coefficientB; }
			protected set { coefficientB = value; }
		}

		/// <summary>
		/// CVD方程的C参数，当<code>TMin</code>为正方， C参数为0.
		/// </summary>
		public double C
		{
			get { return coefficientC; }
			protected set { coefficientC = value; }
		}

		public override double EMin
		{
			// Recomputed on each read, so it follows the current R0, A, B and C rather than a
			// stored bound.
			get { return ConvertToElectrical(TMin); }
		}

		public override double EMax
		{
			get { return ConvertToElectrical(TMax); }
		}

		#endregion

		#region Constructors

		public CVDEquation(string id, string sn, string name, string officalName, int temperatureUnitId, double r0, double a, double b, double c, double eMin, double eMax, double tMin, double tMax) :
			base(id, sn, name, officalName, temperatureUnitId, r0, eMin, eMax, tMin, tMax)
		{			
			A = a; B = b; C = c;
		}

		/// <summary>
		/// 通过将A,B，C值传递给rtd.A,rtd.B,rtd.C属性，
		/// EMin与EMax属性值为：TMin+1度与TMax-1度的电阻值
		/// FullScalse of Temperture is -200-850;
		/// </summary>
		public CVDEquation(string id, string sn, string name, double r0, double a, double b, double c)
			: base(id, sn, name, name, (int)PhysicalUnit.Celsius, r0, 0, 10000, -200, 850)
		{
			A = a; B = b; C = c;
			// The bounds come from one degree inside the -200 to 850 span, that is -199 and 849
			// °C; a non-finite result keeps 0 or 10000 ohm.
			var tempEMin = ConvertToElectrical(TMin + 1);
			EMin = double.IsNaN(tempEMin) || double.IsInfinity(tempEMin) ? 0 : tempEMin;
			var tempEMax = ConvertToElectrical(TMax - 1);
			EMax = double.IsNaN(tempEMax) || double.IsInfinity(tempEMax) ? 10000 : tempEMax;
		}

		#endregion


		public override bool Equals(object obj)
		{
			CVDEquation other = obj as CVDEquation;
			if (obj == this) return true;
			else if (other != null)
			{
				// R0 is compared after scaling by 1e6 and truncating to int, so 100.0000001 and
				// 100.0000009 both become 100000000 and count as equal; A, B and C must match
				// exactly, and Name ignores case.
				return string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase) && (int)(R0 * Math.Pow(10,6)) == (int)(other.R0 * Math.Pow(10, 6))
					&& object.Equals(A, other.A)
					&& object.Equals(B, other.B)
					&& object.Equals(C, other.C);
			}
			else
				return false;
		}

		/// <summary>
		/// R to Temperature
		/// </summary>
		public override double ConvertToTemperature(double ohm)
		{
			try
			{
				// Any exception inside the solver is reported as NaN.
				double result = Pt_RtoTemp(ohm);
				return result;
			}
			catch
			{
				return double.NaN;
			}
		}

		public override double ConvertToTemperature(params double[] ohm)
		{
			return ConvertToTemperature(ohm[0]);
		}

		/// <summary>
		/// tmpCeisus to R
		/// </summary>
		public override double ConvertToElectrical(double celsius)
		{
			try
			{
				double t = celsius;

				return Pt_TtoR(t, R0, A, B, C);
			}
			catch { return double.NaN; }
		}

		public override double ConvertToElectrical(params double[] celsius)
		{
			return ConvertToElectrical(celsius[0]);
		}

		private double Pt_RtoTemp(double r)
		{
			if (double.IsNaN(r) || double.IsNegativeInfinity(r) || double.IsPositiveInfinity(r))
				return r;
			if (r >= R0)//正温度范围
			{
				double T;
				// Above R0 the C term is left out, which leaves B·T² + A·T + (1 − r/R0) = 0, and
				// the root with +sqrt is taken. Example: r equal to R0 makes judge A², so T = (|A|
				// − A)/(2B), which is 0 for a positive A. A negative discriminant yields positive
				// infinity.
				double judge = A * A - 4 * B * (1 - r / R0);
				if (judge >= 0)
				{
					T = (Math.Sqrt(judge) - A) / (2 * B);
				}
				else
				{
					T = double.PositiveInfinity;
				}
				return T;
			}
			else//负温度范围
			{
				// The resistance at -205 °C is the lower limit: a resistance below it, or an R0
				// not above it, gives negative infinity without iterating.
				var temp = Pt_TtoR(-205, R0, A, B, C);
				if (R0 <= temp || r < temp) return double.NegativeInfinity;
				else
				{
					int k = 0;//记录完成迭代的次数
					var fun = new Func<double, double, double>(GetCVDFunRaw);
					// Newton's method starts at 0 °C with at most 50 steps; the step count in k is
					// not used.
					var result = GetRoot(fun, r, GetCVDRDerivativeFun, 0, 50, ErrorTol, out k);
					return result;
				}
			}
		}

		private double GetCVDFunRaw(double T, double r)
		{
			// Residual R(T) − r, which is zero at the wanted temperature.
			return -r + R0 * (1 + A * T + B * T * T + C * (T - 100) * T * T * T);
		}
		private double GetCVDRDerivativeFun(double T)
		{
			return GetCVDRDerivativeFunRaw(T, R0, A, B, C);
		}

		private static double GetCVDRDerivativeFunRaw(double T, double R0, double A, double B, double C)
		{
			// Derivative of the equation in T; the term C·(T − 100)·T³ differentiates to C·(4T³ −
			// 300T²).
			return R0 * (A + 2 * B * T - 300 * C * T * T + 4 * C * T * T * T);
		}
		#region 统一方法组
		/// <summary>
		/// 一元方程求根：二分法
		/// </summary>
		public static double GetRoot(Func<double, double> fun, double a, double b, int n, double tol, out int k)
		{
			// Bisection needs fun(a) and fun(b) of opposite sign and returns NaN otherwise; with n
			// below 1 the loop never runs and NaN is returned as well.
			k = 0;
			double fa = fun(a);
			double fb = fun(b);

			if (fa * fb < 0)
			{
				double p_nPlusOne = double.NaN;
				k = 1;
				while (k <= n)
				{
					p_nPlusOne = (a + b) / 2.0;
					double fp_nPlusOne = fun(p_nPlusOne);
					// Stops on an exact zero or when the half-width falls below tol and returns
					// that midpoint; after n halvings it returns the last midpoint.
					if (fp_nPlusOne == 0 || (b - a) / 2 < tol)
					{
						break;
					}
					if (fa * fp_nPlusOne < 0)
						b = p_nPlusOne;
					else
						a = p_nPlusOne;

					Console.WriteLine(string.Format("k = {0}, a = {1}, b = {2}", k, a, b));
					k++;
				}
				return p_nPlusOne;
			}
			else
				return double.NaN;
		}
		
        /// <summary>
        /// 通过牛顿-拉弗森方法不断迭代，求出在给定精度范围下的温度，不一定会收敛到预定值
        /// </summary>
		public static double GetRoot(Func<double, double, double> fun, double r, Func<double, double> derivativeFun, double p0, int n, double tol, out int k)
		{
			// Returns the new iterate once a step is shorter than tol, NaN as soon as an iterate
			// is not finite, and the last iterate after n steps even if it never converged.
			k = 0;
			double p_np1 = p0;
			k = 1;
			while (k <= n)
			{
				p_np1 = p0 - fun(p0, r) / derivativeFun(p0);
				if (Math.Abs(p0 - p_np1) < tol)
				{
					break;
				}
				p0 = p_np1;

				if (double.IsNaN(p_np1) || double.IsInfinity(p_np1))
					return double.NaN;
				k++;
			}
			return p_np1;
		}

		#endregion
		#region DoubleValues
		/// <summary>
		/// Backing field for ErrorTol, separate from the tolerance in the SPRT classes.
		/// </summary>
		static double errorTol = 1e-9;
		#endregion
	}
}
