/*
 * Holds a point of two doubles whose comparison operators and CompareTo look only at Y, so points
 * compare and sort by Y alone and X is ignored.
 */
using System;

namespace LANTAFEN.Apps.SensorTest
{
    public struct DPoint : IComparable
    {
        private double x;
        private double y;

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }


        public DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        #region override == !=
        public static bool operator ==(DPoint d1, DPoint d2)
        {
            // Equal when the Y values differ by less than 0.000001; for example, Y values of 1.0
            // and 1.0000005 count as equal whatever their X.
            return Math.Abs(d1.Y - d2.Y) < 0.000001;
        }
        public static bool operator !=(DPoint d1, DPoint d2)
        {
            return !(d1 == d2);
        }
        #endregion


        #region override > < >= <=
        public static bool operator >(DPoint d1, DPoint d2)
        {
            return d1.Y > d2.Y;
        }
        public static bool operator <(DPoint d1, DPoint d2)
        {
            return d1.Y < d2.Y;
        }
        public static bool operator >=(DPoint d1, DPoint d2)
        {
            return d1.Y >= d2.Y;
        }
        public static bool operator <=(DPoint d1, DPoint d2)
        {
            return d1.Y <= d2.Y;
        }
        #endregion

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Orders by Y through the &lt; and &gt; operators, which compare exactly, so Y values
        /// within the == tolerance but not identical still give -1 or 1.
        /// </summary>
        public int CompareTo(object obj)
        {

            if (obj is DPoint)
            {
                DPoint newObj = (DPoint)obj;
                if (this < newObj) return -1;
                else if (this > newObj) return 1;
                else return 0;
            }
            else
            {
                // Any argument that is not a DPoint, null included, makes this point sort first.
                return -1;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
