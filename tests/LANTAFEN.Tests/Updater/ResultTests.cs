using System.IO;
using System.Linq;
using App.Updater;
using LANTAFEN.Windows.Forms;
using Xunit;

namespace LANTAFEN.Tests.Updater
{
    [Collection("Updater")]
    public class ResultTests
    {
        [Fact]
        public void ResultScreenShowsEachPartsOutcome()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                Directory.Delete(Path.Combine(run.Package, "FPGA"), true);
                UpdateInfo info = run.ReadInfo();
                info.VersionInfo = VersionHelper.GetVersions(info.ServicePath, true, true);
                info.AppUpdateResult = UpdateResult.Success;
                info.ElectricityUpdateResult = UpdateResult.Fail;
                Electricity.Message = new ErrorMessage { ErrorCode = 53, Message = "EIWare Write: Update flash data error." };
                info.JunctionModuleUpdateResult = new[] { UpdateResult.Success, UpdateResult.None, UpdateResult.None, UpdateResult.None };
                info.PedestalUpdateResult = new[] { UpdateResult.Fail, UpdateResult.None, UpdateResult.None };
                info.LPC1549UpdateResult = UpdateResult.Success;

                using (UpdateInfomationNew screen = new UpdateInfomationNew(info))
                {
                    ucTable table = screen.Controls.OfType<ucTable>().Single();
                    string[] results = table.Rows.Select(row => row[2].Text).ToArray();
                    // Application, FPGA, electrical, junction 1 and 2, pedestal 2, LPC1549.
                    Assert.Equal(new[] { "√", "N/A", "ERROR53", "√", "N/A", "×", "√" }, results);
                    Assert.Equal("LTF-EL V01.05\r\nLTF-EL V01.00.00.02", table.Rows[2][1].Text);
                }
            }
        }

        [Fact]
        public void PedestalSkippedWithAPackageFileShowsTheInstalledVersion()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                // Pedestal 3 runs the same hardware: it gets the package file but only pedestal 2 is updated.
                Directory.Delete(Path.Combine(run.Package, "FPGA"), true);
                run.SetInfo("Versions", "Pedestal2FWVersion", "LANTAFEN-M3 V01.01");
                run.SetInfo("Versions", "Pedestal2HWVersion", "LANTAFEN-M3 V01.00.00.01");
                UpdateInfo info = run.ReadInfo();
                info.VersionInfo = VersionHelper.GetVersions(info.ServicePath, true, true);
                info.JunctionModuleUpdateResult = new UpdateResult[4];
                info.PedestalUpdateResult = new[] { UpdateResult.Success, UpdateResult.None, UpdateResult.None };

                using (UpdateInfomationNew screen = new UpdateInfomationNew(info))
                {
                    ucTable table = screen.Controls.OfType<ucTable>().Single();
                    string[] pedestal3 = table.Rows.Select(row => row[1].Text).Where(t => t.Contains("V01.01")).ToArray();
                    Assert.Equal(new[] { "LANTAFEN-M3 V01.01\r\nLANTAFEN-M3 V01.00.00.01" }, pedestal3);
                }
            }
        }
    }
}
