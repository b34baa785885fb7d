/*
 * Shows validation issues in a grid under a toolbar of statistics and severity filter toggles, and
 * serves as the view for a ValidationPanelController that the constructor creates last, passing
 * itself. The controller pushes data in through PopulateStrip, SafeRowAdd, SortableBind,
 * ResetUIState and the other public members, most of which post their work to the UI thread
 * through SafeEtoGui. User actions flow back the other way: filter toggles ask the controller to
 * rebind, the validate button starts sitemap validation, and clicks on line or position cells open
 * a menu whose commands call DoShowInCode or DoShowInDom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Globalization;
using System.ComponentModel;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL.XmlSitemaps;
using BrameVel.EtoFormGui.Forms;
using BrameVel.EtoFormGui.Helpers;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Tools
{
    public partial class ValidationPanel : Eto.Forms.Panel, IValidationPanelView, ICloseView, ITabFormRef
    {
        /// <summary>
        /// Created at the end of the constructor; the cell bindings that call into it are lambdas
        /// that read this field only when cells render, not when the columns are built.
        /// </summary>
        private ValidationPanelController controller;
        private ITabForm tabForm;

        /// <summary>
        /// These bitmaps are read by InitializeComponent's layout, so they must be loaded before it
        /// runs.
        /// </summary>
        private readonly Bitmap bmpErrors;
        private readonly Bitmap bmpWarnings;
        private readonly Bitmap bmpInfo;

        private readonly Bitmap bmpValidate;
        private readonly Bitmap bmpToolbarSeparator;

        private readonly Bitmap bmpShowInCode;
        private readonly Bitmap bmpShowInDom;
        
        /// <summary>
        /// The same two menu item instances are reused by both the short cell menu and the
        /// right-click menu, which is why each path clears the shared contextMenu before adding
        /// them.
        /// </summary>
        private readonly ButtonMenuItem miShowInCode;
        private readonly ButtonMenuItem miShowInDom;

        private readonly Eto.Forms.Command cmdShowInCode;
        private readonly Eto.Forms.Command cmdShowInDom;
        
        private readonly ContextMenu contextMenu;

        public ValidationPanel()
        {
            // Loaded before InitializeComponent because the designer layout assigns these bitmaps
            // to the toolbar buttons and separators; swapping the order would hand it null images.
            bmpErrors = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Error.png");
            bmpWarnings = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Annotate_Warning.png");
            bmpInfo = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Information.png");

            bmpValidate = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_ValidateImage.png");
            bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");

            InitializeComponent();
         
            contextMenu = new ContextMenu();

            cmdShowInCode = new Eto.Forms.Command {Image = bmpShowInCode};
            cmdShowInDom = new Eto.Forms.Command {Image = bmpShowInDom};

            miShowInCode = new ButtonMenuItem {Command = cmdShowInCode};
            miShowInDom = new ButtonMenuItem { Command = cmdShowInDom };
 
            // Both menu entries act through their commands, so the click handlers are attached to
            // Executed rather than to the menu items.
            cmdShowInCode.Executed += miShowInCode_Click;
            cmdShowInDom.Executed += miShowInDom_Click;
           
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colIcon = new GridColumnEx<ValidationDescriptor> { Name = "colIcon", DataCell = new ImageViewCell { Binding = Eto.Forms.Binding.Property<ValidationDescriptor, Image>(r => GetIssueBitmap(r.Severity)) }, Editable = false, AutoSize = false, Sortable = true, Width = 30 }, typeof(ValidationPanel), false, false, true, (x => x.Severity), typeof(HttpStatusCode), true);
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colSeverity = new GridColumnEx<ValidationDescriptor> { Name = "colSeverity", DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ValidationDescriptor r) => controller.GetIssueString(r.Severity)) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, typeof(ValidationPanel), true, false, true, (x => x.Severity), typeof(string), true);

            var linkButton = new LinkButtonCustomCell<ValidationDescriptor> { Func = m => m.FirstOccurrenceLineNumber };
            // On WPF the link cell's own Click opens the menu; it forwards EventArgs.Empty, so the
            // handler works from the grid's selected row, not the clicked cell.
            if (Platform.IsWpf)
                linkButton.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty);
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colFirstOccurrenceLineNumber = new GridColumnEx<ValidationDescriptor> { Name = "colFirstOccurrenceLineNumber", DataCell = linkButton, Editable = false, AutoSize = false, Sortable = false, Width = 60 }, typeof(ValidationPanel), true, true, true, (x => CheckResult(x.FirstOccurrenceLineNumber)), typeof(string), true);

            var linkButtonPos = new LinkButtonCustomCell<ValidationDescriptor> { Func = m => m.FirstOccurrenceLinePosition };
            if (Platform.IsWpf)
                linkButtonPos.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty);
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colFirstOccurrenceLinePosition = new GridColumnEx<ValidationDescriptor> { Name = "colFirstOccurrenceLinePosition", DataCell = linkButtonPos, Editable = false, AutoSize = false, Sortable = false, Width = 60 }, typeof(ValidationPanel), true, true, true, (x => CheckResult(x.FirstOccurrenceLinePosition)), typeof(string), true);

            // Count and the two position columns go through CheckResult, so a -1 shows as an empty
            // cell.
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colCount = new GridColumnEx<ValidationDescriptor> { Name = "colCount", DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ValidationDescriptor r) => CheckResult(r.Count)), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 60 }, typeof(ValidationPanel), true, true, true, (x => CheckResult(x.Count)), typeof(string), true, TextAlignment.Center);
            dataGrid.AddPickColumn<ValidationDescriptor>(this.colMessage = new GridColumnEx<ValidationDescriptor> { Name = "colMessage", DataCell = new TextBoxCell { Binding = Eto.Forms.Binding.Property((ValidationDescriptor r) => r.Message ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 400 }, typeof(ValidationPanel), true, false, true, (x => x.Message), typeof(string), true);

            dataGrid.MandatoryColumns = new List<object>
            {
                colIcon, colSeverity,
                colFirstOccurrenceLineNumber, colFirstOccurrenceLinePosition,
                colCount, colMessage
            };

            // On Mac, clicks on the line and position columns are caught through the grid's
            // CellClick instead of the link cell's Click.
            if (Platform.IsMac)
                dataGrid.CellClick += dataGrid_CellClick;
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;
   
            tsBtnErrors.Click += tsBtnErrors_CheckStateChanged;
            tsBtnWarnings.Click += tsBtnWarnings_CheckStateChanged;
            tsBtnInfo.Click += tsBtnInfo_CheckStateChanged;
            tsBtnValidate.Click += tsBtnValidate_Click;

            // Applies the localized texts once at startup; this runs before the controller exists,
            // so nothing it calls may need the controller.
            Instance_LanguageChanged(this, EventArgs.Empty);

            controller = new ValidationPanelController(this);
        }

        /// <summary>
        /// Turns the -1 sentinel into an empty string, for example 12 gives "12" and -1 gives "".
        /// </summary>
        private string CheckResult(int ln)
        {
            if (ln == -1)
                return string.Empty;
            return ln.ToString();
        }

        /// <summary>
        /// Maps severity to an issue type through the controller, then to the icon
        /// StatusCodeEtoHelper returns for that type.
        /// </summary>
        private Bitmap GetIssueBitmap(ValidationDescriptor.SeverityType severity)
        {
            return StatusCodeEtoHelper.GetBitmap(controller.GetIssueType(severity));
        }

        private string GetSeverityTooltip(ValidationDescriptor vd)
        {
            return controller.GetIssueString(vd.Severity);
        }
        
        private void tsBtnValidate_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            controller.DoSitemapValidation();
        }

        private void linkButton_Click(object sender, EventArgs e)
        {
            var link = dataGrid.GetSelectedItem<ValidationDescriptor>();

            if (link == null)
                return;

            ShowContextMenuShort(link);
        }

        private void dataGrid_CellClick(object sender, GridCellMouseEventArgs e)
        {
            // Right-button clicks are left to dataGrid_RightMouseButtonClicked, which builds the
            // fuller menu.
            if (e.Buttons == MouseButtons.Alternate)
                return;

            if (e.GridColumn == colFirstOccurrenceLineNumber || e.GridColumn == colFirstOccurrenceLinePosition )
            {
                var link = dataGrid.GetSelectedItem<ValidationDescriptor>();

                // No menu is shown when no row is selected by the time the cell click fires.
                if (link == null)
                    return;

                ShowContextMenuShort(link);
            }
        }

        private void ShowContextMenuShort(ValidationDescriptor link)
        {
            // The menu is shared, so old entries from either menu path must be cleared first; it
            // is shown even when no items apply.
            contextMenu.Items.Clear();

            var items = ChoseMenuItemsForCell(link);

            if (items.Count > 0)
            {
                foreach (var item in items)
                {
                    contextMenu.Items.Add(item);
                }
            }

            contextMenu.Show(this);
        }

        private void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // Builds the grid's own entries first, turning each null entry into a separator, then
            // appends a separator and the show-in items when a row is selected and any apply.
            contextMenu.Items.Clear();

            foreach (var menuItem in dataGrid.GetContextMenuItems())
            {
                if (menuItem == null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(menuItem);
            }

            var link = dataGrid.GetSelectedItem<ValidationDescriptor>();

            if (link != null)
            {
                var items = ChoseMenuItemsForCell(link);

                if (items.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var item in items)
                    {
                        if (item == null)
                            contextMenu.Items.AddSeparator();
                        else
                            contextMenu.Items.Add(item);
                    }
                }
            }
            
            contextMenu.Show(this);
        }

        private List<MenuItem> ChoseMenuItemsForCell(ValidationDescriptor item)
        {
            var items = new List<MenuItem>();

            if (item.FirstOccurrenceLineNumber != -1 && item.FirstOccurrenceLinePosition != -1)
            {
                items.Add(miShowInCode);

                bool showInDomIsAvailable = true;

                if (item is HtmlValidationDescriptor htmlValidationDescriptor)
                    showInDomIsAvailable = htmlValidationDescriptor.CanViewInDom;

                if (showInDomIsAvailable)
                    items.Add(miShowInDom);
            }

            return items;
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Texts are looked up by control name in the resources for this type.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ValidationPanel));

            tsBtnErrors.Text = resources.GetString("tsBtnErrors.Text");
            tsBtnWarnings.Text = resources.GetString("tsBtnWarnings.Text");
            tsBtnInfo.Text = resources.GetString("tsBtnInfo.Text");

            tsLabelIssuesFound.Text = resources.GetString("tsLabelIssuesFound.Text");
            tsLabelRows.Text = resources.GetString("tsLabelRows.Text");
            tsLblPageUrls.Text = resources.GetString("tsLblPageUrls.Text");
            tsLblSize.Text = resources.GetString("tsLblSize.Text");
            tsLblPageType.Text = resources.GetString("tsLblPageType.Text");
            
            tsBtnValidate.Text = resources.GetString("tsBtnValidate.Text");

            // Menu item text and command MenuText are set together so both show the same label.
            miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
            miShowInDom.Text = cmdShowInDom.MenuText = resources.GetString("miShowInDom.Text");

            // Reloads each row so bindings such as the severity text are evaluated again in the
            // new language.
            if (dataGrid.DataStore != null)
            {
                int count = dataGrid.DataStore.Count();
                for (int i = 0; i < count; ++i)
                    dataGrid.ReloadData(i);
            }

            if (Platform.IsMac)
            {
                dataGrid.ShowHeader = false;
                dataGrid.ShowHeader = true;
            }
        }

        private void SetBtnCounterText(CustomImageLinkButton tsButton, int counter, string mask)
        {
            // The text is formatted before posting, so the lambda captures the finished string;
            // the mask takes the count as its {0} argument.
            var locText = string.Format(CultureInfo.CurrentCulture, mask, counter);

            SafeEtoGui.SafePost(() => tsButton.Text = locText);
        }

        private void tsBtnErrors_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            // The toggle state is flipped before rebinding so that any read of
            // IsBtnErrorsStateChecked during BindFilteredList sees the new state; the warning and
            // info handlers below follow the same order.
            tsBtnErrors.Selected = !tsBtnErrors.Selected;
            controller.BindFilteredList();
        }

        private void tsBtnWarnings_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            tsBtnWarnings.Selected = !tsBtnWarnings.Selected;
            controller.BindFilteredList();
        }

        private void tsBtnInfo_CheckStateChanged(object sender, ImageLinkButtonClickEventArgs e)
        {
            tsBtnInfo.Selected = !tsBtnInfo.Selected;
            controller.BindFilteredList();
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
        /// Exposes the controller created by the constructor.
        /// </summary>
        public ValidationPanelController Controller { get { return controller; } }

        public ValidationDescriptor GetCurrentRowItem()
        {
            return dataGrid.GetSelectedItem<ValidationDescriptor>();
        }

        public bool IsBtnErrorsStateChecked()
        {
            return tsBtnErrors.Selected;
        }

        public bool IsBtnWarningsStateChecked()
        {
            return tsBtnWarnings.Selected;
        }

        public bool IsBtnInfosStateChecked()
        {
            return tsBtnInfo.Selected;
        }

        /// <summary>
        /// Fills the strip boxes in one posted batch and the three button counters in separate
        /// posts; the size box is not touched here and is set through SetPageSize.
        /// </summary>
        public void PopulateStrip(int cnt, int cntIssues, int locCntErrors, int locCntWarnings, int locCntInfo, int locCntLocs, string pageTypeText)
        {
            SafeEtoGui.SafePost(() =>
            {
                tsTxtRows.Text = cnt.ToString(CultureInfo.CurrentCulture);
                tsTxtIssuesFound.Text = cntIssues.ToString(CultureInfo.CurrentCulture);
                tsTxtPageUrls.Text = locCntLocs.ToString(CultureInfo.CurrentCulture);
                tsTxtPageType.Text = pageTypeText;
            });

            SetBtnCounterText(tsBtnErrors, locCntErrors, Strings.btnErrorsCountText);
            SetBtnCounterText(tsBtnWarnings, locCntWarnings, Strings.btnWarningsCountText);
            SetBtnCounterText(tsBtnInfo, locCntInfo, Strings.btnInfoCountText);
        }

        public void SafeRowAdd(ValidationDescriptor valDescr)
        {
            // Runs later on the UI thread, so the grid's disposed state is checked when the post
            // executes, not when it is queued.
            SafeEtoGui.SafePost(() =>
            {
                if (dataGrid == null || dataGrid.IsDisposed)
                    return;

                // A sitemap row whose SitemapUri differs from the controller's current SitemapUri
                // is dropped and never reaches the grid.
                if (valDescr is SitemapValidationDescriptor smtVDRow &&
                    smtVDRow.SitemapUri != controller.SitemapUri)
                    return;

                dataGrid.AddItem(valDescr);
            });
        }

        /// <summary>
        /// Replaces the grid contents with the given list in one call, unlike SafeRowAdd, which
        /// appends single rows.
        /// </summary>
        public void SortableBind(IEnumerable<ValidationDescriptor> list)
        {
            dataGrid.SortableBind(list);
        }

        public bool IsEnabled
        {
            // Reads Enabled on the UI thread, with false as the fallback value.
            get { return SafeEtoGui.SafeSendReturnValue(() => Enabled, false); }
        }

        public void EnableIt(bool enable)
        {
            // Posted rather than sent, so Enabled changes only after the queued call runs.
            SafeEtoGui.SafePost(() =>
            {
                Enabled = enable;
            });
        }

        /// <summary>
        /// Puts "?" in place of the counts in the three filter buttons and empties all five strip
        /// text boxes, size included.
        /// </summary>
        public void ResetUIState()
        {
            SafeEtoGui.SafePost(() =>
            {
                tsBtnErrors.Text = string.Format(CultureInfo.CurrentCulture, Strings.btnErrorsCountText, "?");
                tsBtnWarnings.Text = string.Format(CultureInfo.CurrentCulture, Strings.btnWarningsCountText, "?");
                tsBtnInfo.Text = string.Format(CultureInfo.CurrentCulture, Strings.btnInfoCountText, "?");

                tsTxtIssuesFound.Text = string.Empty;
                tsTxtRows.Text = string.Empty;
                tsTxtPageUrls.Text = string.Empty;
                tsTxtSize.Text = string.Empty;
                tsTxtPageType.Text = string.Empty;
            });
        }

        public void SetPageSize(string pageSizeTxt)
        {
            SafeEtoGui.SafePost(() => tsTxtSize.Text = pageSizeTxt);
        }

        /// <summary>
        /// Only the page URLs label and its box are affected.
        /// </summary>
        public void ShowHideSitemapControls(bool show)
        {
            SafeEtoGui.SafePost(() =>
            {
                tsLblPageUrls.Visible = show;
                tsTxtPageUrls.Visible = show;
            });
        }
        
        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // Checking IsDisposed first lets this be called more than once.
            if (!IsDisposed) Dispose();
        }

        public bool IsFormDisposed => IsDisposed;

        public bool IsSomethingDisposed()
        {
            return false;
        }

        /// <summary>
        /// Holds the host tab form that is assigned from outside; the panel only stores it.
        /// </summary>
        public ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }
    }
}
