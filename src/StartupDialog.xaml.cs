/*
 * A window that is its own data context so its bindings reach Localization; it loads the language
 * of the current culture's two-letter code and closes on its button.
 */
using Quizbuzzer.Properties;
using Quizbuzzer.Util;
using System.Windows;

namespace Quizbuzzer
{
    public partial class StartupDialog : Window
    {

        public LocalizationUtil Localization { get; private set; } = LocalizationUtil.Instance;

        public StartupDialog()
        {
            DataContext = this;
            InitializeComponent();
            Localization.LoadLanguage(Localization.CurrentCulture.TwoLetterISOLanguageName);
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
           
        }
    } 
}
