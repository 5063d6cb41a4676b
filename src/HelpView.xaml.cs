using System.Windows.Controls;

namespace Quizbuzzer
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements stay null until it runs.
        /// </summary>
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
