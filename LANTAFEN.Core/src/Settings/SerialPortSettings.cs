/*
 * Serial port parameters backed by Serialport.config under StartupPath\Profiles\Config. The static
 * constructor loads baud rate, data bits, stop bits and parity into fields, which the getters
 * return. Each setter updates its field and writes it to the profile right away, even when the
 * value is unchanged. PortName is not cached: every read goes to the profile.
 */
using System;
using System.IO.Ports;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace LANTAFEN.Core.Settings
{
	/// <summary>
	/// 串口参数
	/// </summary>
	public static class SerialPortSettings
	{
		private const string SECTION = "SerialPort";

		/// <summary>
		/// Field initializers run before the static constructor body, so the profile already exists
		/// when the constructor reads from it.
		/// </summary>
		private static iProfile profile = new iProfile(string.Format(@"{0}\Profiles\Config\Serialport.config", Utility.StartupPath));

		/// <summary>
		/// Defaults of 9600 baud, 8 data bits, one stop bit and no parity apply if the profile
		/// lacks a key or parsing fails.
		/// </summary>
		private static int baudRate = 9600;
		private static int dataBits = 8;
		private static System.IO.Ports.StopBits stopBit = System.IO.Ports.StopBits.One;
		private static System.IO.Ports.Parity parity = System.IO.Ports.Parity.None;

		/// <summary>
		/// 串口名 (the remote-control link; under Mono the device path)
		/// </summary>
		public static string PortName
		{
			// Falls back to "COM1" when the key is absent.
			get { return SerialPortSettings.profile.GetValue(SerialPortSettings.SECTION, "PortName", "COM1"); }
		}

		/// <summary>
		/// 波特率
		/// </summary>
		public static int Baudrate
		{
			get { return SerialPortSettings.baudRate; }
			set {
				SerialPortSettings.baudRate = value;
				SerialPortSettings.profile.SetValue(SerialPortSettings.SECTION, "BaudRate", SerialPortSettings.baudRate);
			}
		}

		/// <summary>
		/// 数据位
		/// </summary>
		public static int DataBits {
			get { return SerialPortSettings.dataBits; }
			set 
			{
				SerialPortSettings.dataBits = value;
				// The key "Databits" must match the one the constructor reads.
				SerialPortSettings.profile.SetValue(SerialPortSettings.SECTION, "Databits", SerialPortSettings.dataBits);
			}
		}

		/// <summary>
		/// 停止位
		/// </summary>
		public static System.IO.Ports.StopBits StopBits
		{
			get { return SerialPortSettings.stopBit; }
			set
			{
				SerialPortSettings.stopBit = value;
				// Stored as the enum's integer value, so StopBits.One is written as 1, matching
				// the "1" default read back in the constructor.
				SerialPortSettings.profile.SetValue(SerialPortSettings.SECTION, "StopBits", (int)SerialPortSettings.stopBit);
			}
		}
		/// <summary>
		/// 校验位
		/// </summary>
		public static System.IO.Ports.Parity Parity
		{
			get { return SerialPortSettings.parity; }
			set
			{
				SerialPortSettings.parity = value;
				SerialPortSettings.profile.SetValue(SerialPortSettings.SECTION, "Parity", (int)SerialPortSettings.parity);
			}
		}

		/// <summary>
		/// 静态构造函数
		/// </summary>
		static SerialPortSettings()
		{
			// All four reads share one try: if one parse fails, that field and every later one
			// keep their defaults. For example, a non-numeric "Databits" leaves data bits, stop
			// bits and parity at 8, One and None, while baud rate keeps its loaded value.
			try
			{
				//设置默认值
				SerialPortSettings.baudRate = Int32.Parse(SerialPortSettings.profile.GetValue(SerialPortSettings.SECTION, "BaudRate", "9600"));
				SerialPortSettings.dataBits = Int32.Parse(SerialPortSettings.profile.GetValue(SerialPortSettings.SECTION, "Databits", "8"));
				SerialPortSettings.stopBit = (System.IO.Ports.StopBits)Int32.Parse(SerialPortSettings.profile.GetValue(SerialPortSettings.SECTION, "StopBits", "1"));
				// The integer is cast to Parity without range checking; 0 is Parity.None.
				SerialPortSettings.parity = (System.IO.Ports.Parity)Int32.Parse(SerialPortSettings.profile.GetValue(SerialPortSettings.SECTION, "Parity", "0"));
			}
			catch { }
		}
	}
}
