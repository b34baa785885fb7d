/*
 * Builds a tabbed view of URL problem reports for a crawled site. It has one summary page and one
 * grid or tree page per report kind, and forwards user actions to a UrlSuggestionsFormController.
 * The constructor builds every grid and tree, the summary and breakdown grids and the layout. It
 * then applies localized text and adds the pages in a fixed order. The controller later asks for
 * each page's grid controller and wrapped tab, and pushes summary, breakdown and pie data in
 * through the Bind and Graph methods. Tab selection is gated: the summary page is always
 * reachable, while detail pages open only when the controller allows them, and a denied selection
 * triggers the controller's promo. Every tab change sends the selected crawled page and the tab's
 * histogram buckets back to the controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Eto.Drawing;
using Eto.Forms;

using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Provide a list of all resolvable issues on the retrieved site.
    /// </summary>
    public class UrlSuggestionsForm : TabFormView, IUrlSuggestionsFormView, ILocalizedTitle, ICloseView
    {
        /// <summary>
        /// Kept with its concrete type so the handlers can call controller-specific members without
        /// casting the base Controller property.
        /// </summary>
        private UrlSuggestionsFormController controller;

        /// <summary>
        /// One menu instance reused for the whole life of the form; its items are rebuilt on every
        /// right-click on the summary grid.
        /// </summary>
        private ContextMenu contextMenu;

        /// <summary>
        /// Held so the Mac cell-click handler can tell whether the click landed on the description
        /// column, the only column that navigates.
        /// </summary>
        private GridColumnEx colSummaryDescription;
        /// <summary>
        /// Pie chart on the summary page, drawn through GraphBreakDown and repainted on Mac by
        /// ProgressBarGone.
        /// </summary>
        private PieChartViewer pie;

        /// <summary>
        /// Link placed above the tab control that jumps back to the summary page from any detail
        /// tab.
        /// </summary>
        private LinkButton lnkShowSummary;

        /// <summary>
        /// Hosts the summary page and all report pages; the order in which pages are added is also
        /// the sort order used by myComp.
        /// </summary>
        private CustomTabControl tabControlUrl;

        private CustomTabPage tabCanonicalizedToNoIndexPages;
        private CustomTabPage tabCanonicalizedToHttpIssueUrls;
        private CustomTabPage tabCanonicalizedToNonHtmlPages;
        private CustomTabPage tabCanonicalizedToNonCanonicalPages;
        private CustomTabPage tabCanonicalizedToNonCrawledUrls;
        private CustomTabPage tabCanonicalizedToOutOfSessionUrls;

        private CustomTabPage tabCanonicalAndNoIndex;
        private CustomTabPage tabUrlTooLong;
        private CustomTabPage tabUrlTooDeep;
        private CustomTabPage tabQsTooManyParams;
        private CustomTabPage tabUpperCaseFileName;
        private CustomTabPage tabQsEmptyValues;
        private CustomTabPage tabQsRepeatedValues;
        private CustomTabPage tabNonAsciiCharacters;
        private CustomTabPage tabCanonicalMissing;
        private CustomTabPage tabCanonicalNotMatchingPath;
        private CustomTabPage tabCanonicalDuplicated;
        private CustomTabPage tabSummary;

        private CustomTabPage tabCanonicalNotMatchingPathCasingOnly;
        private CustomTabPage tabEncodedPath;
        private CustomTabPage tabEncodedFileName;
        private CustomTabPage tabTooManyTokens;

        private CustomTabPage tabCanonicalDuplicatedCI;
        private CustomTabPage tabUrlsDuplicatedCI;
        
        /// <summary>
        /// These four grids are plain SuggestionGrid instances; unlike the SuggestionGridP grids
        /// below, they get a localized CountName in Instance_LanguageChanged.
        /// </summary>
        private SuggestionGrid suggGridTooManyTokens;
        private SuggestionGrid suggGridUrlTooLong;
        private SuggestionGrid suggGridUrlTooDeep;
        private SuggestionGrid suggGridQsTooManyParams;

        private SuggestionGridP suggGridWeirdCharacters;
        private SuggestionGridP suggGridEncodedPath;
        private SuggestionGridP suggGridEncodedFileName;
        private SuggestionGridP suggGridUpperCaseFileName;
        private SuggestionGridP suggGridQsEmptyValues;
        private SuggestionGridP suggGridQsRepeatedValues;
        private SuggestionGridP suggGridCanonicalMissing;
        private SuggestionGridP suggGridCanonicalNotMatchingPath;
        private SuggestionGridP suggGridCanonicalNotMatchingPathCasingOnly;

        private SuggestionGridP suggGridCanonicalizedToNoIndexPages;
        private SuggestionGridP suggGridCanonicalizedToHttpIssueUrls;
        private SuggestionGridP suggGridCanonicalizedToNonHtmlPages;
        private SuggestionGridP suggGridCanonicalizedToNonCanonicalPages;
        private SuggestionGridP suggGridCanonicalizedToNonCrawledUrls;
        private SuggestionGridP suggGridCanonicalizedToOutOfSessionUrls;

        private SuggestionGridP suggGridCanonicalAndNoIndex;
        
        /// <summary>
        /// Tree views for the duplicate reports, where entries are grouped under a shared canonical
        /// or URL instead of listed flat.
        /// </summary>
        private SuggestionTree suggTreeCanonicalDupes;

        private SuggestionTree suggTreeCanonicalDupesCI;
        private SuggestionTree suggTreeUrlsDupesCI;

        /// <summary>
        /// Both labels are created inside the summary layout in the constructor, not in
        /// InitializeComponent, so they exist only after that layout is built.
        /// </summary>
        private Label lblReports;
        private Label lblBreakDown;
        
        /// <summary>
        /// Summary grid: one row per report kind with count, total of valid pages, percentage and
        /// an image; clicking a description navigates to that report's tab.
        /// </summary>
        private DataGridViewExView gridSummary;

        /// <summary>
        /// Breakdown grid shown next to the pie; its DataStore is replaced wholesale by
        /// BindBreakDown.
        /// </summary>
        private DataGridViewExView gridBreakDown;

        /// <summary>
        /// Construction order matters: the tab control and link come first, then the child views,
        /// the controller, the tab pages and the localized text, and only then are pages added and
        /// the event handlers attached.
        /// </summary>
        public UrlSuggestionsForm()
        {
            // Must run first, because it creates lnkShowSummary and tabControlUrl, which the rest
            // of the constructor uses.
            this.InitializeComponent();

            this.contextMenu = new ContextMenu();

            // Each report gets its own grid instance, all with the same 6-pixel padding.
            this.suggGridCanonicalizedToNoIndexPages = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalizedToHttpIssueUrls = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalizedToNonHtmlPages = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalizedToNonCanonicalPages = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalizedToNonCrawledUrls = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalizedToOutOfSessionUrls = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalAndNoIndex = new SuggestionGridP { Padding = 6 };
            this.suggGridWeirdCharacters = new SuggestionGridP { Padding = 6 };
            this.suggGridEncodedPath = new SuggestionGridP { Padding = 6 };
            this.suggGridEncodedFileName = new SuggestionGridP { Padding = 6 };
            this.suggGridUpperCaseFileName = new SuggestionGridP { Padding = 6 };
            this.suggGridQsEmptyValues = new SuggestionGridP { Padding = 6 };
            this.suggGridQsRepeatedValues = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalMissing = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalNotMatchingPath = new SuggestionGridP { Padding = 6 };
            this.suggGridCanonicalNotMatchingPathCasingOnly = new SuggestionGridP { Padding = 6 };
            this.suggGridUrlTooLong = new SuggestionGrid { Padding = 6 };
            this.suggGridUrlTooDeep = new SuggestionGrid { Padding = 6 };
            this.suggGridQsTooManyParams = new SuggestionGrid { Padding = 6 };
            this.suggGridTooManyTokens = new SuggestionGrid { Padding = 6 };

            this.suggTreeCanonicalDupes = new SuggestionTree() { Padding = 6 };

            this.suggTreeCanonicalDupesCI = new SuggestionTree() { Padding = 6 };
            this.suggTreeUrlsDupesCI = new SuggestionTree() { Padding = 6 };

            // Sizes differ by platform: the summary grid is 517 wide on Mac and 520 elsewhere, and
            // the breakdown grid is 132 high on Mac and 158 elsewhere.
            gridSummary = new DataGridViewExView() { ShowPickColumns = false , Width = this.Platform.IsMac ? 517:  520};
            gridBreakDown = new DataGridViewExView() { Height = this.Platform.IsMac ? 132 : 158 };
            pie = new PieChartViewer(true);

            // The controller receives the form as its view. It is stored both in the typed field
            // and in the base Controller property.
            controller = new UrlSuggestionsFormController(this);
            Controller = controller;

            // configure

            this.suggTreeCanonicalDupes.ShowCanonical = true;
            // All three trees share the same settings: canonical, status code and title are shown,
            // while criteria, referrer and the top-item chars, lines, width and words columns are
            // hidden.
            this.suggTreeCanonicalDupes.ShowCriteria = false;
            this.suggTreeCanonicalDupes.ShowReferrer = false;
            this.suggTreeCanonicalDupes.ShowStatusCode = true;
            this.suggTreeCanonicalDupes.ShowTitle = true;
            this.suggTreeCanonicalDupes.ShowTopItemChars = false;
            this.suggTreeCanonicalDupes.ShowTopItemLines = false;
            this.suggTreeCanonicalDupes.ShowTopItemWidth = false;
            this.suggTreeCanonicalDupes.ShowTopItemWords = false;


            this.suggTreeCanonicalDupesCI.ShowCanonical = true;
            this.suggTreeCanonicalDupesCI.ShowCriteria = false;
            this.suggTreeCanonicalDupesCI.ShowReferrer = false;
            this.suggTreeCanonicalDupesCI.ShowStatusCode = true;
            this.suggTreeCanonicalDupesCI.ShowTitle = true;
            this.suggTreeCanonicalDupesCI.ShowTopItemChars = false;
            this.suggTreeCanonicalDupesCI.ShowTopItemLines = false;
            this.suggTreeCanonicalDupesCI.ShowTopItemWidth = false;
            this.suggTreeCanonicalDupesCI.ShowTopItemWords = false;

            this.suggTreeUrlsDupesCI.ShowCanonical = true;
            this.suggTreeUrlsDupesCI.ShowCriteria = false;
            this.suggTreeUrlsDupesCI.ShowReferrer = false;
            this.suggTreeUrlsDupesCI.ShowStatusCode = true;
            this.suggTreeUrlsDupesCI.ShowTitle = true;
            this.suggTreeUrlsDupesCI.ShowTopItemChars = false;
            this.suggTreeUrlsDupesCI.ShowTopItemLines = false;
            this.suggTreeUrlsDupesCI.ShowTopItemWidth = false;
            this.suggTreeUrlsDupesCI.ShowTopItemWords = false;

            // Every grid keeps CrawledPageId and Url as columns the user cannot remove. The P
            // grids name them through ColumnP and the plain grids through Column.
            this.suggGridCanonicalizedToNoIndexPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalizedToHttpIssueUrls.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalizedToNonHtmlPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalizedToNonCanonicalPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalizedToNonCrawledUrls.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalizedToOutOfSessionUrls.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalAndNoIndex.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridWeirdCharacters.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId,SuggestionGridPController.ColumnP.Url);
            this.suggGridEncodedPath.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridEncodedFileName.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridUpperCaseFileName.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridQsEmptyValues.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridQsRepeatedValues.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalMissing.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalNotMatchingPath.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridCanonicalNotMatchingPathCasingOnly.SetMandatoryColumns(SuggestionGridPController.ColumnP.CrawledPageId, SuggestionGridPController.ColumnP.Url);
            this.suggGridUrlTooLong.SetMandatoryColumns(SuggestionGridController.Column.CrawledPageId, SuggestionGridController.Column.Url);
            this.suggGridUrlTooDeep.SetMandatoryColumns(SuggestionGridController.Column.CrawledPageId, SuggestionGridController.Column.Url);
            this.suggGridQsTooManyParams.SetMandatoryColumns(SuggestionGridController.Column.CrawledPageId, SuggestionGridController.Column.Url);
            this.suggGridTooManyTokens.SetMandatoryColumns(SuggestionGridController.Column.CrawledPageId, SuggestionGridController.Column.Url);

            // The description cell renders each summary item's Description as a link-style button.
            LinkButtonSummaryCell<SuggestionSummaryItem> cell = new LinkButtonSummaryCell<SuggestionSummaryItem>
            {
                 Func = m => m.Description

            };

            // On WPF the cell's own Click event navigates. On Mac the grid-level CellClick wired
            // below does the same job, so each platform has a single path to
            // linkButton_Click-style navigation.
            if (Platform.IsWpf)
            {
                cell.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty);
            }


            // The column is assigned to colSummaryDescription inside the call so
            // gridSummary_CellClick can compare against it. Resources are looked up on the
            // WinForms form type, which is also the type Instance_LanguageChanged reads its
            // strings from.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(
                colSummaryDescription = new GridColumnEx
                {
                    Name = "colSummaryDescription",
                    DataCell = cell,
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 200,
                }, typeof(WinFormGui.Forms.UrlSuggestionsForm),
                    true,
                    false,
                    true,
                    x => x.Description, typeof(string), true, null);
                    
            // Count is shown as centered text, converted from int with ToString.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                    Name = "colSummaryCount",
                    DataCell = new TextBoxCell { Binding = Binding.Property<SuggestionSummaryItem, int>(r => r.Count).Convert(s => s.ToString()) , TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90,

                },
                typeof(WinFormGui.Forms.UrlSuggestionsForm),
                true,
                false,
                true,
                x => x.Count, typeof(string), true, null);

            // Total of valid pages, formatted the same way as the count column.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                    Name = "colTotValidPages",
                    DataCell = new TextBoxCell { Binding = Binding.Property<SuggestionSummaryItem, int>(r => r.TotValidPages).Convert(s => s.ToString()) , TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90,

                }, typeof(WinFormGui.Forms.UrlSuggestionsForm),
                        true,
                        false,
                        true,
                        x => x.TotValidPages, typeof(string), true, null);

            // The "0.##%" format multiplies by 100 and keeps at most two decimals, so 0.125 shows
            // as "12.5%", 0.5 as "50%" and 0.33333 as "33.33%".
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                    Name = "colPercentage",
                    DataCell = new TextBoxCell { Binding = Binding.Property<SuggestionSummaryItem, decimal>(r => r.Percentage).Convert(s => s.ToString("0.##%")) , TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 90,

                }, typeof(WinFormGui.Forms.UrlSuggestionsForm),
                        true,
                        false,
                        true,
                        x => x.Percentage, typeof(string), true, null);

            // Narrow image column with centered content, bound to the item's Bitmap.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx {
                    Name = "colBitmap",
                    DataCell = new ImageViewCell { Binding = Binding.Property<SuggestionSummaryItem, Image>(r => r.Bitmap) },
                    Editable =false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 30,

                }, typeof(WinFormGui.Forms.UrlSuggestionsForm), true,
                        false,
                        true,
                        x => x.Bitmap, typeof(bool), true,TextAlignment.Center);
            
            // Mac gets the grid-level CellClick handler instead of the WPF cell Click wired above.
            if (Platform.IsMac)
            {
                gridSummary.CellClick += gridSummary_CellClick;
            }

            // Right-click is wired on every platform and rebuilds the context menu from the grid's
            // own items.
            gridSummary.RightMouseButtonClicked += gridSummary_RightMouseButtonClicked;


            // Breakdown values are right-aligned so that numbers of different widths line up.
            gridBreakDown.AddPickColumn<BreakDownDescriptor>(
                new GridColumnEx
                {
                    Name = "colValue",
                    DataCell = new TextBoxCell { Binding = Binding.Property<BreakDownDescriptor, int>(r => r.Value).Convert(s => s.ToString(),null),TextAlignment = TextAlignment.Right },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 60,
                }
                , typeof(WinFormGui.Forms.UrlSuggestionsForm),
                    true,
                    false,
                    true,
                    x => x.Value, typeof(string), true, null);

            // A null Description is bound as an empty string so the cell never receives null.
            gridBreakDown.AddPickColumn<BreakDownDescriptor>(
                new GridColumnEx
                {
                    Name = "colDescription",
                    DataCell = new TextBoxCell { Binding = Binding.Property<BreakDownDescriptor, string>(r => r.Description ?? string.Empty) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = false,
                    Width = 400,
                }
                , typeof(WinFormGui.Forms.UrlSuggestionsForm),
                    true,
                    false,
                    true,
                    x => x.Description, typeof(string), true, null);


            // Summary layout: the left column holds lblReports over gridSummary and does not
            // stretch horizontally. The right column stacks lblBreakDown and gridBreakDown over
            // the pie, and the pie takes the remaining space. Both labels are created inline here,
            // which is why the localization call below must come after this statement.
            IView iBackgroundLayout = new DummyView(

                        new StackLayout
                        {
                            Orientation = Orientation.Horizontal,
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Padding = 20,
                    Spacing =20,
                    Items =
                            {
                                new StackLayoutItem(
                                    new StackLayout
                                    {
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        VerticalContentAlignment = VerticalAlignment.Stretch,
                                        Items =
                                        {
                                            new StackLayoutItem(lblReports = new Label(), false),
                                            new StackLayoutItem(gridSummary, true)
                                        }
                                    }
                                    
                                    , false),
                                new StackLayoutItem(
                                    new StackLayout
                                    {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    VerticalContentAlignment = VerticalAlignment.Stretch,
                                    Spacing = 6,
                                    Items = 
                                    {
                                        new StackLayout
                                        {
                                            // Only horizontal stretching is set for this inner
                                            // stack, so the breakdown label and grid keep their
                                            // natural heights and leave the remaining height to
                                            // the pie.
                                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                            Items =
                                            {
                                                new StackLayoutItem(lblBreakDown = new Label(), false),
                                                new StackLayoutItem(gridBreakDown, false),
                                                
                                            }
                                            
                                        },
                                        new StackLayoutItem(pie,true)
                                    }
                                    
                                }, true)
                            }
                        }

            );


            // Each page wraps exactly one view. The summary page wraps the layout above, and every
            // other page wraps a single grid or tree.
            tabSummary = new CustomTabPage(iBackgroundLayout);

            tabCanonicalizedToNoIndexPages = new CustomTabPage(suggGridCanonicalizedToNoIndexPages);
            tabCanonicalizedToHttpIssueUrls = new CustomTabPage(suggGridCanonicalizedToHttpIssueUrls);
            tabCanonicalizedToNonHtmlPages = new CustomTabPage(suggGridCanonicalizedToNonHtmlPages);
            tabCanonicalizedToNonCanonicalPages = new CustomTabPage(suggGridCanonicalizedToNonCanonicalPages);
            tabCanonicalizedToNonCrawledUrls = new CustomTabPage(suggGridCanonicalizedToNonCrawledUrls );
            tabCanonicalizedToOutOfSessionUrls = new CustomTabPage(suggGridCanonicalizedToOutOfSessionUrls);
            tabCanonicalAndNoIndex = new CustomTabPage(suggGridCanonicalAndNoIndex);
            tabUrlTooLong = new CustomTabPage(suggGridUrlTooLong);
            tabUrlTooDeep = new CustomTabPage(suggGridUrlTooDeep);
            tabEncodedPath = new CustomTabPage(suggGridEncodedPath);
            tabEncodedFileName = new CustomTabPage(suggGridEncodedFileName);
            tabUpperCaseFileName = new CustomTabPage(suggGridUpperCaseFileName);
            tabQsTooManyParams = new CustomTabPage(suggGridQsTooManyParams);
            tabCanonicalMissing = new CustomTabPage(suggGridCanonicalMissing);
            tabCanonicalNotMatchingPath = new CustomTabPage(suggGridCanonicalNotMatchingPath);
            tabCanonicalNotMatchingPathCasingOnly = new CustomTabPage(suggGridCanonicalNotMatchingPathCasingOnly);
            tabCanonicalDuplicated = new CustomTabPage(suggTreeCanonicalDupes);
            tabCanonicalDuplicatedCI = new CustomTabPage(suggTreeCanonicalDupesCI);
            tabUrlsDuplicatedCI = new CustomTabPage(suggTreeUrlsDupesCI);
            tabTooManyTokens = new CustomTabPage(suggGridTooManyTokens);
            
            // Localization is applied once here, after every tab and label exists, since it writes
            // their titles and text. The grids have no DataStore yet, so its reload loops are
            // skipped on this call.
            this.Instance_LanguageChanged(this, EventArgs.Empty);

            // Pages are added in the order they should appear, and myComp relies on this order to
            // sort reports. The summary page is added first, with flags different from the default
            // call, and the last page also gets its own flag values.
            tabControlUrl.AddPage(tabSummary, false, false);
            tabControlUrl.AddPage(tabCanonicalizedToNoIndexPages);
            tabControlUrl.AddPage(tabCanonicalizedToHttpIssueUrls);
            tabControlUrl.AddPage(tabCanonicalizedToNonHtmlPages);
            tabControlUrl.AddPage(tabCanonicalizedToNonCanonicalPages);
            tabControlUrl.AddPage(tabCanonicalizedToNonCrawledUrls);
            tabControlUrl.AddPage(tabCanonicalizedToOutOfSessionUrls);
            tabControlUrl.AddPage(tabCanonicalAndNoIndex);
            tabControlUrl.AddPage(tabCanonicalMissing);
            tabControlUrl.AddPage(tabCanonicalNotMatchingPath);
            tabControlUrl.AddPage(tabCanonicalNotMatchingPathCasingOnly);
            tabControlUrl.AddPage(tabCanonicalDuplicated);
            tabControlUrl.AddPage(tabCanonicalDuplicatedCI);
            tabControlUrl.AddPage(tabUrlsDuplicatedCI);
            tabControlUrl.AddPage(tabUrlTooLong);
            tabControlUrl.AddPage(tabUrlTooDeep);
            tabControlUrl.AddPage(tabQsTooManyParams);
            tabControlUrl.AddPage(tabTooManyTokens);
            tabControlUrl.AddPage(tabUpperCaseFileName);
            tabControlUrl.AddPage(tabEncodedPath);
            tabControlUrl.AddPage(tabEncodedFileName, false, true);

            // The form opens on the summary page. This happens before the Selecting gate is
            // attached, although the gate would allow the summary page anyway.
            tabControlUrl.SelectedPage = tabSummary;


            // Each tab change feeds the selected page and histogram to the controller (see
            // tabControlUrl_SelectedIndexChanged).
            tabControlUrl.SelectedIndexChanged += new EventHandler<EventArgs>(tabControlUrl_SelectedIndexChanged);
            lnkShowSummary.Click += new EventHandler<EventArgs>(lnkShowSummary_Click);

            // this has to be at the end of all Initialize

            AutoHideRightPanes = true; // this is important as we do not want to flood the user.

            // Attached last, so only selections the user makes after construction pass through the
            // permission check.
            tabControlUrl.Selecting += tabControlUrl_Selecting;
        }

        /// <summary>
        /// Cancels a tab switch the user is not allowed to make. The summary page always passes.
        /// Any other page passes only when controller.UserCanSeeDetailTabs is true. Otherwise the
        /// switch is cancelled, the current tab stays selected and the controller shows its promo
        /// instead.
        /// </summary>
        void tabControlUrl_Selecting(object sender, CustomTabControlCancelEventArgs e)
        {
            if (e.TabPage == tabSummary)
            {
                return;
            }

            if (controller.UserCanSeeDetailTabs)
            {
                return;
            }

            e.Cancel = true;
            controller.InvokePromo();
        }

        /// <summary>
        /// Queues the action on the UI thread through Eto's AsyncInvoke and returns without waiting
        /// for it to run, so callers on worker threads can update controls.
        /// </summary>
        public void InvokeAsync(Action action)
        {
            Application.Instance.AsyncInvoke(
                        () =>
                        {
                            action();
                        });
        }
        /// <summary>
        /// Hands every tab page to the shared helper together with rf, so that each page selector
        /// found on those pages reports node selections to this form's controller.
        /// </summary>
        public void RegisterPageSelectors()
        {
            //set if we want the node to propagate in the main tab

            UISuggestionsHelper.RegisterPageSelectors(
                tabControlUrl.TabPages,
                rf);
        }


        /// <summary>
        /// Used by the link above the tab control. Selecting the summary page always passes the
        /// Selecting gate.
        /// </summary>
        void lnkShowSummary_Click(object sender, EventArgs e)
        {
            tabControlUrl.SelectedPage = tabSummary;
        }
        /// <summary>
        /// Runs after a tab change. It asks the helper for the crawled page currently selected on
        /// the new tab and reports it to the controller with no referrer. It then sends the
        /// histogram buckets of the tab's report, which can be null, as the new histogram source.
        /// </summary>
        void tabControlUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            CrawledPage cp = UISuggestionsHelper.GetSelectedPage(tabControlUrl.SelectedPage);

            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(cp, null)) ;
            var histoeventdataargs = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(GetSelectedTabHistoBucket(tabControlUrl.SelectedPage));

            controller.OnHistographSourceChanged(sender, histoeventdataargs);
        }
        /// <summary>
        /// Maps the tab to its report kind through the tab's Tag, then looks up that report in
        /// controller.Reports. When the lookup yields null, for example on a tab with no report
        /// kind, null is returned and passed on to the controller.
        /// </summary>
        private HistoBucketCollection<CrawledPage> GetSelectedTabHistoBucket(CustomTabPage tabPage)
        {
            HistoBucketCollection<CrawledPage> histo = null;

            var sugg = GetSelectedSuggEnum(tabPage);
            RepDescr<UrlSuggEnum> rd = controller.Reports.Find(x => x.SuggEnum == sugg);
            if (rd != null)
            {
                histo = rd.HistoBucket;
            }

            return histo;
        }

        /// <summary>
        /// Only a Tag whose runtime type is exactly UrlSuggEnum is unboxed. A null Tag, or any
        /// other type, maps to UrlSuggEnum.Nothing, so the lookup above simply finds no report
        /// instead of throwing.
        /// </summary>
        private static UrlSuggEnum GetSelectedSuggEnum(CustomTabPage tabPage)
        {
            var obj = tabPage.Tag;
            return obj == null || obj.GetType() != typeof (UrlSuggEnum) ? UrlSuggEnum.Nothing : (UrlSuggEnum) obj;
        }

        /// <summary>
        /// WPF path for summary navigation. It reads the selected summary row and switches to that
        /// item's TabPage. When no row is selected it does nothing. The switch still goes through
        /// the Selecting gate, so a locked detail tab shows the promo instead.
        /// </summary>
        void linkButton_Click(object sender, EventArgs e)
        {
            SuggestionSummaryItem ssi = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
            if (ssi == null)
            {
                return;
            }
            tabControlUrl.SelectedPage = ssi.TabPage;
        }

        /// <summary>
        /// Mac path for summary navigation. Only primary-button clicks are handled.
        /// </summary>
        void gridSummary_CellClick(object sender, GridCellMouseEventArgs e)
        {
            if (e.Buttons != MouseButtons.Primary)
            {
                return;
            }

            // The clicked row is selected first so that GetSelectedItem returns the clicked row
            // rather than the previously selected one. A click on any other column still moves the
            // selection but does not navigate.
            gridSummary.SelectRow(e.Row);
            if (e.GridColumn == colSummaryDescription)
            {
                var ssi = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
                if (ssi == null)
                {
                    return;
                }
                tabControlUrl.SelectedPage = ssi.TabPage;
            }
        }
        /// <summary>
        /// The context menu is rebuilt from the grid's current items on every right-click. A null
        /// entry in that list stands for a separator.
        /// </summary>
        void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
        {
            this.contextMenu.Items.Clear();
            foreach (var menuItem in gridSummary.GetContextMenuItems())
            {
                if(menuItem == null)
                    this.contextMenu.Items.AddSeparator();
                else
                    this.contextMenu.Items.Add(menuItem);
            }
            contextMenu.Show(this);
        }

        /// <summary>
        /// Re-reads every localized string from the resources of the WinForms UrlSuggestionsForm
        /// type. It sets tab titles, the link text, both labels and the CountName of the four plain
        /// grids. It then reloads every row of both grids so bound text is evaluated again.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var rsm =
                new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Forms.UrlSuggestionsForm));
            lnkShowSummary.Text = rsm.GetString("lnkShowSummary.Text");
            tabSummary.TabTitle = rsm.GetString("tabSummary.Text");

            tabCanonicalizedToNoIndexPages.TabTitle = rsm.GetString("tabCanonicalizedToNoIndexPages.Text");
            tabCanonicalizedToHttpIssueUrls.TabTitle = rsm.GetString("tabCanonicalizedToHttpIssueUrls.Text");
            tabCanonicalizedToNonHtmlPages.TabTitle = rsm.GetString("tabCanonicalizedToNonHtmlPages.Text");
            tabCanonicalizedToNonCanonicalPages.TabTitle = rsm.GetString("tabCanonicalizedToNonCanonicalPages.Text");
            tabCanonicalizedToNonCrawledUrls.TabTitle = rsm.GetString("tabCanonicalizedToNonCrawledUrls.Text");
            tabCanonicalizedToOutOfSessionUrls.TabTitle = rsm.GetString("tabCanonicalizedToOutOfSessionUrls.Text");
            tabCanonicalAndNoIndex.TabTitle = rsm.GetString("tabCanonicalAndNoIndex.Text");
            tabUrlTooLong.TabTitle = rsm.GetString("tabUrlTooLong.Text");
            tabUrlTooDeep.TabTitle = rsm.GetString("tabUrlTooDeep.Text");
            tabQsTooManyParams.TabTitle = rsm.GetString("tabQsTooManyParams.Text");
            tabUpperCaseFileName.TabTitle = rsm.GetString("tabUpperCaseFileName.Text");
            tabCanonicalMissing.TabTitle = rsm.GetString("tabCanonicalMissing.Text");
            tabCanonicalNotMatchingPath.TabTitle = rsm.GetString("tabCanonicalNotMatchingPath.Text");
            tabCanonicalDuplicated.TabTitle = rsm.GetString("tabCanonicalDuplicated.Text");
            tabCanonicalNotMatchingPathCasingOnly.TabTitle = rsm.GetString("tabCanonicalNotMatchingPathCasingOnly.Text");
            tabEncodedPath.TabTitle = rsm.GetString("tabEncodedPath.Text");
            tabEncodedFileName.TabTitle = rsm.GetString("tabEncodedFileName.Text");
            tabTooManyTokens.TabTitle = rsm.GetString("tabTooManyTokens.Text");


            tabCanonicalDuplicatedCI.TabTitle = rsm.GetString("tabCanonicalDuplicatedCI.Text"); ;

            tabUrlsDuplicatedCI.TabTitle = rsm.GetString("tabUrlsDuplicatedCI.Text"); ;



            this.suggGridUrlTooLong.CountName = rsm.GetString("suggGridUrlTooLong.CountName");
            this.suggGridUrlTooDeep.CountName = rsm.GetString("suggGridUrlTooDeep.CountName");
            this.suggGridQsTooManyParams.CountName = rsm.GetString("suggGridQsTooManyParams.CountName");
            this.suggGridTooManyTokens.CountName = rsm.GetString("suggGridTooManyTokens.CountName");

            lblReports.Text = rsm.GetString("lblReports.Text");
            // The resource key is spelled "lblBreakdown", with a lowercase d, unlike the field
            // name.
            lblBreakDown.Text = rsm.GetString("lblBreakdown.Text");

            // The cast assumes SortableBind left a FilterCollection<SuggestionSummaryItem> in
            // DataStore. Each row is reloaded by index, from 0 to Count - 1.
            if (gridSummary.DataStore != null)
            {
                int index;
                int cnt = ((FilterCollection<SuggestionSummaryItem>)(object)gridSummary.DataStore).Count;
                for (index = 0; index < cnt; index++)
                {
                    gridSummary.ReloadData(index);
                }
            }

            // BindBreakDown stores the caller's List<BreakDownDescriptor> directly, which is what
            // this cast expects.
            if (gridBreakDown.DataStore != null)
            {
                int index;
                var lst = (List<BreakDownDescriptor>)gridBreakDown.DataStore;
                int cnt = lst.Count;
                for (index = 0; index < cnt; index++)
                {
                    gridBreakDown.ReloadData(index);
                }
            }
        }

        #region IView members

        /// <summary>
        /// The getter has a side effect: it first asks the controller to update the specialized
        /// localized text, then returns TabTitle as it stands after that call.
        /// </summary>
        public string LocalizedTitle
        {
            get
            {
                controller.SetSpecializedLocalText();
                return TabTitle;
            }
        }
        #endregion

        #region IUrlSuggestionsFormView members

        /// <summary>
        /// Wraps the tab page for the report kind in a TabPageAdapterEto, so the controller can
        /// work with tabs through ITabPageAdapter. Unmapped kinds throw through GetTabPage.
        /// </summary>
        public ITabPageAdapter GetTabWrapper(UrlSuggEnum suggEnum)
        {
            return new TabPageAdapterEto(GetTabPage(suggEnum));
        }

        /// <summary>
        /// One case per report kind that has a page. Any other value, including
        /// UrlSuggEnum.Nothing, falls to the default branch and throws NotImplementedException.
        /// </summary>
        private CustomTabPage GetTabPage(UrlSuggEnum suggEnum)
        {
            switch (suggEnum)
            {
                case UrlSuggEnum.CanonicalizedToNoIndexPages:
                    {
                        return tabCanonicalizedToNoIndexPages;
                    }

                case UrlSuggEnum.CanonicalizedToHttpMixed:
                    {
                        return tabCanonicalizedToHttpIssueUrls;
                    }

                case UrlSuggEnum.CanonicalizedToNonHtmlPages:
                    {
                        return tabCanonicalizedToNonHtmlPages;
                    }

                case UrlSuggEnum.CanonicalizedToNonCanonicalPages:
                    {
                        return tabCanonicalizedToNonCanonicalPages;
                    }

                case UrlSuggEnum.CanonicalizedToNonCrawledUrls:
                    {
                        return tabCanonicalizedToNonCrawledUrls;
                    }

                case UrlSuggEnum.CanonicalizedToOutOfSessionUrls:
                    {
                        return tabCanonicalizedToOutOfSessionUrls;
                    }

                case UrlSuggEnum.CanonicalAndNoIndexPages:
                    {
                        return tabCanonicalAndNoIndex;
                    }

                case UrlSuggEnum.UrlTooLong:
                    {
                        return tabUrlTooLong;
                    }

                case UrlSuggEnum.UrlTooDeep:
                    {
                        return tabUrlTooDeep;
                    }

                case UrlSuggEnum.UrlEncodedPath:
                    {
                        return tabEncodedPath;
                    }

                case UrlSuggEnum.UrlEncodedFileName:
                    {
                        return tabEncodedFileName;
                    }

                case UrlSuggEnum.UrlUpperCaseFileName:
                    {
                        return tabUpperCaseFileName;
                    }

                case UrlSuggEnum.QueryStringTooManyValues:
                    {
                        return tabQsTooManyParams;
                    }

                case UrlSuggEnum.CanonicalizedPageWithoutCanonical:
                    {
                        return tabCanonicalMissing;
                    }

                case UrlSuggEnum.CanonicalPathNotMatchingPageUrl:
                    {
                        return tabCanonicalNotMatchingPath;
                    }

                case UrlSuggEnum.CanonicalPathNotMatchingPageUrlByCasingOnly: //by casing only.
                    {
                        return tabCanonicalNotMatchingPathCasingOnly;
                    }

                case UrlSuggEnum.DuplicateCanonicals:
                    {
                        return tabCanonicalDuplicated;
                    }

                case UrlSuggEnum.DuplicateCanonicalsCI:
                    {
                        return tabCanonicalDuplicatedCI;
                    }

                case UrlSuggEnum.DuplicatedUrlsCI:
                    {
                        return tabUrlsDuplicatedCI;
                    }

                case UrlSuggEnum.UrlTooManyTokens:
                    {
                        return tabTooManyTokens;
                    }


                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        /// <summary>
        /// The controller is aborted before the base class aborts the form.
        /// </summary>
        public override void Abort()
        {
            controller.Abort();
            base.Abort();
        }

        /// <summary>
        /// Cast throws InvalidCastException if any item is not a SuggestionSummaryItem. ToList
        /// builds a new list, so later changes to iSummaryList are not seen by the grid.
        /// </summary>
        public void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList)
        {
            List<SuggestionSummaryItem> lst = iSummaryList.Cast<SuggestionSummaryItem>().ToList();
            gridSummary.SortableBind(lst, context);
        }

        /// <summary>
        /// Replaces the whole breakdown data. The list is kept as-is, and Instance_LanguageChanged
        /// later casts DataStore back to this list type.
        /// </summary>
        public void BindBreakDown(List<BreakDownDescriptor> breakDownList)
        {
            gridBreakDown.DataStore = breakDownList;
        }
        
        /// <summary>
        /// Each of these getters returns the controller of one grid or tree, cast to the concrete
        /// controller type for that view kind. The cast throws if the view holds a controller of
        /// another type.
        /// </summary>
        public SuggestionGridPController GetSuggGridCanonicalAndNoIndex()
        {
            return (SuggestionGridPController)suggGridCanonicalAndNoIndex.Controller;
        }
        public SuggestionGridPController GetSuggGridCanonicalizedToNoIndexPages()        
        {
            return (SuggestionGridPController)suggGridCanonicalizedToNoIndexPages.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalizedToHttpIssueUrls()
        {
            return (SuggestionGridPController)suggGridCanonicalizedToHttpIssueUrls.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalizedToNonHtmlPages()
        {
            return (SuggestionGridPController)suggGridCanonicalizedToNonHtmlPages.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalizedToNonCanonicalPages()
        {
            return (SuggestionGridPController)suggGridCanonicalizedToNonCanonicalPages.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalizedToNonCrawledUrls()
        {
            return (SuggestionGridPController)suggGridCanonicalizedToNonCrawledUrls.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalizedToOutOfSessionUrls()
        {
            return (SuggestionGridPController)suggGridCanonicalizedToOutOfSessionUrls.Controller;
        }

        public SuggestionGridController GetSuggGridUrlTooLong()
        {
            return (SuggestionGridController)suggGridUrlTooLong.Controller;
        }
        public SuggestionGridController GetSuggGridUrlTooDeep()
        {
            return (SuggestionGridController)suggGridUrlTooDeep.Controller;
        }
        public SuggestionGridPController GetSuggGridEncodedPath()
        {
            return (SuggestionGridPController)suggGridEncodedPath.Controller;
        }
        public SuggestionGridPController GetSuggGridEncodedFileName()
        {
            return (SuggestionGridPController)suggGridEncodedFileName.Controller;
        }
        public SuggestionGridPController GetSuggGridUpperCaseFileName()
        {
            return (SuggestionGridPController)suggGridUpperCaseFileName.Controller;
        }

        public SuggestionGridController GetSuggGridQsTooManyParams()
        {
            return (SuggestionGridController)suggGridQsTooManyParams.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalMissing()
        {
            return (SuggestionGridPController)suggGridCanonicalMissing.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalNotMatchingPath()
        {
            return (SuggestionGridPController)suggGridCanonicalNotMatchingPath.Controller;
        }

        public SuggestionGridPController GetSuggGridCanonicalNotMatchingPathCasingOnly()
        {
            return (SuggestionGridPController)suggGridCanonicalNotMatchingPathCasingOnly.Controller;
        }

        public SuggestionTreeController GetSuggTreeCanonicalDupes()
        {
            return (SuggestionTreeController)suggTreeCanonicalDupes.Controller;
        }

        public SuggestionTreeController GetSuggTreeCanonicalDupesCI()
        {
            return (SuggestionTreeController)suggTreeCanonicalDupesCI.Controller;
        }

        public SuggestionTreeController GetSuggTreeUrlsDupesCI()
        {
            return (SuggestionTreeController)suggTreeUrlsDupesCI.Controller;
        }

        public SuggestionGridController GetSuggGridTooManyTokens()
        {
            return (SuggestionGridController)suggGridTooManyTokens.Controller;
        }

        /// <summary>
        /// Returns a new Eto-specific builder on every call.
        /// </summary>
        public ISuggestionSummaryItemBuilder GetSummaryItemBuilder()
        {
            return new SuggestionSummaryItemBuilderEto();
        }

        /// <summary>
        /// Comparison that orders reports by the position of their tabs in tabControlUrl. It
        /// unwraps each report's TabPage, which must be a TabPageAdapterEto or the cast throws.
        /// With pages indexed in the order they were added, a report on the UrlTooLong tab (index
        /// 14) against one on the CanonicalMissing tab (index 8) compares positive, so it sorts
        /// after it.
        /// </summary>
        public int myComp(RepDescr<UrlSuggEnum> x, RepDescr<UrlSuggEnum> y)
        {
            var tabx = ((TabPageAdapterEto)x.TabPage).Tab;
            var taby = ((TabPageAdapterEto)y.TabPage).Tab;

            int indx = tabControlUrl.TabPages.IndexOf(tabx);
            int indy = tabControlUrl.TabPages.IndexOf(taby);

            return Comparer<int>.Default.Compare(indx,indy);          
       }

        /// <summary>
        /// Pie drawing is delegated to the static routine on HtmlSuggestionsForm, which draws into
        /// this form's own pie viewer.
        /// </summary>
        public void GraphBreakDown(CountersBreakDown breakDown)
        {
            HtmlSuggestionsForm.GraphBreakDown(breakDown, this.pie);           
        }

        /// <summary>
        /// Only Mac forces the pie to redraw once the progress bar is gone; other platforms do
        /// nothing here.
        /// </summary>
        public override void ProgressBarGone()
        {
            if(this.Platform.IsMac)
            {
                // hack because of the bug with the invalidated control;
                pie.Invalidate();
            }
        }

        #endregion

        #region IViewMembers

        /// <summary>
        /// Activation is decided by the controller from the given parameter.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter)
        {
            return controller.ShouldIBeActivated(parameter);
        }

        public void CloseForm()
        {
            // form closing in this type of tab is handled by the container (see UrlSuggestionForm class)
            // - this method is just a stub.
        }

        /// <summary>
        /// Disposes only once; further calls after disposal do nothing.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
            {
                Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        /// <summary>
        /// Always reports false, whatever the state of the child controls.
        /// </summary>
        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        #region Windows Form Designer generated code


        /// <summary>
        /// Creates the summary link and the tab control and stacks them vertically. The link keeps
        /// its natural height, and the tab control takes the remaining space. The stack is then set
        /// as the form's content.
        /// </summary>
        private void InitializeComponent()
        {
            this.lnkShowSummary = new LinkButton();
            this.tabControlUrl = new CustomTabControl();

            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                                {
                                    new StackLayoutItem(lnkShowSummary, false),
                                    new StackLayoutItem(tabControlUrl,true)
         
                                }
            };

            SetContent(backgroundLayout);
            return;
        }


        /// <summary>
        /// Callback passed to UISuggestionsHelper.RegisterPageSelectors. Removing a handler that
        /// was never added is a no-op in C#, so the first call for a selector is harmless too.
        /// </summary>
        private void rf(IPageSelector x)
        {
            x.PageNodeSelected -= controller.OnPageNodeSelected; // use this to prevent double registration.
            x.PageNodeSelected += controller.OnPageNodeSelected;
        }

        #endregion
    }
}
