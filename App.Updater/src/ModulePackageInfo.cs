/*
 * Bundles one package file's path with the firmware and hardware versions read from it, so
 * VersionHelper can group and rank candidate packages.
 */
using SelreFen.Application.Core;

namespace App.Updater
{
    public class ModulePackageInfo
    {
        public string FilePath;
        public iVersion FWVersion, HWVersion;

        public ModulePackageInfo() { }
        public ModulePackageInfo(string path, iVersion fw, iVersion hw)
        {
            FilePath = path;
            FWVersion = fw;
            HWVersion = hw;
        }
    }
}
