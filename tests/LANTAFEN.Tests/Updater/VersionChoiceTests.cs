using System.IO;
using App.Updater;
using Xunit;

namespace LANTAFEN.Tests.Updater
{
    [Collection("Updater")]
    public class VersionChoiceTests
    {
        private static ServiceVersionInfo Scan(UpdaterRun run)
        {
            UpdateInfo info = run.ReadInfo();
            return VersionHelper.GetVersions(info.ServicePath, info.Options.MatchFirmware, info.Options.MatchHardware);
        }

        [Fact]
        public void PackageScanChoosesTheFirmwareEachInstalledPartTakes()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                // One electrical file: with an FPGA update it is taken without asking.
                File.Delete(Path.Combine(run.Package, "Electricity", "EL_V01.04.hex"));
                ServiceVersionInfo v = Scan(run);

                Assert.True(v.IsFPGAUpdate);
                Assert.Equal("LTF-FP V00.04", v.FPGAFWVersion);
                Assert.True(v.IsElectricityUpdate);
                Assert.Equal("EL_V01.05.hex", Path.GetFileName(v.ElectricityFilePath));
                // Slot 1 runs V01.02, slot 2 the package's V01.03 already, slots 3 and 4 are empty.
                Assert.Equal(new[] { true, false, false, false }, v.IsJunctionModuleUpdate);
                Assert.Equal("LANTAFEN-MJ V01.03", v.JunctionModuleFWVersion[0]);
                Assert.Equal(new[] { true, false, false }, v.IsPedestalUpdate);
                Assert.Equal("LANTAFEN-M3 V01.03", v.PedestalFWVersion[0]);
                Assert.True(v.IsLPC1549Update);
                Assert.Equal("LTF-CB V02.01", v.LPC1549FWVersion);
                Assert.True(v.IsAppUpdate);
            }
        }

        [Fact]
        public void WithoutFpgaUpdateTheNewestElectricalFileIsTaken()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                Directory.Delete(Path.Combine(run.Package, "FPGA"), true);
                ServiceVersionInfo v = Scan(run);

                Assert.False(v.IsFPGAUpdate);
                Assert.Equal("EL_V01.05.hex", Path.GetFileName(v.ElectricityFilePath));
                Assert.Equal("LTF-EL V01.05", v.ElectricityFWVersion);
            }
        }

        [Theory]
        [InlineData("LTF-CB V02.00", "LTF-CB V01.00.00.01", true)]
        [InlineData("LTF-CB V02.01", "LTF-CB V01.00.00.01", false)]
        [InlineData("LTF-CB V01.09", "LTF-CB V01.00.00.02", false)]
        public void Lpc1549FileIsTakenForNewerFirmwareOnTheSameHardwareOnly(string installedFW, string installedHW, bool update)
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                Directory.Delete(Path.Combine(run.Package, "FPGA"), true);
                run.SetInfo("Versions", "LPC1549FWVersion", installedFW);
                run.SetInfo("Versions", "LPC1549HWVersion", installedHW);
                ServiceVersionInfo v = Scan(run);

                Assert.Equal(update, v.IsLPC1549Update);
            }
        }

        [Fact]
        public void WhenNotIndependentTheNamedFilesAreTheUpdateAndAMissingOneUpdatesNothing()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                run.SetInfo("UpdateArgs", "IndependentUpdate", "False");
                run.SetInfo("UpdateArgs", "FullFileNameFirmwareElectricity", Path.Combine(run.Package, "Electricity", "missing.hex"));
                run.SetInfo("UpdateArgs", "FullFileNameJunction", Path.Combine(run.Package, "Junction", "JM_V01.03.txt"));
                UpdateInfo info = run.ReadInfo();
                info.AppUpdateResult = UpdateResult.Success;
                info.JunctionModuleUpdateResult = new UpdateResult[4];
                info.PedestalUpdateResult = new UpdateResult[3];

                Assert.False(info.VersionInfo.IsElectricityUpdate);
                // Every slot of the installed hardware takes the named file.
                string junction = Path.Combine(run.Package, "Junction", "JM_V01.03.txt");
                Assert.Equal(new[] { junction, junction, "", "" }, info.VersionInfo.JunctionModuleFilePath);
                // The result screen goes through every junction and pedestal slot.
                new UpdateInfomationNew(info).Dispose();
            }
        }
    }
}
