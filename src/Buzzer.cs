using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Media;

namespace Quizbuzzer
{
    /// <summary>
    /// One buzzer device on the buzzer Wi-Fi, known by its address.
    /// </summary>
    public class Buzzer
    {
        public IPAddress Address { get; }
        public string Name { get; set; }
        public int gamePoints;
        public Color BuzzerColor { get; set; }
        public bool IsIdentified { get; private set; }
        public bool LockedBuzzerAfterWrong { get; set; }
        public event EventHandler BuzzerPressed;

        public Buzzer(IPAddress address)
        {
            Address = address;
        }

        /// <summary>
        /// Called when the device reports a press of its button.
        /// </summary>
        public void Press()
        {
            BuzzerPressed?.Invoke(this, EventArgs.Empty);
        }

        public void SetIdentified(bool identified)
        {
            IsIdentified = identified;
        }

        /// <summary>
        /// Sends one datagram to the device on port 1234 through GlobalVariables.client: the
        /// command byte, followed by the team colour's R, G and B for Color.
        /// </summary>
        public void Send(ToDo command)
        {
            var msg = new List<byte> { (byte)command };
            if (command == ToDo.Color)
            {
                msg.AddRange(new[] { BuzzerColor.R, BuzzerColor.G, BuzzerColor.B });
            }
            GlobalVariables.client.Send(msg.ToArray(), msg.Count, new IPEndPoint(Address, 1234));
        }
    }
}
