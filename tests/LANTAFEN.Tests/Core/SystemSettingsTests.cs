using System;
using System.IO;
using LANTAFEN.Core.Settings;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using Xunit;

namespace LANTAFEN.Tests.Core
{
    /// <summary>
    /// SystemSettings loads its profile once per program start; each start is run here in a fresh
    /// AppDomain whose folder is the test output (Utility.StartupPath).
    /// </summary>
    public class SystemSettingsTests : IDisposable
    {
        // The settings are the test folder's profile: later tests start from the defaults.
        public void Dispose()
        {
            File.Delete(ProfilePath);
        }

        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        private static readonly string ProfilePath = Path.Combine(Folder, "Profiles", "Config", "System.config");

        private static string Start(CrossAppDomainDelegate program)
        {
            AppDomain domain = AppDomain.CreateDomain("LANTAFEN", null, new AppDomainSetup { ApplicationBase = Folder });
            try
            {
                domain.DoCallBack(program);
                return (string)domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ChangeSettings()
        {
            SystemSettings.Nplc = 200;
            SystemSettings.FilterWindow = 25;
            SystemSettings.SystemDisplayDigits = 8;
            SystemSettings.SystemTemperatureUnit = TemperatureUnit.F;
            SystemSettings.TouchBeepEnable = false;
            SystemSettings.DataPassword = "secret";
        }

        private static void ReadSettings()
        {
            AppDomain.CurrentDomain.SetData("result", string.Join(";",
                SystemSettings.Nplc, SystemSettings.FilterWindow, SystemSettings.SystemDisplayDigits,
                SystemSettings.SystemTemperatureUnit.Name, SystemSettings.TouchBeepEnable,
                SystemSettings.DataPassword == "secret"));
        }

        private static void UserFactoryRestore()
        {
            SystemSettings.FactoryRestore(Roles.User);
        }

        [Fact]
        public void SettingsAreKeptInTheProfileAcrossStarts()
        {
            File.Delete(ProfilePath);
            Assert.Equal("1000;10;7;°C;True;False", Start(ReadSettings));

            Start(ChangeSettings);
            Assert.Equal("200", new iProfile(ProfilePath).GetValue("Display", "Nplc"));
            Assert.Equal("200;25;8;°F;False;True", Start(ReadSettings));
        }

        [Fact]
        public void UserFactoryRestoreKeepsTheDataSecuritySettings()
        {
            File.Delete(ProfilePath);
            Start(ChangeSettings);
            Start(UserFactoryRestore);
            Assert.Equal("1000;10;7;°C;True;True", Start(ReadSettings));
        }
    }
}
