using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Quizbuzzer.Util
{
    public static class NetworkUtil
    {
        /// <summary>
        /// Returns this PC's IPv4 address on the Wi-Fi network with the given SSID, or null when no
        /// interface is connected to it. "netsh wlan show interfaces" names each Wi-Fi interface
        /// ("Name") and the network it is connected to ("SSID").
        /// </summary>
        public static async Task<IPAddress> GetIPAddressForSSID(string ssid)
        {
            string interfaces = await Task.Run(() =>
            {
                var startInfo = new ProcessStartInfo("netsh", "wlan show interfaces")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (Process netsh = Process.Start(startInfo))
                {
                    string output = netsh.StandardOutput.ReadToEnd();
                    netsh.WaitForExit();
                    return output;
                }
            });

            string interfaceName = null;
            foreach (string line in interfaces.Split('\n'))
            {
                int separator = line.IndexOf(':');
                if (separator < 0)
                    continue;
                string key = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).Trim();
                if (key == "Name")
                {
                    interfaceName = value;
                }
                else if (key == "SSID" && value == ssid)
                {
                    return NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.Name == interfaceName)
                        .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                        .Select(a => a.Address)
                        .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                }
            }
            return null;
        }
    }
}
