using System.Windows.Controls;
using System.Runtime;
using NAudio.Wave;
using System.Net.NetworkInformation;
using System.Windows;

namespace Quizbuzzer
{
    public partial class Startseite : UserControl
    {
        public Startseite()
        {
            // Turns off arrow-key focus movement inside the page.
            System.Windows.Input.KeyboardNavigation.SetDirectionalNavigation(this, System.Windows.Input.KeyboardNavigationMode.None);
            InitializeComponent();         
        }   
    }
}
