namespace DalviTra
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.menuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnNewNote = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewColl = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDuplicateNote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRecNote = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRecColl = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMove = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.splitNotes = new System.Windows.Forms.SplitContainer();
            this.treeColl = new DalviTra.FolderBrowser();
            this.labColl = new System.Windows.Forms.Label();
            this.msSet = new System.Windows.Forms.MenuStrip();
            this.btnSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tboxFilter = new System.Windows.Forms.ToolStripTextBox();
            this.btnTags = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClearFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.rtboxNote = new System.Windows.Forms.RichTextBox();
            this.menuCCP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnCutText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCopyText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPasteText = new System.Windows.Forms.ToolStripMenuItem();
            this.labNote = new System.Windows.Forms.Label();
            this.msAct = new System.Windows.Forms.MenuStrip();
            this.btnAct = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCut = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.btnFindNext = new System.Windows.Forms.ToolStripMenuItem();
            this.tboxFind = new System.Windows.Forms.ToolStripTextBox();
            this.btnFindPrev = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnWrap = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDetectURL = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAutoSave = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAutoSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAutoCollapse = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSortByDate = new System.Windows.Forms.ToolStripMenuItem();
            this.btnShowNoteCounts = new System.Windows.Forms.ToolStripMenuItem();
            this.btnHashtags = new System.Windows.Forms.ToolStripMenuItem();
            this.btnJumpToEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnShowAct = new System.Windows.Forms.ToolStripMenuItem();
            this.btnShowStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.setFontsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFonts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnMenuFonts = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTreeFont = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNoteFont = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTheme = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThemes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnDefaultTheme = new System.Windows.Forms.ToolStripMenuItem();
            this.btnEncoding = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUTF8 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUnicode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnWinEnc = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWinEnc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnOtherEnc = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEnc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAct = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnTrimLines = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRemEmpty = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddEmpty = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnVisibleToPng = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNoteToPng = new System.Windows.Forms.ToolStripMenuItem();
            this.labStatus = new System.Windows.Forms.Label();
            this.fontTree = new System.Windows.Forms.FontDialog();
            this.fontNote = new System.Windows.Forms.FontDialog();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripTextBox2 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTags = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fontMenus = new System.Windows.Forms.FontDialog();
            this.menuTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitNotes)).BeginInit();
            this.splitNotes.Panel1.SuspendLayout();
            this.splitNotes.Panel2.SuspendLayout();
            this.splitNotes.SuspendLayout();
            this.msSet.SuspendLayout();
            this.menuCCP.SuspendLayout();
            this.msAct.SuspendLayout();
            this.menuSet.SuspendLayout();
            this.menuOptions.SuspendLayout();
            this.menuFonts.SuspendLayout();
            this.menuThemes.SuspendLayout();
            this.menuAct.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuTree
            // 
            this.menuTree.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewNote,
            this.btnNewColl,
            this.btnRename,
            this.toolStripSeparator1,
            this.btnMove,
            this.btnDuplicateNote,
            this.toolStripSeparator10,
            this.btnRecNote,
            this.btnRecColl});
            this.menuTree.Name = "menuNotes";
            this.menuTree.Size = new System.Drawing.Size(282, 240);
            this.menuTree.Opening += new System.ComponentModel.CancelEventHandler(this.menuTree_Opening);
            // 
            // btnNewNote
            // 
            this.btnNewNote.Name = "btnNewNote";
            this.btnNewNote.ShortcutKeyDisplayString = "Ctrl+N";
            this.btnNewNote.Size = new System.Drawing.Size(281, 32);
            this.btnNewNote.Text = "New note";
            this.btnNewNote.ToolTipText = "Add a new note to\r\nthe current collection";
            this.btnNewNote.Click += new System.EventHandler(this.btnNewNote_Click);
            // 
            // btnNewColl
            // 
            this.btnNewColl.Name = "btnNewColl";
            this.btnNewColl.Size = new System.Drawing.Size(281, 32);
            this.btnNewColl.Text = "New collection";
            this.btnNewColl.ToolTipText = "Create a new collection";
            this.btnNewColl.Click += new System.EventHandler(this.btnNewColl_Click);
            // 
            // btnRename
            // 
            this.btnRename.Name = "btnRename";
            this.btnRename.ShortcutKeyDisplayString = "Ctrl+R";
            this.btnRename.Size = new System.Drawing.Size(281, 32);
            this.btnRename.Text = "Rename";
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(278, 6);
            // 
            // btnMove
            // 
            this.btnMove.Name = "btnMove";
            this.btnMove.ShortcutKeyDisplayString = "Ctrl+M";
            this.btnMove.Size = new System.Drawing.Size(281, 32);
            this.btnMove.Text = "Move note";
            this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
            // 
            // btnDuplicateNote
            // 
            this.btnDuplicateNote.Name = "btnDuplicateNote";
            this.btnDuplicateNote.ShortcutKeyDisplayString = "Ctrl+D";
            this.btnDuplicateNote.Size = new System.Drawing.Size(281, 32);
            this.btnDuplicateNote.Text = "Duplicate note";
            this.btnDuplicateNote.Click += new System.EventHandler(this.btnDuplicateNote_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(278, 6);
            // 
            // btnRecNote
            // 
            this.btnRecNote.Name = "btnRecNote";
            this.btnRecNote.ShortcutKeyDisplayString = "Ctrl+Del";
            this.btnRecNote.Size = new System.Drawing.Size(281, 32);
            this.btnRecNote.Text = "Trash note";
            this.btnRecNote.ToolTipText = "Send selected note to recycle bin";
            this.btnRecNote.Click += new System.EventHandler(this.btnRecNote_Click);
            // 
            // btnRecColl
            // 
            this.btnRecColl.Name = "btnRecColl";
            this.btnRecColl.ShortcutKeyDisplayString = "Ctrl+Del";
            this.btnRecColl.Size = new System.Drawing.Size(281, 32);
            this.btnRecColl.Text = "Trash collection";
            this.btnRecColl.ToolTipText = "Send selected collection to recycle bin";
            this.btnRecColl.Click += new System.EventHandler(this.btnRecColl_Click);
            // 
            // menuMove
            // 
            this.menuMove.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuMove.Name = "menuNotes";
            this.menuMove.ShowImageMargin = false;
            this.menuMove.Size = new System.Drawing.Size(36, 4);
            this.menuMove.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuMove_ItemClicked);
            // 
            // splitNotes
            // 
            this.splitNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitNotes.Location = new System.Drawing.Point(0, 0);
            this.splitNotes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitNotes.Name = "splitNotes";
            // 
            // splitNotes.Panel1
            // 
            this.splitNotes.Panel1.Controls.Add(this.treeColl);
            this.splitNotes.Panel1.Controls.Add(this.labColl);
            this.splitNotes.Panel1.Controls.Add(this.msSet);
            this.splitNotes.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitNotes.Panel1MinSize = 100;
            // 
            // splitNotes.Panel2
            // 
            this.splitNotes.Panel2.Controls.Add(this.rtboxNote);
            this.splitNotes.Panel2.Controls.Add(this.labNote);
            this.splitNotes.Panel2.Controls.Add(this.msAct);
            this.splitNotes.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitNotes.Panel2MinSize = 100;
            this.splitNotes.Size = new System.Drawing.Size(992, 537);
            this.splitNotes.SplitterDistance = 303;
            this.splitNotes.TabIndex = 0;
            this.splitNotes.TabStop = false;
            this.splitNotes.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitNotes_SplitterMoved);
            this.splitNotes.SizeChanged += new System.EventHandler(this.splitNotes_SizeChanged);
            // 
            // treeColl
            // 
            this.treeColl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeColl.ContextMenuStrip = this.menuTree;
            this.treeColl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeColl.Location = new System.Drawing.Point(0, 48);
            this.treeColl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.treeColl.Name = "treeColl";
            this.treeColl.ShowLines = false;
            this.treeColl.ShowPlusMinus = false;
            this.treeColl.Size = new System.Drawing.Size(303, 489);
            this.treeColl.TabIndex = 0;
            this.treeColl.TabStop = false;
            this.treeColl.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeColl_AfterLabelEdit);
            this.treeColl.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeColl_BeforeSelect);
            this.treeColl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeColl_MouseDown);
            this.treeColl.MouseLeave += new System.EventHandler(this.treeColl_MouseLeave);
            this.treeColl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeColl_MouseMove);
            this.treeColl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeColl_MouseUp);
            // 
            // labColl
            // 
            this.labColl.Dock = System.Windows.Forms.DockStyle.Top;
            this.labColl.Location = new System.Drawing.Point(0, 43);
            this.labColl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labColl.Name = "labColl";
            this.labColl.Size = new System.Drawing.Size(303, 5);
            this.labColl.TabIndex = 7;
            // 
            // msSet
            // 
            this.msSet.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.msSet.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.msSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSet,
            this.tboxFilter,
            this.btnTags,
            this.btnClearFilter});
            this.msSet.Location = new System.Drawing.Point(0, 0);
            this.msSet.Name = "msSet";
            this.msSet.Padding = new System.Windows.Forms.Padding(3, 2, 0, 2);
            this.msSet.ShowItemToolTips = true;
            this.msSet.Size = new System.Drawing.Size(303, 43);
            this.msSet.TabIndex = 8;
            // 
            // btnSet
            // 
            this.btnSet.Name = "btnSet";
            this.btnSet.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnSet.Size = new System.Drawing.Size(40, 39);
            this.btnSet.Text = "三";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // tboxFilter
            // 
            this.tboxFilter.AutoSize = false;
            this.tboxFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tboxFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tboxFilter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tboxFilter.Name = "tboxFilter";
            this.tboxFilter.Size = new System.Drawing.Size(112, 24);
            this.tboxFilter.ToolTipText = "Notes filter (Ctrl+Shift+F)\r\nPress Enter to apply";
            this.tboxFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tboxFilter_KeyPress);
            // 
            // btnTags
            // 
            this.btnTags.Name = "btnTags";
            this.btnTags.Padding = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.btnTags.Size = new System.Drawing.Size(41, 39);
            this.btnTags.Text = "#";
            this.btnTags.ToolTipText = "Filter by #tags (Ctrl+Shift+Z)\r\nIf found on first text line";
            this.btnTags.Click += new System.EventHandler(this.btnTags_Click);
            // 
            // btnClearFilter
            // 
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Padding = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.btnClearFilter.Size = new System.Drawing.Size(41, 39);
            this.btnClearFilter.Text = "X";
            this.btnClearFilter.ToolTipText = "Remove all filters\r\n(Ctrl+Shift+X)";
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // rtboxNote
            // 
            this.rtboxNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtboxNote.ContextMenuStrip = this.menuCCP;
            this.rtboxNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtboxNote.HideSelection = false;
            this.rtboxNote.Location = new System.Drawing.Point(0, 48);
            this.rtboxNote.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.rtboxNote.Name = "rtboxNote";
            this.rtboxNote.Size = new System.Drawing.Size(685, 489);
            this.rtboxNote.TabIndex = 9;
            this.rtboxNote.Text = "";
            this.rtboxNote.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtboxNote_LinkClicked);
            this.rtboxNote.TextChanged += new System.EventHandler(this.rtboxNote_TextChanged);
            this.rtboxNote.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtboxNote_KeyDown);
            // 
            // menuCCP
            // 
            this.menuCCP.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuCCP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCutText,
            this.toolStripSeparator4,
            this.btnCopyText,
            this.toolStripSeparator8,
            this.btnPasteText});
            this.menuCCP.Name = "menuNotes";
            this.menuCCP.Size = new System.Drawing.Size(127, 112);
            this.menuCCP.Opening += new System.ComponentModel.CancelEventHandler(this.menuCCP_Opening);
            // 
            // btnCutText
            // 
            this.btnCutText.Name = "btnCutText";
            this.btnCutText.Size = new System.Drawing.Size(126, 32);
            this.btnCutText.Text = "Cut";
            this.btnCutText.Click += new System.EventHandler(this.btnCutText_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(123, 6);
            // 
            // btnCopyText
            // 
            this.btnCopyText.Name = "btnCopyText";
            this.btnCopyText.Size = new System.Drawing.Size(126, 32);
            this.btnCopyText.Text = "Copy";
            this.btnCopyText.Click += new System.EventHandler(this.btnCopyText_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(123, 6);
            // 
            // btnPasteText
            // 
            this.btnPasteText.Name = "btnPasteText";
            this.btnPasteText.Size = new System.Drawing.Size(126, 32);
            this.btnPasteText.Text = "Paste";
            this.btnPasteText.Click += new System.EventHandler(this.btnPasteText_Click);
            // 
            // labNote
            // 
            this.labNote.Dock = System.Windows.Forms.DockStyle.Top;
            this.labNote.Location = new System.Drawing.Point(0, 43);
            this.labNote.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labNote.Name = "labNote";
            this.labNote.Size = new System.Drawing.Size(685, 5);
            this.labNote.TabIndex = 8;
            // 
            // msAct
            // 
            this.msAct.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.msAct.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.msAct.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAct,
            this.btnUndo,
            this.btnRedo,
            this.btnCut,
            this.btnCopy,
            this.btnPaste,
            this.btnFindNext,
            this.tboxFind,
            this.btnFindPrev});
            this.msAct.Location = new System.Drawing.Point(0, 0);
            this.msAct.Name = "msAct";
            this.msAct.Padding = new System.Windows.Forms.Padding(0, 2, 3, 2);
            this.msAct.ShowItemToolTips = true;
            this.msAct.Size = new System.Drawing.Size(685, 43);
            this.msAct.TabIndex = 10;
            // 
            // btnAct
            // 
            this.btnAct.Name = "btnAct";
            this.btnAct.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnAct.Size = new System.Drawing.Size(40, 39);
            this.btnAct.Text = "三";
            this.btnAct.Click += new System.EventHandler(this.btnAct_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btnUndo.Size = new System.Drawing.Size(52, 39);
            this.btnUndo.Text = "↩";
            this.btnUndo.ToolTipText = "Undo (Ctrl+Z)";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btnRedo.Size = new System.Drawing.Size(52, 39);
            this.btnRedo.Text = "↪";
            this.btnRedo.ToolTipText = "Redo (Ctrl+Y)";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // btnCut
            // 
            this.btnCut.Name = "btnCut";
            this.btnCut.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btnCut.Size = new System.Drawing.Size(63, 39);
            this.btnCut.Text = "Cut";
            this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnCopy.Size = new System.Drawing.Size(68, 39);
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnPaste.Size = new System.Drawing.Size(67, 39);
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            this.btnPaste.MouseEnter += new System.EventHandler(this.btnPaste_MouseEnter);
            // 
            // btnFindNext
            // 
            this.btnFindNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnFindNext.Size = new System.Drawing.Size(50, 39);
            this.btnFindNext.Text = ">>";
            this.btnFindNext.ToolTipText = "Find next (Ctrl++)";
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // tboxFind
            // 
            this.tboxFind.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tboxFind.AutoSize = false;
            this.tboxFind.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tboxFind.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tboxFind.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tboxFind.Name = "tboxFind";
            this.tboxFind.Size = new System.Drawing.Size(169, 24);
            this.tboxFind.ToolTipText = "Find in note (Ctrl+F)\r\nPress Enter to search";
            this.tboxFind.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tboxFind_KeyPress);
            // 
            // btnFindPrev
            // 
            this.btnFindPrev.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnFindPrev.Name = "btnFindPrev";
            this.btnFindPrev.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnFindPrev.Size = new System.Drawing.Size(50, 39);
            this.btnFindPrev.Text = "<<";
            this.btnFindPrev.ToolTipText = "Find previous (Ctrl+-)";
            this.btnFindPrev.Click += new System.EventHandler(this.btnFindPrev_Click);
            // 
            // menuSet
            // 
            this.menuSet.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOptions,
            this.btnOpen,
            this.sep2,
            this.btnShowAct,
            this.btnShowStatus,
            this.sep1,
            this.setFontsToolStripMenuItem,
            this.btnTheme,
            this.btnEncoding,
            this.toolStripSeparator9,
            this.btnAbout});
            this.menuSet.Name = "menuNotes";
            this.menuSet.ShowCheckMargin = true;
            this.menuSet.ShowImageMargin = false;
            this.menuSet.Size = new System.Drawing.Size(230, 278);
            // 
            // btnOptions
            // 
            this.btnOptions.DropDown = this.menuOptions;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(229, 32);
            this.btnOptions.Text = "Options";
            // 
            // menuOptions
            // 
            this.menuOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnWrap,
            this.btnDetectURL,
            this.toolStripSeparator13,
            this.btnAutoSave,
            this.btnAutoSelect,
            this.btnAutoCollapse,
            this.btnSortByDate,
            this.btnShowNoteCounts,
            this.btnHashtags,
            this.btnJumpToEnd});
            this.menuOptions.Name = "menuNotes";
            this.menuOptions.OwnerItem = this.btnOptions;
            this.menuOptions.ShowCheckMargin = true;
            this.menuOptions.ShowImageMargin = false;
            this.menuOptions.Size = new System.Drawing.Size(260, 298);
            // 
            // btnWrap
            // 
            this.btnWrap.CheckOnClick = true;
            this.btnWrap.Name = "btnWrap";
            this.btnWrap.Size = new System.Drawing.Size(259, 32);
            this.btnWrap.Text = "Word wrap";
            this.btnWrap.Click += new System.EventHandler(this.btnWrap_Click);
            // 
            // btnDetectURL
            // 
            this.btnDetectURL.CheckOnClick = true;
            this.btnDetectURL.Name = "btnDetectURL";
            this.btnDetectURL.Size = new System.Drawing.Size(259, 32);
            this.btnDetectURL.Text = "Detect URLs";
            this.btnDetectURL.Click += new System.EventHandler(this.btnDetectURL_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(256, 6);
            // 
            // btnAutoSave
            // 
            this.btnAutoSave.CheckOnClick = true;
            this.btnAutoSave.Name = "btnAutoSave";
            this.btnAutoSave.Size = new System.Drawing.Size(259, 32);
            this.btnAutoSave.Text = "Auto save";
            this.btnAutoSave.ToolTipText = "Save text changes before\r\na new note is displayed or\r\nbefore the window closes";
            this.btnAutoSave.Click += new System.EventHandler(this.btnAutoSave_Click);
            // 
            // btnAutoSelect
            // 
            this.btnAutoSelect.CheckOnClick = true;
            this.btnAutoSelect.Name = "btnAutoSelect";
            this.btnAutoSelect.Size = new System.Drawing.Size(259, 32);
            this.btnAutoSelect.Text = "Auto select next";
            this.btnAutoSelect.ToolTipText = "Select next note if available after\r\na note is moved or send to trash";
            this.btnAutoSelect.Click += new System.EventHandler(this.btnAutoSelect_Click);
            // 
            // btnAutoCollapse
            // 
            this.btnAutoCollapse.CheckOnClick = true;
            this.btnAutoCollapse.Name = "btnAutoCollapse";
            this.btnAutoCollapse.Size = new System.Drawing.Size(259, 32);
            this.btnAutoCollapse.Text = "Auto collapse";
            this.btnAutoCollapse.ToolTipText = "Close already open collections\r\nbefore opening a new one";
            this.btnAutoCollapse.Click += new System.EventHandler(this.btnAutoCollapse_Click);
            // 
            // btnSortByDate
            // 
            this.btnSortByDate.CheckOnClick = true;
            this.btnSortByDate.Name = "btnSortByDate";
            this.btnSortByDate.Size = new System.Drawing.Size(259, 32);
            this.btnSortByDate.Text = "Sort by date modified";
            this.btnSortByDate.ToolTipText = "Order notes by date modified\r\nin each collection when open";
            this.btnSortByDate.Click += new System.EventHandler(this.btnSortByDate_Click);
            // 
            // btnShowNoteCounts
            // 
            this.btnShowNoteCounts.CheckOnClick = true;
            this.btnShowNoteCounts.Name = "btnShowNoteCounts";
            this.btnShowNoteCounts.Size = new System.Drawing.Size(259, 32);
            this.btnShowNoteCounts.Text = "Show note counts";
            this.btnShowNoteCounts.ToolTipText = "Append the number of notes\r\navailable to collection names";
            this.btnShowNoteCounts.Click += new System.EventHandler(this.btnShowNoteCounts_Click);
            // 
            // btnHashtags
            // 
            this.btnHashtags.CheckOnClick = true;
            this.btnHashtags.Name = "btnHashtags";
            this.btnHashtags.Size = new System.Drawing.Size(259, 32);
            this.btnHashtags.Text = "Hashtag filters";
            this.btnHashtags.ToolTipText = "Detect #tags on the first\r\ntext line in notes and show\r\nthe # button to apply filters";
            this.btnHashtags.Click += new System.EventHandler(this.btnHashtags_Click);
            // 
            // btnJumpToEnd
            // 
            this.btnJumpToEnd.CheckOnClick = true;
            this.btnJumpToEnd.Name = "btnJumpToEnd";
            this.btnJumpToEnd.Size = new System.Drawing.Size(259, 32);
            this.btnJumpToEnd.Text = "Jump to end of text";
            this.btnJumpToEnd.ToolTipText = "When a new note is selected\r\nand the search box is empty";
            this.btnJumpToEnd.Click += new System.EventHandler(this.btnJumpToEnd_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(229, 32);
            this.btnOpen.Text = "Open notes folder";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // sep2
            // 
            this.sep2.Name = "sep2";
            this.sep2.Size = new System.Drawing.Size(226, 6);
            // 
            // btnShowAct
            // 
            this.btnShowAct.CheckOnClick = true;
            this.btnShowAct.Name = "btnShowAct";
            this.btnShowAct.ShortcutKeyDisplayString = "";
            this.btnShowAct.Size = new System.Drawing.Size(229, 32);
            this.btnShowAct.Text = "Show actions";
            this.btnShowAct.Click += new System.EventHandler(this.btnShowAct_Click);
            // 
            // btnShowStatus
            // 
            this.btnShowStatus.CheckOnClick = true;
            this.btnShowStatus.Name = "btnShowStatus";
            this.btnShowStatus.Size = new System.Drawing.Size(229, 32);
            this.btnShowStatus.Text = "Show status bar";
            this.btnShowStatus.Click += new System.EventHandler(this.btnShowStatus_Click);
            // 
            // sep1
            // 
            this.sep1.Name = "sep1";
            this.sep1.Size = new System.Drawing.Size(226, 6);
            // 
            // setFontsToolStripMenuItem
            // 
            this.setFontsToolStripMenuItem.DropDown = this.menuFonts;
            this.setFontsToolStripMenuItem.Name = "setFontsToolStripMenuItem";
            this.setFontsToolStripMenuItem.Size = new System.Drawing.Size(229, 32);
            this.setFontsToolStripMenuItem.Text = "Set fonts";
            // 
            // menuFonts
            // 
            this.menuFonts.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuFonts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuFonts,
            this.btnTreeFont,
            this.btnNoteFont});
            this.menuFonts.Name = "menuNotes";
            this.menuFonts.OwnerItem = this.setFontsToolStripMenuItem;
            this.menuFonts.ShowImageMargin = false;
            this.menuFonts.Size = new System.Drawing.Size(151, 100);
            // 
            // btnMenuFonts
            // 
            this.btnMenuFonts.Name = "btnMenuFonts";
            this.btnMenuFonts.Size = new System.Drawing.Size(150, 32);
            this.btnMenuFonts.Text = "Menu fonts";
            this.btnMenuFonts.Click += new System.EventHandler(this.btnMenuFonts_Click);
            // 
            // btnTreeFont
            // 
            this.btnTreeFont.Name = "btnTreeFont";
            this.btnTreeFont.Size = new System.Drawing.Size(150, 32);
            this.btnTreeFont.Text = "Tree font";
            this.btnTreeFont.Click += new System.EventHandler(this.btnTreeFont_Click);
            // 
            // btnNoteFont
            // 
            this.btnNoteFont.Name = "btnNoteFont";
            this.btnNoteFont.Size = new System.Drawing.Size(150, 32);
            this.btnNoteFont.Text = "Note font";
            this.btnNoteFont.Click += new System.EventHandler(this.btnNoteFont_Click);
            // 
            // btnTheme
            // 
            this.btnTheme.DropDown = this.menuThemes;
            this.btnTheme.Name = "btnTheme";
            this.btnTheme.Size = new System.Drawing.Size(229, 32);
            this.btnTheme.Text = "Color theme";
            // 
            // menuThemes
            // 
            this.menuThemes.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuThemes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDefaultTheme});
            this.menuThemes.Name = "menuNotes";
            this.menuThemes.OwnerItem = this.btnTheme;
            this.menuThemes.ShowCheckMargin = true;
            this.menuThemes.ShowImageMargin = false;
            this.menuThemes.Size = new System.Drawing.Size(142, 36);
            this.menuThemes.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuThemes_ItemClicked);
            // 
            // btnDefaultTheme
            // 
            this.btnDefaultTheme.Name = "btnDefaultTheme";
            this.btnDefaultTheme.Size = new System.Drawing.Size(141, 32);
            this.btnDefaultTheme.Text = "System";
            // 
            // btnEncoding
            // 
            this.btnEncoding.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUTF8,
            this.btnUnicode,
            this.toolStripSeparator6,
            this.btnWinEnc,
            this.btnOtherEnc});
            this.btnEncoding.Name = "btnEncoding";
            this.btnEncoding.Size = new System.Drawing.Size(229, 32);
            this.btnEncoding.Text = "Text encoding";
            // 
            // btnUTF8
            // 
            this.btnUTF8.Name = "btnUTF8";
            this.btnUTF8.Size = new System.Drawing.Size(188, 34);
            this.btnUTF8.Text = "UTF-8";
            this.btnUTF8.Click += new System.EventHandler(this.btnUTF8_Click);
            // 
            // btnUnicode
            // 
            this.btnUnicode.Name = "btnUnicode";
            this.btnUnicode.Size = new System.Drawing.Size(188, 34);
            this.btnUnicode.Text = "Unicode";
            this.btnUnicode.Click += new System.EventHandler(this.btnUnicode_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(185, 6);
            // 
            // btnWinEnc
            // 
            this.btnWinEnc.DropDown = this.menuWinEnc;
            this.btnWinEnc.Name = "btnWinEnc";
            this.btnWinEnc.Size = new System.Drawing.Size(188, 34);
            this.btnWinEnc.Text = "Windows";
            // 
            // menuWinEnc
            // 
            this.menuWinEnc.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuWinEnc.Name = "menuNotes";
            this.menuWinEnc.OwnerItem = this.btnWinEnc;
            this.menuWinEnc.ShowCheckMargin = true;
            this.menuWinEnc.ShowImageMargin = false;
            this.menuWinEnc.Size = new System.Drawing.Size(61, 4);
            this.menuWinEnc.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuWinEnc_ItemClicked);
            // 
            // btnOtherEnc
            // 
            this.btnOtherEnc.DropDown = this.menuEnc;
            this.btnOtherEnc.Name = "btnOtherEnc";
            this.btnOtherEnc.Size = new System.Drawing.Size(188, 34);
            this.btnOtherEnc.Text = "More";
            // 
            // menuEnc
            // 
            this.menuEnc.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuEnc.Name = "menuNotes";
            this.menuEnc.OwnerItem = this.btnOtherEnc;
            this.menuEnc.ShowCheckMargin = true;
            this.menuEnc.ShowImageMargin = false;
            this.menuEnc.Size = new System.Drawing.Size(61, 4);
            this.menuEnc.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuEnc_ItemClicked);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(226, 6);
            // 
            // btnAbout
            // 
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ShortcutKeyDisplayString = "F1";
            this.btnAbout.Size = new System.Drawing.Size(229, 32);
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // menuAct
            // 
            this.menuAct.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuAct.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnTrimLines,
            this.toolStripSeparator2,
            this.btnRemEmpty,
            this.btnAddEmpty,
            this.toolStripSeparator3,
            this.btnVisibleToPng,
            this.btnNoteToPng});
            this.menuAct.Name = "menuNotes";
            this.menuAct.Size = new System.Drawing.Size(386, 176);
            // 
            // btnTrimLines
            // 
            this.btnTrimLines.Name = "btnTrimLines";
            this.btnTrimLines.Size = new System.Drawing.Size(385, 32);
            this.btnTrimLines.Text = "Remove leading/trailing white spaces";
            this.btnTrimLines.Click += new System.EventHandler(this.btnTrimLines_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(382, 6);
            // 
            // btnRemEmpty
            // 
            this.btnRemEmpty.Name = "btnRemEmpty";
            this.btnRemEmpty.Size = new System.Drawing.Size(385, 32);
            this.btnRemEmpty.Text = "Remove empty lines";
            this.btnRemEmpty.Click += new System.EventHandler(this.btnRemEmpty_Click);
            // 
            // btnAddEmpty
            // 
            this.btnAddEmpty.Name = "btnAddEmpty";
            this.btnAddEmpty.Size = new System.Drawing.Size(385, 32);
            this.btnAddEmpty.Text = "Add empty lines";
            this.btnAddEmpty.Click += new System.EventHandler(this.btnAddEmpty_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(382, 6);
            // 
            // btnVisibleToPng
            // 
            this.btnVisibleToPng.Name = "btnVisibleToPng";
            this.btnVisibleToPng.Size = new System.Drawing.Size(385, 32);
            this.btnVisibleToPng.Text = "Export visible text as Png (to Desktop)";
            this.btnVisibleToPng.Click += new System.EventHandler(this.btnVisibleToPng_Click);
            // 
            // btnNoteToPng
            // 
            this.btnNoteToPng.Name = "btnNoteToPng";
            this.btnNoteToPng.Size = new System.Drawing.Size(385, 32);
            this.btnNoteToPng.Text = "Export note as Png (to Desktop)";
            this.btnNoteToPng.Click += new System.EventHandler(this.btnNoteToPng_Click);
            // 
            // labStatus
            // 
            this.labStatus.AutoEllipsis = true;
            this.labStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labStatus.Location = new System.Drawing.Point(0, 537);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(992, 29);
            this.labStatus.TabIndex = 5;
            this.labStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fontTree
            // 
            this.fontTree.ShowApply = true;
            this.fontTree.Apply += new System.EventHandler(this.fontTree_Apply);
            // 
            // fontNote
            // 
            this.fontNote.ShowApply = true;
            this.fontNote.Apply += new System.EventHandler(this.fontNote_Apply);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripTextBox1.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 27);
            // 
            // toolStripTextBox2
            // 
            this.toolStripTextBox2.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripTextBox2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolStripTextBox2.Name = "toolStripTextBox2";
            this.toolStripTextBox2.Size = new System.Drawing.Size(100, 27);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 23);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(23, 23);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(244, 6);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.CheckOnClick = true;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(247, 24);
            this.toolStripMenuItem3.Text = "Remove empty lines";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.btnRemEmpty_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.CheckOnClick = true;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(247, 24);
            this.toolStripMenuItem4.Text = "Add empty lines";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.btnAddEmpty_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(244, 6);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.CheckOnClick = true;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(247, 24);
            this.toolStripMenuItem5.Text = "Export visible text as Png ";
            this.toolStripMenuItem5.ToolTipText = "Export visible text as Png image (save to Desktop)";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.btnVisibleToPng_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(247, 24);
            this.toolStripMenuItem6.Text = "Export note as Png ";
            this.toolStripMenuItem6.ToolTipText = "Export note as Png image (save to Desktop)";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.btnNoteToPng_Click);
            // 
            // menuTags
            // 
            this.menuTags.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuTags.Name = "menuNotes";
            this.menuTags.ShowCheckMargin = true;
            this.menuTags.ShowImageMargin = false;
            this.menuTags.Size = new System.Drawing.Size(61, 4);
            this.menuTags.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.menuTags_Closed);
            this.menuTags.Opening += new System.ComponentModel.CancelEventHandler(this.menuTags_Opening);
            this.menuTags.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuTags_ItemClicked);
            // 
            // fontMenus
            // 
            this.fontMenus.ShowApply = true;
            this.fontMenus.Apply += new System.EventHandler(this.fontMenus_Apply);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 566);
            this.Controls.Add(this.splitNotes);
            this.Controls.Add(this.labStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.msSet;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(1010, 604);
            this.Name = "FormMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "TorteZo Notes";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.menuTree.ResumeLayout(false);
            this.splitNotes.Panel1.ResumeLayout(false);
            this.splitNotes.Panel1.PerformLayout();
            this.splitNotes.Panel2.ResumeLayout(false);
            this.splitNotes.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitNotes)).EndInit();
            this.splitNotes.ResumeLayout(false);
            this.msSet.ResumeLayout(false);
            this.msSet.PerformLayout();
            this.menuCCP.ResumeLayout(false);
            this.msAct.ResumeLayout(false);
            this.msAct.PerformLayout();
            this.menuSet.ResumeLayout(false);
            this.menuOptions.ResumeLayout(false);
            this.menuFonts.ResumeLayout(false);
            this.menuThemes.ResumeLayout(false);
            this.menuAct.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip menuTree;
        private System.Windows.Forms.ToolStripMenuItem btnNewNote;
        private System.Windows.Forms.ToolStripMenuItem btnRecNote;
        private System.Windows.Forms.SplitContainer splitNotes;
        private FolderBrowser treeColl;
        private System.Windows.Forms.ToolStripMenuItem btnNewColl;
        private System.Windows.Forms.ToolStripMenuItem btnRecColl;
        private System.Windows.Forms.ToolStripMenuItem btnMove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip menuSet;
        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.ContextMenuStrip menuMove;
        private System.Windows.Forms.FontDialog fontTree;
        private System.Windows.Forms.FontDialog fontNote;
        private System.Windows.Forms.Label labColl;
        private System.Windows.Forms.Label labNote;
        private System.Windows.Forms.ToolStripSeparator sep1;
        private System.Windows.Forms.ToolStripMenuItem btnShowAct;
        private System.Windows.Forms.ToolStripMenuItem btnShowStatus;
        private System.Windows.Forms.ToolStripSeparator sep2;
        private System.Windows.Forms.ToolStripMenuItem btnTheme;
        private System.Windows.Forms.ContextMenuStrip menuAct;
        private System.Windows.Forms.ToolStripMenuItem btnTrimLines;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem btnRemEmpty;
        private System.Windows.Forms.ToolStripMenuItem btnAddEmpty;
        private System.Windows.Forms.ToolStripMenuItem btnVisibleToPng;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem btnNoteToPng;
        private System.Windows.Forms.ToolStripMenuItem btnEncoding;
        private System.Windows.Forms.ToolStripMenuItem btnUnicode;
        private System.Windows.Forms.ToolStripMenuItem btnUTF8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem btnOtherEnc;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox2;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem btnAbout;
        private System.Windows.Forms.ContextMenuStrip menuEnc;
        private System.Windows.Forms.RichTextBox rtboxNote;
        private System.Windows.Forms.ToolStripMenuItem btnRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem btnWinEnc;
        private System.Windows.Forms.ContextMenuStrip menuWinEnc;
        private System.Windows.Forms.ContextMenuStrip menuThemes;
        private System.Windows.Forms.ToolStripMenuItem btnDefaultTheme;
        private System.Windows.Forms.MenuStrip msSet;
        private System.Windows.Forms.ToolStripMenuItem btnSet;
        private System.Windows.Forms.MenuStrip msAct;
        private System.Windows.Forms.ToolStripTextBox tboxFilter;
        private System.Windows.Forms.ToolStripMenuItem btnClearFilter;
        private System.Windows.Forms.ToolStripMenuItem btnAct;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem btnUndo;
        private System.Windows.Forms.ToolStripMenuItem btnCut;
        private System.Windows.Forms.ToolStripMenuItem btnCopy;
        private System.Windows.Forms.ToolStripMenuItem btnPaste;
        private System.Windows.Forms.ToolStripTextBox tboxFind;
        private System.Windows.Forms.ToolStripMenuItem btnFindNext;
        private System.Windows.Forms.ToolStripMenuItem btnFindPrev;
        private System.Windows.Forms.ContextMenuStrip menuCCP;
        private System.Windows.Forms.ToolStripMenuItem btnCutText;
        private System.Windows.Forms.ToolStripMenuItem btnCopyText;
        private System.Windows.Forms.ToolStripMenuItem btnPasteText;
        private System.Windows.Forms.ToolStripMenuItem btnDuplicateNote;
        private System.Windows.Forms.ToolStripMenuItem btnRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ContextMenuStrip menuOptions;
        private System.Windows.Forms.ToolStripMenuItem btnJumpToEnd;
        private System.Windows.Forms.ToolStripMenuItem btnWrap;
        private System.Windows.Forms.ToolStripMenuItem btnAutoSave;
        private System.Windows.Forms.ToolStripMenuItem btnAutoCollapse;
        private System.Windows.Forms.ToolStripMenuItem btnSortByDate;
        private System.Windows.Forms.ToolStripMenuItem btnDetectURL;
        private System.Windows.Forms.ToolStripMenuItem btnOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem btnTags;
        private System.Windows.Forms.ContextMenuStrip menuTags;
        private System.Windows.Forms.ToolStripMenuItem btnHashtags;
        private System.Windows.Forms.ToolStripMenuItem btnOpen;
        private System.Windows.Forms.ToolStripMenuItem btnShowNoteCounts;
        private System.Windows.Forms.ToolStripMenuItem btnAutoSelect;
        private System.Windows.Forms.ToolStripMenuItem setFontsToolStripMenuItem;
        private System.Windows.Forms.FontDialog fontMenus;
        private System.Windows.Forms.ContextMenuStrip menuFonts;
        private System.Windows.Forms.ToolStripMenuItem btnMenuFonts;
        private System.Windows.Forms.ToolStripMenuItem btnTreeFont;
        private System.Windows.Forms.ToolStripMenuItem btnNoteFont;
    }
}
