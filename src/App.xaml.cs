/*
 * Adds a desktop shortcut and a Start menu shortcut to the application, both showing the
 * application's own icon, when a ClickOnce-deployed copy runs for the first time after an install
 * or update. OnStartup calls the two creators one after the other. Each creator reads the entry
 * assembly's company and description attributes and builds from them the path of the ClickOnce
 * .appref-ms entry under Programs\company. Only if that entry exists does it pass its own .lnk
 * path, the entry and iconPath to SetShortcutIcon. Every failure is caught and written to debug
 * output, so startup continues even if no shortcut can be made.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Deployment.Application;
using System.Diagnostics;
using IWshRuntimeLibrary;
using File = System.IO.File;

namespace Quizbuzzer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Resolved against the application's base directory, giving &lt;base
        /// directory&gt;\Bilder\Minibuzzer.ico; the file's existence is not checked here.
        /// </summary>
        private string iconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bilder", "Minibuzzer.ico");

        /// <summary>
        /// Base startup runs first, then the desktop shortcut, then the Start menu shortcut;
        /// neither depends on the other's result.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            CreateDesktopIcon();
            CreateStartMenuShortcut();
        }
        private void CreateDesktopIcon()
        {
            try
            {
                // Outside a ClickOnce deployment, such as a run from the debugger, this is false
                // and nothing is created; CurrentDeployment is only read after this check.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    ApplicationDeployment currentDeployment = ApplicationDeployment.CurrentDeployment;
                    // True only on the first run after an install or update, so the shortcut is
                    // rewritten once per update rather than on every start.
                    if (currentDeployment.IsFirstRun)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        string company = string.Empty;
                        string description = string.Empty;

                        // A missing attribute leaves the value empty, and the check below then
                        // skips the shortcut, because both paths are built from these names.
                        if (Attribute.IsDefined(assembly, typeof(AssemblyCompanyAttribute)))
                        {
                            AssemblyCompanyAttribute ct = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute));
                            company = ct.Company;
                        }
                        if (Attribute.IsDefined(assembly, typeof(AssemblyDescriptionAttribute)))
                        {
                            AssemblyDescriptionAttribute ad = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
                            description = ad.Description;
                        }

                        if (!string.IsNullOrEmpty(company) && !string.IsNullOrEmpty(description))
                        {
                            // For a description X and a company C, this gives X.lnk on the
                            // desktop, pointing at Programs\C\X.appref-ms.
                            string desktopFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), description + ".lnk");
                            string startMenu = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), company, description + ".appref-ms");

                            // The ClickOnce entry under Programs\company is the target; without it
                            // no shortcut is made.
                            if (File.Exists(startMenu))
                            {
                                // Overwrites an existing shortcut of the same name; the icon is set
                                // on the shortcut, not on the original entry.
                                SetShortcutIcon(desktopFile, startMenu, iconPath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Fehler beim Erstellen der Desktop-Verknüpfung: " + ex.Message);
            }
        }
        /// <summary>
        /// Follows the same checks as CreateDesktopIcon and differs only in the folder the .lnk is
        /// written to.
        /// </summary>
        private void CreateStartMenuShortcut()
        {
            try
            {
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    ApplicationDeployment currentDeployment = ApplicationDeployment.CurrentDeployment;
                    if (currentDeployment.IsFirstRun)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        string company = string.Empty;
                        string description = string.Empty;

                        if (Attribute.IsDefined(assembly, typeof(AssemblyCompanyAttribute)))
                        {
                            AssemblyCompanyAttribute ct = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute));
                            company = ct.Company;
                        }
                        if (Attribute.IsDefined(assembly, typeof(AssemblyDescriptionAttribute)))
                        {
                            AssemblyDescriptionAttribute ad = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
                            description = ad.Description;
                        }

                        if (!string.IsNullOrEmpty(company) && !string.IsNullOrEmpty(description))
                        {
                            // StartMenu is the Start Menu root, one level above Programs, so this
                            // .lnk sits beside the company folder and does not replace the
                            // .appref-ms entry.
                            string startMenuFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), description + ".lnk");
                            string startMenu = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), company, description + ".appref-ms");

                            if (File.Exists(startMenu))
                            {
                                SetShortcutIcon(startMenuFile, startMenu, iconPath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Fehler beim Erstellen der Startmenü-Verknüpfung: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves a shell shortcut (.lnk) to the target with the new icon location; the shell
        /// edits only .lnk and .url files. Errors are only written to debug output.
        /// </summary>
        private void SetShortcutIcon(string shortcutPath, string targetPath, string iconPath)
        {
            try
            {
                // CreateShortcut opens an existing shortcut at that path or starts a new one in
                // memory; nothing reaches disk until Save.
                var shell = new WshShell();
                var shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);
                shortcut.TargetPath = targetPath;
                // A plain path with no ",index" suffix, so the first icon in the .ico file is
                // used.
                shortcut.IconLocation = iconPath;
                shortcut.Save();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Fehler beim Setzen des Verknüpfungsicons: " + ex.Message);
            }
        }
    }
}
