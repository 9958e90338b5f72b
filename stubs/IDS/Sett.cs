// Replacement of the maker's IDS library (not served by any registry): the program's folders, its single copy and the
// messages a second copy sends it. The licence check always refuses: no licence server exists for this replacement.
using IDS.Interface;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace IDS
{
    public static class Sett
    {
        private static readonly Assembly App = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        private static FileSystemWatcher Watcher;

        /// <summary>
        /// The program's name, from its assembly.
        /// </summary>
        public static readonly string Product = App.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? App.GetName().Name;
        public static readonly string AppID = Product;
        public static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Str.DSC) + Str.DS;
        public static readonly string DataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Str.DS + Product + Str.DS;
        public static readonly string SettPath = DataPath + "Settings" + Str.DS;
        public static readonly string ThemesPath = DataPath + "Themes" + Str.DS;
        internal static readonly string IpcPath = DataPath + "IPC" + Str.DS;
        internal static Icon Icon;

        /// <summary>
        /// The licence check. No licence server exists here, so it always refuses.
        /// </summary>
        public static bool Licensed => false;

        public static bool IsStoreApp => false;

        /// <summary>
        /// No updater exists, so the program never updates itself while it runs.
        /// </summary>
        public static bool AppUpdating => false;

        /// <summary>
        /// Set while a name is edited.
        /// </summary>
        public static bool PauseUpdate;

        /// <summary>
        /// True when the running copy was started on another machine that shares the data folder.
        /// </summary>
        public static bool RunsElsewhere { get; private set; }

        private static string LockFile => DataPath + AppID + ".lock";

        /// <summary>
        /// A file in the settings folder.
        /// </summary>
        public static string File(string name, bool report = false)
        {
            string path = SettPath + name;
            if (report && !System.IO.File.Exists(path)) { UI.Say("\"" + path + "\" was not found."); }
            return path;
        }

        /// <summary>
        /// Creates the program's folders, lets extract write its default files and starts watching for
        /// the messages of a second copy. Their events reach changed on the thread that calls Set.
        /// This replacement needs none of the program's resources.
        /// </summary>
        public static void Set(ResourceManager resources, bool report, Action extract, FileSystemEventHandler changed)
        {
            try
            {
                Directory.CreateDirectory(SettPath);
                Directory.CreateDirectory(ThemesPath);
                Directory.CreateDirectory(IpcPath);
            }
            catch (Exception ex)
            {
                if (report) { UI.Say(ex); }
            }

            extract();

            SynchronizationContext ui = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            // A message is handed on only once the program's window runs, so that a message box shown before it (the
            // backup guard's, which must end the start) opens no window; until then a second start's message is dropped.
            void post(object s, FileSystemEventArgs e) => ui.Post(_ => { if (Application.OpenForms.Cast<Form>().Any(f => !f.Modal)) { changed(s, e); } }, null);
            Watcher = new FileSystemWatcher(IpcPath);
            Watcher.Created += post;
            Watcher.Changed += post;
            Watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Calls run when no other copy of the program runs for this user, else alreadyRuns. The running copy
        /// keeps its process id, machine name and start time in a lock file in the data folder.
        /// </summary>
        public static void Run(Icon icon, Action run, Action alreadyRuns)
        {
            Icon = icon;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Directory.CreateDirectory(DataPath);

            string[] other = System.IO.File.Exists(LockFile) ? System.IO.File.ReadAllText(LockFile).Split('\n') : new string[0];
            if (other.Length == 3 && int.TryParse(other[0], out int pid) && long.TryParse(other[2], out long started))
            {
                RunsElsewhere = other[1] != Environment.MachineName;
                if (RunsElsewhere || IsRunning(pid, started))
                {
                    alreadyRuns();
                    return;
                }
            }

            using (Process self = Process.GetCurrentProcess())
            {
                System.IO.File.WriteAllText(LockFile, self.Id + "\n" + Environment.MachineName + "\n" + self.StartTime.ToUniversalTime().Ticks);
            }
            try { run(); }
            finally { System.IO.File.Delete(LockFile); }
        }

        /// <summary>
        /// The process still runs when it has the id and started at that time (within a second, as
        /// start times are read with little precision), so a reused id does not count.
        /// </summary>
        private static bool IsRunning(int pid, long started)
        {
            try
            {
                using (Process p = Process.GetProcessById(pid))
                {
                    return Math.Abs(p.StartTime.ToUniversalTime().Ticks - started) < TimeSpan.TicksPerSecond;
                }
            }
            catch { return false; }
        }
    }

    /// <summary>
    /// Messages from a second copy: each is a file in the folder that Sett.Set watches, named after
    /// the message and holding its text. Reading one deletes it.
    /// </summary>
    public static class IPC
    {
        public static void SendAppRuns() => SendText("Start", Str.Empty);

        public static void SendText(string name, string text)
        {
            // The message is written beside the folder and then moved in, so it arrives whole.
            string tmp = Sett.DataPath + name + ".msg";
            Directory.CreateDirectory(Sett.IpcPath);
            File.WriteAllText(tmp, text);
            File.Delete(Sett.IpcPath + name);
            File.Move(tmp, Sett.IpcPath + name);
        }

        public static bool Is(FileSystemEventArgs e, string name) => Is(e, name, out _);

        public static bool Is(FileSystemEventArgs e, string name, out string text)
        {
            text = Str.Empty;
            if (e.Name != name || !File.Exists(e.FullPath)) { return false; }

            try
            {
                text = File.ReadAllText(e.FullPath);
                File.Delete(e.FullPath);
                return true;
            }
            catch { return false; }
        }
    }
}
