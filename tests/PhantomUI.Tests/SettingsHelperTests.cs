/*
 * Checks the settings file round trip: the defaults written by CreateDefaultSettings read back as
 * Round on, Transparency and Autosubmit off, and Size 1, under a [Settings] header.
 */
using System.IO;
using PhantomUI.Helpers;
using Xunit;

namespace PhantomUI.Tests
{
    public class SettingsHelperTests : TestFolder
    {
        [Fact]
        public void DefaultSettings_AreWrittenAndReadBack()
        {
            SettingsHelper.CreateDefaultSettings();

            IniTemplateHelper settings = SettingsHelper.ReadSettingsIni();
            Assert.StartsWith("[Settings]\n", File.ReadAllText(Constants.SETTINGS_INI_PATH));
            Assert.True(settings.Round);
            Assert.False(settings.Transparency);
            Assert.False(settings.Autosubmit);
            Assert.Equal(1, settings.Size);
        }

        [Fact]
        public void ChangedSetting_IsSavedAndTheOthersKept()
        {
            SettingsHelper.CreateDefaultSettings();

            // Each ReadSettingsIni call gives a new helper, so Size stays 2 after the second
            // change only if the first change reached the file and every save rewrites all keys.
            SettingsHelper.ReadSettingsIni().Size = 2;
            SettingsHelper.ReadSettingsIni().Transparency = true;

            IniTemplateHelper settings = SettingsHelper.ReadSettingsIni();
            Assert.Equal(2, settings.Size);
            Assert.True(settings.Transparency);
            Assert.True(settings.Round);
        }
    }
}
