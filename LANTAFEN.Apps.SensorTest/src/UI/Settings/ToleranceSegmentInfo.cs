/*
 * Represents one tolerance segment, made of a range [Low, High], a fixed error and a coefficient
 * on |t|. GetSegmentInfos builds the segments from a DITErrorDataInfo, and GetDisplayStr formats
 * one segment in the current system temperature unit.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using LANTAFEN.UI.Components;
using LANTAFEN.Resources;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using SelreFen.Application.Core;
using LANTAFEN.Core.Settings;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    /// <summary>
    /// 偏差段信息
    /// </summary>
    public class ToleranceSegmentInfo
    {
        public double Low
        {
            get { return _low; }
            set { _low = value; }
        }

        public double High
        {
            get { return _high; }
            set { _high = value; }
        }

        public double FixedError
        {
            get { return _fixed; }
            set { _fixed = value; }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        private double _low = 0;
        private double _high = 100;
        private double _fixed;
        private double _tolerance;

        public ToleranceSegmentInfo(double low, double high, double fix, double tolerance)
        {
            this.Low = low;
            this.High = high;
            this.FixedError = fix;
            this.Tolerance = tolerance;
        }

        public string GetDisplayStr()
        {
            TemperatureUnit tempUnit = SystemSettings.SystemTemperatureUnit;
            StringBuilder str = new StringBuilder();
            str.Append("± (");
            // Only FixedError goes through unit conversion; the Tolerance coefficient is printed
            // as stored.
            str.Append(TemperatureUnit.ConvertDiffFromCelsius(this.FixedError, tempUnit).ToString());

            // A zero coefficient drops the term, giving "± (X)" rather than "± (X+0*|t|)".
            if (Tolerance != 0)
                str.Append(string.Format("+{0}*|t|", Tolerance));

            str.Append(")");
            str.Append(tempUnit.Name);
            return str.ToString();
        }

        public static List<ToleranceSegmentInfo> GetSegmentInfos(DITErrorDataInfo errorInfo)
        {
            List<ToleranceSegmentInfo> list = new List<ToleranceSegmentInfo>();

            // Segment i spans SegmentPoints[i] to SegmentPoints[i+1], so there must be one more
            // point than error strings; points {-50, 0, 100} with two strings give [-50, 0] and
            // [0, 100], sharing the boundary 0.
            for (int i = 0; i < errorInfo.SegmentErrorStrs.Length; i++)
            {
                double fixError;
                double tolerance;
                // Splits each segment string into its fixed error and its |t| coefficient.
                TestErrorDataInfo.ConvertErrorStrToError(errorInfo.SegmentErrorStrs[i], out fixError, out tolerance);

                ToleranceSegmentInfo info = new ToleranceSegmentInfo(errorInfo.SegmentPoints[i], errorInfo.SegmentPoints[i + 1], fixError, tolerance);
                list.Add(info);
            }

            return list;
        }
    }
}
