/*
 * Holds the host's maximum volume in memory and persists it to the LANTAFEN.Configuration.Host
 * profile under the "System" section. The static constructor loads the stored value; the setter
 * writes back only on change.
 */
using System;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace LANTAFEN.Core.Settings
{
	/// <summary>
	/// TAU配置信息
	/// </summary>
	public class LANTAFENConfiguration
	{
		/// <summary>
		/// TAU最大音量
		/// </summary>
		private const UInt16 VOLUME_MAX_DEFAULT = 39321;//60%

		/// <summary>
		/// 配置文件
		/// </summary>
		private static iProfile _profile = null;

		/// <summary>
		/// 系统配置项
		/// </summary>
		private static readonly string SystemConfiguratoinSection = "System";

		/// <summary>
		/// LANTAFEN.Configuration.Host配置文件
		/// </summary>
		private static iProfile Profile
		{
			get
			{
				// Created lazily on first access to the profile.
				if (_profile == null)
					_profile = new iProfile(string.Format(@"{0}\Profiles\LANTAFEN.Configuration.Host", Utility.StartupPath));

				return _profile;
			}
		}

		/// <summary>
		/// TAU主机最大音量
		/// </summary>
		private static UInt16 _VolumeMax = VOLUME_MAX_DEFAULT;
		/// <summary>
		/// TAU主机最大音量
		/// </summary>
		public static UInt16 VolumeMax
		{
			get { return _VolumeMax; }
			set {
				// Assigning the same value does not rewrite the profile.
				if (_VolumeMax != value)
				{
					_VolumeMax = value;
					Profile.SetValue(SystemConfiguratoinSection, "VolumeMax", _VolumeMax);
				}
			}
		}

		/// <summary>
		/// 静态构造函数
		/// </summary>
		static LANTAFENConfiguration()
		{
			// A value that is not a number, or falls outside 0 to 65535 (for example "70000"),
			// makes UInt16.Parse throw; the exception is swallowed and the default stays.
			try
			{
				//设置默认值
				_VolumeMax = UInt16.Parse(Profile.GetValue(SystemConfiguratoinSection, "VolumeMax", VOLUME_MAX_DEFAULT.ToString()));
			}
			catch { }
		}
	}
}
