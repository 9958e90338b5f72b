/*
 * Checks image export, view options, the splitter, fonts, themes, encoding conversion, opening
 * folders and links, the licensed jobs and older settings files, each on fresh data driven through
 * App. Restart closes every form and reruns Program's type initializer, so anything still true
 * after a restart came from what the program stored in the data folder. Several tests run their
 * asserts in a two-pass loop with a Restart between the passes, which checks the values both live
 * and after restarting.
 */
using IDS;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static DalviTra.Tests.App;

namespace DalviTra.Tests
{
    /// <summary>
    /// Jobs 12 to 19: images, options, fonts, themes, encoding, the settings file, folder, links and
    /// about, the licensed jobs; then the rules they rest on.
    /// </summary>
    public class SettingTests
    {
        /// <summary>
        /// First throws when no item matches the predicate, which fails the test.
        /// </summary>
        private static ToolStripItem Item(FormMain f, string menu, Func<ToolStripItem, bool> which) =>
            Get<ContextMenuStrip>(f, menu).Items.Cast<ToolStripItem>().First(which);

        /// <summary>
        /// The encoding entries carry their Encoding in Tag. Any other Tag gives null and never
        /// matches.
        /// </summary>
        private static ToolStripItem CodePage(FormMain f, int codePage) =>
            Item(f, "menuEnc", i => (i.Tag as Encoding)?.CodePage == codePage);

        public void NoteIsSavedAsPngOnTheDesktop()
        {
            string png = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/n.png";
            Directory.CreateDirectory(Path.GetDirectoryName(png));
            FormMain f = Open("A/n.txt", "a line\nanother line");
            Select(f, Node(f, "A/n"));
            string status = Status(f);
            // A folder with the image's path makes the export fail: one box appears and the status
            // keeps its old text. Deleting the folder lets the second export write the file and
            // set the status.
            Directory.CreateDirectory(png);
            Click(f, "btnNoteToPng");
            Directory.Delete(png);
            Assert.Single(Said);
            Assert.Equal(status, Status(f));

            Click(f, "btnNoteToPng");

            Assert.Equal("Image of \"n\" saved.", Status(f));
            // An image larger than 20 by 20 pixels shows the two lines were drawn at some size,
            // not an empty bitmap.
            using (var image = new Bitmap(png)) { Assert.True(image.Width > 20 && image.Height > 20); }
            File.Delete(png);
        }

        public void OptionsApplyAtOnceAndAfterARestart()
        {
            FormMain f = Open("A/n.txt", "x");
            foreach (string option in new[] { "btnWrap", "btnDetectURL", "btnAutoSave", "btnAutoSelect", "btnAutoCollapse", "btnJumpToEnd", "btnShowAct", "btnShowStatus" })
            {
                // Each option is clicked once. The asserts give the values after that one click,
                // live and again after a restart.
                Click(f, option);
            }

            for (int start = 0; start < 2; start++)
            {
                Assert.False(Box(f).WordWrap);
                Assert.True(Box(f).DetectUrls);
                Assert.False(Get<MenuStrip>(f, "msAct").Visible);
                Assert.False(Get<Label>(f, "labStatus").Visible);
                Assert.Equal(new[] { false, true, true, false, false }, new[] { "btnAutoSave", "btnAutoSelect", "btnDetectURL", "btnAutoCollapse", "btnJumpToEnd" }
                    .Select(b => Get<ToolStripMenuItem>(f, b).Checked));
                f = Restart();
            }
        }

        public void SplitterComesBackWhereItWasLeft()
        {
            FormMain f = Open("A/n.txt", "x");
            var split = Get<SplitContainer>(f, "splitNotes");
            // The splitter is grabbed two pixels past its distance and released at x 406, so the
            // expected distance is 406 - 2 = 404.
            Drag(split, new Point(split.SplitterDistance + 2, 100), new Point(406, 100));
            Assert.Equal(404, split.SplitterDistance);

            for (int start = 0; start < 2; start++)
            {
                f = Restart();
                Assert.Equal(404, Get<SplitContainer>(f, "splitNotes").SplitterDistance);
            }
        }

        public void FontsChosenInTheDialogAreAppliedAndKept()
        {
            FormMain f = Open("A/n.txt", "x");
            Select(f, Node(f, "A/n"));
            // Another entry chosen in each dialog's lists, then OK; then another again, and Cancel.
            foreach (var (family, button) in new[] { ("DejaVu Serif", "OK"), ("DejaVu Sans Mono", "Cancel") })
            {
                foreach (string item in new[] { "btnNoteFont", "btnTreeFont", "btnMenuFonts" })
                {
                    // In each of the three font dialogs, the family and then size 14 are picked
                    // before the queued button is pressed. The OK round sets DejaVu Serif at 14,
                    // and the Cancel round with DejaVu Sans Mono must change nothing.
                    InBox = box => { Pick(box, family); Pick(box, "14"); };
                    Answers.Enqueue(button);
                    Click(f, item);
                    f.Refresh();
                    Pump();
                }
            }

            for (int start = 0; start < 2; start++)
            {
                // Distinct leaves a single name only when the note, the tree, the collection node
                // and the menus all share DejaVu Serif.
                Assert.Equal(new[] { "DejaVu Serif" }, new[] { Box(f).Font, Tree(f).Font, Node(f, "A").NodeFont, Get<MenuStrip>(f, "msSet").Font }.Select(x => x.Name).Distinct());
                Assert.Equal(14f, Box(f).Font.SizeInPoints);
                Assert.True(Tree(f).Font.Bold);
                f = Restart();
            }
        }

        public void ThemeColoursComeFromItsFileAndAreKept()
        {
            Fresh();
            // Each theme line is a colour name and three numbers. WindowColor colours the note and
            // MenuColor the form. The Unknown line leaves every asserted colour as it would be
            // without it, and the text colour stays the system one.
            File.WriteAllText(Sett.ThemesPath + "Blue.txt", "WindowColor 1 2 3\nMenuColor 4 5 6\nUnknown 7 8 9\n");
            Write("A/n.txt", "x");
            FormMain f = Show();

            Choose(Item(f, "menuThemes", i => i.Text == "Blue"));

            for (int start = 0; start < 2; start++)
            {
                Assert.Equal(Color.FromArgb(1, 2, 3), Box(f).BackColor);
                Assert.Equal(Color.FromArgb(4, 5, 6), f.BackColor);
                Assert.Equal(SystemColors.WindowText, Box(f).ForeColor);
                f = Restart();
            }

            // The default theme brings back the system window colour.
            Choose(Get<ToolStripItem>(f, "btnDefaultTheme"));
            Assert.Equal(SystemColors.Window, Box(f).BackColor);
        }

        public void EncodingChangeRewritesEveryNote()
        {
            FormMain f = Open("A.txt", "d\u00e9j\u00e0", "A/n.txt", "caf\u00e9");
            // The answer is queued before the choice because the conversion asks for confirmation.
            // Its first box reports the test run and its second reports success.
            Answers.Enqueue("Yes");

            Choose(CodePage(f, 1252));

            Assert.StartsWith("Conversion tests completed.", Said[0]);
            Assert.StartsWith("All notes re-encoded successfully.", Said[1]);
            // Raw bytes are compared so that the check does not depend on a decoding reader.
            Assert.Equal(new byte[] { 0x63, 0x61, 0x66, 0xE9 }, File.ReadAllBytes(Notes + "A/n.txt"));
            Assert.Equal(new byte[] { 0x64, 0xE9, 0x6A, 0xE0 }, File.ReadAllBytes(Notes + "A.txt"));
            // The backup folder is gone after a successful conversion.
            Assert.False(Directory.Exists(Program.BackupPath));

            f = Restart();
            Assert.Equal(1252, Program.Enc.CodePage);
            Select(f, Node(f, "A/n"));
            Assert.Equal("caf\u00e9", Box(f).Text);
        }

        public void OpenFolderLinksAndAbout()
        {
            string bin = Path.Combine(Path.GetTempPath(), "dalvitra-open-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            // A script named xdg-open, put first on PATH, appends each argument it gets to the
            // file opened. The test thus sees what the program asked to open.
            File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$1\" >> \"" + bin + "/opened\"\n");
            // The script has to be executable: the value carries the mode 0755 shifted into its
            // upper bits.
            File.SetAttributes(bin + "/xdg-open", (FileAttributes)((int)FileAttributes.Normal | unchecked((int)0x80000000) | (0755 << 16)));
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            FormMain f = Open("A/n.txt", "x");

            Click(f, "btnOpen");
            typeof(RichTextBox).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Box(f), new object[] { new LinkClickedEventArgs("https://example.org/a") });
            // The launches can finish after the calls return, so the test waits up to ten seconds
            // for both lines: the Notes folder, then the link.
            Assert.True(Until(() => File.Exists(bin + "/opened") && File.ReadAllLines(bin + "/opened").Length == 2));
            Assert.Equal(new[] { Notes, "https://example.org/a" }, File.ReadAllLines(bin + "/opened"));

            Key(f, Keys.F1);
            // F1 shows the about box, which names the data folder.
            Assert.Contains("Notes and settings: " + Sett.DataPath, Assert.Single(Said));
        }

        public void LicensedJobsStayHiddenOrRefused()
        {
            Fresh();
            // The settings files, Hashtags and Cmd are all set, yet none of the licensed jobs may
            // act on them.
            File.WriteAllText(Sett.SettPath + "NewNoteDefaultName.txt", "\"year\" note");
            File.WriteAllText(Sett.SettPath + "DraftsCollectionName.txt", "Drafts");
            Write("A/n.txt", "#tag text");
            Program.Hashtags = true;
            Program.Cmd = "A/from command";
            FormMain f = Show();
            // The command timer must finish before the checks, so that a note the command line
            // might have made would already exist.
            Until(() => !Get<Timer>(f, "TimerCmd").Enabled);

            Assert.False(new[] { "btnSortByDate", "btnShowNoteCounts", "btnHashtags", "btnTags" }.Any(b => Get<ToolStripItem>(f, b).Available));
            Select(f, Node(f, "A"));
            // Ctrl+Shift+Z opens no tags menu, and Ctrl+Shift+N makes no Drafts collection, since
            // A stays the only folder.
            Key(f, Keys.Control | Keys.Shift | Keys.Z);
            Assert.False(Get<ContextMenuStrip>(f, "menuTags").Visible);
            Key(f, Keys.Control | Keys.Shift | Keys.N);
            Key(f, Keys.Control | Keys.N);
            Rename(f, "");

            Assert.Equal(new[] { "A" }, Directory.GetDirectories(Notes).Select(Path.GetFileName));
            // Ctrl+N still uses "New note" despite the settings file. Ordinal order puts "New
            // note.txt" before "n.txt" because 'N' sorts before 'n'.
            Assert.Equal(new[] { "New note.txt", "n.txt" }, Directory.GetFiles(Notes + "A").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        }

        public void OlderSettingsFilesAreReadRewrittenAndDeleted()
        {
            Fresh();
            string prefix = Sett.SettPath + Sett.AppID;
            // A settings file named with an older version is written field by field in the layout
            // whose values the asserts below expect the program to read.
            using (var bw = new BinaryWriter(File.Create(prefix + " 2.6.0.0.dat")))
            {
                bw.Write(1252);
                bw.Write("DejaVu Serif"); bw.Write(11f);
                bw.Write("DejaVu Sans Mono"); bw.Write(13f); bw.Write((byte)FontStyle.Italic);
                bw.Write(new byte[12]);
                bw.Write((ushort)250);
                bw.Write((byte)0b00100100);
            }
            // Showing the window reads the older file, writes prefix.dat and deletes the older
            // one.
            FormMain f = Show();

            Assert.Equal(1252, Program.Enc.CodePage);
            Assert.Equal("DejaVu Sans Mono", Box(f).Font.Name);
            Assert.True(Box(f).Font.Italic);
            Assert.Equal("DejaVu Serif", Tree(f).Font.Name);
            Assert.False(Get<MenuStrip>(f, "msAct").Visible);
            Assert.True(Get<Label>(f, "labStatus").Visible);
            Assert.False(Box(f).WordWrap);
            Assert.False(File.Exists(prefix + " 2.6.0.0.dat"));
            Assert.True(File.Exists(prefix + ".dat"));

            Fresh();
            using (var bw = new BinaryWriter(File.Create(prefix + " 2.0.0.0.dat")))
            {
                // In this older layout the fonts come last, each as a 16-bit length followed by
                // that many ASCII bytes of "family, size".
                bw.Write(false); bw.Write(new byte[16]); bw.Write(true);
                bw.Write((ushort)1252); bw.Write(true);
                bw.Write(true); bw.Write(true);
                bw.Write(false); bw.Write(true);
                bw.Write(false);
                foreach (string font in new[] { "DejaVu Serif, 12pt", "DejaVu Sans Mono, 14pt" })
                {
                    bw.Write((ushort)font.Length);
                    bw.Write(Encoding.ASCII.GetBytes(font));
                }
            }
            f = Show();

            Assert.Equal(1252, Program.Enc.CodePage);
            Assert.Equal("DejaVu Sans Mono", Box(f).Font.Name);
            Assert.Equal(14f, Box(f).Font.SizeInPoints);
            Assert.Equal("DejaVu Serif", Tree(f).Font.Name);
            Assert.True(Get<MenuStrip>(f, "msAct").Visible);
            Assert.False(Get<Label>(f, "labStatus").Visible);
            Assert.False(Box(f).WordWrap);
            Assert.False(File.Exists(prefix + " 2.0.0.0.dat"));
            Assert.True(File.Exists(prefix + ".dat"));
        }

        public void EncodingDryRunRefusesAndWritesItsLog()
        {
            FormMain f = Open("A/n.txt", "\u65e5\u672c", "A/ok.txt", "plain");
            // No answer is queued: the dry run finds a note that code page 1252 cannot hold and
            // shows a single box, so nothing is asked.
            string log = Sett.AppPath + "Conversion Fails (Encoding 65001 to 1252).txt";

            Choose(CodePage(f, 1252));

            Assert.StartsWith("Conversion fails for 1 text files. No files were modified.", Assert.Single(Said));
            // The log lists the failing note, and both the note and the encoding (65001) stay
            // unchanged.
            Assert.Equal(new[] { "A/ n.txt" }, File.ReadAllLines(log));
            Assert.Equal("\u65e5\u672c", Read("A/n.txt"));
            Assert.Equal(65001, Program.Enc.CodePage);
            File.Delete(log);
        }

        public void BadOrMissingThemeFallsBackToSystemColours()
        {
            Fresh();
            // 300 does not fit a colour channel, so applying Bad fails and the default theme is
            // checked again.
            File.WriteAllText(Sett.ThemesPath + "Bad.txt", "WindowColor 300 0 0\n");
            File.WriteAllText(Sett.ThemesPath + "Gone.txt", "WindowColor 1 2 3\n");
            FormMain f = Show();

            Choose(Item(f, "menuThemes", i => i.Text == "Bad"));
            Assert.StartsWith("Failed to apply color theme.", Assert.Single(Said));
            Assert.Equal(SystemColors.Window, Box(f).BackColor);
            Assert.True(Get<ToolStripMenuItem>(f, "btnDefaultTheme").Checked);

            Choose(Item(f, "menuThemes", i => i.Text == "Gone"));
            // The theme file is deleted while Gone is still the chosen theme. The next start
            // reports it missing and uses system colours.
            File.Delete(Sett.ThemesPath + "Gone.txt");
            f = Restart();
            // Restart does not clear Said, so the second message follows the first.
            Assert.StartsWith("Selected color theme was not found.", Said[1]);
            Assert.Equal(SystemColors.Window, Box(f).BackColor);
        }
    }
}
