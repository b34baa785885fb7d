// Part of the Eto stand-in platform: how a person drives the program here. The file named by the
// environment variable ETO_HEADLESS_SCRIPT is run a line at a time whenever the UI is idle:
//   click <text>        click a menu bar item, else a button, link, check box or other clickable control,
//                       (or, with no text, by its tool tip), else an item of the context menu shown last
//   type <n|#id> <text> type into the n-th text box (1-based) of the active window, or the one with that ID
//   pick <text>         select an item of a list or drop-down, a grid row or a tree node
//   answer <button>     the answer of the next message box (Ok, Cancel, Yes, No)
//   file <path>         the answer of the next file or folder dialog
//   wait <text>|idle    wait until the text shows in an open window (30 s at most), or one idle turn
//   dump                print the open windows as indented text (a control without text shows its [tool tip])
//   close               close the active window
//   quit                end the program (the run also ends after the last line)
// Lines starting with # are comments. A line that matches nothing ends the run with exit code 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eto.Forms;

namespace Eto.Headless
{
    public static class Script
    {
        static readonly Queue<string> answers = new Queue<string>();
        static readonly Queue<string> files = new Queue<string>();
        static Queue<string> lines;
        static DateTime waitingSince;

        public static void Start()
        {
            var path = Environment.GetEnvironmentVariable("ETO_HEADLESS_SCRIPT");
            if (lines != null || string.IsNullOrEmpty(path))
                return;
            lines = new Queue<string>(System.IO.File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")));
            HeadlessLoop.Idle += Step;
        }

        /// <summary>Queues the answer of the next message box, as the "answer" line does.</summary>
        public static void Answer(string button) => answers.Enqueue(button);

        /// <summary>Queues the answer of the next file or folder dialog, as the "file" line does.</summary>
        public static void File(string path) => files.Enqueue(path);

        public static string TakeAnswer() => answers.Count > 0 ? answers.Dequeue() : null;

        public static string TakeFile() => files.Count > 0 ? files.Dequeue() : null;

        /// <summary>Ends the run with a failing exit code.</summary>
        public static void Fail()
        {
            Environment.ExitCode = 1;
            HeadlessLoop.Quit();
        }

        static void Step()
        {
            if (lines == null)
                return;
            if (lines.Count == 0)
            {
                // The script is done: the run ends.
                HeadlessLoop.Quit();
                return;
            }
            var line = lines.Peek();
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (verb == "wait" && arg != "idle" && !Dump().Contains(arg))
            {
                if (waitingSince == default(DateTime))
                    waitingSince = DateTime.Now;
                if (DateTime.Now - waitingSince < TimeSpan.FromSeconds(30))
                    return;
                Error(line, "the text did not show");
                return;
            }
            waitingSince = default(DateTime);
            lines.Dequeue();
            Console.WriteLine("> " + line);
            switch (verb)
            {
                case "wait":
                    break;
                case "answer":
                    answers.Enqueue(arg);
                    break;
                case "file":
                    files.Enqueue(arg);
                    break;
                case "dump":
                    Console.Write(Dump());
                    break;
                case "quit":
                    HeadlessLoop.Quit();
                    break;
                case "close":
                    if (Active == null)
                        Error(line, "no window is open");
                    else
                        Active.Close();
                    break;
                case "click":
                    if (!Click(arg))
                        Error(line, "nothing to click has that text");
                    break;
                case "type":
                    if (!Type(arg))
                        Error(line, "no such text box");
                    break;
                case "pick":
                    if (!Pick(arg))
                        Error(line, "no item has that text");
                    break;
                default:
                    Error(line, "unknown command");
                    break;
            }
        }

        static void Error(string line, string why)
        {
            Console.Error.WriteLine("[script] " + line + ": " + why);
            Fail();
        }

        static Window Active => HandlerProxy.Windows.LastOrDefault();

        static IEnumerable<Control> Controls(Control control)
        {
            yield return control;
            foreach (var child in Children(control))
                foreach (var c in Controls(child))
                    yield return c;
        }

        static IEnumerable<Control> Children(Control control)
        {
            IEnumerable<Control> children = null;
            if (control is StackLayout stack && stack.Items.Count == 0 && stack.Content != null)
                children = new[] { stack.Content }; // a stack filled through its Content
            else if (control is Container container)
                children = container.Controls;
            return (children ?? Enumerable.Empty<Control>()).Where(c => c != null);
        }

        static IEnumerable<MenuItem> MenuItems(IEnumerable<MenuItem> items)
        {
            foreach (var item in items ?? Enumerable.Empty<MenuItem>())
            {
                yield return item;
                if (item is ButtonMenuItem sub)
                    foreach (var child in MenuItems(sub.Items))
                        yield return child;
            }
        }

        static string Clean(string text) => text?.Replace("&", "");

        static string TextOf(object control)
        {
            if (control is Window window)
                return window.Title;
            var property = control.GetType().GetProperty("Text", typeof(string));
            return property != null && property.CanRead && property.GetIndexParameters().Length == 0 ? (string)property.GetValue(control) : null;
        }

        static bool Click(string text)
        {
            var window = Active;
            if (window == null)
                return false;
            // The window's menu bar first, then its controls, context menus and tool bar.
            var menuItem = MenuItems(window.Menu?.Items).FirstOrDefault(m => Clean(m.Text) == text);
            if (menuItem != null)
            {
                menuItem.PerformClick();
                return true;
            }
            var matches = Controls(window).Where(c => c.Visible && (Clean(TextOf(c)) == text || string.IsNullOrEmpty(TextOf(c)) && c.ToolTip == text) && !(c is TextControl && !(c is Button || c is CheckBox || c is RadioButton || c is LinkButton))).ToList();
            // A button before a group box or page of the same text.
            var control = matches.FirstOrDefault(c => c is Button || c is CheckBox || c is RadioButton || c is LinkButton || c is Drawable) ?? matches.FirstOrDefault();
            if (control is Button button)
            {
                button.PerformClick();
                return true;
            }
            if (control is CheckBox check)
            {
                check.Checked = !(check.Checked ?? false);
                return true;
            }
            if (control is RadioButton radio)
            {
                radio.Checked = true;
                return true;
            }
            if (control != null && (HandlerProxy.Raise(control, "PerformClick", null) || HandlerProxy.Raise(control, "OnClick", EventArgs.Empty)))
                return true;
            if (control is Drawable drawable)
            {
                // A press and a release in the middle; a renderer would have given it a size.
                if (drawable.Size.Width <= 0 || drawable.Size.Height <= 0)
                    drawable.Size = new Eto.Drawing.Size(16, 16);
                var middle = new MouseEventArgs(MouseButtons.Primary, Keys.None, new Eto.Drawing.PointF(drawable.Size.Width / 2f, drawable.Size.Height / 2f));
                return HandlerProxy.Raise(drawable, "OnMouseDown", middle) && HandlerProxy.Raise(drawable, "OnMouseUp", middle);
            }
            var menus = MenuItems(HandlerProxy.OpenMenu?.Items).Concat(MenuItems((window as Window)?.Menu?.Items)).Concat(Controls(window).Where(c => c.ContextMenu != null).SelectMany(c => MenuItems(c.ContextMenu.Items)));
            if (window.ToolBar != null)
                menus = menus.Concat(window.ToolBar.Items.Select(t => (object)t).OfType<MenuItem>());
            var item = menus.FirstOrDefault(m => Clean(m.Text) == text);
            if (item != null)
            {
                item.PerformClick();
                return true;
            }
            var tool = window.ToolBar?.Items.OfType<ButtonToolItem>().FirstOrDefault(t => Clean(t.Text) == text);
            tool?.OnClick(EventArgs.Empty);
            return tool != null;
        }

        static bool Type(string arg)
        {
            var space = arg.IndexOf(' ');
            var which = space < 0 ? arg : arg.Substring(0, space);
            var text = space < 0 ? "" : arg.Substring(space + 1);
            var boxes = Active == null ? new List<Control>() : Controls(Active).Where(c => c is TextBox || c is TextArea || c is ComboBox || c is NumericStepper).ToList();
            Control box = which.StartsWith("#") ? boxes.FirstOrDefault(c => c.ID == which.Substring(1))
                : int.TryParse(which, out var n) && n >= 1 && n <= boxes.Count ? boxes[n - 1] : null;
            if (box is NumericStepper stepper && double.TryParse(text, out var number))
                stepper.Value = number;
            else if (box is TextControl textControl)
                textControl.Text = text;
            else if (box is ComboBox combo)
                combo.Text = text;
            else
                return false;
            return true;
        }

        static bool Pick(string text)
        {
            if (Active == null)
                return false;
            foreach (var control in Controls(Active))
            {
                if (control is ListControl list)
                {
                    var index = list.DataStore?.Cast<object>().ToList().FindIndex(i => list.ItemTextBinding?.GetValue(i) == text) ?? -1;
                    if (index >= 0)
                    {
                        list.SelectedIndex = index;
                        return true;
                    }
                }
                else if (control is TreeGridView tree)
                {
                    var node = TreeItems(tree.DataStore).FirstOrDefault(i => Cells(tree, i).Contains(text));
                    if (node != null)
                    {
                        tree.SelectedItem = node;
                        return true;
                    }
                }
                else if (control is GridView grid)
                {
                    var index = (grid.DataStore?.Cast<object>() ?? Enumerable.Empty<object>()).ToList().FindIndex(i => Cells(grid, i).Contains(text));
                    if (index >= 0)
                    {
                        grid.UnselectAll();
                        grid.SelectRow(index);
                        return true;
                    }
                }
            }
            return false;
        }

        static IEnumerable<ITreeGridItem> TreeItems(IDataStore<ITreeGridItem> store)
        {
            if (store == null)
                yield break;
            for (var i = 0; i < store.Count; i++)
            {
                var item = store[i];
                yield return item;
                if (item is IDataStore<ITreeGridItem> children)
                    foreach (var child in TreeItems(children))
                        yield return child;
            }
        }

        static List<string> Cells(Grid grid, object item)
        {
            return grid.Columns.Select(column =>
            {
                try
                {
                    switch (column.DataCell)
                    {
                        case TextBoxCell text: return text.Binding?.GetValue(item);
                        case CheckBoxCell check: return check.Binding?.GetValue(item)?.ToString();
                        case ImageTextCell imageText: return imageText.TextBinding?.GetValue(item);
                        case ComboBoxCell combo: return combo.Binding?.GetValue(item)?.ToString();
                        case ProgressCell progress: return progress.Binding?.GetValue(item)?.ToString();
                        default: return "";
                    }
                }
                catch (Exception ex)
                {
                    return "<" + ex.GetType().Name + ">";
                }
            }).Select(s => s ?? "").ToList();
        }

        /// <summary>The open windows as indented text: each control's type and text, grid and tree rows as their cells show them.</summary>
        public static string Dump()
        {
            var writer = new StringWriter();
            foreach (var window in HandlerProxy.Windows.ToList())
            {
                Write(writer, window, 0);
                foreach (var item in MenuItems(window.Menu?.Items))
                    writer.WriteLine("  menu: " + Clean(item.Text));
            }
            return writer.ToString();
        }

        static void Write(TextWriter writer, Control control, int depth)
        {
            var indent = new string(' ', depth * 2);
            var text = TextOf(control);
            writer.WriteLine("{0}{1}{2}{3}", indent, control.GetType().Name, !string.IsNullOrEmpty(text) ? " \"" + text + "\"" : string.IsNullOrEmpty(control.ToolTip) ? "" : " [" + control.ToolTip + "]", control.Visible ? "" : " (hidden)");
            if (control is ListControl list && list.DataStore != null)
                foreach (var item in list.DataStore)
                    writer.WriteLine("{0}  - {1}", indent, list.ItemTextBinding?.GetValue(item));
            if (control is TreeGridView tree)
                WriteTree(writer, tree, tree.DataStore, indent + "  ");
            else if (control is GridView grid && grid.DataStore != null)
                foreach (var item in grid.DataStore)
                    writer.WriteLine("{0}  | {1}", indent, string.Join(" | ", Cells(grid, item)));
            foreach (var child in Children(control))
                Write(writer, child, depth + 1);
        }

        static void WriteTree(TextWriter writer, TreeGridView tree, IDataStore<ITreeGridItem> store, string indent)
        {
            if (store == null)
                return;
            for (var i = 0; i < store.Count; i++)
            {
                writer.WriteLine("{0}| {1}", indent, string.Join(" | ", Cells(tree, store[i])));
                WriteTree(writer, tree, store[i] as IDataStore<ITreeGridItem>, indent + "  ");
            }
        }
    }
}
