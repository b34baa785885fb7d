// Part of the Eto stand-in platform: how a person drives the program here. The file named by the
// environment variable ETO_HEADLESS_SCRIPT is run a line at a time whenever the UI is idle:
//   click <text>        click an item of the context menu open now, else a menu bar item, else a button, link,
//                       check box or other clickable control (or, with no text, by its tool tip), else an item
//                       of a control's context menu or of the tool bar; only what is enabled and visible with all
//                       its parents
//   press <text>        click a control (button, link, nav entry) by its text or tool tip, never a menu item
//   cell <row> | <col>  click a cell of a grid or tree: the row that has a cell of that text, the column by its
//                       header or its number among the shown columns (1-based); a check box or link in it is clicked
//   doubleclick <row> | <col>  double click such a cell
//   rightclick <row>    right click that row of a grid or tree (its context menu opens)
//   edit <text>         type into the in-cell editor that the program opened, and end the edit
//   clipboard <text>    put the text on the clipboard, as copying from another program does (\n: a line break)
//   type <n|#id> <text> type into the n-th text box (1-based) of the active window, or the one with that ID
//   pick <text>         select an item of a list or drop-down, a grid row or a tree node
//   answer <button>     the answer of the next message box (Ok, Cancel, Yes, No)
//   file <path>         the answer of the next file or folder dialog
//   wait <text>|idle    wait until the text shows in an open window (30 s at most), or one idle turn
//   dump                print the open windows as indented text (a control without text shows its [tool tip];
//                       a grid its shown columns' headers after #, then its rows as their cells show them),
//                       then the items of the context menu open now
//   close               close the active window
//   quit                end the program (the run also ends after the last line)
// Lines starting with # are comments. A line that matches nothing ends the run with exit code 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eto.Drawing;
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
                case "press":
                    if (!Click(arg, verb == "click"))
                        Error(line, "nothing to click has that text");
                    break;
                case "cell":
                case "doubleclick":
                case "rightclick":
                    if (!Press(arg, verb))
                        Error(line, "no grid or tree has that cell");
                    break;
                case "edit":
                    if (!Edit(arg))
                        Error(line, "no cell is being edited");
                    break;
                case "clipboard":
                    new Clipboard().Text = arg.Replace("\\n", "\n");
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

        /// <summary>The controls a person can reach: enabled and visible, with all their parents.</summary>
        static IEnumerable<Control> Reachable(Control control)
        {
            if (!control.Visible || !control.Enabled)
                yield break;
            yield return control;
            foreach (var child in Children(control))
                foreach (var c in Reachable(child))
                    yield return c;
        }

        static IEnumerable<MenuItem> MenuItems(IEnumerable<MenuItem> items, bool reachable = false)
        {
            foreach (var item in items ?? Enumerable.Empty<MenuItem>())
            {
                if (reachable && (!item.Enabled || !item.Visible))
                    continue;
                yield return item;
                if (item is ButtonMenuItem sub)
                    foreach (var child in MenuItems(sub.Items, reachable))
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

        static bool Click(string text, bool menus)
        {
            var window = Active;
            if (window == null)
                return false;
            // The context menu open now first; any click closes it.
            var open = MenuItems(HandlerProxy.OpenMenu?.Items, true).FirstOrDefault(m => Clean(m.Text) == text);
            HandlerProxy.OpenMenu = null;
            if (open != null && menus)
            {
                open.PerformClick();
                return true;
            }
            // The window's menu bar, then its controls, context menus and tool bar.
            var menuItem = menus ? MenuItems(window.Menu?.Items, true).FirstOrDefault(m => Clean(m.Text) == text) : null;
            if (menuItem != null)
            {
                menuItem.PerformClick();
                return true;
            }
            var matches = Reachable(window).Where(c => (Clean(TextOf(c)) == text || string.IsNullOrEmpty(TextOf(c)) && c.ToolTip == text) && !(c is TextControl && !(c is Button || c is CheckBox || c is RadioButton || c is LinkButton))).ToList();
            // A button before a group box or page of the same text.
            if (Activate(matches.FirstOrDefault(c => c is Button || c is CheckBox || c is RadioButton || c is LinkButton || c is Drawable) ?? matches.FirstOrDefault()))
                return true;
            if (!menus)
                return false;
            var items = Reachable(window).Where(c => c.ContextMenu != null).SelectMany(c => MenuItems(c.ContextMenu.Items, true));
            if (window.ToolBar != null)
                items = items.Concat(window.ToolBar.Items.Select(t => (object)t).OfType<MenuItem>());
            var item = items.FirstOrDefault(m => Clean(m.Text) == text);
            if (item != null)
            {
                item.PerformClick();
                return true;
            }
            var tool = window.ToolBar?.Items.OfType<ButtonToolItem>().FirstOrDefault(t => t.Enabled && Clean(t.Text) == text);
            tool?.OnClick(EventArgs.Empty);
            return tool != null;
        }

        /// <summary>Clicks the control as a person would; false when it can't be clicked.</summary>
        static bool Activate(Control control)
        {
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
                    drawable.Size = new Size(16, 16);
                var middle = new MouseEventArgs(MouseButtons.Primary, Keys.None, new PointF(drawable.Size.Width / 2f, drawable.Size.Height / 2f));
                return HandlerProxy.Raise(drawable, "OnMouseDown", middle) && HandlerProxy.Raise(drawable, "OnMouseUp", middle);
            }
            return false;
        }

        /// <summary>
        /// A press and a release on a cell, as the stand-in lays the cells out (see GetCellAt): the
        /// row under the pointer is selected, a control in a custom cell is clicked, then the grid
        /// raises its cell click (or double click).
        /// </summary>
        static bool Press(string arg, string verb)
        {
            HandlerProxy.OpenMenu = null;
            var bar = arg.LastIndexOf('|');
            var rowText = (bar < 0 ? arg : arg.Substring(0, bar)).Trim();
            var columnText = bar < 0 ? null : arg.Substring(bar + 1).Trim();
            foreach (var grid in Active == null ? Enumerable.Empty<Grid>() : Reachable(Active).OfType<Grid>())
            {
                var shown = grid.Columns.Where(c => c.Visible).ToList();
                var rows = Rows(grid);
                var row = FindRow(grid, rows, rowText);
                var column = columnText == null ? shown.FirstOrDefault()
                    : shown.FirstOrDefault(c => c.HeaderText == columnText) ?? (int.TryParse(columnText, out var n) && n >= 1 && n <= shown.Count ? shown[n - 1] : null);
                if (row < 0 || column == null)
                    continue;
                var index = grid.Columns.IndexOf(column);
                var buttons = verb == "rightclick" ? MouseButtons.Alternate : MouseButtons.Primary;
                var location = new PointF(index * HandlerProxy.ColumnWidth + HandlerProxy.ColumnWidth / 2, row * HandlerProxy.RowHeight + HandlerProxy.RowHeight / 2);
                var mouse = new MouseEventArgs(buttons, Keys.None, location);
                HandlerProxy.Raise(grid, "OnMouseDown", mouse);
                if (grid is TreeGridView tree && tree.SelectedItem != rows[row])
                    tree.SelectedItem = (ITreeGridItem)rows[row];
                else if (grid is GridView && !grid.SelectedRows.SequenceEqual(new[] { row }))
                    grid.SelectedRows = new[] { row };
                var inside = buttons == MouseButtons.Primary ? CellControl(grid, column, rows[row], row) : null;
                if (inside != null)
                    Activate(Reachable(inside).FirstOrDefault(c => c is CheckBox || c is Button || c is LinkButton));
                HandlerProxy.Raise(grid, "OnMouseUp", mouse);
                var callback = (Grid.ICallback)((ICallbackSource)grid).Callback;
                var cellArgs = new GridCellMouseEventArgs(column, row, index, rows[row], buttons, Keys.None, location);
                callback.OnCellClick(grid, cellArgs);
                if (verb == "doubleclick")
                {
                    HandlerProxy.Raise(grid, "OnMouseDoubleClick", mouse);
                    callback.OnCellDoubleClick(grid, cellArgs);
                }
                return true;
            }
            return false;
        }

        /// <summary>Types into the in-cell editor that BeginEdit opened, then ends the edit.</summary>
        static bool Edit(string text)
        {
            foreach (var grid in Active == null ? Enumerable.Empty<Grid>() : Controls(Active).OfType<Grid>())
            {
                var editing = HandlerProxy.Of(grid)?.Get<int[]>("Editing");
                if (editing == null)
                    continue;
                var item = Rows(grid)[editing[0]];
                var column = grid.Columns[editing[1]];
                (column.DataCell as TextBoxCell)?.Binding?.SetValue(item, text);
                grid.CommitEdit();
                ((Grid.ICallback)((ICallbackSource)grid).Callback).OnCellEdited(grid, new GridViewCellEventArgs(column, editing[0], editing[1], item));
                return true;
            }
            return false;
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
                    var node = TreeItems(tree.DataStore).FirstOrDefault(i => Cells(tree, i, -1).Contains(text));
                    if (node != null)
                    {
                        tree.SelectedItem = node;
                        return true;
                    }
                }
                else if (control is GridView grid)
                {
                    var index = FindRow(grid, Rows(grid), text);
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

        /// <summary>The rows of a grid, or the nodes of a tree in their order.</summary>
        public static List<object> Rows(Grid grid)
        {
            if (grid is TreeGridView tree)
                return TreeItems(tree.DataStore).Cast<object>().ToList();
            return ((grid as GridView)?.DataStore?.Cast<object>() ?? Enumerable.Empty<object>()).ToList();
        }

        /// <summary>The index of the first row that has a cell of that text, or -1.</summary>
        static int FindRow(Grid grid, List<object> rows, string text)
        {
            for (var i = 0; i < rows.Count; i++)
                if (Cells(grid, rows[i], i).Contains(text))
                    return i;
            return -1;
        }

        /// <summary>
        /// The control a custom cell shows for the item: made and configured once, as a platform
        /// does for a row it draws, and again after the grid reloads its data.
        /// </summary>
        static Control CellControl(Grid grid, GridColumn column, object item, int row)
        {
            if (!(column.DataCell is CustomCell custom) || item == null)
                return null;
            var proxy = HandlerProxy.Of(grid);
            var controls = proxy.Get<Dictionary<Tuple<Cell, object>, Control>>("CellControls") ?? new Dictionary<Tuple<Cell, object>, Control>();
            proxy.Set("CellControls", controls);
            var key = Tuple.Create((Cell)custom, item);
            if (controls.TryGetValue(key, out var control))
                return control;
            var callback = (CustomCell.ICallback)((ICallbackSource)custom).Callback;
            var index = grid.Columns.IndexOf(column);
            controls[key] = control = callback.OnCreateCell(custom, new CellEventArgs(grid, custom, row, index, item, CellStates.None, null));
            control.DataContext = item;
            callback.OnConfigureCell(custom, new CellEventArgs(grid, custom, row, index, item, CellStates.None, control), control);
            return control;
        }

        /// <summary>What a person reads in a control a custom cell shows: its labels and links, its check boxes as [x] or [ ].</summary>
        static string Shown(Control control) => string.Join(" ", Controls(control).Select(c => c is CheckBox check ? (check.Checked == true ? "[x]" : "[ ]") + check.Text : c is TextControl ? TextOf(c) : null).Where(t => !string.IsNullOrEmpty(t)));

        static List<string> Cells(Grid grid, object item, int row)
        {
            return grid.Columns.Where(c => c.Visible).Select(column =>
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
                        case CustomCell _: return Shown(CellControl(grid, column, item, row));
                        case DrawableCell drawable:
                            // The texts its painting draws, in turn.
                            using (var graphics = new Graphics(new Bitmap(1, 1, PixelFormat.Format32bppRgba)))
                            {
                                ((DrawableCell.ICallback)((ICallbackSource)drawable).Callback).OnPaint(drawable, new DrawableCellPaintEventArgs(graphics, new RectangleF(0, 0, HandlerProxy.ColumnWidth, HandlerProxy.RowHeight), CellStates.None, item));
                                return string.Concat(HandlerProxy.Of(graphics).Drawn);
                            }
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
                    writer.WriteLine("  menu: " + Clean(item.Text) + (item.Enabled ? "" : " (disabled)"));
            }
            foreach (var item in MenuItems(HandlerProxy.OpenMenu?.Items))
                writer.WriteLine("context menu: " + Clean(item.Text) + (item.Enabled ? "" : " (disabled)"));
            return writer.ToString();
        }

        static void Write(TextWriter writer, Control control, int depth)
        {
            var indent = new string(' ', depth * 2);
            var text = TextOf(control);
            writer.WriteLine("{0}{1}{2}{3}{4}", indent, control.GetType().Name, (control as CheckBox)?.Checked == true || (control as RadioButton)?.Checked == true ? " (checked)" : "",
                !string.IsNullOrEmpty(text) ? " \"" + text + "\"" : string.IsNullOrEmpty(control.ToolTip) ? "" : " [" + control.ToolTip + "]", control.Visible ? "" : " (hidden)");
            if (control is ListControl list && list.DataStore != null)
                foreach (var item in list.DataStore)
                    writer.WriteLine("{0}  - {1}", indent, list.ItemTextBinding?.GetValue(item));
            if (control is Grid shown && shown.Columns.Any(c => c.Visible && !string.IsNullOrEmpty(c.HeaderText)))
                writer.WriteLine("{0}  # {1}", indent, string.Join(" | ", shown.Columns.Where(c => c.Visible).Select(c => c.HeaderText)));
            if (control is TreeGridView tree)
                WriteTree(writer, tree, tree.DataStore, indent + "  ");
            else if (control is GridView grid)
            {
                var rows = Rows(grid);
                for (var i = 0; i < rows.Count; i++)
                    writer.WriteLine("{0}  | {1}", indent, string.Join(" | ", Cells(grid, rows[i], i)));
            }
            foreach (var child in Children(control))
                Write(writer, child, depth + 1);
        }

        static void WriteTree(TextWriter writer, TreeGridView tree, IDataStore<ITreeGridItem> store, string indent)
        {
            if (store == null)
                return;
            for (var i = 0; i < store.Count; i++)
            {
                writer.WriteLine("{0}| {1}", indent, string.Join(" | ", Cells(tree, store[i], -1)));
                WriteTree(writer, tree, store[i] as IDataStore<ITreeGridItem>, indent + "  ");
            }
        }
    }
}
