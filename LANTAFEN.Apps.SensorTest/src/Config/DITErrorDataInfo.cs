/*
 * Holds sensor error-limit records. Each record pairs a list of temperature segment points with
 * one error-expression string per segment and a second set of strings meant for display, plus a
 * grade, a letter mark, a sensor category and a removable flag. The class is a plain mutable data
 * holder: every property only reads or writes its backing field, and nothing here evaluates or
 * checks the data. A static table, fixedErrors, at the end defines 19 built-in records, all with
 * an empty Name and Removable set to false, and its declared length of 19 must equal the number of
 * initializers or the compiler rejects it. Because that table is static and every property has a
 * public setter, a change to one of its entries is seen by every user of the table.
 */
namespace LANTAFEN.Apps.SensorTest.Config
{
    /// <summary>
    /// 温度传感器误差数据记录（来源：JJG 205-2005  数字显示温度指示仪检定规程/热导线规检定方法的技术标准_中华人民共和国国家计量检定规程）
    /// </summary>
    public class DITErrorDataInfo
    {
        /// <summary>
        /// Leaves SegmentPoints and SegmentErrorStrs null, while DisplaysegmentErrorStrs starts as
        /// an empty array from its field initializer, so a record built this way needs the first
        /// two set before their elements are read.
        /// </summary>
        public DITErrorDataInfo()
        {
            
        }
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="name">分度号</param>
        /// <param name="level">精确度等级</param>
        /// <param name="mark">字母标识 故名</param>
        /// <param name="category">传感器类型 电压 / 热电阻</param>
        /// <param name="removable">是否可移除</param>
        /// <param name="segmentPoints">参数</param>
        /// <param name="segmentErrorStrs">表达式</param>
        /// <param name="displaySegmentErrorStrs">表达式显示</param>
        public DITErrorDataInfo(string name, string level, string mark, Enum.TestSensorType category, bool removable, double[] segmentPoints, string[] segmentErrorStrs, string[] displaySegmentErrorStrs)
        {
            // No argument is checked: nulls, empty strings and arrays of mismatched lengths are
            // all stored exactly as given.
            this.Name = name;
            this.Mark = mark;
            this.Removable = removable;

            Level = level;
            Category = category;
            // Arrays are stored by reference, not copied, so later edits to the caller's array
            // also change this record; the same holds for the two string arrays below.
            SegmentPoints = segmentPoints;
            SegmentErrorStrs = segmentErrorStrs;
            // Replaces the empty array set by the field initializer, which runs before this
            // constructor body; passing null here leaves the property null.
            DisplaysegmentErrorStrs = displaySegmentErrorStrs;
        }
        
        /// <summary>
        /// 分段值
        /// </summary>
        double[] _segmentPoints = null;
        /// <summary>
        /// 分段值
        /// </summary>
        public double[] SegmentPoints
        {
            // In the fixed table each record has exactly one more point than it has expression
            // strings, so consecutive points mark the range of each string. For example, entry 0
            // has the points 0, 1100 and 1600 and two strings: the first covers 0 to 1100 and the
            // second covers 1100 to 1600.
            get { return _segmentPoints; }
            set { _segmentPoints = value; }
        }
        /// <summary>
        /// 表达式
        /// </summary>
        string[] _segmentErrorStrs = null;
        /// <summary>
        /// 表达式
        /// </summary>
        public string[] SegmentErrorStrs
        {
            // Expressions are kept as text in the form "± (a+b*|t|) °C", with both the constant
            // and the |t| factor written out even when zero. Example: entry 0's second string,
            // read as written at t = 1300, gives ±(−2.3 + 0.003×1300) = ±1.6 °C. The strings
            // follow the order of the points, so in entries 6 and 13, which start at −200, the
            // proportional term comes first.
            get { return _segmentErrorStrs; }
            set { _segmentErrorStrs = value; }
        }
        /// <summary>
        /// 表达式显示
        /// </summary>
        public string[] DisplaysegmentErrorStrs
        {
            // Holds the same limits in shorter form with zero terms dropped, so "± (1.5+0*|t|) °C"
            // appears as "± (1.5) °C". For the PRT and Cu records the two arrays hold identical
            // text.
            get { return _displaysegmentErrorStrs; }
            set { _displaysegmentErrorStrs = value; }
        }

        /// <summary>
        ///  1基础 分度号类型电压 / 电阻
        /// </summary>
        LANTAFEN.Apps.SensorTest.Enum.TestSensorType _category;
        /// <summary>
        /// 1基础 分度号类型电压 / 电阻
        /// </summary>
        public LANTAFEN.Apps.SensorTest.Enum.TestSensorType Category
        {
            // In the fixed table this is TC for entries 0 to 13 and RTD for entries 14 to 18.
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// 1精确度等级
        /// </summary>
        string _level;
        /// <summary>
        /// 1精确度等级
        /// </summary>
        public string Level
        {
            // Kept as text rather than a number because the values include the Roman numerals Ⅰ to
            // Ⅲ as well as AA, A, B, C and Cu.
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// 1字母标识 故名
        /// </summary>
        string _mark;
        /// <summary>
        /// 1字母标识 故名
        /// </summary>
        public string Mark
        {
            // One record can cover several letters at once, written comma-separated as "S,R" or
            // "K,N", so the value is not always a single letter.
            get { return _mark; }
            set { _mark = value; }
        }
        /// <summary>
        /// 1分度号
        /// </summary>
        string _name;
        /// <summary>
        /// 1分度号
        /// </summary>
        public string Name
        {
            // Every fixed-table record passes an empty string here.
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 允许被增加删除为 true
        /// 错误分度号为 false;
        /// </summary>
        bool _removable;
        /// <summary>
        /// 允许被增加删除为 true
        /// 错误分度号为 false;
        /// </summary>
        public bool Removable
        {
            // All 19 fixed-table records set this to false.
            get { return _removable; }
            set { _removable = value; }
        }
        /// <summary>
        /// This field is declared after the property that uses it, but as an instance field
        /// initializer it runs before any constructor body. A record built with the parameterless
        /// constructor therefore reads an empty array here rather than null.
        /// </summary>
        string[] _displaysegmentErrorStrs = new string[0];

        /// <summary>
        ///  所有固定检测种类列于此。
        /// </summary>
        internal static DITErrorDataInfo[] fixedErrors = new DITErrorDataInfo[19] {
                // 传感器检测种类定义
                new DITErrorDataInfo("","Ⅰ","S,R",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] { 0, 1100, 1600 }
                    /*(i)segmentErrorStrs*/    ,new string[2] { "± (1+0*|t|) °C", "± (-2.3+0.003*|t|) °C" }
                    /*(ii)segmentErrorStrs*/,new string[2] { "± (1) °C", "± (-2.3+0.003*|t|) °C" } ),//0
                new DITErrorDataInfo("","Ⅱ","S,R",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] { 0, 600, 1600 }
                    /*(i)segmentErrorStrs*/    ,new string[2] { "± (1.5+0*|t|) °C", "± (0+0.0025*|t|) °C" }
                    /*(ii)segmentErrorStrs*/    ,new string[2] { "± (1.5) °C", "± (0.0025*|t|) °C" }),//1
                new DITErrorDataInfo("","Ⅱ","B",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[2] {  800,1700 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0+0.0025*|t|) °C"}
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.0025*|t|) °C" }),//2
                new DITErrorDataInfo("","Ⅲ","B",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[2] {  800,  1700 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0+0.005*|t|) °C" }
                    /*displaysegmentErrorStrs*/     ,new string[1] { "± (0.005*|t|) °C" }),//3
                new DITErrorDataInfo("","Ⅰ","K,N",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] { -40, 375, 1100 }
                    /*(i)segmentErrorStrs*/    ,new string[2] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" }
                    /*(ii)segmentErrorStrs*/    ,new string[2] { "± (1.5) °C","± (0.004*|t|) °C" }),//4
                new DITErrorDataInfo("","Ⅱ","K,N",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/   ,new double[3] { -40, 333, 1300 }
                    /*(i)segmentErrorStrs*/    ,new string[2] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" }
                    /*(ii)segmentErrorStrs*/    ,new string[2] { "± (2.5) °C","± (0.0075*|t|) °C" }),//5
                new DITErrorDataInfo("","Ⅲ","K,N",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] { -200,-167,40 }
                    /*(i)segmentErrorStrs*/    ,new string[2] { "± (0+0.015*|t|) °C","± (2.5+0*|t|) °C" }
                    /*(ii)segmentErrorStrs*/    ,new string[2] { "± (0.015*|t|) °C","± (2.5) °C" }),//6
                new DITErrorDataInfo("","Ⅰ","E",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,375,800 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (1.5) °C","± (0.004*|t|) °C" }),//7
                new DITErrorDataInfo("","Ⅱ","E",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,333,900 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (2.5) °C","± (0.0075*|t|) °C" }),//8
                new DITErrorDataInfo("","Ⅰ","J",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,375,750 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (1.5+0*|t|) °C","± (0+0.004*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (1.5) °C","± (0.004*|t|) °C" }),//9
                new DITErrorDataInfo("","Ⅱ","J",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,333,750 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (2.5+0*|t|) °C","± (0+0.0075*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (2.5) °C","± (0.0075*|t|) °C" }),//10
                new DITErrorDataInfo("","Ⅰ","T",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,125,350 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (0.5+0*|t|) °C","± (0+0.004*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (0.5) °C","± (0.004*|t|) °C" }),//11
                new DITErrorDataInfo("","Ⅱ","T",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -40,133,350 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (1+0*|t|) °C","± (0+0.0075*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (1) °C","± (0.0075*|t|) °C" }),//12
                new DITErrorDataInfo("","Ⅲ","T",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.TC,false
                    /*segmentPoints*/    ,new double[3] {  -200,-67,40 }
                    /*segmentErrorStrs*/    ,new string[2] { "± (0+0.015*|t|) °C","± (1+0*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[2] { "± (0.015*|t|) °C","± (1) °C" }),//13
                new DITErrorDataInfo("","AA","PRT",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD,false
                    /*segmentPoints*/    ,new double[2] {  -50,250 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0.1+0.0017*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.1+0.0017*|t|) °C" }),//14
                new DITErrorDataInfo("","A","PRT",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD,false
                    /*segmentPoints*/    ,new double[2] {  -100,450 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0.15+0.002*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.15+0.002*|t|) °C" }),//15
                new DITErrorDataInfo("","B","PRT",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD,false
                    /*segmentPoints*/    ,new double[2] {  -196,600 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0.3+0.005*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.3+0.005*|t|) °C" }),//16
                new DITErrorDataInfo("","C","PRT",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD,false
                    /*segmentPoints*/    ,new double[2] {  -196,600 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0.6+0.01*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.6+0.01*|t|) °C" }),//17
                new DITErrorDataInfo("","Cu","Cu",LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD,false
                    /*segmentPoints*/    ,new double[2] {  -50,150 }
                    /*segmentErrorStrs*/    ,new string[1] { "± (0.3+0.006*|t|) °C" }
                    /*displaysegmentErrorStrs*/    ,new string[1] { "± (0.3+0.006*|t|) °C" })//18
            };
    }
}
