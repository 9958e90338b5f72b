/*
 * Starts the notes app and supplies its shared settings and helpers. Sett.Run receives the app
 * icon and two local functions: run, which opens the main form unless a backup folder exists, and
 * alreadyRuns, which forwards the command-line argument to the running copy through IPC. Extract
 * and FsWatcher_Changed are handed to Sett.Set as callbacks; they seed default setting,
 * sample-note and theme files, and react to "Start" or "Open" messages by showing the form.
 * Program's static fields hold preferences and theme colors, which the color tables read on every
 * property access. GetNewName turns stored name templates into concrete names.
 */
using IDS;
using IDS.Interface;
using IDS.IO;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// Tree view painted with double buffering.
    /// </summary>
    public class FolderBrowser : TreeView
    {
        /// <summary>
        /// Adding WS_EX_COMPOSITED makes Windows paint the control and its children with double
        /// buffering, which reduces flicker when the tree redraws.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
                return cp;
            }
        }
    }

    /// <summary>
    /// Compare tags s.t. (i) tags are ordered by descending count, and (ii) ties are ordered by case insensitive alphabetical order.
    /// </summary>
    internal sealed class TagComparer : IComparer<Tag>
    {
        /// <summary>
        /// Compare tags s.t. (i) tags are ordered by descending count, and (ii) ties are ordered by case insensitive alphabetical order.
        /// </summary>
        public int Compare(Tag x, Tag y)
        {
            // Comparing y with x reverses the order so higher counts come first. For example, with
            // x.Count 5 and y.Count 2, 2.CompareTo(5) is -1, so x sorts before y.
            int rs = y.Count.CompareTo(x.Count);
            // The name comparison decides the order only when both counts are equal.
            return rs == 0 ? IDS.API.Compare.StrCmpLogicalW(x.Name, y.Name) : rs;
        }
    }

    /// <summary>
    /// Table of colors for the menu strip.
    /// </summary>
    sealed class ColorTableDefault : ProfessionalColorTable
    {
        /// <summary>
        /// Begin and end are the same color, so the menu strip background is flat rather than a
        /// gradient.
        /// </summary>
        public override Color MenuStripGradientBegin { get { return Program.MenuColor; } }
        public override Color MenuStripGradientEnd { get { return Program.MenuColor; } }
    }

    /// <summary>
    /// Table of colors.
    /// </summary>
    sealed class ColorTableX : ProfessionalColorTable
    {
        /// <summary>
        /// Each color is read from Program's static fields on every access, so reassigning those
        /// fields changes what the next paint uses without building a new table.
        /// </summary>
        public override Color MenuStripGradientBegin { get { return Program.MenuColor; } }
        public override Color MenuStripGradientEnd { get { return Program.MenuColor; } }
        public override Color MenuBorder { get { return Program.WindowColor; } }
        public override Color MenuItemSelectedGradientBegin { get { return Program.WindowColor; } }
        /// <summary>
        /// Selected and pressed items shade from the window color into the menu color.
        /// </summary>
        public override Color MenuItemSelectedGradientEnd { get { return Program.MenuColor; } }
        public override Color MenuItemBorder { get { return Program.WindowColor; } }
        public override Color MenuItemPressedGradientBegin { get { return Program.WindowColor; } }
        public override Color MenuItemPressedGradientEnd { get { return Program.MenuColor; } }
        public override Color MenuItemSelected { get { return Program.WindowColor; } }
        public override Color ToolStripDropDownBackground { get { return Program.MenuColor; } }
        public override Color SeparatorLight { get { return Program.WindowColor; } }
        public override Color SeparatorDark { get { return Program.WindowColor; } }
        public override Color ImageMarginGradientBegin { get { return Program.MenuColor; } }
        public override Color ImageMarginGradientMiddle { get { return Program.MenuColor; } }
        public override Color ImageMarginGradientEnd { get { return Program.MenuColor; } }
        /// <summary>
        /// Checked items use the selected-note color as their background.
        /// </summary>
        public override Color CheckBackground { get { return Program.SelectedNoteColor; } }
        public override Color CheckPressedBackground { get { return Program.SelectedNoteColor; } }
        public override Color CheckSelectedBackground { get { return Program.SelectedNoteColor; } }
    }

    static class Program
    {
        /// <summary>
        /// Holds the text of an "Open" message. It is filled through the out parameter of IPC.Is in
        /// FsWatcher_Changed.
        /// </summary>
        public static string Cmd = Str.Empty;
        public static string BackupPath = Str.Empty;
        /// <summary>
        /// Matches the default that Extract writes to DraftsCollectionName.txt.
        /// </summary>
        public static string DraftsCollectionName = "_Drafts";
        public static bool AutoSave = true, AutoCollapse = true, JumpToEnd = true, SortByDate = false, ShowActions = true, ShowStatus = true;
        public static bool WordWrap = true, DetectURL = false, AutoSelect = false, ShowNoteCounts = false, Hashtags = false;
        public static Color WindowColor, MenuColor, WindowTextColor, MenuTextColor, SelectedNoteColor;
        public static string ColorTheme = Str.Empty;
        public static int SplitterDistance = -1;
        public static Encoding Enc = Encoding.UTF8;
        /// <summary>
        /// Stays null until run assigns it.
        /// </summary>
        public static string NotesPath;

        [STAThread]
        static void Main()
        {
            void run()
            {
                // NotesPath is assigned before Sett.Set because Extract is handed to Sett.Set, and
                // Extract builds sample notes under this path.
                NotesPath = Sett.DataPath + "Notes" + Str.DS;
                Sett.Set(Properties.Resources.ResourceManager, false, Extract, FsWatcher_Changed);
                // The assignment inside the condition stores the path so the message below can
                // name it. While this folder exists, the app shows the message and returns without
                // opening a form.
                if (Folders.Is(BackupPath = Sett.AppPath + "_backup" + Str.DS))
                {
                    UI.Say("Backup folder found. It contains your notes and app settings." + Str.NL +
                        "If encoding change have failed previously, restore this backup." + Str.NL +
                        "TorteZo Notes will not start until you delete " + BackupPath);
                    return;
                }
                // Passing true matches ShowForm's useCmd flag.
                Application.Run(new FormMain(true));
            }
            void alreadyRuns()
            {
                // Unlicensed copies only announce that the app runs. Licensed copies either report
                // that the app runs elsewhere or forward the argument.
                if (!Sett.Licensed)
                    IPC.SendAppRuns();
                else if (Sett.RunsElsewhere)
                    UI.SayAppRunsElsewhere();
                else
                {
                    var lines = Environment.GetCommandLineArgs();
                    // Index 0 is the executable path, so index 1 is the first real argument. A
                    // missing or whitespace-only argument falls back to a plain announcement.
                    if (lines.Length > 1 && lines[1].Trim().Length > 0)
                        IPC.SendText("Open", lines[1]);
                    else IPC.SendAppRuns();
                }
            }
            void Extract()
            {
                Try.WriteSettTextCon("_Drafts", "_DraftsCollectionName.txt", SkipPathType.Len, "DraftsCollectionName.txt");
                // The quoted tokens are the placeholders that GetNewName replaces with date and
                // time parts.
                string template = "\"year\".\"month\".\"day\"-\"hour\".\"min\"'\"sec\"";
                Try.WriteSettTextCon(template + " New collection", "_NewCollectionDefaultName.txt", SkipPathType.Len, "NewCollectionDefaultName.txt");
                Try.WriteSettTextCon(template + " New note", "_NewNoteDefaultName.txt", SkipPathType.Len, "NewNoteDefaultName.txt");
                Try.WriteSettTextCon(template + " New note", "_NewDraftDefaultName.txt", SkipPathType.Len, "NewDraftDefaultName.txt");
                Try.WriteSettTextCon("\"originalName\" " + template, "_DuplicateNoteDefaultName.txt", SkipPathType.Len, "DuplicateNoteDefaultName.txt");
                // Sample notes are written only when the notes folder is missing. The result is a
                // folder Collection with two notes, plus Collection.txt beside it.
                if (Folders.Missing(NotesPath))
                {
                    Try.WriteTextCon("some text", NotesPath + $"Collection{Str.DS}Note 01.txt");
                    Try.WriteTextCon("some other text", NotesPath + $"Collection{Str.DS}Note 02.txt");
                    Try.WriteTextCon("Collection description", NotesPath + "Collection.txt");
                }
                // Each theme takes five space-separated RGB triples, in the order menu, menu text,
                // selected note, window, window text.
                WriteTheme("Dark", "50 50 50", "210 210 210", "0 150 250", "30 30 30", "230 230 230");
                WriteTheme("Darker", "10 10 10", "200 200 200", "0 150 250", "30 30 30", "230 230 230");
                WriteTheme("Gray", "230 230 230", "3 3 3", "0 135 220", "255 255 255", "5 5 5");
                WriteTheme("Green", "160 210 180", "0 3 0", "0 135 220", "240 255 240", "0 5 0");
                WriteTheme("Orange", "245 215 0", "0 3 0", "0 135 220", "255 255 210", "0 5 0");
            }
            void FsWatcher_Changed(object sender, FileSystemEventArgs e)
            {
                // "Start" is tested first and shows the form without a command. An "Open" message
                // fills Cmd and shows the form with it.
                if (IPC.Is(e, "Start"))
                    ShowForm(false);
                else if (IPC.Is(e, "Open", out Cmd))
                    ShowForm(true);
            }
            void WriteTheme(string name, string menuColor, string menuTextColor, string selNoteColor, string windColor, string windTextColor)
            {
                // Builds one "Key R G B" line per color, using the key names the theme file is
                // written with.
                var sb = new StringBuilder();
                sb.Append("MenuColor "); sb.AppendLine(menuColor);
                sb.Append("MenuTextColor "); sb.AppendLine(menuTextColor);
                sb.Append("SelectedNoteColor "); sb.AppendLine(selNoteColor);
                sb.Append("WindowColor "); sb.AppendLine(windColor);
                sb.Append("WindowTextColor "); sb.AppendLine(windTextColor);
                Try.WriteTextCon(sb.ToString(), Sett.ThemesPath + name + ".txt", SkipPathType.All, "_" + name + ".txt");
            }
            Sett.Run(Properties.Resources.notes64, run, alreadyRuns);
        }

        static void ShowForm(bool useCmd)
        {
            // An already open main form is brought forward instead of a second one being created.
            if (Forms.IsOpen(typeof(FormMain), out Form f))
            {
                // The command timer is enabled only when the form is active or activation
                // succeeds, the caller asked for the command, and the copy is licensed.
                if (Forms.Active(f) || Forms.Activate(f, true))
                    if (useCmd && Sett.Licensed)
                        (f as FormMain).TimerCmd.Enabled = true;
            }
            else using (var form = new FormMain(useCmd)) form.ShowDialog();
        }

        /// <summary>
        /// Reads the first line of the named settings file as a template and replaces each token
        /// with the current time. For example, at minute 5 "min" becomes "05", because each part
        /// except the year is formatted with two digits. An unlicensed copy or an unreadable file
        /// returns defaultNewName.
        /// </summary>
        private static string GetNewName(string settFileName, string defaultNewName)
        {
            if (Sett.Licensed && Files.ReadLine(Sett.File(settFileName), out string newName))
            {
                // DateTime.Now is read once so that every replaced part comes from the same
                // instant, even if a second boundary passes between replacements.
                var now = DateTime.Now;
                if (newName.Contains("\"year\""))
                    newName = newName.Replace("\"year\"", now.Year.ToString());
                if (newName.Contains("\"month\""))
                    newName = newName.Replace("\"month\"", now.Month.ToString("00"));
                if (newName.Contains("\"day\""))
                    newName = newName.Replace("\"day\"", now.Day.ToString("00"));
                if (newName.Contains("\"hour\""))
                    newName = newName.Replace("\"hour\"", now.Hour.ToString("00"));
                if (newName.Contains("\"min\""))
                    newName = newName.Replace("\"min\"", now.Minute.ToString("00"));
                if (newName.Contains("\"sec\""))
                    newName = newName.Replace("\"sec\"", now.Second.ToString("00"));
                if (newName.Contains("\"originalName\""))
                    newName = newName.Replace("\"originalName\"", defaultNewName);
                // A result that is not a valid file name falls back to the default rather than
                // being returned.
                if (!Paths.IsNameValid(newName))
                    return defaultNewName;
                return newName;
            }
            return defaultNewName;
        }

        internal static string NewCollectionName { get { return GetNewName("NewCollectionDefaultName.txt", "New collection"); } }
        internal static string NewNoteName { get { return GetNewName("NewNoteDefaultName.txt", "New note"); } }
        /// <summary>
        /// The original name is passed as the default, so the "originalName" token expands to it
        /// and any failure returns it unchanged.
        /// </summary>
        internal static string DuplicateNoteName(string originalName) { return GetNewName("DuplicateNoteDefaultName.txt", originalName); }
        internal static string NewDraftName { get { return GetNewName("NewDraftDefaultName.txt", "New note"); } }
    }
}
