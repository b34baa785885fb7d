/*
 * Shows a list of crawled pages in a grid under a top bar that holds a description label, a
 * read-only count box and three image buttons, and hands user actions to a
 * SuggestionGridPController. The constructor builds the layout first, then the menu commands and
 * the bound columns, then wires events and loads localized texts, and creates the controller last
 * so it receives a fully built view. MaxItemsToShow caps how many rows count as real pages, and
 * int.MaxValue means no cap. Rows past the cap are passed on as no page by the selection and
 * context-menu handlers, and some of their Url cells are grayed. ignoreSelection keeps the
 * controller from being told about the first-row selection that SortableBind makes itself.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.EtoFormGui.Controls {
    public class SuggestionGridP : Panel, ISuggestionGridPView, WinFormGui.Forms.IView, WinFormGui.GuiInterfaces.ICloseView, ITabFormRef {

        SuggestionGridPController controller;
        ITabForm tabForm;

        ButtonMenuItem miCopyFullUrl;
        ButtonMenuItem miBrowseUrl;
        Command cmdCopyFullUrl;
        Command cmdBrowseUrl;
        ContextMenu contextMenu;

        GridColumnEx colUriLeftPart;
        GridColumnEx colUrl;
        GridColumnEx colPath;
        GridColumnEx colPathDecoded;
        GridColumnEx colTitle;
        GridColumnEx colDescription;
        GridColumnEx colCanonicalUrl;
        GridColumnEx colCanonicalPath;
        GridColumnEx colCanonicalPathDecoded;

        TextBox txtCount;
        Label lblDescr;
        DataGridViewExView grid;
        CustomImageLinkButton btnTabularView;
        CustomImageLinkButton btnExportToExcel;
        CustomImageLinkButton btnExportToCvs;

        readonly Bitmap bmpTabularView;
        readonly Bitmap bmpExportToExcel;
        readonly Bitmap bmpExportToCvs;

        public SuggestionGridPController ItsController {
            get { return controller; }
        }

        public bool ShowTitle {
            get { return SafeEtoGui.SafeSendReturnValue(() => colTitle.Visible); }
            set { colTitle.Visible = value; }
        }

        public bool ShowDescription {
            get { return SafeEtoGui.SafeSendReturnValue(() => colDescription.Visible); }
            set { colDescription.Visible = value; }
        }

        public SuggestionGridP() {

            // The bitmaps must be loaded before InitializeComponent, because the three buttons
            // created there take them as their active images.
            bmpTabularView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHS.png");
            bmpExportToExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png");
            bmpExportToCvs = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2CSV.png");

            // Creates grid, txtCount, lblDescr and the buttons. Every later step in the
            // constructor dereferences those fields, so this call cannot move down.
            InitializeComponent();

            contextMenu = new ContextMenu();
            cmdCopyFullUrl = new Command();
            cmdBrowseUrl = new Command();

            // Each menu item wraps its own Command. Instance_LanguageChanged sets the text on both
            // the item and the command, so they stay in step.
            miCopyFullUrl = new ButtonMenuItem { Command = cmdCopyFullUrl };
            miBrowseUrl = new ButtonMenuItem { Command = cmdBrowseUrl };

            cmdCopyFullUrl.Executed += miCopyFullUrl_Click;
            cmdBrowseUrl.Executed += miBrowseUrl_Click;

            // The cap goes in as a lambda, so the helper reads MaxItemsToShow each time and sees
            // changes made after construction. It also gets the row-index function and the
            // excess-text function defined below.
            var cellBinderHelper = new CellBinderHelper<CrawledPage, string>(GetRowNumberUpToMax, () => MaxItemsToShow, GetExcessText);

            grid.AddPickColumn<CrawledPage>(colUriLeftPart = new GridColumnEx<CrawledPage> { Name = "colUriLeftPart", DataCell = new TextBoxCell {Binding = new CellBinder<CrawledPage, string>(r => r.UriLeftPart, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 150 }, typeof(SuggestionGridP), true, false, false, x => x.UriLeftPart);
            grid.AddPickColumn<CrawledPage>(colUrl = new GridColumnEx<CrawledPage> { Name = "colUrl", DataCell = new TextBoxCell {Binding = new CellBinder<CrawledPage, string>(r => r.Url, cellBinderHelper, true).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 450 }, typeof(SuggestionGridP), true, false, true, x => x.Url);
            grid.AddPickColumn<CrawledPage>(colPath = new GridColumnEx<CrawledPage> { Name = "colPath", DataCell = new TextBoxCell {Binding = new CellBinder<CrawledPage, string>(r => r.Path, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 350 }, typeof(SuggestionGridP), true, true, false, x => x.Path);
            grid.AddPickColumn<CrawledPage>(colPathDecoded = new GridColumnEx<CrawledPage> { Name = "colPathDecoded", DataCell = new TextBoxCell{ Binding = new CellBinder<CrawledPage, string>(r => r.PathDecoded, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 350 }, typeof(SuggestionGridP), true, true, false, x => x.PathDecoded);
            // Title and the metadata columns below map a null value to an empty string, so the
            // binding never yields null for those cells.
            grid.AddPickColumn<CrawledPage>(colTitle = new GridColumnEx<CrawledPage> { Name = "colTitle", DataCell = new TextBoxCell { Binding = new CellBinder<CrawledPage, string>(r => r.Title ?? string.Empty, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 400 }, typeof(SuggestionGridP), true, false, true, x => x.Title);
            grid.AddPickColumn<CrawledPage>(colDescription = new GridColumnEx<CrawledPage> { Name = "colDescription", DataCell = new TextBoxCell{ Binding = new CellBinder<CrawledPage, string>(r => r.MetaDescription ?? string.Empty, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 400 }, typeof(SuggestionGridP), true, true, true, x => x.MetaDescription, typeof(int));
            grid.AddPickColumn<CrawledPage>(colCanonicalUrl = new GridColumnEx<CrawledPage> { Name = "colCanonicalUrl", DataCell = new TextBoxCell{ Binding = new CellBinder<CrawledPage, string>(r => r.CanonicalUrl ?? string.Empty, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 350 }, typeof(SuggestionGridP), true, false, true, x => x.CanonicalUrl);
            grid.AddPickColumn<CrawledPage>(colCanonicalPath = new GridColumnEx<CrawledPage> { Name = "colCanonicalPath", DataCell = new TextBoxCell{ Binding = new CellBinder<CrawledPage, string>(r => r.CanonicalPath ?? string.Empty, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 350 }, typeof(SuggestionGridP), true, false, false, x => x.CanonicalPath);
            grid.AddPickColumn<CrawledPage>(colCanonicalPathDecoded = new GridColumnEx<CrawledPage> { Name = "colCanonicalPathDecoded", DataCell = new TextBoxCell{ Binding = new CellBinder<CrawledPage, string>(r => r.CanonicalPathDecoded ?? string.Empty, cellBinderHelper).GetBinding()}, Editable = false, AutoSize = false, Sortable = true, Width = 350 }, typeof(SuggestionGridP), true, false, false, x => x.CanonicalPathDecoded);

            grid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;
            grid.SelectionChanged += grid_SelectionChanged;

            btnTabularView.Click += btnTabularView_Click;
            btnExportToExcel.Click += btnExportToExcel_Click;
            btnExportToCvs.Click += btnExportToCvs_Click;

            // Called once directly to fill in the menu, command and tooltip texts. The row-reload
            // loop inside it only runs if a DataStore is already set.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // int.MaxValue is the no-cap value. GetRowNumberUpToMax, grid_CellFormatting and both
            // selection-driven handlers test for it explicitly.
            MaxItemsToShow = int.MaxValue;

            controller = new SuggestionGridPController(this);
            
            grid.CellFormatting += grid_CellFormatting;
        }

        /// <summary>
        /// Subtracts the cap from the total row count and formats the result with the current
        /// culture into a localized sentence, then appends a second localized sentence. For
        /// example, 120 rows with a cap of 100 gives 20.
        /// </summary>
        private string GetExcessText()
        {
            var frmtsT = WinFormGui.Resources.Strings.SuggestionGridP_ThereAreOtherPagesToSee;
            var cnt = grid.GetNumRows() - MaxItemsToShow;
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, frmtsT, cnt) + " " + WinFormGui.Resources.Strings.SuggestionTree_PurcheseLicense2SeeMore;
        }

        /// <summary>
        /// Returns 0 for every page when there is no cap. That early return also keeps
        /// MaxItemsToShow + 1 below from overflowing int.MaxValue. It returns -1 when the DataStore
        /// is not an ICollection&lt;CrawledPage&gt;. Otherwise it gives the page's index within the
        /// first cap+1 items, or -1 when the page is further down. With a cap of 100, index 50
        /// gives 50, index 100 gives 100 and index 150 gives -1. IndexOf uses equality, so a
        /// repeated page reports its first position.
        /// </summary>
        private int GetRowNumberUpToMax(CrawledPage page)
        {
            if (MaxItemsToShow == int.MaxValue)
                return 0;

            var source = grid.DataStore as ICollection<CrawledPage>;

            if (source == null)
                return -1;

            return source.Take(MaxItemsToShow + 1).ToList().IndexOf(page);
        }

        /// <summary>
        /// Rows without a column, or row -1, are skipped before any styling.
        /// </summary>
        private void grid_CellFormatting(object sender, GridCellFormatEventArgs e)
        {
            if (e.Column == null || e.Row == -1)
                return;

            // Only Url cells at or past the cap, on rows whose index is a multiple of the cap, are
            // drawn gray and italic. With a cap of 100 that is rows 100, 200 and so on. With no
            // cap, nothing is restyled.
            if (MaxItemsToShow != int.MaxValue && e.Row >= MaxItemsToShow && e.Column == colUrl && e.Row % MaxItemsToShow == 0)
            {
                e.ForegroundColor = Colors.Gray;
                e.Font = new Font(e.Font.Family, e.Font.Size, FontStyle.Italic);
            }
        }

        public int MaxItemsToShow { get; set; }

        /// <summary>
        /// The three top-bar buttons only forward to the controller, which does the actual work.
        /// </summary>
        private void btnTabularView_Click(object sender, ImageLinkButtonClickEventArgs e) {
            controller.DoOpenInTabularView();
        }

        private void btnExportToExcel_Click(object sender, ImageLinkButtonClickEventArgs e) {
            controller.ExportToExcel();
        }

        private void btnExportToCvs_Click(object sender, ImageLinkButtonClickEventArgs e) {
            controller.ExportToCsv();
        }

        /// <summary>
        /// A null or empty call returns early and leaves the grid's previous mandatory columns in
        /// place. Otherwise the whole list is replaced. Enum values without a case are skipped, and
        /// a repeated value adds the same column twice.
        /// </summary>
        public void SetMandatoryColumns(params SuggestionGridPController.ColumnP[] columns) {

            if (columns == null || columns.Length == 0)
                return;

            var mandatColumns = new List<object>();

            foreach (var column in columns) {

                switch (column) {
                    case SuggestionGridPController.ColumnP.UriLeftPart:
                        mandatColumns.Add(colUriLeftPart);
                        break;
                    case SuggestionGridPController.ColumnP.Url:
                        mandatColumns.Add(colUrl);
                        break;
                    case SuggestionGridPController.ColumnP.Path:
                        mandatColumns.Add(colPath);
                        break;
                    case SuggestionGridPController.ColumnP.PathDecoded:
                        mandatColumns.Add(colPathDecoded);
                        break;
                    case SuggestionGridPController.ColumnP.Title:
                        mandatColumns.Add(colTitle);
                        break;
                    case SuggestionGridPController.ColumnP.Description:
                        mandatColumns.Add(colDescription);
                        break;
                    case SuggestionGridPController.ColumnP.CanonicalUrl:
                        mandatColumns.Add(colCanonicalUrl);
                        break;
                    case SuggestionGridPController.ColumnP.CanonicalPath:
                        mandatColumns.Add(colCanonicalPath);
                        break;
                    case SuggestionGridPController.ColumnP.CanonicalPathDecoded:
                        mandatColumns.Add(colCanonicalPathDecoded);
                        break;
                }
            }

            grid.MandatoryColumns = mandatColumns;
        }

        /// <summary>
        /// Rebuilds the menu on every right-click. The grid's own items come first, with a null
        /// entry becoming a separator. The page items follow after another separator only when the
        /// selected page lies inside the cap.
        /// </summary>
        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            contextMenu.Items.Clear();

            foreach (var item in grid.GetContextMenuItems())
            {
                if (item == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(item);
            }

            var page = GetSelectedPage();

            if (page != null && MaxItemsToShow != int.MaxValue) {
                var rowNumber = GetRowNumberUpToMax(page);

                // A row index of -1 or at or past the cap means the row is not a real page, so no
                // page menu is offered.
                if (rowNumber == -1 || rowNumber >= MaxItemsToShow)
                    page = null;
            }

            if (page != null)
            {
                var menuItems = ChoseMenuItemsForPage(page);
                if (menuItems.Count != 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var item in menuItems)
                    {
                        if (item == null)
                            contextMenu.Items.AddSeparator();
                        else
                            contextMenu.Items.Add(item);
                    }
                }

                // The menu is shown only when a page qualified, so a click with no selection or
                // past the cap shows nothing, even though the grid items were added above.
                contextMenu.Show(this);
            }
        }

        /// <summary>
        /// The page argument is not read. The same two MenuItem instances are returned every time,
        /// and they can be re-added because the menu was cleared first.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(CrawledPage item)
        {
            var menuItems = new List<MenuItem>
            {
                miCopyFullUrl,
                miBrowseUrl
            };

            return menuItems;
        }

        /// <summary>
        /// Strings are read from the resources of the SuggestionGridP type. Reloading each row lets
        /// bound cells pick up texts that depend on the current language.
        /// </summary>
        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var res = new ComponentResourceManager(typeof(SuggestionGridP));

            miCopyFullUrl.Text = cmdCopyFullUrl.MenuText = res.GetString("miCopyFullUrl.Text");
            miBrowseUrl.Text = cmdBrowseUrl.MenuText = res.GetString("miBrowseUrl.Text");

            btnTabularView.ToolTip = res.GetString("tsBtnTabularView.ToolTipText");
            btnExportToExcel.ToolTip = res.GetString("tsBtnExportToExcel.ToolTipText");
            btnExportToCvs.ToolTip = res.GetString("tsBtnExportToCvs.ToolTipText");

            if (grid.DataStore != null) {

                var countOfRows = grid.DataStore.Count();

                for (var i = 0; i < countOfRows; ++i)
                    grid.ReloadData(i);
            }

            // Only on macOS, the header is hidden and shown again so that it is rebuilt after the
            // refresh. Other platforms skip this.
            if (Platform.IsMac) {
                grid.ShowHeader = false;
                grid.ShowHeader = true;
            }
        }

        void miCopyFullUrl_Click(object sender, EventArgs e) {
            controller.CopyFullUrl();
        }

        void miBrowseUrl_Click(object sender, EventArgs e) {
            // The panel's native handle is handed to the controller for opening the URL.
            controller.BrowseUrl(NativeHandle);
        }

        #region ISuggestionGridPView members

        public void SortableBind(List<CrawledPage> list, ExportContext context)
        {
            // A null or empty list skips the automatic selection. Otherwise row 0 is selected
            // while ignoreSelection is set, so grid_SelectionChanged returns early and the
            // controller is not notified of a selection the user did not make.
            grid.SortableBind(list, context);

            if (list != null && list.Count > 0)
            {
                ignoreSelection = true;
                grid.SelectRow(0);
                ignoreSelection = false;
            }
        }

        public void SetTxtCount(string cntTxt) {
            // Both setters post their update through SafeEtoGui instead of assigning directly. The
            // description always gets a trailing colon.
            SafeEtoGui.SafePost(() => txtCount.Text = cntTxt);
        }

        public void SetDescription(string descr) {
            SafeEtoGui.SafePost(() => lblDescr.Text = descr + ":");
        }

        public void BindExportButtons(string text, CrawlingSession crawlSession, int totPages) {
        }

        /// <summary>
        /// True only for the span of SortableBind's own SelectRow(0) call.
        /// </summary>
        bool ignoreSelection;

        /// <summary>
        /// The controller is notified on every user selection change, and gets a null page for rows
        /// outside the cap, using the same -1 or at-or-past-cap test as the context menu.
        /// </summary>
        void grid_SelectionChanged(object sender, EventArgs e) {

            if (ignoreSelection)
                return;

            var page = GetSelectedPage();

            if (page != null && MaxItemsToShow != int.MaxValue) {
                var rowNumber = GetRowNumberUpToMax(page);

                if (rowNumber == -1 || rowNumber >= MaxItemsToShow)
                    page = null;
            }
   
            controller.OnPageNodeSelected(sender, new Spider.Events.CrawledPageEventArgs(page));
        }

        public CrawledPage GetSelectedPage() {
            // Gets the selected row from the grid as a CrawledPage.
            return grid.GetSelectedItem<CrawledPage>();
        }

        public void CopyToClipboard(string text) {
            // Writes the text to the system clipboard through a new Eto Clipboard instance.
            var clip = new Clipboard();
            clip.Text = text;
        }

        public IList GetCrawledPages() {
            // A null DataStore yields null. A store that is not an IList throws
            // InvalidCastException.
            return (IList) grid.DataStore;
        }

        public void ShowMessageNoMuchToExport() {
            // The message box call is wrapped in a lambda and handed to
            // EtoApp.Instance.ShowMessageBox rather than shown directly.
            EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, WinFormGui.Resources.Strings.MessageNoMuchToExport, WinFormGui.Resources.Strings.OpenInTabularView, MessageBoxButtons.OK, MessageBoxType.Information));
        }

        public IDataGridViewExView GetDataGridViewExView() {
            return grid;
        }

        public void CloseForm() {
        }

        public void DisposeForm() {
            // The IsDisposed check stops a second call from disposing the panel again.
            if (!IsDisposed)
                Dispose();
        }

        public bool IsFormDisposed {
            get { return IsDisposed; }
        }

        public bool IsSomethingDisposed() {
            return false;
        }

        #endregion

        #region IView members

        public WinFormGui.Forms.IController Controller {
            get { return controller; }
            // The setter casts, so assigning a controller of any other type throws
            // InvalidCastException.
            set { controller = (SuggestionGridPController) value; }
        }

        #endregion

        #region ITabFormRef members

        public ITabForm TabForm {
            get { return tabForm; }
            set { tabForm = value; }
        }

        #endregion

        /// <summary>
        /// The top bar is added without vertical expansion, so it keeps its natural height. The
        /// grid sits in an inner stack that is added with expansion, so it fills the rest of the
        /// panel's height. All three buttons share the same 22 by 22 size, padding and active and
        /// passive background colors.
        /// </summary>
        void InitializeComponent() {

            var mainLayout = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Spacing = 6 };

            var topBar = new StackLayout {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Top,
                Spacing = 6
            };

            topBar.Items.Add(new StackLayoutItem(lblDescr = new Label(), false));
            topBar.Items.Add(new StackLayoutItem(txtCount = new TextBox { ReadOnly = true, Width = 130, TextAlignment = TextAlignment.Center }, false));
            topBar.Items.Add(null);

            topBar.Items.Add(new StackLayoutItem(btnTabularView = new CustomImageLinkButton {
                ImageActive = bmpTabularView,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 3,
                Width = 22,
                Height = 22
            }, false));

            topBar.Items.Add(new StackLayoutItem(btnExportToExcel = new CustomImageLinkButton {
                ImageActive = bmpExportToExcel,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 3,
                Width = 22,
                Height = 22
            }, false));

            topBar.Items.Add(new StackLayoutItem(btnExportToCvs = new CustomImageLinkButton {
                ImageActive = bmpExportToCvs,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 3,
                Width = 22,
                Height = 22
            }, false));

            mainLayout.Items.Add(new StackLayoutItem(topBar, false));

            mainLayout.Items.Add(new StackLayoutItem(new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items = { new StackLayoutItem(grid = new DataGridViewExView(), VerticalAlignment.Stretch, true) }
            }, VerticalAlignment.Stretch, true));

            Content = mainLayout;
        }
    }
}
