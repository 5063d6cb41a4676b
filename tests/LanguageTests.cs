/*
 * Checks language switching through the settings view model: the texts, the saved setting and the
 * LanguageChanged count. Also checks how a culture maps to its neutral family.
 */
using Quizbuzzer.Properties;
using Quizbuzzer.Util;
using Quizbuzzer.ViewModels;
using System.Globalization;
using Xunit;

namespace Quizbuzzer.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChoosingALanguageSwitchesTheTextsAndSavesIt()
        {
            var settings = new SettingsViewModel();
            LocalizationUtil localization = LocalizationUtil.Instance;
            int changes = 0;
            // LanguageChanged is counted here. The expected count of 2 is one each for English and
            // Deutsch, none for the unsupported name.
            Notify countChange = () => changes++;
            localization.LanguageChanged += countChange;

            settings.SelectedLanguage = "English";
            Assert.Equal("Points", localization.PointsText);
            // Texts read by key follow the switch as well as the bound properties.
            Assert.Equal("Light green", localization.GetString("Lightgreen"));
            Assert.Equal("en", Settings.Default.Language);

            settings.SelectedLanguage = "Deutsch";
            Assert.Equal("Punkte", localization.PointsText);
            Assert.Equal("de", Settings.Default.Language);

            // An unsupported name leaves the selection, the texts and the saved language as they
            // were.
            settings.SelectedLanguage = "Klingonisch";
            Assert.Equal("Deutsch", settings.SelectedLanguage);
            Assert.Equal("Punkte", localization.PointsText);
            Assert.Equal(2, changes);
            // Instance is shared by every test, so the handler must not outlive this one.
            localization.LanguageChanged -= countChange;
        }

        [Theory]
        [InlineData("de-AT", "de")]
        [InlineData("en", "en")]
        [InlineData("", "")]
        public void ALanguageFamilyIsTheNeutralCulture(string culture, string family)
        {
            // "de-AT" climbs to its parent "de". "" is the invariant culture, where the loop stops
            // at once.
            Assert.Equal(family, LocalizationUtil.GetLanguageFamilyOfLanguage(new CultureInfo(culture)).Name);
        }
    }
}
