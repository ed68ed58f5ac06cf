/*
 * Holds one segment of a thermocouple polynomial: its range limits and its coefficient array in
 * ascending powers. The range and coefficients are marked for protobuf-net serialization as fields
 * 1 to 3.
 */
using ProtoBuf;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// 热电偶多项式分段
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class PolynomSegment
    {
        /// <summary>
        /// 热电偶系数最大个数
        /// </summary>
        public readonly static int CoefficientMaxCount = 10;

        /// <summary>
        /// 热电偶量化毫伏电压下限
        /// </summary>
        private double _rangeLow = 0.0;
        /// <summary>
        /// Field numbers 1 to 3 fix the serialized layout, so changing them makes data already
        /// written unreadable as these members.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public double RangeLow
        {
            get
            {
                return this._rangeLow;
            }
            set
            {
                this._rangeLow = value;
            }
        }
        /// <summary>
        /// 热电偶输出的毫伏数上限
        /// </summary>
        private double _rangeHigh = 0.0;
        [ProtoBuf.ProtoMember(2)]
        public double RangeHigh
        {
            get
            {
                return this._rangeHigh;
            }
            set
            {
                this._rangeHigh = value;
            }
        }

        /// <summary>
        /// 热电偶输出的毫伏数下限对应的热电动势(EMF)
        /// </summary>
        internal double EmfRangeLow
        {
            // EmfRangeLow and EmfRangeHigh carry no ProtoMember attribute, so they are not
            // serialized and read back as 0 after deserialization.
            set;
            get;
        }

        /// <summary>
        /// 热电偶输出的毫伏数上限对应的热电动势(EMF)
        /// </summary>
        internal double EmfRangeHigh
        {
            set;
            get;
        }

        /// <summary>
        /// 热电偶的次方系数数组(按照NIST提供的文档热电偶系数c0开始计算，0次幂到N次幂)
        /// </summary>
        double[] _polynomialCoefficient = new double[0];
        /// <summary>
        /// Leaves both range limits at 0 and the coefficient array empty.
        /// </summary>
        public PolynomSegment()
        {
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="rangeLow"></param>
        /// <param name="rangeHigh"></param>
        public PolynomSegment(double rangeLow, double rangeHigh)
        {
            this.RangeHigh = rangeHigh;
            this.RangeLow = rangeLow;
            // Ten zeroed slots hold coefficients c0 to c9, to be filled in later.
            this.PolynomialCoefficient = new double[CoefficientMaxCount];//为了在添加热电偶系数时使用，最大10个系数
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="rangeLow"></param>
        /// <param name="rangeHigh"></param>
        /// <param name="parameters"></param>
        public PolynomSegment(double rangeLow, double rangeHigh, double[] parameters)
        {
            this.RangeHigh = rangeHigh;
            this.RangeLow = rangeLow;
            // The caller's array is stored as given, so later changes to it show through this
            // segment.
            this.PolynomialCoefficient = parameters;
        }
        /// <summary>
        /// 复制当前对象实例
        /// </summary>
        public PolynomSegment Clone()
        {
            // Clone copies the coefficient array, so the clone and the original never share it.
            double[] Coefficient = new double[PolynomialCoefficient.Length];
            System.Array.Copy(PolynomialCoefficient, Coefficient, Coefficient.Length);
            PolynomSegment _P = new PolynomSegment(RangeLow, RangeHigh, Coefficient);
            return _P;
        }
        /// <summary>
        /// 热电偶的次方系数数组(按照NIST提供的文档热电偶系数c0开始计算，0次幂到N次幂)
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public double[] PolynomialCoefficient
        {
            get
            {
                return this._polynomialCoefficient;
            }
            set
            {
                this._polynomialCoefficient = value;
            }
        }


    }
}
