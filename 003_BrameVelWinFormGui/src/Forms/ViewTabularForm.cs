/*
 * Shows crawled pages as rows of a read-only grid in a tab and forwards most user actions to a
 * ViewTabularFormController, created in the constructor right after the designer controls exist.
 * Binding pages makes the grid raise RowsAdded, which fills a map from page key to grid row; later
 * path-based selection and lookup read only that map. Cell formatting ignores most bound values
 * and draws text, icons and row colour from the bound CrawledPage itself. A right-click first
 * moves the current cell and then shows only the menu items the controller chooses for that page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrameVel.BL.SearchStuff;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Properties;

namespace BrameVel.WinFormGui.Forms
{
/// <summary>
/// Form representing tabular view
/// </summary>
public partial class ViewTabularForm : TabFormView, IViewTabularFormView, ICloseView
{
    #region Controls

    /// <summary>
    /// Created in the constructor and also handed to the base Controller property; the event
    /// handlers below forward to this same instance.
    /// </summary>
    private ViewTabularFormController controller;

    private DataGridViewTextBoxColumn colAuthority;
    private DataGridViewTextBoxColumn colBytes;
    private DataGridViewTextBoxColumn colCanonicalPath;
    private DataGridViewTextBoxColumn colCanonicalPathDecoded;
    private DataGridViewTextBoxColumn colCanonicalUrl;
    private DataGridViewTextBoxColumn colCharacterSet;
    /// <summary>
    /// Owns the context menu strip, which the designer creates with this container; disposing the
    /// container in Dispose releases it.
    /// </summary>
    private IContainer components;
    private DataGridViewTextBoxColumn colContentLength;
    private DataGridViewTextBoxColumn colContentType;
    private DataGridViewTextBoxColumn colCrawlingDepth;
    private DataGridViewTextBoxColumn colCrawlingProgressive;
    private DataGridViewTextBoxColumn colCrawlStatus;
    private DataGridViewTextBoxColumn colFetchDate;
    private DataGridViewTextBoxColumn colFetchTime;
    private DataGridViewTextBoxColumn colFirstH1;
    private DataGridViewImageColumn colFollow;
    private DataGridViewTextBoxColumn colH1Nr;
    private DataGridViewImageColumn colIcon;
    private DataGridViewImageColumn colIndex;
    private DataGridViewTextBoxColumn colLocation;
    private DataGridViewTextBoxColumn colLocationDecoded;
    private DataGridViewTextBoxColumn colMetaDescription;
    private DataGridViewTextBoxColumn colMetaKeywords;
    private DataGridViewTextBoxColumn colMetaRefresh;
    private DataGridViewTextBoxColumn colMetaRobots;
    private DataGridViewTextBoxColumn colMetaUARobots;
    private DataGridViewImageColumn colPageType;
    private DataGridViewTextBoxColumn colPath;
    private DataGridViewTextBoxColumn colPathDecoded;
    private DataGridViewTextBoxColumn colReferrerPath;
    private DataGridViewTextBoxColumn colReferrerPathDecoded;
    private DataGridViewTextBoxColumn colStatusCode;
    private DataGridViewTextBoxColumn colStatusCodeInt;
    private DataGridViewTextBoxColumn colTitle;
    private DataGridViewTextBoxColumn colTTFB;
    private DataGridViewImageColumn colTruncated;
    private DataGridViewTextBoxColumn colUriLeftPart;
    private DataGridViewTextBoxColumn colUrl;
    private DataGridViewTextBoxColumn colXRobotsTag;
    private DataGridViewTextBoxColumn colXRobotsUATag;
    private DataGridViewEx dataGrid;
    private Button btnFind;
    private SessionHeadDescriptor sessionHeadDescriptor;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem miGoToReferrer;
    private ToolStripMenuItem miCopyFullUrl;
    private ToolStripMenuItem miBrowseUrl;
    private ToolStripMenuItem miTakeScreenshot;
    private ToolStripMenuItem miScreenshotHistory;
    private Legend legend;
    private ToolStripMenuItem miFindReferrerLink;
    private ViewSwitcher viewSwitcher;
    private ToolStripMenuItem miFindPagesLinkingToURL;
    private ToolStripMenuItem miFindAllLinksToURL;
    private ToolStrip tsTools;
    private ToolStripLabel tsLblFilter;
    private ToolStripTextBox tsTxtFilter;
    private ToolStripSeparator tsSepFilter;
    private ToolStripButton tsbtnExportToExcel;
    private ToolStripButton tsBtnExportToCvs;
    private ToolStripButton tsBtnExportToSitemap;
    private ToolStripButton tsBtnAddSA;
    private ToolStripButton tsBtnAddMoz;
    private ToolStripSeparator tsSepAdd;
    private ToolStripButton tsBtnAddBwt;
    private ToolStripButton tsBtnShowHideColumns;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton tsBtnFindValueInGrid;

    /// <summary>
    /// Maps SiteTreeController.GetPageKey of each bound page to its grid row, filled only by
    /// dataGrid_RowsAdded; a later row with the same key replaces the earlier entry, and keys
    /// compare culture-invariantly and case-sensitively.
    /// </summary>
    private Dictionary<string, DataGridViewRow> pageRows = new Dictionary<string, DataGridViewRow>(StringComparer.InvariantCulture);

    #endregion

    #region Images

    /// <summary>
    /// A blank 16x16 bitmap for image cells that have nothing to show, so they display empty space
    /// instead of a null value.
    /// </summary>
    private static readonly Image emptyImage = new Bitmap(16, 16);
    /// <summary>
    /// Static, so every tabular view shares these icons.
    /// </summary>
    private static readonly Image iconNeutralOK = Images.ImgResources._112_Tick_Grey_16x16_72;
    private static Image noEntryImage = Images.ImgResources.no_entry_16;
    private static Image grayedX = Images.ImgResources.delete_16x_Disabled;

    #endregion

    /// <summary>
    /// ctor
    /// </summary>
    public ViewTabularForm()
    {
        // Must run first: the lines below use colUrl, colTitle, colStatusCode and dataGrid, which
        // are null until the designer code creates them.
        InitializeComponent();

        controller = new ViewTabularFormController(this);
        Controller = controller;

        // Without this, binding would add a column for each public CrawledPage property; the
        // designer columns find their data through DataPropertyName instead.
        dataGrid.AutoGenerateColumns = false;

        // Replaces the null that the designer assigns with the URL, title and status-text columns.
        dataGrid.MandatoryColumns = new List<object> { colUrl, colTitle, colStatusCode };

        // At design time the filter items stay as the designer left them; at run time they stay
        // hidden until LoadUIOnDataReady shows them.
        if (!DesignMode)
        {
            SetSubsetDetailsVisibility(false);
        }

        // A sort also leaves the first row selected, so the selection is cleared here as well.
        dataGrid.Sorted += dataGrid_Sorted;

        dataGrid.DataBindingComplete += (sender, e) =>
        {
            // This is needed to clear the grid selection, sorting the list keeps selecting the first item
            dataGrid.ClearSelection();
        };

        // Formatting draws icons and status text from the page, and RowsAdded keeps pageRows up to
        // date.
        dataGrid.CellFormatting += dataGrid_CellFormatting;
        dataGrid.RowsAdded += dataGrid_RowsAdded;

        // Tells the grid how to turn a bound row item into its full page URI.
        dataGrid.Controller.UrlProvider = new DataGridViewUrlProvider<CrawledPage>(x => x.GetPageFullUri());

        // just for the "Add data" buttons
        dataGrid.Controller.IsUrlEligibleForMozFunc = EligibleForMozscapeData;

        Icon = Resources.TableHS_icon;
    }

    #region Customizing the grid

    /// <summary>
    /// Returns the grid's columns to their default layout through the shared helper.
    /// </summary>
    public void GridReset()
    {
        GridCustomizationHelper.Reset(dataGrid);
    }

    /// <summary>
    /// Applies any stored column layout; the string keys this grid's stored settings apart from
    /// other grids.
    /// </summary>
    public void GridInit()
    {
        GridCustomizationHelper.Init(this, dataGrid, "ViewTabularFormGrid");
    }

    #endregion

    /// <summary>
    /// Indexes each added row that is bound to a CrawledPage; e.g. RowIndex 10 with RowCount 3
    /// visits rows 10, 11 and 12, and rows without a CrawledPage are skipped.
    /// </summary>
    private void dataGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
        for (var i = e.RowIndex; i < e.RowCount + e.RowIndex; i++)
        {
            var row = dataGrid.Rows[i];
            var page = row.DataBoundItem as CrawledPage;
            if (page != null)
            {
                var name = SiteTreeController.GetPageKey(page);
                pageRows[name] = row;
            }
        }
    }

    #region IViewTabularFormView Members

    /// <summary>
    /// Passes the site value on to the grid for its search-data actions.
    /// </summary>
    public void SetPreferredSiteProperty(string baseUri)
    {
        dataGrid.GwtPreferredSiteProperty = baseUri;
    }

    public override bool ShouldIBeActivated(object parameter)
    {
        return controller.ShouldIBeActivated(parameter);
    }

    #endregion

    /// <summary>
    /// The base Load handling runs before the controller starts its own load work.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        controller.MyOnLoad();
    }


    public void SetViewSwitcherVisibility(bool visible)
    {
        SafeGui.SetVisible(viewSwitcher, visible);
    }
    /// <summary>
    /// The controller is stopped before the base view aborts.
    /// </summary>
    public override void Abort()
    {
        controller.Abort();
        base.Abort();
    }
    /// <summary>
    /// The filter label, filter text and their separator are always shown or hidden together.
    /// </summary>
    private void SetSubsetDetailsVisibility(bool visible)
    {
        SafeGui.SetToolStripItemVisible(tsTools, tsLblFilter, visible);
        SafeGui.SetToolStripItemVisible(tsTools, tsTxtFilter, visible);
        SafeGui.SetToolStripItemVisible(tsTools, tsSepFilter, visible);
    }
    /// <summary>
    /// Binding adds rows, and that in turn fills pageRows through dataGrid_RowsAdded.
    /// </summary>
    public void GridSortableBind(ICollection<CrawledPage> pagesList, DataGridViewExStuff.ExportContext context)
    {
        dataGrid.SortableBind(pagesList, context);
    }

    /// <summary>
    /// Shows or hides the filter items and puts the filter text in the read-only filter box.
    /// </summary>
    public void LoadUIOnDataReady(bool visible, string flt)
    {
        SetSubsetDetailsVisibility(visible);
        SafeGui.SetToolStripItemText(tsTools, tsTxtFilter, flt);
    }
    /// <summary>
    /// Clears the selection that sorting leaves on the first row.
    /// </summary>
    private void dataGrid_Sorted(object sender, EventArgs e)
    {
        dataGrid.ClearSelection();
    }
    /// <summary>
    /// Row index -1 is the header row and has no page; rows bound to something other than a
    /// CrawledPage keep their default formatting.
    /// </summary>
    private void dataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        if (e.RowIndex == -1)
        {
            return;
        }
        var row = dataGrid.Rows[e.RowIndex];
        var page = row.DataBoundItem as CrawledPage;
        if (page == null)
        {
            return;
        }
        // The status text comes from page.StatusCode, not from the cell value; a negative code
        // shows as empty, while e.g. 404 shows the helper's text for 404.
        if (e.ColumnIndex == colStatusCode.Index && e.Value != null)
        {
            if (e.Value == null)
            {
                e.Value = string.Empty;
            }
            else
            {
                var statusCode = page.StatusCode;
                e.Value = (int)statusCode >= 0 ? StatusCodeGuiHelper.GetStatusCodeText(statusCode) : string.Empty;
            }
            e.FormattingApplied = true;
        }
        else if (e.ColumnIndex == colIcon.Index && e.Value != null)
        {
            // The image comes from the whole page, and the tooltip shows the full status text,
            // except that negative codes show page.CrawlStatus instead.
            var statusCode = page.StatusCode;
            var cell = row.Cells[colIcon.Index] as DataGridViewImageCell;

            cell.ToolTipText = StatusCodeGuiHelper.GetStatusCodeTextFullEx(statusCode);
            e.Value = StatusCodeGuiHelper.GetBitmap(page);
            if ((int)statusCode < 0)
            {
                cell.ToolTipText = page.CrawlStatus;
            }
            e.FormattingApplied = true;
        }
        else if (e.ColumnIndex == colPageType.Index)
        {
            e.Value = PageTypeHelper.GetBitmap(page.PageType);
            e.FormattingApplied = true;
        }
        else if (e.ColumnIndex == colIndex.Index || e.ColumnIndex == colFollow.Index)
        {
            // Both columns read a nullable bool: null gives the blank image, true the grey tick
            // and false the no-entry icon.
            bool? index = e.ColumnIndex == colIndex.Index ? page.Index : page.Follow;
            if (index == null)
            {
                e.Value = emptyImage;
            }
            else
            {
                var img = index.Value ? iconNeutralOK : noEntryImage;
                e.Value = img;
            }
            e.FormattingApplied = true;
        }
        else if (e.ColumnIndex == colTruncated.Index)
        {
            // Truncated pages show the greyed X and all others the blank image.
            e.Value = page.Truncated ? grayedX : emptyImage;
            e.FormattingApplied = true;
        }
        // Runs for every column of the row, including those not handled above; Transparent means
        // the helper has no colour, so the default stays.
        var color = StatusCodeGuiHelper.GetWinTextColor(page);
        if (color != Color.Transparent)
        {
            e.CellStyle.ForeColor = color;
        }
    }

    /// <summary>
    /// Fires whenever the current cell changes, including when SelectNodeByPagePath or a
    /// right-click sets CurrentCell, so the controller always sees the new page.
    /// </summary>
    private void dataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
        controller.PageSelected();
    }

    /// <summary>
    /// Returns the page related to currently selected grid's row
    /// </summary>
    /// <returns></returns>
    public CrawledPage GetSelectedPage()
    {
        // An empty grid has no current row, so null is returned; a row bound to something other
        // than a CrawledPage also yields null.
        if (dataGrid.CurrentRow == null)
        {
            return null;
        }
        return dataGrid.CurrentRow.DataBoundItem as CrawledPage;
    }

    /// <summary>
    /// Gets currently selected node by page path.
    /// </summary>
    /// <param name="pagePath">Page path</param>
    public void SelectNodeByPagePath(string pagePath)
    {
        // A path not in pageRows leaves the grid untouched. Otherwise the row is selected and the
        // first visible cell by collection index becomes current, since the grid refuses a hidden
        // cell as current; e.g. with cells 0 and 1 hidden, index ends at 2. If no cell is visible,
        // only the selection changes.
        if (pageRows.TryGetValue(pagePath, out DataGridViewRow row))
        {
            dataGrid.ClearSelection();
            row.Selected = true;

            bool found = false;
            DataGridViewCellCollection cells = row.Cells;
            int index = 0;
            while (!found && index < cells.Count)
            {
                found = row.Cells[index].Visible;
                if (!found)
                {
                    index++;
                }
            }
            if (found)
            {
                dataGrid.CurrentCell = row.Cells[index];
            }
        }
    }

    /// <summary>
    /// Gets a page by page path.
    /// </summary>
    /// <param name="pagePath">Page path</param>
    /// <returns>Crawled page</returns>
    public CrawledPage GetPageByPagePath(string pagePath)
    {
        // Returns null when the path was never indexed from a bound row.
        if (pageRows.TryGetValue(pagePath, out DataGridViewRow row))
        {
            return row.DataBoundItem as CrawledPage;
        }
        return null;
    }

    /// <summary>
    /// The controller drives the search and then calls back into GetFindPageDialogOutputs.
    /// </summary>
    private void btnFind_Click(object sender, EventArgs e)
    {
        controller.DoFind();
    }

    /// <summary>
    /// Both ref arguments keep their incoming values unless the dialog closes with OK; the dialog
    /// is owned by the containing form and disposed on exit.
    /// </summary>
    public void GetFindPageDialogOutputs(ICollection<CrawledPage> pagesList, ref ICollection<CrawledPage> resList, ref SearchPageCriteria searchCriteria)
    {
        using (var findPageDialog = new FindPageDialog())
        {
            var findPageController = findPageDialog.Controller;
            findPageController.InitialList = pagesList;
            if (findPageDialog.ShowDialog(FindForm()) == DialogResult.OK)
            {
                resList = findPageController.ResultList;
                searchCriteria = findPageController.SearchCriteria;
            }
        }
    }
    private void miGoToReferrer_Click(object sender, EventArgs e)
    {
        controller.GoToReferrer();
    }

    private void miCopyFullUrl_Click(object sender, EventArgs e)
    {
        controller.CopyFullUrl();
    }

    private void miBrowseUrl_Click(object sender, EventArgs e)
    {
        // The form's handle is passed so the controller can tie the browse action to this window.
        controller.BrowseUrl(Handle);
    }

    private void miTakeScreenshot_Click(object sender, EventArgs e)
    {
        // Handled here rather than by the controller; with no page selected nothing happens.
        var page = GetSelectedPage();
        if (page == null)
        {
            return;
        }
        var pageUri = page.GetPageFullUri();
        using (var form = new ShotTakerDialog())
        {
            form.SetUri(pageUri);
            form.ShowDialog(this);
        }
    }

    private void miScreenshotHistory_Click(object sender, EventArgs e)
    {
        controller.ScreenshotHistory();
    }
    private void miFindPagesLinkingToURL_Click(object sender, EventArgs e)
    {
        controller.FindPagesLinkingToURL();
    }

    private void miFindAllLinksToURL_Click(object sender, EventArgs e)
    {
        controller.FindAllLinksToURL();
    }

    private void miFindReferrer_Click(object sender, EventArgs e)
    {
        controller.FindReferrer();
    }

    /// <summary>
    /// Converts the controller's menu item list into this form's ToolStrip items, in the same
    /// order.
    /// </summary>
    private List<ToolStripItem> GetPlatformSpecificMenuItemList(List<SiteTreeController.ContextMenuItem> menuItemList)
    {
        List<ToolStripItem> output = new List<ToolStripItem>();
        foreach (SiteTreeController.ContextMenuItem itemEnum in menuItemList)
        {
            output.Add(GetPlatformSpecificMenuItem(itemEnum));
        }
        return output;
    }

    /// <summary>
    /// Each enum value maps to one designer menu item; a value with no case throws, so a new
    /// ContextMenuItem needs a case here.
    /// </summary>
    private ToolStripItem GetPlatformSpecificMenuItem(SiteTreeController.ContextMenuItem itemEnum)
    {
        switch (itemEnum)
        {
            case SiteTreeController.ContextMenuItem.GoToReferrer:
                return miGoToReferrer;
            case SiteTreeController.ContextMenuItem.CopyFullUrl:
                return miCopyFullUrl;
            case SiteTreeController.ContextMenuItem.BrowseUrl:
                return miBrowseUrl;
            case SiteTreeController.ContextMenuItem.TakeScreenshot:
                return miTakeScreenshot;
            case SiteTreeController.ContextMenuItem.ScreenshotHistory:
                return miScreenshotHistory;
            case SiteTreeController.ContextMenuItem.FindPagesLinkingToURL:
                return miFindPagesLinkingToURL;
            case SiteTreeController.ContextMenuItem.FindAllLinksToURL:
                return miFindAllLinksToURL;
            case SiteTreeController.ContextMenuItem.FindReferrerLink:
                return miFindReferrerLink;
            default:
                throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Menu item for SiteTreeController.ContextMenuItem.{0} is not implemented in WinForms version of Tabular View", itemEnum));
        }
    }

    private void dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
        // Header clicks arrive with index -1 and have no page.
        if (e.ColumnIndex < 0 || e.RowIndex < 0)
        {
            // click on column header or on row header
            return;
        }

        // Only the right button opens the page menu; other buttons keep the grid's default
        // handling.
        if (e.Button == MouseButtons.Right)
        {
            SetCellContextMenu(e, dataGrid, contextMenuStrip);
        }
    }

    protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
    {
        // Moving the current cell first raises CellEnter, so the controller already sees the
        // right-clicked page when it picks the menu items.
        grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

        // Unbound columns get the new current cell but no menu.
        if (!grid.Columns[e.ColumnIndex].IsDataBound)
        {
            return;
        }

        var page = grid.Rows[e.RowIndex]
            .DataBoundItem as CrawledPage;
        if (page == null)
        {
            return;
        }

        // The controller chooses which actions apply to this page; the rest of the menu items are
        // hidden.
        List<SiteTreeController.ContextMenuItem> menuList = controller.ChooseMenuItemsForPage(page);

        // convert a cross-platform MenuItemList to a Windows-specific menu item list
        List<ToolStripItem> got = GetPlatformSpecificMenuItemList(menuList);

        // set visibility
        SiteTree.SetMenuItemsVisibility(contextMenu, got);

        // e.X and e.Y are relative to the cell, so the cell's origin is added; e.g. a cell at
        // (120, 40) clicked at (5, 8) shows the menu at (125, 48) in grid coordinates.
        Rectangle r = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
        System.Drawing.Point point = new Point(r.Left + e.X, r.Top + e.Y);
        contextMenu.Show(grid, point);
    }

    #region "Add xxx Data" related methods
    /// <summary>
    /// The grid performs the data merge; eligibility for the Mozscape button comes from the
    /// function set in the constructor.
    /// </summary>
    private void tsBtnAddSA_Click(object sender, EventArgs e)
    {
        dataGrid.AddGSearchAnalyticsData();
    }

    private void tsBtnAddBwt_Click(object sender, EventArgs e)
    {
        dataGrid.AddBwtData();
    }

    private void tsBtnAddMoz_Click(object sender, EventArgs e)
    {
        dataGrid.AddMozscapeData();
    }
    #endregion

    #region "Export to xxx" methods
    /// <summary>
    /// Both exports run inside the grid; the sitemap export goes through the controller, which asks
    /// for options and pages.
    /// </summary>
    private void btnExportToExcel_Click(object sender, EventArgs e)
    {
        dataGrid.ExportToExcel();
    }

    private void btnExportToCvs_Click(object sender, EventArgs e)
    {
        dataGrid.ExportToCsv();
    }

    private void btnExportToSitemap_Click(object sender, EventArgs e)
    {
        controller.ExportToSitemap();
    }
    #endregion

    /// <summary>
    /// Opens the application's shared column picker for this grid.
    /// </summary>
    private void tsBtnShowHideColumns_Click(object sender, EventArgs e)
    {
        TheApp.Instance.ShowGridColumnsPicker(dataGrid);
    }

    private void tsBtnFindValueInGrid_Click(object sender, EventArgs e)
    {
        dataGrid.ShowFindInGridDialog();
    }

    /// <summary>
    /// Gets the sitemap options the user specified in the gui.
    /// </summary>
    public XmlSitemapExportOptions GetSitemapExportOptions()
    {
        // Stays null when the dialog is cancelled, so callers get null for "no export".
        XmlSitemapExportOptions result = null;

        using (SitemapOptionsDialog optDlg = new SitemapOptionsDialog())
        {
            var dlgController = new SitemapOptionsDialogController(optDlg);

            // Enables the options to skip non-200 pages and noindex pages in this dialog.
            dlgController.ShowSkipNon200Option(true);
            dlgController.ShowSkipNoIndexOption(true);

            if (optDlg.ShowDialog(this) == DialogResult.OK)
            {
                result = dlgController.GetSitemapOptions();
            }
        }
        return result;
    }

    /// <summary>
    /// Any item that is not a CrawledPage reaches the controller check as null.
    /// </summary>
    private bool EligibleForMozscapeData(object item)
        => ViewTabularFormController.IsEligibleForMozscapeData(item as CrawledPage);

    /// <summary>
    /// These accessors let the controller reach the child controls only through their interfaces.
    /// </summary>
    public ISessionHeadDescriptorView GetSessionHeadDescriptorView()
        => sessionHeadDescriptor;

    public IViewSwitcher GetViewSwitcherView()
        => viewSwitcher;

    public IDataGridViewExView GetDataGridViewExView()
        => dataGrid;

    /// <summary>
    /// Writes the given pages using the chosen options, with this form as the owner of any UI.
    /// </summary>
    public void ExportToSitemap(List<CrawledPage> pages, XmlSitemapExportOptions expOpt)
    {
        SitemapCreateController.ExportToSitemap(pages, expOpt, this, CommonUIHelper.Instance);
    }

    public void CopyToClipboard(string text)
    {
        // Uses this form as the owner for the clipboard call.
        SafeClipboard.SetText(this, text);
    }

    public void CloseForm()
    {
        // this is a tab, only a view, no need to "close"
    }

    public void DisposeForm()
    {
        // nothing here
    }

    public bool IsFormDisposed => this.IsDisposed;

    /// <summary>
    /// Always false in this view.
    /// </summary>
    public bool IsSomethingDisposed()
    {
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing the container also disposes the context menu registered with it; setting it to
        // null makes a repeated Dispose skip this step.
        if (disposing && components != null)
        {
            components.Dispose();
            components = null;
        }
        base.Dispose(disposing);
    }
}
}
