using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using App.Updater;
using SelreFen.IO.Profile;
using Xunit;

namespace LANTAFEN.Tests.Updater
{
    /// <summary>
    /// The updater keeps its state in statics (Program.updateInfo, the installed versions, the
    /// splash), so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("Updater")]
    public class UpdaterCollection
    {
    }

    /// <summary>
    /// A run folder laid out as stubs/Updater/start.sh does: the sample package with its made
    /// images, update.info and the instrument's application folder (startup).
    /// </summary>
    public sealed class UpdaterRun : IDisposable
    {
        public static readonly string StubDir = FindStubDir();
        private static Thread splashThread;

        public readonly string Dir;
        public readonly string Package;
        public readonly string Startup;
        public readonly string InfoFile;

        public UpdaterRun()
        {
            Dir = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
            Package = Path.Combine(Dir, "package");
            Startup = Path.Combine(Dir, "startup");
            CopyDirectory(Path.Combine(StubDir, "package"), Package);
            Exec("python3", string.Format("\"{0}\" \"{1}\"", Path.Combine(StubDir, "make_images.py"), Package));
            Directory.CreateDirectory(Path.Combine(Startup, "Profiles"));
            Directory.CreateDirectory(Path.Combine(Startup, "Profile"));
            InfoFile = Path.Combine(Dir, "update.info");
            File.WriteAllText(InfoFile, File.ReadAllText(Path.Combine(StubDir, "update.info")).Replace("@RUN@", Dir));
            StartSplash();
        }

        /// <summary>
        /// Reads the update-info file as Program.Main does before it scans the package.
        /// </summary>
        public UpdateInfo ReadInfo()
        {
            UpdateInfo info = new UpdateInfo(InfoFile);
            Program.updateInfo = info;
            LPC1549.HWVersion.Text = iProfile.GetValueFrom(InfoFile, "LPC1549HWVersion");
            LPC1549.FWVersion.Text = iProfile.GetValueFrom(InfoFile, "LPC1549FWVersion");
            Electricity.HWVersion.Text = iProfile.GetValueFrom(InfoFile, "ElectricityHWVersion");
            Electricity.FWVersion.Text = iProfile.GetValueFrom(InfoFile, "ElectricityFWVersion");
            Electricity.FPGAFWVersion.Text = iProfile.GetValueFrom(InfoFile, "FPGAFWVersion");
            Electricity.FPGAHWVersion.Text = iProfile.GetValueFrom(InfoFile, "FPGAHWVersion");
            return info;
        }

        /// <summary>
        /// Replaces "key=..." of the update-info file.
        /// </summary>
        public void SetInfo(string section, string key, string value)
        {
            new iProfile(InfoFile).SetValue(section, key, value);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The splash lives on a thread with a message loop, as under Application.Run in the
        /// program, so the loaders may report to it from any thread.
        /// </summary>
        private static void StartSplash()
        {
            if (splashThread != null)
                return;
            ManualResetEvent shown = new ManualResetEvent(false);
            splashThread = new Thread(() =>
            {
                Splash splash = Splash.Entity;
                shown.Set();
                Application.Run();
            });
            splashThread.IsBackground = true;
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.Start();
            shown.WaitOne();
        }

        public static void Exec(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
        }

        private static string FindStubDir()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string stub = Path.Combine(dir.FullName, "stubs", "Updater");
                if (Directory.Exists(stub))
                    return stub;
            }
            throw new DirectoryNotFoundException("stubs/Updater");
        }
    }
}
