using Quizbuzzer.Properties;
using System.Collections.Generic;
using System.Globalization;

namespace Quizbuzzer.Util
{
    /// <summary>
    /// The program's texts in the chosen language: German from Properties/Resources.resx,
    /// English from Resources.en.resx. Views bind to its text properties.
    /// </summary>
    public class LocalizationUtil : NotifiyPropertyChanged
    {
        public static LocalizationUtil Instance { get; } = new LocalizationUtil();

        public IEnumerable<CultureInfo> Languages { get; } = new[] { new CultureInfo("de"), new CultureInfo("en") };

        /// <summary>
        /// Each language under its two-letter code and under its native name, both lower-case.
        /// </summary>
        public IDictionary<string, CultureInfo> SupportedLanguages { get; } = new Dictionary<string, CultureInfo>();

        public CultureInfo CurrentCulture => Resources.Culture;

        /// <summary>
        /// Raised after a language is loaded, for texts that are set in code rather than bound.
        /// </summary>
        public event Notify LanguageChanged;

        /// <summary>
        /// Starts in the saved language, else in the system's language where it is supported, else
        /// in German.
        /// </summary>
        private LocalizationUtil()
        {
            foreach (CultureInfo language in Languages)
            {
                SupportedLanguages[language.TwoLetterISOLanguageName] = language;
                SupportedLanguages[language.NativeName.ToLower()] = language;
            }

            string startLanguage = Settings.Default.Language;
            if (string.IsNullOrEmpty(startLanguage))
            {
                startLanguage = GetLanguageFamilyOfLanguage(CultureInfo.CurrentUICulture).TwoLetterISOLanguageName;
                if (!SupportedLanguages.ContainsKey(startLanguage))
                    startLanguage = "de";
            }
            LoadLanguage(startLanguage);
        }

        /// <summary>
        /// The neutral culture of a culture, such as "de" for "de-AT".
        /// </summary>
        public static CultureInfo GetLanguageFamilyOfLanguage(CultureInfo culture)
        {
            while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }
            return culture;
        }

        /// <summary>
        /// Switches the texts to the language of the two-letter code and refreshes every binding to
        /// them.
        /// </summary>
        public void LoadLanguage(string language)
        {
            Resources.Culture = CultureInfo.GetCultureInfo(language);
            OnPropertyChanged(string.Empty);
            LanguageChanged?.Invoke();
        }

        public string GetString(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }

        public string PointsText => GetString(nameof(PointsText));
        public string PlaceText => GetString(nameof(PlaceText));
        public string ConnectionErrorText => GetString(nameof(ConnectionErrorText));
        public string ConnectionErrorTitleText => GetString(nameof(ConnectionErrorTitleText));
        public string MessageBoxText => GetString(nameof(MessageBoxText));
        public string Caption => GetString(nameof(Caption));
        public string FormatErrorText => GetString(nameof(FormatErrorText));
        public string UnexpectedErrorText => GetString(nameof(UnexpectedErrorText));
        public string StartQuestionText => GetString(nameof(StartQuestionText));
        public string EndGameText => GetString(nameof(EndGameText));
        public string ResultsText => GetString(nameof(ResultsText));
        public string NextRoundText => GetString(nameof(NextRoundText));
        public string RoundText => GetString(nameof(RoundText));
        public string FirstBuzzerText => GetString(nameof(FirstBuzzerText));
        public string RightText => GetString(nameof(RightText));
        public string WrongText => GetString(nameof(WrongText));
        public string ShowAnswerText => GetString(nameof(ShowAnswerText));
        public string ResetPointsText => GetString(nameof(ResetPointsText));
        public string StartMenuText => GetString(nameof(StartMenuText));
        public string SettingsMenuText => GetString(nameof(SettingsMenuText));
        public string HelpMenuText => GetString(nameof(HelpMenuText));
        public string OpenFileText => GetString(nameof(OpenFileText));
        public string DeleteFileText => GetString(nameof(DeleteFileText));
        public string LanguageText => GetString(nameof(LanguageText));
        public string PlayButtonText => GetString(nameof(PlayButtonText));
        public string ShowStartDialogText => GetString(nameof(ShowStartDialogText));
        public string LockBuzzerText => GetString(nameof(LockBuzzerText));
        public string ResultColorText => GetString(nameof(ResultColorText));
        public string ReviewSoundText => GetString(nameof(ReviewSoundText));
        public string BuzzerSoundText => GetString(nameof(BuzzerSoundText));
        public string BackgroundMusicText => GetString(nameof(BackgroundMusicText));
        public string PlayText => GetString(nameof(PlayText));
        public string ResetBuzzersText => GetString(nameof(ResetBuzzersText));
        public string HelpText => GetString(nameof(HelpText));
        public string StartupText => GetString(nameof(StartupText));
        public string OkText => GetString(nameof(OkText));
    }
}
