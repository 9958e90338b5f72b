/*
 * Drives FormMain through App's helpers on a fresh data folder for each test, then checks both the
 * window and the files under Notes. Every test starts with Open or OpenAB, and Fresh inside them
 * wipes the data, the options, Said and Answers, so one test's state does not reach the next.
 * App's timer answers message boxes from the Answers queue, so each Enqueue must come before the
 * action that raises the box. Said then holds the box texts in order for the asserts.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static DalviTra.Tests.App;

namespace DalviTra.Tests
{
    /// <summary>
    /// Jobs 4 to 11: the notes themselves, then the rules they rest on.
    /// </summary>
    public class NoteTests
    {
        /// <summary>
        /// Collection A has a description and the notes n1 and n2, and collection B has only the
        /// note m. The arguments alternate between a path and its text, as Write reads them in
        /// pairs.
        /// </summary>
        private static FormMain OpenAB() => Open("A.txt", "about A", "A/n1.txt", "one", "A/n2.txt", "two", "B/m.txt", "em");

        public void BrowseShowsTextsAndMovesTheSelection()
        {
            FormMain f = OpenAB();
            // Selecting a collection shows its description and expands it.
            Select(f, Node(f, "A"));
            Assert.Equal("about A", Box(f).Text);
            Assert.True(Node(f, "A").IsExpanded);

            // Ctrl+Shift+Down and Up walk the notes of the expanded collection and wrap at both
            // ends. From the description, Down gives n1, then n2, then n1 again. Up from n1 wraps
            // back to n2.
            Key(f, Keys.Control | Keys.Shift | Keys.Down);
            Assert.Equal("one", Box(f).Text);
            Key(f, Keys.Control | Keys.Shift | Keys.Down);
            Key(f, Keys.Control | Keys.Shift | Keys.Down);
            Assert.Equal("one", Box(f).Text);
            Key(f, Keys.Control | Keys.Shift | Keys.Up);
            Assert.Equal("two", Box(f).Text);

            // Ctrl+Shift+Left collapses the collection and returns to its description. Right then
            // goes to its first note.
            Key(f, Keys.Control | Keys.Shift | Keys.Left);
            Assert.False(Node(f, "A").IsExpanded);
            Assert.Equal("about A", Box(f).Text);
            Key(f, Keys.Control | Keys.Shift | Keys.Right);
            Assert.Equal("one", Box(f).Text);

            // Selecting B collapses A, so only one collection stays open with the starting
            // options.
            Select(f, Node(f, "B"));
            Assert.True(Node(f, "B").IsExpanded);
            Assert.False(Node(f, "A").IsExpanded);
        }

        public void EditedNoteIsSavedWithCtrlS()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "A"));
            Select(f, Node(f, "A/n1"));
            // The saved "one more" shows that the caret sits at the end of the note after it is
            // selected.
            Type(f, " more");
            // The leading asterisk in the title marks unsaved changes, and Ctrl+S must clear it.
            Assert.StartsWith("*", f.Text);

            Key(f, Keys.Control | Keys.S);

            Assert.Equal("one more", Read("A/n1.txt"));
            Assert.False(f.Text.StartsWith("*"));
        }

        public void SwitchingNotesSavesOrAsksFirst()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "A"));
            Select(f, Node(f, "A/n1"));
            Type(f, "!");
            // With the starting options, switching notes writes the edit without asking, so Said
            // stays empty.
            Select(f, Node(f, "A/n2"));
            Assert.Equal("one!", Read("A/n1.txt"));
            Assert.Empty(Said);

            // The click turns auto-save off, so the next switch raises the question.
            Click(f, "btnAutoSave");
            Type(f, "?");
            // "No" leaves the file as it was and cancels the switch, so the box still shows n2
            // with the unsaved "?".
            Answers.Enqueue("No");
            Select(f, Node(f, "A/n1"));
            Assert.Equal("Save modified note?", Assert.Single(Said));
            Assert.Equal("two", Read("A/n2.txt"));
            Assert.Equal("two?", Box(f).Text);

            // "Yes" writes n2 and then completes the switch to n1, whose "!" was saved by the
            // first switch.
            Answers.Enqueue("Yes");
            Select(f, Node(f, "A/n1"));
            Assert.Equal("two?", Read("A/n2.txt"));
            Assert.Equal("one!", Box(f).Text);
        }

        public void EmptiedDescriptionIsDeleted()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "A"));
            Box(f).Focus();
            Box(f).SelectAll();
            // Typing a space replaces the whole selected description, so only whitespace is saved.
            Type(f, " ");
            Key(f, Keys.Control | Keys.S);

            // A description holding only whitespace is deleted on save rather than written, and
            // the collection folder stays.
            Assert.False(File.Exists(Notes + "A.txt"));
            Assert.True(Directory.Exists(Notes + "A"));
        }

        public void NewNamedAndDuplicatedNotes()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "B"));
            // Ctrl+N creates a note in the selected collection and opens the name editor.
            Key(f, Keys.Control | Keys.N);
            Rename(f, "idea");
            Assert.True(File.Exists(Notes + "B/idea.txt"));

            Select(f, Node(f, "B"));
            Key(f, Keys.Control | Keys.N);
            // An empty name keeps the default name. The second new note therefore becomes "New
            // note (2)".
            Rename(f, "");
            Key(f, Keys.Control | Keys.N);
            Rename(f, "");
            Assert.True(File.Exists(Notes + "B/New note.txt"));
            Assert.True(File.Exists(Notes + "B/New note (2).txt"));

            Select(f, Node(f, "B/m"));
            // Ctrl+D copies the note's text into a new note, which is then named like a new one.
            Key(f, Keys.Control | Keys.D);
            Rename(f, "m copy");
            Assert.Equal("em", File.ReadAllText(Notes + "B/m copy.txt"));

            Click(f, "btnNewColl");
            Rename(f, "C");
            Assert.True(Directory.Exists(Notes + "C"));
            Assert.Contains("C", Shown(f));
        }

        public void RenameMovesFilesAndRefusesTakenNames()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "A"));
            // Renaming a collection moves its folder and its description file, A.txt becoming
            // Work.txt.
            Key(f, Keys.Control | Keys.R);
            Rename(f, "Work");
            Assert.True(Directory.Exists(Notes + "Work"));
            Assert.Equal("about A", Read("Work.txt"));
            Assert.False(File.Exists(Notes + "A.txt"));

            Select(f, Node(f, "Work/n1"));
            Key(f, Keys.Control | Keys.R);
            // A taken name is refused with a message box, and the note keeps its name.
            Rename(f, "n2");
            Assert.Contains("A note named \"n2\" already exists", Assert.Single(Said));
            Key(f, Keys.Control | Keys.R);
            // A name with a slash is also refused: n1 stays where it was.
            Rename(f, "a/b");
            Assert.True(File.Exists(Notes + "Work/n1.txt"));

            Key(f, Keys.Control | Keys.R);
            Rename(f, "first");
            Assert.Equal("one", Read("Work/first.txt"));
            // Both collections and notes are listed in name order after the renames.
            Assert.Equal("B, B/m, Work, Work/first, Work/n2", Shown(f));
        }

        public void MoveNoteToAnotherCollection()
        {
            FormMain f = OpenAB();
            // This file is written only after the window opened. The second move must still clash
            // with it.
            Write("B/n2.txt", "other two");
            Select(f, Node(f, "A"));
            Select(f, Node(f, "A/n1"));
            Key(f, Keys.Control | Keys.M);
            var menu = Get<ContextMenuStrip>(f, "menuMove");
            // Ctrl+M lists only the other collections, so B is the single entry.
            Assert.Equal("B", Assert.Single(menu.Items.Cast<ToolStripItem>()).Text);
            Choose(menu.Items[0]);
            Assert.Equal("one", Read("B/n1.txt"));
            Assert.False(File.Exists(Notes + "A/n1.txt"));

            Select(f, Node(f, "A/n2"));
            Key(f, Keys.Control | Keys.M);
            Choose(menu.Items[0]);
            // The clash is reported in one box, and the note stays in A.
            Assert.Contains("already exists in \"B\"", Assert.Single(Said));
            Assert.Equal("two", Read("A/n2.txt"));
        }

        public void MoveWithOneCollectionMakesANewOne()
        {
            FormMain f = Open("A/n1.txt", "one");
            Select(f, Node(f, "A/n1"));
            Click(f, "btnMove");
            var menu = Get<ContextMenuStrip>(f, "menuMove");
            // With only one collection there is nowhere else to go, so the single entry creates
            // "New collection" and moves the note into it.
            Assert.Equal("New collection", menu.Items[0].Text);
            Choose(menu.Items[0]);
            Assert.Equal("one", Read("New collection/n1.txt"));
        }

        public void DeleteNoteAndCollectionAfterTheQuestion()
        {
            FormMain f = OpenAB();
            Select(f, Node(f, "A"));
            Select(f, Node(f, "A/n1"));
            Answers.Enqueue("No");
            // Ctrl+Delete asks first, and "No" keeps the file.
            Key(f, Keys.Control | Keys.Delete);
            Assert.True(File.Exists(Notes + "A/n1.txt"));

            Answers.Enqueue("Yes");
            Key(f, Keys.Control | Keys.Delete);
            Assert.False(File.Exists(Notes + "A/n1.txt"));
            Assert.Null(Node(f, "A/n1"));

            Select(f, Node(f, "A"));
            Answers.Enqueue("Yes");
            // btnRecColl removes the collection folder together with its description file.
            Click(f, "btnRecColl");
            Assert.False(Directory.Exists(Notes + "A"));
            Assert.False(File.Exists(Notes + "A.txt"));
            Assert.Equal("B, B/m", Shown(f));
        }

        public void FilterKeepsNotesWithEveryWordAndClears()
        {
            FormMain f = Open("A/alpha.txt", "red fox", "A/beta.txt", "blue fox", "B/red note.txt", "x", "C/c.txt", "fox\nred");
            Enter(f, "tboxFilter", "red fox");
            // "red fox" keeps notes whose text holds both words in any order, even across lines as
            // in C/c. Collections with no match disappear, and A/beta lacks "red".
            Assert.Equal("A, A/alpha, C, C/c", Shown(f));
            Assert.Equal("Filter applied: \"red fox\"", Status(f));

            Enter(f, "tboxFilter", "red note");
            // B/red note matches by its name, while the text "x" holds neither word.
            Assert.Equal("B, B/red note", Shown(f));

            // Ctrl+Shift+X clears the filter and shows every note again.
            Key(f, Keys.Control | Keys.Shift | Keys.X);
            Assert.Equal("A, A/alpha, A/beta, B, B/red note, C, C/c", Shown(f));
        }

        public void FindSelectsNextAndPreviousMatches()
        {
            FormMain f = Open("A/n.txt", "cat dog Cat bird cat");
            Select(f, Node(f, "A/n"));
            RichTextBox box = Box(f);
            box.Select(0, 0);

            // The matches of "cat", found regardless of case, start at 0, 8 and 17. Enter selects
            // the first one. Two more steps go from 8 to 17 and then wrap to 0. Ctrl+Minus from 0
            // wraps back to 17 and selects three characters.
            Enter(f, "tboxFind", "cat");
            Assert.Equal(0, box.SelectionStart);
            Key(f, Keys.Control | Keys.Oemplus);
            Assert.Equal(8, box.SelectionStart);
            Key(f, Keys.Control | Keys.Oemplus);
            Key(f, Keys.Control | Keys.Oemplus);
            Assert.Equal(0, box.SelectionStart);
            Key(f, Keys.Control | Keys.OemMinus);
            Assert.Equal(17, box.SelectionStart);
            Assert.Equal(3, box.SelectionLength);
        }

        public void TextActionsChangeTheNote()
        {
            FormMain f = Open("A/n.txt", "  \u00e9\u03b5  \n\n\n\nb \n c");
            Select(f, Node(f, "A/n"));
            // Trimming strips the spaces around each line, including the line of two non-ASCII
            // characters. Blank lines stay until btnRemEmpty removes them, and btnAddEmpty then
            // puts one blank line between each pair.
            Click(f, "btnTrimLines");
            Assert.Equal("\u00e9\u03b5\n\n\n\nb\nc", Box(f).Text);
            Assert.StartsWith("*", f.Text);
            Click(f, "btnRemEmpty");
            Assert.Equal("\u00e9\u03b5\nb\nc", Box(f).Text);
            Click(f, "btnAddEmpty");
            Assert.Equal("\u00e9\u03b5\n\nb\n\nc", Box(f).Text);

            Key(f, Keys.Control | Keys.S);
            Assert.Equal("\u00e9\u03b5\n\nb\n\nc", Read("A/n.txt"));

            Box(f).Select(0, 2);
            Click(f, "btnCut");
            Assert.Equal("\n\nb\n\nc", Box(f).Text);
            Box(f).Select(Box(f).TextLength, 0);
            Click(f, "btnPaste");
            // Pasting at the end adds a line break before the text. Undo removes only the pasted
            // characters and keeps that break, and Redo brings them back.
            Assert.Equal("\n\nb\n\nc\n\u00e9\u03b5", Box(f).Text);
            Click(f, "btnUndo");
            Assert.Equal("\n\nb\n\nc\n", Box(f).Text);
            Click(f, "btnRedo");
            Assert.Equal("\n\nb\n\nc\n\u00e9\u03b5", Box(f).Text);
        }

        public void FilterMatchesNamesAsOnePhraseAndTextsWordByWordWithoutCase()
        {
            FormMain f = Open("A/Red Note.txt", "x", "A/plain.txt", "a NOTE that is RED", "A/other.txt", "red", "B/b.txt", "y");
            Enter(f, "tboxFilter", "red note");
            // Names match the filter as one phrase regardless of case, so "Red Note" matches.
            // Texts match word by word in any order, so plain matches. A/other holds only "red"
            // and drops out.
            Assert.Equal("A, A/plain, A/Red Note", Shown(f));
            Enter(f, "tboxFilter", "note red");
            // Reversed words no longer match the name "Red Note" as a phrase but still match
            // plain's text.
            Assert.Equal("A, A/plain", Shown(f));
        }

        public void NewNamesSkipTakenOnes()
        {
            FormMain f = Open("New collection/m.txt", "em", "New collection (2)/x.txt", "", "New collection/m (2).txt", "");
            Click(f, "btnNewColl");
            Rename(f, "");
            // "New collection" and "New collection (2)" are taken, so the new one becomes "(3)".
            // Likewise, m and m (2) push the copy of m to "m (3)".
            Assert.True(Directory.Exists(Notes + "New collection (3)"));

            Select(f, Node(f, "New collection"));
            Select(f, Node(f, "New collection/m"));
            Key(f, Keys.Control | Keys.D);
            Rename(f, "");
            Assert.Equal("em", Read("New collection/m (3).txt"));
        }

        public void SaveAndDuplicateRefuseTextTheEncodingCannotHold()
        {
            FormMain f = Open("A/n.txt", "plain");
            // The encoding is set after Open, and Reset in the next test's Fresh reruns Program's
            // type initializer, so ASCII does not carry over.
            Program.Enc = Encoding.ASCII;
            Select(f, Node(f, "A/n"));
            Type(f, " caf\u00e9");

            Key(f, Keys.Control | Keys.S);
            Assert.StartsWith("Characters that couldn't be encoded were found.", Assert.Single(Said));
            Assert.Equal("plain", Read("A/n.txt"));
            Assert.StartsWith("*", f.Text);

            // The duplicate is refused with a second box, and no new file appears beside n.txt.
            Key(f, Keys.Control | Keys.D);
            Assert.Equal(2, Said.Count);
            Assert.Equal(new[] { Notes + "A/n.txt" }, Directory.GetFiles(Notes + "A"));
        }
    }
}
