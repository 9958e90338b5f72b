// Replacement of the maker's IDS library (not served by any registry): message boxes, forms, menus and text boxes,
// written from the calls in src/.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IDS.Interface
{
    public static class UI
    {
        public static void Say(string text) => Say(text, false, true);

        /// <summary>
        /// warning shows the warning sign; owned puts the box over the active window.
        /// </summary>
        public static void Say(string text, bool warning, bool owned)
        {
            MessageBox.Show(owned ? Form.ActiveForm : null, text, Sett.Product, MessageBoxButtons.OK,
                            warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }

        public static void Say(Exception ex)
        {
            MessageBox.Show(Form.ActiveForm, ex.Message, Sett.Product, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void SayAppRunsElsewhere()
        {
            Say(Sett.Product + " already runs on another computer that uses the same data folder.", true, false);
        }

        public static void SayDataProcessingIssue(Exception ex, string file)
        {
            Say("Failed to process the data in \"" + file + "\"." + Str.NLL + ex.Message, true, true);
        }

        /// <summary>
        /// A yes/no question; true for yes. defaultNo makes No the default button.
        /// </summary>
        public static bool Ask(string text, bool warning, bool defaultNo)
        {
            return MessageBox.Show(Form.ActiveForm, text, Sett.Product, MessageBoxButtons.YesNo,
                                   warning ? MessageBoxIcon.Warning : MessageBoxIcon.Question,
                                   defaultNo ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        /// <summary>
        /// A retry/cancel question; true for retry.
        /// </summary>
        public static bool Retry(string text, bool warning)
        {
            return MessageBox.Show(Form.ActiveForm, text, Sett.Product, MessageBoxButtons.RetryCancel,
                                   warning ? MessageBoxIcon.Warning : MessageBoxIcon.Error) == DialogResult.Retry;
        }

        public static void ShowAbout(bool owned)
        {
            Say(Sett.Product + " " + Application.ProductVersion + Str.NLL + "Notes and settings: " + Sett.DataPath, false, owned);
        }

        /// <summary>
        /// Dragging the control with the left button moves the form.
        /// </summary>
        public static void SetMoveForm(Form form, Control control)
        {
            Point start = Point.Empty;
            control.MouseDown += (s, e) => start = e.Location;
            control.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    form.Location = new Point(form.Left + e.X - start.X, form.Top + e.Y - start.Y);
                }
            };
        }

        /// <summary>
        /// The font, or the default font at that size when the family or style is not there.
        /// </summary>
        public static Font TryGetFont(string family, float size, FontStyle style)
        {
            try { return new Font(new FontFamily(family), size, style); }
            catch
            {
                try { return new Font(SystemFonts.DefaultFont.FontFamily, size, style); }
                catch { return SystemFonts.DefaultFont; }
            }
        }

        public static Font TryGetFontBold(string family, float size) => TryGetFont(family, size, FontStyle.Bold);
    }

    public static class Forms
    {
        /// <summary>
        /// Runs init, the form's InitializeComponent, and titles the form with the program's name
        /// (and the title, if any). setIcon gives it the icon that Sett.Run got; center centres it
        /// on the screen.
        /// </summary>
        public static void Set(Form form, Action init, string title, bool setIcon, bool center)
        {
            init();
            // Mono auto-scales a form below its MinimumSize, which Windows holds it to, and lets it grow to that size
            // only once shown, so that a SplitContainer moves the splitter restored in Load: it starts at that size.
            form.Size = new Size(Math.Max(form.Width, form.MinimumSize.Width), Math.Max(form.Height, form.MinimumSize.Height));
            form.Text = Str.IsEmpty(title) ? Sett.Product : Sett.Product + " - " + title;
            if (setIcon && Sett.Icon != null) { form.Icon = Sett.Icon; }
            if (center) { form.StartPosition = FormStartPosition.CenterScreen; }
        }

        public static bool IsOpen(Type type, out Form form)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType() == type)
                {
                    form = f;
                    return true;
                }
            }

            form = null;
            return false;
        }

        public static bool Active(Form form) => Form.ActiveForm == form;

        /// <summary>
        /// Brings the form forward; restore first returns it from the taskbar when minimized.
        /// </summary>
        public static bool Activate(Form form, bool restore)
        {
            if (restore && form.WindowState == FormWindowState.Minimized) { form.WindowState = FormWindowState.Normal; }
            form.BringToFront();
            form.Activate();
            return true;
        }
    }

    public static class MenuX
    {
        /// <summary>
        /// Lets the menus, and the drop-downs of their items, show the items' tool tips.
        /// </summary>
        public static void SetToShow(params ContextMenuStrip[] menus)
        {
            foreach (ContextMenuStrip menu in menus)
            {
                menu.ShowItemToolTips = true;
                foreach (ToolStripItem item in menu.Items)
                {
                    if (item is ToolStripMenuItem m && m.DropDownItems.Count > 0) { m.DropDown.ShowItemToolTips = true; }
                }
            }
        }

        /// <summary>
        /// Shows the menu below the item, its right edge under the item's right edge.
        /// </summary>
        public static void ShowOnBottomRight(ContextMenuStrip menu, ToolStripItem item)
        {
            menu.Show(item.Owner, new Point(item.Bounds.Right, item.Bounds.Bottom), ToolStripDropDownDirection.BelowLeft);
        }

        /// <summary>
        /// Shows the menu below the item, its left edge under the item's left edge.
        /// </summary>
        public static void ShowOnBottomLeft(ContextMenuStrip menu, ToolStripItem item)
        {
            menu.Show(item.Owner, new Point(item.Bounds.Left, item.Bounds.Bottom), ToolStripDropDownDirection.BelowRight);
        }

        public static void UncheckItems(ContextMenuStrip menu)
        {
            foreach (ToolStripItem item in menu.Items)
            {
                if (item is ToolStripMenuItem m) { m.Checked = false; }
            }
        }

        public static void SetFonts(Font font, params ContextMenuStrip[] menus)
        {
            foreach (ContextMenuStrip menu in menus) { menu.Font = font; }
        }

        /// <summary>
        /// Gives every item of the menus some room above and below its text.
        /// </summary>
        public static void SetPadding(params ContextMenuStrip[] menus)
        {
            foreach (ContextMenuStrip menu in menus)
            {
                foreach (ToolStripItem item in menu.Items)
                {
                    if (item is ToolStripMenuItem) { item.Padding = new Padding(0, 2, 0, 2); }
                }
            }
        }
    }

    public static class RTBox
    {
        /// <summary>
        /// The box's text with Str.NL line ends, as notes are saved.
        /// </summary>
        public static string GetText(RichTextBox box) => box.Text.Replace("\r\n", "\n").Replace("\n", Str.NL);
    }
}
