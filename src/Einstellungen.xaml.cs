/*
 * Lets the user pick a buzzer sound and background music from the mp3 files in their audio
 * folders, and preview both. The constructor scans both folders into GlobalVariables lists and
 * builds combo box items from them, with the shown name in Content and the file name in Tag. It
 * then restores the choices saved in application settings. The two selection handlers write the
 * pick into GlobalVariables, where AudioUtil and the preview methods read it, and save the shown
 * name to settings. The buzzer preview plays on a player of its own; the music preview uses the
 * shared GlobalVariables.waveOut and replaces whatever that player held.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using Quizbuzzer.Util;

namespace Quizbuzzer
{
    public partial class Einstellungen : UserControl
    {
  
        public Einstellungen()
        {
            InitializeComponent();
            LoadAudioFilesBuzzerTon();
            LoadAudioFilesHintergrundMusik();
           
            // The combo loaders read the lists filled just above, so they must run after the
            // folder scans; a missing folder leaves its list null and its combo box empty.
            LoadBuzzerTonInComboBox();
            LoadHinterGrundMusikInComboBox();


            // The saved shown name is stored even if no item matches it any more, in which case
            // SelectedItem becomes null while the stored name stays.
            if (Properties.Settings.Default.BackgroundMusic != string.Empty)
            {
                GlobalVariables.selectedFileNameHinterGrundMusik = Properties.Settings.Default.BackgroundMusic;
               var selectedBackground =  cb_HintergrundMusik.Items.Cast<ComboBoxItem>().Where(i => i.Content.ToString() == Properties.Settings.Default.BackgroundMusic).FirstOrDefault();
                cb_HintergrundMusik.SelectedItem = selectedBackground;
            }
            else
            {
                // On first run any item whose name contains "Jeopardy" is preferred, and otherwise
                // the first item is.
                var selectedBackground = cb_HintergrundMusik.Items.Cast<ComboBoxItem>().Where(item => item.Content.ToString().Contains("Jeopardy")).FirstOrDefault();
                if (selectedBackground == null)
                {
                    cb_HintergrundMusik.SelectedIndex = 0; // Setzt die erste ausgewählte Musik
                }else
                cb_HintergrundMusik.SelectedItem = selectedBackground;
            }


            //// Lade Buzzer-Ton
            if(Properties.Settings.Default.BuzzerSound != string.Empty)
            {
                // With no saved buzzer sound, the first item marked IsSelected during loading
                // stays selected while selectedFileNameBuzzerTon keeps its "1-Ding.mp3" default.
               var selectedBuzzerTon = cb_BuzzerTon.Items.Cast<ComboBoxItem>().Where(i => i.Content.ToString() == Properties.Settings.Default.BuzzerSound).FirstOrDefault();
                cb_BuzzerTon.SelectedItem = selectedBuzzerTon;
                // If no item's shown name equals the saved one, the ?. yields null and
                // selectedFileNameBuzzerTon becomes null, replacing its default.
                GlobalVariables.selectedFileNameBuzzerTon = (string)selectedBuzzerTon?.Tag;

            }

        }

        public void LoadAudioFilesBuzzerTon()
        {
            if (Directory.Exists(GlobalVariables.folderPathBuzzerTon))
            {
                // Only file names are kept, not paths, and the folder is not searched recursively;
                // callers combine them with the folder again.
                string[] audioFiles = Directory.GetFiles(GlobalVariables.folderPathBuzzerTon, "*.mp3");

                // A new list is built on each call, so calling this twice does not add duplicates.
                GlobalVariables.mp3FileNamesBuzzerTon = new List<string>();
                foreach (string file in audioFiles)
                {
                    var fileName =Path.GetFileName(file);
                    GlobalVariables.mp3FileNamesBuzzerTon.Add(fileName);
                }


            }

        }

        public void LoadAudioFilesHintergrundMusik()
        {
            
            if (Directory.Exists(GlobalVariables.folderPathHinterGrundMusik))
            {
                // The scan follows the same rules as the buzzer folder: file names only, one
                // level, and a fresh list on each call.
                string[] audioFiles = Directory.GetFiles(GlobalVariables.folderPathHinterGrundMusik, "*.mp3");
               
                GlobalVariables.mp3FileNamesHinterGrundMusik = new List<string>();
                foreach (string file in audioFiles)
                {
                    var fileName = Path.GetFileName(file);
                    GlobalVariables.mp3FileNamesHinterGrundMusik.Add(fileName);
                }
                    
                
            }
           
        }



        private void LoadBuzzerTonInComboBox()
        {
            bool firstItem = true;
            if (GlobalVariables.mp3FileNamesBuzzerTon == null) return;

            foreach (string fileName in GlobalVariables.mp3FileNamesBuzzerTon)
            {
                ComboBoxItem item = new ComboBoxItem();
                // Dateiname extrahieren und Zahlen entfernen
                var modifiedName = Path.GetFileNameWithoutExtension(fileName);  // Text nach dem Bindestrich und ohne Leerzeichen
                // Only the text after the first hyphen is shown: "1-Ding.mp3" gives "1-Ding", the
                // hyphen is at 1, and the shown name is "Ding". A hyphen at index 0 leaves the
                // name whole.
                var indexOfHypen = modifiedName.IndexOf('-');
                if (indexOfHypen > 0)
                {
                    modifiedName = modifiedName.Substring(indexOfHypen + 1).Trim();

                }

                item.Content = modifiedName;
                item.Tag = fileName;
                // The first item is preselected so that the box shows something before the
                // constructor restores the saved choice.
                if (firstItem)
                {
                    item.IsSelected = true;
                    firstItem = false;
                }
                

                cb_BuzzerTon.Items.Add(item);
            }
        }

        private void LoadHinterGrundMusikInComboBox()
        {
            bool firstItem = true;
            if (GlobalVariables.mp3FileNamesHinterGrundMusik == null) return;

            foreach (string fileName in GlobalVariables.mp3FileNamesHinterGrundMusik)
            {
                // Content is the whole name without extension, which both background players
                // extend with ".mp3" again: "Jeopardy.mp3" is shown as "Jeopardy" and played as
                // "Jeopardy.mp3".
                ComboBoxItem item = new ComboBoxItem
                {
                    Content = Path.GetFileNameWithoutExtension(fileName),
                    Tag = fileName
                };
                if (firstItem)
                {
                    item.IsSelected = true;
                    firstItem = false;
                }
                cb_HintergrundMusik.Items.Add(item);
            }
        }



        private void cb_ds_HintergrundMusik(object sender, EventArgs e)
        {
            // Diese Methode wird aufgerufen, wenn eine Auswahl in der ComboBox getroffen wird
            ComboBoxItem selectedItem = cb_HintergrundMusik.SelectedItem as ComboBoxItem;

            if (selectedItem != null)
            {
                // The item "Aus" turns the music off and leaves the stored music name as it was.
                if (selectedItem.Content.ToString() == "Aus")
                {
                    GlobalVariables.HinterGrundMusikAn = false;
                }
                else
                {
                    GlobalVariables.HinterGrundMusikAn = true;
                    GlobalVariables.IsDefaultHinterGrundMusik = false;
                    GlobalVariables.selectedFileNameHinterGrundMusik = selectedItem.Content.ToString();
                }
                // "Aus" is saved too; on the next start the constructor stores it as the music
                // name, and AudioUtil.PlayHinterGrundMusik returns early on it.
                Properties.Settings.Default.BackgroundMusic = selectedItem.Content.ToString();
                Properties.Settings.Default.Save();
                
            }
        }


        /// <summary>
        /// The shown name is saved; the Tag's file name is what PlayBuzzerTonAsync plays.
        /// </summary>
        private void cb_ds_BuzzerTon(object sender, EventArgs e)
        {
            // Diese Methode wird aufgerufen, wenn eine Auswahl in der ComboBox getroffen wird
            ComboBoxItem selectedFileName = (ComboBoxItem)cb_BuzzerTon.SelectedItem;

            if (selectedFileName != null)
            {
                GlobalVariables.IsDefaultBuzzerTon = false;
                // Shown names can repeat: "1-Ding.mp3" and "2-Ding.mp3" both show "Ding", so the
                // constructor's match by shown name restores the first of them.
                GlobalVariables.selectedFileNameBuzzerTon = selectedFileName.Tag.ToString();

                Properties.Settings.Default.BuzzerSound = selectedFileName.Content.ToString();
                Properties.Settings.Default.Save();

            }

        }

        /// <summary>
        /// A sound that cannot be played, such as a missing file, is reported, not lost with the task.
        /// </summary>
        private async void btn_playBuzzerTon(object sender, RoutedEventArgs e)
        {
            try
            {
                await PlayBuzzerTonAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LocalizationUtil.Instance.Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Plays a five second preview on the UI thread, like every other use of the shared waveOut.
        /// The stop releases it only while it still holds this preview's player, so a later preview
        /// or music started in that window goes on.
        /// </summary>
        private async void btn_playHintergrundMusik(object sender, RoutedEventArgs e)
        {
            // Unlike AudioUtil's version, this one has no "Aus" check. With "Aus" stored, it looks
            // for "Aus.mp3", and if that is missing it leaves waveOut null.
            PlayHinterGrundMusik();
            // The player is captured so that the later check can tell whether someone replaced it
            // during the delay. If it is null, the check compares null with null and the stop does
            // nothing.
            var preview = GlobalVariables.waveOut;
            await Task.Delay(5000);
            if (GlobalVariables.waveOut == preview)
                StopHinterGrundMusik();
        }


        /// <summary>
        /// Plays the selected item's file, such as "1-Ding.mp3".
        /// </summary>
        private async Task PlayBuzzerTonAsync()
        {
            string selectedFileName = GlobalVariables.selectedFileNameBuzzerTon;
            string selectedFilePath = Path.Combine(GlobalVariables.folderPathBuzzerTon, selectedFileName);

            // Only a player that is playing is stopped and released; the music does not resume
            // after the buzzer. This runs before the reader opens the file, so a missing buzzer
            // file still ends the music.
            if (GlobalVariables.waveOut != null && GlobalVariables.waveOut.PlaybackState == PlaybackState.Playing)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }

            // Both objects are disposed only after the awaited loop ends, that is, once playback
            // has left the Playing state.
            using (var waveOut = new WaveOutEvent())
            using (var audioFileReader = new AudioFileReader(selectedFilePath))
            {
                waveOut.Init(audioFileReader);
                waveOut.Play();

                // State is polled every 100 ms on a pool thread so the UI thread stays free while
                // the sound plays.
                await Task.Run(() =>
                {
                    while (waveOut.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(100);
                    }
                });
            }
        }

        private void PlayHinterGrundMusik()
        {
            
            // The stored name gets ".mp3" appended; Path.Combine returns the second part whole
            // when it is rooted, so a full path stored there also works.
            string selectedFileName = GlobalVariables.selectedFileNameHinterGrundMusik + ".mp3";
            string selectedFilePath = Path.Combine(GlobalVariables.folderPathHinterGrundMusik, selectedFileName);

            // Stoppen Sie die aktuelle Wiedergabe
            if (GlobalVariables.waveOut != null)
            {
                // The old player is released before a new one is made, because only one player is
                // held in waveOut.
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }

            // Spielen Sie den neuen Sound ab
            GlobalVariables.waveOut = new WaveOutEvent();
            // The reader lives on as long as the player uses it and is disposed when playback stops.
            // A missing file releases the player and leaves it null, as in AudioUtil.
            try
            {
                var audioFileReader = new AudioFileReader(selectedFilePath);
                GlobalVariables.waveOut.PlaybackStopped += (_, _) => audioFileReader.Dispose();
                GlobalVariables.waveOut.Init(audioFileReader);
                GlobalVariables.waveOut.Play();
            }
            catch (IOException)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }
        }

        private void StopHinterGrundMusik()
        {
            // Does nothing when no player is held, as after a missing music file.
            if (GlobalVariables.waveOut != null)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }
        }
    }
      

}
