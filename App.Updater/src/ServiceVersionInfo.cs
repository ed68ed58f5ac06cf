/*
 * Holds one update plan. For the application and each firmware module it records whether an update
 * is wanted, the chosen package file, and that package's firmware and hardware versions. Junction
 * entries are four-slot arrays and pedestal entries are three-slot arrays when VersionHelper fills
 * them. The static Local members are shared by all instances and hold the current versions that
 * VersionHelper compares packages against, so they must be filled before GetVersions runs.
 */
namespace App.Updater
{
    public class ServiceVersionInfo
    {
        public string ServicePath;
        public bool IsAppUpdate;
        public string AppVersion;

        public bool IsLPC1549Update;
        public string LPC1549FWVersion;
        public string LPC1549HWVersion;
        public string LPC1549FilePath;

        public bool IsElectricityUpdate;
        public string ElectricityFWVersion;
        public string ElectricityHWVersion;
        public string ElectricityFilePath;
        public string ElectricityFpgaFWVersion;

        public static string LocalAppVersion;

        public bool IsFPGAUpdate;
        public string FPGAFWVersion;
        public string FPGAHWVersion;
        public string FPGAFilePath;

        /// <summary>
        /// Indexed by module slot; the four junction arrays are kept index-aligned, so slot i of
        /// each describes the same module.
        /// </summary>
        public bool[] IsJunctionModuleUpdate;
        public string[] JunctionModuleFWVersion;
        public string[] JunctionModuleHWVersion;
        public string[] JunctionModuleFilePath;
         
        public static string[] LocalJunctionModuleFWVersions;
        public static string[] LocalJunctionModuleHWVersions;

        public bool[] IsPedestalUpdate;
        public string[] PedestalFWVersion;
        public string[] PedestalHWVersion;
        public string[] PedestalFilePath;
 
        public static string[] LocalPedestalFWVersion;
        public static string[] LocalPedestalHWVersion;
    }
}
