using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace Quizbuzzer.Util
{
    public class BuzzerUtil
    {
        static ILogger logger = LoggingUtil.GetLoggerForFile<BuzzerUtil>();

        /// <summary>
        /// Cached local address; null means the next send looks it up again.
        /// </summary>
        static IPAddress ipv4 = null;
        static System.Timers.Timer timer;

        public BuzzerUtil()
        {
        }

        private static void SetupTimer()
        {
            // 20 seconds
            timer = new System.Timers.Timer(20000);
            // The timer repeats (AutoReset defaults to true), so the cache is cleared every 20
            // seconds, not just once.
            timer.Elapsed += (_,_) => ipv4 = null;
            timer.Start();
        }
        private static void SendCommandToEACHBuzzer(ToDo command, bool LockAfterWrong)
        {
            foreach (Buzzer b in GlobalVariables.ConnectedBuzzers)
            {
                // Buzzers marked locked after a wrong answer get Last (off); every other buzzer
                // gets the command.
                if (LockAfterWrong && b.LockedBuzzerAfterWrong)//Sperren des Buzzers jenachdem wie in den Optionen aktiviert oder nicht
                {
                    logger.LogInformation("{BuzzerUtil}[SendCommandToEACHBuzzer] send Last -> Buzzer off");
                    b.Send(ToDo.Last);
                }
                else
                {
                    logger.LogInformation("{BuzzerUtil}[SendCommandToEACHBuzzer] send " + command);
                    b.Send(command);
                }

            }
        }
        public static void SendBroadcastCommandToALLBuzzers(ToDo command, IPAddress ipAddress)
        {
            // Master is sent without a log line, unlike every other command.
            if(command != ToDo.Master)
            {
                logger.LogInformation("{BuzzerUtil}[SendBroadcastCommandToALLBuzzers] send " + command);
            }
            // Specify the data to send to the client.  
            var msg = new byte[] { (byte)command };

            using UdpClient udpClient = new UdpClient();
            udpClient.EnableBroadcast = true;
            var ip = ipAddress.GetAddressBytes();
            ip[3] = 255;
            udpClient.Send(msg, msg.Length, new IPEndPoint(new IPAddress(ip), 1234));
        }

        public static async Task SendCommandToAllBuzzersAsync(ToDo command,bool showPopUp = false, bool LockAfterWrong = false)
        {
            // Uses the cached address when present; otherwise awaits the SSID lookup, which may
            // return null.
            var ipAddress = ipv4 ?? await NetworkUtil.GetIPAddressForSSID("BuzzerMinelin");
            if(ipv4 == null)
            {
                ipv4 = ipAddress;
                // The timer is created only once; later cache refills rely on it still running.
                if(timer == null)
                {
                    SetupTimer();
                }
            }
          

            // Falls back to per-buzzer sending when no address was found, and also whenever
            // LockAfterWrong is set, because only that path can skip locked buzzers.
            if (ipAddress == null || LockAfterWrong)
            {
                if (showPopUp == true && ipAddress == null)
                {
                    MessageBox.Show("Die Netzwerkadresse für die Buzzer konnte nicht identifiziert werden. \nBitte die Verbindung überprüfen. Wenn der Fehler trotz Verbindung besteht, bitte Programm und Buzzer neustarten.", "Verbindungsfehler", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    Thread.Sleep(100);
                }
                try
                {
                    SendCommandToEACHBuzzer(command, LockAfterWrong);
                }
                catch (Exception ex)
                {
                    logger.LogError("{BuzzerUtil}[SendCommandToAllBuzzersAsync] Exception on SendCommandToEACHBuzzer: " + ex.Message);
                    MessageBox.Show(LocalizationUtil.Instance.ConnectionErrorText, LocalizationUtil.Instance.ConnectionErrorTitleText, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                try
                {
                    SendBroadcastCommandToALLBuzzers(command, ipAddress);
                }
                catch (Exception ex)
                {
                    logger.LogError("{BuzzerUtil}[SendCommandToAllBuzzersAsync] Exception on SendBroadcastCommandToALLBuzzers: " + ex.Message);
                    MessageBox.Show(LocalizationUtil.Instance.ConnectionErrorText, LocalizationUtil.Instance.ConnectionErrorTitleText, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public static async Task SendResetCommandToAllBuzzersAsync(bool showPopUp = false, bool lockAfterAnswer = false)
        {
            await SendCommandToAllBuzzersAsync(ToDo.Reset, showPopUp, lockAfterAnswer);
        }

        /// <summary>
        /// Clears every connected buzzer's lock flag, so the next per-buzzer send with
        /// LockAfterWrong reaches all of them with the real command.
        /// </summary>
        public static void ResetBuzzerLocked()
        {
            foreach (Buzzer buzzer in GlobalVariables.ConnectedBuzzers)
            {
                buzzer.LockedBuzzerAfterWrong = false;
            }

        }

    }
}
