// Stand-in for the WinCE hardware reboot (KernelIoControl with IOCTL_HAL_REBOOT), which resets
// the board; the boot then starts the instrument program. Here the "system" is this process:
// rebooting starts LANTAFEN.exe from this program's folder (when it is there) and ends this
// process.
using System;
using System.Diagnostics;
using System.IO;

namespace SelreFen.OS.Platform
{
	public static class HalReboot
	{
		public static void Reboot()
		{
			string boot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LANTAFEN.exe");
			if (File.Exists(boot))
			{
				ProcessStartInfo info = new ProcessStartInfo(boot);
				info.UseShellExecute = false;
				info.WorkingDirectory = Path.GetDirectoryName(boot);
				Process.Start(info);
			}
			Environment.Exit(0);
		}
	}
}
