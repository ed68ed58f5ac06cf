using System;
using System.Globalization;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace LANTAFEN.Core.Settings
{
	/// <summary>
	/// 全局设置：最近选用的标准电阻（Id 及阻值），存于 Profiles\Config\Global.config 的 [StandardResistance] 节
	/// </summary>
	public class GlobalSettings
	{
		private static readonly string Section = "StandardResistance";

		/// <summary>
		/// 标准电阻Id
		/// </summary>
		public string RsId { get; set; }

		/// <summary>
		/// 标准电阻阻值
		/// </summary>
		public double RsValue { get; set; }

		public GlobalSettings()
		{
			RsId = string.Empty;
			RsValue = double.NaN;
		}

		private static iProfile Profile
		{
			get { return new iProfile(string.Format(@"{0}\Profiles\Config\Global.config", Utility.StartupPath)); }
		}

		/// <summary>
		/// 读取设置；缺少或无法解析的值保持缺省（空Id、NaN阻值）
		/// </summary>
		public static GlobalSettings LoadSettings()
		{
			GlobalSettings settings = new GlobalSettings();
			iProfile profile = Profile;
			settings.RsId = profile.GetValue(Section, "RsId", string.Empty);
			double value;
			if (double.TryParse(profile.GetValue(Section, "RsValue", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				settings.RsValue = value;
			return settings;
		}

		/// <summary>
		/// 保存设置
		/// </summary>
		public static void SaveSettings(GlobalSettings settings)
		{
			iProfile profile = Profile;
			profile.SetValue(Section, "RsId", settings.RsId);
			profile.SetValue(Section, "RsValue", settings.RsValue.ToString("R", CultureInfo.InvariantCulture));
		}
	}
}
