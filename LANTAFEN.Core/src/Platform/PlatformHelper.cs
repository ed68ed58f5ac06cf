using SelreFen.OS.Platform;

namespace LANTAFEN.Core.Platform
{
	/// <summary>
	/// 平台操作
	/// </summary>
	public static class PlatformHelper
	{
		/// <summary>
		/// 重启设备；不返回
		/// </summary>
		public static void ReBoot()
		{
			HalReboot.Reboot();
		}
	}
}
