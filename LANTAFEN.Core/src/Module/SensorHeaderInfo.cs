/*
 * Protobuf contract for a sensor's header: identity, name, serial number, electrical parameter
 * type, factory calibration date and valid working days. Each property is backed by a field with a
 * default, so a message that omits a member leaves that default in place.
 */
using System;
using ProtoBuf;

namespace LANTAFEN.Core.Module
{
	/// <summary>
	/// 传感器协议头
	/// </summary>
	[ProtoContract()]
	public class SensorHeaderInfo
	{
		/// <summary>
		/// 传感器Id
		/// </summary>
		private Guid _Id = new Guid();
		/// <summary>
		/// The ProtoMember numbers 1 to 6 are the wire identity of each field; renumbering them
		/// makes previously serialized headers decode into the wrong properties.
		/// </summary>
		[ProtoMember(1)]
		public Guid Id { get { return _Id; } set { _Id = value; } }

		/// <summary>
		/// 名称
		/// </summary>
		private string _name = string.Empty;
		[ProtoMember(2)]
		public string Name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// SN
		/// </summary>
		private string _sn = string.Empty;
		[ProtoMember(3)]
		public string SN { get { return _sn; } set { _sn = value; } }

		/// <summary>
		/// 电参数类型
		/// </summary>
		private byte _electricalFunctionType = 0;
		[ProtoMember(4)]
		public byte ElectricalFunctionType { get { return _electricalFunctionType; } set { _electricalFunctionType = value; } }

		/// <summary>
		/// 出厂标定时间
		/// </summary>
		private DateTime _CalibrateDate = new DateTime();
		[ProtoMember(5)]
		public DateTime CalibrateDate { get { return _CalibrateDate; } set { _CalibrateDate = value; } }

		/// <summary>
		/// 有效工作天数
		/// </summary>
		private int _indateDays = 0;
		/// <summary>
		/// A plain count of days; the code does not tie it to CalibrateDate.
		/// </summary>
		[ProtoMember(6)]
		public int IndateDays { get { return _indateDays; } set { _indateDays = value; } }
	}
}
