// Stand-in for the Windows COM type library IWshRuntimeLibrary (Windows Script Host Object Model).
// Shell shortcuts can only be edited by Windows itself, so creating one is refused; App.xaml.cs
// catches that and starts without making the shortcut.
using System;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string IconLocation { get; set; }

        string TargetPath { get; set; }

        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            throw new PlatformNotSupportedException("Shell shortcuts need the Windows Script Host, which this build does not reference.");
        }
    }
}
