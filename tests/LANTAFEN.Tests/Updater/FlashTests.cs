using System.IO;
using System.IO.Ports;
using System.Linq;
using App.Updater;
using Xunit;

namespace LANTAFEN.Tests.Updater
{
    [Collection("Updater")]
    public class FlashTests
    {
        [Fact]
        public void PowerBoardReceivesTheFpgaImageOverTheSerialLink()
        {
            using (UpdaterRun run = new UpdaterRun())
            using (StandInDevice device = new StandInDevice(run))
            {
                run.ReadInfo();
                string fpga = Path.Combine(run.Package, "FPGA", "FP_V00.04.hex");
                EIWare board = new EIWare(device.Port, 115200, Parity.None, 8, StopBits.One);
                board.Open();

                Assert.True(board.LoadFirmware(null, fpga), board.Message.ToString());
                Assert.Equal(File.ReadAllLines(fpga).Where(l => l.Length > 0), File.ReadAllLines(Path.Combine(device.Store, "power-board.hex")));
            }
        }

        [Fact]
        public void RecordTheBoardRefusesFailsTheFlashWithTheWriteCode()
        {
            using (UpdaterRun run = new UpdaterRun())
            using (StandInDevice device = new StandInDevice(run))
            {
                run.ReadInfo();
                string fpga = Path.Combine(run.Package, "FPGA", "FP_V00.04.hex");
                string[] lines = File.ReadAllLines(fpga);
                // One data digit changed: the record's check sum no longer holds.
                lines[10] = lines[10].Substring(0, 12) + (lines[10][12] == '0' ? '1' : '0') + lines[10].Substring(13);
                File.WriteAllLines(fpga, lines);
                EIWare board = new EIWare(device.Port, 115200, Parity.None, 8, StopBits.One);
                board.Open();

                Assert.False(board.LoadFirmware(null, fpga));
                Assert.Equal(53, board.Message.ErrorCode);
            }
        }
    }
}
