/*
 * A WinForms user control that acts as the view for the ValidationPanelController it creates in
 * its constructor and passes itself to. The controller drives it through public members:
 * filter-toggle queries, counter and page-info setters, enabling, binding, and adding single rows.
 * CellFormatting turns the bound severity enum into an icon and a text, and shows -1 numbers as
 * blank cells. Validation issues that have a known line and position get a Show in code / Show in
 * DOM menu, from a right-click or a click on a line or position link cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.BL.XmlSitemaps;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    public partial class ValidationPanel : UserControl, IValidationPanelView
    {
        private ValidationPanelController controller;
        public ValidationPanelController Controller
        {
            get { return controller; }
        }

        public ValidationPanel()
        {
            InitializeComponent();

            // Only the designer columns are shown; each one takes its value from the property
            // named in its DataPropertyName.
            dataGrid.AutoGenerateColumns = false;

            dataGrid.MandatoryColumns = new List<object>()
            {
                colIcon, colSeverity, colFirstOccurrenceLineNumber, colFirstOccurrenceLinePosition, colCount, colMessage
            };

            // The "?" placeholder counters are filled in only outside the designer.
            if (!DesignMode)
            {
                ResetUIState();
            }

            dataGrid.Sorted += new EventHandler(dataGrid_Sorted);
            // Each bind, and each sort, ends with no row selected.
            dataGrid.DataBindingComplete += delegate { dataGrid.ClearSelection(); };
            dataGrid.CellFormatting += dataGrid_CellFormatting;

            // The panel starts disabled until EnableIt(true) is called.
            SafeGui.SetEnable(this, false);

            // The controller is created last, so that the grid, columns and handlers are ready
            // before it gets this view.
            controller = new ValidationPanelController(this);
        }

        /// <summary>
        /// True only for Checked; with CheckOnClick these buttons toggle between Checked and
        /// Unchecked.
        /// </summary>
        public bool IsBtnErrorsStateChecked()
        {
            return tsBtnErrors.CheckState == CheckState.Checked;
        }

        public bool IsBtnWarningsStateChecked()
        {
            return tsBtnWarnings.CheckState == CheckState.Checked;
        }

        public bool IsBtnInfosStateChecked()
        {
            return tsBtnInfo.CheckState == CheckState.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Lets the controller drop its event subscriptions when the panel is disposed.
                controller.UnRegisterEvents();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// colIcon and colSeverity are both bound to Severity, so one enum value gives an icon with
        /// a tooltip in the first column and a text in the second. For the line, position and count
        /// columns, -1 is shown as an empty cell (a line of -1 shows blank, while 12 stays 12);
        /// other values keep the default formatting.
        /// </summary>
        private void dataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == colIcon.Index && e.Value != null)
            {
                var severityType = (ValidationDescriptor.SeverityType)e.Value;
                var row = dataGrid.Rows[e.RowIndex];
                var item = row.DataBoundItem;
                var icon = row.Cells[colIcon.Index] as DataGridViewImageCell;
                icon.ToolTipText = this.controller.GetIssueString(severityType);

                e.Value = this.GetIssueBitmap(severityType);
                e.FormattingApplied = true;
            }
            else
            {
                if (e.ColumnIndex == colSeverity.Index && e.Value != null)
                {
                    e.Value = this.controller.GetIssueString((ValidationDescriptor.SeverityType) e.Value);
                    e.FormattingApplied = true;
                }
                else
                {
                    if (e.ColumnIndex == colFirstOccurrenceLineNumber.Index 
                        || e.ColumnIndex == colFirstOccurrenceLinePosition.Index
                        || e.ColumnIndex == colCount.Index)
                    {
                        if (e.Value != null)
                        {
                            int value = (int)e.Value;
                            if (value == -1)
                            {
                                e.Value = string.Empty;
                                e.FormattingApplied = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Severity is mapped to an issue type by the controller, then to a bitmap by the status
        /// helper.
        /// </summary>
        private Bitmap GetIssueBitmap(ValidationDescriptor.SeverityType severity)
        {
            var item = controller.GetIssueType(severity);
            return Helpers.StatusCodeGuiHelper.GetBitmap(item);
        }

        /// <summary>
        /// locCntLocs fills the page URLs box; the size box is filled separately, by SetPageSize.
        /// </summary>
        public void PopulateStrip(int cnt, int cntIssues, int locCntErrors, int locCntWarnings, int locCntInfo, int locCntLocs, string pageTypeText)
        {
            SafeGui.SetToolStripItemText(this, tsTxtRows, cnt.ToString(CultureInfo.CurrentCulture));
            SafeGui.SetToolStripItemText(this, tsTxtIssuesFound, cntIssues.ToString(CultureInfo.CurrentCulture));
            
            SafeGui.SetToolStripItemText(this, tsTxtPageUrls, locCntLocs.ToString(CultureInfo.CurrentCulture));
            SafeGui.SetToolStripItemText(this, tsTxtPageType, pageTypeText);

            SetBtnCounterText(tsBtnErrors, locCntErrors, Strings.btnErrorsCountText);
            SetBtnCounterText(tsBtnWarnings, locCntWarnings, Strings.btnWarningsCountText);
            SetBtnCounterText(tsBtnInfo, locCntInfo, Strings.btnInfoCountText);
        }

        /// <summary>
        /// When called off the UI thread, the method re-enters itself through Invoke with the same
        /// descriptor and waits for it. On the UI thread, a sitemap descriptor whose SitemapUri
        /// differs from the controller's current one is dropped, so results from another sitemap
        /// are not added. Descriptors of other types skip that check. Nothing is added before the
        /// grid has a handle, or after it is disposed.
        /// </summary>
        public void SafeRowAdd(ValidationDescriptor valDescr)
        {
            if (dataGrid == null || dataGrid.IsDisposed)
            {
                return;
            }

            if (dataGrid.InvokeRequired)
            {
                var d = new SafeRowAddCallback(SafeRowAdd);
                dataGrid.Invoke(d, new object[] { valDescr });
            }
            else
            {
                var descr = valDescr as SitemapValidationDescriptor;
                if (descr != null  && descr.SitemapUri != controller.SitemapUri)
                {
                    return;
                }

                if (!dataGrid.IsHandleCreated)
                {
                    return;
                }

                dataGrid.AddItem(valDescr);
            }
        }

        private delegate void SafeRowAddCallback(ValidationDescriptor valDescr);

        /// <summary>
        /// The mask is formatted with the counter as {0}: a mask holding {0} and a counter of 3
        /// gives that text with 3 in its place.
        /// </summary>
        private void SetBtnCounterText(ToolStripButton tsButton, int counter, string mask)
        {
            var txt = string.Format(CultureInfo.CurrentCulture, mask, counter);
            SafeGui.SetToolStripItemText(this, tsButton, txt);
        }

        private void dataGrid_Sorted(object sender, EventArgs e)
        {
            dataGrid.ClearSelection();
        }

        /// <summary>
        /// Each severity toggle rebinds the list so that the grid shows only the checked
        /// severities.
        /// </summary>
        private void tsBtnErrors_CheckStateChanged(object sender, EventArgs e)
        {
            controller.BindFilteredList();
        }

        private void tsBtnWarnings_CheckStateChanged(object sender, EventArgs e)
        {
            controller.BindFilteredList();
        }

        private void tsBtnInfo_CheckStateChanged(object sender, EventArgs e)
        {
            controller.BindFilteredList();
        }

        public bool IsEnabled => Enabled;

        public void EnableIt(bool enable)
        {
            SafeGui.SetEnable(this, enable);
        }

        public void ShowHideSitemapControls(bool show)
        {
            SafeGui.SetToolStripItemVisible(this, tsLblPageUrls, show);
            SafeGui.SetToolStripItemVisible(this, tsTxtPageUrls, show);
        }

        public void SetPageSize(string pageSizeTxt)
        {
            SafeGui.SetToolStripItemText(this, tsTxtSize, pageSizeTxt);
        }

        /// <summary>
        /// Only the grid's disposal is checked.
        /// </summary>
        public bool IsSomethingDisposed()
        {
            return dataGrid.IsDisposed;
        }

        /// <summary>
        /// The button counters show "?" and the text boxes are emptied until PopulateStrip and
        /// SetPageSize supply values.
        /// </summary>
        public void ResetUIState()
        {
            SafeGui.SetToolStripItemText(this, tsBtnErrors, string.Format(CultureInfo.CurrentCulture, Strings.btnErrorsCountText, "?"));
            SafeGui.SetToolStripItemText(this, tsBtnWarnings, string.Format(CultureInfo.CurrentCulture, Strings.btnWarningsCountText, "?"));
            SafeGui.SetToolStripItemText(this, tsBtnInfo, string.Format(CultureInfo.CurrentCulture, Strings.btnInfoCountText, "?"));
            
            SafeGui.SetToolStripItemText(this, tsTxtIssuesFound, string.Empty);

            SafeGui.SetToolStripItemText(this, tsTxtRows, string.Empty);
            SafeGui.SetToolStripItemText(this, tsTxtPageUrls, string.Empty);

            SafeGui.SetToolStripItemText(this, tsTxtSize, string.Empty);
            SafeGui.SetToolStripItemText(this, tsTxtPageType, string.Empty);
        }

        public void SortableBind(IEnumerable<ValidationDescriptor> list)
        {
            dataGrid.SortableBind(list, null);
        }

        private void tsBtnValidate_Click(object sender, EventArgs e)
        {
            controller.DoSitemapValidation();
        }

        /// <summary>
        /// Header clicks arrive with index -1 and are ignored; only the right button opens the
        /// menu.
        /// </summary>
        private void dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                SetCellContextMenu(e, dataGrid, contextMenuStrip);
            }
        }

        /// <summary>
        /// CurrentCell is set first, so GetCurrentRowItem returns the clicked row when a menu item
        /// is later handled. No menu opens for unbound columns, for rows without a
        /// ValidationDescriptor, or when no item applies. e.X and e.Y are offsets within the cell,
        /// so adding them to the cell rectangle places the menu at the mouse.
        /// </summary>
        protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
        {
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (!grid.Columns[e.ColumnIndex].IsDataBound)
            {
                return;
            }

            var item = grid.Rows[e.RowIndex].DataBoundItem as ValidationDescriptor;
            if (item == null)
            {
                return;
            }
 
            var menuItems = ChoseMenuItemsForCell(item);
            if (menuItems.Length == 0)
            {
                return;
            }

            BrameVel.WinFormGui.Tools.PageLinksWindow.SetMenuItemsVisibility(contextMenu, menuItems);

            Rectangle r = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            contextMenu.Show(grid, new Point(r.Left + e.X, r.Top + e.Y));
        }

        /// <summary>
        /// Both menu items need a known location, meaning line and position both differ from -1;
        /// otherwise the array is empty. Show in DOM is left out only for an
        /// HtmlValidationDescriptor whose CanViewInDom is false; every other descriptor type gets
        /// it.
        /// </summary>
        private ToolStripItem[] ChoseMenuItemsForCell(ValidationDescriptor item)
        {
            var lstMenu = new List<ToolStripItem>();
            if (item.FirstOccurrenceLineNumber != -1 && item.FirstOccurrenceLinePosition != -1)
            {
                lstMenu.Add(miShowInCode);

                bool showDom = true;
                var hl = item as HtmlValidationDescriptor;
                if (hl != null)
                {
                    showDom = hl.CanViewInDom;
                }

                if (showDom)
                {
                    lstMenu.Add(miShowInDom);
                }
            }

            return lstMenu.ToArray();
        }

        private void miShowInCode_Click(object sender, EventArgs e)
        {
            controller.DoShowInCode();
        }

        private void miShowInDom_Click(object sender, EventArgs e)
        {
            controller.DoShowInDom();
        }

        /// <summary>
        /// Returns null when the grid has no current row.
        /// </summary>
        public ValidationDescriptor GetCurrentRowItem()
        {
            var currRow = dataGrid.CurrentRow;
            if (currRow == null)
            {
                return null;
            }

            return dataGrid.Rows[currRow.Index].DataBoundItem as ValidationDescriptor;
        }

        /// <summary>
        /// Only the line and position link columns react. The menu opens at the center of the
        /// clicked cell, at half its width and half its height from the cell rectangle's top-left
        /// corner.
        /// </summary>
        private void dataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            if (e.ColumnIndex == colFirstOccurrenceLineNumber.Index 
                || e.ColumnIndex == colFirstOccurrenceLinePosition.Index)
            {
                var item = dataGrid.Rows[e.RowIndex].DataBoundItem as ValidationDescriptor;
                if (item == null)
                {
                    return;
                }

                var menuItems = ChoseMenuItemsForCell(item);
                BrameVel.WinFormGui.Tools.PageLinksWindow.SetMenuItemsVisibility(contextMenuStrip, menuItems);

                Rectangle rectangle = dataGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                var cell = dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                contextMenuStrip.Show(dataGrid, new Point(rectangle.Left + cell.Size.Width / 2, rectangle.Top + cell.Size.Height / 2));
            }
        }
    }
}
