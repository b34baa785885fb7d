/*
 * Shows a list of crawled page counters in a sortable nine-column grid, with a header row of
 * read-only criteria and count fields and three image buttons that pass their clicks to a
 * SuggestionGridController. MaxItemsToShow can cap the usable rows. When it is below int.MaxValue,
 * GetRowNumberUpToMax decides whether a row lies inside the cap, and rows beyond it are shut out
 * of selection and context-menu actions. Selection changes and right-clicks both take the selected
 * CrawledPageCounter's Page, null it when it is past the cap, and then notify the controller or
 * build the menu. The setter methods the controller calls hand their UI updates to
 * SafeEtoGui.SafePost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class SuggestionGrid : Panel, ISuggestionGridView, IView, ICloseView, ITabFormRef
    {
        public SuggestionGrid()
        {
            // The bitmaps must be loaded before InitializeComponent, because it builds the buttons
            // with these fields as ImageActive; loading them afterwards would leave the buttons
            // without images.
            bmpTabularView = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_TableHS.png");
            bmpExportToExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png");
            bmpExportToCvs = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2CSV.png");
            InitializeComponent();

            // The menu items wrap commands, so a click reaches the handlers through
            // Command.Executed. They must exist before Instance_LanguageChanged runs below,
            // because it sets their text.
            contextMenu = new ContextMenu();
            cmdCopyFullUrl = new Command();
            cmdBrowseUrl = new Command();

            miCopyFullUrl = new ButtonMenuItem { Command = cmdCopyFullUrl };
            miBrowseUrl = new ButtonMenuItem { Command = cmdBrowseUrl };

            cmdCopyFullUrl.Executed += miCopyFullUrl_Click;
            cmdBrowseUrl.Executed += miBrowseUrl_Click;

            // One helper is shared by the string columns. It receives the row-position function, a
            // live getter for MaxItemsToShow and the excess-text builder, so later changes to
            // MaxItemsToShow are seen without rebinding.
            var binderHelper = new CellBinderHelper<CrawledPageCounter, string>(GetRowNumberUpToMax,
                () => MaxItemsToShow, GetExcessText);

            var resourceType = typeof (SuggestionGrid);

            // Each column is stored in a field as it is added, so SetMandatoryColumns, cell
            // formatting and SetCountName can refer to it later. colUrl is the only column that
            // passes true as the CellBinder's third argument.
            grid.AddPickColumn<CrawledPageCounter>(colUriLeftPart = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colUriLeftPart",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.UriLeftPart, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 150
                },
                resourceType, true, false, false,
                x => x.UriLeftPart,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colUrl = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colUrl",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.Url, binderHelper, true).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 450
                },
                resourceType, true, false, true,
                x => x.Url,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colPath = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colPath",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.Path, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 350
                },
                resourceType, true, true, false,
                x => x.Path,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colPathDecoded = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colPathDecoded",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.PathDecoded, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 350
                },
                resourceType, true, true, false,
                x => x.PathDecoded,
                typeof (string));
            // Count binds its int directly and turns it into a string, so it does not go through
            // binderHelper. It is the only column registered with typeof(int) and centred text.
            grid.AddPickColumn<CrawledPageCounter>(colCount = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colCount",
                    DataCell = new TextBoxCell
                    {
                        Binding = Binding.Property<CrawledPageCounter, int>(r => r.Count).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Center
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 70
                },
                resourceType, true, true, true,
                x => x.Count, 
                typeof(int), 
                true,
                TextAlignment.Center);
            // This column and the three canonical columns coalesce null to an empty string before
            // binding, so missing values show as blank cells.
            grid.AddPickColumn<CrawledPageCounter>(colTitle = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colTitle",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.Title ?? string.Empty, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 400
                },
                resourceType, true, false, true,
                x => x.Title,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colCanonicalUrl = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colCanonicalUrl",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.CanonicalUrl ?? string.Empty, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 350
                },
                resourceType, true, false, true,
                x => x.CanonicalUrl,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colCanonicalPath = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colCanonicalPath",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.CanonicalPath ?? string.Empty, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 350
                },
                resourceType, true, false, false,
                x => x.CanonicalPath,
                typeof (string));
            grid.AddPickColumn<CrawledPageCounter>(colCanonicalPathDecoded = new GridColumnEx<CrawledPageCounter>
                {
                    Name = "colCanonicalPathDecoded",
                    DataCell = new TextBoxCell
                    {
                        Binding = new CellBinder<CrawledPageCounter, string>(r => r.CanonicalPathDecoded ?? string.Empty, binderHelper, false).GetBinding()
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 350
                },
                resourceType, true, false, false,
                x => x.CanonicalPathDecoded,
                typeof (string));


            grid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;
            grid.SelectionChanged += grid_SelectionChanged;

            btnTabularView.Click += btnTabularView_Click;
            btnExportToExcel.Click += btnExportToExcel_Click;
            btnExportToCvs.Click += btnExportToCvs_Click;

            // Called directly once so every label, tooltip and menu text is filled at
            // construction. The buttons, menu items and grid must already exist at this point.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // int.MaxValue means no cap. GetRowNumberUpToMax then returns 0 for every row, and the
            // cell-formatting and selection checks skip their cap logic.
            MaxItemsToShow = int.MaxValue;

            controller = new SuggestionGridController(this, false);

            grid.CellFormatting += grid_CellFormatting;
        }

        private string GetExcessText()
        {
            // The mask is formatted with the number of rows over the cap, and the licence hint is
            // appended. Example: 120 rows with MaxItemsToShow 100 gives the mask filled with 20.
            var mask = Strings.SuggestionGridP_ThereAreOtherPagesToSee;
            int numItemsToHide = grid.GetNumRows() - MaxItemsToShow;
            return string.Format(CultureInfo.CurrentCulture, mask, numItemsToHide) + " " +
                   Strings.SuggestionTree_PurcheseLicense2SeeMore;
        }

        private int GetRowNumberUpToMax(CrawledPageCounter page)
        {
            // Uncapped mode treats every row as position 0, which is always inside the limit.
            if (MaxItemsToShow == int.MaxValue) return 0;
            var lst = grid.DataStore as ICollection<CrawledPageCounter>;
            // Only the first MaxItemsToShow + 1 items are searched. Example with a cap of 100: the
            // row at index 50 gives 50, index 100 gives 100 (past the cap), and index 150 is not
            // found and gives -1. A DataStore that is not an ICollection<CrawledPageCounter> also
            // gives -1. Callers treat -1 or any value >= MaxItemsToShow as outside the cap.
            return lst == null ? -1 : lst.Take(MaxItemsToShow + 1).ToList().IndexOf(page);
        }
        
        private void grid_CellFormatting(object sender, GridCellFormatEventArgs e)
        {
            // Header cells (row -1) and cells without a column are left unformatted.
            if (e.Column == null || e.Row == -1) return;
            // Only colUrl cells are restyled, and only in capped mode, at rows that are at or past
            // the cap and are multiples of it. Example with a cap of 100: rows 100 and 200 turn
            // gray italic, but row 150 does not.
            if (MaxItemsToShow != int.MaxValue && e.Row >= MaxItemsToShow && e.Column == colUrl && e.Row%MaxItemsToShow == 0)
            {
                e.ForegroundColor = Colors.Gray;
                e.Font = new Font(e.Font.Family, e.Font.Size, FontStyle.Italic);
            }
        }

        public int MaxItemsToShow { get; set; }

        /// <summary>
        /// The controller is created in the constructor and can be replaced through the Controller
        /// property.
        /// </summary>
        private SuggestionGridController controller;

        /// <summary>
        /// This will handle the tabular view button click event
        /// </summary>
        private void btnTabularView_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DoOpenInTabularView();
        }

        /// <summary>
        /// This will handle the export to excel button click event
        /// </summary>
        private void btnExportToExcel_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.ExportToExcel();
        }

        /// <summary>
        /// This will handle the export to csv button click event
        /// </summary>
        private void btnExportToCvs_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.ExportToCsv();
        }

        public void SetMandatoryColumns(params SuggestionGridController.Column[] columns)
        {
            // A null or empty array leaves the grid's current mandatory columns unchanged.
            // Otherwise the new list replaces them, and a column passed twice is added twice.
            if(columns == null || columns.Length == 0) return;
            var lst = new List<object>();
            foreach (var item in columns)
            {
                switch (item)
                {
                    case SuggestionGridController.Column.UriLeftPart:
                        lst.Add(colUriLeftPart);
                        break;
                    case SuggestionGridController.Column.Url:
                        lst.Add(colUrl);
                        break;
                    case SuggestionGridController.Column.Path:
                        lst.Add(colPath);
                        break;
                    case SuggestionGridController.Column.PathDecoded:
                        lst.Add(colPathDecoded);
                        break;
                    case SuggestionGridController.Column.Title:
                        lst.Add(colTitle);
                        break;
                    case SuggestionGridController.Column.Count:
                        lst.Add(colCount);
                        break;
                    case SuggestionGridController.Column.CanonicalUrl:
                        lst.Add(colCanonicalUrl);
                        break;
                    case SuggestionGridController.Column.CanonicalPath:
                        lst.Add(colCanonicalPath);
                        break;
                    case SuggestionGridController.Column.CanonicalPathDecoded:
                        lst.Add(colCanonicalPathDecoded);
                        break;
                }
            }

            grid.MandatoryColumns = lst;
        }

        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // The menu is rebuilt on every right-click. The grid's own items come first, and null
            // entries become separators.
            contextMenu.Items.Clear();

            foreach (var menuItem in grid.GetContextMenuItems())
            {
                if(menuItem == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(menuItem);
            }

            var item = grid.GetSelectedItem<CrawledPageCounter>();
            // With no selected row, or with a page that is null or past the cap, the method
            // returns before Show, so no menu appears at all.
            if (item == null) return;
            var page = item.Page;

            if (page != null && MaxItemsToShow != int.MaxValue)
            {
                int row = GetRowNumberUpToMax(item);
                if(row == -1 || row >= MaxItemsToShow) page = null;
            }

            if (page == null) return;

            // ChoseMenuItemsForPage ignores its argument and returns the same two shared items
            // each time. They can be re-added here only because Items was cleared above.
            var lst = ChoseMenuItemsForPage(page);
            if (lst.Count > 0)
            {
                contextMenu.Items.AddSeparator();
                foreach (var lstItem in lst)
                {
                    if (lstItem == null)
                        contextMenu.Items.AddSeparator();
                    else
                        contextMenu.Items.Add(lstItem);
                }
            }

            contextMenu.Show(this);

        }

        private List<MenuItem> ChoseMenuItemsForPage(CrawledPage item)
        {
            return new List<MenuItem>{miCopyFullUrl, miBrowseUrl};
        }

        private ButtonMenuItem miCopyFullUrl;
        private ButtonMenuItem miBrowseUrl;

        private Command cmdCopyFullUrl;
        private Command cmdBrowseUrl;

        private ContextMenu contextMenu;

        
        GridColumnEx colUriLeftPart;
        GridColumnEx colUrl;
        GridColumnEx colPath;
        GridColumnEx colPathDecoded;
        GridColumnEx colCount;
        GridColumnEx colTitle;
        GridColumnEx colCanonicalUrl;
        GridColumnEx colCanonicalPath;
        GridColumnEx colCanonicalPathDecoded;
        

        /// <summary>
        /// Set only while SortableBind selects the first row, so that automatic selection does not
        /// reach the controller through grid_SelectionChanged.
        /// </summary>
        private bool ignoreSelection;

        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // The strings come from the resources tied to the SuggestionGrid type and are looked
            // up under their resource names.
            var res = new ComponentResourceManager(typeof(SuggestionGrid));
            tsLblCriteria.Text = res.GetString("tsLblCriteria.Text");

            miCopyFullUrl.Text = cmdCopyFullUrl.MenuText = res.GetString("miCopyFullUrl.Text");
            miBrowseUrl.Text = cmdBrowseUrl.MenuText = res.GetString("miBrowseUrl.Text");

            btnTabularView.ToolTip = res.GetString("tsBtnTabularView.ToolTipText");
            btnExportToExcel.ToolTip = res.GetString("tsBtnExportToExcel.ToolTipText");
            btnExportToCvs.ToolTip = res.GetString("tsBtnExportToCvs.ToolTipText");

            // Each row is reloaded so that bound cell text is produced again after the strings
            // change. DataStore.Count() enumerates the store to get the row count.
            if (grid.DataStore != null)
                for (int i = 0, n = grid.DataStore.Count(); i < n; i++)
                {
                    grid.ReloadData(i);
                }

            if (Platform.IsMac)
            {
                grid.ShowHeader = false;
                grid.ShowHeader = true;
            }
        }

        private void miCopyFullUrl_Click(object sender, EventArgs e)
        {
            controller.CopyFullUrl();
        }

        private void miBrowseUrl_Click(object sender, EventArgs e)
        {
            // The panel's native handle is passed along with the browse request.
            controller.BrowseUrl(NativeHandle);
        }

        public void SortableBind(List<CrawledPageCounter> list, ExportContext context)
        {
            // The list is bound first. A null or empty list skips selection, so nothing is
            // selected and the controller gets no notification.
            grid.SortableBind(list, context);
            if (list != null && list.Count > 0)
            {
                // The flag is cleared only if SelectRow returns normally.
                ignoreSelection = true;
                grid.SelectRow(0);
                ignoreSelection = false;
            }
        }

        private TextBox txtCriteria;
        private Label tsLblCriteria;
        private TextBox txtCount;
        private Label lblDescr;

        DataGridViewEx.DataGridViewExView grid;

        public void SetTxtCount(string cntTxt)
        {
            // The update goes through SafeEtoGui.SafePost rather than setting the TextBox
            // directly, so the controller can call this from any thread. The same holds for the
            // two setters below.
            SafeEtoGui.SafePost(() =>
            {
                txtCount.Text = cntTxt;
            });
        }

        public void SetDescription(string descr)
        {
            SafeEtoGui.SafePost(() =>
            {
                // The description always gets a trailing colon, e.g. "Pages" is shown as "Pages:".
                lblDescr.Text = descr + ":";
            });
        }

        public void SetCriteriaFields(string mask, int limit)
        {
            SafeEtoGui.SafePost(() =>
            {
                // The mask is filled with the limit in the current culture, e.g. a mask of "Top
                // {0}" with 50 gives "Top 50".
                txtCriteria.Text = string.Format(CultureInfo.CurrentCulture, mask, limit);
            });
        }

        public void BindExportButtons(string text, CrawlingSession crawlSession, int totPages)
        {

        }

        public string CountName { get; set; }
        /// <summary>
        /// CountName must be assigned before this call; otherwise the Count header gets whatever
        /// value CountName has at the time.
        /// </summary>
        public void SetCountName()
        {
            colCount.HeaderText = CountName;
        }


        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes made by SortableBind are not reported.
            if (ignoreSelection) return;
            
            CrawledPage page = null;

            var res = grid.GetSelectedItem<CrawledPageCounter>();
            if (res != null) page = res.Page;

            // A selected row past the cap is reported as a null page, as is having no selection,
            // so the controller sees it as nothing selected.
            if (page != null && MaxItemsToShow != int.MaxValue)
            {
                int row = GetRowNumberUpToMax(res);
                if(row == -1 || row >= MaxItemsToShow) page = null;
            }

            // The controller is notified on every selection change it is not shielded from, even
            // when the page is null.
            controller.OnPageNodeSelected(sender,
                new CrawledPageEventArgs(page, null));
        }

        public CrawledPage GetSelectedPage()
        {
            var item = grid.GetSelectedItem<CrawledPageCounter>();
            // Unlike selection and context-menu handling, this method applies no MaxItemsToShow
            // check.
            return item == null ? null : item.Page;
        }

        public void CopyToClipboard(string text)
        {
            // Creating an Eto Clipboard and setting its Text puts the text on the system
            // clipboard; the object itself is not kept.
            new Clipboard { Text = text };
        }

        public System.Collections.IList GetCrawledPages()
        {
            // This is a direct cast, so a null DataStore returns null and a store that is not an
            // IList throws InvalidCastException.
            return (System.Collections.IList) grid.DataStore;
        }

        public void ShowMessageNoMuchToExport()
        {
            // The message box is built inside a lambda and handed to
            // EtoApp.Instance.ShowMessageBox, which decides how it is shown.
            EtoApp.Instance.ShowMessageBox(
                () => MessageBox.Show(this, Strings.MessageNoMuchToExport, Strings.OpenInTabularView));
        }

        public IDataGridViewExView GetDataGridViewExView()
        {
            return grid;
        }

        public void CloseForm()
        { 
        }

        public void DisposeForm()
        {
            // The IsDisposed check makes repeated calls harmless.
            if (!IsDisposed) Dispose();
        }

        public bool IsFormDisposed
        {
            get { return IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        public IController Controller
        {
            get { return controller; }
            // Assigning a controller of any other type throws InvalidCastException.
            set { controller = (SuggestionGridController)value; }
        }

        public ITabForm TabForm { get; set; }

        /// <summary>
        /// Builds two rows: a horizontal bar with the criteria and count fields followed by the
        /// three buttons, and below it the grid, stretched and expanded so it fills the remaining
        /// height. The label, text box, button and grid fields are assigned here and used by the
        /// constructor right after this returns.
        /// </summary>
        private void InitializeComponent()
        {
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(tsLblCriteria = new Label(), false),

                            new StackLayoutItem(txtCriteria = new TextBox { ReadOnly = true, Width = 150, TextAlignment = TextAlignment.Center}, false),
                            
                            new StackLayoutItem(lblDescr = new Label(), false),

                            new StackLayoutItem(txtCount = new TextBox { ReadOnly = true, Width = 130, TextAlignment = TextAlignment.Center}, false),

                            (StackLayoutItem)null,

                            new StackLayoutItem(btnTabularView = new CustomImageLinkButton { ImageActive = bmpTabularView,
                                BackgroundColorActive = Eto.Drawing.Color.FromRgb(0xC5D6FF),
                                BackgroundColorPassive = SystemColors.Control,
                                Padding = 3,
                                Width = 22,
                                Height = 22
                            }, false),

                            new StackLayoutItem(btnExportToExcel = new CustomImageLinkButton { ImageActive = bmpExportToExcel, 
                                BackgroundColorActive = Eto.Drawing.Color.FromRgb(0xC5D6FF),
                                BackgroundColorPassive = SystemColors.Control,
                                Padding = 3,
                                Width = 22,
                                Height = 22
                            }, false),

                            new StackLayoutItem(btnExportToCvs = new CustomImageLinkButton { ImageActive = bmpExportToCvs, 
                                BackgroundColorActive = Eto.Drawing.Color.FromRgb(0xC5D6FF),
                                BackgroundColorPassive = SystemColors.Control,
                                Padding = 3,
                                Width = 22,
                                Height = 22
                            }, false),
                        }
                    }, false),
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,

                        Items =
                        {
                            new StackLayoutItem(grid = new DataGridViewExView(), VerticalAlignment.Stretch, true)
                        }
                    }, VerticalAlignment.Stretch, true)
                }
            };
        }

        private CustomImageLinkButton btnTabularView;
        private CustomImageLinkButton btnExportToExcel;
        private CustomImageLinkButton btnExportToCvs;

        /// <summary>
        /// These are set in the constructor before InitializeComponent reads them as button images.
        /// </summary>
        private Bitmap bmpTabularView;
        private Bitmap bmpExportToExcel;
        private Bitmap bmpExportToCvs;
    }
}
