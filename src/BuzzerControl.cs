using NAudio.Wave;
using Quizbuzzer.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Quizbuzzer
{
    public delegate void Notify();

    /// <summary>
    /// Interaktionslogik für BuzzerControl.xaml
    /// </summary>
    public partial class BuzzerControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The <see cref="Buzzer"/> object representing data associated with the physical buzzer device.
        /// </summary>
        public Buzzer Buzzer { get; set; }
        public event Notify? NotifyBuzzerPressed;
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Updates the value of the field if the new value is different from the current value
        /// and raises the PropertyChanged event.
        /// </summary>
        /// <typeparam name="T">The type of the field and value.</typeparam>
        /// <param name="field">A reference to the field to be modified.</param>
        /// <param name="value">The new value for the field.</param>
        /// <param name="propertyName">The name of the property associated with the field. 
        /// This is automatically populated during compile time using the CallerMemberName attribute.</param>
        public void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            // The default equality comparer is used. Assigning the current value raises no
            // PropertyChanged.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private int points;

        /// <summary>
        /// Gets or sets the game points of the buzzer.
        /// </summary>
        public int Points 
        { 
            get => points;
            set 
            { 
                Set(ref points, value);
                // Buzzer.gamePoints is written on every set, even when the value is unchanged.
                // Buzzer must therefore be non-null before Points is assigned.
                Buzzer.gamePoints = points;
            }
        }


        /// <summary>
        /// Represents a selectable color with its background brush and name.
        /// </summary>
        public class SelectableColor
        {
            /// <summary>
            /// The background color of the selectable color.
            /// </summary>
            public Brush Color { get; set; }

            /// <summary>
            /// Gets or sets the name of the color.
            /// </summary>
            public string Name { get; set; }
        }

        private static ComboBoxItem MakeComboBoxItemForColor(Color backgroundColor) 
        {
            return new ComboBoxItem()
            {
                Background = new SolidColorBrush(backgroundColor),
                Content = colorNames[backgroundColor],
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Center 
            };
        }

        private LocalizationUtil Localization { get; } = LocalizationUtil.Instance;

        /// <summary>
        /// The items follow the order of availableColors. Each item's Content comes from
        /// colorNames, which must already be initialised.
        /// </summary>
        public ObservableCollection<ComboBoxItem> SelectableColorItems { get; private set; } = new ObservableCollection<ComboBoxItem>() { 
            MakeComboBoxItemForColor(Colors.Blue), 
            MakeComboBoxItemForColor(Colors.Green), 
            MakeComboBoxItemForColor(Colors.Turquoise), 
            MakeComboBoxItemForColor(Colors.Red), 
            MakeComboBoxItemForColor(Colors.Purple), 
            MakeComboBoxItemForColor(Colors.DeepPink), 
            MakeComboBoxItemForColor(Colors.Yellow), 
            MakeComboBoxItemForColor(Colors.LawnGreen), 
            MakeComboBoxItemForColor(Colors.Coral), 
            MakeComboBoxItemForColor(Colors.FloralWhite), 
            MakeComboBoxItemForColor(Colors.OrangeRed) 
        };

        /// <summary>
        /// A list of available colors that are used for the teams.
        /// </summary>
        private static readonly List<Color> availableColors = new List<Color> { Colors.Blue, Colors.Green, Colors.Turquoise, Colors.Red, Colors.Purple, Colors.DeepPink, Colors.Yellow, Colors.LawnGreen, Colors.Coral, Colors.FloralWhite, Colors.OrangeRed };
        /// <summary>
        /// A Dictionary that represent the colornames.
        /// </summary>
        private static IDictionary<Color, string> colorNames = new Dictionary<Color, string>()
        {
            { Colors.Blue, LocalizationUtil.Instance.GetString("Blue") },
            { Colors.Green, LocalizationUtil.Instance.GetString("Green") },
            { Colors.Turquoise, LocalizationUtil.Instance.GetString("Turquoise") },
            { Colors.Red, LocalizationUtil.Instance.GetString("Red") },
            { Colors.Purple, LocalizationUtil.Instance.GetString("Purple") },
            { Colors.DeepPink, LocalizationUtil.Instance.GetString("Pink") },
            { Colors.Yellow, LocalizationUtil.Instance.GetString("Yellow") },
            { Colors.LawnGreen, LocalizationUtil.Instance.GetString("Lightgreen") },
            { Colors.Coral, LocalizationUtil.Instance.GetString("Coral") },
            { Colors.FloralWhite, LocalizationUtil.Instance.GetString("White") },
            { Colors.OrangeRed, LocalizationUtil.Instance.GetString("Orange") },
        };
        /// <summary>
        /// A hashset of colors that have been already assigned to teams.
        /// </summary>
        private static readonly HashSet<Color> assignedColors = new HashSet<Color>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BuzzerControl"/> class.
        /// </summary>
        /// <param name="buzzer">The buzzer object associated with this control.</param>
        public BuzzerControl(Buzzer buzzer)
        {
            // The XAML bindings to SelectableColorItems and Points resolve against this control.
            this.DataContext = this;
            KeyboardNavigation.SetDirectionalNavigation(this, KeyboardNavigationMode.None);
            // Buzzer is assigned before InitializeComponent and before any TextChanged or Points
            // setter runs, since both dereference it.
            Buzzer = buzzer ?? throw new ArgumentNullException(nameof(buzzer));
            InitializeComponent();

            tb_teamName.TextChanged += tb_teamName_TextChanged;

            buzzer.BuzzerPressed += BuzzerPressed;

            Buzzer.BuzzerColor = GetNewColor(); // Generiert die Farbe für das Team
            rt_teamColor.Fill = new SolidColorBrush(Buzzer.BuzzerColor); // Setzt das Rechteck auf die Team-Farbe
            UpdateComboBoxColor(Buzzer.BuzzerColor);

            Buzzer.Send(ToDo.Color);

            // This raises TextChanged, which writes the name back to Buzzer.Name only when it is
            // non-empty.
            tb_teamName.Text = Buzzer.Name;

            lb_gamePoints.Content = Localization.PointsText + ": "; // Punkte
            Points = Buzzer.gamePoints;

            Localization.LanguageChanged += UpdateComboBox;
        }

        private void UpdateComboBox()
        {
            // This must be reassigned before the loop, because MakeComboBoxItemForColor reads the
            // static colorNames. The dictionary is shared by every control, so each instance's
            // handler rebuilds it.
            colorNames =  new Dictionary<Color, string>()
            {
                { Colors.Blue, Localization.GetString("Blue") },
                { Colors.Green, Localization.GetString("Green") },
                { Colors.Turquoise, Localization.GetString("Turquoise") },
                { Colors.Red, Localization.GetString("Red") },
                { Colors.Purple, Localization.GetString("Purple") },
                { Colors.DeepPink, Localization.GetString("Pink") },
                { Colors.Yellow, Localization.GetString("Yellow") },
                { Colors.LawnGreen, Localization.GetString("Lightgreen") },
                { Colors.Coral, Localization.GetString("Coral") },
                { Colors.FloralWhite, Localization.GetString("White") },
                { Colors.OrangeRed, Localization.GetString("Orange") },
            };

            for (int i = 0; i < SelectableColorItems.Count; i++)
            {
                // The colour is taken from the old item's brush, so the list keeps its order.
                Color color = ((SolidColorBrush)SelectableColorItems[i].Background).Color;

                bool isSelected = SelectableColorItems[i].IsSelected;
                // The item is replaced rather than edited so that its Content picks up the new
                // name from colorNames. IsSelected is read first because the new item starts
                // unselected.
                SelectableColorItems.RemoveAt(i);
                SelectableColorItems.Insert(i, MakeComboBoxItemForColor(color));

                SelectableColorItems[i].IsSelected = isSelected;
            }

            lb_gamePoints.Content = Localization.PointsText + ": "; // Punkte
            Points = Buzzer.gamePoints;
        }

        public BuzzerControl() { }

        public void ResetPoints()
        {
            Buzzer.gamePoints = 0;
            lb_gamePoints.Content = Localization.PointsText + ": "; // Punkte
            // PropertyChanged is raised only if the points were non-zero before the reset.
            Points = Buzzer.gamePoints;
        }

        /// <summary>
        /// Gets a new color for a team. 
        /// The color is randomly selected from the remaining available colors.
        /// </summary>
        private Color GetNewColor()
        {
            Random random = new Random();
            Color col;
            // A colour is returned only if it is not in assignedColors, which is shared by all
            // controls. Once all eleven colours are taken they are handed out again.
            if (assignedColors.Count == availableColors.Count)
                assignedColors.Clear();
            do
            {
                col = availableColors[random.Next(availableColors.Count)];
            }
            while (assignedColors.Contains(col));

            // Assign the color to the team
            assignedColors.Add(col);

            return col;
        }


        /// <summary>
        /// Sets the background color of the team name TextBox.
        /// </summary>
        /// <param name="color">The background color to set.</param>
        public void SetTeamNameBackground(Brush color)
        {
            tb_teamName.Background = color;
        }

        /// <summary>
        /// Sets the team name to the specified value.
        /// </summary>
        /// <param name="teamName">The team name to set.</param>
        public void SetTeamName(string teamName)
        {
            tb_teamName.Text = teamName;
            Buzzer.Name = teamName;
        }

        /// <summary>
        /// Updates the game points of the buzzer based on win/loose.
        /// </summary>
        /// <param name="isWin">Indicates whether the buzzer has won.</param>
        public void UpdateGamePoints(bool isWin)
        {
            if (isWin)
                ++Buzzer.gamePoints; // Je nachdem, ob der Buzzer gewonnen hat, wird der Punktestand erhöht
            else
                --Buzzer.gamePoints; // ...oder verringert

            // Update des Buzzer-GUI
            lb_gamePoints.Content = Localization.PointsText + ": "; // Punkte
            // gamePoints was already changed above. This assignment makes the points field differ
            // from the old value, so the bound label refreshes.
            Points = Buzzer.gamePoints;
        }

        /// <summary>
        /// Changes the color of the rectangle and sends a command to change the color of the buzzer.
        /// </summary>
        public void ColorChange(int red, int green, int blue)
        {
            // Rechteckfarbe 
            Color buzzerColor = Color.FromRgb((byte)red, (byte)green, (byte)blue);
            Buzzer.BuzzerColor = buzzerColor;
            rt_teamColor.Fill = new SolidColorBrush(buzzerColor);
            UpdateComboBoxColor(buzzerColor);

            Buzzer.Send(ToDo.Color);
        }

        private void UpdateComboBoxColor(Color color)
        {
            foreach (ComboBoxItem cbItem in cb_TeamFarbe.Items)
            {
                // Colours are matched by value. A colour with no matching item leaves the current
                // selection unchanged.
                if ((cbItem.Background as SolidColorBrush).Color == color)
                {
                    cbItem.IsSelected = true;
                    cb_TeamFarbe.SelectedItem = cbItem;
                    break;
                }
            }
        }

        /// <summary>
        /// Handles the event when the team color is changed.
        /// </summary>
        private void cb_dc_teamFarbe(object sender, EventArgs e)
        {
            // DropDownClosed also fires when the list closes without a new choice. In that case
            // the current selection's colour is re-applied and sent to the device again.
            if (cb_TeamFarbe.SelectedItem is ComboBoxItem selectedItem && selectedItem.Background is SolidColorBrush solidColorBrush)
            {
                Color teamColor = solidColorBrush.Color;
                ColorChange(teamColor.R, teamColor.G, teamColor.B);
            }

            var request = new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true };
            this.MoveFocus(request);
        }

        /// <summary>
        /// Handles the event when the buzzer is pressed.
        /// </summary>
        private void BuzzerPressed(object sender, EventArgs e)
        {

            GlobalVariables.Timer.Stop();
            GlobalVariables.BuzzerPressed_WaitForAnswer = true;
            StopHinterGrundMusik();

            // Only the first press after FirstBuzzer is cleared marks a winner. Later presses
            // still stop the timer and music and raise NotifyBuzzerPressed, but change no
            // highlight.
            if (GlobalVariables.FirstBuzzer == null)
            {
                GlobalVariables.FirstBuzzer = this.Buzzer;
                // Neither this call nor PlayBuzzerTonAsync below is awaited. The device commands
                // and the timestamp therefore run without waiting for the brush change or the
                // sound.
                SetBackgroundColorAsync(tb_teamName, Brushes.Orange);

                foreach (Buzzer buzzer in GlobalVariables.ConnectedBuzzers)
                {
                    if (buzzer == GlobalVariables.FirstBuzzer)
                    {
                        buzzer.Send(ToDo.First);
                    }
                    else
                    {
                        buzzer.Send(ToDo.Last);
                    }
                }
                PlayBuzzerTonAsync();

                // timestamp
                GlobalVariables.TimePressed = $"{(int)GlobalVariables.Timer.Elapsed.TotalSeconds}s {GlobalVariables.Timer.Elapsed.Milliseconds}ms";
            }

            // Raised once FirstBuzzer and TimePressed tell who was first.
            NotifyBuzzerPressed();
        }

        /// <summary>
        /// Needs to be async, to update the gui (teamname background)
        /// </summary>
        private async Task SetBackgroundColorAsync(TextBox textBox, Brush brush)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                textBox.Background = brush;
            });
        }

        /// <summary>
        /// Plays the sound of the buzzer button pressed.
        /// </summary>
        private async Task PlayBuzzerTonAsync()
        {
            // The selected item's file name, such as "1-Ding.mp3".
            string selectedFileName = GlobalVariables.selectedFileNameBuzzerTon;
            string selectedFilePath = System.IO.Path.Combine(GlobalVariables.folderPathBuzzerTon, selectedFileName);

            if (GlobalVariables.waveOut != null && GlobalVariables.waveOut.PlaybackState == PlaybackState.Playing)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }

            // Both objects are disposed only after the polling loop ends. Disposing them right
            // after Play() would cut the sound off.
            using (WaveOutEvent waveOut = new WaveOutEvent())
            using (var audioFileReader = new AudioFileReader(selectedFilePath))
            {

                waveOut.Init(audioFileReader);
                waveOut.Play();

                // Polling runs on a pool thread in 100 ms steps, so the UI thread is not blocked
                // while the sound plays.
                await Task.Run(() =>
                {
                    while (waveOut.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(100);
                    }
                });
            }
        }

        private void StopHinterGrundMusik()
        {
            if (GlobalVariables.waveOut != null)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }
        }

        /// <summary>
        /// Handles the event when the team name is changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void tb_teamName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Buzzer == null)
            {
                MessageBox.Show("Buzzer is not initialized!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Clearing the box leaves the previous name on Buzzer. SetTeamName, by contrast,
            // stores any value directly.
            if (!string.IsNullOrEmpty(tb_teamName.Text))
            {
                Buzzer.Name = tb_teamName.Text;
            }
        }

        private async void btn_Identify(object sender, RoutedEventArgs e)
        {
            // Exactly one device is marked as identified: this one is set true and every other one
            // is set false.
            this.Buzzer.SetIdentified(true);

            // Kennung setzen
            foreach (var otherBuzzer in GlobalVariables.ConnectedBuzzers)
            {
                if (otherBuzzer != this.Buzzer)
                {
                    otherBuzzer.SetIdentified(false);
                }
            }

            var request = new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true };
            this.MoveFocus(request);

            foreach (Buzzer buzzer in GlobalVariables.ConnectedBuzzers)
            {
                if (buzzer.IsIdentified)
                {
                    // The identified device gets the same First/Last commands a winning press
                    // sends, so it lights like a winner.
                    buzzer.Send(ToDo.First);
                }
                else
                {
                    buzzer.Send(ToDo.Last);
                }
            }

            // After 1.5 s all devices receive a reset, which ends the identify flash.
            await Task.Run(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(1.5));
                BuzzerUtil.SendResetCommandToAllBuzzersAsync(false, false);
            });
        }
    }
}
