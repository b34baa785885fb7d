// Part of the Eto stand-in platform: the one handler behind every Eto handler interface. It keeps
// each value the widget sets and gives it back, does nothing for other calls, and acts only where
// the program needs it (application loop, windows, message boxes, file dialogs, timers, selection).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Eto.Forms;

namespace Eto.Headless
{
    /// <summary>
    /// Each call on any Eto handler interface is answered by method name: a switch handles the
    /// calls that need behaviour (the application loop through HeadlessLoop, windows, dialogs
    /// answered by Script, timers, grid cells and selection), and any other getter or setter reads
    /// or writes this instance's values dictionary, a setter also calling the widget's On…Changed
    /// method when the value changes. Raise finds the widget's own On… method by reflection,
    /// walking up its base types, so Eto's event handlers run. The Widget entry in values ties a
    /// handler to its widget, and Create gives every clipboard handler one shared dictionary.
    /// </summary>
    public class HandlerProxy : DispatchProxy
    {
        static readonly MethodInfo createMethod = typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create));
        Dictionary<string, object> values = new Dictionary<string, object>();
        // One clipboard, whichever Clipboard object the program makes.
        static readonly Dictionary<string, object> clipboard = new Dictionary<string, object>();
        System.Threading.Timer timer;
        bool closed;

        public Type Interface { get; private set; }

        public Widget Widget => Get<Widget>("Widget");

        public static object Create(Type handlerInterface)
        {
            var handler = createMethod.MakeGenericMethod(handlerInterface, typeof(HandlerProxy)).Invoke(null, null);
            ((HandlerProxy)handler).Interface = handlerInterface;
            if (handlerInterface == typeof(Clipboard.IHandler))
                ((HandlerProxy)handler).values = clipboard;
            return handler;
        }

        public static HandlerProxy Of(Widget widget) => widget?.Handler as HandlerProxy;

        public T Get<T>(string name) => values.TryGetValue(name, out var value) && value is T ? (T)value : default(T);

        public void Set(string name, object value) => values[name] = value;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var name = method.Name;
            switch (name)
            {
                // Application: the thread that makes it is the UI thread
                case "Initialize" when Interface == typeof(Application.IHandler):
                    HeadlessLoop.SetUiThread();
                    return null;
                case "Run" when Widget is Application app:
                    HeadlessLoop.SetUiThread();
                    Raise(app, "OnInitialized", EventArgs.Empty);
                    app.MainForm?.Show();
                    Script.Start();
                    HeadlessLoop.RunUntil(() => false);
                    return null;
                case "Quit" when Widget is Application app:
                    var quitArgs = new CancelEventArgs();
                    Raise(app, "OnTerminating", quitArgs);
                    if (!quitArgs.Cancel)
                        HeadlessLoop.Quit();
                    return null;
                case "Invoke" when Widget is Application:
                    HeadlessLoop.Invoke((Action)args[0]);
                    return null;
                case "AsyncInvoke" when Widget is Application:
                    HeadlessLoop.Post((Action)args[0]);
                    return null;
                case "RunIteration":
                    HeadlessLoop.RunPending();
                    return null;
                case "Open" when Widget is Application:
                    // Eto's Application.Open hands the file or address to the system's default
                    // program; here it is only written to the console.
                    Console.WriteLine("[open] " + args[0]);
                    return null;
                case "get_VisualControls":
                    return (Widget as Eto.Forms.Container)?.Controls ?? Enumerable.Empty<Control>();
                case "get_RecurseToChildren":
                case "get_QuitIsSupported":
                case "get_IsActive":
                    return true;
                case "get_CommonModifier":
                    return Keys.Control;
                case "get_AlternateModifier":
                    return Keys.Alt;

                // Screens: one 1920x1080 screen
                case "get_PrimaryScreen":
                case "get_Screen":
                    return PrimaryScreen;
                case "get_Screens":
                    return new[] { PrimaryScreen };

                // Windows
                case "Show" when Widget is Window window:
                    Open(window);
                    return null;
                case "ShowModal" when Widget is Window window:
                    Open(window);
                    HeadlessLoop.RunUntil(() => closed);
                    return null;
                case "ShowModalAsync" when Widget is Window window:
                    var shown = new TaskCompletionSource<bool>();
                    Open(window);
                    window.Closed += (s, e) => shown.TrySetResult(true);
                    return shown.Task;
                case "Close" when Widget is Window window:
                    if (closed)
                        return null;
                    var closing = new CancelEventArgs();
                    Raise(window, "OnClosing", closing);
                    if (closing.Cancel)
                        return null;
                    closed = true;
                    values["Visible"] = false;
                    Windows.Remove(window);
                    Raise(window, "OnClosed", EventArgs.Empty);
                    if (Application.Instance?.MainForm == window)
                        HeadlessLoop.Quit();
                    return null;

                // A web view follows the address's redirects, as a browser would, and reports each step
                case "set_Url" when Widget is WebView webView:
                    values["Url"] = args[0];
                    HeadlessLoop.Post(() => Navigate(webView, (Uri)args[0]));
                    return null;

                // A platform lays a loaded control out once the work at hand is done, and tells it its size
                case "OnLoadComplete" when Widget is Control control && !(control is Window):
                    HeadlessLoop.Post(() => Raise(control, "OnSizeChanged", EventArgs.Empty));
                    return null;

                case "Show" when Widget is ContextMenu menu:
                    OpenMenu = menu;
                    return null;

                // Message boxes and common dialogs
                case "ShowDialog" when Interface == typeof(MessageBox.IHandler):
                    return ShowMessageBox();
                case "ShowDialog" when Widget is FileDialog || Widget is SelectFolderDialog:
                    return ShowFileDialog();
                // Any other dialog is never shown and gives Cancel at once, where a platform would
                // wait for the user.
                case "ShowDialog":
                    return DialogResult.Cancel;

                // Timers
                case "Start" when Widget is UITimer uiTimer:
                    timer?.Dispose();
                    var period = TimeSpan.FromSeconds(Math.Max(uiTimer.Interval, 0.001));
                    timer = new System.Threading.Timer(_ => HeadlessLoop.Post(() => { if (timer != null) Raise(uiTimer, "OnElapsed", EventArgs.Empty); }), null, period, period);
                    return null;
                case "Stop" when Widget is UITimer:
                    timer?.Dispose();
                    timer = null;
                    return null;

                // Bitmaps keep their size: a PNG's from its header, a new one's as asked
                case "Create" when Interface == typeof(Eto.Drawing.Bitmap.IHandler):
                    values["Size"] = args[0] is int width ? new Eto.Drawing.Size(width, (int)args[1])
                        : args[0] is Eto.Drawing.Image ? new Eto.Drawing.Size((int)args[1], (int)args[2])
                        : PngSize(args[0] as System.IO.Stream ?? System.IO.File.OpenRead((string)args[0]));
                    return null;

                // Fonts: a font made by the program keeps what it was made with
                case "Create" when Interface == typeof(Eto.Drawing.Font.IHandler):
                    foreach (var parameter in method.GetParameters())
                        values[char.ToUpperInvariant(parameter.Name[0]) + parameter.Name.Substring(1)] = args[parameter.Position];
                    return null;
                case "get_FamilyName" when Interface == typeof(Eto.Drawing.Font.IHandler):
                    return Get<Eto.Drawing.FontFamily>("Family")?.Name ?? "Sans";
                case "get_Family" when Interface == typeof(Eto.Drawing.Font.IHandler):
                    return Get<Eto.Drawing.FontFamily>("Family") ?? new Eto.Drawing.FontFamily(Eto.Drawing.FontFamilies.SansFamilyName);
                case "Create" when Interface == typeof(Eto.Drawing.FontFamily.IHandler):
                    values["Name"] = args[0];
                    return null;
                case "get_Size" when Interface == typeof(Eto.Drawing.Font.IHandler):
                    return Get<float?>("Size") ?? 9f;
                case var _ when method.ReturnType == typeof(Eto.Drawing.Font) && !(name.StartsWith("get_", StringComparison.Ordinal) && values.ContainsKey(name.Substring(4))):
                    return new Eto.Drawing.Font(Eto.Drawing.SystemFont.Default, args.OfType<float?>().FirstOrDefault());

                case "Append" when Widget is TextArea:
                    values["Text"] = (Get<string>("Text") ?? "") + args[0];
                    return null;

                // Rich text: the buffer keeps the text loaded into it, in its format
                case "get_Buffer" when Widget is RichTextArea:
                    if (!values.ContainsKey("Buffer"))
                        values["Buffer"] = Create(typeof(ITextBuffer));
                    return values["Buffer"];
                case "Load" when Interface == typeof(ITextBuffer):
                    values["Content"] = new System.IO.StreamReader((System.IO.Stream)args[0]).ReadToEnd();
                    return null;
                case "Save" when Interface == typeof(ITextBuffer):
                    var writer = new System.IO.StreamWriter((System.IO.Stream)args[0]);
                    writer.Write(Get<string>("Content") ?? "");
                    writer.Flush();
                    return null;

                // Drawing keeps the texts drawn, in turn (the script reads what a cell paints)
                case "DrawText" when Interface == typeof(Eto.Drawing.Graphics.IHandler):
                    Drawn.Add(args[args.Length - 1] as string ?? (args[0] as Eto.Drawing.FormattedText)?.Text);
                    return null;

                // Cells: rows are 20 points high and columns 100 points wide, in the order of Columns
                case "GetCellAt" when Widget is Grid grid:
                    var location = (Eto.Drawing.PointF)args[0];
                    var rowAt = location.Y < 0 ? -1 : (int)(location.Y / RowHeight);
                    var columnAt = location.X < 0 ? -1 : (int)(location.X / ColumnWidth);
                    var itemsAt = Script.Rows(grid);
                    var found = rowAt < itemsAt.Count && columnAt < grid.Columns.Count && rowAt >= 0 && columnAt >= 0;
                    if (grid is TreeGridView)
                        return found ? new TreeGridCell(grid.Columns[columnAt], columnAt, GridCellType.Data, itemsAt[rowAt]) : new TreeGridCell(null, -1, GridCellType.None, null);
                    return found ? new GridCell(grid.Columns[columnAt], columnAt, rowAt, GridCellType.Data, itemsAt[rowAt]) : new GridCell(null, -1, -1, GridCellType.None, null);

                // The in-cell editor opens on an editable column, until the script ends the edit
                case "BeginEdit" when Widget is Grid grid && (int)args[1] < grid.Columns.Count && grid.Columns[(int)args[1]].Editable:
                    values["Editing"] = new[] { (int)args[0], (int)args[1] };
                    values["IsEditing"] = true;
                    return null;
                // Reloaded rows are drawn again: their custom cells are made anew
                case "ReloadData" when Widget is Grid:
                case "ReloadItem" when Widget is Grid:
                    values.Remove("CellControls");
                    return null;

                case "CommitEdit" when Widget is Grid:
                case "CancelEdit" when Widget is Grid:
                    values.Remove("Editing");
                    values["IsEditing"] = false;
                    return true;

                // Grid selection
                case "SelectRow":
                    SetSelectedRows(Get<bool>("AllowMultipleSelection") ? SelectedRows.Concat(new[] { (int)args[0] }) : new[] { (int)args[0] });
                    return null;
                case "UnselectRow":
                    SetSelectedRows(SelectedRows.Where(r => r != (int)args[0]));
                    return null;
                case "UnselectAll":
                    SetSelectedRows(new int[0]);
                    return null;
                case "get_SelectedRows":
                    return SelectedRows;
                case "get_SelectedItems" when Widget is GridView:
                    var rows = Get<IEnumerable<object>>("DataStore")?.ToList() ?? new List<object>();
                    return SelectedRows.Where(r => r >= 0 && r < rows.Count).Select(r => rows[r]).ToList();
                case "set_SelectedRows":
                    SetSelectedRows((IEnumerable<int>)args[0] ?? new int[0]);
                    return null;
            }

            if (name.StartsWith("get_", StringComparison.Ordinal) && args.Length == 0)
            {
                var property = name.Substring(4);
                if (values.TryGetValue(property, out var value))
                    return value ?? (method.ReturnType == typeof(string) && property == "Text" ? "" : null);
                if (method.ReturnType == typeof(string) && property == "Text")
                    return "";
                // Not laid out: a width or height set through the size, else -1 as the platforms give it before layout
                if ((property == "Width" || property == "Height") && Widget is Control)
                    return values.TryGetValue("Size", out var size) ? (property == "Width" ? ((Eto.Drawing.Size)size).Width : ((Eto.Drawing.Size)size).Height) : -1;
                if (method.ReturnType == typeof(bool) && (property == "Enabled" || (property == "Visible" && !(Widget is Window))))
                    return true;
                return DefaultOf(method.ReturnType);
            }
            if (name.StartsWith("set_", StringComparison.Ordinal) && args.Length == 1)
            {
                var property = name.Substring(4);
                values.TryGetValue(property, out var old);
                values[property] = args[0];
                if (property == "DataStore")
                    values.Remove("CellControls");
                if (!Equals(old, args[0]) && property != "Widget")
                    RaiseChanged(property);
                return null;
            }
            return DefaultOf(method.ReturnType);
        }

        public const float RowHeight = 20, ColumnWidth = 100;

        /// <summary>The texts drawn on this graphics.</summary>
        public List<string> Drawn => (List<string>)(values.TryGetValue("Drawn", out var drawn) ? drawn : values["Drawn"] = new List<string>());

        static Screen primaryScreen;

        static Screen PrimaryScreen
        {
            get
            {
                if (primaryScreen == null)
                {
                    primaryScreen = new Screen();
                    var bounds = new Eto.Drawing.RectangleF(0, 0, 1920, 1080);
                    Of(primaryScreen).Set("Bounds", bounds);
                    Of(primaryScreen).Set("WorkingArea", bounds);
                    Of(primaryScreen).Set("Scale", 1f);
                    Of(primaryScreen).Set("LogicalPixelSize", 1f);
                }
                return primaryScreen;
            }
        }

        /// <summary>The windows open now, oldest first; the last one is the active window.</summary>
        public static readonly List<Window> Windows = new List<Window>();

        /// <summary>The context menu shown last, whose items the script can click.</summary>
        public static ContextMenu OpenMenu;

        static void Navigate(WebView webView, Uri uri)
        {
            // Only the redirect chain is fetched and no page is rendered: at most ten hops are
            // followed, a failed request ends the chain at that address, and OnNavigated and
            // OnDocumentLoaded then report the last address reached.
            for (int hops = 0; uri != null && hops < 10; hops++)
            {
                Raise(webView, "OnDocumentLoading", new WebViewLoadingEventArgs(uri, true));
                Uri next = null;
                try
                {
                    var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
                    request.AllowAutoRedirect = false;
                    using (var response = (System.Net.HttpWebResponse)request.GetResponse())
                        if ((int)response.StatusCode / 100 == 3 && response.Headers["Location"] != null)
                            next = new Uri(uri, response.Headers["Location"]);
                }
                catch (System.Net.WebException)
                {
                }
                if (next == null)
                    break;
                uri = next;
            }
            Raise(webView, "OnNavigated", new WebViewLoadedEventArgs(uri));
            Raise(webView, "OnDocumentLoaded", new WebViewLoadedEventArgs(uri));
        }

        static Eto.Drawing.Size PngSize(System.IO.Stream stream)
        {
            var header = new byte[24];
            using (stream)
                if (stream.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                    return new Eto.Drawing.Size(16, 16);
            int Read(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
            return new Eto.Drawing.Size(Read(16), Read(20));
        }

        void Open(Window window)
        {
            closed = false;
            values["Visible"] = true;

            if (!Windows.Contains(window))
                Windows.Add(window);
            // A platform completes the load once the window is on screen.
            if (!values.ContainsKey("LoadCompleted"))
            {
                values["LoadCompleted"] = true;
                Raise(window, "OnLoadComplete", EventArgs.Empty);
            }
            Raise(window, "OnShown", EventArgs.Empty);
        }

        /// <summary>
        /// No box appears and nothing waits for a click. The box is written to the console and
        /// answered from the script's next answer; failing that, a default button that was set;
        /// failing that, Yes for Yes/No and Yes/No/Cancel boxes and Ok for all others.
        /// </summary>
        DialogResult ShowMessageBox()
        {
            var buttons = Get<MessageBoxButtons>("Buttons");
            Console.WriteLine("[message box] {0}: {1} ({2})", Get<string>("Caption"), Get<string>("Text"), buttons);
            var answer = Script.TakeAnswer();
            if (answer != null && Enum.TryParse(answer, true, out DialogResult result))
                return result;
            var defaultButton = Get<MessageBoxDefaultButton>("DefaultButton");
            if (defaultButton != MessageBoxDefaultButton.Default && Enum.TryParse(defaultButton.ToString(), true, out result))
                return result;
            return buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.Ok;
        }

        /// <summary>
        /// No dialog is shown. The script's next file stands for the user's choice and is stored as
        /// Directory or FileName; when the script has none, the result is Cancel.
        /// </summary>
        DialogResult ShowFileDialog()
        {
            Console.WriteLine("[file dialog] {0} {1}", Widget.GetType().Name, Get<string>("Title"));
            var path = Script.TakeFile();
            if (path == null)
                return DialogResult.Cancel;
            values[Widget is SelectFolderDialog ? "Directory" : "FileName"] = path;
            return DialogResult.Ok;
        }

        IEnumerable<int> SelectedRows => Get<IEnumerable<int>>("SelectedRows") ?? new int[0];

        void SetSelectedRows(IEnumerable<int> rows)
        {
            values["SelectedRows"] = rows.Distinct().ToList();
            Raise(Widget, "OnSelectionChanged", EventArgs.Empty);
            Raise(Widget, "OnSelectedRowsChanged", EventArgs.Empty);
        }

        void RaiseChanged(string property)
        {
            var widget = Widget;
            if (widget == null)
                return;
            Raise(widget, "On" + property + "Changed", EventArgs.Empty);
            if (property == "SelectedItem" && widget is TreeGridView)
                Raise(widget, "OnSelectionChanged", EventArgs.Empty);
        }

        /// <summary>Calls the widget's own protected On... method, so its event handlers run.</summary>
        public static bool Raise(object widget, string method, object args)
        {
            for (var type = widget?.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(args));
                if (m != null)
                {
                    try
                    {
                        m.Invoke(widget, new[] { args });
                    }
                    catch (TargetInvocationException ex)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                    return true;
                }
            }
            return false;
        }

        static object DefaultOf(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
