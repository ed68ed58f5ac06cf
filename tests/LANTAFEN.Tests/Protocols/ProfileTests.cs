using System;
using System.IO;
using SelreFen.IO.Profile;
using Xunit;

namespace LANTAFEN.Tests.Protocols
{
    public class ProfileTests
    {
        [Fact]
        public void Values_PersistThroughBackslashPath_AndSectionsDelete()
        {
            string dir = Path.Combine(Path.GetTempPath(), "iprofile-" + Guid.NewGuid().ToString("N"));
            string file = dir + "\\Profiles\\Config\\System.config";
            try
            {
                var writer = new iProfile(file);
                writer.SetValue("Display", "TemperatureUnit", 1002);
                writer.SetValue("General", "TouchBeep", false);
                writer.SetValue("Display", "Digits", 6);
                writer.SetValue("display", "digits", 7);

                var reader = new iProfile(file);
                Assert.Equal("1002", reader.GetValue("Display", "TemperatureUnit", "1001"));
                Assert.Equal("7", reader.GetValue("Display", "Digits"));
                Assert.False(Boolean.Parse(reader.GetValue("General", "TouchBeep", "true")));
                Assert.Equal("1002", iProfile.GetValueFrom(file, "TemperatureUnit"));

                reader.DeleteKey("General", "TouchBeep");
                reader.DeleteSections("Display");
                Assert.Equal("true", writer.GetValue("General", "TouchBeep", "true"));
                Assert.Equal("", writer.GetValue("Display", "Digits"));
                Assert.Equal("", iProfile.GetValueFrom(file, "TemperatureUnit"));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
