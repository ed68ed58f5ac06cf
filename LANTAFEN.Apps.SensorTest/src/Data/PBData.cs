/*
 * Holds protobuf-serializable copies of DataCell arrays. PBData wraps an array of DataCellPB. Its
 * array constructor copies each cell's Celsius temperature, electrical value and
 * reference-junction temperature, keeping them under fixed member numbers 1 to 3. The
 * parameterless constructors are there for deserialization.
 */
using System;
using System.Linq;
using ProtoBuf;

namespace LANTAFEN.Apps.SensorTest.Data
{
    /// <summary>
    /// Protobuf 协议格式的数据
    /// </summary>
    [ProtoContract]
    public class PBData
    {
        private DataCellPB[] _data;
        /// <summary>
        /// 数据
        /// </summary>
        [ProtoMember(1)]
        public DataCellPB[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// This leaves Data null until it is set, for example by the deserializer.
        /// </summary>
        public PBData() { }

        public PBData(DataCell[] data)
        {
            // One DataCellPB is created per source cell, in the same order, so the indexes of the
            // two arrays match.
            int count = data.Count();
            this.Data = new DataCellPB[count];

            for (int i = 0; i < count; i++)
                this.Data[i] = new DataCellPB(data[i]);
        }
    }

    /// <summary>
    /// Protobuf 协议格式的单个数据
    /// </summary>
    [ProtoContract]
    public class DataCellPB
    {
        /// <summary>
        /// 温度值，单位：摄氏度
        /// </summary>
        [ProtoMember(1)]
        public double TempValueCelsius { get; set; }
        /// <summary>
        /// 电值大小
        /// </summary>
        [ProtoMember(2)]
        public double ElectricalValue { get; set; }
        /// <summary>
        /// 参考端温度值，单位：摄氏度
        /// </summary>
        [ProtoMember(3)]
        public double CJCValueCelsius { get; set; }
        public DataCellPB() { }

        /// <summary>
        /// Each of the three values is copied across unchanged, so a round trip keeps the numbers
        /// exact.
        /// </summary>
        public DataCellPB(DataCell data)
        {
            this.TempValueCelsius = data.TempValueCelsius;
            this.ElectricalValue = data.ElectricalValue;
            this.CJCValueCelsius = data.CJCValueCelsius;
        }
    }
}
