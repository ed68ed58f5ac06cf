using System.IO;
using System.Reflection;
using App.Updater;
using SelreFen.IO.Profile;
using Xunit;

namespace LANTAFEN.Tests.Updater
{
    [Collection("Updater")]
    public class OptionsTests
    {
        [Theory]
        [InlineData("LTF240123", true)]
        [InlineData("LTF250001", false)]
        [InlineData(null, true)]
        public void FileAndProfileOptionsChangeTheInstrumentAsTheySay(string serialNumber, bool inSerialList)
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                if (serialNumber != null)
                    File.WriteAllText(Path.Combine(run.Startup, "Profile", "Host.config"), "[Host]\nSerialNumber=" + serialNumber + "\n");
                File.WriteAllText(Path.Combine(run.Startup, "Obsolete.txt"), "old");
                string general = Path.Combine(run.Startup, "Profiles", "General.Host");
                new iProfile(general).SetValue("General", "CurrentLanguage", "en-US");
                UpdateInfo info = run.ReadInfo();

                typeof(UpdateHelper).GetMethod("UpdateFileOptions", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { info.ApplicationStartup, info.Options, info.ServicePath });
                UpdateHelper.UpdateProfiles(info.ApplicationStartup, info.Options);

                Assert.True(File.Exists(Path.Combine(run.Startup, "Help", "Updater.txt")));
                // Only instruments of the serial-number list Batch24 (or of no known number) get it.
                Assert.Equal(inSerialList, File.Exists(Path.Combine(run.Startup, "Calibration.txt")));
                Assert.False(File.Exists(Path.Combine(run.Startup, "Obsolete.txt")));
                Assert.Equal("80", new iProfile(general).GetValue("Display", "Brightness"));
                // Not overwritten: the key holds a value already.
                Assert.Equal("en-US", new iProfile(general).GetValue("General", "CurrentLanguage"));
            }
        }
    }
}
