/*
 * Tests how the program finds the buzzer network and reaches the devices. One test expects the
 * Reset byte on port 1234 after a buzzer reset. The other expects no address for a network this PC
 * is not on.
 */
using Quizbuzzer.Util;
using Quizbuzzer.ViewModels;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Quizbuzzer.Tests
{
    /// <summary>
    /// The stand-in stubs/netsh reports this machine's loopback interface on the buzzer Wi-Fi.
    /// </summary>
    public class BuzzerNetworkTests
    {
        public BuzzerNetworkTests()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's folder until one holds stubs/netsh. Putting that
            // folder first on PATH makes the program's netsh call run that file.
            while (!File.Exists(Path.Combine(folder, "stubs", "netsh")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(folder, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        [Fact]
        public async Task ResetBuzzersBroadcastsResetOnTheBuzzerNetwork()
        {
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Any, 1234)))
            {
                // Starting the receive before the reset keeps the datagram from being missed.
                Task<UdpReceiveResult> received = device.ReceiveAsync();

                new SettingsViewModel().ResetBuzzers.Execute(null);

                // The 20 second delay makes the test fail rather than hang when nothing arrives.
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(TimeSpan.FromSeconds(20))));
                // Reset carries no colour bytes, so the datagram is exactly one byte.
                Assert.Equal(new[] { (byte)ToDo.Reset }, (await received).Buffer);
            }
        }

        [Fact]
        public async Task NoAddressWhenNotConnectedToTheSSID()
        {
            // No Name/SSID pair in the netsh output matches, so the loop ends and gives null.
            Assert.Null(await NetworkUtil.GetIPAddressForSSID("AnotherNetwork"));
        }
    }
}
