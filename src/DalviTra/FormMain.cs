/*
 * Runs the main window of a notes program that keeps collections as folders under
 * Program.NotesPath and notes as .txt files inside them, shown in a two-level tree beside a rich
 * text box. Opening a note always goes through SelectNode, which calls SaveNote first, reads the
 * file in Program.Enc and marks the node by color and font, because the tree's own selection is
 * cancelled. UpNotes discards and rebuilds the whole tree from disk, listing everything or
 * applying the text filter and hashtag filters, then reselects by name. The fields SelectedNode,
 * NoteModified and SavedText, Filter, FilterTags, FilterPass and Tags tie the handlers together.
 * Settings are read in the constructor before any option is shown and are written when the window
 * closes; changing the text encoding checks every note before backing up and rewriting them.
 */
using IDS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using static IDS.Str;
using Spec = Microsoft.VisualBasic.FileIO.SpecialDirectories;
using FSys = Microsoft.VisualBasic.FileIO.FileSystem;

namespace DalviTra
{
    public partial class FormMain : Form
    {
        #region Fields

        // Main Form
        private bool NoteMod;
        /// <summary>
        /// Set once ReadTags has scanned the notes, so that turning hashtag filters off and on
        /// again does not count every tag a second time or add duplicate menu items.
        /// </summary>
        private bool DidReadTags;
        /// <summary>
        /// Set by the Ctrl+Shift+Z shortcut just before btnTags is clicked; menuTags_Opening reads
        /// it to preselect the first tag, and menuTags_Closed clears it again.
        /// </summary>
        private bool MenuTagsWasOpenedByShortcut;
        /// <summary>
        /// One-shot 100 ms timer: each tick disables it and focuses the note box, so tree clicks,
        /// splitter drags and menu changes can finish before focus returns to the text.
        /// </summary>
        private readonly Timer TimerFocus = new Timer() { Interval = 100 };

        // Notes
        private bool AbortConversion;
        /// <summary>
        /// Collection that SelectLastCollection expands after a rebuild with no node to restore; it
        /// is only set when a note is moved or recycled with note counts shown and auto select off.
        /// </summary>
        private string ActiveCollection;
        /// <summary>
        /// Filter text last applied with Enter in tboxFilter, kept apart from tboxFilter.Text so
        /// the tree is only rebuilt when the typed text differs from it; empty means no text
        /// filter.
        /// </summary>
        private string Filter = Str.Empty;
        /// <summary>
        /// Text of the selected node as last read or written; SaveNote compares the editor text
        /// with it, so edits undone back to the original text are not written.
        /// </summary>
        private string SavedText;
        /// <summary>
        /// Node whose file is shown in rtboxNote. The tree's native selection is never used, since
        /// treeColl_BeforeSelect cancels every select. Null when nothing is shown.
        /// </summary>
        private TreeNode SelectedNode;
        /// <summary>
        /// Node currently drawn bold under the mouse pointer; its font goes back to regular when
        /// the pointer moves to another node or leaves the tree.
        /// </summary>
        private TreeNode HoverNode;
        /// <summary>
        /// Bold font used as the tree control's own font and for the selected and hovered nodes;
        /// TreeFont below is always derived from the same family and size.
        /// </summary>
        private Font TreeFontBold;
        // Mono's FontDialog disposes the font it holds each time the choice in its lists changes,
        // so no control or node gets that object: they get copies, the tree's regular one here.
        private Font TreeFont;

        // Command Line
        readonly bool UseCmd;
        /// <summary>
        /// Enabled once the window is shown; its single tick applies Program.Cmd or the first
        /// command-line argument after the tree has been loaded in FormMain_Load.
        /// </summary>
        internal readonly Timer TimerCmd = new Timer() { Interval = 100 };

        // Hashtags
        private readonly List<Tag> Tags = new List<Tag>();
        /// <summary>
        /// Names of the tags checked in menuTags, stored without their leading hash; under a tag
        /// filter a note is listed only if its first line has all of them.
        /// </summary>
        private readonly List<string> FilterTags = new List<string>();
        /// <summary>
        /// Full paths of notes created or renamed while filters are active; UpNotes lists them even
        /// when they don't match, so a new note does not vanish. Emptied when UpNotes runs without
        /// filters.
        /// </summary>
        private readonly List<string> FilterPass = new List<string>();
        /// <summary>
        /// Separator passed to Str.SplitTrim when a first line is broken into its tag names.
        /// </summary>
        private readonly string[] SepHash = new string[] { Str.HASH };

        #endregion

        #region Form

        /// <summary>
        /// Builds the window in an order that matters: settings are read before menu checks, fonts
        /// and theme are applied from them, and ReadTags and InitEnc run once Program.Hashtags and
        /// Program.Enc are known. The tree itself is loaded later, in FormMain_Load.
        /// </summary>
        public FormMain(bool useCmd = true)
        {
            // InitializeComponent is handed to Interface.Forms.Set, so the designer controls only
            // exist after this line.
            Interface.Forms.Set(this, InitializeComponent, Str.Empty, true, true);
            FormClosing += FormMain_FormClosing;
            TimerFocus.Tick += TimerFocus_Tick;
            TimerCmd.Tick += TimerCmd_Tick;

            // Command handling in TimerCmd_Tick needs both Sett.Licensed and the caller's flag;
            // creating the form with false turns it off.
            UseCmd = Sett.Licensed & useCmd;
            Interface.MenuX.SetToShow(menuSet, menuAct);

            // The tree's full paths use the same Str.DS separator that GetPath puts between
            // collection and note names.
            treeColl.PathSeparator = Str.DS;
            // Caps the note box at one million characters.
            rtboxNote.MaxLength = 1000000;

            // All three font dialogs start from the form font, so a missing or unreadable settings
            // file still leaves each of them a usable font.
            fontMenus.Font = fontTree.Font = fontNote.Font = Font;
            // Default bold tree font; ReadSettings replaces it when stored settings are read.
            TreeFontBold = new Font(Font, FontStyle.Bold);

            // Fills the Program option fields and font dialogs that the following lines copy into
            // menu checks and controls.
            ReadSettings();
            // Each option goes both to its menu check mark and to the control it drives, so the
            // check marks agree with the window's state on start.
            msAct.Visible = btnShowAct.Checked = Program.ShowActions;
            labStatus.Visible = btnShowStatus.Checked = Program.ShowStatus;
            rtboxNote.WordWrap = btnWrap.Checked = Program.WordWrap;
            btnAutoCollapse.Checked = Program.AutoCollapse;

            // Sorting by date, note counts, hashtags and a custom drafts name are only offered
            // when Sett.Licensed; otherwise their menu items are hidden and the values in Program
            // are left as they are.
            if (Sett.Licensed)
            {
                btnSortByDate.Checked = Program.SortByDate;
                btnShowNoteCounts.Checked = Program.ShowNoteCounts;
                btnHashtags.Checked = Program.Hashtags;

                // A drafts collection name is taken from the first line of
                // DraftsCollectionName.txt in the settings folder, but only when that line is
                // non-empty and a valid name.
                if (IO.Files.ReadLine(Sett.SettPath + "DraftsCollectionName.txt", out string draftsName, false)
                    && Str.NotEmpty(draftsName) && IO.Paths.IsNameValid(draftsName, false))
                {
                    Program.DraftsCollectionName = draftsName;
                }
            }
            else
            {
                btnSortByDate.Visible = btnShowNoteCounts.Visible = btnHashtags.Visible = false;
            }

            // These options are available whatever the licence state.
            btnAutoSelect.Checked = Program.AutoSelect;
            btnAutoSave.Checked = Program.AutoSave;
            btnJumpToEnd.Checked = Program.JumpToEnd;
            rtboxNote.DetectUrls = btnDetectURL.Checked = Program.DetectURL;

            // Each .txt file in the themes folder becomes an item named after the file. The
            // separator added first keeps the System item alone at index 0 and the separator at 1,
            // which menuThemes_ItemClicked relies on.
            if (IO.Folders.GetFiles(Sett.ThemesPath, ".txt", out List<string> themes, out int themesCount, false, false)
                && themesCount > 0)
            {
                menuThemes.Items.Add(new ToolStripSeparator());
                for (int i = 0; i < themesCount; i++)
                {
                    menuThemes.Items.Add(IO.Paths.GetNameWithoutExt(themes[i]));
                }
            }

            // Hidden until a tag is found, by ReadTags now or by AddTags when a note is saved.
            btnTags.Visible = false;
            // Reads the notes in Program.Enc, which ReadSettings has just set.
            ReadTags();
            // Fills the encoding menus and checks the item for Program.Enc.
            InitEnc();

            // The tree control takes the bold font so rows fit the bold selected and hovered
            // nodes; TreeFont is its regular twin for all other nodes.
            treeColl.Font = TreeFontBold;
            TreeFont = new Font(TreeFontBold, FontStyle.Regular);
            SetNoteFont();
            SetMenuFonts();

            Interface.UI.SetMoveForm(this, labStatus);
            // Sizes the filter and find boxes for the menu strip widths, which depend on the menu
            // font just set.
            UpSizes();
            // The theme is applied last because UpColors overwrites colors of controls configured
            // above.
            LoadTheme(Program.ColorTheme);
        }

        /// <summary>
        /// Restores the splitter position and loads the tree once the window exists.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // A stored value of -1 or less means none was saved; a distance the split container
            // rejects throws and is ignored, keeping the designer position.
            try { if (Program.SplitterDistance > -1) { splitNotes.SplitterDistance = Program.SplitterDistance; } } catch { }
            // Without a notes folder the tree stays empty.
            if (IO.Folders.Is(Program.NotesPath)) { UpNotes(null); }
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            // The command is deferred to a timer tick so it runs after the window has been shown
            // and the tree is complete.
            TimerCmd.Enabled = true;
        }

        private void TimerCmd_Tick(object sender, EventArgs e)
        {
            // Runs once per start of the timer.
            TimerCmd.Enabled = false;

            // Nothing is selected while a node label is being edited.
            if (UseCmd && !treeColl.LabelEdit)
            {
                // With no Program.Cmd, the first command-line argument after the program path is
                // used; args[0] is the program itself.
                if (Str.IsEmpty(Program.Cmd))
                {
                    string[] args = Environment.GetCommandLineArgs();

                    if (args.Length > 1)
                    {
                        SelectCmd(args[1]);
                    }
                }
                else
                {
                    // With auto collapse on, every collection is closed before Program.Cmd is
                    // applied, so only the target ends up open.
                    if (Program.AutoCollapse)
                    {
                        for (int i = 0, count = treeColl.Nodes.Count; i < count; i++)
                        {
                            treeColl.Nodes[i].Collapse();
                        }
                    }

                    SelectCmd(Program.Cmd);
                }
            }
        }

        /// <summary>
        /// Parses a command split on Str.DSC or Str.ADSC. One part selects and expands that
        /// collection. Two parts select a note in the collection and create it when missing, using
        /// FindNodeCase for both names. A note part containing "**" stands for Program.NewDraftName
        /// and one containing "*" for Program.NewNoteName. Any other count of parts does nothing.
        /// </summary>
        private void SelectCmd(string cmd)
        {
            string[] args = cmd.Split(new char[] { Str.DSC, Str.ADSC }, Str.RemEmpty);
            int argsCount = args.Length;

            // One part: a collection name only.
            if (argsCount == 1)
            {
                string collName = args[0].Trim();

                if (Str.NotEmpty(collName) && FindNodeCase(treeColl.Nodes, collName) is TreeNode node)
                {
                    // The collection is scrolled to the top before expanding, so its notes appear
                    // below it.
                    treeColl.TopNode = node;
                    node.Expand();
                    SelectNode(node);
                }
            }
            else if (argsCount == 2)
            {
                // Two parts: collection then note; an empty collection part after trimming ends
                // here.
                string collName = args[0].Trim();
                if (Str.NotEmpty(collName))
                {
                    string noteName = args[1].Trim();
                    if (Str.NotEmpty(noteName))
                    {
                        if (FindNodeCase(treeColl.Nodes, collName) is TreeNode collNode)
                        {
                            treeColl.TopNode = collNode;
                            collNode.Expand();

                            // "**" is tested first because any name containing "**" also contains
                            // "*"; the wildcard replaces the whole note name, not only the stars.
                            if (noteName.Contains("**"))
                            {
                                noteName = Program.NewDraftName;
                            }
                            else if (noteName.Contains("*"))
                            {
                                noteName = Program.NewNoteName;
                            }

                            // An existing note with that name is selected instead of creating one,
                            // and the status reports it.
                            if (FindNodeCase(collNode.Nodes, noteName) is TreeNode noteNode)
                            {
                                noteNode.EnsureVisible();
                                SelectNode(noteNode);
                                labStatus.Text = "Note \"" + noteNode.Name + "\" selected.";
                                return;
                            }

                            // Otherwise an empty file is created and its node inserted at the top
                            // of the collection, then opened for renaming by SelectRename.
                            if (IO.Files.Create(Program.NotesPath + collNode.Name + Str.DS + noteName + ".txt", false))
                            {
                                collNode.Nodes.Insert(0, GetNode(noteName));
                                SelectRename(collNode.Nodes[0], "Note \"" + noteName + "\" created in \"" + collNode.Name + "\".");
                            }
                        }
                    }
                    else if (FindNodeCase(treeColl.Nodes, collName) is TreeNode node)
                    {
                        // An empty note part after trimming falls back to selecting the
                        // collection.
                        treeColl.TopNode = node;
                        node.Expand();
                        SelectNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// True while no node label edit is open; every shortcut in ProcessCmdKey checks it, so
        /// during an edit those keys do nothing.
        /// </summary>
        private bool NotEditingNode => !treeColl.LabelEdit;

        /// <summary>
        /// Setting the flag also updates the window title: a leading "*" before Sett.Product marks
        /// unsaved changes, and clearing it removes the star.
        /// </summary>
        private bool NoteModified
        {
            get => NoteMod;
            set => Text = ((NoteMod = value) ? "*" : Str.Empty) + Sett.Product;
        }

        /// <summary>
        /// Handles the form-wide shortcuts before any control sees them. Each listed combination
        /// returns true and is consumed even when NotEditingNode blocks its action; all other keys
        /// go to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys key)
        {
            // Toggles focus: passing true (the find box has focus) moves it to the note, false
            // moves it to the find box.
            void FindFocus(bool focused)
            {
                if (focused) { rtboxNote.Focus(); }
                else { tboxFind.Focus(); }
            }

            // When this form is not the active form, the key is reported as handled without any
            // action.
            if (Form.ActiveForm != this) { return true; }

            switch (key)
            {
                case Keys.Control | Keys.Shift | Keys.Up:
                    if (NotEditingNode) { PrevNode(); }
                    break;

                case Keys.Control | Keys.Shift | Keys.Down:
                    if (NotEditingNode) { NextNode(); }
                    break;

                case Keys.Control | Keys.Shift | Keys.Left:
                    if (NotEditingNode) { CollapseNode(); }
                    break;

                case Keys.Control | Keys.Shift | Keys.Right:
                    if (NotEditingNode) { ExpandNode(); }
                    break;

                // Ctrl+F: if the actions bar is shown or the find box holds text, focus switches
                // between find box and note. Otherwise the bar is toggled: showing it focuses the
                // find box, hiding it focuses the note.
                case Keys.Control | Keys.F:
                    if (NotEditingNode)
                    {
                        if (Program.ShowActions || tboxFind.Text.Length > 0)
                        {
                            FindFocus(tboxFind.Focused);
                        }
                        else
                        {
                            FindFocus(!(msAct.Visible = !msAct.Visible));
                        }
                    }
                    break;

                // Ctrl+Shift+F switches focus between filter box and note.
                case Keys.Control | Keys.Shift | Keys.F:
                    if (NotEditingNode) { FilterFocus(); }
                    break;

                // Ctrl+Shift+Z opens the tag menu only with hashtags enabled and licensed; the
                // flag makes menuTags_Opening select the first tag for keyboard use.
                case Keys.Control | Keys.Shift | Keys.Z:
                    if (NotEditingNode && Program.Hashtags && Sett.Licensed)
                    {
                        MenuTagsWasOpenedByShortcut = true;
                        btnTags.PerformClick();
                    }
                    break;

                // Ctrl+Shift+T clears the tag filters only; Ctrl+Shift+X below clears text and tag
                // filters together.
                case Keys.Control | Keys.Shift | Keys.T:
                    if (NotEditingNode) { ClearTags(); }
                    break;

                case Keys.Control | Keys.Shift | Keys.X:
                    if (NotEditingNode) { btnClearFilter.PerformClick(); }
                    break;

                // Ctrl+- and Ctrl++ click the search buttons, so the same code runs as for the
                // mouse.
                case Keys.Control | Keys.OemMinus:
                    if (NotEditingNode) { btnFindPrev.PerformClick(); }
                    break;

                case Keys.Control | Keys.Oemplus:
                    if (NotEditingNode) { btnFindNext.PerformClick(); }
                    break;

                // Ctrl+S saves without the confirmation prompt, even when auto save is off.
                case Keys.Control | Keys.S:
                    if (NotEditingNode) { SaveNote(false); }
                    break;

                case Keys.Control | Keys.N:
                    if (NotEditingNode) { AddNewNote(); }
                    break;

                // Ctrl+Shift+N adds a draft to the drafts collection, creating that collection
                // first when missing; licensed only.
                case Keys.Control | Keys.Shift | Keys.N:
                    if (NotEditingNode && Sett.Licensed) { AddDraft(); }
                    break;

                case Keys.Control | Keys.R:
                    if (NotEditingNode) { Rename(); }
                    break;

                case Keys.Control | Keys.D:
                    if (NotEditingNode) { Duplicate(); }
                    break;

                // Ctrl+Del recycles the selected note or collection, whichever is selected.
                case Keys.Control | Keys.Delete:
                    if (NotEditingNode) { Recycle(); }
                    break;

                // Ctrl+M opens the move menu for the selected note.
                case Keys.Control | Keys.M:
                    if (NotEditingNode) { ShowMoveMenu(); }
                    break;

                case Keys.F1:
                    if (NotEditingNode) { Interface.UI.ShowAbout(true); }
                    break;

                default:
                    return base.ProcessCmdKey(ref msg, key);
            }

            return true;
        }

        /// <summary>
        /// Closing only proceeds when SaveNote and WriteSettings both return true. A false from
        /// SaveNote (prompt answered no, text not encodable, write error) or a failed settings
        /// write keeps the window open.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            if (SaveNote() && WriteSettings())
            {
                e.Cancel = false;
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Loads options into Program and the font dialogs. The main .dat file is read when it
        /// exists or when Sett.IsStoreApp. Otherwise files ending in " 2.6.0.0.dat" and then "
        /// 2.0.0.0.dat" are tried; after one is read the settings are written in the main format
        /// and both of those files deleted.
        /// </summary>
        private void ReadSettings()
        {
            string file = Sett.File(Sett.AppID + ".dat", false);

            // For a store app the main file is read even when IO.Files.Is would report it missing;
            // a read error goes to the catch below.
            if (Sett.IsStoreApp || IO.Files.Is(file))
            {
                try
                {
                    // IO.Try.BR reports a header value, and fields are only read when it is 0, the
                    // value WriteSettings passes to IO.Try.Write.
                    using (BinaryReader br = IO.Try.BR(file, out int header))
                    {
                        // Field order must stay identical to WriteSettings: code page, splitter
                        // distance, tree font name and size, menu font name, size and style, note
                        // font name, size and style, three option bytes, then a theme name when
                        // bit 3 is set.
                        if (header == 0)
                        {
                            // Font dialog requires FontFamily to detect styles
                            Program.Enc = Encoding.GetEncoding(br.ReadInt32());
                            Program.SplitterDistance = br.ReadUInt16();
                            // The tree font is stored without a style and is always rebuilt bold;
                            // the dialog gets a regular copy.
                            TreeFontBold = Interface.UI.TryGetFontBold(br.ReadString(), br.ReadSingle());
                            fontTree.Font = new Font(TreeFontBold, FontStyle.Regular);
                            fontMenus.Font = Interface.UI.TryGetFont(br.ReadString(), br.ReadSingle(), (FontStyle)br.ReadByte());
                            fontNote.Font = Interface.UI.TryGetFont(br.ReadString(), br.ReadSingle(), (FontStyle)br.ReadByte());

                            // Three bytes give 24 bits, of which bits 0 to 11 are read here in the
                            // order WriteSettings hands them to Data.ToBytes.
                            BitArray arr = new BitArray(br.ReadBytes(3));
                            Program.ShowActions = arr[0];
                            Program.ShowStatus = arr[1];
                            Program.WordWrap = arr[2];
                            // Bit 3 tells whether a theme name follows; without it the theme is
                            // empty, meaning the System colors.
                            Program.ColorTheme = arr[3] ? br.ReadString() : Str.Empty;
                            Program.AutoCollapse = arr[4];
                            Program.AutoSave = arr[5];
                            Program.JumpToEnd = arr[6];
                            Program.SortByDate = arr[7];
                            Program.DetectURL = arr[8];
                            Program.Hashtags = arr[9];
                            Program.ShowNoteCounts = arr[10];
                            Program.AutoSelect = arr[11];
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read error is reported; options not yet read keep the values they had.
                    Interface.UI.SayDataProcessingIssue(e, file);
                }
            }
            else
            {
                // The alternate files sit in the settings folder next to where the main file goes,
                // named Sett.AppID plus a suffix.
                string prefix = Sett.SettPath + Sett.AppID;
                bool writeSett = false;

                // The loop exists only so a failed read can be retried with continue; every other
                // path leaves it through break or return.
                while (true)
                {
                    const string v2 = " 2.6.0.0.dat";
                    if (IO.Files.Is(prefix + v2))
                    {
                        using (BinaryReader bin = IO.Try.BinaryReader(prefix + v2, false))
                        {
                            // When Data.IsEmpty reports the reader empty, the user can retry or
                            // give up; giving up returns without writing any settings.
                            if (Data.IsEmpty(bin))
                            {
                                if (Interface.UI.Retry("Failed to read settings." + NL + "Notes may read incorrectly as a result.", false))
                                {
                                    continue;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            // Layout of this file: code page as Int32, tree font, note font,
                            // twelve skipped bytes, splitter distance as UInt16, one option byte
                            // and an optional theme name.
                            Program.Enc = Encoding.GetEncoding(bin.ReadInt32());

                            // Font dialog requires FontFamily to detect styles
                            TreeFontBold = Interface.UI.TryGetFontBold(bin.ReadString(), bin.ReadSingle());
                            fontTree.Font = new Font(TreeFontBold, FontStyle.Regular);

                            fontNote.Font = Interface.UI.TryGetFont(bin.ReadString(), bin.ReadSingle(), (FontStyle)bin.ReadByte());
                            // These twelve bytes are read and discarded.
                            bin.ReadBytes(12);

                            Program.SplitterDistance = bin.ReadUInt16();

                            // Only bits 1 to 5 of the single option byte are read; bit 0 is not.
                            BitArray bits = new BitArray(bin.ReadBytes(1));
                            Program.ShowActions = bits[1];
                            Program.ShowStatus = bits[2];
                            Program.WordWrap = bits[3];
                            Program.ColorTheme = bits[4] ? bin.ReadString() : Str.Empty;
                            Program.AutoCollapse = bits[5];
                            // Marks that the options are to be written in the main format after
                            // the loop.
                            writeSett = true;
                            break;
                        }
                    }

                    const string v1 = " 2.0.0.0.dat";
                    if (IO.Files.Is(prefix + v1))
                    {
                        using (BinaryReader bin = IO.Try.BinaryReader(prefix + v1, false))
                        {
                            if (Data.IsEmpty(bin))
                            {
                                if (Interface.UI.Retry("Failed to read settings." + NL + "Notes may read incorrectly as a result.", false))
                                {
                                    continue;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            // Sixteen bytes follow only when this flag is false; they are read and
                            // discarded.
                            if (!bin.ReadBoolean()) // restore position (not used anymore)
                            {
                                bin.ReadBytes(16);
                            }

                            bin.ReadBoolean(); // save position (not used anymore)
                            // This file stores the code page as UInt16 rather than Int32.
                            Program.Enc = Encoding.GetEncoding(bin.ReadUInt16());
                            bin.ReadBoolean(); // save encoding (not used anymore)

                            Program.ShowActions = bin.ReadBoolean();
                            bin.ReadBoolean(); // save syncactions (not used anymore)

                            Program.ShowStatus = bin.ReadBoolean();
                            bin.ReadBoolean(); // save statusbar (not used anymore)

                            Program.WordWrap = bin.ReadBoolean();

                            // Fonts here are strings for the Font TypeConverter, each preceded by
                            // its UInt16 byte length; if conversion fails the default fonts stay,
                            // but the settings are still rewritten.
                            try
                            {
                                // Font dialog requires FontFamily to detect styles
                                TypeConverter fc = TypeDescriptor.GetConverter(typeof(Font));
                                TreeFontBold = new Font(
                                    (Font)fc.ConvertFromString(Encoding.ASCII.GetString(bin.ReadBytes(bin.ReadUInt16()))),
                                    FontStyle.Bold);
                                fontTree.Font = new Font(TreeFontBold, FontStyle.Regular);
                                fontNote.Font = (Font)fc.ConvertFromString(Encoding.ASCII.GetString(bin.ReadBytes(bin.ReadUInt16())));
                            }
                            catch { } // Always ignore font rendering issues

                            writeSett = true;
                            break;
                        }
                    }

                    // Reached when neither alternate file exists: defaults stay and nothing is
                    // written.
                    break;
                }

                // The alternate files are only deleted after the main file was written, so a
                // failed write leaves them to be read on the next start.
                if (writeSett && WriteSettings())
                {
                    IO.Files.Delete(prefix + " 2.6.0.0.dat", false);
                    IO.Files.Delete(prefix + " 2.0.0.0.dat", false);
                }
            }
        }

        /// <summary>
        /// Serialises every option into the main .dat file through IO.Try.Write with header 0 and
        /// returns its result; FormMain_FormClosing and ReadSettings act on that boolean.
        /// </summary>
        private bool WriteSettings()
        {
            using (BinaryWriter bw = Data.BW)
            {
                return IO.Try.Write(bw, () =>
                {
                    // Code page as Int32, which ReadSettings passes back to Encoding.GetEncoding.
                    bw.Write(Program.Enc.CodePage);

                    // The splitter distance is stored as UInt16. A larger value would wrap around
                    // when cast, so it is clamped to UInt16.MaxValue instead.
                    if (splitNotes.SplitterDistance > UInt16.MaxValue)
                    {
                        bw.Write(UInt16.MaxValue);
                    }
                    else
                    {
                        bw.Write((UInt16)splitNotes.SplitterDistance);
                    }

                    // Only family name and size are stored for the tree font; ReadSettings always
                    // restores it bold.
                    bw.Write(fontTree.Font.FontFamily.Name);
                    bw.Write(fontTree.Font.SizeInPoints);

                    // Menu and note fonts also store their style, as one byte.
                    bw.Write(fontMenus.Font.FontFamily.Name);
                    bw.Write(fontMenus.Font.SizeInPoints);
                    bw.Write(Convert.ToByte(fontMenus.Font.Style));

                    bw.Write(fontNote.Font.FontFamily.Name);
                    bw.Write(fontNote.Font.SizeInPoints);
                    bw.Write(Convert.ToByte(fontNote.Font.Style));

                    // Twelve flags packed into three bytes; the fourth flag records whether a
                    // theme name is written after them.
                    bw.Write(Data.ToBytes(3, // Must match bits used in ReadSettings
                                         Program.ShowActions, Program.ShowStatus, Program.WordWrap, Program.ColorTheme.Length > 0,
                                         Program.AutoCollapse, Program.AutoSave, Program.JumpToEnd, Program.SortByDate, Program.DetectURL,
                                         Program.Hashtags, Program.ShowNoteCounts, Program.AutoSelect));

                    if (Program.ColorTheme.Length > 0)
                    {
                        bw.Write(Program.ColorTheme);
                    }
                },
                Sett.File(Sett.AppID + ".dat", false), 0, false);
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Scans the first line of every note one folder below the notes folder for hashtags,
        /// counting how many notes carry each, then sorts them and fills menuTags. Runs only with
        /// hashtags on and licensed, and sets DidReadTags only when at least one collection folder
        /// was listed.
        /// </summary>
        private void ReadTags()
        {
            if (Program.Hashtags && Sett.Licensed
                && IO.Folders.GetDirs(Program.NotesPath, out List<string> dirs, out int dirsCount, false, "*", false) && dirsCount > 0)
            {
                for (int i = 0; i < dirsCount; i++)
                {
                    if (IO.Folders.GetFiles(dirs[i], ".txt", out List<string> files, out int filesCount, false, false) && filesCount > 0)
                    {
                        for (int j = 0; j < filesCount; j++)
                        {
                            // Only the first line is read, in Program.Enc; it is trimmed so
                            // leading spaces don't hide a leading hash.
                            if (IO.Files.ReadLine(files[j], out string line, Program.Enc, false))
                            {
                                AddTags(line.Trim());
                            }
                        }
                    }
                }

                int tagsCount = Tags.Count;
                if (tagsCount > 0)
                {
                    btnTags.Visible = true;
                    // Sorted once here; tags found later when a note is saved are appended to the
                    // menu without sorting.
                    Tags.Sort(new TagComparer());
                    menuTags.SuspendLayout();
                    for (int i = 0; i < tagsCount; i++)
                    {
                        menuTags.Items.Add(Tags[i].Name);
                    }
                    menuTags.ResumeLayout();
                }

                // Stays false when the notes folder has no collections, so btnHashtags_Click will
                // scan again next time.
                DidReadTags = true;
            }
        }

        /// <summary>
        /// Adds the hashtags of one first line. During the scan (onSave false) a known tag gets its
        /// count raised and new tags start at 1. On save, only tags not yet known are added,
        /// straight to Tags and menuTags, and btnTags is shown.
        /// </summary>
        private void AddTags(string textLine, bool onSave = false)
        {
            void AddTag(string name)
            {
                // On save a known tag is left as it is, so saving the same note repeatedly never
                // changes counts or adds a second menu item.
                if (onSave)
                {
                    for (int i = 0, count = Tags.Count; i < count; i++)
                    {
                        if (Tags[i].Name.Equals(name, Str.Case))
                        {
                            return;
                        }
                    }

                    Tags.Add(new Tag() { Name = name, Count = 1 });
                    menuTags.Items.Add(name);
                    btnTags.Visible = true;
                }
                else
                {
                    for (int i = 0, count = Tags.Count; i < count; i++)
                    {
                        if (Tags[i].Name.Equals(name, Str.Case))
                        {
                            Tags[i].Count++;
                            return;
                        }
                    }

                    Tags.Add(new Tag() { Name = name, Count = 1 });
                }
            }

            // Only a line that starts with a hash is split; every part Str.SplitTrim returns gets
            // the hash put back in front before being added.
            if (Program.Hashtags && Sett.Licensed && textLine.StartsWith(Str.HASH)
                && Str.SplitTrim(textLine, out List<string> tags, out int tagsCount, SepHash, 0))
            {
                for (int i = 0; i < tagsCount; i++)
                {
                    AddTag(Str.HASH + tags[i]);
                }
            }
        }

        /// <summary>
        /// Switches focus between the filter box and the note.
        /// </summary>
        private void FilterFocus()
        {
            if (tboxFilter.Focused) { rtboxNote.Focus(); }
            else { tboxFilter.Focus(); }
        }

        #endregion

        #region UI

        /// <summary>
        /// Fits the two text boxes to the room left in their strips. Filter box: with msSet 303
        /// wide, btnSet 40, btnClearFilter 41 and btnTags hidden, 303 - 40 - 41 - 303/10 (30) = 192
        /// pixels; showing btnTags takes its 41 pixels more.
        /// </summary>
        private void UpSizes()
        {
            tboxFilter.Width = msSet.Width - btnSet.Width - btnClearFilter.Width
                               - (btnTags.Visible ? btnTags.Width : 0)
                               - msSet.Width / 10;

            // btnFindNext is subtracted twice to cover btnFindPrev as well. Example: msAct 685
            // minus 40, 52, 63, 68, 67, 2 × 50 and 685/6 (114) leaves 181 pixels.
            tboxFind.Width = msAct.Width - btnAct.Width - btnUndo.Width - btnCut.Width - btnCopy.Width - btnPaste.Width
                            - btnFindNext.Width * 2
                            - msAct.Width / 6;
        }

        /// <summary>
        /// After a splitter drag, focus returns to the note through the timer, once the drag is
        /// over.
        /// </summary>
        private void splitNotes_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UpSizes();
            TimerFocus.Enabled = true;
        }

        private void splitNotes_SizeChanged(object sender, EventArgs e)
        {
            UpSizes();
        }

        /// <summary>
        /// Renders the whole text in the note font, black on white. A 1x1 bitmap supplies a
        /// Graphics for measuring, and the image is 10 pixels larger each way than the measured
        /// text, so 300.6 by 41.2 becomes 310 by 51. The caller owns and disposes the returned
        /// bitmap.
        /// </summary>
        public Bitmap CreateTextImage(string text)
        {
            Bitmap image = new Bitmap(1, 1);
            StringFormat format = new StringFormat();
            Graphics drawing = Graphics.FromImage(image);

            // Casting to int drops the fraction before the margin is added.
            int w = (int)drawing.MeasureString(text, rtboxNote.Font).Width + 10;
            int h = (int)drawing.MeasureString(text, rtboxNote.Font).Height + 10;

            // The 1x1 bitmap is scaled to the target size, then Clear paints all of it white
            // before drawing.
            Bitmap img = new Bitmap(image, new Size(w, h));
            Graphics graph = Graphics.FromImage(img);
            graph.Clear(Color.White);

            graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            graph.DrawString(text, rtboxNote.Font, Brushes.Black, new RectangleF(0, 0, w, h), format);
            graph.Flush();

            // Only the image is handed back; the measuring bitmap and the drawing objects are released.
            graph.Dispose();
            drawing.Dispose();
            image.Dispose();
            format.Dispose();

            return img;
        }

        /// <summary>
        /// Returns the installed codec whose FormatID equals the format's Guid, or null, in which
        /// case SaveIm writes nothing.
        /// </summary>
        private System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }

            return null;
        }

        private enum ImageType { Bmp, Png, Jpeg };

        /// <summary>
        /// Saves bmp with a Quality encoder parameter, appending ".bmp", ".png" or ".jpg" to path.
        /// The status reports success only when a codec was found and Save did not throw; errors
        /// are shown. The bitmap stays owned by the caller.
        /// </summary>
        private void SaveIm(string path, Bitmap bmp, ImageType type, long quality)
        {
            System.Drawing.Imaging.EncoderParameter enc = new System.Drawing.Imaging.EncoderParameter(
                System.Drawing.Imaging.Encoder.Quality, quality);

            System.Drawing.Imaging.EncoderParameters parms = new System.Drawing.Imaging.EncoderParameters(1);
            parms.Param[0] = enc;
            System.Drawing.Imaging.ImageCodecInfo codec = null;

            try
            {
                switch (type)
                {
                    case ImageType.Bmp:
                        codec = GetEncoder(System.Drawing.Imaging.ImageFormat.Bmp);
                        if (codec != null)
                        {
                            bmp.Save(path + ".bmp", codec, parms);
                        }
                        break;

                    case ImageType.Png:
                        codec = GetEncoder(System.Drawing.Imaging.ImageFormat.Png);
                        if (codec != null)
                        {
                            bmp.Save(path + ".png", codec, parms);
                        }
                        break;

                    case ImageType.Jpeg:
                        codec = GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg);
                        if (codec != null)
                        {
                            bmp.Save(path + ".jpg", codec, parms);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                codec = null; // Nothing was saved, so the status stays.
                Interface.UI.Say(ex);
            }

            // codec is still null when no codec matched or Save threw, so the status is then left
            // unchanged.
            if (codec != null)
            {
                labStatus.Text = "Image of \"" + SelectedNode.Name + "\" saved.";
            }
        }

        /// <summary>
        /// Copies the note box's on-screen pixels, as much as its display rectangle, to a PNG on
        /// the desktop named after the node's text; Update repaints pending areas first.
        /// </summary>
        private void btnVisibleToPng_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null && Str.NotEmpty(rtboxNote.Text))
            {
                rtboxNote.Update();
                Bitmap visCapture = new Bitmap(rtboxNote.DisplayRectangle.Width, rtboxNote.DisplayRectangle.Height);
                using (Graphics gfx = Graphics.FromImage(visCapture))
                {
                    gfx.CopyFromScreen(rtboxNote.PointToScreen(Point.Empty), Point.Empty, rtboxNote.DisplayRectangle.Size);
                }

                // The file name is SelectedNode.Text, which for a collection with note counts
                // shown includes the count suffix.
                SaveIm(Spec.Desktop + Str.DS + SelectedNode.Text, visCapture, ImageType.Png, 100);
                visCapture.Dispose();
            }
        }

        /// <summary>
        /// Draws the full text instead of the visible part, so a long note gives a tall image.
        /// </summary>
        private void btnNoteToPng_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null && Str.NotEmpty(rtboxNote.Text))
            {
                Bitmap image = CreateTextImage(rtboxNote.Text);
                SaveIm(Spec.Desktop + Str.DS + SelectedNode.Text, image, ImageType.Png, 100);
                image.Dispose();
            }
        }

        #endregion

        #region Notes

        /// <summary>
        /// Keyboard navigation selects without jumping to the end of the text, then scrolls the
        /// node into view.
        /// </summary>
        private void SetSelectedNode(TreeNode n)
        {
            SelectNode(n, true);
            n.EnsureVisible();
        }

        /// <summary>
        /// Collapses every collection and, when a note was selected, selects its collection.
        /// </summary>
        private void CollapseNode()
        {
            if (SelectedNode is TreeNode n)
            {
                for (int i = 0, count = treeColl.Nodes.Count; i < count; i++)
                {
                    treeColl.Nodes[i].Collapse();
                }

                if (n.Level > 0)
                {
                    SetSelectedNode(n.Parent);
                }
            }
        }

        /// <summary>
        /// Only from a collection that has notes: expands it and selects its first note.
        /// </summary>
        private void ExpandNode()
        {
            if (SelectedNode is TreeNode n && n.Level == 0 && n.Nodes.Count > 0)
            {
                n.Expand();
                SetSelectedNode(n.Nodes[0]);
            }
        }

        /// <summary>
        /// From an expanded collection goes to its first note; otherwise to the next sibling,
        /// wrapping around. With three siblings and index 2, index &lt; 2 fails and count &gt; 1
        /// holds, so index 0 is selected. With nothing selected the first collection is chosen.
        /// </summary>
        private void NextNode()
        {
            if (SelectedNode is TreeNode n)
            {
                if (IsExpanded(n))
                {
                    SetSelectedNode(n.Nodes[0]);
                }
                else
                {
                    TreeNodeCollection nodes = n.Level == 0 ? treeColl.Nodes : n.Parent.Nodes;
                    int index = nodes.IndexOf(n);
                    int count = nodes.Count;
                    if (index < count - 1)
                    {
                        SetSelectedNode(nodes[index + 1]);

                    }
                    else if (count > 1)
                    {
                        SetSelectedNode(nodes[0]);
                    }
                }
            }
            else if (treeColl.Nodes.Count > 0)
            {
                SetSelectedNode(treeColl.Nodes[0]);
            }
        }

        /// <summary>
        /// Selects the previous sibling, wrapping to the last; from the first note of a collection
        /// it wraps inside that collection. With nothing selected the last collection is chosen.
        /// </summary>
        private void PrevNode()
        {
            if (SelectedNode is TreeNode n)
            {
                TreeNodeCollection nodes = n.Level == 0 ? treeColl.Nodes : n.Parent.Nodes;
                int index = nodes.IndexOf(n);
                int count = nodes.Count;

                if (index > 0)
                {
                    SetSelectedNode(nodes[index - 1]);
                }
                else if (count > 1)
                {
                    SetSelectedNode(nodes[count - 1]);
                }
            }
            else
            {
                int count = treeColl.Nodes.Count;
                if (count > 0)
                {
                    SetSelectedNode(treeColl.Nodes[count - 1]);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from disk, then restores node by name. For a note, its
        /// collection is scrolled up and expanded and the note reselected; for a collection, it is
        /// reselected and re-expanded if it was open. The caret and selection length in the note
        /// box come back afterwards. With node null, or when its collection is gone,
        /// SelectLastCollection only brings a collection into view.
        /// </summary>
        private void UpNotes(TreeNode node)
        {
            void Up()
            {
                // Set to FilterTags.Count in the filtered branch; while it is 0, LineHasTags
                // accepts any line starting with a hash.
                int tagsCount = 0;

                void AddCollection(string dirName, int notesCount)
                {
                    // With counts on, Text shows e.g. "Work (3)" while Name stays "Work", which
                    // paths and lookups use.
                    if (Program.ShowNoteCounts)
                    {
                        treeColl.Nodes.Add(GetNode(dirName, string.Format("{0} ({1})", dirName, notesCount)));
                    }
                    else
                    {
                        treeColl.Nodes.Add(GetNode(dirName));
                    }
                }

                // A first line passes only if it starts with a hash and every filter tag appears
                // among its tag names, compared with Str.Case. If Str.SplitTrim returns false, a
                // line starting with a hash still passes.
                bool LineHasTags(string textLine)
                {
                    if (!textLine.StartsWith(Str.HASH))
                    {
                        return false;
                    }

                    if (Str.SplitTrim(textLine, out List<string> lineTags, out int lineTagsCount, SepHash, 0))
                    {
                        bool TagFound(string tag)
                        {
                            for (int t = 0; t < lineTagsCount; t++)
                            {
                                if (lineTags[t].Equals(tag, Str.Case))
                                {
                                    return true;
                                }
                            }

                            return false;
                        }

                        for (int t = 0; t < tagsCount; t++)
                        {
                            if (!TagFound(FilterTags[t]))
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                // False when the first line can't be read.
                bool FileHasTags(string textFile)
                {
                    return IO.Files.ReadLine(textFile, out string firstLine, Program.Enc, false) && LineHasTags(firstLine.Trim());
                }

                // Nothing is rebuilt when the current note can't be saved; tree and text stay as
                // they were.
                if (SaveNote())
                {
                    // The selection is dropped and the box cleared before the nodes are discarded;
                    // the caller reselects afterwards.
                    SelectedNode = null;
                    ClearText();
                    treeColl.SuspendLayout();
                    SuspendLayout();
                    treeColl.Nodes.Clear();

                    if (IO.Folders.GetDirs(Program.NotesPath, out List<string> dirs, out int dirsCount, false, "*", false))
                    {
                        int index = 0;

                        // Filtered view: a note is listed if it is in FilterPass; or, with no text
                        // filter, if its first line has the tags; or, with a text filter, if it
                        // passes the tag check (when tags are set) and its name or text matches. A
                        // note's full text is only read when its name didn't match, and
                        // collections with no listed note are left out.
                        if (GotFilters)
                        {
                            labStatus.Text = "Applying filters...";
                            // DoEvents lets the status label repaint before the scan, which can
                            // read every note.
                            Application.DoEvents();
                            tagsCount = FilterTags.Count;

                            StrSearch nameSearch = null;
                            StrSearch textSearch = new StrSearch(Filter, false, false, true, Str.Case,
                                                                 new string[] { Str.NL, Str.UnixNL, Str.SP });
                            // nameSearch is only built for a non-empty filter; while it is null,
                            // the tags alone decide below.
                            if (Str.NotEmpty(Filter))
                            {
                                nameSearch = new StrSearch(Filter, false, false, true, Str.Case, new string[0]);
                            }

                            // One buffer is passed by ref to every ReadText call in the loop.
                            string text = null;

                            for (int i = 0; i < dirsCount; i++)
                            {
                                string dir;
                                if (IO.Folders.GetFiles(dir = dirs[i], ".txt", out List<string> files, out int filesCount, false, false)
                                    && filesCount > 0)
                                {
                                    List<string> names = new List<string>();

                                    for (int j = 0; j < filesCount; j++)
                                    {
                                        string file = files[j];
                                        string name = IO.Paths.GetNameWithoutExt(file);

                                        if (FilterPass.Contains(file))
                                        {
                                            names.Add(name);
                                        }
                                        else if (nameSearch == null)
                                        {
                                            if (FileHasTags(file))
                                            {
                                                names.Add(name);
                                            }
                                        }
                                        else if (tagsCount <= 0 || FileHasTags(file))
                                        {
                                            if (nameSearch.Find(name))
                                            {
                                                names.Add(name);
                                            }
                                            else if (IO.Files.ReadText(file, ref text, Program.Enc, false) && textSearch.Find(text))
                                            {
                                                names.Add(name);
                                            }
                                        }
                                    }

                                    int namesCount;
                                    if ((namesCount = names.Count) > 0)
                                    {
                                        AddCollection(IO.Paths.GetName(dir), namesCount);
                                        // The empty child at index 0 is added before the notes and
                                        // removed after them, leaving only notes; index counts
                                        // only collections actually added, so it matches the new
                                        // node's position in treeColl.Nodes.
                                        treeColl.Nodes[index].Nodes.Add(Str.Empty);
                                        treeColl.Nodes[index].Expand();

                                        for (int j = 0; j < namesCount; j++)
                                        {
                                            treeColl.Nodes[index].Nodes.Add(GetNode(names[j]));
                                        }

                                        treeColl.Nodes[index].Nodes.RemoveAt(0);
                                        treeColl.Nodes[index++].Collapse();
                                    }
                                }
                            }

                            // Example statuses with filter abc: tags and text give 'Filter
                            // applied: #hashtags and "abc"', text alone 'Filter applied: "abc"',
                            // tags alone 'Filter applied: #hashtags'.
                            string filterText = Str.IsEmpty(Filter) ? Str.Empty
                                                : tagsCount > 0 ? " and \"" + Filter + "\"" : "\"" + Filter + "\"";
                            labStatus.Text = "Filter applied: " + (tagsCount > 0 ? "#hashtags" : Str.Empty) + filterText;
                        }
                        else
                        {
                            // Without filters, notes that FilterPass kept listed need no exception
                            // any more, so the list is emptied.
                            FilterPass.Clear();
                            labStatus.Text = "Updating collections...";
                            Application.DoEvents();

                            // Collection folders are sorted with StringAscendingComparer; notes in
                            // each folder with byDate when SortByDate is on, else with byName.
                            Compare.FileNameAscendingComparer byName = new Compare.FileNameAscendingComparer();
                            Compare.FileDateModifiedDescendingComparer byDate = new Compare.FileDateModifiedDescendingComparer();
                            dirs.Sort(new Compare.StringAscendingComparer());

                            // infos and infosCount are passed by ref and refilled for each
                            // collection.
                            List<FileInfo> infos = null;
                            int infosCount = 0;

                            for (int i = 0; i < dirsCount; i++)
                            {
                                string dir;
                                if (IO.Folders.GetFiles(dir = dirs[i], ".txt", ref infos, ref infosCount, false, false))
                                {
                                    // Unlike the filtered view, every collection whose listing
                                    // succeeds is added, even an empty one, with its note count.
                                    AddCollection(IO.Paths.GetName(dir), infosCount);

                                    if (infosCount > 0)
                                    {
                                        treeColl.Nodes[index].Nodes.Add(Str.Empty);
                                        treeColl.Nodes[index].Expand();

                                        if (Program.SortByDate)
                                        {
                                            infos.Sort(byDate);
                                        }
                                        else
                                        {
                                            infos.Sort(byName);
                                        }

                                        for (int j = 0; j < infosCount; j++)
                                        {
                                            treeColl.Nodes[index].Nodes.Add(GetNode(IO.Paths.GetNameWithoutExt(infos[j].Name)));
                                        }

                                        treeColl.Nodes[index].Nodes.RemoveAt(0);
                                    }

                                    // index advances only for collections that were added, keeping
                                    // it equal to the next node's position.
                                    treeColl.Nodes[index++].Collapse();
                                }
                            }

                            labStatus.Text = "Collections updated.";
                        }
                    }

                    ResumeLayout();
                    treeColl.ResumeLayout();
                }
            }

            // With more than one collection, expands ActiveCollection when it still exists,
            // otherwise scrolls to the first collection; with exactly one that has notes, expands
            // it. It assigns the outer node variable.
            void SelectLastCollection()
            {
                int count = treeColl.Nodes.Count;

                if (count > 1)
                {
                    if (Str.NotEmpty(ActiveCollection))
                    {
                        if ((node = FindNode(treeColl.Nodes, ActiveCollection)) != null)
                        {
                            node.Expand();
                            node.EnsureVisible();
                            return;
                        }
                    }

                    treeColl.Nodes[0].EnsureVisible();
                }
                else if (count == 1 && treeColl.Nodes[0].Nodes.Count > 0)
                {
                    treeColl.Nodes[0].Expand();
                }
            }

            // No node to restore: rebuild and show a collection only.
            if (node == null)
            {
                Up();
                SelectLastCollection();
                return;
            }

            // Caret position and selection length are saved before Up clears the box, to be put
            // back once the note is reloaded.
            int selStart = rtboxNote.SelectionStart;
            int selLen = rtboxNote.SelectionLength;

            // Level above 0 means a note; the expanded state is only tracked for collections.
            bool isLevel1 = node.Level > 0;
            bool isExpanded = !isLevel1 && IsExpanded(node);

            // Names are kept because Up discards every node object; lookups afterwards go by name.
            string parentName = isLevel1 ? node.Parent.Name : node.Name;
            string nodeName = node.Name;

            Up();

            // The collection may be gone, for example after a filter that no note in it passes.
            if ((node = FindNode(treeColl.Nodes, parentName)) == null)
            {
                SelectLastCollection();
                return;
            }

            if (isLevel1)
            {
                // The collection is scrolled to the top and expanded before looking the note up,
                // so the note can be shown.
                treeColl.TopNode = node;
                node.Expand();
                node = FindNode(node.Nodes, nodeName);
            }

            if (node != null)
            {
                node.EnsureVisible();
                // SelectedNode was set to null in Up, so SelectNode reloads the file; jumping to
                // the end is off so the saved caret can be applied next.
                SelectNode(node, false);

                if (isExpanded)
                {
                    node.Expand();
                }

                rtboxNote.SelectionStart = selStart;
                rtboxNote.SelectionLength = selLen;
            }
        }

        /// <summary>
        /// True when a text filter or at least one tag filter is active; picks the filtered branch
        /// of UpNotes.
        /// </summary>
        private bool GotFilters => Str.NotEmpty(Filter) || FilterTags.Count > 0;

        /// <summary>
        /// Name holds the folder or file name used for paths and lookups, Text what the tree shows
        /// when it differs. Each node gets the regular font and the tree's current colors.
        /// </summary>
        private TreeNode GetNode(string name, string text = null)
        {
            return new TreeNode(text ?? name) { Name = name, NodeFont = TreeFont, BackColor = treeColl.BackColor,
                                                                                       ForeColor = treeColl.ForeColor };
        }

        /// <summary>
        /// Builds a path from a node. For a note: NotesPath + collection + Str.DS + note + ".txt".
        /// For a collection: NotesPath + name, its folder, or with isDescription the description
        /// file NotesPath + name + ".txt" beside that folder. An empty Name falls back to Text; a
        /// null node gives an empty string.
        /// </summary>
        private string GetPath(TreeNode n, bool isDescription = false)
        {
            if (n == null) { return Str.Empty; }

            StringBuilder sb = new StringBuilder(Program.NotesPath);

            if (n.Parent == null)
            {
                sb.Append(Str.IsEmpty(n.Name) ? n.Text : n.Name);
                if (isDescription) { sb.Append(".txt"); }
            }
            else
            {
                sb.Append(Str.IsEmpty(n.Parent.Name) ? n.Parent.Text : n.Parent.Name);
                sb.Append(Str.DS);
                sb.Append(Str.IsEmpty(n.Name) ? n.Text : n.Name);
                sb.Append(".txt");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Exact ordinal match on Name, used with names taken from existing nodes.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, string name)
        {
            for (int i = 0, count = nodes.Count; i < count; i++)
            {
                if (nodes[i].Name.Equals(name))
                {
                    return nodes[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Matches Name using Str.Case; used for names from the command line, menus and user input.
        /// </summary>
        private TreeNode FindNodeCase(TreeNodeCollection nodes, string name)
        {
            for (int i = 0, count = nodes.Count; i < count; i++)
            {
                if (nodes[i].Name.Equals(name, Str.Case))
                {
                    return nodes[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Round-trips the text through Program.Enc; if anything comes back changed, the status
        /// names the note, a message explains, and false is returned so nothing is written.
        /// </summary>
        private bool TextEncodesCorrectly(string text)
        {
            if (text != Program.Enc.GetString(Program.Enc.GetBytes(text)))
            {
                labStatus.Text = "Could not encode \"" + SelectedNode.Name + "\".";
                Interface.UI.Say("Characters that couldn't be encoded were found." + NL +
                    "Please review the text and try again." + NLL +
                    "If you want to keep the text as is, try changing the encoding.", false, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the selected note or collection description if modified. Returns true when
        /// nothing needed saving, the text equals SavedText, or the write succeeded; false when the
        /// prompt is answered no, the text can't be encoded, or an exception occurs. Callers treat
        /// false as a reason to stop replacing the text.
        /// </summary>
        private bool SaveNote(bool confirm = true)
        {
            if (SelectedNode is TreeNode n && NoteModified)
            {
                // Interface.RTBox.GetText supplies the text that is compared and written.
                string text = Interface.RTBox.GetText(rtboxNote);

                if (text == SavedText)
                {
                    NoteModified = false;
                }
                else
                {
                    // The prompt only appears with confirm set, auto save off and Sett.AppUpdating
                    // false; otherwise the note is written without asking.
                    if (confirm && !Program.AutoSave && !Sett.AppUpdating && !Interface.UI.Ask("Save modified note?", false, false))
                    {
                        return false;
                    }

                    try
                    {
                        // A blank description deletes the collection's description file instead of
                        // writing one; notes are written even when blank.
                        if (n.Level == 0 && text.Trim().Length == 0)
                        {
                            File.Delete(GetPath(n, true));
                            NoteModified = false;
                            labStatus.Text = "Description removed for \"" + n.Name + "\".";
                        }
                        else
                        {
                            if (!TextEncodesCorrectly(text))
                            {
                                return false;
                            }

                            // Collections write to their description file, notes to their own
                            // file, both in Program.Enc.
                            using (StreamWriter sw = IO.Files.SW(GetPath(n, n.Level == 0), Program.Enc, false))
                            {
                                sw.Write(text);
                            }

                            // Tags on the new first line are added at once, so the tag menu offers
                            // them without a rescan.
                            if (Str.GetFirstLine(text, out string line))
                            {
                                AddTags(line, true);
                            }

                            if (n.Level == 0)
                            {
                                labStatus.Text = "Description saved for \"" + n.Name + "\".";
                            }
                            else
                            {
                                labStatus.Text = "Note saved \"" + n.Name + "\".";
                            }

                            // Updated only after a successful write, so a failed write keeps the
                            // note marked modified.
                            SavedText = text;
                            NoteModified = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Interface.UI.Say(ex);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ends a rename started by SelectRename or Rename. The control's edit is always cancelled
        /// and the node text set by hand, because collection nodes may show a count. Disk changes
        /// happen only for the selected node with a non-empty, changed and valid name; the tree is
        /// then rebuilt and updates unpaused.
        /// </summary>
        private void treeColl_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // FilterPass holds full paths, so the segment Str.DS + old name + Str.DS inside each
            // is replaced, keeping filter-kept notes listed after their collection is renamed.
            void OnCollectionRenamed(string oldName, string newName)
            {
                string oldStr = Str.Join(Str.DS, oldName, Str.DS);
                string newStr = Str.Join(Str.DS, newName, Str.DS);

                for (int i = 0, count = FilterPass.Count; i < count; i++)
                {
                    FilterPass[i] = FilterPass[i].Replace(oldStr, newStr);
                }
            }

            // Label editing is switched off at once, which re-enables the shortcuts and hover
            // highlighting.
            treeColl.LabelEdit = false;
            // Cancelling keeps the typed label off the node; on success the code sets Text and
            // Name itself.
            e.CancelEdit = true;

            // e.Label is null when the edit was cancelled or left unchanged.
            if (e.Node == SelectedNode && e.Label != null)
            {
                labStatus.Text = Str.Empty;
                string oldName = e.Node.Name;
                string newName = e.Label.Trim();

                if (newName.Length > 0 && oldName != newName && IO.Paths.IsNameValid(newName, false))
                {
                    if (e.Node.Level == 0)
                    {
                        // When a folder with the new name already exists, the rename only goes
                        // ahead if old and new names are equal under Str.Case; otherwise the user
                        // is told the collection exists.
                        if (IO.Folders.Is(Program.NotesPath + newName))
                        {
                            if (oldName.Equals(newName, Str.Case))
                            {
                                if (IO.Folders.Rename(GetPath(e.Node), Program.NotesPath + newName, false))
                                {
                                    e.Node.Text = Program.ShowNoteCounts ? string.Format("{0} ({1})", newName, e.Node.Nodes.Count) : newName;
                                    e.Node.Name = newName;
                                    OnCollectionRenamed(oldName, newName);
                                    labStatus.Text = "Collection renamed to \"" + newName + "\".";
                                }
                            }
                            else
                            {
                                Interface.UI.Say("A collection named \"" + newName + "\" already exists.", false, true);
                            }
                        }
                        else if (IO.Folders.Rename(GetPath(e.Node), Program.NotesPath + newName, false))
                        {
                            // The collection's description file beside the folder is moved to the
                            // new name unless a file already exists there; a failed move is
                            // reported, but the folder rename stands.
                            string oldNamePath = Program.NotesPath + oldName + ".txt";
                            string newNamePath = Program.NotesPath + newName + ".txt";
                            e.Node.Text = Program.ShowNoteCounts ? string.Format("{0} ({1})", newName, e.Node.Nodes.Count) : newName;
                            e.Node.Name = newName;

                            if (IO.Files.Missing(newNamePath) && IO.Files.Is(oldNamePath) && !IO.Files.Move(oldNamePath, newNamePath, false))
                            {
                                Interface.UI.Say("Failed to rename the description for collection \"" + newName + "\"", true, true);
                            }

                            OnCollectionRenamed(oldName, newName);
                            labStatus.Text = "Collection renamed to \"" + newName + "\".";
                        }
                    }
                    else
                    {
                        // Note rename: refused when the target file exists, unless old and new
                        // names are equal under Str.Case.
                        string newPath = GetPath(e.Node.Parent) + Str.DS + newName + ".txt";

                        if (IO.Files.Is(newPath) && !oldName.Equals(newName, Str.Case))
                        {
                            Interface.UI.Say("A note named \"" + newName + "\" already exists", false, true);
                        }
                        else if (IO.Files.Rename(GetPath(e.Node), newPath, false))
                        {
                            e.Node.Text = e.Node.Name = newName;

                            // While filtered, the renamed note stays listed through FilterPass
                            // even if it no longer matches.
                            if (GotFilters)
                            {
                                FilterPass.Add(newPath);
                            }

                            labStatus.Text = "Note renamed to \"" + newName + "\".";
                        }
                    }
                }
            }

            // The tree is rebuilt after every edit, even a cancelled one, reselecting the edited
            // node under its current name; the pause set when editing began is lifted.
            UpNotes(e.Node);
            Sett.PauseUpdate = false;
        }

        /// <summary>
        /// Every native selection is cancelled; selection is shown only through SelectedNode's
        /// color and bold font, which SelectNode applies.
        /// </summary>
        private void treeColl_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Text is assigned before the box takes focus, so rtboxNote_TextChanged ignores it;
        /// jumping to the end needs both the option and the caller's flag.
        /// </summary>
        private void SetText(string text, bool jumpToEnd = false)
        {
            rtboxNote.Text = text;
            if (Program.JumpToEnd && jumpToEnd)
            {
                rtboxNote.SelectionStart = rtboxNote.Text.Length;
            }
            rtboxNote.Focus();
        }

        /// <summary>
        /// Focus moves to the tree before clearing, so rtboxNote_TextChanged, which reacts only
        /// while the box has focus, doesn't mark anything modified.
        /// </summary>
        private void ClearText()
        {
            treeColl.Focus();
            rtboxNote.Clear();
        }

        /// <summary>
        /// Shows a node's file. The current note is saved first; a false result leaves everything
        /// as is and returns false. Then the old node's look is restored, the file read and the new
        /// node marked. Selecting the current node returns true at once. A collection is selected
        /// even without a description file, while an unreadable note is not selected and the tree
        /// is rebuilt.
        /// </summary>
        private bool SelectNode(TreeNode n, bool jumpToEnd = true)
        {
            if (n == SelectedNode)
            {
                return true;
            }

            if (SaveNote() && n != null)
            {
                if (SelectedNode != null)
                {
                    SelectedNode.ForeColor = Program.WindowTextColor;
                    SelectedNode.NodeFont = TreeFont;
                }

                ClearText();
                // readOK, not only the return value, decides below whether a note stays selected.
                if (IO.Try.ReadText(GetPath(n, n.Level == 0), out bool readOK, out string text, Program.Enc, false))
                {
                    // SavedText takes the file text, so an unchanged editor is never rewritten.
                    SetText(SavedText = text, jumpToEnd);
                }
                else if (n.Level == 0)
                {
                    rtboxNote.Focus();
                }

                // The non-short-circuit | evaluates both sides; a collection stays selected even
                // when reading failed.
                if (n.Level == 0 | readOK)
                {
                    SelectedNode = n;
                    SelectedNode.ForeColor = Program.SelectedNoteColor;
                    SelectedNode.NodeFont = TreeFontBold;
                }
                else
                {
                    // The note's file couldn't be read, so the tree is rebuilt from disk.
                    SelectedNode = null;
                    UpNotes(null);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Treats a node with no children as not expanded, whatever its IsExpanded flag says.
        /// </summary>
        private bool NotExpanded(TreeNode n)
        {
            return !n.IsExpanded || n.Nodes.Count == 0;
        }

        /// <summary>
        /// Only a node that is open and has children counts as expanded.
        /// </summary>
        private bool IsExpanded(TreeNode n)
        {
            return n.IsExpanded && n.Nodes.Count > 0;
        }

        /// <summary>
        /// Single-shot: disables itself before focusing the note box.
        /// </summary>
        private void TimerFocus_Tick(object sender, EventArgs e)
        {
            TimerFocus.Enabled = false;
            rtboxNote.Focus();
        }

        /// <summary>
        /// A single left or right click selects the node under the pointer. With auto collapse,
        /// clicking a closed collection or a note first collapses all other collections except that
        /// note's own. A left click on a collection also toggles it open or closed; right clicks
        /// only select, so the context menu acts on that node.
        /// </summary>
        private void treeColl_MouseDown(object sender, MouseEventArgs e)
        {
            if (treeColl.GetNodeAt(e.X, e.Y) is TreeNode n)
            {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    if (e.Clicks == 1)
                    {
                        if (Program.AutoCollapse && NotExpanded(n))
                        {
                            for (int i = 0, count = treeColl.Nodes.Count; i < count; i++)
                            {
                                TreeNode coll = treeColl.Nodes[i];
                                if (coll != n && coll != n.Parent) { coll.Collapse(); }
                            }
                        }

                        // SelectNode also returns true for the node already selected, so repeated
                        // clicks on a collection keep toggling it.
                        if (SelectNode(n) && n.Level == 0 && e.Button != MouseButtons.Right)
                        {
                            if (IsExpanded(n)) { n.Collapse(); }
                            else if (n.Nodes.Count > 0) { n.Expand(); }
                        }
                    }
                }
            }

            TimerFocus.Enabled = true;
        }

        private void treeColl_MouseUp(object sender, MouseEventArgs e)
        {
            TimerFocus.Enabled = true;
        }

        /// <summary>
        /// Bolds the node under the pointer and restores the previous one; the selected node keeps
        /// its bold font, getting its selection color again instead.
        /// </summary>
        private void treeColl_MouseMove(object sender, MouseEventArgs e)
        {
            if (treeColl.LabelEdit) { return; }

            if (treeColl.GetNodeAt(e.X, e.Y) is TreeNode n)
            {
                if (n != HoverNode)
                {
                    if (HoverNode != null)
                    {
                        // The selected node stays bold after the pointer leaves it.
                        if (HoverNode == SelectedNode)
                        {
                            HoverNode.ForeColor = Program.SelectedNoteColor;
                        }
                        else
                        {
                            HoverNode.NodeFont = TreeFont;
                        }
                    }

                    HoverNode = n;
                    n.NodeFont = TreeFontBold;
                }
            }
            else if (HoverNode != null && HoverNode != SelectedNode)
            {
                HoverNode.NodeFont = TreeFont;
                HoverNode = null;
            }
        }

        /// <summary>
        /// Clears the hover state when the pointer leaves the tree, leaving the selected node bold.
        /// </summary>
        private void treeColl_MouseLeave(object sender, EventArgs e)
        {
            if (HoverNode != null)
            {
                if (HoverNode != SelectedNode)
                {
                    HoverNode.NodeFont = TreeFont;
                }
                HoverNode = null;
            }
        }

        #endregion

        #region Settings & Actions

        /// <summary>
        /// Opens the settings menu at the bottom right of its button.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            Interface.MenuX.ShowOnBottomRight(menuSet, btnSet);
        }

        private void btnAct_Click(object sender, EventArgs e)
        {
            Interface.MenuX.ShowOnBottomRight(menuAct, btnAct);
        }

        /// <summary>
        /// Option handlers copy the check mark, already toggled by CheckOnClick, into Program; word
        /// wrap and URL detection also go straight to the note box.
        /// </summary>
        private void btnJumpToEnd_Click(object sender, EventArgs e)
        {
            Program.JumpToEnd = btnJumpToEnd.Checked;
        }

        private void btnWrap_Click(object sender, EventArgs e)
        {
            rtboxNote.WordWrap = Program.WordWrap = btnWrap.Checked;
        }

        private void btnDetectURL_Click(object sender, EventArgs e)
        {
            rtboxNote.DetectUrls = Program.DetectURL = btnDetectURL.Checked;
        }

        private void btnAutoSave_Click(object sender, EventArgs e)
        {
            Program.AutoSave = btnAutoSave.Checked;
        }

        /// <summary>
        /// Hiding the actions bar sends focus back to the note.
        /// </summary>
        private void btnShowAct_Click(object sender, EventArgs e)
        {
            msAct.Visible = Program.ShowActions = btnShowAct.Checked;
            if (!msAct.Visible)
            {
                TimerFocus.Enabled = true;
            }
        }

        private void btnShowStatus_Click(object sender, EventArgs e)
        {
            labStatus.Visible = Program.ShowStatus = btnShowStatus.Checked;
        }

        /// <summary>
        /// Sort order and note counts only show after a rebuild, so both handlers rebuild and
        /// reselect through UpNotes.
        /// </summary>
        private void btnSortByDate_Click(object sender, EventArgs e)
        {
            Program.SortByDate = btnSortByDate.Checked;
            UpNotes(SelectedNode);
        }

        private void btnAutoSelect_Click(object sender, EventArgs e)
        {
            Program.AutoSelect = btnAutoSelect.Checked;
        }

        private void btnAutoCollapse_Click(object sender, EventArgs e)
        {
            Program.AutoCollapse = btnAutoCollapse.Checked;
        }

        private void btnShowNoteCounts_Click(object sender, EventArgs e)
        {
            Program.ShowNoteCounts = btnShowNoteCounts.Checked;
            UpNotes(SelectedNode);
        }

        /// <summary>
        /// Turning hashtags on reads tags only the first time and shows btnTags when there are any.
        /// Turning them off hides it and drops any active tag filters, rebuilding the tree only if
        /// some were set.
        /// </summary>
        private void btnHashtags_Click(object sender, EventArgs e)
        {
            Program.Hashtags = btnHashtags.Checked;
            if (Program.Hashtags)
            {
                // DidReadTags stops a second scan from doubling every count and menu item.
                if (!DidReadTags)
                {
                    ReadTags();
                }

                if (Tags.Count > 0)
                {
                    btnTags.Visible = true;
                    UpSizes();
                }
            }
            else
            {
                btnTags.Visible = false;
                UpSizes();

                // The tree is only rebuilt when tag filters were actually in effect.
                if (FilterTags.Count > 0)
                {
                    FilterTags.Clear();
                    Interface.MenuX.UncheckItems(menuTags);
                    UpNotes(SelectedNode);
                }
            }
        }

        /// <summary>
        /// The note box gets its own copy of the dialog's font; URL detection, when on, is switched
        /// off and on after the change.
        /// </summary>
        private void SetNoteFont()
        {
            rtboxNote.Font = new Font(fontNote.Font, fontNote.Font.Style);

            if (rtboxNote.DetectUrls)
            {
                rtboxNote.DetectUrls = false;
                rtboxNote.DetectUrls = true;
            }
        }

        /// <summary>
        /// Rebuilds both tree fonts from the dialog choice and sets the dialog back to regular
        /// style, since the tree's styles are derived. The tree is only refreshed when family or
        /// size changed; any exception is ignored.
        /// </summary>
        private void SetTreeFont()
        {
            try
            {
                TreeFontBold = new Font(fontTree.Font, FontStyle.Bold);
                TreeFont = new Font(fontTree.Font, FontStyle.Regular);
                // Only the regular style is kept in the dialog, so it reopens on that choice.
                if (fontTree.Font.Style != FontStyle.Regular)
                {
                    fontTree.Font = new Font(fontTree.Font, FontStyle.Regular);
                }

                // A style-only choice leaves the tree as it is; otherwise the tree font changes
                // and the tree is rebuilt so every node gets the new TreeFont from GetNode.
                if (treeColl.Font.FontFamily.Name != TreeFontBold.FontFamily.Name || treeColl.Font.SizeInPoints != TreeFontBold.SizeInPoints)
                {
                    treeColl.Font = TreeFontBold;
                    UpNotes(SelectedNode);
                }
            }
            catch { }
        }

        /// <summary>
        /// The form, both menu strips, both text boxes and every context menu share one copy of the
        /// menu dialog's font.
        /// </summary>
        private void SetMenuFonts()
        {
            msSet.Font = msAct.Font = Font = new Font(fontMenus.Font, fontMenus.Font.Style);
            tboxFind.Font = tboxFilter.Font = Font;
            // The status bar is 4 pixels taller than the font, e.g. 24 pixels for a font 20 high.
            labStatus.Height = Font.Height + 4;

            Interface.MenuX.SetFonts(Font,
                menuTree, menuSet, menuTags, menuOptions, menuFonts, menuAct, menuMove, menuEnc, menuWinEnc, menuThemes, menuCCP);
        }

        /// <summary>
        /// Font handlers apply on OK; otherwise they set the dialog back to the font in use.
        /// </summary>
        private void btnTreeFont_Click(object sender, EventArgs e)
        {
            if (fontTree.ShowDialog() == DialogResult.OK)
            {
                SetTreeFont();
            }
            else
            {
                // Mono's FontDialog keeps the choice it was cancelled on; the font in use goes back.
                fontTree.Font = TreeFont;
            }
        }

        private void btnNoteFont_Click(object sender, EventArgs e)
        {
            if (fontNote.ShowDialog() == DialogResult.OK)
            {
                SetNoteFont();
            }
            else
            {
                // Mono's FontDialog keeps the choice it was cancelled on; the font in use goes back.
                fontNote.Font = rtboxNote.Font;
            }
        }

        private void btnMenuFonts_Click(object sender, EventArgs e)
        {
            if (fontMenus.ShowDialog() == DialogResult.OK)
            {
                SetMenuFonts();
            }
            else
            {
                // Mono's FontDialog keeps the choice it was cancelled on; the font in use goes back.
                fontMenus.Font = Font;
            }
        }

        private void fontNote_Apply(object sender, EventArgs e)
        {
            SetNoteFont();
        }

        private void fontTree_Apply(object sender, EventArgs e)
        {
            SetTreeFont();
        }

        private void fontMenus_Apply(object sender, EventArgs e)
        {
            SetMenuFonts();
        }

        #endregion

        #region Encoding 

        /// <summary>
        /// Nothing happens for the encoding already in use; the check mark is set only after
        /// ChangeEnc converted every note, having already cleared all other marks.
        /// </summary>
        private void btnUTF8_Click(object sender, EventArgs e)
        {
            if (Encoding.UTF8.CodePage != Program.Enc.CodePage && ChangeEnc(Encoding.UTF8)) { btnUTF8.Checked = true; }
        }

        private void btnUnicode_Click(object sender, EventArgs e)
        {
            if (Encoding.Unicode.CodePage != Program.Enc.CodePage && ChangeEnc(Encoding.Unicode)) { btnUnicode.Checked = true; }
        }

        /// <summary>
        /// Each item's Tag holds the Encoding that InitEnc stored.
        /// </summary>
        private void menuEnc_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is ToolStripMenuItem item)
            {
                Encoding enc = item.Tag as Encoding;

                if (enc.CodePage != Program.Enc.CodePage && ChangeEnc(enc))
                {
                    item.Checked = true;
                }
            }
        }

        /// <summary>
        /// Windows encoding items carry their Encoding in Tag as well.
        /// </summary>
        private void menuWinEnc_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Encoding enc = e.ClickedItem.Tag as Encoding;

            if (enc.CodePage != Program.Enc.CodePage && ChangeEnc(enc))
            {
                (e.ClickedItem as ToolStripMenuItem).Checked = true;
            }
        }

        /// <summary>
        /// Builds the encoding menus from Encoding.GetEncodings, leaving out UTF-8 and Unicode,
        /// which have their own items. Each item shows display name and code page, stores the
        /// Encoding in Tag and is checked when it is Program.Enc. Windows names go first in the
        /// Windows menu, then Unicode and ISO names; More holds the rest, then DOS names, then Mac,
        /// IBM, OEM and ISCII names.
        /// </summary>
        private void InitEnc()
        {
            List<ToolStripMenuItem> isoE = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> dosE = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> uniE = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> otherE = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> otherE2 = new List<ToolStripMenuItem>();

            menuEnc.SuspendLayout();
            menuWinEnc.SuspendLayout();

            foreach (EncodingInfo eInfo in Encoding.GetEncodings())
            {
                if (eInfo.CodePage != Encoding.Unicode.CodePage && eInfo.CodePage != Encoding.UTF8.CodePage)
                {
                    ToolStripMenuItem btn = new ToolStripMenuItem(eInfo.DisplayName + " : " + eInfo.CodePage)
                    {
                        Tag = eInfo.GetEncoding()
                    };

                    if (eInfo.CodePage == Program.Enc.CodePage)
                    {
                        btn.Checked = true;
                    }

                    // Tests run in this order, so a display name that fits several groups lands in
                    // the first one it matches.
                    if (eInfo.DisplayName.Contains("(Windows)"))
                    {
                        menuWinEnc.Items.Add(btn);
                    }
                    else if (eInfo.DisplayName.Contains("(ISO)"))
                    {
                        isoE.Add(btn);
                    }
                    else if (eInfo.DisplayName.Contains("(DOS)"))
                    {
                        dosE.Add(btn);
                    }
                    else if (eInfo.DisplayName.Contains("Unicode"))
                    {
                        uniE.Add(btn);
                    }
                    else if (eInfo.DisplayName.Contains("(Mac)") || eInfo.DisplayName.StartsWith("IBM")
                          || eInfo.DisplayName.StartsWith("OEM") || eInfo.DisplayName.StartsWith("ISCII"))
                    {
                        otherE2.Add(btn);
                    }
                    else
                    {
                        otherE.Add(btn);
                    }
                }
            }

            // Separators split the Windows menu into Windows, Unicode and ISO groups, and More
            // into other, DOS and Mac/IBM/OEM/ISCII groups.
            menuWinEnc.Items.Add(new ToolStripSeparator());
            menuWinEnc.Items.AddRange(uniE.ToArray());
            menuWinEnc.Items.Add(new ToolStripSeparator());
            menuWinEnc.Items.AddRange(isoE.ToArray());
            menuEnc.Items.AddRange(otherE.ToArray());
            menuEnc.Items.Add(new ToolStripSeparator());
            menuEnc.Items.AddRange(dosE.ToArray());
            menuEnc.Items.Add(new ToolStripSeparator());
            menuEnc.Items.AddRange(otherE2.ToArray());

            menuWinEnc.ResumeLayout();
            menuEnc.ResumeLayout();

            // This is placed here after because it was incorrectly showing at top of list when checked
            if (Program.Enc.CodePage == Encoding.Unicode.CodePage) { btnUnicode.Checked = true; }
            else if (Program.Enc.CodePage == Encoding.UTF8.CodePage) { btnUTF8.Checked = true; }
            Interface.MenuX.SetPadding(menuTree, menuSet, menuTags, menuOptions, menuFonts, menuAct,
                                       menuMove, menuEnc, menuWinEnc, menuThemes, menuCCP);
        }

        /// <summary>
        /// Unchecks every encoding item, so the caller can then check only the new one.
        /// </summary>
        private void ClearEnc()
        {
            foreach (ToolStripItem menu in menuEnc.Items)
            {
                if (menu is ToolStripMenuItem item) { item.Checked = false; }
            }

            foreach (ToolStripItem menu in menuWinEnc.Items)
            {
                if (menu is ToolStripMenuItem item) { item.Checked = false; }
            }

            btnUnicode.Checked = btnUTF8.Checked = false;
        }

        /// <summary>
        /// Changes Program.Enc only after three gates: no backup folder exists, every .txt in the
        /// notes root and one folder level below round-trips through the new encoding, and the user
        /// agrees. Files that fail are logged under names with both code pages, and nothing is
        /// modified. Returns true only after ConvertNotes succeeds.
        /// </summary>
        private bool ChangeEnc(Encoding enc)
        {
            menuSet.Close();
            treeColl.SuspendLayout();

            try
            {
                // Check if all files are able to be re-encoded
                List<string> files = new List<string>();

                // A backup folder left in place blocks conversion, since ConvertNotes copies the
                // notes into that same path.
                if (IO.Folders.Is(Program.BackupPath))
                {
                    Interface.UI.Say("Existing notes backup found. Conversion aborted." + NLL +
                                     "Retry after you delete the backup in " + Program.BackupPath + NLL +
                                     "If conversion failed previously, make sure the notes are restored from backup before deleting it.",
                                     true, true);
                    treeColl.ResumeLayout();
                    return false;
                }

                // Root-level .txt files, such as collection descriptions, are checked first.
                foreach (string path in Directory.GetFiles(Program.NotesPath))
                {
                    if (path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                    {
                        using (StreamReader sr = new StreamReader(
                            new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), Program.Enc))
                        {
                            string text = sr.ReadToEnd();

                            // A file fails when its text, read in the current encoding, comes back
                            // different after encoding and decoding with the new one.
                            if (text != enc.GetString(enc.GetBytes(text)))
                            {
                                // Root files are logged as DS + file name.
                                files.Add(DS + IO.Paths.GetName(path));
                            }
                        }
                    }
                }

                // Then every .txt one folder down; deeper folders are not searched.
                foreach (string dir in Directory.GetDirectories(Program.NotesPath))
                {
                    foreach (string path in Directory.GetFiles(dir))
                    {
                        if (path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                        {
                            using (StreamReader sr = new StreamReader(
                                new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), Program.Enc))
                            {
                                string text = sr.ReadToEnd();
                                if (text != enc.GetString(enc.GetBytes(text)))
                                {
                                    // Files in collections are logged as folder name, DS, a space
                                    // and the file name.
                                    files.Add(IO.Paths.GetName(dir) + DS + " " + IO.Paths.GetName(path));
                                }
                            }
                        }
                    }
                }

                int filesCount = files.Count;

                if (filesCount > 0)
                {
                    // Write failed conversions to log file
                    try
                    {
                        // Example: converting from code page 1252 to 65001 writes "Conversion
                        // Fails (Encoding 1252 to 65001).txt" in Sett.AppPath, in UTF-8.
                        string logFile = String.Format("{0}Conversion Fails (Encoding {1} to {2}).txt", Sett.AppPath, Program.Enc.CodePage,
                                                       enc.CodePage);

                        using (StreamWriter sw = new StreamWriter(
                            new FileStream(logFile, FileMode.Create, FileAccess.Write, FileShare.Read), Encoding.UTF8))
                        {
                            for (int i = 0; i < filesCount; i++)
                            {
                                sw.WriteLine(files[i]);
                            }
                        }

                        Interface.UI.Say(String.Format("Conversion fails for {0} text files. No files were modified.{1}" +
                             "See which files fail to convert in \"{2}\"", filesCount, NLL, logFile), false, true);
                    }
                    catch (Exception ex)
                    {
                        Interface.UI.Say(String.Format("Conversion fails for {0} text files. No files were modified.{1}" +
                            "Couldn't write the conversion log.{2}{3}", filesCount, NL, NLL, ex.Message), true, true);
                    }

                    treeColl.ResumeLayout();
                    return false;
                }

                string msg = "Conversion tests completed. Encoding can safely be changed." + NL +
                             "A backup will be created temporarily. Proceed?";

                // Program.Enc changes only after a confirmed and completed conversion; a no or a
                // failed conversion returns false with the encoding unchanged.
                if (Interface.UI.Ask(msg, false, false) && ConvertNotes(enc))
                {
                    ClearEnc();
                    Program.Enc = enc;
                    treeColl.ResumeLayout();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Interface.UI.Say("Error while analyzing files. You may retry." + NLL + ex.Message, true, true);
            }

            treeColl.ResumeLayout();
            return false;
        }

        /// <summary>
        /// Returns the file text read in Program.Enc, which during conversion is still the old
        /// encoding, or null. On error the user chooses retry, leaving AbortConversion false, or
        /// cancel, setting it true.
        /// </summary>
        private string ReadFile(string file)
        {
            try
            {
                using (var sr = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), Program.Enc))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                AbortConversion = !Interface.UI.Retry("Failed to read a file. Please retry." + NL +
                    "In case you cancel, restore the backup in " + Program.BackupPath + NLL + ex.Message, false);
            }

            return null;
        }

        /// <summary>
        /// Rewrites an existing file with text in enc; returns false on error with AbortConversion
        /// set from the retry prompt.
        /// </summary>
        private bool WriteFile(string file, string text, Encoding enc)
        {
            try
            {
                // FileMode.Truncate empties the existing file and throws if it is missing, so only
                // files found during indexing are written.
                using (var sw = new StreamWriter(new FileStream(file, FileMode.Truncate, FileAccess.Write, FileShare.Read), enc))
                {
                    sw.Write(text);
                }
                return true;
            }
            catch (Exception ex)
            {
                AbortConversion = !Interface.UI.Retry("Failed to write a file. Please retry." + NL +
                    "In case you cancel, restore the backup in " + Program.BackupPath + NLL + ex.Message, false);
            }

            return false;
        }

        /// <summary>
        /// Copies the whole notes folder to BackupPath, collects every .txt in the root and one
        /// level down, then rewrites each from Program.Enc to enc. Read and write failures repeat
        /// until they succeed or the user cancels; a cancel stops, keeps the backup and returns
        /// false. On success the backup folder is deleted.
        /// </summary>
        private bool ConvertNotes(Encoding enc)
        {
            try
            {
                // Nothing has been changed yet, so a failed copy aborts cleanly.
                FSys.CopyDirectory(Program.NotesPath, Program.BackupPath);
            }
            catch (Exception ex)
            {
                Interface.UI.Say("Failed to backup all notes." + NL + "Conversion aborted. You may retry." +
                    NLL + ex.Message, true, true);
                return false;
            }

            // Get all .txt files to process
            List<string> files = new List<string>();

            // Collects the same file set that ChangeEnc checked: root .txt files and .txt files
            // one folder down.
            try
            {
                foreach (string path in Directory.GetFiles(Program.NotesPath))
                {
                    if (path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                    {
                        files.Add(path);
                    }
                }

                foreach (string dir in Directory.GetDirectories(Program.NotesPath))
                {
                    foreach (string path in Directory.GetFiles(dir))
                    {
                        if (path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                        {
                            files.Add(path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Interface.UI.Say("Failed to index all files to convert." + NL + "Conversion aborted. You may retry." +
                    NLL + ex.Message, true, true);
                return false;
            }

            // Now that checks are done, start processing the notes
            AbortConversion = false;
            string text;

            // Per file, ReadFile repeats while it returns null until AbortConversion is set; the
            // write then repeats until it succeeds or is abandoned, and an abandoned step ends the
            // loop, leaving files after it in the old encoding.
            foreach (string file in files)
            {
                // Read the file in the old encoding
                while ((text = ReadFile(file)) == null) { if (AbortConversion) { break; } }

                // Write file again in new encoding
                while (!AbortConversion && !WriteFile(file, text, enc)) { }

                // Abort conversion if failure is reported
                if (AbortConversion) { break; }
            }

            // A partial conversion leaves files in mixed encodings, so the user is told to restore
            // from the backup.
            if (AbortConversion)
            {
                Interface.UI.Say("Failed to convert all files." + NL + "Close main window and restore the backup." + NLL +
                                 "Delete notes folder and restore the backup in " + Program.BackupPath,
                                 false, true);
                return false;
            }

            // A backup that can't be deleted is reported; the conversion still counts as done.
            try
            {
                Directory.Delete(Program.BackupPath, true);
                Interface.UI.Say("All notes re-encoded successfully." + NL + "Temporary backup is removed.", false, true);
            }
            catch (Exception ex)
            {
                Interface.UI.Say("All notes are re-encoded successfully. Failed to delete backup folder." + NL +
                    "Please don't forget to delete \"" + Program.BackupPath + NLL + ex.Message, false, true);
            }

            return true;
        }

        #endregion

        #region Themes

        /// <summary>
        /// System colors, also the starting point for every theme file.
        /// </summary>
        private void SetDefaultColors()
        {
            Program.MenuColor = SystemColors.Menu;
            Program.MenuTextColor = SystemColors.MenuText;
            Program.SelectedNoteColor = SystemColors.Highlight;
            Program.WindowColor = SystemColors.Window;
            Program.WindowTextColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Applies the Program colors to every menu, strip and text control and the form. A
        /// non-empty theme uses the ColorTableX renderer, an empty one ColorTableDefault. Tree
        /// nodes keep their old colors until GetNode builds new ones, so theme changes are followed
        /// by UpNotes.
        /// </summary>
        public void UpColors(string theme)
        {
            Program.ColorTheme = theme;
            ToolStripProfessionalRenderer tpr;

            if (Str.NotEmpty(Program.ColorTheme))
            {
                tpr = new ToolStripProfessionalRenderer(new ColorTableX());
            }
            else
            {
                tpr = new ToolStripProfessionalRenderer(new ColorTableDefault());
            }

            msSet.SuspendLayout();
            msAct.SuspendLayout();
            msAct.Renderer = msSet.Renderer = tpr;

            menuTree.Renderer = menuSet.Renderer = menuTags.Renderer = menuOptions.Renderer =
                menuAct.Renderer = menuMove.Renderer = tpr;

            menuEnc.Renderer = menuWinEnc.Renderer = menuThemes.Renderer = menuFonts.Renderer =
                menuCCP.Renderer = tpr;

            msSet.ForeColor = msAct.ForeColor = Program.MenuTextColor;
            menuTree.ForeColor = menuSet.ForeColor = menuTags.ForeColor = menuOptions.ForeColor =
                menuAct.ForeColor = menuMove.ForeColor = Program.MenuTextColor;

            menuEnc.ForeColor = menuWinEnc.ForeColor = menuThemes.ForeColor = menuFonts.ForeColor =
                menuCCP.ForeColor = Program.MenuTextColor;

            btnUTF8.ForeColor = btnUnicode.ForeColor = btnWinEnc.ForeColor = btnOtherEnc.ForeColor =
                Program.MenuTextColor;

            tboxFilter.ForeColor = tboxFind.ForeColor = treeColl.ForeColor = rtboxNote.ForeColor =
                Program.WindowTextColor;

            tboxFilter.BackColor = tboxFind.BackColor = treeColl.BackColor = rtboxNote.BackColor =
                labColl.BackColor = labNote.BackColor = Program.WindowColor;

            msSet.ResumeLayout();
            msAct.ResumeLayout();

            ForeColor = Program.MenuTextColor;
            BackColor = Program.MenuColor;
        }

        /// <summary>
        /// Reads theme lines of the form name R G B, e.g. "WindowColor 30 30 30"; unknown names are
        /// ignored. The matching menu item is checked. A missing file or a parse error shows a
        /// message and falls back to the System theme.
        /// </summary>
        private void LoadTheme(string theme)
        {
            menuThemes.SuspendLayout();

            if (Str.NotEmpty(theme))
            {
                try
                {
                    string file = Sett.ThemesPath + theme + ".txt";
                    if (File.Exists(file))
                    {
                        // Defaults come first, so a color the file leaves out keeps its System
                        // value.
                        SetDefaultColors();

                        using (var sr = new StreamReader(file, Encoding.UTF8))
                        {
                            while (!sr.EndOfStream)
                            {
                                // Byte.Parse throws for values outside 0 to 255, and a line with
                                // fewer than four parts throws too; either goes to the catch, and
                                // the System theme is used.
                                string[] line = sr.ReadLine().Split(new char[] { ' ' }, Str.RemEmpty);
                                if (line.Length == 0) { continue; } // A blank line is skipped too.
                                switch (line[0])
                                {
                                    case "MenuColor":
                                        Program.MenuColor = Color.FromArgb(Byte.Parse(line[1]), Byte.Parse(line[2]), Byte.Parse(line[3]));
                                        break;

                                    case "MenuTextColor":
                                        Program.MenuTextColor = Color.FromArgb(Byte.Parse(line[1]), Byte.Parse(line[2]), Byte.Parse(line[3]));
                                        break;

                                    case "SelectedNoteColor":
                                        Program.SelectedNoteColor = Color.FromArgb(Byte.Parse(line[1]), Byte.Parse(line[2]), Byte.Parse(line[3]));
                                        break;

                                    case "WindowColor":
                                        Program.WindowColor = Color.FromArgb(Byte.Parse(line[1]), Byte.Parse(line[2]), Byte.Parse(line[3]));
                                        break;

                                    case "WindowTextColor":
                                        Program.WindowTextColor = Color.FromArgb(Byte.Parse(line[1]), Byte.Parse(line[2]), Byte.Parse(line[3]));
                                        break;
                                }
                            }
                        }

                        // Theme items are checked by comparing their text with the theme name
                        // under Str.Case.
                        foreach (ToolStripItem menu in menuThemes.Items)
                        {
                            if (menu is ToolStripMenuItem item)
                            {
                                item.Checked = item.Text.Equals(theme, Str.Case);
                            }
                        }

                        UpColors(theme);
                        menuThemes.ResumeLayout();
                        return;
                    }
                    else
                    {
                        Interface.UI.Say("Selected color theme was not found." + NL + "System theme is now used instead", false, true);
                    }
                }
                catch (Exception ex)
                {
                    Interface.UI.Say("Failed to apply color theme." + NL + "System theme is now used instead" + NLL + ex.Message,
                                     true, true);
                }
            }

            // Fallback for an empty name, a missing file or a failure: System colors with only the
            // System item checked.
            SetDefaultColors();

            foreach (ToolStripItem menu in menuThemes.Items)
            {
                if (menu is ToolStripMenuItem item)
                {
                    item.Checked = false;
                }
            }

            btnDefaultTheme.Checked = true;
            UpColors(Str.Empty);
            menuThemes.ResumeLayout();
        }

        private void menuThemes_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicking the theme already checked does nothing.
            if (e.ClickedItem is ToolStripMenuItem item && !item.Checked)
            {
                if (menuThemes.Items.IndexOf(e.ClickedItem) > 1) // index 1 is separator
                {
                    LoadTheme(e.ClickedItem.Text);
                }
                else
                {
                    LoadTheme(Str.Empty);
                }

                UpNotes(SelectedNode);
            }
        }

        #endregion

        #region Main Buttons

        private void btnOpen_Click(object sender, EventArgs e)
        {
            Run.OpenPath(Program.NotesPath, false);
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            Interface.UI.ShowAbout(false);
        }

        /// <summary>
        /// Enter applies the filter text only when it differs from the last applied filter.
        /// </summary>
        private void tboxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;

                if (Filter != tboxFilter.Text)
                {
                    // A filter of only spaces is still stored and used, but nothing is copied into
                    // the find box.
                    Filter = tboxFilter.Text;

                    // The first part of the filter after splitting on Str.SepSP goes into the find
                    // box, so Find next jumps to it inside matching notes.
                    if (Filter.Trim().Length > 0)
                    {
                        tboxFind.Text = Filter.Split(Str.SepSP, Str.RemEmpty)[0];
                    }

                    UpNotes(SelectedNode);
                }
            }
        }

        #endregion

        #region Filter Tags

        /// <summary>
        /// The tag menu only opens when it has items.
        /// </summary>
        private void btnTags_Click(object sender, EventArgs e)
        {
            if (menuTags.Items.Count > 0)
            {
                Interface.MenuX.ShowOnBottomLeft(menuTags, btnTags);
            }
        }

        /// <summary>
        /// Focus moves to the note as the menu opens; with the shortcut, the first tag is selected
        /// for keyboard use.
        /// </summary>
        private void menuTags_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            rtboxNote.Focus();
            if (MenuTagsWasOpenedByShortcut)
            {
                menuTags.Items[0].Select();
            }
        }

        private void menuTags_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            MenuTagsWasOpenedByShortcut = false;
        }

        /// <summary>
        /// Toggles a tag's check and adds or removes its name without the leading hash, then
        /// rebuilds the tree under the new tag set.
        /// </summary>
        private void menuTags_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is ToolStripMenuItem tag)
            {
                // The assignment flips the check mark and its new value picks add or remove.
                if (tag.Checked = !tag.Checked)
                {
                    FilterTags.Add(tag.Text.Substring(1));
                }
                else
                {
                    FilterTags.Remove(tag.Text.Substring(1));
                }
            }

            UpNotes(SelectedNode);
        }

        /// <summary>
        /// Clears tag filters only; with none set it just focuses the note.
        /// </summary>
        private void ClearTags()
        {
            if (FilterTags.Count > 0)
            {
                Interface.MenuX.UncheckItems(menuTags);
                FilterTags.Clear();
                UpNotes(SelectedNode);
            }
            else
            {
                rtboxNote.Focus();
            }
        }

        /// <summary>
        /// Clears the text and tag filters and rebuilds; with none active it only focuses the note.
        /// </summary>
        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            if (GotFilters)
            {
                // The find box is emptied only when it still holds the same text as the filter
                // box.
                if (tboxFilter.Text == tboxFind.Text)
                {
                    tboxFind.Clear();
                }

                tboxFilter.Clear();
                Filter = Str.Empty;
                Interface.MenuX.UncheckItems(menuTags);
                FilterTags.Clear();
                UpNotes(SelectedNode);
            }
            else
            {
                rtboxNote.Focus();
            }
        }

        #endregion

        #region Notes Buttons

        /// <summary>
        /// Cut and Copy need selected text; Paste needs clipboard text and a selected note.
        /// </summary>
        private void menuCCP_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            btnCutText.Enabled = btnCopyText.Enabled = Str.NotEmpty(rtboxNote.SelectedText);

            string toolTip = GetClipboardToolTip();
            // The Paste tooltip shows up to 100 characters of the clipboard text.
            if (btnPasteText.Enabled = Str.NotEmpty(toolTip))
            {
                btnPasteText.ToolTipText = toolTip;
            }
        }

        /// <summary>
        /// Enables items for the selected node's kind: a collection can be recycled, a note
        /// recycled, moved and duplicated, and both can get a new note or be renamed. With no
        /// selection all of these are disabled.
        /// </summary>
        private void menuTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SelectedNode != null)
            {
                btnNewNote.Enabled = btnRename.Enabled = true;
                if (SelectedNode.Level == 0)
                {
                    btnRecColl.Enabled = true;
                    btnRecNote.Enabled = btnMove.Enabled = btnDuplicateNote.Enabled = false;
                }
                else
                {
                    btnRecColl.Enabled = false;
                    btnRecNote.Enabled = btnMove.Enabled = btnDuplicateNote.Enabled = true;
                }
            }
            else
            {
                btnRecColl.Enabled = btnRecNote.Enabled = btnMove.Enabled = btnNewNote.Enabled =
                    btnRename.Enabled = btnDuplicateNote.Enabled = false;
            }
        }

        /// <summary>
        /// Lists every collection folder except the note's own as a move target. With only one
        /// collection in the tree, a free name built from Program.NewCollectionName is offered
        /// instead. The menu opens at the bottom right of btnClearFilter.
        /// </summary>
        private void ShowMoveMenu()
        {
            menuMove.Items.Clear();

            if (SelectedNode is TreeNode n && n.Level > 0)
            {
                // The folder list comes from disk, so collections hidden by a filter are still
                // offered.
                if (treeColl.Nodes.Count > 1)
                {
                    menuMove.SuspendLayout();
                    if (IO.Folders.GetDirs(Program.NotesPath, out List<DirectoryInfo> list, out int count, false, "*", false))
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (!list[i].Name.Equals(n.Parent.Name, Str.Case))
                            {
                                menuMove.Items.Add(list[i].Name);
                            }
                        }
                    }
                    menuMove.ResumeLayout();
                }
                else
                {
                    // path is passed by ref and may come back changed; its last segment becomes
                    // the offered name.
                    string path = Program.NotesPath + Program.NewCollectionName;
                    if (IO.Folders.GetAvailablePath(ref path, false, false))
                    {
                        menuMove.Items.Add(IO.Paths.GetName(path));
                    }
                }

                if (menuMove.Items.Count > 0)
                {
                    // The menu is shown only when there is at least one target.
                    Interface.MenuX.ShowOnBottomRight(menuMove, btnClearFilter);
                }
            }
        }

        private void btnMove_Click(object sender, EventArgs e)
        {
            ShowMoveMenu();
        }

        /// <summary>
        /// Moves the selected note's file into the clicked collection and inserts its node at the
        /// top there; an existing note with that name stops the move. With auto select, the next
        /// sibling is chosen, or the previous one if the note was last: from five notes, moving
        /// index 2 selects old index 3, moving index 4 selects index 3.
        /// </summary>
        private void menuMove_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (SaveNote())
            {
                TreeNode nextToSelect = null;
                TreeNode oldNode = SelectedNode;
                if (oldNode != null && oldNode.Level > 0)
                {
                    string newDir = e.ClickedItem.Text;
                    string dest = Program.NotesPath + newDir + Str.DS + oldNode.Name + ".txt";

                    // Nothing is moved when the target already holds a note with that name.
                    if (IO.Files.Is(dest))
                    {
                        Interface.UI.Say("A note \"" + oldNode.Name + "\" already exists in \"" + newDir + "\".", false, true);
                    }
                    else
                    {
                        // A target offered as a new collection name gets its node here, at the top
                        // of the tree.
                        if (FindNodeCase(treeColl.Nodes, newDir) == null)
                        {
                            treeColl.Nodes.Insert(0, GetNode(newDir));
                        }

                        if (IO.Files.Move(GetPath(oldNode), dest, false))
                        {
                            ClearText();
                            foreach (TreeNode tn in treeColl.Nodes)
                            {
                                if (tn.Name == newDir)
                                {
                                    // A closed target is expanded around the insert and closed
                                    // again afterwards.
                                    bool isCollapsed = NotExpanded(tn);
                                    if (isCollapsed) { tn.Expand(); }
                                    tn.Nodes.Insert(0, GetNode(oldNode.Name));
                                    if (Program.ShowNoteCounts)
                                    {
                                        tn.Text = String.Format("{0} ({1})", tn.Name, tn.Nodes.Count);
                                    }
                                    if (isCollapsed) { tn.Collapse(); }
                                }
                            }

                            // nextIndex is the source collection's note count after the removal
                            // below, e.g. 4 of 5.
                            TreeNode parentNode = oldNode.Parent;
                            int nextIndex = parentNode.Nodes.Count - 1;
                            if (Program.AutoSelect)
                            {
                                if (nextIndex > 0)
                                {
                                    nextToSelect = oldNode.Index < nextIndex
                                        ? parentNode.Nodes[oldNode.Index + 1]
                                        : parentNode.Nodes[oldNode.Index - 1];
                                }
                            }
                            else if (Program.ShowNoteCounts)
                            {
                                // Without auto select, the source collection shows its reduced
                                // count and is remembered in ActiveCollection, so the rebuild
                                // reopens it.
                                parentNode.Text = String.Format("{0} ({1})", ActiveCollection = parentNode.Name, nextIndex);
                            }

                            labStatus.Text = "Note moved to \"" + newDir + Str.DS + oldNode.Name + "\".";
                            oldNode.Remove();
                            SelectedNode = null;

                            // With counts shown, the whole tree is rebuilt so every count is
                            // correct; otherwise the chosen next note is selected directly.
                            if (Program.ShowNoteCounts)
                            {
                                UpNotes(nextToSelect);
                            }
                            else if (nextToSelect != null)
                            {
                                SelectNode(nextToSelect);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a folder with a free name based on Program.NewCollectionName, inserts its node
        /// at the top (showing " (0)" when counts are on) and opens the name for editing.
        /// </summary>
        private void btnNewColl_Click(object sender, EventArgs e)
        {
            string path = Program.NotesPath + Program.NewCollectionName;
            if (IO.Folders.GetAvailablePath(ref path, false, false) && IO.Folders.Create(path, false))
            {
                string name = IO.Paths.GetName(path);
                treeColl.Nodes.Insert(0, GetNode(name, Program.ShowNoteCounts ? name + " (0)" : null));
                SelectRename(treeColl.Nodes[0], "Collection \"" + name + "\" created.");
            }
        }

        /// <summary>
        /// Creates an empty file with a free name based on the note or draft name, inserts its node
        /// at index and opens it for renaming.
        /// </summary>
        private void InsertNewNote(TreeNode parent, int index, bool isDraft = false)
        {
            treeColl.TopNode = parent;
            parent.Expand();

            string name;
            // Str.Join puts together NotesPath, the collection, Str.DS, the base name and ".txt".
            string path = Str.Join(Program.NotesPath, parent.Name, Str.DS, isDraft ? Program.NewDraftName : Program.NewNoteName, ".txt");
            if (IO.Files.GetAvailablePath(ref path, false, false) && IO.Files.Create(path, false))
            {
                parent.Nodes.Insert(index, GetNode(name = IO.Paths.GetNameWithoutExt(path)));

                // While filtered, the new note goes into FilterPass so the rebuild after renaming
                // keeps it listed.
                if (GotFilters)
                {
                    FilterPass.Add(path);
                }

                SelectRename(parent.Nodes[index], "Note \"" + name + "\" created in \"" + parent.Name + "\".");
            }
        }

        /// <summary>
        /// Selects the node and starts editing its label; PauseUpdate is set here and cleared again
        /// in treeColl_AfterLabelEdit.
        /// </summary>
        private void SelectRename(TreeNode n, string status)
        {
            n.EnsureVisible();
            SelectNode(n);
            labStatus.Text = status;
            // LabelEdit true also blocks the shortcuts and hover highlighting until the edit ends.
            treeColl.LabelEdit = Sett.PauseUpdate = true;
            n.BeginEdit();
        }

        /// <summary>
        /// With a collection selected the new note goes first; with a note at index 2, the new one
        /// goes at index 3, right below it.
        /// </summary>
        private void AddNewNote()
        {
            if (SelectedNode is TreeNode n)
            {
                if (n.Level == 0)
                {
                    InsertNewNote(n, 0);
                }
                else
                {
                    InsertNewNote(n.Parent, n.Index + 1);
                }
            }
        }

        /// <summary>
        /// Finds the drafts collection with FindNodeCase or creates its folder and node; a failed
        /// folder creation adds nothing.
        /// </summary>
        private void AddDraft()
        {
            TreeNode node;
            if ((node = FindNodeCase(treeColl.Nodes, Program.DraftsCollectionName)) == null)
            {
                if (!IO.Folders.Create(Program.NotesPath + Program.DraftsCollectionName, false))
                {
                    return;
                }
                treeColl.Nodes.Insert(0, GetNode(Program.DraftsCollectionName));
                node = treeColl.Nodes[0];
            }

            InsertNewNote(node, 0, true);
        }

        /// <summary>
        /// Starts editing the selected node's name, pausing updates until the edit ends.
        /// </summary>
        private void Rename()
        {
            if (SelectedNode != null)
            {
                // A collection's text is reset to its bare name, so the edit box doesn't include
                // the count suffix.
                if (SelectedNode.Level == 0) { SelectedNode.Text = SelectedNode.Name; }

                treeColl.LabelEdit = Sett.PauseUpdate = true;
                SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Copies the editor's current text, unsaved edits included, into a new file named from
        /// Program.DuplicateNoteName, without saving the original.
        /// </summary>
        private void Duplicate()
        {
            TreeNode n = SelectedNode;
            if (n != null && n.Level > 0)
            {
                TreeNode p = n.Parent;
                // The path is passed by ref to IO.Files.GetAvailablePath, and its file name
                // becomes the new note's name.
                string path = Str.Join(Program.NotesPath, p.Name, Str.DS, Program.DuplicateNoteName(n.Name), ".txt");
                if (IO.Files.GetAvailablePath(ref path, false, false))
                {
                    string text = Interface.RTBox.GetText(rtboxNote);

                    if (TextEncodesCorrectly(text) && IO.Files.WriteText(path, text, Program.Enc, false, false))
                    {
                        int i = n.Index;
                        // Inserting at the original's index puts the copy just above it; path is
                        // reused for the bare note name.
                        p.Nodes.Insert(i, GetNode(path = IO.Paths.GetNameWithoutExt(path)));

                        SelectRename(p.Nodes[i], "Note \"" + path + "\" created in \"" + p.Name + "\".");
                    }
                }
            }
        }

        /// <summary>
        /// Sends the selected note, or a collection folder plus its description file, to the
        /// recycle bin. Notes always ask first; collections ask only when they hold notes. The next
        /// selection and the counts are then handled as in menuMove_ItemClicked.
        /// </summary>
        private void Recycle()
        {
            TreeNode nextToSelect = null;
            TreeNode n = SelectedNode;
            if (n != null)
            {
                try
                {
                    bool isNote = n.Level > 0;

                    if (isNote)
                    {
                        if (!Interface.UI.Ask("Delete \"" + n.Name + ".txt\" ?", false, false))
                        {
                            return;
                        }

                        FSys.DeleteFile(GetPath(n), Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                                        Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                        Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                    else
                    {
                        // GetNodeCount(false) counts direct children only, which are the notes.
                        int count = n.GetNodeCount(false);
                        if (count > 0 && !Interface.UI.Ask($"You are about to delete the \"{n.Name}\" collection.{NL}" +
                                                           $"This collection has {count} notes. Proceed?", true, false))
                        {
                            return;
                        }

                        FSys.DeleteDirectory(GetPath(n), Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                                             Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                             Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                        // The description file beside the folder is removed outright; File.Delete
                        // does not throw when it is absent.
                        File.Delete(Program.NotesPath + n.Name + ".txt");
                    }

                    ClearText();
                    // Edits to the removed note are dropped without saving.
                    NoteModified = false;

                    if (isNote)
                    {
                        TreeNode parent = n.Parent;
                        int nextToSelectIndex = parent.Nodes.Count - 1;
                        if (Program.AutoSelect)
                        {
                            if (nextToSelectIndex > 0)
                            {
                                nextToSelect = n.Index < nextToSelectIndex
                                    ? parent.Nodes[n.Index + 1]
                                    : parent.Nodes[n.Index - 1];
                            }
                        }
                        else if (Program.ShowNoteCounts)
                        {
                            parent.Text = String.Format("{0} ({1})", ActiveCollection = parent.Name, nextToSelectIndex);
                        }

                        labStatus.Text = "Note \"" + n.Name + "\" from \"" + parent.Name + "\" was send to recycle bin.";
                    }
                    else
                    {
                        labStatus.Text = "Collection \"" + n.Name + "\" was send to recycle bin.";
                    }

                    n.Remove();
                    SelectedNode = null;
                    // With counts shown the tree is rebuilt; otherwise the chosen next note is
                    // selected directly.
                    if (Program.ShowNoteCounts)
                    {
                        UpNotes(nextToSelect);
                    }
                    else if (nextToSelect != null)
                    {
                        SelectNode(nextToSelect);
                    }
                }
                catch (Exception ex)
                {
                    Interface.UI.Say(ex);
                }
            }
        }

        private void btnNewNote_Click(object sender, EventArgs e)
        {
            AddNewNote();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            Rename();
        }

        private void btnDuplicateNote_Click(object sender, EventArgs e)
        {
            Duplicate();
        }

        private void btnRecNote_Click(object sender, EventArgs e)
        {
            Recycle();
        }

        private void btnRecColl_Click(object sender, EventArgs e)
        {
            Recycle();
        }

        #endregion

        #region Actions Behavior

        /// <summary>
        /// Trims each line, joins them with NL and trims the end. NoteModified is set directly
        /// because rtboxNote_TextChanged only counts changes while the box has focus.
        /// </summary>
        private void btnTrimLines_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null && Str.NotEmpty(rtboxNote.Text))
            {
                StringBuilder sb = new StringBuilder();

                foreach (string line in rtboxNote.Lines)
                {
                    sb.Append(line.Trim() + NL);
                }

                SetText(sb.ToString().TrimEnd(), false);
                NoteModified = true;
                labStatus.Text = "Leading/trailing white spaces removed from \"" + SelectedNode.Name + "\".";
            }
        }

        /// <summary>
        /// Splits the text on '\n' with Str.RemEmpty, joins the parts with NL and trims the result.
        /// </summary>
        private void btnRemEmpty_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null && Str.NotEmpty(rtboxNote.Text))
            {
                SetText(string.Join(NL, rtboxNote.Text.Split(new char[] { '\n' }, Str.RemEmpty)).Trim(), false);
                NoteModified = true;
                labStatus.Text = "Empty lines removed from \"" + SelectedNode.Name + "\".";
            }
        }

        /// <summary>
        /// Every '\n' becomes NLL, so "a\nb" becomes "a" + NLL + "b", then the result is trimmed.
        /// </summary>
        private void btnAddEmpty_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null && Str.NotEmpty(rtboxNote.Text))
            {
                SetText(rtboxNote.Text.Replace("\n", NLL).Trim(), false);
                NoteModified = true;
                labStatus.Text = "Empty lines added to \"" + SelectedNode.Name + "\".";
            }
        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            rtboxNote.Undo();
        }

        private void btnRedo_Click(object sender, EventArgs e)
        {
            rtboxNote.Redo();
        }

        private void btnCut_Click(object sender, EventArgs e)
        {
            if (Str.NotEmpty(rtboxNote.SelectedText)) { rtboxNote.Cut(); }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (Str.NotEmpty(rtboxNote.SelectedText)) { rtboxNote.Copy(); }
        }

        /// <summary>
        /// Returns clipboard text for a tooltip: 250 characters give the first 100 plus "...";
        /// empty when there is no text or no selected note.
        /// </summary>
        private string GetClipboardToolTip()
        {
            if (Clipboard.ContainsText() && SelectedNode != null)
            {
                if (Clipboard.GetText().Length > 100)
                {
                    return Clipboard.GetText().Substring(0, 100) + "...";
                }

                return Clipboard.GetText();
            }

            return Str.Empty;
        }

        private void btnPaste_MouseEnter(object sender, EventArgs e)
        {
            btnPaste.ToolTipText = GetClipboardToolTip();
        }

        /// <summary>
        /// With the caret at the very end, nothing selected and the text not ending in Str.UnixNL,
        /// a line break is added first so the pasted text starts on its own line. Only plain
        /// Unicode text is pasted.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                if (rtboxNote.SelectionLength == 0 && rtboxNote.SelectionStart == rtboxNote.Text.Length
                    && !rtboxNote.Text.EndsWith(Str.UnixNL))
                {
                    rtboxNote.AppendText(NL);
                }

                rtboxNote.Focus();
                rtboxNote.Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
            }
        }

        /// <summary>
        /// A negative start means no match; false lets the caller search again from the other end.
        /// </summary>
        private bool SelectText(int start, int len)
        {
            if (start < 0)
            {
                return false;
            }

            rtboxNote.Select(start, len);
            rtboxNote.ScrollToCaret();
            rtboxNote.Focus();
            return true;
        }

        /// <summary>
        /// Searches forward from the end of the current selection; with no match, searches again
        /// from index 0.
        /// </summary>
        private void btnFindNext_Click(object sender, EventArgs e)
        {
            if (Str.NotEmpty(rtboxNote.Text))
            {
                string what = tboxFind.Text;
                // Starting after the selection stops a repeated search finding the same match
                // again.
                int start = rtboxNote.SelectionStart + rtboxNote.SelectionLength;

                if (!SelectText(rtboxNote.Text.IndexOf(what, start, Str.Case), what.Length))
                {
                    SelectText(rtboxNote.Text.ToLower().IndexOf(what, 0, Str.Case), what.Length);
                }
            }
        }

        /// <summary>
        /// Searches the text before the selection start backwards; with no match, wraps to the last
        /// match in the whole text.
        /// </summary>
        private void btnFindPrev_Click(object sender, EventArgs e)
        {
            if (Str.NotEmpty(rtboxNote.Text))
            {
                string what = tboxFind.Text;
                if (!SelectText(rtboxNote.Text.Substring(0, rtboxNote.SelectionStart).LastIndexOf(what, Str.Case), what.Length))
                {
                    SelectText(rtboxNote.Text.LastIndexOf(what, Str.Case), what.Length);
                }
            }
        }

        /// <summary>
        /// Enter searches forward and keeps focus in the find box, so repeated Enter steps through
        /// matches; Enter in an empty box sends focus back to the note.
        /// </summary>
        private void tboxFind_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;

                if (tboxFind.Text.Length > 0)
                {
                    btnFindNext.PerformClick();
                    tboxFind.Focus();
                }
                else
                {
                    TimerFocus.Enabled = true;
                }
            }
        }

        #endregion

        #region Shortcuts

        /// <summary>
        /// Context menu items click the toolbar buttons, so both share one code path.
        /// </summary>
        private void btnCutText_Click(object sender, EventArgs e)
        {
            btnCut.PerformClick();
        }

        private void btnCopyText_Click(object sender, EventArgs e)
        {
            btnCopy.PerformClick();
        }

        private void btnPasteText_Click(object sender, EventArgs e)
        {
            btnPaste.PerformClick();
        }

        #endregion

        /// <summary>
        /// Only changes made while the box has focus mark the note modified; text set while the
        /// tree has focus is ignored. With no note selected, typed text is cleared, so nothing can
        /// be typed without a note.
        /// </summary>
        private void rtboxNote_TextChanged(object sender, EventArgs e)
        {
            if (rtboxNote.Focused)
            {
                if (SelectedNode != null)
                {
                    NoteModified = true;
                }
                else
                {
                    ClearText();
                }
            }
        }

        /// <summary>
        /// Run.Web is handed the clicked link text.
        /// </summary>
        private void rtboxNote_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Run.Web(e.LinkText, false);
        }

        /// <summary>
        /// Keyboard pastes use the same plain Unicode text format as the Paste button, so clipboard
        /// formatting is not inserted.
        /// </summary>
        private void rtboxNote_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Control && e.KeyCode == Keys.V) || (e.Shift && e.KeyCode == Keys.Insert))
            {
                rtboxNote.Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
                e.Handled = true;
            }
        }
    }
}
