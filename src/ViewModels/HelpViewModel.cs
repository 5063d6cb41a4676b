/*
 * Gives the help view the shared localization texts, which follow language switches.
 */
using Quizbuzzer.Util;

namespace Quizbuzzer.ViewModels
{
    public class HelpViewModel : NotifiyPropertyChanged
    {
        public LocalizationUtil Localization
        {
            get;
        } = LocalizationUtil.Instance;
    }
}
