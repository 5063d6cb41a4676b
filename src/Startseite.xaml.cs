using System.Windows.Controls;
using System.Runtime;
using NAudio.Wave;
using System.Net.NetworkInformation;
using System.Windows;
using Quizbuzzer.Util;
using Quizbuzzer.ViewModels;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Media;
using System.Windows.Threading;

namespace Quizbuzzer
{
    public partial class Startseite : UserControl
    {
        private LocalizationUtil Localization { get; } = LocalizationUtil.Instance;

        /// <summary>
        /// The page shows MainWindow's MainViewModel.
        /// </summary>
        private GameViewModel Game => ((MainViewModel)DataContext).GameViewModel;

        private GameEndViewModel gameEndViewModel;

        public Startseite()
        {
            // Turns off arrow-key focus movement inside the page.
            System.Windows.Input.KeyboardNavigation.SetDirectionalNavigation(this, System.Windows.Input.KeyboardNavigationMode.None);
            InitializeComponent();         
            ShowGameState();
            Localization.LanguageChanged += ShowGameState;
        }   

        /// <summary>
        /// On the first load only: opens port 1235 for the devices, broadcasts Master every few
        /// seconds so that they learn this PC's address, and receives their datagrams on the UI
        /// thread.
        /// </summary>
        private async void Startseite_Loaded(object sender, RoutedEventArgs e)
        {
            if (GlobalVariables.Initialized)
                return;
            GlobalVariables.Initialized = true;
            GlobalVariables.client = new UdpClient(1235);

            var masterTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
            masterTimer.Tick += async (_, _) =>
            {
                var ipv4 = await NetworkUtil.GetIPAddressForSSID("BuzzerMinelin");
                try
                {
                    if (ipv4 != null)
                        BuzzerUtil.SendBroadcastCommandToALLBuzzers(ToDo.Master, ipv4);
                }
                catch (SocketException)
                {
                    // The Wi-Fi went away after the lookup; the next tick tries again.
                }
            };
            masterTimer.Start();

            while (true)
            {
                try
                {
                    ReceiveFromBuzzer(await GlobalVariables.client.ReceiveAsync());
                }
                catch (SocketException)
                {
                    // Windows reports here that a device no longer listens; the others still send.
                }
            }
        }

        /// <summary>
        /// A datagram from a new address registers that device as a team; a Pressed byte from a
        /// known device is a press of its button.
        /// </summary>
        private void ReceiveFromBuzzer(UdpReceiveResult datagram)
        {
            Buzzer buzzer = GlobalVariables.ConnectedBuzzers.FirstOrDefault(b => b.Address.Equals(datagram.RemoteEndPoint.Address));
            if (buzzer == null)
            {
                buzzer = new Buzzer(datagram.RemoteEndPoint.Address) { Name = "Team " + GlobalVariables.teamCounter++ };
                GlobalVariables.ConnectedBuzzers.Add(buzzer);
                var control = new BuzzerControl(buzzer);
                control.NotifyBuzzerPressed += BuzzerControl_NotifyBuzzerPressed;
                GlobalVariables.BuzzerControls.Add(control);
                TeamPanel.Children.Add(control);
            }
            else if (datagram.Buffer.Length > 0 && datagram.Buffer[0] == (byte)ToDo.Pressed)
            {
                buzzer.Press();
            }
        }

        private void BuzzerControl_NotifyBuzzerPressed()
        {
            gameState.Pulsing = false;
            ShowGameState();
        }

        /// <summary>
        /// The round's number and, once a team has pressed, who was first and when.
        /// </summary>
        private void ShowGameState()
        {
            lbl_showRounds.Content = string.Format(Localization.RoundText, GlobalVariables.countRounds);
            lbl_firstBuzzer.Content = GlobalVariables.FirstBuzzer == null ? string.Empty : string.Format(Localization.FirstBuzzerText, GlobalVariables.FirstBuzzer.Name, GlobalVariables.TimePressed);
        }

        private void btnStartQuestion_Click(object sender, RoutedEventArgs e)
        {
            StartQuestion();
        }

        /// <summary>
        /// Shows the next question and arms the devices: the first press from now on wins.
        /// </summary>
        private async void StartQuestion()
        {
            Game.NextQuestion();
            GlobalVariables.FirstBuzzer = null;
            GlobalVariables.roundOver = false;
            ClearHighlights();
            ShowGameState();
            await BuzzerUtil.SendResetCommandToAllBuzzersAsync(true);
            GlobalVariables.Timer.Restart();
            if (GlobalVariables.HinterGrundMusikAn)
                AudioUtil.PlayHinterGrundMusik();
            gameState.Pulsing = true;
        }

        /// <summary>
        /// Scores the answer of the team that pressed first, with its colour and sound where the
        /// settings ask for them. False while no team has pressed or the round is over.
        /// </summary>
        private bool ScoreAnswer(bool right)
        {
            BuzzerControl control = GlobalVariables.BuzzerControls.FirstOrDefault(c => c.Buzzer == GlobalVariables.FirstBuzzer);
            if (control == null || GlobalVariables.roundOver)
                return false;
            control.UpdateGamePoints(right);
            if (Game.ResultColorEnabled)
                control.SetTeamNameBackground(right ? Brushes.Green : Brushes.Red);
            if (Game.ReviewSoundEnabled)
                AudioUtil.PlayReviewSound(right ? "Richtig.mp3" : "Falsch.mp3");
            return true;
        }

        private void btnWin_Click(object sender, RoutedEventArgs e)
        {
            if (ScoreAnswer(true))
                GlobalVariables.roundOver = true;
        }

        /// <summary>
        /// The other teams may press again; with LockBuzzerAfterWrong the team that answered stays
        /// off until the next round.
        /// </summary>
        private async void btnLose_Click(object sender, RoutedEventArgs e)
        {
            if (!ScoreAnswer(false))
                return;
            if (Game.LockBuzzerAfterWrong)
                GlobalVariables.FirstBuzzer.LockedBuzzerAfterWrong = true;
            GlobalVariables.FirstBuzzer = null;
            ShowGameState();
            await BuzzerUtil.SendResetCommandToAllBuzzersAsync(false, Game.LockBuzzerAfterWrong);
            GlobalVariables.Timer.Start();
            if (GlobalVariables.HinterGrundMusikAn)
                AudioUtil.PlayHinterGrundMusik();
            gameState.Pulsing = true;
        }

        /// <summary>
        /// Without the start button, the next round also starts the next question.
        /// </summary>
        private void nextRound_Click(object sender, RoutedEventArgs e)
        {
            GlobalVariables.countRounds++;
            BuzzerUtil.ResetBuzzerLocked();
            ClearHighlights();
            ShowGameState();
            if (!Game.PlayButtonEnabled)
                StartQuestion();
        }

        private void ClearHighlights()
        {
            foreach (BuzzerControl control in GlobalVariables.BuzzerControls)
            {
                control.SetTeamNameBackground(Brushes.White);
            }
        }

        private void btnEndGame_Click(object sender, RoutedEventArgs e)
        {
            gameEndViewModel ??= new GameEndViewModel();
            gameEndViewModel.UpdateGameResults();
            new Window
            {
                Title = Localization.ResultsText,
                Content = new GameEnd { DataContext = gameEndViewModel },
                SizeToContent = SizeToContent.WidthAndHeight,
                Owner = Window.GetWindow(this)
            }.Show();
        }
    }
}
