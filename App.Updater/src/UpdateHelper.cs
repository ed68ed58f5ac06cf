/*
 * Runs a device software update as one fixed sequence of steps, driven by a single UpdateInfo
 * object that supplies paths, options and firmware file names and collects each step's result.
 * Update asks the running main program to exit, prepares GPIO and logging, then edits
 * configuration, copies logo and application files, applies file and profile rules, flashes
 * firmware and loads module files, shows the results, and finally reboots or relaunches. Most
 * steps catch and log their own exceptions, so one failing step does not stop the ones after it.
 * The file and profile rules can be limited to certain devices by a serial-number list or by a
 * regex matched against the controller firmware version, through MatchSerialNumber and
 * MatchCategory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using App.Updater.Ware;

using SelreFen.Protocols;
using SelreFen.OS;
using SelreFen.OS.Platform;
using SelreFen.IO.Profile;
using LANTAFEN.Core.Platform;

namespace App.Updater
{
    public class UpdateHelper
    {
        /// <summary>
        /// Tag passed to every Log.WriteLine call in this class, so all update entries share one
        /// log title.
        /// </summary>
        const string scLogTitle = "Program";
        const string scUpdate_args = "UpdateArgs";
        /// <summary>
        /// Absolute path of the main executable, checked and killed in Initialize if it is still
        /// running after the exit request.
        /// </summary>
        const string AppPath_LANTAFEN_exe = @"\Flashdisk\LANTAFEN\LANTAFEN.EXE";
        const string scFilter_exe = "*.exe";
        /// <summary>
        /// Window class passed with scWindowsTitle to FindWindow in KillLANTAFEN to find the main
        /// program's window.
        /// </summary>
        const string scNETCFWNDCLASS = "#NETCF_AGL_BASE_";
        const string scWindowsTitle = "LANTAFEN";
        /// <summary>
        /// Destination folder for logo files copied by CopyLogo.
        /// </summary>
        const string scLogoTargetDir = @"\FlashDisk";

        /// <summary>
        /// Fixed log messages written at the start and end of each step; the two messages
        /// containing {0} are formatted with a 1-based module number.
        /// </summary>
        const string scUpdate_logo_start = "Uppdate Logo Start.";
        const string scUpdate_logo_copyfiles = "Copy Files.";
        const string scUpdate_logo_complete = "Uppdate Logo Commpleted.";
        const string scUpdate_profiles_start = "Update Profiles.";
        const string scUpdate_app_start = "Uppdate Application Start.";
        const string scUpdate_app_complete = "Uppdate Application Commpleted.";
        const string scUpdate_LPC1549_start = "Uppdate LPC1549 Start.";
        const string scUpdate_LPC1549_complete = "Uppdate LPC1549 Commpleted.";
        const string scUpdate_Electricity_start = "Update Electricity Start.";
        const string scUpdate_FPGA_start = "Update FPGA Start.";
        const string scUpdate_Electricity_complete = "Uppdate Electricity Commpleted.";
        const string scUpdate_Junction_start = "Update Junction Start.";
        const string scUpdate_Junction_load = "Load Junction Start.";
        const string scUpdate_Junction_load_module_complete = "Module{0} Load Juction Complete";
        const string scUpdate_Junction_complete = "Update Junction Complete:";
        const string scUpdate_Pedestal_start = "Update Pedestal Start.";
        const string scUpdate_Pedestal_load = "Load Pedestal Start.";
        const string scUpdate_Pedestal_load_module_complete = "Module{0} Load Pedestal Complete";
        const string scUpdate_templog_complete = "UpdateLog Deleted.";

        /// <summary>
        /// Runs every step in a fixed order and stores each step's outcome on updateInfo so
        /// ShowResult and RecordUpdateTime can use them. The method does not return; it ends in
        /// Reboot, which either restarts the hardware or starts the application and kills this
        /// process.
        /// </summary>
        public static void Update(UpdateInfo updateInfo)
        {
            Log.WriteLine(scLogTitle, "======Update Start!======");

            //关闭TAU.exe
            KillLANTAFEN();
            // Gives the main program three seconds to act on the exit request before Initialize
            // checks the process and files are overwritten.
            Thread.Sleep(3000);

            //步骤1：初始化
            Initialize(updateInfo);
            //步骤2：删除Startup目录下的快捷方式
            DeletStartupLinks();
            //步骤3：更改VId、Pid
            UpdateDeviceId(updateInfo.Options.VID, updateInfo.Options.PID);
            //步骤4：拷贝Logo
            CopyLogo(updateInfo.ServicePath, scLogoTargetDir);
            //步骤5：改变系统语言
            UpdateLanguage(updateInfo.Options.Language);
            //步骤6：同步代码
            UpdateFileOptions(updateInfo.ApplicationStartup, updateInfo.Options, updateInfo.ServicePath);

            //步骤3：更新配置文件
            UpdateProfiles(updateInfo.ApplicationStartup, updateInfo.Options);
            //步骤4：更新TAU.exe程序
            updateInfo.AppUpdateResult = UpdateApplication(updateInfo.Options.FactoryRestore, updateInfo.ApplicationStartup, updateInfo.ServicePath);

            //步骤8：刷新射频版本
            UpdateResult elecResult = UpdateResult.None;
            // Both results start as None and stay None for any firmware file that is absent,
            // because UpdateElectricity only sets a result for a file it actually flashed.
            UpdateResult fpgaResult = UpdateResult.None;
            // The main board and FPGA images are flashed together in one call, so both report the
            // same success or failure whenever both are present.
            UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity, updateInfo.FullFileNameFirmwareFPGA, out elecResult, out fpgaResult);
            updateInfo.ElectricityUpdateResult = elecResult;
            updateInfo.FPGAUpdateResult = fpgaResult;

            //步骤9：更改连接模块设置
            updateInfo.JunctionModuleUpdateResult = UpdateJunctionModule(updateInfo);
            //步骤10：更改底座模块设置
            if (CheckJunctionResult(updateInfo.JunctionModuleUpdateResult))
            {
                // Pedestal modules are loaded only if no junction module load returned Fail; None
                // and Success entries both allow it.
                updateInfo.PedestalUpdateResult = UpdatePedestalModule(updateInfo);
            }
            else
            {
                // When a junction load failed, the pedestal step is skipped and a fresh
                // three-entry array is stored, matching the length UpdatePedestalModule returns,
                // so result display still finds three entries.
                updateInfo.PedestalUpdateResult = new UpdateResult[3]; 
            }
            //步骤11：刷新连接板版本
            updateInfo.LPC1549UpdateResult = UpdateLPC1549(updateInfo.FullFileNameFirmwareLPC1549);

            // Removes the temporary UpdateLog.ini written by Initialize, now that every update
            // step has run.
            DeleteTempLog(updateInfo.ApplicationStartup);
            // Blocks on a modal dialog when ShowResult is enabled, so the reboot below waits until
            // the user closes it.
            ShowResult(updateInfo);
            //步骤13：写入更新时间至配置文件
            RecordUpdateTime(updateInfo.ApplicationStartup, updateInfo.AppUpdateResult == UpdateResult.Success, updateInfo.ElectricityUpdateResult == UpdateResult.Success);

            Splash.Entity.ShowMessage(Resources.GetString("Update_End"));

            Log.WriteLine(scLogTitle, "======Update Completed!======");

            // When InitializeRegistry is set the target is the .lnk shortcut, and Reboot never
            // does a hardware reboot for a .lnk path, so the shortcut is always launched instead.
            Reboot(updateInfo.RebootHardware.Equals("TRUE", StringComparison.OrdinalIgnoreCase),
                string.Format(@"{0}\{1}", updateInfo.ApplicationStartup, updateInfo.Options.InitializeRegistry ? "LANTAFEN.lnk" : "LANTAFEN.exe"));
        }

        /// <summary>
        /// Prepares hardware access and logging for the later steps, and saves the launch arguments
        /// to an ini file under the startup folder so they persist while the update runs.
        /// </summary>
        private static void Initialize(UpdateInfo updateInfo)
        {
            // Pumps pending window messages so the UI can repaint before the blocking steps that
            // follow.
            Application.DoEvents();

            Log.WriteLine(scLogTitle, "GPIO Initialize");
            // GPIO must be set up here, before the firmware and module steps that run later.
            GPIO.Initialize(new AM335xGPIO());
            Log.WriteLine(scLogTitle, "GPIO Initialize Completed");

            OSThread.Sleep(1000);

            // Second chance to stop the main program if it ignored the exit message sent by
            // KillLANTAFEN.
            if (CEProcess.IsRunning(AppPath_LANTAFEN_exe))
            {
                Log.WriteLine(scLogTitle, "killing LANTAFEN.EXE");
                CEProcess.Kill(AppPath_LANTAFEN_exe);
                OSThread.Sleep(1000);
                Log.WriteLine(scLogTitle, "LANTAFEN.EXE Killed");
            }

            // Writes the arguments into UpdateLog.ini in section "UpdateArgs"; DeleteTempLog
            // removes this file near the end of Update.
            iProfile profile = new iProfile(string.Format(@"{0}\UpdateLog\UpdateLog.ini", updateInfo.ApplicationStartup));
            profile.SetValue(scUpdate_args, "Args", updateInfo.Args);
            profile.SetValue(scUpdate_args, "ServicePath", updateInfo.ServicePath);
            profile.SetValue(scUpdate_args, "UpdatedByUsb", updateInfo.UpdateByUsb);

            // From here on the log is written into the UpdateLog folder of the application
            // directory, so the lines below are the first entries there.
            Log.Initial(string.Format(@"{0}\UpdateLog", updateInfo.ApplicationStartup));
            Log.WriteLine("UpdateArgs", updateInfo.Args);
            Log.WriteLine("ServicePath", updateInfo.ServicePath);
            Log.WriteLine("UpdateByUsb", updateInfo.UpdateByUsb);
            Log.WriteLine("ApplicationStartup", updateInfo.ApplicationStartup);
        }

        /// <summary>
        /// Deletes every .lnk shortcut in the StartUp folder, which is given as a relative path. A
        /// single try covers the whole loop, so the first failed delete stops the remaining ones
        /// and only its message is logged.
        /// </summary>
        private static void DeletStartupLinks()
        {
            try
            {
                if (Directory.Exists(@"FlashDisk\StartUp"))
                {
                    string[] files = Directory.GetFiles(@"FlashDisk\StartUp", "*.lnk");
                    foreach (string file in files)
                    {
                        Log.WriteLine(scLogTitle, "Delete startup link:" + file);
                        File.Delete(file);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Delete startup link:" + ex.Message);
            }
        }

        /// <summary>
        /// A VID and PID both equal to zero mean no change is requested; any other pair, including
        /// one that is zero alone, is passed to USBFn.SetVIDPID.
        /// </summary>
        private static void UpdateDeviceId(UInt16 vid, UInt16 pid)
        {
            if (vid == 0 && pid == 0)
                return;
            Log.WriteLine(scLogTitle, "Uppdate  Vid:" + vid.ToString() + " Pid:" + pid.ToString());
            USBFn.SetVIDPID(vid, pid);
        }

        #region logo

        /// <summary>
        /// Copies the service package's Logo folder into targetDir only when both folders exist;
        /// otherwise nothing is shown or logged. A copy error is logged, and the completion line is
        /// still written.
        /// </summary>
        public static void CopyLogo(string servicePath, string targetDir)
        {
            string targetPath = targetDir;
            if (Directory.Exists(string.Format(@"{0}\Logo", servicePath))
                && Directory.Exists(targetPath))
            {
                Splash.Entity.ShowMessage(Resources.GetString("Update_CopyLogo"));
                Log.WriteLine(scLogTitle, scUpdate_logo_start);

                Log.WriteLine(scLogTitle, scUpdate_logo_copyfiles);
                try
                {
                    DirectoryEx.Copy(string.Format(@"{0}\Logo", servicePath), targetPath);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(scLogTitle, "Copy Logo Exception:" + ex.Message);
                }
                Log.WriteLine(scLogTitle, scUpdate_logo_complete);
            }
        }

        #endregion

        #region 应用程序

        /// <summary>
        /// Wipes the application folder before a fresh copy. The LANTAFEN.Host profile is first
        /// copied into the service package's Application\Profiles folder, so the application copy
        /// that follows in UpdateApplication puts it back. Every file in the application folder is
        /// then deleted, and every subfolder except Fonts, UpdateLog and Waves, compared
        /// case-insensitively. Any exception silently ends the restore at that point, leaving later
        /// entries in place.
        /// </summary>
        private static void FactoryRestore(bool restore, string ApplicationStartup, string servicePath)
        {
            if (!restore) return;
            try
            {
                Splash.Entity.ShowMessage(Resources.GetString("Update_FactoryRestore"));

                string profileDir = ApplicationStartup;

                Log.WriteLine(scLogTitle, "Copy Config...");
                if (!Directory.Exists(string.Format(@"{0}\Application\Profiles", servicePath)))
                    Directory.CreateDirectory(string.Format(@"{0}\Application\Profiles", servicePath));
                // The copy overwrites any LANTAFEN.Host already in the service package.
                File.Copy(string.Format(@"{0}\Profiles\LANTAFEN.Host", profileDir),
                         string.Format(@"{0}\Application\Profiles\LANTAFEN.Host", servicePath), true);
                // Only the top-level entries are enumerated; each subfolder that is removed goes
                // with all its contents through Delete(true).
                string[] paths = Directory.GetFileSystemEntries(profileDir);
                foreach (string path in paths)
                {
                    if (Directory.Exists(path))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(path);
                        if (dirInfo.Name.ToLower() != "fonts" && dirInfo.Name.ToLower() != "updatelog" && dirInfo.Name.ToLower() != "waves")
                            dirInfo.Delete(true);
                    }
                    else
                    {
                        File.Delete(path);
                    }
                }

                Log.WriteLine(scLogTitle, "Old Program Delete !");
            }
            catch
            {
            }
        }

             #endregion       
        /// <summary>
        /// Sets CurrentLanguage in General.Host when a language is given; null or empty skips the
        /// step. The profile path comes from the static Program.updateInfo rather than a parameter,
        /// so that field must be set before Update runs.
        /// </summary>
        private static void UpdateLanguage(string Language)
        {
            if(string.IsNullOrEmpty(Language))
                return;
            try
            {
                Log.WriteLine(scLogTitle, "Update Language...");
                Splash.Entity.ShowMessage(Resources.GetString("Update_Language"));
                iProfile profileGeneral = new iProfile(string.Format(@"{0}\Profiles\General.Host", Program.updateInfo.ApplicationStartup));
                profileGeneral.SetValue("General", "CurrentLanguage", Language);
                Log.WriteLine(scLogTitle, "Update Language Complete !");
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Update Language: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies each copy or delete rule from the update options, in list order. Path holds one
        /// path for delete modes and "source;target" or "source,target" for copy modes; only the
        /// first two parts are used and a rule with one part is ignored. The relative modes prepend
        /// servicePath with no separator added, so servicePath "\USB" and source "\App\a.dat" give
        /// "\USB\App\a.dat".
        /// </summary>
        private static void UpdateFileOptions(string ApplicationStartup, UpdateOptions updateOptions, string servicePath)
        {
            List<FileOption> fileOptions = updateOptions.FileOptions;
            if (fileOptions == null || fileOptions.Count == 0)
            {
                return;
            }
            Log.WriteLine(scLogTitle, "Copy Directory Start.");
            Splash.Entity.ShowMessage(Resources.GetString("Update_CopyFiles"));
            iProfile profileHost = new iProfile(string.Format(@"{0}\Profile\Host.config", ApplicationStartup));
            // A missing serial number defaults to "?", which makes MatchSerialNumber return -1 so
            // serial filtering is skipped.
            string serialNumber = profileHost.GetValue("Host", "SerialNumber", "?").Trim();

            foreach (FileOption fileOption in fileOptions)
            {
                if (string.IsNullOrEmpty(fileOption.Path))
                {
                    continue;
                }
                // A rule is skipped only on an explicit mismatch (0); a filter that cannot be
                // checked returns -1 and the rule still applies.
                if (MatchSerialNumber(updateOptions.SNLists, fileOption.SNListName, serialNumber) == 0 || MatchCategory(fileOption.Category, LPC1549.FWVersion.ToString()) == 0)
                {
                    continue;
                }
                string[] entities;
                switch (fileOption.Mode)
                {
                    case FileOptionMode.CopyDirectory:
                        entities = fileOption.Path.Split(new char[] { ';', ',' });
                        if (entities.Length > 1) CopyDirectory(entities[0], entities[1]);
                        break;
                    case FileOptionMode.CopyFile:
                        entities = fileOption.Path.Split(new char[] { ';', ',' });
                        if (entities.Length > 1) CopyFile(entities[0], entities[1]);
                        break;
                    case FileOptionMode.DeleteDirectory:
                        DeleteDirectory(fileOption.Path);
                        break;
                    case FileOptionMode.DeleteFile:
                        DeleteFile(fileOption.Path);
                        break;
                    case FileOptionMode.CopyFileRelativePath:
                        entities = fileOption.Path.Split(new char[] { ';', ',' });
                        if (entities.Length > 1) CopyFile(string.Format(@"{0}{1}", servicePath, entities[0]), entities[1]);
                        break;
                    case FileOptionMode.CopyDirectoryRelativePath:
                        entities = fileOption.Path.Split(new char[] { ';', ',' });
                        if (entities.Length > 1) CopyDirectory(string.Format(@"{0}{1}", servicePath, entities[0]), entities[1]);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies a folder with DirectoryEx.Copy when the source exists; a missing source is
        /// skipped without logging. Exceptions are logged, then the completion line is written
        /// anyway.
        /// </summary>
        private static void CopyDirectory(string soureDir, string targetDir)
        {
            if (Directory.Exists(soureDir))
            {
                Log.WriteLine(scLogTitle, "Copy Directory: from" + soureDir + " to " + targetDir);
                try
                {
                    DirectoryEx.Copy(soureDir, targetDir);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(scLogTitle, "Copy Directory Exception:" + ex.Message);
                }
                Log.WriteLine(scLogTitle, "Copy Directory  Commpleted.");
            }
        }

        /// <summary>
        /// Copies one file, overwriting the target. The target's parent folder is created first,
        /// and a read-only flag on the source is cleared beforehand. A missing source does nothing;
        /// any exception is logged.
        /// </summary>
        private static void CopyFile(string soureFileName, string targetFileName)
        {
            if (File.Exists(soureFileName))
            {
                Log.WriteLine(scLogTitle, "Copy File: from " + soureFileName + " to " + targetFileName);
                try
                {
                    FileInfo fileTarget = new FileInfo(targetFileName);
                    if (!Directory.Exists(fileTarget.DirectoryName))
                    {
                        Directory.CreateDirectory(fileTarget.DirectoryName);
                    }

                    FileInfo fileSource = new FileInfo(soureFileName);
                    if ((fileSource.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fileSource.Attributes = fileSource.Attributes & ~FileAttributes.ReadOnly;
                    }

                    File.Copy(soureFileName, targetFileName, true);
                }
                catch(Exception ex)
                {
                    Log.WriteLine(scLogTitle, "Copy File Exception:" + ex.Message);
                }
                Log.WriteLine(scLogTitle, "Copy File.");
            }
        }

        /// <summary>
        /// Recursively deletes a folder if it exists, logging and swallowing errors.
        /// </summary>
        private static void DeleteDirectory(string soureDir)
        {
            try
            {
                if (!Directory.Exists(soureDir))
                    return;
                Log.WriteLine(scLogTitle, "Copy Directory:" + soureDir);
                Directory.Delete(soureDir, true);
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Delete Directory Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes a single file if it exists, logging and swallowing errors.
        /// </summary>
        private static void DeleteFile(string soureFileName)
        {
            try
            {
                if (!File.Exists(soureFileName))
                    return;
                Log.WriteLine(scLogTitle, "Copy File:" + soureFileName);
                File.Delete(soureFileName);
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Delete File Exception:" + ex.Message);
            }
        }

        #region configs

        /// <summary>
        /// Writes key values into ini-style profiles from the update options. A rule needs section,
        /// key and a non-null value, and must pass the serial-number and category filters. Without
        /// OverWrite a rule only fills a key that is empty in a file that already exists; with
        /// OverWrite it sets the value and may create the file. All rules share one try, so an
        /// exception stops the remaining rules.
        /// </summary>
        public static void UpdateProfiles(string ApplicationStartup, UpdateOptions updateOptions)
        {
            try
            {
                List<ProfileOption> profileOptions = updateOptions.ProfileOptions;
                if (profileOptions == null || profileOptions.Count == 0)
                    return;
                Log.WriteLine(scLogTitle, scUpdate_profiles_start);
                iProfile profileHost = new iProfile(string.Format(@"{0}\Profile\Host.config", ApplicationStartup));
                // Same serial-number source as UpdateFileOptions; "?" when none is stored.
                string serialNumber = profileHost.GetValue("Host", "SerialNumber", "?").Trim();
                foreach (ProfileOption profileOption in profileOptions)
                {
                    if (string.IsNullOrEmpty(profileOption.Section) || string.IsNullOrEmpty(profileOption.Key) || profileOption.Value == null)
                    {
                        continue;
                    }
                    if (MatchSerialNumber(updateOptions.SNLists, profileOption.SNListName, serialNumber) == 0 || MatchCategory(profileOption.Category, LPC1549.FWVersion.ToString()) == 0)
                    {
                        continue;
                    }
                    if (!File.Exists(profileOption.Path) && !profileOption.OverWrite)
                    {
                        continue;
                    }
                    iProfile profile = new iProfile(profileOption.Path);
                    if (!profileOption.OverWrite && !string.IsNullOrEmpty(profile.GetValue(profileOption.Section, profileOption.Key)))
                    {
                        continue;
                    }
                    profile.SetValue(profileOption.Section, profileOption.Key, profileOption.Value);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "UpdateProfiles Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the Launch50 value to explorer.exe and clears Launch40 under HKLM\init, then
        /// flushes the hive so the change is written out before the short pause ends.
        /// </summary>
        public static void CancelLanuchLANTAFEN()
        {
            RegistryKey LocalMachine = Registry.LocalMachine;
            RegistryKey init = LocalMachine.OpenSubKey("init", true);
            init.SetValue("Launch50", "explorer.exe");
            init.SetValue("Launch40", "");

            LocalMachine.Flush();
            Thread.Sleep(200);
        }

        #endregion
        //end profiles

        #region Firmware


        private static UpdateResult UpdateApplication(bool factoryRestore, string ApplicationStartup, string servicePath)
        {
            // Returns None when either the service package's Application folder or the target
            // folder is missing, Success when the copy completes, and Fail when it throws.
            UpdateResult updRslut = UpdateResult.None;
            string targetPath = ApplicationStartup;
            if (Directory.Exists(string.Format(@"{0}\Application", servicePath))
                && Directory.Exists(targetPath))
            {
                Log.WriteLine(scLogTitle, scUpdate_app_start);

                // Finds every .exe under the application folder, including subfolders, and stops
                // any that is running so its file can be overwritten.
                FileInfo[] files = SearchFiles(scFilter_exe, targetPath);
                foreach (FileInfo file in files)
                {
                    if (CEProcess.IsRunning(file.FullName))
                    {
                        Log.WriteLine(scLogTitle, "Killing " + file.FullName);
                        CEProcess.Kill(file.FullName);
                        Log.WriteLine(scLogTitle, "Killed.");
                    }
                }

                // Runs only when factoryRestore is true; it clears the target folder before the
                // copy below.
                FactoryRestore(factoryRestore, ApplicationStartup, servicePath);

                Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_UpdatingApplicationMessage"));
                Log.WriteLine(scLogTitle, scUpdate_logo_copyfiles);
                try
                {
                    DirectoryEx.Copy(string.Format(@"{0}\Application", servicePath), targetPath);
                    updRslut = UpdateResult.Success;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(scLogTitle, "Copy Application Exception:" + ex.Message);
                    updRslut = UpdateResult.Fail;
                }
                Log.WriteLine(scLogTitle, scUpdate_app_complete);
            }
            return updRslut;
        }

        /// <summary>
        /// Returns None when no firmware file name is given or the file is missing; otherwise the
        /// result of LPC1549.UpdateByCommand maps to Success or Fail.
        /// </summary>
        private static UpdateResult UpdateLPC1549(string fullFileNameFirmwareController)
        {
            UpdateResult updRslut = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwareController) && File.Exists(fullFileNameFirmwareController))
            {
                Log.WriteLine(scLogTitle, scUpdate_LPC1549_start);
                Log.WriteLine(scLogTitle, "FileName:" + fullFileNameFirmwareController);
                if (LPC1549.UpdateByCommand(fullFileNameFirmwareController))
                {
                    updRslut = UpdateResult.Success;
                }
                else
                {
                    updRslut = UpdateResult.Fail;
                }
                Log.WriteLine(scLogTitle, scUpdate_LPC1549_complete);
            }
            return updRslut;
        }

        /// <summary>
        /// Flashes the main board and FPGA images in one Electricity.Update call. A name that is
        /// empty or points to a missing file is replaced by an empty string and its result stays
        /// None. For example, with only an FPGA file present, elecResult stays None and fpgaResult
        /// follows the call's outcome.
        /// </summary>
        private static void UpdateElectricity(string fullFileNameFirmwareElectricity, string fullFileNameFirmwareFPGA, out UpdateResult elecResult, out UpdateResult fpgaResult)
        {
            elecResult = UpdateResult.None;
            fpgaResult = UpdateResult.None;
            string fullFileNameElec = (!string.IsNullOrEmpty(fullFileNameFirmwareElectricity) && File.Exists(fullFileNameFirmwareElectricity)) ? fullFileNameFirmwareElectricity : string.Empty;
            string fullFileNameFpga = (!string.IsNullOrEmpty(fullFileNameFirmwareFPGA) && File.Exists(fullFileNameFirmwareFPGA)) ? fullFileNameFirmwareFPGA : string.Empty;

            bool isUpdateElec = !string.IsNullOrEmpty(fullFileNameElec);
            bool isUpdateFPGA = !string.IsNullOrEmpty(fullFileNameFpga);
            if (!string.IsNullOrEmpty(fullFileNameElec) || !string.IsNullOrEmpty(fullFileNameFpga))
            {
                if (isUpdateElec)
                {
                    Log.WriteLine(scLogTitle, scUpdate_Electricity_start);
                    Log.WriteLine(scLogTitle, "FileName:" + fullFileNameFirmwareElectricity);
                }
                if (isUpdateFPGA)
                {
                    Log.WriteLine(scLogTitle, scUpdate_FPGA_start);
                    Log.WriteLine(scLogTitle, "FileName:" + fullFileNameFirmwareFPGA);
                }
                if (Electricity.Update(fullFileNameElec, fullFileNameFpga))
                {
                    if (isUpdateElec) elecResult = UpdateResult.Success;
                    if (isUpdateFPGA) fpgaResult = UpdateResult.Success;
                }
                else
                {
                    if (isUpdateElec) elecResult = UpdateResult.Fail;
                    if (isUpdateFPGA) fpgaResult = UpdateResult.Fail;
                }
                Log.WriteLine(scLogTitle, scUpdate_Electricity_complete);
            }                
        }

        /// <summary>
        /// 连接模块
        /// </summary>
        /// <param name="updateInfo"></param>
        public static UpdateResult[] UpdateJunctionModule(UpdateInfo updateInfo)
        {
            bool match = updateInfo.Options.MatchFirmware;
            UpdateResult[] rslts = new UpdateResult[4];
            try
            {
                #region
                if (CheckModulesFwVersions(ServiceVersionInfo.LocalJunctionModuleFWVersions))
                {                
                    Splash.Entity.ShowMessage(Resources.GetString("Update_Junction")); 
                    Log.WriteLine(scLogTitle, scUpdate_Junction_start);

                    // The pauses after Open and after StartPassThrough give the link time to
                    // settle before any load.
                    JunctionIWare.Entity.Open();
                    Thread.Sleep(500);
                    if (JunctionIWare.Entity.StartPassThrough())
                    {
                        Thread.Sleep(500);
                        Log.WriteLine(scLogTitle, scUpdate_Junction_load);
                        for (byte j = 0; j < updateInfo.VersionInfo.JunctionModuleFilePath.Length; j++)
                        {
                            string filePath = updateInfo.VersionInfo.JunctionModuleFilePath[j];
                            if (updateInfo.VersionInfo.IsJunctionModuleUpdate[j] && !string.IsNullOrEmpty(filePath))
                            {
                                if (JunctionIWare.Entity.Load((byte)(j + 1), filePath))
                                {
                                    Log.WriteLine(scLogTitle, string.Format(scUpdate_Junction_load_module_complete, j + 1));
                                    rslts[j] = UpdateResult.Success;
                                }
                                else
                                {
                                    rslts[j] = UpdateResult.Fail;
                                    break;
                                }
                            }
                            else
                            {
                                rslts[j] = UpdateResult.None;
                            }
                        }
                        // Pass-through is stopped only when it started; the error messages are
                        // logged and the device closed in either case.
                        JunctionIWare.Entity.StopPassThrough();
                    }

                    ErrorMessage[] messages = JunctionIWare.Entity.Messages;
                    foreach (ErrorMessage msg in messages)
                    {
                        Log.WriteLine(scLogTitle, scUpdate_Junction_complete + string.Format("{0}", msg.ToString()));
                    }
                    JunctionIWare.Entity.Close();
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Update Junction Failed : " + ex.ToString());
            }

            return rslts;
        }

        
        /// <summary>
        /// Returns true when at least one version string is non-empty; an empty array returns
        /// false.
        /// </summary>
        private static bool CheckModulesFwVersions(string[] fws)
        {
            foreach (var fw in fws)
            {
                if (!string.IsNullOrEmpty(fw))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only if some entry is Fail; None entries and an empty array count as
        /// passing.
        /// </summary>
        private static bool CheckJunctionResult(UpdateResult[] results)
        {
            foreach(var item in results)
            {
                if (item == UpdateResult.Fail)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 底座模块
        /// </summary>
        /// <param name="updateInfo"></param>
        public static UpdateResult[] UpdatePedestalModule(UpdateInfo updateInfo)
        {
            bool match = updateInfo.Options.MatchFirmware;
            UpdateResult[] rslts = new UpdateResult[3];
            try
            {
                #region
                if (CheckModulesFwVersions(ServiceVersionInfo.LocalPedestalFWVersion))
                {
                    Splash.Entity.ShowMessage(Resources.GetString("Update_Pedestal")); 
                    Log.WriteLine(scLogTitle, scUpdate_Pedestal_start);

                    PedestalIWare.Entity.Open();
                    Thread.Sleep(500);
                    if (PedestalIWare.Entity.StartPassThrough())
                    {
                        Thread.Sleep(500);
                        Log.WriteLine(scLogTitle, scUpdate_Pedestal_load);
                        for (byte j = 0; j < updateInfo.VersionInfo.PedestalFilePath.Length; j++)
                        {
                            string filePath = updateInfo.VersionInfo.PedestalFilePath[j];
                            if (updateInfo.VersionInfo.IsPedestalUpdate[j] && !string.IsNullOrEmpty(filePath))
                            {
                                if (PedestalIWare.Entity.Load((byte)(j + 2 + 10), filePath))
                                {
                                    Log.WriteLine(scLogTitle, string.Format(scUpdate_Pedestal_load_module_complete, j + 1));
                                    rslts[j] = UpdateResult.Success;
                                }
                                else
                                {
                                    rslts[j] = UpdateResult.Fail;
                                }
                            }
                            else
                            {
                                rslts[j] = UpdateResult.None;
                            }
                        }
                        PedestalIWare.Entity.StopPassThrough();
                    }
                }
                #endregion
                
            }
            catch (Exception ex)
            {
                Log.WriteLine(scLogTitle, "Update Pedestal Failed : " + ex.ToString());
            }
            // The result message is shown even when the step was skipped or threw.
            Splash.Entity.ShowMessage(Resources.GetString("Upate_Result"));
            return rslts;
        }

        /// <summary>
        /// Shows the result dialog only when the ShowResult option is set; ShowDialog blocks until
        /// it closes, and the form is disposed afterwards.
        /// </summary>
        private static void ShowResult(UpdateInfo updateInfo)
        {
            #region show info
            if (updateInfo.Options.ShowResult) 
            {
                UpdateInfomationNew ui = new UpdateInfomationNew(updateInfo);
                ui.TopMost = true;
                ui.ShowDialog();
                ui.Dispose();
            }
            #endregion
        }

        //Reboot
        private static void Reboot(bool rebootHardware, string fullFileNameApplication)
        {
            Thread.Sleep(2000);
            if (rebootHardware && !fullFileNameApplication.EndsWith(@".lnk"))
            {
                LANTAFEN.Core.Platform.PlatformHelper.ReBoot();
            }
            else
            {
                Process.Start(fullFileNameApplication.Replace('\\', Path.DirectorySeparatorChar), "");
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Deletes the temporary UpdateLog.ini written by Initialize; any error is ignored.
        /// </summary>
        private static void DeleteTempLog(string ApplicationStartup)
        {
            try
            {
                if (File.Exists(string.Format(@"{0}\UpdateLog\UpdateLog.ini", ApplicationStartup)))
                {
                    File.Delete(string.Format(@"{0}\UpdateLog\UpdateLog.ini", ApplicationStartup));
                    Log.WriteLine(scLogTitle, scUpdate_templog_complete);
                }
            }
            catch
            {
            }
        }

        #endregion
        #region Other Methods

        /// <summary>
        /// Recursively collects files under path whose names match a wildcard pattern. The "*" in
        /// the pattern becomes the regex \S* and the match ignores case and is not anchored, so
        /// "*.exe" finds "APP.EXE". Returns null when the folder does not exist.
        /// </summary>
        public static FileInfo[] SearchFiles(string searchPattern, string path)
        {
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo fileDir = new DirectoryInfo(path);

            if (!fileDir.Exists)
            {
                return null;
            }
            FileSystemInfo[] fileList = fileDir.GetFileSystemInfos();
            if (fileList == null)
            {
                return null;
            }
            searchPattern = searchPattern.Replace("*", @"\S*");
            foreach (FileSystemInfo item in fileList)
            {
                if (item is DirectoryInfo)
                {
                    FileInfo[] fileArray = SearchFiles(searchPattern, item.FullName);
                    files.AddRange(fileArray);
                }
                else if (item is FileInfo)
                {
                    Match m = Regex.Match(item.Name, searchPattern,RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        files.Add((FileInfo)item);
                    }
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// Asks the running main program to exit by sending its window a WM_COPYDATA message with a
        /// fixed command string. The string is encoded with the default code page into unmanaged
        /// memory, which is freed right after SendMessage returns. Nothing is sent if the window is
        /// not found.
        /// </summary>
        public static void KillLANTAFEN()
        {
            IntPtr hLANTAFENHwnd = Native.FindWindow(scNETCFWNDCLASS, scWindowsTitle);
            if (hLANTAFENHwnd != IntPtr.Zero)
            {
                string strKillAsapCmd = "EXIT_LANTAFEN_EXE_NOTIFY";
                byte[] pBytes = Encoding.Default.GetBytes(strKillAsapCmd);
                int nCmdLen = pBytes.Length;
                IntPtr pData = Marshal.AllocHGlobal(nCmdLen);
                Marshal.Copy(pBytes, 0, pData, nCmdLen);
                COPYDATASTRUCT cdStruct = new COPYDATASTRUCT();
                cdStruct.dwData = 0;
                cdStruct.cbData = nCmdLen;
                cdStruct.lpData = pData;
                Native.SendMessage(hLANTAFENHwnd, WM.COPYDATA, IntPtr.Zero, ref cdStruct);
                Marshal.FreeHGlobal(pData);
            }
        }

        const string scSection_time = "General";
        const string scKey_updateTimeApp = "AppUpdateTime";
        const string scKey_updateTimeElec = "ElectricUpdateTime";
        const string scTargetFile_time = @"{0}\Profiles\UpdateTime.inf";

        /// <summary>
        /// Writes the current local time, formatted by DateTime.ToString in the current culture,
        /// into UpdateTime.inf for each part flagged as updated; with both flags false nothing is
        /// written.
        /// </summary>
        private static void RecordUpdateTime(string ApplicationStartup, bool isAppUpdated, bool isElectricUpdated)
        {
            string section = scSection_time;
            string time = DateTime.Now.ToString();
            iProfile profile = new iProfile(string.Format(scTargetFile_time, ApplicationStartup));

            // update time
            if (isAppUpdated)
            {
                profile.SetValue(section, scKey_updateTimeApp, time);
            }
            if (isElectricUpdated)
            {
                profile.SetValue(section, scKey_updateTimeElec, time);
            }
        }

        /// <summary>
        /// Waits for at least the given time while pumping window messages every 20 ms so the UI
        /// stays responsive. Even 0 ms waits one 20 ms slice, and 100 ms takes about five passes.
        /// </summary>
        public static void Sleep(Int32 milliSeconds)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                Thread.Sleep(20);
                Application.DoEvents();
                if ((DateTime.Now - start).TotalMilliseconds >= milliSeconds)
                    return;
            }
        }

        /// <summary>
        /// Reads the whole file in one Read call and decodes it as ASCII, so any byte above 127
        /// becomes '?'. FileMode.Open throws if the file does not exist.
        /// </summary>
        public static string ReadAllText(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open);
            byte[] btyes = new byte[fileStream.Length];
            fileStream.Read(btyes, 0, btyes.Length);
            fileStream.Close();
            return Encoding.ASCII.GetString(btyes, 0, btyes.Length);
        }

        /// <summary>
        /// Any exception from byte.Parse gives false with value 0; for example "1FF" with HexNumber
        /// overflows a byte and returns false.
        /// </summary>
        public static bool byteTryParse(string str, NumberStyles style, out byte value)
        {
            value = 0;
            try
            {
                value = byte.Parse(str, style);
                return true;
            }
            catch
            { }
            return false;
        }

        public static bool ushortTryParse(string str, NumberStyles style, out ushort value)
        {
            value = 0;
            try
            {
                value = ushort.Parse(str, style);
                return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// A null or empty str returns false; otherwise the search uses culture-sensitive IndexOf,
        /// so an empty value returns true.
        /// </summary>
        public static bool stringContains(string str, string value)
        {
            if (string.IsNullOrEmpty(str)) return false;
            return str.IndexOf(value) >= 0;
        }

        /// <summary>
        /// Returns -1 when filtering cannot be checked (no list text, no list name, or serial "?"),
        /// 1 on a match and 0 otherwise. The named entry is read from the SNLists text; if it
        /// contains "Regex", the text inside "Regex{...}" is the pattern, so "Regex{^AB\d+$}"
        /// accepts "AB123". Otherwise it is a comma list compared after trimming and ignoring case,
        /// so "ab1, CD2" accepts "AB1".
        /// </summary>
        private static int MatchSerialNumber(string SNLists, string SNListName, string serialNumber)
        {
            if (!string.IsNullOrEmpty(SNLists) && !string.IsNullOrEmpty(SNListName) && serialNumber != @"?")
            {
                string regex = iProfile.GetValueFrom(SNLists,SNListName);
                if (regex.IndexOf("Regex", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    Regex r = new Regex(@"Regex\s*\{(?<pattern>.+)\}\s*", RegexOptions.IgnoreCase);
                    Match m = r.Match(regex);
                    string pattern = m.Groups[@"pattern"].Value;
                    return Regex.IsMatch(serialNumber, pattern) ? 1 : 0;
                }
                else
                {
                    string[] entities = regex.Split(new Char[] { ',' });
                    if (entities.Length > 0 && !string.IsNullOrEmpty(regex))
                    {
                        foreach (string str in entities)
                        {
                            if (serialNumber.Equals(str.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                return 1;
                            }
                        }
                    }
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 when category or version is empty, so the caller applies the rule. Otherwise
        /// the category is used as a case-insensitive, unanchored regex against the version text;
        /// category "^2\." accepts version "2.10".
        /// </summary>
        private static int MatchCategory(string category, string version)
        {
            if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(version)) return -1;

            return Regex.IsMatch(version, category, RegexOptions.IgnoreCase) ? 1 : 0;
        }
        #endregion
    }
}
