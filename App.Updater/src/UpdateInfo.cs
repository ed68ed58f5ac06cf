using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelreFen.IO.Profile;

namespace App.Updater
{
    /// <summary>
    /// What one run of the updater does, read from the update-info file (an iProfile file):
    /// [UpdateArgs] the run (ServicePath, ApplicationStartup, IndependentUpdate, ...; the
    /// FullFileName* files when the update is not independent), [Options] the UpdateOptions,
    /// [Versions] what is installed on the instrument, [FileOption1..n] and [ProfileOption1..n]
    /// the file and profile steps. It also holds the results of the run.
    /// </summary>
    public class UpdateInfo
    {
        const string scSection_args = "UpdateArgs";
        const string scSection_options = "Options";
        const string scSection_versions = "Versions";

        public string Args;
        public string ServicePath;
        public string UpdateByUsb;
        public string IndependentUpdate;
        public string RebootHardware;
        public string ApplicationStartup;
        public string Message;

        public string FullFileNameFirmwareLPC1549;
        public string FullFileNameFirmwareElectricity;
        public string FullFileNameFirmwareFPGA;

        public UpdateOptions Options = new UpdateOptions();
        public ServiceVersionInfo VersionInfo;

        public UpdateResult AppUpdateResult;
        public UpdateResult ElectricityUpdateResult;
        public UpdateResult FPGAUpdateResult;
        public UpdateResult LPC1549UpdateResult;
        public UpdateResult[] JunctionModuleUpdateResult;
        public UpdateResult[] PedestalUpdateResult;

        public UpdateInfo(string file)
        {
            iProfile profile = new iProfile(file);

            Args = profile.GetValue(scSection_args, "Args", file);
            ServicePath = profile.GetValue(scSection_args, "ServicePath");
            UpdateByUsb = profile.GetValue(scSection_args, "UpdatedByUsb", "False");
            IndependentUpdate = profile.GetValue(scSection_args, "IndependentUpdate", "True");
            RebootHardware = profile.GetValue(scSection_args, "RebootHardware", "False");
            ApplicationStartup = profile.GetValue(scSection_args, "ApplicationStartup");
            Message = profile.GetValue(scSection_args, "Message");
            FullFileNameFirmwareLPC1549 = profile.GetValue(scSection_args, "FullFileNameFirmwareLPC1549");
            FullFileNameFirmwareElectricity = profile.GetValue(scSection_args, "FullFileNameFirmwareElectricity");
            FullFileNameFirmwareFPGA = profile.GetValue(scSection_args, "FullFileNameFirmwareFPGA");

            Options.MatchFirmware = GetBool(profile, "MatchFirmware", Options.MatchFirmware);
            Options.MatchHardware = GetBool(profile, "MatchHardware", Options.MatchHardware);
            Options.NeedConfirm = GetBool(profile, "NeedConfirm", Options.NeedConfirm);
            Options.ShowResult = GetBool(profile, "ShowResult", Options.ShowResult);
            Options.FactoryRestore = GetBool(profile, "FactoryRestore", Options.FactoryRestore);
            Options.InitializeRegistry = GetBool(profile, "InitializeRegistry", Options.InitializeRegistry);
            Options.VID = GetUShort(profile, "VID", Options.VID);
            Options.PID = GetUShort(profile, "PID", Options.PID);
            Options.Language = profile.GetValue(scSection_options, "Language");
            Options.SNLists = profile.GetValue(scSection_options, "SNLists");
            Options.FileOptions = ReadFileOptions(profile);
            Options.ProfileOptions = ReadProfileOptions(profile);

            ServiceVersionInfo.LocalAppVersion = profile.GetValue(scSection_versions, "AppVersion");
            ServiceVersionInfo.LocalJunctionModuleFWVersions = ReadVersions(profile, "JunctionModule{0}FWVersion", 4);
            ServiceVersionInfo.LocalJunctionModuleHWVersions = ReadVersions(profile, "JunctionModule{0}HWVersion", 4);
            ServiceVersionInfo.LocalPedestalFWVersion = ReadVersions(profile, "Pedestal{0}FWVersion", 3);
            ServiceVersionInfo.LocalPedestalHWVersion = ReadVersions(profile, "Pedestal{0}HWVersion", 3);

            // An independent update scans the package in Program; otherwise the files named here
            // are the update. A file that is missing updates nothing.
            if (!IndependentUpdate.Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                VersionInfo = VersionHelper.GetVersions(new string[] {
                    Existing(profile.GetValue(scSection_args, "FullFileNameApplication")),
                    Existing(FullFileNameFirmwareLPC1549),
                    Existing(FullFileNameFirmwareElectricity),
                    Existing(FullFileNameFirmwareFPGA),
                    Existing(profile.GetValue(scSection_args, "FullFileNameJunction")),
                    Existing(profile.GetValue(scSection_args, "FullFileNameJunctionSecondary")),
                    Existing(profile.GetValue(scSection_args, "FullFileNamePedestal")) });
                VersionInfo.ServicePath = ServicePath;
                // The update and its result screen go through every junction and pedestal slot.
                if (VersionInfo.JunctionModuleFilePath == null)
                {
                    VersionInfo.IsJunctionModuleUpdate = new bool[4];
                    VersionInfo.JunctionModuleFilePath = new string[4];
                    VersionInfo.JunctionModuleFWVersion = new string[4];
                    VersionInfo.JunctionModuleHWVersion = new string[4];
                }
                if (VersionInfo.PedestalFilePath == null)
                {
                    VersionInfo.IsPedestalUpdate = new bool[3];
                    VersionInfo.PedestalFilePath = new string[3];
                    VersionInfo.PedestalFWVersion = new string[3];
                    VersionInfo.PedestalHWVersion = new string[3];
                }
            }
        }

        private static string Existing(string file)
        {
            return File.Exists(file) ? file : string.Empty;
        }

        private static bool GetBool(iProfile profile, string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(profile.GetValue(scSection_options, key), out value) ? value : defaultValue;
        }

        /// <summary>
        /// "0x2E19" or "11801".
        /// </summary>
        private static ushort GetUShort(iProfile profile, string key, ushort defaultValue)
        {
            string text = profile.GetValue(scSection_options, key);
            ushort value;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return ushort.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
            return ushort.TryParse(text, out value) ? value : defaultValue;
        }

        private static string[] ReadVersions(iProfile profile, string keyFormat, int count)
        {
            string[] versions = new string[count];
            for (int i = 0; i < count; i++)
                versions[i] = profile.GetValue(scSection_versions, string.Format(keyFormat, i + 1));
            return versions;
        }

        private static List<FileOption> ReadFileOptions(iProfile profile)
        {
            List<FileOption> options = new List<FileOption>();
            for (int i = 1; ; i++)
            {
                string section = "FileOption" + i;
                FileOption option = new FileOption();
                option.Path = profile.GetValue(section, "Path");
                if (option.Path.Length == 0)
                    break;
                try
                {
                    option.Mode = (FileOptionMode)Enum.Parse(typeof(FileOptionMode), profile.GetValue(section, "Mode", "None"), true);
                }
                catch (ArgumentException)
                {
                    option.Mode = FileOptionMode.None;
                }
                option.SNListName = profile.GetValue(section, "SNListName");
                option.Category = profile.GetValue(section, "Category");
                options.Add(option);
            }
            return options;
        }

        private static List<ProfileOption> ReadProfileOptions(iProfile profile)
        {
            List<ProfileOption> options = new List<ProfileOption>();
            for (int i = 1; ; i++)
            {
                string section = "ProfileOption" + i;
                ProfileOption option = new ProfileOption();
                option.Path = profile.GetValue(section, "Path");
                if (option.Path.Length == 0)
                    break;
                option.Section = profile.GetValue(section, "Section");
                option.Key = profile.GetValue(section, "Key");
                // A missing Value stays null: the step is skipped.
                option.Value = profile.GetValue(section, "Value", null);
                bool.TryParse(profile.GetValue(section, "OverWrite"), out option.OverWrite);
                option.SNListName = profile.GetValue(section, "SNListName");
                option.Category = profile.GetValue(section, "Category");
                options.Add(option);
            }
            return options;
        }
    }
}
