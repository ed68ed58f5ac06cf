using System.Drawing;
using System.Globalization;
using LANTAFEN.Resources;
using LANTAFEN.Resources.Themes;
using Xunit;

namespace LANTAFEN.Tests.Resources
{
    public class ResourcesTests
    {
        [Theory]
        // A Designer key whose English text carries an apostrophe.
        [InlineData("LANTAFEN_Sensor_MsgItemsNotNull", null, "OhmPi, Steinhart Hart Coefficents' items cannot be null.")]
        // A key LANTAFEN.Apps.SensorTest names through Strings and no Designer declares.
        [InlineData(Strings.LANTAFEN_Apps_SensorTest, null, "Sensor Test")]
        // Another culture has no resources of its own and falls back to the English ones.
        [InlineData("LANTAFEN_Apps_SensorTest_Stabilizing", "de-DE", "Stabilizing")]
        // Empty keys give an empty text.
        [InlineData("", null, "")]
        public void StringsManager_GivesTheEnglishText(string key, string culture, string expected)
        {
            string text = culture == null ? StringsManager.GetString(key) : StringsManager.GetString(key, new CultureInfo(culture));
            Assert.Equal(expected, text);
        }

        [Fact]
        public void StringsManager_MessageTakesItsValue()
        {
            Assert.Equal("Change the temperature source to SN42.",
                string.Format(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgRemindChangeSource"), "SN42"));
        }

        [Fact]
        public void ImagesManager_GivesPlaceholdersTheControlsCanDraw()
        {
            // ucNumericKeyPad lays its keys out over the keypad image at its own 1080x526 size.
            Image keypad = ImagesManager.NumericKeypad;
            Assert.Equal(new Size(1080, 526), keypad.Size);

            // ucTabButton draws with the colour key at pixel (0,0); the placeholder is all key.
            Bitmap tab = (Bitmap)ImagesManager.Tab_Left;
            Assert.True(tab.Width > 0 && tab.Height > 0);
            Assert.Equal(0, tab.GetPixel(0, 0).A);
            Assert.Equal(tab.GetPixel(0, 0), tab.GetPixel(tab.Width - 1, tab.Height - 1));

            // Each read is a new image, so a control disposing its copy leaves others intact.
            Assert.NotSame(ImagesManager.SensorTest, ImagesManager.SensorTest);
            Assert.Equal(4, ImagesManager.Animations.Length);
        }

        [Fact]
        public void Theme_IsThereBeforeAnyIsSetAndGivesReadableColoursAndFonts()
        {
            ThemeResource theme = ThemesManager.Theme;
            Assert.NotNull(theme);
            Assert.Same(theme, ResourcesManager.Theme);
            Assert.NotEqual(theme.InfoTextClr, theme.WorkspaceBackClr);
            Assert.NotEqual(theme.TableCellActivedBackClr, theme.TableCellDafaultBackClr);
            Assert.True(theme.PVMediumFont.Size > theme.PVSmallFont.Size);
            Assert.True(theme.PVSmallFont.Size > theme.PVVerySmallFont.Size);
        }
    }
}
