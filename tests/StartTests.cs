/*
 * Starts the program in-process by calling the non-public static Program.Main through reflection,
 * while a Windows Forms timer polls every 100 ms for the main window, hands it to a test action
 * and closes it so Main returns. The tests cover four cases: writing samples on a first start, a
 * backup folder blocking the start, a second process deferring to the first, and default files
 * being kept only where the user has none.
 */
using IDS;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// Jobs 1 to 3: the program's start, Program.Main itself.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Runs Program.Main; once its window is shown and active (or open for ten seconds), runs
        /// whileOpen and closes the window.
        /// </summary>
        private static bool RunMain(System.Action<FormMain> whileOpen)
        {
            bool opened = false;
            // This timer ticks on the UI thread inside Main's message loop, so the callback can
            // touch the form. It must start before Invoke, because Invoke blocks until the window
            // closes.
            var timer = new Timer { Interval = 100 };
            var waited = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                // An active form that is not a FormMain, such as a message box, fails the pattern,
                // so polling goes on. After 10000 ms any open FormMain is accepted even if it
                // never became active.
                if ((Form.ActiveForm ?? (waited.ElapsedMilliseconds > 10000 ? Application.OpenForms.OfType<FormMain>().FirstOrDefault() : null)) is FormMain f)
                {
                    // The timer stops before whileOpen runs, so a slow action cannot be entered
                    // again by later ticks.
                    timer.Stop();
                    opened = true;
                    whileOpen(f);
                    // Closing the window ends Main's message loop and lets Invoke return.
                    f.Close();
                }
            };
            timer.Start();
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // If Main returned without a FormMain ever being found, the timer is still running;
            // stopping it keeps it from firing in later tests. The result is then false.
            timer.Stop();
            return opened;
        }

        public void FirstStartWritesSamplesAndShowsCollection()
        {
            App.Fresh();
            // With no data folder, the start counts as a first start.
            Directory.Delete(Sett.DataPath, true);
            string shown = null;

            Assert.True(RunMain(f => shown = App.Shown(f)));

            Assert.Equal("Collection, Collection/Note 01, Collection/Note 02", shown);
            Assert.Equal("Collection description", App.Read("Collection.txt"));
            Assert.Equal("some other text", App.Read("Collection/Note 02.txt"));
            foreach (string theme in new[] { "Dark", "Darker", "Gray", "Green", "Orange" })
            {
                Assert.True(File.Exists(Sett.ThemesPath + theme + ".txt"), theme);
            }
            // Only the leading "year" token is checked, not the whole default name.
            Assert.StartsWith("\"year\"", File.ReadAllText(Sett.SettPath + "_NewNoteDefaultName.txt"));
            Assert.Equal("_Drafts", File.ReadAllText(Sett.SettPath + "_DraftsCollectionName.txt"));
        }

        public void BackupFolderStopsTheStart()
        {
            App.Fresh();
            Directory.CreateDirectory(Program.BackupPath);
            int exitCode = -1;
            // A second start while the message is shown.
            App.InBox = box =>
            {
                using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Sett.AppPath + "DalviTra.exe\"") { UseShellExecute = false }))
                {
                    App.Until(() => second.HasExited);
                    exitCode = second.ExitCode;
                }
                var waited = Stopwatch.StartNew();
                // This waits up to 2 s to see whether a main window opens despite the message.
                App.Until(() => Application.OpenForms.OfType<FormMain>().Any() || waited.ElapsedMilliseconds > 2000);
            };
            try
            {
                Assert.False(RunMain(f => { }));
                Assert.Equal(0, exitCode);
                // Assert.Single also requires that exactly one message was shown.
                Assert.Contains("will not start until you delete " + Program.BackupPath, Assert.Single(App.Said));
            }
            finally { Directory.Delete(Program.BackupPath); }
        }

        public void SecondStartBringsTheFirstForwardAndEnds()
        {
            App.Fresh();
            int exitCode = -1;
            bool restored = false;

            RunMain(f =>
            {
                // The window is minimized first, so the test can see the second start restore it.
                f.WindowState = FormWindowState.Minimized;
                App.Pump();
                using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Sett.AppPath + "DalviTra.exe\"") { UseShellExecute = false }))
                {
                    Assert.True(App.Until(() => second.HasExited));
                    exitCode = second.ExitCode;
                }
                restored = App.Until(() => f.WindowState == FormWindowState.Normal && Form.ActiveForm == f);
            });

            Assert.Equal(0, exitCode);
            Assert.True(restored);
        }

        public void DefaultFilesAreWrittenOnlyWhereTheUserHasNoneOfHisOwn()
        {
            App.Fresh();
            Directory.Delete(Sett.DataPath, true);
            RunMain(f => { });
            // The user's own versions: an edited Dark theme, Gray renamed with a leading
            // underscore, and its own drafts and note-name files.
            File.WriteAllText(Sett.ThemesPath + "Dark.txt", "WindowColor 1 1 1");
            File.Move(Sett.ThemesPath + "Gray.txt", Sett.ThemesPath + "_Gray.txt");
            File.Delete(Sett.SettPath + "_DraftsCollectionName.txt");
            File.WriteAllText(Sett.SettPath + "DraftsCollectionName.txt", "Mine");
            File.Delete(Sett.SettPath + "_NewNoteDefaultName.txt");
            File.WriteAllText(Sett.SettPath + "NewNoteDefaultName.txt", "");
            Directory.Delete(App.Notes + "Collection", true);

            RunMain(f => { });

            Assert.Equal("WindowColor 1 1 1", File.ReadAllText(Sett.ThemesPath + "Dark.txt"));
            Assert.False(File.Exists(Sett.ThemesPath + "Gray.txt"));
            Assert.False(File.Exists(Sett.SettPath + "_DraftsCollectionName.txt"));
            // The default name file is written again even though NewNoteDefaultName.txt exists,
            // because that file is empty.
            Assert.True(File.Exists(Sett.SettPath + "_NewNoteDefaultName.txt"));
            // On a start that is not the first, the deleted sample collection is not written
            // again.
            Assert.False(Directory.Exists(App.Notes + "Collection"));
        }
    }
}
