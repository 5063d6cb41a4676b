/*
 * Holds the program-wide static state that the pages share: the one background-music player, the
 * UDP client, the audio folders under the program's base directory, the chosen sounds, the
 * connected buzzers and the state of the current round.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace Quizbuzzer
{
    public static class GlobalVariables
    {
        /// <summary>
        /// The shared music player; each user stops and disposes it before replacing it, and it is
        /// null when none is held.
        /// </summary>
        public static WaveOutEvent waveOut;
        public static UdpClient client;
        public static List<string> mp3FileNamesBuzzerTon {  get; set; }
        public static List<string> mp3FileNamesHinterGrundMusik { get; set; }

        public static string BaseDirectory { get; } = AppDomain.CurrentDomain.BaseDirectory;
        public static string folderPathBuzzerTon { get; } = Path.Combine(BaseDirectory, "Audios", "BuzzerTon");

        public static string folderPathReviewSound { get; } = Path.Combine(BaseDirectory, "Audios", "ReviewSound");
        public static string folderPathHinterGrundMusik { get; } = Path.Combine(BaseDirectory, "Audios", "HintergrundMusik");
        /// <summary>
        /// The file name of the buzzer sound, as the settings' item keeps it in its Tag.
        /// </summary>
        public static string selectedFileNameBuzzerTon { get; set; } = "1-Ding.mp3";
        /// <summary>
        /// The default is a full path; Path.Combine keeps it whole, so the players open
        /// "...\HintergrundMusik\Jeopardy.mp3".
        /// </summary>
        public static string selectedFileNameHinterGrundMusik { get; set; } = Path.Combine(folderPathHinterGrundMusik, "Jeopardy");
        public static bool IsDefaultHinterGrundMusik { get; set; } = true;
        public static bool IsDefaultBuzzerTon { get; set; } = true;
        public static bool HinterGrundMusikAn { get; set; } = true;


        public static List<Buzzer> ConnectedBuzzers { get; set; } = new List<Buzzer>();
        public static List<BuzzerControl> BuzzerControls { get; set; } = new List<BuzzerControl>();
        public static Buzzer FirstBuzzer { get; set; } = null;
        /// <summary>
        /// Rounds are counted from 1.
        /// </summary>
        public static int countRounds = 1;
        public static bool BuzzerPressed_WaitForAnswer { get; set; }
        public static bool roundOver = false;

        public static int teamCounter = 1; //Demo Mannschaften zählen
        public static Stopwatch Timer { get; set; } = new Stopwatch();
        public static bool Initialized = false;

        //FrontEnd 
        public static string TimePressed { get; set; }


    }
}
