using NAudio.Wave;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace Quizbuzzer
{
    public class AudioUtil
    {

        /// <summary>
        /// Does nothing when the saved choice is "Aus". Any earlier player is stopped and disposed
        /// before a new one is made, so only one background track plays at a time.
        /// </summary>
        public static void PlayHinterGrundMusik()
        {
            if (GlobalVariables.selectedFileNameHinterGrundMusik == "Aus")
            {
                return;
            }
            // Pfad zur mp3-Datei für die Hintergrundmusik
           
            string selectedFileName = GlobalVariables.selectedFileNameHinterGrundMusik + ".mp3";
            string selectedFilePath = Path.Combine(GlobalVariables.folderPathHinterGrundMusik, selectedFileName);

            // Stoppen Sie die aktuelle Wiedergabe, falls eine läuft
            if (GlobalVariables.waveOut != null)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }

            // Spielen Sie den neuen Sound ab
            GlobalVariables.waveOut = new WaveOutEvent();
            // A missing directory or file is caught here; the player is then released and left
            // null, so callers can test for null.
            try
            {
                var audioFileReader = new AudioFileReader(selectedFilePath);
                GlobalVariables.waveOut.PlaybackStopped += (_, _) => audioFileReader.Dispose();
                GlobalVariables.waveOut.Init(audioFileReader);
                GlobalVariables.waveOut.Play();
            }catch (IOException e)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }
            
        }

        /// <summary>
        /// Plays a file of the ReviewSound folder once, on a player of its own, so that the
        /// background music goes on.
        /// </summary>
        public static void PlayReviewSound(string fileName)
        {
            var waveOut = new WaveOutEvent();
            var audioFileReader = new AudioFileReader(Path.Combine(GlobalVariables.folderPathReviewSound, fileName));
            waveOut.PlaybackStopped += (_, _) =>
            {
                waveOut.Dispose();
                audioFileReader.Dispose();
            };
            waveOut.Init(audioFileReader);
            waveOut.Play();
        }

        public static void StopHinterGrundMusik()
        {
            if (GlobalVariables.waveOut != null)
            {
                GlobalVariables.waveOut.Stop();
                GlobalVariables.waveOut.Dispose();
                GlobalVariables.waveOut = null;
            }
        }

    }
}
