/*
 * Drives the main window's three screens (start, settings and help) through mutually exclusive
 * selection flags switched by three DelegateCommands. The constructor builds the child view models
 * and then copies the saved settings into the game view model via the start-screen handler. Only
 * when running as administrator does it also replace this program's Windows Firewall rules with
 * one allowing inbound UDP. Each return to the start screen copies the settings view model's
 * question file, headline and option flags into the game view model again.
 */
using Quizbuzzer.Domain;
using Quizbuzzer.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Security.Principal;
using System.Windows.Input;
using NetFwTypeLib;

namespace Quizbuzzer.ViewModels
{
    public class MainViewModel : NotifiyPropertyChanged
    {
        bool settingsSelected = false;
        bool startSelected;
        public bool StartSelected { get => startSelected; private set => Set(ref startSelected, value); }
        public bool SettingsSelected { get => settingsSelected; set => Set(ref settingsSelected, value); }
        /// <summary>
        /// Checks whether the current Windows identity is in the built-in Administrators role; the
        /// firewall changes are attempted only then.
        /// </summary>
        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Removes every existing rule whose name contains the program id, then adds one rule
        /// allowing inbound UDP for this assembly's path on all interface types. Deleting first
        /// keeps repeated starts from piling up rules with the same name.
        /// </summary>
        private static void DoFirewallStuff()
        {
            var binaryLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var programId = "buzzer minelin.exe";
            // Get the type of HNetCfg FwPolicy2   
            Type tNetFwPolicy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");

            // Retrieve an instance of the class  
            NetFwTypeLib.INetFwPolicy2 fwPolicy2 = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(tNetFwPolicy2);

            // Get the type of INetFwRule   
            Type tInetFwRule = Type.GetTypeFromProgID("HNetCfg.FWRule");

            // Retrieve an instance of the object     
            NetFwTypeLib.INetFwRule FirewallRule = (NetFwTypeLib.INetFwRule)Activator.CreateInstance(tInetFwRule);

            // The matches are materialized into a list before removal, so the Rules collection is
            // not modified while it is being enumerated.
            var rulesToDelete = fwPolicy2.Rules.OfType<INetFwRule>()
           .Where(x => x.Name.Contains(programId)).ToList();

            foreach (var item in rulesToDelete)
            {
                fwPolicy2.Rules.Remove(item.Name);
            }
            // Set the properties of firewall rule   
            FirewallRule.ApplicationName = binaryLocation;
            FirewallRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            FirewallRule.Description = "Allow BuzzerMinelin to communicate with the buzzer network";
            FirewallRule.Enabled = true;
            FirewallRule.InterfaceTypes = "All";
            FirewallRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            FirewallRule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            FirewallRule.Name = programId;
            fwPolicy2.Rules.Add(FirewallRule);

        }
        bool helpSelected;
        public bool HelpSelected { get => helpSelected; set => Set(ref helpSelected, value); }

        public LocalizationUtil Localization
        {
            get;
        } = LocalizationUtil.Instance;

        public MainViewModel()
        {
            // Set before the commands exist; OpenStartScreenHandler sets it again together with
            // the other flags.
            this.StartSelected = true;
            // setup delegates
            OpenSettings = new DelegateCommand(OpenSettingsHandler, CanOpenSettings);
            OpenStartScreen = new DelegateCommand(OpenStartScreenHandler, CanOpenStartScreen);
            // Help stays enabled even while it is shown, unlike settings and start, whose
            // CanExecute checks return false for the screen already selected.
            OpenHelp = new DelegateCommand(OpenHelpHandler, (_) => true);

            // make child models
            GameViewModel = new GameViewModel();
            SettingsViewModel = new SettingsViewModel();
            HelpViewModel = new HelpViewModel();
            // The start screen shows first, so the game starts with the saved settings.
            OpenStartScreenHandler(null);
            if (IsAdministrator())
            {
                DoFirewallStuff();
            }
                
        }

        private void OpenHelpHandler(object? obj)
        {
            this.StartSelected = false;
            this.SettingsSelected = false;
            this.HelpSelected = true;
        }

        // Settings
        public ICommand OpenSettings { get; private set; }
        /// <summary>
        /// Disables the settings command while settings are showing; WPF re-evaluates it on
        /// RequerySuggested.
        /// </summary>
        private bool CanOpenSettings(object? obj) => !this.SettingsSelected;
        private void OpenSettingsHandler(object? arg)
        {
            this.SettingsSelected = true;
            this.StartSelected = false;
            this.HelpSelected = false;
        }

        // StartScreen
        
        public ICommand OpenStartScreen { get; private set; }
        private bool CanOpenStartScreen(object? obj) => !this.StartSelected;
        private void OpenStartScreenHandler(object? arg)
        {


            this.StartSelected = true;
            this.SettingsSelected = false;
            this.HelpSelected = false;

            // An empty filename means the file was deleted, so questions and headline are cleared.
            // A changed file instead sets CurrentQuestionNumber to -1 and clears FileChanged, so
            // this happens once per new file. A null filename, as before any file is chosen,
            // matches neither branch.
            if (this.SettingsViewModel.Filename == String.Empty)
            {
                // reset game
                this.SettingsViewModel.Questions = null;
                this.SettingsViewModel.Headline = "";
            }
            else if (this.SettingsViewModel.FileChanged == true)
            {
                GameViewModel.CurrentQuestionNumber = -1;
                this.SettingsViewModel.FileChanged = false;
            }

            this.GameViewModel.QuestionHeadline = this.SettingsViewModel.Headline;
            this.GameViewModel.Questions = this.SettingsViewModel.Questions;
            // The side screen shows if there is at least one question or a non-empty headline;
            // e.g. no questions with headline "" gives false, and no questions with headline
            // "Quiz" gives true.
            this.GameViewModel.SideScreenVisible = this.GameViewModel.Questions?.Count > 0 || (!this.GameViewModel.QuestionHeadline?.Equals(string.Empty) == true && GameViewModel.QuestionHeadline != null);
            this.GameViewModel.PlayButtonEnabled = this.SettingsViewModel.PlayButtonEnabled;
            this.GameViewModel.LockBuzzerAfterWrong = SettingsViewModel.LockBuzzerAfterWrong;
            this.GameViewModel.ResultColorEnabled = SettingsViewModel.ResultColorEnabled;
            this.GameViewModel.ReviewSoundEnabled = SettingsViewModel.ReviewSoundEnabled;
        }

        public ICommand OpenHelp { get; private set; }


        


        private GameViewModel gameViewModel;

        public GameViewModel GameViewModel { get => this.gameViewModel; set => Set(ref this.gameViewModel, value); }

        private SettingsViewModel settingsViewModel;

        public SettingsViewModel SettingsViewModel { get => this.settingsViewModel; set => Set(ref this.settingsViewModel, value); }


        private HelpViewModel helpViewModel;

        public HelpViewModel HelpViewModel { get => this.helpViewModel; set => Set(ref this.helpViewModel, value); }
    }
}
