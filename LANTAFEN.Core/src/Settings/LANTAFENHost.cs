using System;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace LANTAFEN.Core.Settings
{
	/// <summary>
	/// 主机型号信息，读自 Profiles\LANTAFEN.Host 的 [Host] 节（Category、SupportHighPrecision）
	/// </summary>
	public static class LANTAFENHost
	{
		private static readonly string HostSection = "Host";

		private static LANTAFENCategory _category = LANTAFENCategory.UniversalVersion;
		private static bool _isSupportHighPrecision = false;

		/// <summary>
		/// 主机型号；缺省为通用型，无法识别的名称为 Unkown
		/// </summary>
		public static LANTAFENCategory Category
		{
			get { return _category; }
		}

		/// <summary>
		/// 是否简约版本
		/// </summary>
		public static bool IsSimplifiedVersion
		{
			get { return _category == LANTAFENCategory.SimplifiedVerison; }
		}

		/// <summary>
		/// 是否支持高精度测量
		/// </summary>
		public static bool IsSupportHighPrecision
		{
			get { return _isSupportHighPrecision; }
		}

		static LANTAFENHost()
		{
			if (!Utility.IsDesignTime)
			{
				iProfile profile = new iProfile(string.Format(@"{0}\Profiles\LANTAFEN.Host", Utility.StartupPath));
				try
				{
					_category = (LANTAFENCategory)Enum.Parse(typeof(LANTAFENCategory), profile.GetValue(HostSection, "Category", LANTAFENCategory.UniversalVersion.ToString()), true);
				}
				catch
				{
					_category = LANTAFENCategory.Unkown;
				}
				try
				{
					_isSupportHighPrecision = Boolean.Parse(profile.GetValue(HostSection, "SupportHighPrecision", "False"));
				}
				catch { }
			}
		}
	}
}
