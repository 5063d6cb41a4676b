/*
 * Builds the main window with a MainViewModel as its data context and, when the StartUpEnabled
 * setting is on, shows StartupDialog modally before the constructor returns.
 */
using Quizbuzzer.Properties;
using Quizbuzzer.Util;
using Quizbuzzer.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace Quizbuzzer
{
    public partial class MainWindow : Window
    {
        private readonly MainViewModel mainViewModel;

        public MainWindow()
        {
            InitializeComponent();
            // Arrow keys no longer move focus between this window's controls.
            KeyboardNavigation.SetDirectionalNavigation(this, KeyboardNavigationMode.None);
            try
            {
                mainViewModel = new MainViewModel();
                this.DataContext = mainViewModel;
            }
            catch (Exception ex)
            {
                // A failing view model is logged with its message and stack trace, then rethrown,
                // so the window is not created.
                LoggingUtil.GetLoggerForFile<MainWindow>().LogError(ex, ex.Message + "\n --------------------------------------------------------- \n" + ex.StackTrace);
                throw ex;
            }

            if (Settings.Default.StartUpEnabled)
            {
                StartupDialog  dia = new StartupDialog();
                dia.ShowDialog();
            }
        }
    }
}
