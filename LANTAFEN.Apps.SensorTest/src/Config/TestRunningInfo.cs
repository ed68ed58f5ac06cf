/*
 * Holds the run settings for one sensor test: loop count, sample order and scan count, plus a
 * reading count derived from the first two that is left out of JSON. The sensor-type constructor
 * chooses defaults per sensor kind, and Clone copies the three stored settings into a new
 * instance.
 */
using System;
using Newtonsoft.Json;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class TestRunningInfo
    {
        #region 属性

        /// <summary>
        /// 循环次数
        /// </summary>
        public ushort LoopCount
        {
            get { return _loopCount; }
            set { _loopCount = value; }
        }

        /// <summary>
        /// Not serialized because it is computed on each read: Bidirectional doubles the loop count
        /// (LoopCount 3 gives 6 readings), while Linear returns it unchanged. The product is an int
        /// cast back to ushort, so a LoopCount above 32767 wraps to a smaller value.
        /// </summary>
        [JsonIgnore]
        public ushort ReadingCount
        {
            get
            {
                if (SampleOrder == OrderType.Bidirectional)
                    return (ushort)(2 * LoopCount);
                else
                    return LoopCount;
            }
        }

        /// <summary>
        /// 测温顺序
        /// </summary>

        public OrderType SampleOrder
        {
            get { return _sampleOrder; }
            set { _sampleOrder = value; }
        }

        /// <summary>
        /// 扫描次数
        /// </summary>

        public ushort ScanCount
        {
            get { return _scanCount; }
            set { _scanCount = value; }
        }

        #endregion

        #region 构造函数

        public TestRunningInfo() { }

        /// <summary>
        /// Types not listed keep the field defaults of LoopCount 1 and Bidirectional. RTD and
        /// Combination also keep LoopCount 1. ScanCount stays 1 for every type.
        /// </summary>
        public TestRunningInfo(Enum.TestSensorType sensorType)
        {
            switch (sensorType)
            {
                case Enum.TestSensorType.RTD:
                case Enum.TestSensorType.Combination:
                    SampleOrder = OrderType.Bidirectional;
                    break;
                case Enum.TestSensorType.SPRT:
                    LoopCount = 1;
                    SampleOrder = OrderType.Linear;
                    break;
                case Enum.TestSensorType.TC:
                case Enum.TestSensorType.StandardTC:
                    LoopCount = 2;
                    SampleOrder = OrderType.Bidirectional;
                    break;
                case Enum.TestSensorType.Thermistor:
                    SampleOrder = OrderType.Bidirectional;
                    LoopCount = 2;
                    break;
                case Enum.TestSensorType.Transmitter:
                    SampleOrder = OrderType.Bidirectional;
                    LoopCount = 3;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// ReadingCount needs no copying because it follows from the copied LoopCount and
        /// SampleOrder. All three values are value types, so the clone shares no state with this
        /// instance.
        /// </summary>
        public TestRunningInfo Clone()
        {
            TestRunningInfo info = new TestRunningInfo()
            {
                LoopCount = this.LoopCount,
                SampleOrder = this.SampleOrder,
                ScanCount = this.ScanCount
            };
            return info;
        }
        #endregion
        #region 字段
        /// <summary>
        /// These starting values hold for both constructors. The sensor-type constructor overrides
        /// them only for the types its switch lists.
        /// </summary>
        ushort _loopCount = 1;
        OrderType _sampleOrder = OrderType.Bidirectional;
        ushort _scanCount = 1;
        #endregion
    }
}
