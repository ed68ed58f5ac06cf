/*
 * Keeps the Bluetooth "IsOpened" flag in memory and persists it to the BT.Config profile under
 * StartupPath\Profiles\Config. The static constructor loads the flag once, unless running at
 * design time. The setter writes through to the profile only when the value changes.
 * FactoryRestore removes the stored key.
 */
using System;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.Application.Core;

namespace LANTAFEN.Core.Configs.Settings
{
	public class BTSettingProfile
	{
		/// <summary>
		/// 蓝牙配置
		/// </summary>
		private static iProfile _profile = null;

		/// <summary>
		/// 蓝牙打开关系
		/// </summary>
		private static readonly string Section = "BT";
		

		/// <summary>
		/// 蓝牙配置
		/// </summary>
		private static iProfile Profile
		{
			get {
				// The profile object is created on first use, so nothing touches the file until a
				// setting is read or written.
				if (_profile == null)
				{
					_profile = new iProfile(string.Format(@"{0}\Profiles\Config\BT.Config", Utility.StartupPath));
				}

				return _profile;
			}
		}

		private static bool _IsOpened = false;
		public static bool IsOpened
		{
			get { return _IsOpened; }
			set {
				// Unchanged assignments skip the profile write.
				if (_IsOpened != value)
				{
					_IsOpened = value;
					Profile.SetValue(Section, "IsOpened", value);
				}
			}
		}

		/// <summary>
		/// 静态构造函数
		/// </summary>
		static BTSettingProfile()
		{
			// At design time the file is not read, and the flag stays false.
			if (!Utility.IsDesignTime)
			{
				// A missing key yields "False"; an unparsable value throws here and is swallowed,
				// leaving false.
				try
				{
					//设置默认值
					_IsOpened = Boolean.Parse(Profile.GetValue(Section, "IsOpened", "False"));
				}
				catch { }
			}
		}

		/// <summary>
		/// 恢复出厂值
		/// </summary>
		/// <param name="role"></param>
		public static void FactoryRestore(Roles role)
		{
			// Only the stored key is deleted; _IsOpened keeps its current value in memory.
			try
			{
				//清除已经设置的节
				Profile.DeleteKey(Section, "IsOpened");
			}
			catch { }
		}
	}
}
