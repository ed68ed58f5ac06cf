using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace LANTAFEN.Tests.Updater
{
    /// <summary>
    /// The devices behind COM0 as start.sh starts them: a socat pty pair, Port being the
    /// updater's end, and stubs/Updater/device.py on the other, keeping what it receives in Store.
    /// </summary>
    public sealed class StandInDevice : IDisposable
    {
        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        private static bool setSignalMapped;
        private readonly Process socat;
        private readonly Process device;

        public readonly string Port;
        public readonly string Store;

        public StandInDevice(UpdaterRun run)
        {
            MapSetSignal();
            Port = Path.Combine(run.Dir, "COM0");
            Store = Path.Combine(run.Dir, "device");
            string devicePort = Path.Combine(run.Dir, "device-port");
            socat = Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Port, devicePort));
            for (int i = 0; i < 50 && !(File.Exists(Port) && File.Exists(devicePort)); i++)
                Thread.Sleep(100);
            device = Start("python3", string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"", Path.Combine(UpdaterRun.StubDir, "device.py"), devicePort, run.InfoFile, Store));
            for (int i = 0; i < 50 && !Directory.Exists(Store); i++)
                Thread.Sleep(100);
        }

        public void Dispose()
        {
            foreach (Process process in new[] { device, socat })
            {
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
        }

        /// <summary>
        /// Mono 6.8's SerialPort sets DTR and RTS when it opens a port, which a pty refuses; as
        /// start.sh does with its Mono config, the call goes to a harmless one of the same library.
        /// </summary>
        private static void MapSetSignal()
        {
            if (setSignalMapped || Type.GetType("Mono.Runtime") == null)
                return;
            mono_dllmap_insert(IntPtr.Zero, "MonoPosixHelper", "set_signal", "libMonoPosixHelper.so", "is_baud_rate_legal");
            setSignalMapped = true;
        }

        private static Process Start(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            return Process.Start(start);
        }
    }
}
