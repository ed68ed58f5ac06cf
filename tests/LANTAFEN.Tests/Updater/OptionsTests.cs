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

        [Fact]
        public void ApplicationFolderThatCannotBeWrittenFailsTheApplicationUpdate()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                Directory.CreateDirectory(Path.Combine(run.Package, "Application", "Profiles"));
                File.WriteAllText(Path.Combine(run.Package, "Application", "Profiles", "General.Host"), "[Display]\nBrightness=60\n");
                // A file where the package's Help folder goes: that folder cannot be written.
                Directory.CreateDirectory(Path.Combine(run.Package, "Application", "Help"));
                File.WriteAllText(Path.Combine(run.Package, "Application", "Help", "Manual.txt"), "manual");
                File.WriteAllText(Path.Combine(run.Startup, "Help"), "");
                UpdateInfo info = run.ReadInfo();

                object result = typeof(UpdateHelper).GetMethod("UpdateApplication", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { false, info.ApplicationStartup, info.ServicePath });

                Assert.Equal(UpdateResult.Fail, result);
                // The rest is copied all the same.
                Assert.Equal("60", new iProfile(Path.Combine(run.Startup, "Profiles", "General.Host")).GetValue("Display", "Brightness"));
            }
        }

        [Fact]
        public void FactoryRestoreKeepsTheHostProfileWhenThePackageHoldsOneFromAnEarlierRestore()
        {
            using (UpdaterRun run = new UpdaterRun())
            {
                Directory.CreateDirectory(Path.Combine(run.Package, "Application", "Profiles"));
                File.WriteAllText(Path.Combine(run.Package, "Application", "Profiles", "LANTAFEN.Host"), "[Host]\nCategory=Other\n");
                File.WriteAllText(Path.Combine(run.Startup, "Profiles", "LANTAFEN.Host"), "[Host]\nCategory=UniversalVersion\n");
                File.WriteAllText(Path.Combine(run.Startup, "Old.txt"), "old");
                UpdateInfo info = run.ReadInfo();

                typeof(UpdateHelper).GetMethod("FactoryRestore", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { true, info.ApplicationStartup, info.ServicePath });

                Assert.False(File.Exists(Path.Combine(run.Startup, "Old.txt")));
                Assert.Equal("UniversalVersion", new iProfile(Path.Combine(run.Package, "Application", "Profiles", "LANTAFEN.Host")).GetValue("Host", "Category"));
            }
        }
    }
}
