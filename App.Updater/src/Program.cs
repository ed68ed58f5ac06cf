/*
 * Starts the updater. It reads an update-info file named by the first argument and, when
 * requested, works out which parts need new firmware. It then runs the update on a background
 * thread while the splash form owns the message loop. Without an argument it returns after only
 * hiding the cursor.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SelreFen.IO.Profile;

namespace App.Updater
{
    static class Program
    {
        public static UpdateInfo updateInfo;

        [MTAThread]
        static void Main(string[] args)
        {
            Cursor.Hide();

            if (args == null || args.Length == 0)
                return;

            string updateInfoFile = args[0];
            updateInfo = new UpdateInfo(updateInfoFile);

            Splash.Entity.ShowMessage(Resources.GetString("Update_ParsingInfo"));

            // Versions are read, GetVersions is consulted and confirmation is offered only when
            // IndependentUpdate is True, in any letter case; otherwise updateInfo goes to the
            // update as loaded.
            if (updateInfo.IndependentUpdate.Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                // The versions in the static LPC1549 and Electricity holders come from keys in the
                // same update-info file.
                LPC1549.HWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"LPC1549HWVersion");
                LPC1549.FWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"LPC1549FWVersion");

                Electricity.HWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"ElectricityHWVersion");
                Electricity.FWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"ElectricityFWVersion");

                // The FPGA versions keep their defaults unless the file names them.
                if (System.IO.File.ReadAllText(updateInfoFile).Contains(@"FPGAFWVersion"))
                {
                    Electricity.FPGAFWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"FPGAFWVersion");
                }
                if (System.IO.File.ReadAllText(updateInfoFile).Contains(@"FPGAHWVersion"))
                {
                    Electricity.FPGAHWVersion.Text = iProfile.GetValueFrom(updateInfoFile, @"FPGAHWVersion");
                }

                // The result is kept on updateInfo.VersionInfo and decides below which firmware
                // paths are copied into updateInfo.
                ServiceVersionInfo serviceVersionInfo = VersionHelper.GetVersions(updateInfo.ServicePath, updateInfo.Options.MatchFirmware, updateInfo.Options.MatchHardware);
                updateInfo.VersionInfo = serviceVersionInfo;

                if (updateInfo.Options.NeedConfirm)
                {
                    UpdateInfomationNew infomation = new UpdateInfomationNew(serviceVersionInfo);
                    infomation.Message = updateInfo.Message;
                    infomation.TopMost = true;
                    
                    Splash.Entity.ShowMessage(string.Empty);

                    // Any result other than OK kills the process at once, so no update runs.
                    if (infomation.ShowDialog() != DialogResult.OK)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                    infomation.Dispose();
                }

                // Only parts flagged for update get a file path, and the others keep what
                // updateInfo already held.
                if (serviceVersionInfo.IsLPC1549Update)
                    updateInfo.FullFileNameFirmwareLPC1549 = serviceVersionInfo.LPC1549FilePath;
                
                if (serviceVersionInfo.IsElectricityUpdate)
                    updateInfo.FullFileNameFirmwareElectricity = serviceVersionInfo.ElectricityFilePath;

                if (serviceVersionInfo.IsFPGAUpdate)
                    updateInfo.FullFileNameFirmwareFPGA = serviceVersionInfo.FPGAFilePath;
            }

            Splash.Entity.ShowProgressBar(false, "");
            Splash.Entity.ShowMessage(Resources.GetString("Upate_Start"));

            // The update runs off the UI thread so the splash form keeps processing messages. As a
            // background thread, it does not keep the process alive once Application.Run returns.
            Thread t = new Thread(() =>
            {
                UpdateHelper.Update(updateInfo);
            });

            t.IsBackground = true;
            t.Start();

            // Blocks until the splash form closes, after which Main returns and the process ends.
            Application.Run(Splash.Entity);
        }
    }
}
