using IDS;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalviTra.Tests
{
    /// <summary>
    /// Drives the program as a user would: FormMain on a fresh data folder, its designer's items,
    /// its shortcut keys, clicks on the tree, typing, label edits, and message boxes answered
    /// with their buttons.
    /// </summary>
    public static class App
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The texts of the message boxes shown, in order.
        /// </summary>
        public static readonly List<string> Said = new List<string>();
        /// <summary>
        /// The buttons to press in the next message boxes; an unplanned box gets its last button.
        /// </summary>
        public static readonly Queue<string> Answers = new Queue<string>();
        /// <summary>
        /// What the user does in the next box before pressing its button.
        /// </summary>
        public static Action<Form> InBox;
        private static readonly Timer Answerer = new Timer { Interval = 50 };

        static App()
        {
            Answerer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !(f is FormMain));
                if (box == null) { return; }
                Said.Add((string)box.GetType().GetField("msgbox_text", Any)?.GetValue(box) ?? box.Text);
                Action<Form> inBox = InBox;
                InBox = null;
                inBox?.Invoke(box);
                var buttons = box.Controls.OfType<Button>().ToList();
                string answer = Answers.Count > 0 ? Answers.Dequeue() : buttons.Last().Text;
                buttons.First(b => b.Text == answer).PerformClick();
            };
            Answerer.Start();
        }

        public static string Notes => Program.NotesPath;

        /// <summary>
        /// A new, empty data folder and the program's options as they are at its start.
        /// </summary>
        public static void Fresh()
        {
            Close();
            if (Directory.Exists(Sett.DataPath)) { Directory.Delete(Sett.DataPath, true); }
            Directory.CreateDirectory(Sett.SettPath);
            Directory.CreateDirectory(Sett.ThemesPath);
            Said.Clear();
            Answers.Clear();
            InBox = null;
            Reset();
        }

        /// <summary>
        /// The program's options as they are at its start, and its folders as Program.Main sets them.
        /// </summary>
        private static void Reset()
        {
            typeof(Program).TypeInitializer.Invoke(null, null);
            Program.NotesPath = Sett.DataPath + "Notes" + Str.DS;
            Program.BackupPath = Sett.AppPath + "_backup" + Str.DS;
        }

        /// <summary>
        /// Closes the window and starts the program again on the same data.
        /// </summary>
        public static FormMain Restart()
        {
            Close();
            Reset();
            return Show();
        }

        /// <summary>
        /// Writes notes: "Coll/Note.txt" is a note, "Coll.txt" a collection's description.
        /// </summary>
        public static void Write(params string[] pathsAndTexts)
        {
            for (int i = 0; i < pathsAndTexts.Length; i += 2)
            {
                string path = Notes + pathsAndTexts[i];
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, pathsAndTexts[i + 1]);
            }
        }

        public static string Read(string path) => File.ReadAllText(Notes + path);

        /// <summary>
        /// Fresh data with the notes given, and FormMain shown and active on it.
        /// </summary>
        public static FormMain Open(params string[] pathsAndTexts)
        {
            Fresh();
            Write(pathsAndTexts);
            return Show();
        }

        /// <summary>
        /// FormMain shown, active and with the keyboard focus, on the data as it is.
        /// </summary>
        public static FormMain Show()
        {
            var form = new FormMain(true);
            form.Show();
            form.Activate();
            Until(() => Form.ActiveForm == form && form.ContainsFocus);
            return form;
        }

        public static void Close()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { f.Close(); f.Dispose(); }
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) { Application.DoEvents(); }
        }

        /// <summary>
        /// Lets the program run until the condition holds, for at most ten seconds.
        /// </summary>
        public static bool Until(Func<bool> condition)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > 10000) { return false; }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, Any).GetValue(form);

        public static TreeView Tree(FormMain f) => Get<TreeView>(f, "treeColl");

        public static RichTextBox Box(FormMain f) => Get<RichTextBox>(f, "rtboxNote");

        public static string Status(FormMain f) => Get<Label>(f, "labStatus").Text;

        public static void Click(FormMain f, string item)
        {
            Get<ToolStripItem>(f, item).PerformClick();
            Pump();
        }

        /// <summary>
        /// The mouse on an item of a drop-down menu, shown first if it is not: the item's Click and
        /// the menu's ItemClicked.
        /// </summary>
        public static void Choose(ToolStripItem item)
        {
            ToolStrip menu = item.Owner;
            if (!menu.Visible) { ((ToolStripDropDown)menu).Show(System.Drawing.Point.Empty); }
            Until(() => menu.Visible);
            menu.PerformLayout();
            int x = item.Bounds.X + 5, y = item.Bounds.Y + 5;
            typeof(Control).GetMethod("OnMouseMove", Any).Invoke(menu, new object[] { new MouseEventArgs(MouseButtons.None, 0, x, y, 0) });
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(menu, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(menu, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
            Pump();
        }

        /// <summary>
        /// A click on the entry of the box's list that holds it, scrolled into view first.
        /// </summary>
        public static void Pick(Form box, string entry)
        {
            ListBox list = box.Controls.OfType<ListBox>().First(l => l.FindStringExact(entry) >= 0);
            var at = list.GetItemRectangle(list.TopIndex = list.FindStringExact(entry));
            var point = new System.Drawing.Point(at.X + 2, at.Y + at.Height / 2);
            Drag(list, point, point);
        }

        /// <summary>
        /// A drag with the left button on the control; a click where both points are one.
        /// </summary>
        public static void Drag(Control control, System.Drawing.Point from, System.Drawing.Point to)
        {
            foreach (var (name, at) in new[] { ("OnMouseDown", from), ("OnMouseMove", to), ("OnMouseUp", to) })
            {
                typeof(Control).GetMethod(name, Any).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            }
        }

        /// <summary>
        /// A shortcut key, through the form's own key handling, once the form is active again.
        /// </summary>
        public static void Key(FormMain f, Keys keys)
        {
            Until(() => Form.ActiveForm == f);
            var msg = new Message();
            typeof(FormMain).GetMethod("ProcessCmdKey", Any).Invoke(f, new object[] { msg, keys });
            Pump();
        }

        /// <summary>
        /// Enter in a text box of the menus.
        /// </summary>
        public static void Enter(FormMain f, string textBox, string text)
        {
            var box = Get<ToolStripTextBox>(f, textBox);
            box.Text = text;
            typeof(ToolStripTextBox).GetMethod("OnKeyPress", Any).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
            Pump();
        }

        /// <summary>
        /// A click on the node, as the tree gets it from the mouse; done once focus is back in the note.
        /// </summary>
        public static void Select(FormMain f, TreeNode node, MouseButtons button = MouseButtons.Left)
        {
            node.EnsureVisible();
            var at = node.Bounds;
            var e = new MouseEventArgs(button, 1, at.X + 2, at.Y + at.Height / 2, 0);
            typeof(TreeView).GetMethod("OnMouseDown", Any).Invoke(Tree(f), new object[] { e });
            typeof(TreeView).GetMethod("OnMouseUp", Any).Invoke(Tree(f), new object[] { e });
            Until(() => !Get<Timer>(f, "TimerFocus").Enabled);
        }

        public static TreeNode Node(FormMain f, string path)
        {
            string[] names = path.Split('/');
            TreeNode node = Tree(f).Nodes[names[0]];
            return names.Length > 1 ? node?.Nodes[names[1]] : node;
        }

        /// <summary>
        /// The collections and notes of the tree, as "Coll/Note" lines.
        /// </summary>
        public static string Shown(FormMain f)
        {
            var lines = new List<string>();
            foreach (TreeNode c in Tree(f).Nodes)
            {
                lines.Add(c.Text);
                foreach (TreeNode n in c.Nodes) { lines.Add(c.Text + "/" + n.Text); }
            }
            return string.Join(", ", lines);
        }

        /// <summary>
        /// Types into the note where the caret is.
        /// </summary>
        public static void Type(FormMain f, string text)
        {
            RichTextBox box = Box(f);
            box.Focus();
            box.SelectedText = text;
            Pump();
        }

        /// <summary>
        /// Types the name into the label editor that rename mode opened and ends the edit.
        /// </summary>
        public static void Rename(FormMain f, string name)
        {
            TreeView tree = Tree(f);
            Until(() => typeof(TreeView).GetField("edit_node", Any).GetValue(tree) != null);
            ((TextBox)typeof(TreeView).GetField("edit_text_box", Any).GetValue(tree)).Text = name;
            ((TreeNode)typeof(TreeView).GetField("edit_node", Any).GetValue(tree)).EndEdit(false);
            Pump();
        }
    }
}
