/*
 * Decides which update packages apply to the application and to each firmware module, and returns
 * the result as a ServiceVersionInfo. One overload takes fixed package paths by position and reads
 * their versions directly. The other scans the subfolders of a service directory. It can keep only
 * packages whose hardware fits the module and whose firmware is newer, and it asks the user
 * through a FirmwareSelect dialog when a folder offers several candidates. Both overloads read the
 * static local-version arrays on ServiceVersionInfo, which must be filled first. GetMaxVersions
 * ranks grouped junction and pedestal packages by firmware.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelreFen.OS;

using App.Updater.Ware;

using AR = System.Reflection.Assembly;
using SelreFen.Application.Core;

namespace App.Updater
{
    public class VersionHelper
    {
        /// <summary>
        /// Reads versions from explicitly given package files, one per fixed position: 0
        /// application, 1 LPC1549, 2 Electricity, 3 FPGA, 4 and 5 primary and secondary junction
        /// service packs, 6 pedestal. An empty entry skips that part. Paths needs at least seven
        /// entries. Any exception, including one from a short array, is caught below and logged,
        /// and the Info filled so far is returned.
        /// </summary>
        public static ServiceVersionInfo GetVersions(string[] Paths)
        {
            ServiceVersionInfo Info = new ServiceVersionInfo();

            try
            {
                // Application version
                if (!string.IsNullOrEmpty(Paths[0]))
                {
                    // The executable's product version becomes the application version. When
                    // Paths[0] is empty, AppVersion is "N/A" instead, whereas the module fields
                    // below simply stay null when their path is empty.
                    System.Version v = Native.GetProductVersionCe(Paths[0]);
                    Info.AppVersion = v.ToString();
                    Info.IsAppUpdate = true;
                    Log.WriteLine("AppVersion", Info.AppVersion);
                }
                else
                    Info.AppVersion = "N/A";

                // LPC1549 version
                if (!string.IsNullOrEmpty(Paths[1]))
                {
                    Info.LPC1549FWVersion = LPC1549.GetLocalFirmwareVersion(Paths[1]).Text;
                    Info.LPC1549HWVersion = LPC1549.GetLocalHardwareVersion(Paths[1]).Text;
                    Info.IsLPC1549Update = true;
                    Info.LPC1549FilePath = Paths[1];
                    Log.WriteLine("LPC1549FWVersion", Info.LPC1549FWVersion);
                }

                // Electricity version
                if (!string.IsNullOrEmpty(Paths[2]))
                {
                    Info.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(Paths[2]).Text;
                    Info.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(Paths[2]).Text;
                    Info.IsElectricityUpdate = true;
                    Info.ElectricityFilePath = Paths[2];
                    Log.WriteLine("ElectricityFWVersion", Info.ElectricityFWVersion);
                }

                // FPGA version
                if (!string.IsNullOrEmpty(Paths[3]))
                {
                    // The FPGA entry is read through the same Electricity version readers as the
                    // Electricity entry.
                    Info.FPGAFWVersion = Electricity.GetLocalFirmwareVersion(Paths[3]).Text;
                    Info.FPGAHWVersion = Electricity.GetLocalHardwareVersion(Paths[3]).Text;
                    Info.IsFPGAUpdate = true;
                    Info.FPGAFilePath = Paths[3];
                    Log.WriteLine("FGPAFWVersion", Info.FPGAFWVersion);
                }

                // Junction Module version
                if (!string.IsNullOrEmpty(Paths[4]) || !string.IsNullOrEmpty(Paths[5]))
                {
                    // Read Servicepack information
                    iVersion primaryFWVersion, primaryHWVersion, secondaryFWVersion, secondaryHWVersion; int i;
                    // Both service packs are read whenever either path is set, so one of these
                    // calls can receive an empty path.
                    JunctionIWare.GetServicePackVersion(Paths[4], out primaryFWVersion, out primaryHWVersion);
                    JunctionIWare.GetServicePackVersion(Paths[5], out secondaryFWVersion, out secondaryHWVersion);

                    // Info was created at the top of this method, so these arrays are always null
                    // here and are allocated with four slots, one per junction module.
                    if (Info.IsJunctionModuleUpdate == null) Info.IsJunctionModuleUpdate = new bool[4];
                    if (Info.JunctionModuleFilePath == null) Info.JunctionModuleFilePath = new string[4];
                    if (Info.JunctionModuleFWVersion == null) Info.JunctionModuleFWVersion = new string[4];
                    if (Info.JunctionModuleHWVersion == null) Info.JunctionModuleHWVersion = new string[4];

                    // Each slot's local hardware version comes from the static array, which must
                    // hold at least four entries. It is compared with the primary pack first, so
                    // when both packs share that hardware the primary wins. Example: local slots
                    // HW V1.0, HW V2.0, HW V3.0, HW V1.0 with primary hardware HW V1.0 and
                    // secondary HW V2.0 give slots 0 and 3 the primary file, slot 1 the secondary,
                    // and slot 2 nothing.
                    for (i = 0; i < 4; i++)
                    {
                        iVersion HWVersion = new iVersion(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]);

                        if (HWVersion == primaryHWVersion)
                        {
                            Info.IsJunctionModuleUpdate[i] = true;
                            Info.JunctionModuleFilePath[i] = Paths[4];
                            Info.JunctionModuleFWVersion[i] = primaryFWVersion.Text;
                            Info.JunctionModuleHWVersion[i] = primaryHWVersion.Text;
                        }
                        else if (HWVersion == secondaryHWVersion)
                        {
                            Info.IsJunctionModuleUpdate[i] = true;
                            Info.JunctionModuleFilePath[i] = Paths[5];
                            Info.JunctionModuleFWVersion[i] = secondaryFWVersion.Text;
                            Info.JunctionModuleHWVersion[i] = secondaryHWVersion.Text;
                        }
                        else
                        {
                            // A slot whose hardware matches neither pack is marked for no update,
                            // with empty strings rather than null.
                            Info.IsJunctionModuleUpdate[i] = false;
                            Info.JunctionModuleFilePath[i] = string.Empty;
                            Info.JunctionModuleFWVersion[i] = string.Empty;
                            Info.JunctionModuleHWVersion[i] = string.Empty;
                        }
                    }

                    Log.WriteLine("PrimaryJunctionFWVersion", primaryFWVersion.Text);
                    Log.WriteLine("SecondaryJunctionFWVersion", secondaryFWVersion.Text);
                }

                // Pedestal Module version
                if (!string.IsNullOrEmpty(Paths[6]))
                {
                    // Read Servicepack information
                    iVersion pedestalFWVersion = PedestalIWare.GetLocalFirmwareVersion(Paths[6]);
                    // The single pedestal package is checked against each of the three local
                    // pedestal hardware versions. Every slot with equal hardware gets it, so
                    // several pedestal slots can be flagged at once here.
                    iVersion pedestalHWVersion = PedestalIWare.GetLocalHardwareVersion(Paths[6]); int i;

                    if (Info.IsPedestalUpdate == null) Info.IsPedestalUpdate = new bool[3];
                    if (Info.PedestalFilePath == null) Info.PedestalFilePath = new string[3];
                    if (Info.PedestalFWVersion == null) Info.PedestalFWVersion = new string[3];
                    if (Info.PedestalHWVersion == null) Info.PedestalHWVersion = new string[3];

                    for (i = 0; i < 3; i++)
                    {
                        iVersion HWVersion = new iVersion(ServiceVersionInfo.LocalPedestalHWVersion[i]);

                        if (HWVersion == pedestalHWVersion)
                        {
                            Info.IsPedestalUpdate[i] = true;
                            Info.PedestalFilePath[i] = Paths[6];
                            Info.PedestalFWVersion[i] = pedestalFWVersion.Text;
                            Info.PedestalHWVersion[i] = pedestalHWVersion.Text;
                        }
                        else
                        {
                            Info.IsPedestalUpdate[i] = false;
                            Info.PedestalFilePath[i] = string.Empty;
                            Info.PedestalFWVersion[i] = string.Empty;
                            Info.PedestalHWVersion[i] = string.Empty;
                        }
                    }
                    Log.WriteLine("PedestalFWVersion", pedestalFWVersion.Text);
                }
            }
            catch (Exception e)
            {
                // The caller gets whatever was filled before the failure; only the log records the
                // exception.
                Log.WriteLine("VersionInfo Exception", e.Message);
            }
            return Info;
        }

        /// <summary>
        /// Builds the plan by scanning the Application, LPC1549, FPGA, Electricity, Junction and
        /// Pedestal subfolders of servicePath, in that order. With both flags false, each folder's
        /// packages are offered without version checks, and a FirmwareSelect dialog asks the user
        /// when several files compete. With matching on, packages must fit the module hardware and,
        /// where firmware is compared, be newer than the current firmware. Exceptions are caught
        /// only around reading the application version.
        /// </summary>
        public static ServiceVersionInfo GetVersions(string servicePath, bool matchFirmware, bool matchHardware)
        {

            ServiceVersionInfo Info = new ServiceVersionInfo();
            Info.ServicePath = servicePath;
            // MATCH records whether any matching was requested, before matchHardware is adjusted.
            // Firmware matching implies hardware matching: (true, false) behaves as (true, true).
            // (false, true) checks hardware only, and the LPC1549, FPGA and Electricity scans then
            // take the first fitting file.
            bool MATCH = (matchFirmware || matchHardware);
            if (!matchHardware && matchFirmware) matchHardware = true;

            string path = string.Format(@"{0}\Application\", servicePath);
            if (Directory.Exists(path))
            {
                string fileName = string.Format(@"{0}\LANTAFEN.exe", path);
                if (File.Exists(fileName))
                {
                    try
                    {
                        System.Version v = Native.GetProductVersionCe(fileName);
                        // A failure reading the product version leaves AppVersion empty, while a
                        // missing executable gives "N/A".
                        Info.AppVersion = v.ToString();
                    }
                    catch { Info.AppVersion = string.Empty; } 
                }
                else Info.AppVersion = "N/A";

                // The application is flagged for update whenever the Application folder exists,
                // even if LANTAFEN.exe is missing.
                Info.IsAppUpdate = true;
            }
            else Info.IsAppUpdate = false;

            // The LPC1549 module's current hardware version. When it is null, the matching search
            // is skipped and the folder is handled as in non-matching mode.
            iVersion localDBMs1549HWVersion = LPC1549.HWVersion;
            path = string.Format(@"{0}\LPC1549\", servicePath);
            if (Directory.Exists(path))
            {
                string[] list = Directory.GetFiles(path);
                if (list.Length > 0)
                {
                    if (localDBMs1549HWVersion != null && MATCH)
                    {
                        // Resetting to empty means a matching run with no newer package reports
                        // empty strings rather than null, while IsLPC1549Update stays false.
                        Info.LPC1549FWVersion = string.Empty;
                        Info.LPC1549HWVersion = string.Empty;
                        Info.LPC1549FilePath = string.Empty;

                        // The search starts from a copy of the module's current firmware. Only
                        // packages strictly newer than it can be chosen, and each later pick must
                        // beat the previous one. Example: current V1.2 and same-hardware packages
                        // V1.1, V1.5 and V1.3 select V1.5. Without firmware matching, the first
                        // same-hardware file is taken and the loop stops.
                        iVersion localFWVersion = LPC1549.FWVersion.Clone(); string packagePath = string.Empty;
                        for (int i = 0; i < list.Length; i++)
                        {
                            iVersion packageHWVersion = LPC1549.GetLocalHardwareVersion(list[i]);
                            if (packageHWVersion == localDBMs1549HWVersion)
                            {
                                iVersion packageFWVersion = LPC1549.GetLocalFirmwareVersion(list[i]);
                                if (!matchFirmware
                                    || (packageFWVersion > localFWVersion))
                                {
                                    localFWVersion = packageFWVersion;
                                    packagePath = list[i];
                                }
                                if (!matchFirmware) break;
                            }
                        }

                        if (!string.IsNullOrEmpty(packagePath))
                        {
                            Info.LPC1549FWVersion = localFWVersion.Text;
                            // The hardware text comes from the module's own version through
                            // ToString, which gives "N/A" for an empty text.
                            Info.LPC1549HWVersion = localDBMs1549HWVersion.ToString();
                            Info.LPC1549FilePath = packagePath;
                            Info.IsLPC1549Update = true;
                        }
                    }
                    else
                    {
                        // A single file is taken without any version check. Several files open a
                        // topmost FirmwareSelect dialog, and an empty or null SelectedItem leaves
                        // no LPC1549 update.
                        if (list.Length == 1)
                        {
                            Info.LPC1549FWVersion = LPC1549.GetLocalFirmwareVersion(list[0]).Text;
                            Info.LPC1549HWVersion = LPC1549.GetLocalHardwareVersion(list[0]).Text;
                            Info.LPC1549FilePath = list[0];
                            Info.IsLPC1549Update = true;
                        }
                        else
                        {
                            using (FirmwareSelect fw = new FirmwareSelect(list) { TopMost = true })
                            {
                                fw.ShowDialog();
                                if (!string.IsNullOrEmpty(fw.SelectedItem))
                                {
                                    Info.LPC1549FWVersion = LPC1549.GetLocalFirmwareVersion(fw.SelectedItem).Text;
                                    Info.LPC1549HWVersion = LPC1549.GetLocalHardwareVersion(fw.SelectedItem).Text;
                                    Info.LPC1549FilePath = fw.SelectedItem;
                                    Info.IsLPC1549Update = true;
                                }
                            }
                        }
                    }

                    // This is logged whenever the folder holds files, so the path can be empty or
                    // null when nothing was chosen.
                    Log.WriteLine("UpdateHelper", "LPC1549FilePath: " + Info.LPC1549FilePath);
                }
            }

            // FPGA must be decided before Electricity, because the Electricity matching search is
            // skipped once an FPGA update is found. Files are checked in the order
            // Directory.GetFiles returns them. The first FPGA flash file that passes the enabled
            // checks is taken, not the newest one, and with both flags false that is simply the
            // first FPGA file.
            path = string.Format(@"{0}\FPGA\", servicePath);
            if (Directory.Exists(path))
            {
                iVersion localDBMFPGAHWVersion = Electricity.FPGAHWVersion;
                string[] list = Directory.GetFiles(path);
                if (list.Length > 0)
                {
                    foreach (string fileName in list)
                    {
                        iVersion version, hwVersion; FlashFileType firmwareType;
                        EIWare.GetFPGAVersionFromFlashFile(fileName, out version, out hwVersion, out firmwareType);

                        if (firmwareType == FlashFileType.FPGA)
                        {
                            if (!matchHardware || hwVersion == localDBMFPGAHWVersion)
                            {
                                // The current FPGA firmware is copied for each file. With firmware
                                // matching on, a package must be strictly newer than it.
                                iVersion localFPGAFWVersion = Electricity.FPGAFWVersion.Clone();
                                if (!matchFirmware || version > localFPGAFWVersion)
                                {
                                    Info.IsFPGAUpdate = true;
                                    Info.FPGAHWVersion = hwVersion.ToString();
                                    Info.FPGAFWVersion = version.ToString();
                                    Info.FPGAFilePath = fileName;

                                    Log.WriteLine("UpdateHelper", "FPGAFilePath: " + Info.FPGAFilePath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            path = string.Format(@"{0}\Electricity\", servicePath);
            if (Directory.Exists(path))
            {
                iVersion localDBMElectricityHWVersion = Electricity.HWVersion;
                string[] list = Directory.GetFiles(path);
                if (list.Length > 0)
                {
                    // The matching search needs three things: a known Electricity hardware
                    // version, a matching request, and no FPGA update chosen above. Otherwise the
                    // folder goes to the single-file or dialog path below, even when matching was
                    // requested.
                    if (localDBMElectricityHWVersion != null && MATCH && !Info.IsFPGAUpdate)
                    {
                        Info.ElectricityFWVersion = string.Empty;
                        Info.ElectricityHWVersion = string.Empty;
                        Info.ElectricityFilePath = string.Empty;

                        // Uses the same newest-above-current search as LPC1549, restricted to
                        // files whose flash type is Electricity. The winning package's hardware
                        // version is kept alongside, so the reported hardware comes from the
                        // chosen file rather than from the module.
                        iVersion localFWVersion = Electricity.FWVersion.Clone(); string packagePath = string.Empty;
                        iVersion localeFPGAHWVersion = new iVersion(); 

                        for (int i = 0; i < list.Length; i++)
                        {
                            iVersion packageFPGAfirmwareVersion, packageHWVersion, packageFWVersion;
                            FlashFileType firmwareType;

                            EIWare.GetElectricityVersionFromFlashFile(list[i], out packageFWVersion, out packageFPGAfirmwareVersion, out packageHWVersion, out firmwareType);

                            if (firmwareType == FlashFileType.Electricity)
                            {
                                if (!matchHardware || packageHWVersion == localDBMElectricityHWVersion)
                                {
                                    if (!matchFirmware || packageFWVersion > localFWVersion)
                                    {
                                        localFWVersion = packageFWVersion;
                                        localeFPGAHWVersion = packageHWVersion;
                                        packagePath = list[i];
                                    }
                                    if (!matchFirmware) break;
                                }
                            }
                        }

                        // ElectricityFpgaFWVersion is not filled on this path; only the
                        // single-file branch below sets it.
                        if (!string.IsNullOrEmpty(packagePath))
                        {
                            Info.ElectricityFWVersion = localFWVersion.Text;
                            Info.ElectricityHWVersion = localeFPGAHWVersion.ToString();
                            Info.ElectricityFilePath = packagePath;
                            Info.IsElectricityUpdate = true;
                        }
                    }
                    else
                    {
                        // A lone file is used only if its flash type is Electricity. Otherwise the
                        // update flag is cleared and the other Electricity fields keep their null
                        // values.
                        if (list.Length == 1)
                        {
                            iVersion version, fpgaVersion, hwversion;
                            FlashFileType firmwareType;
                            EIWare.GetElectricityVersionFromFlashFile(list[0], out version, out fpgaVersion, out hwversion, out firmwareType);
                            if (firmwareType == FlashFileType.Electricity)
                            {
                                Info.ElectricityFWVersion = version.Text;
                                Info.ElectricityFpgaFWVersion = fpgaVersion.Text;
                                Info.ElectricityHWVersion = hwversion.Text;
                                Info.ElectricityFilePath = list[0];
                                Info.IsElectricityUpdate = true;
                            }
                            else
                            {
                                Info.IsElectricityUpdate = false;
                            }
                        }
                        else
                        {
                            // With several files, the dialog lists only those whose flash type, as
                            // read by the FPGA reader, is Electricity. The chosen file is then
                            // read again with the Electricity reader to get its versions.
                            List<string> electricityFilepath = new List<string>();
                            foreach (string fileName in list)
                            {
                                iVersion version, hwversion;
                                FlashFileType firmwareType;
                                EIWare.GetFPGAVersionFromFlashFile(fileName, out version, out hwversion, out firmwareType);
                                if (firmwareType == FlashFileType.Electricity)
                                    electricityFilepath.Add(fileName);
                            }
                            using (FirmwareSelect fw = new FirmwareSelect(electricityFilepath.ToArray()) { TopMost = true })
                            {
                                fw.ShowDialog();
                                if (!string.IsNullOrEmpty(fw.SelectedItem))
                                {
                                    iVersion version, fpgaVersion, hwversion;
                                    FlashFileType firmwareType;
                                    EIWare.GetElectricityVersionFromFlashFile(fw.SelectedItem, out version, out fpgaVersion, out hwversion, out firmwareType);
                                    Info.ElectricityFWVersion = version.Text;
                                    Info.ElectricityHWVersion = hwversion.Text;
                                    Info.ElectricityFilePath = fw.SelectedItem;
                                    Info.IsElectricityUpdate = true;
                                }
                            }
                        }
                    }

                    // Logged whenever the folder holds files, so the path can be null when nothing
                    // was chosen.
                    Log.WriteLine("UpdateHelper", "ElectricityFilePath: " + Info.ElectricityFilePath);
                }
            }

            // The junction arrays are reset to four entries before the folder check. Callers
            // therefore always get non-null arrays of length four, even without a Junction folder,
            // and a slot with no local hardware version keeps false and empty strings.
            Info.IsJunctionModuleUpdate = new bool[4];
            Info.JunctionModuleFilePath = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            Info.JunctionModuleFWVersion = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            Info.JunctionModuleHWVersion = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            path = string.Format(@"{0}\Junction\", servicePath);

            #region Junction
            if (Directory.Exists(path))
            {
                string[] list = Directory.GetFiles(path);
                if (list.Length > 0)
                {
                    // Read Servicepack information
                    Dictionary<string, List<ModulePackageInfo>> packageInfos = new Dictionary<string, List<ModulePackageInfo>>();

                    // Packages are grouped by the exact text of their hardware version. A file is
                    // left out when the service-pack reader returns false for it. Lookups below
                    // use the local hardware text as the key, so a package is found only when the
                    // two texts are identical, not merely equal as parsed versions.
                    foreach (string file in list)
                    {
                        iVersion primaryFWVersion, primaryHWVersion;

                        if (JunctionIWare.GetServicePackVersion(file, out primaryFWVersion, out primaryHWVersion))
                        {
                            ModulePackageInfo junctionInfo = new ModulePackageInfo(file, primaryFWVersion, primaryHWVersion);
                            if (!packageInfos.ContainsKey(primaryHWVersion.Text))
                            {
                                packageInfos[primaryHWVersion.Text] = new List<ModulePackageInfo>();
                            }
                            packageInfos[primaryHWVersion.Text].Add(junctionInfo);
                        }
                    }

                    // In matching mode, each slot takes the newest package for its hardware only
                    // if that package is newer than the slot's firmware, whichever flag was set.
                    // The static local arrays must hold at least four entries.
                    if (MATCH)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]))
                            {
                                iVersion localFWVersion = new iVersion(ServiceVersionInfo.LocalJunctionModuleFWVersions[i]);
                                iVersion localHWVersion = new iVersion(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]);

                                if (packageInfos.ContainsKey(localHWVersion.Text))
                                {
                                    ModulePackageInfo maxPackageInfo;
                                    // Example: slot firmware V2.0 with packages V1.9, V2.3 and
                                    // V2.1 for its hardware picks V2.3. With slot firmware V2.3,
                                    // nothing qualifies and the slot is cleared below.
                                    if (GetMaxVersions(localFWVersion, packageInfos[localHWVersion.Text], out maxPackageInfo))
                                    {
                                        Info.IsJunctionModuleUpdate[i] = true;
                                        Info.JunctionModuleFilePath[i] = maxPackageInfo.FilePath;
                                        Info.JunctionModuleFWVersion[i] = maxPackageInfo.FWVersion.Text;
                                        Info.JunctionModuleHWVersion[i] = maxPackageInfo.HWVersion.Text;
                                        continue;
                                    }
                                }

                                Info.JunctionModuleFilePath[i] = string.Empty;
                                Info.JunctionModuleFWVersion[i] = string.Empty;
                                Info.JunctionModuleHWVersion[i] = string.Empty;
                                Info.IsJunctionModuleUpdate[i] = false;
                            }
                        }
                    }
                    else
                    {
                        // Without matching, a single package for the hardware is taken whatever
                        // its version. Several packages open a dialog for this slot, so slots that
                        // share a hardware version are each asked separately.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]))
                            {
                                iVersion localFWVersion = new iVersion(ServiceVersionInfo.LocalJunctionModuleFWVersions[i]);
                                iVersion localHWVersion = new iVersion(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]);

                                if (packageInfos.ContainsKey(localHWVersion.Text))
                                {
                                    List<ModulePackageInfo> modulePackageInfo = packageInfos[localHWVersion.Text];
                                    if (modulePackageInfo.Count == 1)
                                    {
                                        Info.IsJunctionModuleUpdate[i] = true;
                                        Info.JunctionModuleFilePath[i] = modulePackageInfo[0].FilePath;
                                        Info.JunctionModuleFWVersion[i] = modulePackageInfo[0].FWVersion.Text;
                                        Info.JunctionModuleHWVersion[i] = modulePackageInfo[0].HWVersion.Text;
                                        continue;
                                    }
                                    List<string> fileList = new List<string>();
                                    for (int j = 0; j < modulePackageInfo.Count; j++) fileList.Add(modulePackageInfo[j].FilePath);

                                    using (FirmwareSelect fw = new FirmwareSelect(fileList.ToArray()) { TopMost = true })
                                    {
                                        fw.ShowDialog();
                                        if (!string.IsNullOrEmpty(fw.SelectedItem))
                                        {
                                            // The selected path is mapped back to its package by
                                            // position, since fileList was built in the same order
                                            // as modulePackageInfo.
                                            ModulePackageInfo maxPackageInfo = modulePackageInfo[fileList.IndexOf(fw.SelectedItem)];
                                            Info.IsJunctionModuleUpdate[i] = true;
                                            Info.JunctionModuleFilePath[i] = maxPackageInfo.FilePath;
                                            Info.JunctionModuleFWVersion[i] = maxPackageInfo.FWVersion.Text;
                                            Info.JunctionModuleHWVersion[i] = maxPackageInfo.HWVersion.Text;
                                            continue;
                                        }
                                    }
                                }
                                // Reached when no package exists for the hardware or the dialog
                                // returned no selection.
                                Info.JunctionModuleFilePath[i] = string.Empty;
                                Info.JunctionModuleFWVersion[i] = string.Empty;
                                Info.JunctionModuleHWVersion[i] = string.Empty;
                                Info.IsJunctionModuleUpdate[i] = false;
                            }
                        }
                    }

                    // Logs all four slots, including empty ones.
                    for (int i = 0; i < Info.JunctionModuleFilePath.Length; i++)
                    {
                        Log.WriteLine("UpdateHelper", string.Format("JunctionMouleFilePath {0}: {1}", i, Info.JunctionModuleFilePath[i]));
                    }
                }
            }
            #endregion

            #region pedestal

            // Reset to three empty entries before the folder check, for the same reason as the
            // junction arrays.
            Info.IsPedestalUpdate = new bool[3];
            Info.PedestalFilePath = new string[] { string.Empty, string.Empty, string.Empty };
            Info.PedestalFWVersion = new string[] { string.Empty, string.Empty, string.Empty };
            Info.PedestalHWVersion = new string[] { string.Empty, string.Empty, string.Empty };
            path = string.Format(@"{0}\Pedestal\", servicePath);

            if (Directory.Exists(path))
            {
                // isUpdated gives the update flag only to the first slot that receives a pedestal
                // package. Later slots still get the package path and versions, but with the flag
                // false. Example: if slots 0 and 2 both find a package, slot 0 is true and slot 2
                // is false with its path filled.
                bool isUpdated = false;
                string[] list = Directory.GetFiles(path);

                if (list.Length > 0)
                {
                    // Read Servicepack information
                    Dictionary<string, List<ModulePackageInfo>> packageInfos = new Dictionary<string, List<ModulePackageInfo>>();

                    foreach (string file in list)
                    {
                        iVersion primaryFWVersion, primaryHWVersion;

                        // Pedestal packages are grouped by exact hardware text, as the junction
                        // packages are, using the pedestal service-pack reader.
                        if (PedestalIWare.GetServicePackVersion(file, out primaryFWVersion, out primaryHWVersion))
                        {
                            ModulePackageInfo junctionInfo = new ModulePackageInfo(file, primaryFWVersion, primaryHWVersion);
                            if (!packageInfos.ContainsKey(primaryHWVersion.Text))
                            {
                                packageInfos[primaryHWVersion.Text] = new List<ModulePackageInfo>();
                            }
                            packageInfos[primaryHWVersion.Text].Add(junctionInfo);
                        }
                    }

                    if (MATCH)
                    {
                        // Same newer-than-local rule as the junction slots, over three entries of
                        // the static pedestal arrays.
                        for (int i = 0; i < 3; i++)
                        {
                            if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalPedestalHWVersion[i]))
                            {
                                iVersion localFWVersion = new iVersion(ServiceVersionInfo.LocalPedestalFWVersion[i]);
                                iVersion localHWVersion = new iVersion(ServiceVersionInfo.LocalPedestalHWVersion[i]);


                                if (packageInfos.ContainsKey(localHWVersion.Text))
                                {
                                    ModulePackageInfo maxPackageInfo;
                                    if (GetMaxVersions(localFWVersion, packageInfos[localHWVersion.Text], out maxPackageInfo))
                                    {
                                        if (!isUpdated)
                                        {
                                            Info.IsPedestalUpdate[i] = true;
                                        }
                                        else
                                        {
                                            Info.IsPedestalUpdate[i] = false;
                                        }
                                        Info.PedestalFilePath[i] = maxPackageInfo.FilePath;
                                        Info.PedestalFWVersion[i] = maxPackageInfo.FWVersion.Text;
                                        Info.PedestalHWVersion[i] = maxPackageInfo.HWVersion.Text;
                                        // Set once the first slot is filled, so every later slot,
                                        // in either branch, only records its package.
                                        isUpdated = true;
                                        
                                        continue;
                                    }
                                }

                                Info.PedestalFilePath[i] = string.Empty;
                                Info.PedestalFWVersion[i] = string.Empty;
                                Info.PedestalHWVersion[i] = string.Empty;
                                Info.IsPedestalUpdate[i] = false;
                            }
                        }
                    }
                    else
                    {
                        // Same single-package-or-dialog rule as the junction slots; the flag still
                        // goes only to the first filled slot.
                        for (int i = 0; i < 3; i++)
                        {
                            if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalPedestalHWVersion[i]))
                            {
                                iVersion localFWVersion = new iVersion(ServiceVersionInfo.LocalPedestalFWVersion[i]);
                                iVersion localHWVersion = new iVersion(ServiceVersionInfo.LocalPedestalHWVersion[i]);

                                if (packageInfos.ContainsKey(localHWVersion.Text))
                                {
                                    List<ModulePackageInfo> modulePackageInfo = packageInfos[localHWVersion.Text];
                                    if (modulePackageInfo.Count == 1)
                                    {
                                        if (!isUpdated)
                                        {
                                            Info.IsPedestalUpdate[i] = true;
                                        }
                                        else
                                        {
                                            Info.IsPedestalUpdate[i] = false;
                                        }
                                        Info.PedestalFilePath[i] = modulePackageInfo[0].FilePath;
                                        Info.PedestalFWVersion[i] = modulePackageInfo[0].FWVersion.Text;
                                        Info.PedestalHWVersion[i] = modulePackageInfo[0].HWVersion.Text;
                                        isUpdated = true;
                                        
                                        continue;
                                    }
                                    List<string> fileList = new List<string>();
                                    for (int j = 0; j < modulePackageInfo.Count; j++) fileList.Add(modulePackageInfo[j].FilePath);

                                    using (FirmwareSelect fw = new FirmwareSelect(fileList.ToArray()) { TopMost = true })
                                    {
                                        fw.ShowDialog();
                                        if (!string.IsNullOrEmpty(fw.SelectedItem))
                                        {
                                            ModulePackageInfo maxPackageInfo = modulePackageInfo[fileList.IndexOf(fw.SelectedItem)];
                                            if (!isUpdated)
                                            {
                                                Info.IsPedestalUpdate[i] = true;
                                            }
                                            else
                                            {
                                                Info.IsPedestalUpdate[i] = false;
                                            }
                                            Info.PedestalFilePath[i] = maxPackageInfo.FilePath;
                                            Info.PedestalFWVersion[i] = maxPackageInfo.FWVersion.Text;
                                            Info.PedestalHWVersion[i] = maxPackageInfo.HWVersion.Text;
                                            isUpdated = true;
                                            
                                            continue;
                                        }
                                    }
                                }
                                Info.PedestalFilePath[i] = string.Empty;
                                Info.PedestalFWVersion[i] = string.Empty;
                                Info.PedestalHWVersion[i] = string.Empty;
                                Info.IsPedestalUpdate[i] = false;
                            }
                        }
                    }

                    // Logs all three slots, including empty ones.
                    for (int i = 0; i < Info.PedestalFilePath.Length; i++)
                    {
                        Log.WriteLine("UpdateHelper", string.Format("PedestalMouleFilePath {0}: {1}", i, Info.PedestalFilePath[i]));
                    }
                }
            }
            #endregion
            return Info;
        }

        /// <summary>
        /// Finds the package with the highest firmware in infos and reports whether it is strictly
        /// newer than currentFwVersion. maxInfo is always assigned: an empty ModulePackageInfo for
        /// a null or empty list. On a false result it can still hold the best package, which
        /// callers ignore.
        /// </summary>
        private static bool GetMaxVersions(iVersion currentFwVersion, List<ModulePackageInfo> infos, out ModulePackageInfo maxInfo)
        {
            maxInfo = new ModulePackageInfo();
            if (infos == null || infos.Count == 0) return false;
            maxInfo = infos[0];
            for (int i = 1; i < infos.Count; i++)
            {
                // A later package replaces the current best only when it is strictly greater, so
                // ties keep the earlier one. A package whose category or token count differs from
                // the current best never replaces it.
                if (maxInfo.FWVersion < infos[i].FWVersion) maxInfo = infos[i];
            }
            // Also false when the best package's category differs from the current firmware's,
            // since > then returns false.
            if (maxInfo.FWVersion > currentFwVersion)
            {
                return true;
            }
            return false;
        }
    }
}
