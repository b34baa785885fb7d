/*
 * Code-behind for the links inspector form, which implements the view interface that
 * LinksInspectorFormController drives. The constructor wires the designer controls to the
 * controller. A run starts from btnCompute or the empty-grid call-to-action link, and both go
 * through controller.Compute. Progress reaches linkFinder_PercentageChanged, and LoadUIOnDataReady
 * then pushes the LinkFinder distributions into six summary pies and four grouping trees and fills
 * the toolbar counters. The controller binds rows through SortableBind, and grid_CellFormatting
 * turns the flag columns into shared static icons. The processEvents flag and tabControl_Selecting
 * decide when filter changes and tab switches reach the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.BL.Links;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Links;
using BrameVel.Spider.WebUtils;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Images;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms {
    public partial class LinksInspectorForm : TabFormView, ILinksInspectorFormView, ICloseView {
        /// <summary>
        /// Created in the constructor with this form as its view, and handed to the inherited
        /// Controller property as well.
        /// </summary>
        private LinksInspectorFormController controller;

        /// <summary>
        /// A blank 16x16 bitmap used as the "nothing to flag" icon, so normal states show an empty
        /// cell. Like every icon field below, it is static and shared by all instances of the form.
        /// </summary>
        private static Image emptyImage = new Bitmap(16,16);
        private static Image grayedX = ImgResources.delete_16x_Disabled;
        private static Image redX = ImgResources.delete_16x;
        private static Image grayedQuestion = ImgResources.question_mark_gray_16;

        /// <summary>
        /// The nofollow glyph is reused for "cannot pass PR" and for every negative index or follow
        /// state.
        /// </summary>
        private static Image nofollowIcon = ImgResources.nofollow;
        private static Image followIcon = emptyImage;
        private static Image greenTick = ImgResources._112_Tick_Green_16x16_72;
        private static Image canPassPRIcon = greenTick;
        private static Image cannotPassPRIcon = nofollowIcon;

        /// <summary>
        /// Source-page icons have only two outcomes. Only an explicit false gets a glyph; true and
        /// null both show emptyImage.
        /// </summary>
        private static Image srcPageIndexIcon = emptyImage;
        private static Image srcPageNoIndexIcon = grayedX;
        private static Image srcPageFollowIcon = emptyImage;
        private static Image srcPageNoFollowIcon = nofollowIcon;
        private static Image srcPageNonCanonicalIcon = grayedX;
        private static Image srcPageCanonicalIcon = emptyImage;

        /// <summary>
        /// Destination-page icons have three states. A null value shows the grayed question mark
        /// instead of being treated as true.
        /// </summary>
        private static Image destIndexYesIcon = emptyImage;
        private static Image destIndexNoIcon = nofollowIcon;
        private static Image destIndexUnknownIcon = grayedQuestion;
        private static Image destFollowYesIcon = emptyImage;
        private static Image destFollowNoIcon = nofollowIcon;
        private static Image destFollowUnknownIcon = grayedQuestion;
        private static Image dstPageNonCanonicalIcon = grayedX;
        private static Image dstPageCanonicalIcon = emptyImage;
        private static Image dstPageCanonicalUnknownIcon = grayedQuestion;

        /// <summary>
        /// These two pairs are inverse. Receiving PR is good (green tick) and not receiving it is
        /// bad (red X). Wasting PR is bad (red X) and not wasting it shows nothing.
        /// </summary>
        private static Image dstReceivesYesPRIcon = greenTick;
        private static Image dstReceivesNotPRIcon = redX;
        private static Image dstReceivesPrUnknownIcon = grayedQuestion;
        private static Image dstWastesYesPRIcon = redX;
        private static Image dstWastesNotPRIcon = emptyImage;
        private static Image dstWastesPrUnknownIcon = grayedQuestion;

        /// <summary>
        /// Overlay shown over the grid when it has no rows. Dispose unsubscribes its
        /// AddTheFirstItem handler, disposes it and sets it to null.
        /// </summary>
        private EmptyControlC2A<DataGridView> emptyGridC2A;
        /// <summary>
        /// Only tsCmbShowWhat_SelectedIndexChanged reads this flag. It becomes true at the end of
        /// the constructor, and AppLanguageChanged clears it temporarily.
        /// </summary>
        private bool processEvents; //flag used to prevent event processing while initializing form

        public LinksInspectorForm() {
            // Must run first, because every statement below uses fields that the designer creates.
            InitializeComponent();

            // Instantiate the controller.
            controller = new LinksInspectorFormController(this);
            Controller = controller;

            Icon = ImgResources.link_inspector_16;

            // The designer adds 26 columns; these two have no DataPropertyName. Removing them
            // leaves 24 columns in the grid.
            grid.Columns.Remove(colSourceLanguage);
            grid.Columns.Remove(colDestinationLanguage);

            // Url and Title are declared mandatory for both page grids.
            suggGridNonMatchingPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.Url, SuggestionGridPController.ColumnP.Title);
            suggGridMatchingPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.Url, SuggestionGridPController.ColumnP.Title);

            LocalizedEnumComboHelper.SetDataSource<EnumMatchType>(cmbUrlMatchType);
            // The handler is subscribed only after index 0 is selected, so the initial selection
            // does not call the controller.
            cmbUrlMatchType.SelectedIndex = 0;
            cmbUrlMatchType.SelectedIndexChanged += cmbUrlMatchType_SelectedIndexChanged;

            // Attached here rather than in the designer. It replaces raw values in the flag
            // columns with icons.
            grid.CellFormatting += grid_CellFormatting;

            // The grid is wrapped for row-count checks and hosted on pnlTabs with 80 px of top
            // spacing. The controller is passed in alongside it.
            emptyGridC2A = new EmptyControlC2A<DataGridView>(
                new RowDataGridViewWrapper(grid) { 
                    Holder = pnlTabs,
                    TopSpacing = 80, 
                }, 
                controller) { 
                // Starts with the "select criteria" text. AppLanguageChanged switches to the
                // empty-result text once controller.Clicked is set.
                LabelMessage = Strings.LinksInspectorSelectCriteria, 
                LinkMessage = btnCompute.Text,
            };
            // Clicking the overlay's link runs the same code path as the Compute button.
            emptyGridC2A.AddTheFirstItem += EmptyGridC2A_AddTheFirstItem;

            // These summary links only switch tabs. The switch still passes through
            // tabControl_Selecting, so it can be cancelled while data loads or when detail tabs
            // are not available to the user.
            lnkRootDomain.LinkClicked += (sender, e) => { tabControl.SelectTab(tabLinksByRootDomain); };
            lnkHostName.LinkClicked += (sender, e) => { tabControl.SelectTab(tabLinksByHostName); };
            lnkAnchorText.LinkClicked += (sender, e) => { tabControl.SelectTab(tabLinksByAnchorText); };
            lnkLinkType.LinkClicked += (sender, e) => { tabControl.SelectTab(tabLinksByLinkType); };

            tsLnkViewLinkList.Click += (sender, e) => { tabControl.SelectTab(tabLinkList); };
            tsLnkViewMatchingPages.Click += (sender, e) => { tabControl.SelectTab(tabMatchingPages); };
            tsLnkViewNonMatchingPages.Click += (sender, e) => { tabControl.SelectTab(tabNonMatchingPages); };

            // App-wide event. Its handler returns early once the form is disposed.
            TheApp.Instance.LanguageChanged += AppLanguageChanged;

            // Initial grid state uses the source page URL and the source-side Moz eligibility
            // check. The add-data menu handlers replace both on demand.
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            grid.Controller.IsUrlEligibleForMozFunc = controller.EligibleForMozscapeDataSrc;

            // Each of the four grouping tabs prepares the tree of its own tab when entered.
            tabLinksByRootDomain.Enter += (sender, e) => { suggTreeLinksByRootDomain.PrepareIfNeeded(); };
            tabLinksByHostName.Enter += (sender, e) => { suggTreeLinksByHostName.PrepareIfNeeded(); };
            tabLinksByAnchorText.Enter += (sender, e) => { suggTreeLinksByAnchorText.PrepareIfNeeded(); };
            tabLinksByLinkType.Enter += (sender, e) => { suggTreeLinksByLinkType.PrepareIfNeeded(); };

            // Filled while processEvents is still false, so selecting index 0 does not trigger
            // BindFilteredList.
            LocalizedEnumComboHelper.SetDataSource<LinksFilterEnum>(tsCmbShowWhat.ComboBox);
            tsCmbShowWhat.SelectedIndex = 0;

            // Runs the same chart redraw that a language change triggers, so the charts are drawn
            // once during construction.
            UpdateGraphs();

            // Maps a link row to its source page, and a null row to null. It is kept in the
            // link-list tab's Tag, where helpers that receive the tab pages can reach it.
            var pageSelector = new GridPageSelector<LinkDescriptor>(grid, lnk => (lnk == null) ? null : lnk.SourcePage);
            tabLinkList.Tag = pageSelector;

            // From here on, filter combo changes rebind the grid through the controller.
            processEvents = true;
        }

        #region ILinksInspectorView Members

        /// <summary>
        /// Works only for the four grouping tabs. Any other value throws from GetTabPage.
        /// </summary>
        public ITabPageAdapter GetTabWrapper(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            var tabPage = GetTabPage(linkEnum);
            return new TabPageAdapterWinForms(tabPage);
        }

        /// <summary>
        /// The tab page is resolved once, but the returned closure looks up the parent TabControl's
        /// selection each time it is called. This lets the controller poll the selection later.
        /// </summary>
        public Func<bool> IsTabSelected(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            var tabPage = GetTabPage(linkEnum);
            return () => tabPage == ((TabControl)tabPage.Parent).SelectedTab;
        }

        /// <summary>
        /// Maps only the four grouping tabs. Summary, list and page tabs reach the default branch
        /// and throw NotImplementedException.
        /// </summary>
        private TabPage GetTabPage(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            switch (linkEnum) {
                case LinksInspectorFormController.EnumLinkInspectorTabs.LinksByAnchorText:
                    return tabLinksByAnchorText;
                case LinksInspectorFormController.EnumLinkInspectorTabs.LinksByHostName:
                    return tabLinksByHostName;
                    case LinksInspectorFormController.EnumLinkInspectorTabs.LinksByLinkType:
                    return tabLinksByLinkType;
                case LinksInspectorFormController.EnumLinkInspectorTabs.LinksByRootDomain:
                    return tabLinksByRootDomain;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// This and the next five setters pass controller-built parameters straight to the matching
        /// pie. The pies draw from them when GraphBreakDown or TakeDistributionBreakdown runs.
        /// </summary>
        public void SetPieRootDomainParameters(PieChartParameters<string, LinkDescriptor> pieRootDomainParams) {
            pieRootDomain.SetParameters(pieRootDomainParams);
        }

        public void SetPieHostNameParameters(PieChartParameters<string, LinkDescriptor> pieHostNameParams) {
            pieHostName.SetParameters(pieHostNameParams);
        }

        public void SetPieAnchorTextParameters(PieChartParameters<string, LinkDescriptor> pieAnchorTextParams) {
            pieAnchorText.SetParameters(pieAnchorTextParams);
        }

        public void SetPieFollowNoFollowParameters(PieChartParameters<bool, LinkDescriptor> pieFollowNoFollowParams) {
            pieFollowNoFollow.SetParameters(pieFollowNoFollowParams);
        }

        public void SetPieCanPassPRParameters(PieChartParameters<bool, LinkDescriptor> pieCanPassPRParams) {
            pieCanPassPR.SetParameters(pieCanPassPRParams);
        }

        public void SetPieLinkTypeParameters(PieChartParameters<string, LinkDescriptor> pieLinkTypeParams) {
            pieLinkType.SetParameters(pieLinkTypeParams);
        }

        /// <summary>
        /// The handler is removed before it is added. Calling this more than once therefore leaves
        /// each page selector with a single OnPageNodeSelected subscription.
        /// </summary>
        public void RegisterPageSelectors() {
            UISuggestionsHelper.RegisterPageSelectors(tabControl.TabPages, x => {
                x.PageNodeSelected -= controller.OnPageNodeSelected;
                x.PageNodeSelected += controller.OnPageNodeSelected;
            });
        }

        private void cmbUrlMatchType_SelectedIndexChanged(object sender, EventArgs e) {
            controller.ComboUrlMatchType_SelectedIndexChanged();
        }

        public void SetUrlToMatchWatermark(string watermarkText) {
            txtUrlToMatch.Watermark = watermarkText;
        }

        /// <summary>
        /// Returns the enum value behind the localized item shown in the combo, not its display
        /// text.
        /// </summary>
        public EnumMatchType GetSelectedMatchType() {
            return LocalizedEnumComboHelper.GetSelectedValue<EnumMatchType>(cmbUrlMatchType);
        }

        private void EmptyGridC2A_AddTheFirstItem(object sender, EventArgs e) {
            btnCompute_Click(sender, e);
        }

        /// <summary>
        /// Rebinds the localized combos and the empty-grid texts after a language switch. The
        /// previous processEvents value is saved and restored rather than set to true. If the event
        /// fires before the constructor finishes, the flag therefore stays false.
        /// </summary>
        private void AppLanguageChanged(object sender, EventArgs e) {
            if (IsDisposed) {
                return;
            }

            if (emptyGridC2A != null) {
                emptyGridC2A.LinkMessage = btnCompute.Text;
                // Before the first Compute the overlay asks the user to choose criteria; after it,
                // the overlay reports an empty result.
                emptyGridC2A.LabelMessage = (controller.Clicked)
                    ? Strings.LinksInspectorEmptyResultSet
                    : Strings.LinksInspectorSelectCriteria;
            }
            
            var temp = processEvents;
            processEvents = false;

            // The selection is read before SetDataSource, because rebinding the combo replaces its
            // items. PreservePreviousLocalizedPropertyValue then reselects the same enum value.
            var matchType = GetSelectedMatchType();
            LocalizedEnumComboHelper.SetDataSource<EnumMatchType>(cmbUrlMatchType);
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue(cmbUrlMatchType, matchType);

            // Same save-and-restore for the list filter. processEvents is false here, so the
            // rebinding does not call BindFilteredList.
            var listFilter = LocalizedEnumComboHelper.GetSelectedValue<LinksFilterEnum>(tsCmbShowWhat.ComboBox);
            LocalizedEnumComboHelper.SetDataSource<LinksFilterEnum>(tsCmbShowWhat.ComboBox);
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue<LinksFilterEnum>(tsCmbShowWhat.ComboBox, listFilter);

            UpdateGraphs();

            processEvents = temp;
        }

        /// <summary>
        /// Redraws the six summary pies, then the pie of each controller report. Reports without a
        /// SuggTree are skipped.
        /// </summary>
        private void UpdateGraphs() {
            pieRootDomain.GraphBreakDown();
            pieHostName.GraphBreakDown();
            pieAnchorText.GraphBreakDown();
            pieFollowNoFollow.GraphBreakDown();
            pieCanPassPR.GraphBreakDown();
            pieLinkType.GraphBreakDown();
            foreach (var report in controller.Reports) {
                if (report.SuggTree != null) {
                    report.SuggTree.GraphPieChart();
                }
            }
        }

        /// <summary>
        /// Posts the action to the main form's message loop through BeginInvoke and returns without
        /// waiting. The action later runs on the UI thread.
        /// </summary>
        public void InvokeAsync(Action action) {
            ObjectModel.TheApp.Instance.MainForm.BeginInvoke(action);
        }

        public void PreservePreviousLocalizedPropertyValue(EnumMatchType matchType) {
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue(cmbUrlMatchType, matchType);
        }

        public void SetGridGwtPreferredSiteProperty(string baseUri) {
            grid.GwtPreferredSiteProperty = baseUri;
        }

        public string UrlToMatchText {
            get {return txtUrlToMatch.Text;} 
            set {SafeGui.SetText(txtUrlToMatch, value);}
        }

        public ISuggestionTreeLinksView GetSuggTreeLinksByRootDomain() {
            return suggTreeLinksByRootDomain;
        }

        public ISuggestionTreeLinksView GetSuggTreeLinksByHostName() {
            return suggTreeLinksByHostName;
        }

        public ISuggestionTreeLinksView GetSuggTreeLinksByAnchorText() {
            return suggTreeLinksByAnchorText;
        }

        public ISuggestionTreeLinksView GetSuggTreeLinksByLinkType() {
            return suggTreeLinksByLinkType;
        }

        public ISuggestionGridPView GetSuggGridNonMatchingPages() {
            return suggGridNonMatchingPages;
        }

        public ISuggestionGridPView GetSuggGridMatchingPages() {
            return suggGridMatchingPages;
        }

        /// <summary>
        /// Public so it can be attached to a link finder's progress event. The counter text is
        /// built from the found and inspected counts and written to both the link-list toolbar and
        /// the summary toolbar, so the two stay in step.
        /// </summary>
        public void linkFinder_PercentageChanged(object sender, LinkFinderProgressionEventArgs e) {
            var counterText = LinksInspectorFormController.GetCounterText(e.LinksFoundCount, e.InspectedLinksCount);
            SafeGui.SetToolStripItemText(tsLinkList, tsTxtLinksFound, counterText);
            SafeGui.SetToolStripItemText(tsSummary, tsTxtSummaryLinksFound, counterText);
        }

        /// <summary>
        /// The controller is notified before the base class handles closing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            controller.OnFormClosing();
            base.OnClosing(e);
        }

        /// <summary>
        /// The controller is aborted before the base form's own abort.
        /// </summary>
        public override void Abort() {
            controller.Abort();
            base.Abort();
        }

        public bool FormAborted {
            get { return Aborted; }
        }

        public void SetFocusOnUrlToMatch() {
            SafeGui.SetFocus(txtUrlToMatch);
        }

        public void SetEmptyGridLabelMessage(string text) {
            if (emptyGridC2A != null) {
                emptyGridC2A.LabelMessage = Strings.LinksInspectorEmptyResultSet;
            }
        }

        /// <summary>
        /// Called when a run finishes. Pies and report trees first take their breakdowns from the
        /// finder. The four grouping trees then get the raw distribution dictionaries plus the
        /// total link count, and only after that is their old model invalidated. The tab Enter
        /// handlers call PrepareIfNeeded on these same trees.
        /// </summary>
        public void LoadUIOnDataReady(LinkFinder linkFinder, int nonMatchingPagesCount) {
            pieRootDomain.TakeDistributionBreakdown(linkFinder);
            pieHostName.TakeDistributionBreakdown(linkFinder);
            pieAnchorText.TakeDistributionBreakdown(linkFinder);
            pieFollowNoFollow.TakeDistributionBreakdown(linkFinder);
            pieCanPassPR.TakeDistributionBreakdown(linkFinder);
            pieLinkType.TakeDistributionBreakdown(linkFinder);

            foreach (var report in controller.Reports) {
                if (report.SuggTree != null) {
                    report.SuggTree.TakeDistributionBreakdown(linkFinder);
                }
            }

            var linksFoundCount = linkFinder.LinksFound.Count;
            suggTreeLinksByRootDomain.SetDictionary(linkFinder.DistributionByRootDomain.RawDictionary, linksFoundCount);
            suggTreeLinksByHostName.SetDictionary(linkFinder.DistributionByHostName.RawDictionary, linksFoundCount);
            suggTreeLinksByAnchorText.SetDictionary(linkFinder.DistributionByAnchorText.RawDictionary, linksFoundCount);
            suggTreeLinksByLinkType.SetDictionary(linkFinder.DistributionByLinkType.RawDictionary, linksFoundCount);
            suggTreeLinksByRootDomain.InvalidateOldModel();
            suggTreeLinksByHostName.InvalidateOldModel();
            suggTreeLinksByAnchorText.InvalidateOldModel();
            suggTreeLinksByLinkType.InvalidateOldModel();

            // The summary pies stay hidden when no links were found.
            var haveLinks = (linkFinder.LinksFound != null) && (linkFinder.LinksFound.Count > 0);
            SafeGui.SetVisible(panelSummary, haveLinks);

            // GetCounterText takes nullable counts; the ?. passes null when LinksFound is null.
            var linksFoundCounter = LinksInspectorFormController.GetCounterText(linkFinder.LinksFound?.Count, linkFinder.InspectedLinks);
            SafeGui.SetToolStripItemText(tsLinkList, tsTxtLinksFound, linksFoundCounter);
            SafeGui.SetToolStripItemText(tsSummary, tsTxtSummaryLinksFound, linksFoundCounter);

            var matchingPagesCounter = LinksInspectorFormController.GetCounterText(linkFinder.MatchingHtmlPages, linkFinder.InspectedHtmlPages);
            SafeGui.SetToolStripItemText(tsLinkList, tsTxtMatchingPages, matchingPagesCounter);
            SafeGui.SetToolStripItemText(tsSummary, tsTxtSummaryMatchingPages, matchingPagesCounter);

            // The non-matching count is reported only when InspectedHtmlPages has a value;
            // otherwise both arguments are null. Only the summary toolbar has a non-matching box,
            // so the link-list toolbar is not updated.
            var nonMatchingPagesCounter = LinksInspectorFormController.GetCounterText(linkFinder.InspectedHtmlPages.HasValue ? nonMatchingPagesCount : (int?) null, linkFinder.InspectedHtmlPages);
            SafeGui.SetToolStripItemText(tsSummary, tsTxtSummaryNonMatchingPages, nonMatchingPagesCounter);
        }

        private void btnCompute_Click(object sender, EventArgs e) {
            controller.Compute();
        }

        public void SetErrorProviderOnUrlToMatch(string message, bool focus = false) {
            // A negative padding of -20 draws the error icon 20 pixels back over the text box's
            // right edge instead of outside it.
            var padding = -20;
            errorProvider.SetIconPadding(txtUrlToMatch, padding);
            errorProvider.SetError(txtUrlToMatch, message);
            if (focus){
                txtUrlToMatch.Focus();
            }
        }

        /// <summary>
        /// An enabled button gets the theme's action colour and a disabled one the plain control
        /// colour. The whole link-list toolbar is enabled or disabled together with the button.
        /// </summary>
        public void EnableDisableComputeButton(bool enabled) {
            var color = enabled
                ? ThemeManager.CurrentTheme.ActionButton2
                : SystemColors.Control;
            ThemeManager.SetActionButtomTheme(btnCompute, color);
            SafeGui.SetEnable(btnCompute, enabled);
            SafeGui.SetEnable(tsLinkList, enabled);
        }

        private void miCopySourceURL_Click(object sender, EventArgs e) {
            controller.CopySourceURL();
        }

        public void CopyToClipboard(string text) {
            SafeClipboard.SetText(this, text);
        }

        private void miBrowseSourceURL_Click(object sender, EventArgs e) {
            var handle = Handle;
            controller.BrowseSourceURL(handle);
        }

        private void miCopyDestinationURL_Click(object sender, EventArgs e) {
            controller.CopyDestinationURL();
        }

        private void miBrowseDestinationURL_Click(object sender, EventArgs e) {
            var handle = Handle;
            controller.BrowseDestinationURL(handle);
        }

        private void miShowInCode_Click(object sender, EventArgs e) {
            controller.DoShowInCode(sender);
        }

        private void miShowInDOM_Click(object sender, EventArgs e) {
            controller.DoShowInDom(sender);
        }
#endregion

        /// <summary>
        /// Header and row-number clicks carry index -1 and are ignored. Only the right button opens
        /// the menu.
        /// </summary>
        private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            if ((e.ColumnIndex < 0) || (e.RowIndex < 0)) {
                return;
            }

            if (e.Button == MouseButtons.Right) {
                SetCellContextMenu(e, grid, contextMenuStrip);
            }
        }

        /// <summary>
        /// The clicked cell becomes current first, so GetSelectedItem returns that cell's row.
        /// Unbound columns and rows without a LinkDescriptor get no menu. The menu opens at the
        /// cell's corner plus the mouse offset inside the cell. For example, a cell at (100,40)
        /// clicked at (7,5) shows the menu at (107,45).
        /// </summary>
        protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu) {
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

            //a cell in a column that is not bound to any data
            if (!grid.Columns[e.ColumnIndex].IsDataBound) {
                return;
            }

            var item = GetSelectedItem();
            if (item == null) {
                return;
            }

            // The list does not depend on the item; all six entries go to SetMenuItemsVisibility.
            var menuItems = ChoseMenuItemsForPage(item);
            SiteTree.SetMenuItemsVisibility(contextMenu, menuItems);

            //Get the base location for the ContextMenuStrip
            var cel = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

            //Z-Order the ContextMenuStrip above all other controls and display it in position
            contextMenu.Show(grid, new Point(cel.Left + e.X, cel.Top + e.Y));
        }

        private List<ToolStripItem> ChoseMenuItemsForPage(LinkDescriptor item) {
            return new List<ToolStripItem>() {miCopySourceURL, miBrowseSourceURL, miCopyDestinationURL, miBrowseDestinationURL, miShowInCode, miShowInDOM};
        }

        public LinkDescriptor GetSelectedItem() {
            return GridToolsHelper.GetCurrentRowItem<LinkDescriptor>(grid);
        }

        /// <summary>
        /// Each image column is handled by its own branch, which sets e.Value to a static icon,
        /// marks FormattingApplied and returns. Source-page flags treat null like true.
        /// Destination-page and PR flags show the grayed question mark for null.
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0)) {
                return;
            }

            var row = grid.Rows[e.RowIndex];
            var link = row.DataBoundItem as LinkDescriptor;
            if (link == null) {
                return;
            }

            if (e.ColumnIndex == colCanPassPR.Index) {
                e.Value = (link.CanPassPR) ? canPassPRIcon : cannotPassPRIcon;
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationReceivesPR.Index) {
                if (link.DestinationReceivesPR != null) {
                    if (link.DestinationReceivesPR.Value) {
                        e.Value = dstReceivesYesPRIcon;
                    } else {
                        e.Value = dstReceivesNotPRIcon;
                    }
                } else {
                    e.Value = dstReceivesPrUnknownIcon;
                }
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationWastesPR.Index) {
                if (link.DestinationWastesPR != null) {
                    if (link.DestinationWastesPR.Value) {
                        e.Value = dstWastesYesPRIcon;
                    } else {
                        e.Value = dstWastesNotPRIcon;
                    }
                } else {
                    e.Value = dstWastesPrUnknownIcon;
                }
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colNoFollow.Index) {
                e.Value = (link.NoFollow) ? nofollowIcon : followIcon;
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colSourcePageIndex.Index) {
                // For example, SourcePageIndex null or true gives emptyImage, and only false gives
                // the grayed X. The next two source columns follow the same rule.
                e.Value = ((link.SourcePageIndex != null) && (!link.SourcePageIndex.Value)) ? srcPageNoIndexIcon : srcPageIndexIcon;
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colSourcePageFollow.Index) {
                e.Value = ((link.SourcePageFollow != null) && (!link.SourcePageFollow.Value)) ? srcPageNoFollowIcon : srcPageFollowIcon;
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colSourceIsCanonical.Index) {
                e.Value = ((link.SourcePageIsCanonical != null) && (!link.SourcePageIsCanonical.Value)) ? srcPageNonCanonicalIcon : srcPageCanonicalIcon;
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationPageIndex.Index) {
                if (link.DestinationPageIndex != null) {
                    e.Value = (!link.DestinationPageIndex.Value) ? destIndexNoIcon : destIndexYesIcon;
                } else {
                    e.Value = destIndexUnknownIcon;
                }
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationPageFollow.Index) {
                if (link.DestinationPageFollow != null) {
                    e.Value = (!link.DestinationPageFollow.Value) ? destFollowNoIcon : destFollowYesIcon;
                } else {
                    e.Value = destFollowUnknownIcon;
                }
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationPageIsCanonical.Index) {
                if (link.DestinationPageIsCanonical != null) {
                    e.Value = (!link.DestinationPageIsCanonical.Value) ? dstPageNonCanonicalIcon : dstPageCanonicalIcon;
                } else {
                    e.Value = dstPageCanonicalUnknownIcon;
                }
                e.FormattingApplied = true;
                return;
            }

            if (e.ColumnIndex == colDestinationHopsText.Index) {
                // Only the tooltip is set; FormattingApplied stays false, so the hop text is
                // displayed normally. The tooltip is recomputed each time the cell is formatted.
                row.Cells[colDestinationHopsText.Index].ToolTipText = link.GetDestinationHopsTooltip();
                return;
            }
        }

        /// <summary>
        /// Only the line and position link columns react. They open the same context menu, centred
        /// on the cell rather than at the mouse position.
        /// </summary>
        private void grid_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if ((e.ColumnIndex == -1) || (e.RowIndex == -1)) { return; }
            if ((e.ColumnIndex != colLine.Index) && (e.ColumnIndex != colPosition.Index)) { return; }

            var toRemove = new List<ToolStripItem>();
            toRemove.Add(miShowInCode);
            toRemove.Add(miShowInDOM);
            // Only the two show-in entries are passed to SetMenuItemsVisibility, the call the
            // right-click path makes with all six entries.
            SiteTree.SetMenuItemsVisibility(contextMenuStrip, toRemove);

            var cellRectangle = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            var currentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

            // For example, a cell at (200,60) sized 50x22 puts the menu at (225,71).
            contextMenuStrip.Show(grid, new Point(cellRectangle.Left + (currentCell.Size.Width/2), cellRectangle.Top + (currentCell.Size.Height/2)));
        }

        private void txtLinkUrl_Validating(object sender, CancelEventArgs e) {
            // Cancelling the event keeps focus in the URL box while the controller rejects its
            // content.
            if (!controller.Validating()) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// After a switch, the page selected inside the new tab (possibly null) is reported to the
        /// controller as a page-node selection, with a null second argument.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e) {
            var page = UISuggestionsHelper.GetSelectedPage(e.TabPage);
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
        }

        /// <summary>
        /// The checks run in order. While data is loading, every switch is refused, including to
        /// the summary tab. The summary tab is always allowed otherwise. Other tabs open only if
        /// UserCanSeeDetailTabs; if not, the switch is cancelled and the promo is shown.
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e) {
            if (controller.LoadingData) {
                e.Cancel = true;
                return;
            }

            if (e.TabPage == tabSummary) {
                return;
            }

            if (controller.UserCanSeeDetailTabs) {
                return;
            }

            //cancel the tab change event
            e.Cancel = true;

            //invoke promo
            controller.InvokePromo();
        }

        private void tsMiExportToExcel_Click(object sender, EventArgs e) {
            grid.ExportToExcel();
        }

        private void tsMiExportToCSV_Click(object sender, EventArgs e) {
            grid.ExportToCsv();
        }

        private void tsBtnShowHideColumns_Click(object sender, EventArgs e) {
            TheApp.Instance.ShowGridColumnsPicker(grid);
        }

        private void tsCmbShowWhat_SelectedIndexChanged(object sender, EventArgs e) {
            // Skips rebinding during construction and while the language refresh repopulates the
            // combo.
            if (!processEvents) {return;}
            controller.BindFilteredList();
        }

        public LinksFilterEnum GetListFilter() {
            return LocalizedEnumComboHelper.GetSelectedValue<LinksFilterEnum>(tsCmbShowWhat.ComboBox);
        }

        public void SortableBind(List<LinkDescriptor> list, ExportContext exportContext) {
            grid.SortableBind(list, exportContext);
        }

        public void SetEmptyGridVisibility(bool visible) {
            emptyGridC2A.ForceVisibility(visible);
        }

        /// <summary>
        /// Both summary items are tied to their tab page, matching pages here and non-matching
        /// pages below.
        /// </summary>
        public ISuggestionSummaryItem GetSummaryItemMatching(int matchingPagesCount, int inspPages, EnumAlertLevel alertLevel) {
            return new SuggestionSummaryItem(tabMatchingPages, matchingPagesCount, inspPages, alertLevel);
        }

        public ISuggestionSummaryItem GetSummaryItemNonMatching(int nonMatchingPagesCount, int inspPages, EnumAlertLevel alertLevel) {
            return new SuggestionSummaryItem(tabNonMatchingPages, nonMatchingPagesCount, inspPages, alertLevel);
        }

        public void DisplayShownItemsNumber(string txt) {
            SafeGui.SetToolStripItemText(this, tsTxtShown, txt);
        }

        /// <summary>
        /// Each add-data item replaces the grid's URL provider before fetching. Source variants use
        /// the source page's full URI; destination variants use controller.GetFinalHopUrl. The
        /// provider stays set afterwards, so the last choice remains in effect for the grid.
        /// </summary>
        private void miAddSaSourceURL_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            grid.AddGSearchAnalyticsData();
        }

        private void miAddSaDestinationURL_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => controller.GetFinalHopUrl(x));
            grid.AddGSearchAnalyticsData();
        }

        /// <summary>
        /// Same source-URL setup as the Search Analytics item, but it fetches Bing data.
        /// </summary>
        private void addBingSearchTrafficDatasourceURLToolStripMenuItem_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            grid.AddBwtData();
        }

        private void miAddBwtDestinationURL_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => controller.GetFinalHopUrl(x));
            grid.AddBwtData();
        }

        private void miAddMozSourceURL_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            // The Moz items also swap the eligibility check, source or destination. Other add-data
            // items leave whichever check was set last.
            grid.Controller.IsUrlEligibleForMozFunc = controller.EligibleForMozscapeDataSrc;
            grid.AddMozscapeData();
        }

        private void miAddMozDestinationURL_Click(object sender, EventArgs e) {
            grid.Controller.UrlProvider = new DataGridViewUrlProvider<LinkDescriptor>(x => controller.GetFinalHopUrl(x));
            grid.Controller.IsUrlEligibleForMozFunc = controller.EligibleForMozscapeDataDst;
            grid.AddMozscapeData();
        }

        public IDataGridViewExView GetDataGridViewExView() {
            return grid;
        }

        public void CloseForm() {
        }

        public void DisposeForm() {
        }

        public bool IsFormDisposed {
            get {return IsDisposed;}
        }

        public bool IsSomethingDisposed() {
            return false;
        }

        /// <summary>
        /// Lays the six pies out as a 2x3 grid with 20 px gaps: size is ((W-20)/2, (H-40)/3) using
        /// integer division. For a 620x460 panel, each pie is 300x140, the second column starts at
        /// x=320, and the rows start at y=0, 160 and 320.
        /// </summary>
        private void panelSummary_Resize(object sender, EventArgs e) {
            var size = panelSummary.Size;
            var graphSize = new Size((size.Width - 20) / 2, (size.Height - 40) / 3);

            pieLinkType.Size = graphSize;
            pieLinkType.Location = new Point(0, 0);

            pieAnchorText.Size = graphSize;
            pieAnchorText.Location = new Point(graphSize.Width + 20, 0);

            pieRootDomain.Size = graphSize;
            pieRootDomain.Location = new Point(0, graphSize.Height + 20);

            pieHostName.Size = graphSize;
            pieHostName.Location = new Point(graphSize.Width + 20, graphSize.Height + 20);

            pieCanPassPR.Size = graphSize;
            pieCanPassPR.Location = new Point(0, graphSize.Height * 2 + 40);

            pieFollowNoFollow.Size = graphSize;
            pieFollowNoFollow.Location = new Point(graphSize.Width + 20, graphSize.Height * 2 + 40);

            // Each link label is placed directly under its pie, inside the 20 px gap, e.g.
            // (320,140) for anchor text in the 620x460 case. The two boolean pies have no labels.
            lnkLinkType.Location = new Point(pieLinkType.Location.X, pieLinkType.Location.Y + graphSize.Height);
            lnkAnchorText.Location = new Point(pieAnchorText.Location.X, pieAnchorText.Location.Y + graphSize.Height);
            lnkRootDomain.Location = new Point(pieRootDomain.Location.X, pieRootDomain.Location.Y + graphSize.Height);
            lnkHostName.Location = new Point(pieHostName.Location.X, pieHostName.Location.Y + graphSize.Height);
        }
    }
}
