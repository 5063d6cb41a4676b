/*
 * Builds the end-of-game ranking from the connected buzzers' points. It shows up to three places,
 * and buzzers tied on the same points share a place and its gold, silver or rosy-brown colour.
 * UpdateGameResults rebuilds TopTeams from scratch and also runs on every language change, so the
 * localized texts follow the language. ResetGamePoints sets the points on buzzers and controls to
 * zero and then refreshes the ranking.
 */
using Quizbuzzer.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Quizbuzzer.ViewModels
{
    public class GameEndViewModel : NotifiyPropertyChanged
    {
        public LocalizationUtil Localization { get; } = LocalizationUtil.Instance;
        public ObservableCollection<TeamText> TopTeams { get; set; } = new ObservableCollection<TeamText>();

        /// <summary>
        /// The place index selects the colour, and the array length limits the ranking to three
        /// places.
        /// </summary>
        private static readonly Color[] colors = {
            Colors.Gold,
            Colors.Silver,
            Colors.RosyBrown
        };

        public GameEndViewModel()
        {
            Localization.LanguageChanged += UpdateGameResults;
        }

        public void ResetGamePoints()
        {
            foreach (Buzzer buzzer in GlobalVariables.ConnectedBuzzers)
            {
                buzzer.gamePoints = 0;
            }
            foreach (BuzzerControl control in GlobalVariables.BuzzerControls)
            {
                control.ResetPoints();
            }
            UpdateGameResults();
        }
        public void UpdateGameResults()
        {
            var sortedBuzzers = GlobalVariables.ConnectedBuzzers.OrderByDescending(b => b.gamePoints).ToList();

            IDictionary<int, IEnumerable<Buzzer>> topGroups = new Dictionary<int, IEnumerable<Buzzer>>();
            // Example: points 10, 10, 7, 5 and 3 give place 0 both buzzers with 10, place 1 the 7
            // and place 2 the 5, and the 3 is left out. With no buzzers, no place is made and
            // TopTeams stays empty.
            for (int i = 0; i < colors.Length && sortedBuzzers.Count > 0; i++)
            {
                // Takes every remaining buzzer equal to the highest remaining score; Skip then
                // removes exactly that tied group from the front of the sorted list.
                topGroups[i] = sortedBuzzers.Where(b => b.gamePoints == (sortedBuzzers.FirstOrDefault()?.gamePoints)).ToList();
                sortedBuzzers = sortedBuzzers.Skip(topGroups[i].Count()).ToList();
            }

            TopTeams.Clear();
            // Tied teams share the same number, and the next place follows on without a gap, so
            // the numbers run 1, 1, 2.
            for (int i = 0; i < topGroups.Count(); i++)
            {
                foreach (Buzzer buzzer in topGroups[i].ToList())
                {
                    TopTeams.Add(new TeamText()
                    {
                        PlaceText = string.Format("{0}. {1}: ", i + 1, Localization.PlaceText),
                        TeamName = buzzer.Name ?? "",
                        PointsText = string.Format("{0}: {1}", Localization.PointsText, buzzer.gamePoints),
                        Position = i+1,
                        Background = new SolidColorBrush(buzzer.BuzzerColor),
                        PlaceColor = new SolidColorBrush(colors[i])
                    });
                }
            }
        }

        public struct TeamText
        {
            public string PlaceText { get; set; }
            public string PointsText { get; set; }
            public string TeamName { get; set; }
            public int Position { get; set; }
            public Brush Background { get; set; }
            public Brush PlaceColor { get; set; }
        }
    }
}
