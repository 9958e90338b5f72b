// Replacement of the maker's IDS library (not served by any registry): opens folders and links with the desktop's programs.
using IDS.Interface;
using System;
using System.Diagnostics;

namespace IDS
{
    public static class Run
    {
        /// <summary>
        /// Opens the folder in the desktop's file manager.
        /// </summary>
        public static bool OpenPath(string path, bool report) => Open(path, report);

        /// <summary>
        /// Opens the link in the desktop's browser.
        /// </summary>
        public static bool Web(string url, bool report) => Open(url, report);

        /// <summary>
        /// Through xdg-open where Mono runs on Unix (its shell execute finds no opener there), else
        /// through the shell.
        /// </summary>
        private static bool Open(string what, bool report)
        {
            try
            {
                Process.Start(Environment.OSVersion.Platform == PlatformID.Unix
                    ? new ProcessStartInfo("xdg-open", "\"" + what + "\"") { UseShellExecute = false }
                    : new ProcessStartInfo(what) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                if (report) { UI.Say(ex); }
                return false;
            }
        }
    }
}
