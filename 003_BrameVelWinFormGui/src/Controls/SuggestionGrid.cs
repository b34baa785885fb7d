/*
 * A user control that shows CrawledPageCounter rows in a read-only grid, with a toolbar and a
 * right-click menu. It passes row selection, menu clicks, tabular view and exports to a
 * SuggestionGridController built in the constructor. The controller works back through this
 * control's view methods, such as SetTxtCount, SetCriteriaFields, CopyToClipboard and
 * GetCrawledPages. MaxItemsToShow caps the usable rows: rows at or past the cap are blanked when
 * drawn and report no page when entered. The control subscribes to the app-wide LanguageChanged
 * event and unsubscribes in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Folder;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using IController = BrameVel.WinFormGui.Forms.IController;

namespace BrameVel.WinFormGui.Controls
{
    public partial class SuggestionGrid : UserControl, IView, ISuggestionGridView
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates the grid that gets the
        /// CellFormatting handler. MaxItemsToShow left at int.MaxValue means no cap.
        /// </summary>
        public SuggestionGrid()
        {
            InitializeComponent();
            MaxItemsToShow = int.MaxValue;

            // DesignMode is not yet set while a constructor runs, so the license manager usage
            // mode is checked as well.
            var isDesignTime = DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            controller = new SuggestionGridController(this, isDesignTime);

            grid.CellFormatting += grid_CellFormatting;

            // The handler is attached to a long-lived app instance. Dispose removes it so the
            // instance does not keep this control referenced.
            TheApp.Instance.LanguageChanged += Instance_LanguageChanged;
        }

        /// <summary>
        /// Header cells (index -1) keep their normal formatting. With a cap, every cell at or past
        /// it is blanked, except the Url cell of rows whose index is a multiple of the cap. Those
        /// cells show a gray italic notice counting the hidden rows. For example, with a cap of 50
        /// and 120 rows, rows 50 to 119 are blank, and rows 50 and 100 both show the notice with 70
        /// (120 - 50).
        /// </summary>
        void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            if (MaxItemsToShow != int.MaxValue
                && e.RowIndex >= MaxItemsToShow)
            {
                e.Value = string.Empty;

                if (e.ColumnIndex == colUrl.Index
                    && e.RowIndex % MaxItemsToShow == 0)
                {
                    var msg = Strings.SuggestionGridP_ThereAreOtherPagesToSee;
                    var number = grid.RowCount - MaxItemsToShow;
                    var value = string.Format(System.Globalization.CultureInfo.CurrentCulture, msg, number)
                      + " "
                      + Strings.SuggestionTree_PurcheseLicense2SeeMore;
                    e.Value = value;
                    e.CellStyle.ForeColor = Color.Gray;
                    e.CellStyle.Font = new Font(grid.Font, FontStyle.Italic);
                }

                // Marking formatting as applied makes the grid use the replaced value as it
                // stands.
                e.FormattingApplied = true;
                return;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxItemsToShow { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // This undoes the subscription made in the constructor.
                TheApp.Instance.LanguageChanged -= Instance_LanguageChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// After a language change, the Count header is reset to the current CountName.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            colCount.HeaderText = CountName;
        }

        public void SetCountName()
        {
            colCount.HeaderText = CountName;
        }

        #region SortableBind

        /// <summary>
        /// Binding and sorting are handed to the extended grid, along with the export context.
        /// </summary>
        public void SortableBind(List<CrawledPageCounter> list, ExportContext context)
        {
            grid.SortableBind(list, context);
        }

        #endregion SortableBind

        [Localizable(true)]
        public string CountName { get; set; }

        #region SetMandatoryColumns

        /// <summary>
        /// A null or empty array leaves the grid's current mandatory columns unchanged. Otherwise
        /// each enum value maps to its column in the given order, and values not handled by the
        /// switch are skipped.
        /// </summary>
        public void SetMandatoryColumns(SuggestionGridController.Column[] columns)
        {

            if(columns == null || columns.Length == 0)
                return;

            var list = new List<object>();
            foreach (var t in columns)
            {
                switch (t)
                {
                    case SuggestionGridController.Column.UriLeftPart:
                        list.Add(colUriLeftPart);
                        break;

                    case SuggestionGridController.Column.Url:
                        list.Add(colUrl);
                        break;

                    case SuggestionGridController.Column.Path:
                        list.Add(colPath);
                        break;

                    case SuggestionGridController.Column.PathDecoded:
                        list.Add(colPathDecoded);
                        break;

                    case SuggestionGridController.Column.Title:
                        list.Add(colTitle);
                        break;

                    case SuggestionGridController.Column.Count:
                        list.Add(colCount);
                        break;

                    case SuggestionGridController.Column.CanonicalUrl:
                        list.Add(colCanonicalUrl);
                        break;

                    case SuggestionGridController.Column.CanonicalPath:
                        list.Add(colCanonicalPath);
                        break;

                    case SuggestionGridController.Column.CanonicalPathDecoded:
                        list.Add(colCanonicalPathDecoded);
                        break;
                }
            }

            grid.MandatoryColumns = list;
        }

        #endregion SetMandatoryColumns

        #region SetTxtCount, SetDescription, SetCriteriaFields

        public void SetTxtCount(string cntTxt)
        {
            SafeGui.SetToolStripItemText(toolStrip, tsTxtCount, cntTxt);
        }

        public void SetDescription(String descr)
        {
            // A colon is always appended. For example, "Pages" becomes "Pages:".
            SafeGui.SetToolStripItemText(toolStrip, tsLblDescr, descr + ":");
        }

        /// <summary>
        /// The mask is a format string that receives the limit. For example, the mask "Top {0}"
        /// with limit 10 gives "Top 10".
        /// </summary>
        public void SetCriteriaFields(String mask, int limit)
        {
            SafeGui.SetToolStripItemText(toolStrip, tsTxtCriteria,
                string.Format(System.Globalization.CultureInfo.CurrentCulture, mask, limit));
        }

        #endregion SetTxtCount, SetDescription, SetCriteriaFields

        #region Públic Methods

        /// <summary>
        /// The controller is told about every row entry. The page is null for a header row, a row
        /// not bound to a CrawledPageCounter, or a row at or past MaxItemsToShow, so hidden rows
        /// expose no page.
        /// </summary>
        private void grid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            CrawledPage page = null;
            if (e.RowIndex != -1)
            {
                var crawledPage = grid.Rows[e.RowIndex].DataBoundItem as CrawledPageCounter;
                if (crawledPage != null)
                {
                    page = crawledPage.Page;
                }
            }
            if(page != null
                && MaxItemsToShow != int.MaxValue
                && e.RowIndex >= MaxItemsToShow)
                page = null;

            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
        }

        /// <summary>
        /// The page comes from the grid's current row. It is null if there is no current row or the
        /// row is not bound to a CrawledPageCounter.
        /// </summary>
        public CrawledPage GetSelectedPage()
        {
            if (grid.CurrentRow == null)
                return null;
            var unBoundCrawledPage = grid.CurrentRow.DataBoundItem as CrawledPageCounter;
            if (unBoundCrawledPage == null)
                return null;
            return unBoundCrawledPage.Page;
        }

        #endregion Púglic Methods

        #region Eventos de la grilla

        /// <summary>
        /// Only a right click on a real data cell opens the menu. Header clicks (negative indexes)
        /// are ignored.
        /// </summary>
        private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            var dgv = sender as DataGridView;
            if (dgv == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                SetCellContextMenu(e, dgv, contextMenuStrip);
            }
        }

        /// <summary>
        /// The clicked cell is made current first, so GetSelectedPage reads the clicked row. The
        /// current cell moves even when the menu is not shown after all.
        /// </summary>
        protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
        {
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // We ignore non databinded cells
            if (!grid.Columns[e.ColumnIndex].IsDataBound)
                return;

            var page = GetSelectedPage();
            if (page == null)
                return;

            var toolStripItems = this.ChoseMenuItemsForPage(page);
            SiteTree.SetMenuItemsVisibility(contextMenu, toolStripItems);

            // Map grid coordinates into grid control coordinates
            var cellRect = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            // e.X and e.Y are relative to the cell, so the cell's display rectangle is added to
            // place the menu in grid coordinates.
            contextMenu.Show(grid, new Point(cellRect.Left + e.X, cellRect.Top + e.Y));
        }

        /// <summary>
        /// Both menu items are returned whatever the page is.
        /// </summary>
        private List<ToolStripItem> ChoseMenuItemsForPage(CrawledPage page)
        {
            return new List<ToolStripItem>
                {
                    miCopyFullUrl, miBrowseUrl
                };
        }

        #endregion Eventos de la grilla

        #region Menú contextual

        private void miCopyFullUrl_Click(object sender, EventArgs e)
        {
            controller.CopyFullUrl();
        }

        private void miBrowseUrl_Click(object sender, EventArgs e)
        {
            controller.BrowseUrl(Handle);
        }

        #endregion Menú contextual

        /// <summary>
        /// The grid's DataSource is cast directly. A null source gives null, and a source that is
        /// not an IList throws InvalidCastException.
        /// </summary>
        public IList GetCrawledPages()
        {
            return (IList) grid.DataSource;
        }

        #region Toolbuttons

        public void ShowMessageNoMuchToExport()
        {
            TheApp.Instance.ShowMessageBox(() => MessageBox.Show(this, Strings.MessageNoMuchToExport,
                Strings.OpenInTabularView, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        private void tsBtnTabularView_Click(object sender, EventArgs e)
        {
            controller.DoOpenInTabularView();
        }

        private void tsBtnExportToExcel_Click(object sender, EventArgs e)
        {
            controller.ExportToExcel();
        }

        private void tsBtnExportToCvs_Click(object sender, EventArgs e)
        {
            controller.ExportToCsv();
        }

        #endregion Toolbuttons

        public void CopyToClipboard(string text)
        {
            SafeClipboard.SetText(this, text);
        }

        public IDataGridViewExView GetDataGridViewExView()
        {
            return this.grid;
        }

        public IController Controller
        {
            get { return controller; }
            // The setter casts to SuggestionGridController. Any other controller type throws
            // InvalidCastException, while null is accepted.
            set { controller = (SuggestionGridController)value; }
        }


        private SuggestionGridController controller;
    }

}
