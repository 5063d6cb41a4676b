namespace Quizbuzzer
{
    /// <summary>
    /// The one-byte messages between the program and the buzzer devices: the program sends
    /// Reset, First, Last, Color and Master to port 1234 of a device; a device sends Pressed when
    /// its button is pressed.
    /// </summary>
    public enum ToDo : byte
    {
        Reset,
        First,
        Last,
        Color,
        Master,
        Pressed
    }
}
