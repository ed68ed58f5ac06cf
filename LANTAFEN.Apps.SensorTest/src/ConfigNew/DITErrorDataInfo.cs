/*
 * Describes one tolerance class for temperature sensor testing: a category, a level, a mark and a
 * list of temperature breakpoints, with each gap between neighbouring breakpoints paired with an
 * error formula and a shorter display form of it. Instances can be built through the full
 * constructor or by setting properties after the parameterless one. The static fixedErrors table
 * supplies built-in thermocouple and RTD entries, all with an empty name and Removable false.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class DITErrorDataInfo
    {
        /// <summary>
        /// Breakpoints in ascending order. In every fixedErrors entry there is one more point than
        /// there are error strings, so segment i spans SegmentPoints[i] to SegmentPoints[i+1]; for
        /// example {0,1100,1600} gives the segments 0 to 1100 and 1100 to 1600.
        /// </summary>
        private double[] _segmentPoints;
        /// <summary>
        /// One formula per segment, always written as ± (a+b*|t|) °C with a constant and a factor
        /// on the absolute temperature, even when one of them is zero.
        /// </summary>
        private string[] _segmentErrorStrs;
        private TestSensorType _category;
        private string _level;
        private string _mark;
        private string _name;
        private bool _removable;
        

        public double[] SegmentPoints
        {
            get { return this._segmentPoints; }
            set { this._segmentPoints = value; }
        }

        public string[] SegmentErrorStrs
        {
            get { return this._segmentErrorStrs; }
            set { this._segmentErrorStrs = value; }
        }
        /// <summary>
        /// Starts as an empty array rather than null, unlike the other arrays, so an instance from
        /// the parameterless constructor still has a usable list here. In fixedErrors it holds the
        /// same formulas with a zero term dropped, e.g. ± (1.5+0*|t|) °C shown as ± (1.5) °C.
        /// </summary>
        string[] _displaysegmentErrorStrs = new string[0];
        public string[] DisplaysegmentErrorStrs
        {
            get { return this._displaysegmentErrorStrs; }
            set { this._displaysegmentErrorStrs = value; }
        }
        public TestSensorType Category
        {
            get { return this._category; }
            set { this._category = value; }
        }
        public string Level
        {
            get { return this._level; }
            set { this._level = value; }
        }
        /// <summary>
        /// One or more sensor letters joined by commas, such as S,R or K,N, or a label such as PRT
        /// or Cu.
        /// </summary>
        public string Mark
        {
            get { return this._mark; }
            set { this._mark = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public bool Removable
        {
            get { return this._removable; }
            set { this._removable = value; }
        }

        public DITErrorDataInfo()
        {

        }
        /// <summary>
        /// The array arguments are stored as references, not copied, so later changes to an array
        /// passed in show through this instance.
        /// </summary>
        public DITErrorDataInfo(string name,string level,string mark,TestSensorType category,bool removable,
              double[] segmentPoints,string[] segmentErrorStrs, string[] displaySegmentErrorStrs)
        {
            Name = name;
            Mark = mark;
            Removable = removable;
            Level = level;
            Category = category;
            SegmentPoints = segmentPoints;
            SegmentErrorStrs = segmentErrorStrs;
            DisplaysegmentErrorStrs = displaySegmentErrorStrs;
        } 

        /// <summary>
        /// Thermocouple (TC) entries by level Ⅰ, Ⅱ, Ⅲ and letter mark come first, then
        /// single-segment RTD entries. In two-segment TC entries the formulas meet near the middle
        /// breakpoint: for Ⅰ K,N, 0.004*375 = 1.5 equals the constant below 375, and for Ⅰ S,R,
        /// -2.3+0.003*1100 = 1.0 matches the 1 °C below 1100.
        /// </summary>
        internal static DITErrorDataInfo[] fixedErrors = new DITErrorDataInfo[]
        {
            new DITErrorDataInfo("","Ⅰ","S,R",TestSensorType.TC,false,new double[]{0,1100,1600},new string[] { "± (1+0*|t|) °C","± (-2.3+0.003*|t|) °C" },new string[] { "± (1) °C","± (-2.3+0.003*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","S,R",TestSensorType.TC,false,new double[]{0,600,1600},new string[] { "± (1.5+0*|t|) °C","± (0+0.0025*|t|) °C" }, new string[] { "± (1.5) °C","± (0.0025*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","B",TestSensorType.TC,false,new double[]{800,1700},new string[] { "± (0+0.0025*|t|) °C" },new string[] { "± (0.0025*|t|) °C" }),
            new DITErrorDataInfo("","Ⅲ","B",TestSensorType.TC,false,new double[]{800,1700},new string[] { "± (0+0.005*|t|) °C" },new string[] { "± (0.005*|t|) °C" }),
            new DITErrorDataInfo("","Ⅰ","K,N",TestSensorType.TC,false,new double[]{-40,375,1100},new string[] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" },new string[] { "± (1.5) °C","± (0.004*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","K,N",TestSensorType.TC,false,new double[]{-40,333,1300},new string[] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" },new string[] { "± (2.5) °C","± (0.0075*|t|) °C" }),
            new DITErrorDataInfo("","Ⅲ","K,N",TestSensorType.TC,false,new double[]{-200,-167,40},new string[] { "± (0+0.015*|t|) °C","± (2.5+0*|t|) °C" }, new string[] { "± (0.015*|t|) °C","± (2.5) °C" }),
            new DITErrorDataInfo("","Ⅰ","E",TestSensorType.TC,false,new double[]{-40,375,800},new string[] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" },new string[] { "± (1.5) °C","± (0.004*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","E",TestSensorType.TC,false,new double[]{-40,333,900},new string[] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" },new string[] { "± (2.5) °C","± (0.0075*|t|) °C" }),
            new DITErrorDataInfo("","Ⅰ","J",TestSensorType.TC,false,new double[]{-40,375,750},new string[] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" },new string[] { "± (1.5) °C","± (0.004*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","J",TestSensorType.TC,false,new double[]{-40,333,750},new string[] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" },new string[] { "± (2.5) °C","± (0.0075*|t|) °C" }),
            new DITErrorDataInfo("","Ⅰ","T",TestSensorType.TC,false,new double[]{-40,125,350},new string[] { "± (0.5+0*|t|) °C","± (0+0.004*|t|) °C" },new string[] { "± (0.5) °C","± (0.004*|t|) °C" }),
            new DITErrorDataInfo("","Ⅱ","T",TestSensorType.TC,false,new double[]{-40,133,350},new string[] { "± (1+0*|t|) °C","± (0+0.0075*|t|) °C" },new string[] { "± (1) °C","± (0.0075*|t|) °C" }),
            new DITErrorDataInfo("","Ⅲ","T",TestSensorType.TC,false,new double[]{-200,-67,40},new string[] { "± (0+0.015*|t|) °C","± (1+0*|t|) °C" }, new string[] { "± (0.015*|t|) °C","± (1) °C" }),
            new DITErrorDataInfo("","AA","PRT",TestSensorType.RTD,false,new double[]{-50,250},new string[] { "± (0.1+0.0017*|t|) °C" }, new string[] { "± (0.1+0.0017*|t|) °C" }),
            new DITErrorDataInfo("","A","PRT",TestSensorType.RTD,false,new double[]{-100,450},new string[] { "± (0.15+0.002*|t|) °C" }, new string[] { "± (0.15+0.002*|t|) °C" }),
            new DITErrorDataInfo("","B","PRT",TestSensorType.RTD,false,new double[]{-196,600},new string[] { "± (0.3+0.005*|t|) °C" }, new string[] { "± (0.3+0.005*|t|) °C" }),
            new DITErrorDataInfo("","C","PRT",TestSensorType.RTD,false,new double[]{-196,600},new string[] { "± (0.6+0.01*|t|) °C" }, new string[] { "± (0.6+0.01*|t|) °C" }),
            new DITErrorDataInfo("","Cu","Cu",TestSensorType.RTD,false,new double[]{-50,150},new string[] { "± (0.3+0.006*|t|) °C" },new string[] { "± (0.3+0.006*|t|) °C" }),
        };
    }
}
