/*
 * Builds an Eto.Forms view where the user picks a URL match type and a URL, starts the
 * controller's Compute, and then browses the links found in several tabs: a pie chart summary, a
 * sortable link grid, four grouping trees and two page grids. The constructor first lays out the
 * controls through InitializeComponent. It then registers the grid's pick columns, creates the tab
 * pages and menu commands, and creates LinksInspectorFormController with this form as its view.
 * The controller calls back through the ILinksInspectorFormView members to push pie parameters,
 * bind lists, update counters and toggle the empty-result overlay. The processEvents flag stays
 * false until construction ends, so the filter combo does not rebind while the form is still being
 * set up. Several setters post their control updates through SafeEtoGui.SafePost instead of
 * writing to the controls directly.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.BL;
using BrameVel.BL.Links;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider.Events;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Forms {
	/// <summary>
	/// Links list inspector
	/// </summary>
	public class LinksInspectorForm : TabFormView, 
            ILinksInspectorFormView, ILocalizedTitle, ICloseView {
        #region Private

        /// <summary>
        /// Created near the end of the constructor, after every tab page exists and before the
        /// handlers that read it are attached. Almost every event handler below forwards its work
        /// to this instance.
        /// </summary>
        private LinksInspectorFormController controller;
        /// <summary>
        /// Gate for tsCmbShowWhat changes. It stays false while the constructor selects the first
        /// filter, so BindFilteredList is not called before any data exists, and it is set true as
        /// the constructor's last step. Instance_LanguageChanged saves it before refilling the
        /// combos and writes it back afterwards.
        /// </summary>
        private bool processEvents = false;

        /// <summary>
        /// A single menu instance for the whole form. ShowContextMenuShort and
        /// grid_RightMouseButtonClicked clear it and refill it with the menu items stored below
        /// before each Show.
        /// </summary>
        private ContextMenu contextMenu;

        private GridColumnEx colSummaryDescription;
        private StackLayout pnlTop;
        private Label lblUrlMatchType;
        private Label lblUrlToMatch;
        /// <summary>
        /// Holds the URL to match. UrlToMatchText reads it directly but writes to it through a
        /// posted action, and the G shortcut is ignored while it has focus.
        /// </summary>
        private TextBox txtUrlToMatch;
        /// <summary>
        /// Filled from EnumMatchType by LocalizedEnumComboHelper. It is refilled on every language
        /// change, and the selected enum value is kept across the refill.
        /// </summary>
        private DropDown cmbUrlMatchType;
        /// <summary>
        /// Starts the controller's Compute. The G key and the empty-overlay link also call its
        /// click handler, and EnableDisableComputeButton recolours and enables it.
        /// </summary>
        private Button btnCompute;
        /// <summary>
        /// Hosts the eight pages in the order they are added in the constructor. Switching pages
        /// goes through tabControl_Selecting, which can cancel the switch, and then through
        /// tabControl_SelectedIndexChanged.
        /// </summary>
        private CustomTabControl tabControl;
        private CustomTabPage tabSummary;
        private CustomTabPage tabLinkList;
        private CustomTabPage tabLinksByLinkType;
        private CustomTabPage tabLinksByAnchorText;
        private CustomTabPage tabLinksByRootDomain;
        private CustomTabPage tabLinksByHostName;
        private CustomTabPage tabMatchingPages;
        private CustomTabPage tabNonMatchingPages;
        private LinkButton tsLnkViewLinkList;
        /// <summary>
        /// Counter boxes in the summary toolbar. The links-found and matching-pages texts are
        /// written together with their link list toolbar twins, while the non-matching counter
        /// exists only here.
        /// </summary>
        private TextBox tsTxtSummaryLinksFound;
        private LinkButton tsLnkViewMatchingPages;
        private TextBox tsTxtSummaryMatchingPages;
        private LinkButton tsLnkViewNonMatchingPages;
        private TextBox tsTxtSummaryNonMatchingPages;
        /// <summary>
        /// Three rows of two pies each, separated by rows of link buttons and 10-pixel spacer
        /// labels. It is shown only while graphsSLI is part of summaryLayout.
        /// </summary>
        private TableLayout tlpSummary;
        /// <summary>
        /// String-keyed pies that are filled from the LinkFinder in LoadUIOnDataReady. Each one has
        /// a link button under it that opens the matching grouping tab.
        /// </summary>
        private BreakDownPieGraphStringLinks pieLinkType;
        private BreakDownPieGraphStringLinks pieAnchorText;
        private LinkButton lnkLinkType;
        private LinkButton lnkAnchorText;
        private BreakDownPieGraphStringLinks pieRootDomain;
        private BreakDownPieGraphStringLinks pieHostName;
        private LinkButton lnkRootDomain;
        private LinkButton lnkHostName;
        /// <summary>
        /// Bool-keyed pies for can-pass-PR and follow/nofollow. They have no link buttons or tabs
        /// of their own.
        /// </summary>
        private BreakDownPieGraphBoolLinks pieCanPassPR;
        private BreakDownPieGraphBoolLinks pieFollowNoFollow;
        private StackLayout tsLinkList;
        private Label tsLblLinksFound;
        private TextBox tsTxtLinksFound;
        private Label tsLblShowWhat;
        /// <summary>
        /// Read-only combo filled from LinksFilterEnum. GetListFilter reads its value, and a change
        /// triggers controller.BindFilteredList once processEvents is true.
        /// </summary>
        private ComboBox tsCmbShowWhat;
        private Label tsLblShown;
        private TextBox tsTxtShown;
        private CustomImageLinkButton tsBtnShowHideColumns;
        /// <summary>
        /// Each of these drop-downs holds two ListItemExt entries created in the constructor. For
        /// the Sa, Bwt and Moz drop-downs, the two entries are a source URL variant and a
        /// destination URL variant.
        /// </summary>
        private DropDownMenuItem tsDrpExportTo;
        private ListItemExt tsMiExportToExcel;
        private ListItemExt tsMiExportToCSV;
        /// <summary>
        /// Commands are kept in fields so that Instance_LanguageChanged can set their MenuText
        /// alongside the visible item text.
        /// </summary>
        private Eto.Forms.Command cmdExportToExcel;
        private Eto.Forms.Command cmdExportToCSV;
        private DropDownMenuItem tsDrpAddSA;
        private ListItemExt miAddSaSourceURL;
        private ListItemExt miAddSaDestinationURL;
        private Eto.Forms.Command cmdAddSaSourceURL;
        private Eto.Forms.Command cmdAddSaDestinationURL;
        private DropDownMenuItem tsDrpAddBwt;
        private ListItemExt miAddBwtSourceURL;
        private ListItemExt miAddBwtDestinationURL;
        private Eto.Forms.Command cmdAddBwtSourceURL;
        private Eto.Forms.Command cmdAddBwtDestinationURL;
        private DropDownMenuItem tsDrpAddMoz;
        private ListItemExt miAddMozSourceURL;
        private ListItemExt miAddMozDestinationURL;
        private Eto.Forms.Command cmdAddMozSourceURL;
        private Eto.Forms.Command cmdAddMozDestinationURL;
        private Label tsLblMatchingPages;
        private TextBox tsTxtMatchingPages;
        /// <summary>
        /// Link list grid. Every column is registered by an AddPickColumn call in the constructor,
        /// rows arrive through SortableBind, and the export and Add*Data handlers work on it.
        /// </summary>
        private DataGridViewExView grid;
        /// <summary>
        /// Context-menu commands. Each one is wired in the constructor to a handler that forwards
        /// the action on the selected row to the controller.
        /// </summary>
        private Eto.Forms.Command cmdCopySourceURL;
        private Eto.Forms.Command cmdBrowseSourceURL;
        private Eto.Forms.Command cmdCopyDestinationURL;
        private Eto.Forms.Command cmdBrowseDestinationURL;
        private Eto.Forms.Command cmdShowInCode;
        private Eto.Forms.Command cmdShowInDOM;
        /// <summary>
        /// One grouping tree per breakdown. Each one is the content of its own tab page, is exposed
        /// to the controller through a Get*() method, and receives its dictionary in
        /// LoadUIOnDataReady.
        /// </summary>
        private SuggestionTreeLinks suggTreeLinksByLinkType;
        private SuggestionTreeLinks suggTreeLinksByAnchorText;
        private SuggestionTreeLinks suggTreeLinksByRootDomain;
        private SuggestionTreeLinks suggTreeLinksByHostName;
        /// <summary>
        /// Page grids shown in the matching and non-matching pages tabs. The controller reaches
        /// them through GetSuggGridMatchingPages and GetSuggGridNonMatchingPages.
        /// </summary>
        private SuggestionGridP suggGridMatchingPages;
        private SuggestionGridP suggGridNonMatchingPages;
        /// <summary>
        /// Created once in the constructor and reused. Both context menus re-add these same
        /// instances every time they are shown.
        /// </summary>
        private ButtonMenuItem miCopySourceURL;
        private ButtonMenuItem miBrowseSourceURL;
        private ButtonMenuItem miCopyDestinationURL;
        private ButtonMenuItem miBrowseDestinationURL;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDOM;
        /// <summary>
        /// Summary tab content. It holds either one item (the toolbar) or two (the toolbar plus
        /// graphsSLI); SetEmptyGridVisibility depends on these two counts.
        /// </summary>
        private StackLayout summaryLayout;
        /// <summary>
        /// Link list tab content: the toolbar, with the grid stretched below it.
        /// </summary>
        private StackLayout linkListLayout;
        /// <summary>
        /// Call-to-action overlay placed over the tab control. It is visible when no links are
        /// found, and its link runs the same Compute as the button.
        /// </summary>
        private EmptyControlC2A emptyGridC2A;
        /// <summary>
        /// Wraps tlpSummary so that SetEmptyGridVisibility can insert it into summaryLayout, or
        /// remove it, as the second item.
        /// </summary>
        private StackLayoutItem graphsSLI;
        /// <summary>
        /// Absolute-position layout that lets the overlay sit on top of the tab control. Its
        /// SizeChanged handler resizes the tabs and re-centres the overlay.
        /// </summary>
        private PixelLayout pnlTabs;

        #endregion Private

        #region Constructors / Initializers

        #region Resources

        #region Non-Resource Bitmaps

        /// <summary>
        /// Static bitmaps are loaded from embedded resources once per type. Many icon fields below
        /// reuse these same instances, so one image stands for different states in different
        /// columns.
        /// </summary>
        private static Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");

        private static Bitmap emptyImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");

        private static Bitmap grayedX = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");

        private static Bitmap redX = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");

        private static Bitmap grayedQuestion = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_question_mark_gray.png");

        private static Bitmap nofollowIcon = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_NoFollow.png");
        // rel="nofollow"
        private static Bitmap followIcon = emptyImage;
        // NOT rel="nofollow"

        private static Bitmap greenTick = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Green.png");

        /// <summary>
        /// The ordinary state of a column gets the blank image, so only exceptions stand out.
        /// Negative states get nofollowIcon, grayedX or redX, and positive PR states get greenTick.
        /// </summary>
        private static Bitmap canPassPRIcon = greenTick;
        private static Bitmap cannotPassPRIcon = nofollowIcon;
        private static Bitmap srcPageIndexIcon = emptyImage;
        private static Bitmap srcPageNoIndexIcon = grayedX;
        private static Bitmap srcPageFollowIcon = emptyImage;
        private static Bitmap srcPageNoFollowIcon = nofollowIcon;
        private static Bitmap srcPageNonCanonicalIcon = grayedX;
        private static Bitmap srcPageCanonicalIcon = emptyImage;

        /// <summary>
        /// The destination columns use yes/no/unknown triples. The unknown icon, a gray question
        /// mark, is what the nullable helpers return when the value is null.
        /// </summary>
        private static Bitmap destIndexYesIcon = emptyImage;

        private static Bitmap destIndexNoIcon = nofollowIcon;

        private static Bitmap destIndexUnknownIcon = grayedQuestion;

        private static Bitmap destFollowYesIcon = emptyImage;

        private static Bitmap destFollowNoIcon = nofollowIcon;

        private static Bitmap destFollowUnknownIcon = grayedQuestion;

        private static Bitmap dstPageNonCanonicalIcon = grayedX;

        private static Bitmap dstPageCanonicalIcon = emptyImage;

        private static Bitmap dstPageCanonicalUnknownIcon = grayedQuestion;

        /// <summary>
        /// For the receives-PR column, true shows the green tick and false shows the red X.
        /// </summary>
        private static Bitmap dstReceivesYesPRIcon = greenTick;
        private static Bitmap dstReceivesNotPRIcon = redX;
        private static Bitmap dstReceivesPrUnknownIcon = grayedQuestion;

        /// <summary>
        /// The wastes-PR column uses the opposite mapping: true is the red X and false is blank, so
        /// a wasting link stands out.
        /// </summary>
        private static Bitmap dstWastesYesPRIcon = redX;
        private static Bitmap dstWastesNotPRIcon = emptyImage;
        private static Bitmap dstWastesPrUnknownIcon = grayedQuestion;

        /// <summary>
        /// Toolbar images for the export drop-down, the three add-data drop-downs and the column
        /// picker button.
        /// </summary>
        private static Bitmap bmpExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png");
        private static Bitmap bmpGsc = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_gwt-search-analytics.png");
        private static Bitmap bmpBing = Bitmap.FromResource("BrameVel.EtoFormGui.Images.bwt16.png");
        private static Bitmap bmpMoz = Bitmap.FromResource("BrameVel.EtoFormGui.Images.mozscape16.png");
        private static Bitmap bmpPickColumns = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_add_remove_columns.png");

        #endregion Non-Resource Bitmaps

        #endregion Resources

        /// <summary>
        /// Constructor
        /// </summary>
        public LinksInspectorForm(
            
            ) {
            // InitializeComponent must run first. It creates grid, tabControl, the drop-downs, the
            // labels and the pies that everything below configures or subscribes to.
            InitializeComponent();

            this.AutoHideRightPanes = true;

            // Each page grid gets 6 units of padding and keeps its Pic and Url columns mandatory.
            this.suggGridMatchingPages = new SuggestionGridP { Padding = 6 };
            this.suggGridNonMatchingPages = new SuggestionGridP { Padding = 6 };

            suggGridMatchingPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.Pic, SuggestionGridPController.ColumnP.Url);
            suggGridNonMatchingPages.SetMandatoryColumns(SuggestionGridPController.ColumnP.Pic, SuggestionGridPController.ColumnP.Url);

            // All four grouping trees get the same legend position and UseValues setting; only
            // their Show* flags, set further down, differ.
            suggTreeLinksByLinkType = new SuggestionTreeLinks
            {
                LegendPosition = LegendPositionEnum.Left,
                UseValues = true
            };

            suggTreeLinksByAnchorText = new SuggestionTreeLinks
            {
                LegendPosition = LegendPositionEnum.Left,
                UseValues = true
            };

            suggTreeLinksByRootDomain = new SuggestionTreeLinks
            {
                LegendPosition = LegendPositionEnum.Left,
                UseValues = true
            };

            suggTreeLinksByHostName = new SuggestionTreeLinks
            {
                LegendPosition = LegendPositionEnum.Left,
                UseValues = true
            };

            // Each AddPickColumn call registers one column. It passes the Eto cell and binding
            // used for display, the same WinFormGui LinksInspectorForm type that
            // Instance_LanguageChanged reads its resources from, three flags, a selector for the
            // raw value, that value's type, another flag, and an optional alignment.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colSourceUrl",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.SourceUrl.ToString()), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.SourceUrl.ToString(),
                typeof(string),
                true,
                null
            );

            // The source page title column passes false as its third flag, where the source URL
            // column passed true. Which columns take true or false there varies across this list.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colSourcePageTitle",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.SourcePageTitle), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.SourcePageTitle,
                typeof(string),
                true,
                null
            );

            // This column shows AbsoluteUrl. The raw HRef attribute has its own column near the
            // end of the list.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationUrl",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.AbsoluteUrl), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.AbsoluteUrl,
                typeof(string),
                true,
                null
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colAnchorText",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.AnchorText), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 150
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.AnchorText,
                typeof(string),
                true,
                null
            );

            // The CSS path column is the only text column whose cell is right-aligned.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colCssPath",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.CssPath), TextAlignment = TextAlignment.Right },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.CssPath,
                typeof(string),
                true,
                null
            );

            // The cell text is LinkType converted by ToString, while the selector hands over the
            // raw LinkType value declared as typeof(string).
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colLinkType",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.LinkType).Convert(s => s.ToString()), TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.LinkType,
                typeof(string),
                true,
                null
            );

            // The value type is declared to the grid as int?, unlike the string columns around it,
            // while the cell displays the value through ToString.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colPageLinksComputingPR",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.PageLinksComputingPR).Convert(s => s.ToString()), TextAlignment = TextAlignment.Center },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.PageLinksComputingPR,
                typeof(int?),
                true,
                null
            );

            // Image columns pick a bitmap through a Get*Image helper, while the selector still
            // gives the grid the underlying bool. They pass TextAlignment.Center as the last
            // argument where the text columns pass null.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colCanPassPR",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetCanPassPRImage(r.CanPassPR)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.CanPassPR,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // Nullable value: true shows the green tick, false the red X, and null the gray
            // question mark.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationReceivesPR",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetDestinationReceivesPRImage(r.DestinationReceivesPR)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.DestinationReceivesPR,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // Nullable value, mapped by GetDestinationWastesPRImage: true shows the red X, false
            // is blank, and null is the question mark.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationWastesPR",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetDestinationWastesPRImage(r.DestinationWastesPR)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.DestinationWastesPR,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // Only a NoFollow link gets an icon; a followed link shows the blank image.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colNoFollow",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetNoFollowImage(r.NoFollow)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.NoFollow,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // With GetSourcePageIndexImage, both null and true show the blank image, so only an
            // explicit false is marked with the gray X. The follow and canonical columns for the
            // source page map their values the same way.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colSourcePageIndex",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetSourcePageIndexImage(r.SourcePageIndex)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.SourcePageIndex,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colSourcePageFollow",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetSourcePageFollowImage(r.SourcePageFollow)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.SourcePageFollow,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colSourceIsCanonical",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetSourcePageIsCanonicalImage(r.SourcePageIsCanonical)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.SourcePageIsCanonical,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // Destination page columns separate the three states: null gets the gray question
            // mark, unlike the source page columns above.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationPageIndex",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetDestinationPageIndexImage(r.DestinationPageIndex)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.DestinationPageIndex,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationPageFollow",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetDestinationPageFollowImage(r.DestinationPageFollow)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.DestinationPageFollow,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationPageIsCanonical",
                    DataCell = new ImageViewCell() { Binding = Binding.Property<LinkDescriptor, Image>(r => GetDestinationPageIsCanonicalImage(r.DestinationPageIsCanonical)) },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.DestinationPageIsCanonical,
                typeof(bool),
                true,
                TextAlignment.Center
            );

            // DestinationHopsText is shown as plain left-aligned text with a 90-pixel width.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colDestinationHopsText",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.DestinationHopsText), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.DestinationHopsText,
                typeof(string),
                true,
                null
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colTitleValue",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.Title), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 90
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.Title,
                typeof(string),
                true,
                null
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colTarget",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.Target), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.Target,
                typeof(string),
                true,
                null
            );

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colRel",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.Rel), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.Rel,
                typeof(string),
                true,
                null
            );

            // Line and position columns use clickable link cells, and Func supplies the text
            // shown. Only on WPF does a click on one of these cells open the short code/DOM menu
            // through linkButton_Click; on other platforms no click handler is attached here.
            var linkButtonCell = new LinkButtonCustomCell<LinkDescriptor>() { Func = (LinkDescriptor m) => m.LineNumber };
            if (this.Platform.IsWpf)
            {
                linkButtonCell.Click += (sender, e) => this.linkButton_Click(this, EventArgs.Empty);
            }

            grid.AddPickColumn<LinkDescriptor>(
                  new GridColumnEx<LinkDescriptor>() {
                      Name = "colLine",
                      DataCell = linkButtonCell,
                      Editable = false,
                      AutoSize = false,
                      Sortable = true,
                      Width = 60
                  },
                    typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                    true, false, true,
                    x => x.LineNumber,
                    typeof(string),
                    true,
                    null
              );

            // Same wiring as the line column, but the cell shows LinePosition.
            var linkButtonCell2 = new LinkButtonCustomCell<LinkDescriptor>() { Func = (LinkDescriptor m) => m.LinePosition };
            if (this.Platform.IsWpf)
            {
                linkButtonCell2.Click += (sender, e) => this.linkButton_Click(this, EventArgs.Empty);
            }

            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colPosition",
                    DataCell = linkButtonCell2,
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, true,
                x => x.LinePosition,
                typeof(string),
                true,
                null
            );

            // The raw HRef column is the last one registered and is 200 pixels wide.
            grid.AddPickColumn<LinkDescriptor>(
                new GridColumnEx<LinkDescriptor>() {
                    Name = "colHRef",
                    DataCell = new TextBoxCell() { Binding = Binding.Property((LinkDescriptor r) => r.HRef), TextAlignment = TextAlignment.Left },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm),
                true, false, false,
                x => x.HRef,
                typeof(string),
                true,
                null
            );

            // A right-click on the grid rebuilds the shared context menu with the grid's own items
            // plus the six link actions.
            grid.RightMouseButtonClicked += grid_RightMouseButtonClicked;

            // Column group builders for the Sa, Bwt and Moz data, all typed to LinkDescriptor.
            // They are set here, before any of the Add*Data handlers below can run.
            this.grid.SaColumnGroupBuilder = new SaColumnGroupBuilder<LinkDescriptor>();
            this.grid.BwtColumnGroupBuilder = new BwtColumnGroupBuilder<LinkDescriptor>();
            this.grid.MozColumnGroupBuilder = new MozColumnGroupBuilder<LinkDescriptor>();

            // An empty list, so no link grid column is marked mandatory, unlike the Pic and Url
            // columns of the two page grids.
            grid.MandatoryColumns = new List<object>();

            #region Controller

            // The Show* flags hide the field a tree groups by: the link type tree hides link type
            // and the anchor text tree hides anchor text. All four trees hide the source URL.
            suggTreeLinksByLinkType.ShowAnchorText = true;
            suggTreeLinksByLinkType.ShowCanPassPR = true;
            suggTreeLinksByLinkType.ShowDestinationReceivesPR = true;
            suggTreeLinksByLinkType.ShowDestinationUrl = true;
            suggTreeLinksByLinkType.ShowDestinationWastesPR = true;
            suggTreeLinksByLinkType.ShowLinkType = false;
            suggTreeLinksByLinkType.ShowNoFollow = true;
            suggTreeLinksByLinkType.ShowSourceUrl = false;
            suggTreeLinksByLinkType.ShowTitle = true;
            suggTreeLinksByLinkType.ShowTopItemChars = false;
            suggTreeLinksByLinkType.ShowTopItemWords = false;

            // Only the anchor text tree turns on ShowTopItemChars and ShowTopItemWords.
            suggTreeLinksByAnchorText.ShowAnchorText = false;
            suggTreeLinksByAnchorText.ShowCanPassPR = true;
            suggTreeLinksByAnchorText.ShowDestinationReceivesPR = true;
            suggTreeLinksByAnchorText.ShowDestinationUrl = true;
            suggTreeLinksByAnchorText.ShowDestinationWastesPR = true;
            suggTreeLinksByAnchorText.ShowLinkType = true;
            suggTreeLinksByAnchorText.ShowNoFollow = true;
            suggTreeLinksByAnchorText.ShowSourceUrl = false;
            suggTreeLinksByAnchorText.ShowTitle = true;
            suggTreeLinksByAnchorText.ShowTopItemChars = true;
            suggTreeLinksByAnchorText.ShowTopItemWords = true;

            // The root domain and host name trees share the same flags: everything shown except
            // the source URL and the top item characters and words.
            suggTreeLinksByRootDomain.ShowAnchorText = true;
            suggTreeLinksByRootDomain.ShowCanPassPR = true;
            suggTreeLinksByRootDomain.ShowDestinationReceivesPR = true;
            suggTreeLinksByRootDomain.ShowDestinationUrl = true;
            suggTreeLinksByRootDomain.ShowDestinationWastesPR = true;
            suggTreeLinksByRootDomain.ShowLinkType = true;
            suggTreeLinksByRootDomain.ShowNoFollow = true;
            suggTreeLinksByRootDomain.ShowSourceUrl = false;
            suggTreeLinksByRootDomain.ShowTitle = true;
            suggTreeLinksByRootDomain.ShowTopItemChars = false;
            suggTreeLinksByRootDomain.ShowTopItemWords = false;

            suggTreeLinksByHostName.ShowAnchorText = true;
            suggTreeLinksByHostName.ShowCanPassPR = true;
            suggTreeLinksByHostName.ShowDestinationReceivesPR = true;
            suggTreeLinksByHostName.ShowDestinationUrl = true;
            suggTreeLinksByHostName.ShowDestinationWastesPR = true;
            suggTreeLinksByHostName.ShowLinkType = true;
            suggTreeLinksByHostName.ShowNoFollow = true;
            suggTreeLinksByHostName.ShowSourceUrl = false;
            suggTreeLinksByHostName.ShowTitle = true;
            suggTreeLinksByHostName.ShowTopItemChars = false;
            suggTreeLinksByHostName.ShowTopItemWords = false;

            // Created once; the two show methods below clear it before every use.
            this.contextMenu = new ContextMenu();

            // This click handler is attached directly, unlike the drop-down entries, which act
            // through Command.Executed.
            tsBtnShowHideColumns.Click += tsBtnShowHideColumns_Click;
            // Each drop-down entry is a ListItemExt whose Command is created inline and kept in a
            // field, so that both the entry and its command can be retitled later.
            this.tsDrpExportTo.Items.Add(
                    tsMiExportToExcel = new ListItemExt() { Command = this.cmdExportToExcel = new Eto.Forms.Command() }
                );
            this.tsDrpExportTo.Items.Add(
                    tsMiExportToCSV = new ListItemExt() { Command = this.cmdExportToCSV = new Eto.Forms.Command() }
                );

            this.tsDrpAddSA.Items.Add(
                    miAddSaSourceURL = new ListItemExt() { Command = this.cmdAddSaSourceURL = new Eto.Forms.Command() }
                );
            this.tsDrpAddSA.Items.Add(
                    miAddSaDestinationURL = new ListItemExt() { Command = this.cmdAddSaDestinationURL = new Eto.Forms.Command() }
                );

            this.tsDrpAddBwt.Items.Add(
                    miAddBwtSourceURL = new ListItemExt() { Command = this.cmdAddBwtSourceURL = new Eto.Forms.Command() }
                );
            this.tsDrpAddBwt.Items.Add(
                    miAddBwtDestinationURL = new ListItemExt() { Command = this.cmdAddBwtDestinationURL = new Eto.Forms.Command() }
                );

            this.tsDrpAddMoz.Items.Add(
                    miAddMozSourceURL = new ListItemExt() { Command = this.cmdAddMozSourceURL = new Eto.Forms.Command() }
                );
            this.tsDrpAddMoz.Items.Add(
                    miAddMozDestinationURL = new ListItemExt() { Command = this.cmdAddMozDestinationURL = new Eto.Forms.Command() }
                );
            // Each command's Executed event forwards to the handler with the same role. The Bwt
            // source command goes to addBingSearchTrafficDatasourceURLToolStripMenuItem_Click.
            cmdExportToExcel.Executed += (sender, e) => tsMiExportToExcel_Click(sender, e);
            cmdExportToCSV.Executed += (sender, e) => tsMiExportToCSV_Click(sender, e);
            cmdAddSaSourceURL.Executed += (sender, e) => miAddSaSourceURL_Click(sender, e);
            cmdAddSaDestinationURL.Executed += (sender, e) => miAddSaDestinationURL_Click(sender, e);
            cmdAddBwtSourceURL.Executed += (sender, e) => addBingSearchTrafficDatasourceURLToolStripMenuItem_Click(sender, e);
            cmdAddBwtDestinationURL.Executed += (sender, e) => miAddBwtDestinationURL_Click(sender, e);
            cmdAddMozSourceURL.Executed += (sender, e) => miAddMozSourceURL_Click(sender, e);
            cmdAddMozDestinationURL.Executed += (sender, e) => miAddMozDestinationURL_Click(sender, e);

            // The six link actions are button menu items backed by commands. They are built once,
            // and each context menu re-adds these same instances.
            this.miCopySourceURL = new ButtonMenuItem() { Command = this.cmdCopySourceURL = new Eto.Forms.Command() };
            this.miBrowseSourceURL = new ButtonMenuItem() { Command = this.cmdBrowseSourceURL = new Eto.Forms.Command() };
            this.miCopyDestinationURL = new ButtonMenuItem() { Command = this.cmdCopyDestinationURL = new Eto.Forms.Command() };
            this.miBrowseDestinationURL = new ButtonMenuItem() { Command = this.cmdBrowseDestinationURL = new Eto.Forms.Command() };
            this.miShowInCode = new ButtonMenuItem() { Command = this.cmdShowInCode = new Eto.Forms.Command() };
            this.miShowInDOM = new ButtonMenuItem() { Command = this.cmdShowInDOM = new Eto.Forms.Command() };

            // The handlers below forward each action to the controller for the selected row.
            cmdCopySourceURL.Executed += (sender, e) => miCopySourceURL_Click(sender, e);
            cmdBrowseSourceURL.Executed += (sender, e) => miBrowseSourceURL_Click(sender, e);
            cmdCopyDestinationURL.Executed += (sender, e) => miCopyDestinationURL_Click(sender, e);
            cmdBrowseDestinationURL.Executed += (sender, e) => miBrowseDestinationURL_Click(sender, e);
            cmdShowInCode.Executed += (sender, e) => miShowInCode_Click(sender, e);
            cmdShowInDOM.Executed += (sender, e) => miShowInDOM_Click(sender, e);

            // Summary and link list are plain layouts, so DummyView wraps each one as the IView
            // that CustomTabPage needs; the other six pages receive the suggestion views directly.
            IView summaryIView = new DummyView(this.summaryLayout as Control);

            IView linkListIView = new DummyView(this.linkListLayout as Control);

            tabSummary = new CustomTabPage(summaryIView, null, null, null, null, null);
            tabLinkList = new CustomTabPage(linkListIView, null, null, null, null, null);
            tabLinksByLinkType = new CustomTabPage(this.suggTreeLinksByLinkType, null, null, null, null, null);
            tabLinksByAnchorText = new CustomTabPage(this.suggTreeLinksByAnchorText, null, null, null, null, null);
            tabLinksByRootDomain = new CustomTabPage(this.suggTreeLinksByRootDomain, null, null, null, null, null);
            tabLinksByHostName = new CustomTabPage(this.suggTreeLinksByHostName, null, null, null, null, null);
            tabMatchingPages = new CustomTabPage(this.suggGridMatchingPages, null, null, null, null, null);
            tabNonMatchingPages = new CustomTabPage(this.suggGridNonMatchingPages, null, null, null, null, null);

            // The controller is created once all tab pages exist, with this form as its view, and
            // the base Controller property is given the same instance.
            this.controller = new LinksInspectorFormController(this);
            this.Controller = controller;
            // The combo is filled and subscribed before index 0 is selected, so that setting the
            // first match type goes through the handler to the controller.
            LocalizedEnumComboHelper.SetDataSource<EnumMatchType>(cmbUrlMatchType);
            cmbUrlMatchType.SelectedIndexChanged += (sender, e) => cmbUrlMatchType_SelectedIndexChanged(sender, e);
            cmbUrlMatchType.SelectedIndex = 0;

            // The filter combo follows the same order, but its handler returns early while
            // processEvents is still false.
            LocalizedEnumComboHelper.SetDataSource<LinksFilterEnum>(tsCmbShowWhat);
            tsCmbShowWhat.SelectedIndexChanged += (sender, e) => tsCmbShowWhat_SelectedIndexChanged(sender, e);
            tsCmbShowWhat.SelectedIndex = 0;

            // Called once directly to set every caption from resources. It needs the tab pages,
            // commands and controller created above.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // Pages are added in display order; only the last call passes true as its third
            // argument.
            tabControl.AddPage(tabSummary, false, false);
            tabControl.AddPage(tabLinkList, false, false);
            tabControl.AddPage(tabLinksByLinkType, false, false);
            tabControl.AddPage(tabLinksByAnchorText, false, false);
            tabControl.AddPage(tabLinksByRootDomain, false, false);
            tabControl.AddPage(tabLinksByHostName, false, false);
            tabControl.AddPage(tabMatchingPages, false, false);
            tabControl.AddPage(tabNonMatchingPages, false, true);
            // The summary page is selected before the two selection handlers are attached, so this
            // first selection runs neither tabControl_Selecting nor
            // tabControl_SelectedIndexChanged.
            tabControl.SelectedPage = tabSummary;
            tabControl.SelectedIndexChanged+= tabControl_SelectedIndexChanged;
            tabControl.Selecting+= tabControl_Selecting;

            btnCompute.Click += btnCompute_Click;

            // The links under the pies and in the summary toolbar only set SelectedPage, so
            // tabControl_Selecting can still cancel them while loading or when the detail tabs are
            // not allowed.
            lnkRootDomain.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabLinksByRootDomain; };
            lnkHostName.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabLinksByHostName; };
            lnkAnchorText.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabLinksByAnchorText; };
            lnkLinkType.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabLinksByLinkType; };

            tsLnkViewLinkList.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabLinkList; };
            tsLnkViewMatchingPages.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabMatchingPages; };
            tsLnkViewNonMatchingPages.Click += (sender, e) => { this.tabControl.SelectedPage = this.tabNonMatchingPages; };
            // The overlay's link runs the same Compute as the button.
            emptyGridC2A.LinkClicked += (object sender, EventArgs e) => { this.btnCompute_Click(sender, e); };

            // Form-level key handler for the G shortcut.
            this.KeyDown += LinksInspectorForm_KeyDown;

            // Maps each grid row to its SourcePage, with a null row giving null. The selector is
            // kept only in the Tag of the link list page.
            var pgsel = new GridPageSelector<LinkDescriptor>(
                grid,
                (lnk=> lnk == null ? null : lnk.SourcePage),
                Platform.IsMac
            );
            tabLinkList.Tag = pgsel;

            // From here on, changing tsCmbShowWhat rebinds the filtered list.
            processEvents = true;

            #endregion Controller

        }

        /// <summary>
        /// Creates and positions the controls without attaching any handlers or text. summaryLayout
        /// starts with only its toolbar; the pie table goes into graphsSLI and is added later.
        /// pnlTabs stacks the tab control and a 300-pixel-wide overlay at (0,0), and on every size
        /// change it stretches the tabs and moves the overlay to ((width-300)/2, height/4). For a
        /// 900x600 panel that point is (300,150). A width of -1 skips the resize. The top panel
        /// holds the two criteria labels above their inputs, next to the compute button.
        /// </summary>
        private void InitializeComponent() {
            tlpSummary = new TableLayout { Spacing = new Size(8, 0) };
            tlpSummary.Rows.Add(new TableRow(
                    new TableCell(pieLinkType = new BreakDownPieGraphStringLinks(), true),
                    new TableCell(pieAnchorText = new BreakDownPieGraphStringLinks(), true)
                ) { ScaleHeight = true });
            tlpSummary.Rows.Add(new TableRow(
                    new TableCell(lnkLinkType = new LinkButton(), true),
                    new TableCell(lnkAnchorText = new LinkButton(), true)
                ));
            tlpSummary.Rows.Add(new TableRow(new Label { Height = 10 }));
            tlpSummary.Rows.Add(new TableRow(
                    new TableCell(pieRootDomain = new BreakDownPieGraphStringLinks(), true),
                    new TableCell(pieHostName = new BreakDownPieGraphStringLinks(), true)
                ) { ScaleHeight = true });
            tlpSummary.Rows.Add(new TableRow(
                    new TableCell(lnkRootDomain = new LinkButton(), true),
                    new TableCell(lnkHostName = new LinkButton(), true)
                ));
            tlpSummary.Rows.Add(new TableRow(new Label { Height = 10 }));
            tlpSummary.Rows.Add(new TableRow(
                    new TableCell(pieCanPassPR = new BreakDownPieGraphBoolLinks(), true),
                    new TableCell(pieFollowNoFollow = new BreakDownPieGraphBoolLinks(), true)
                ) { ScaleHeight = true });
            graphsSLI = new StackLayoutItem(tlpSummary, true);

            // summary tab
            summaryLayout = new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 20,
                Spacing = 20
            };
            var summaryToolbar = new StackLayout { Orientation = Orientation.Horizontal, VerticalContentAlignment = VerticalAlignment.Top };
            summaryToolbar.Items.Add(new StackLayoutItem(tsLnkViewLinkList = new LinkButton(), false));
            summaryToolbar.Items.Add(new Label { Width = 6 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsTxtSummaryLinksFound = new TextBox {
                Width = 150,
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            }, false));
            summaryToolbar.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsLnkViewMatchingPages = new LinkButton(), false));
            summaryToolbar.Items.Add(new Label { Width = 6 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsTxtSummaryMatchingPages = new TextBox {
                Width = 150,
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            }, false));
            summaryToolbar.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsLnkViewNonMatchingPages = new LinkButton(), false));
            summaryToolbar.Items.Add(new Label { Width = 6 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsTxtSummaryNonMatchingPages = new TextBox {
                Width = 150,
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            }, false));
            summaryLayout.Items.Add(summaryToolbar);

            // link list tab
            linkListLayout = new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 20,
                Spacing = 20
            };
            tsLinkList = new StackLayout { Orientation = Orientation.Horizontal, VerticalContentAlignment = VerticalAlignment.Top };
            tsLinkList.Items.Add(new StackLayoutItem(tsLblLinksFound = new Label(), false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsTxtLinksFound = new TextBox {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                Width = 120
            }, false));
            tsLinkList.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsLinkList.Items.Add(new StackLayoutItem(tsLblShowWhat = new Label(), false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsCmbShowWhat = new ComboBox { ReadOnly = true, Width = 120 }, false));
            tsLinkList.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsLinkList.Items.Add(new StackLayoutItem(tsLblShown = new Label(), false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsTxtShown = new TextBox {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                Width = 120
            }, false));
            tsLinkList.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsLinkList.Items.Add(new StackLayoutItem(tsBtnShowHideColumns = new CustomImageLinkButton {
                ImageActive = bmpPickColumns,
                BackgroundColorPassive = SystemColors.Control,
                BackgroundColorPressed = SystemColors.Control,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                Spacing = 4,
                Size = new Size(100, 18)
            }, false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsDrpExportTo = new DropDownMenuItem {
                Size = new Size(100, 18),
                Image = bmpExcel,
                ReplaceMainImage = false,
                ReplaceMainText = false
            }, false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsDrpAddSA = new DropDownMenuItem {
                Size = new Size(29, 18),
                Image = bmpGsc,
                ReplaceMainImage = false,
                ReplaceMainText = false
            }, false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsDrpAddBwt = new DropDownMenuItem {
                Size = new Size(29, 18),
                Image = bmpBing,
                ReplaceMainImage = false,
                ReplaceMainText = false
            }, false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsDrpAddMoz = new DropDownMenuItem {
                Size = new Size(29, 18),
                Image = bmpMoz,
                ReplaceMainImage = false,
                ReplaceMainText = false
            }, false));
            tsLinkList.Items.Add(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsLinkList.Items.Add(new StackLayoutItem(tsLblMatchingPages = new Label(), false));
            tsLinkList.Items.Add(new Label { Width = 6 });
            tsLinkList.Items.Add(new StackLayoutItem(tsTxtMatchingPages = new TextBox {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                Width = 120,
                TextAlignment = TextAlignment.Center
            }, false));
            linkListLayout.Items.Add(new StackLayoutItem(tsLinkList, false));
            linkListLayout.Items.Add(new StackLayoutItem(grid = new DataGridViewExView(), true));

            // tabs with the empty result overlay
            pnlTabs = new PixelLayout();
            tabControl = new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5, false, false);
            int emptyGridC2AWidth = 300;
            emptyGridC2A = new EmptyControlC2A(null) { Width = emptyGridC2AWidth };
            pnlTabs.Add(tabControl, new Point(0, 0));
            pnlTabs.Add(emptyGridC2A, new Point(0, 0));
            pnlTabs.SizeChanged += (sender, e) => {
                if (pnlTabs.Width == -1)
                    return;
                tabControl.Size = new Size(pnlTabs.Width, pnlTabs.Height);
                pnlTabs.Move(emptyGridC2A, new Point((pnlTabs.Width - emptyGridC2AWidth) / 2, pnlTabs.Height / 4));
            };

            // top panel
            pnlTop = new StackLayout {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Bottom,
                Padding = 12,
                Spacing = 20
            };
            var tlpTop = new TableLayout { Spacing = new Size(8, 0) };
            tlpTop.Rows.Add(new TableRow(
                    new TableCell(lblUrlMatchType = new Label(), true),
                    new TableCell(lblUrlToMatch = new Label(), true)
                ));
            tlpTop.Rows.Add(new TableRow(
                    new TableCell(cmbUrlMatchType = new DropDown { Width = 120 }, true),
                    new TableCell(txtUrlToMatch = new TextBox { Width = 200 }, true)
                ));
            pnlTop.Items.Add(tlpTop);
            pnlTop.Items.Add(new StackLayoutItem(btnCompute = new Button { Size = new Size(184, 35) }, false));

            var layout = new StackLayout {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6
            };
            layout.Items.Add(new StackLayoutItem(pnlTop, false));
            layout.Items.Add(new StackLayoutItem(pnlTabs, true));
            backgroundLayout = layout;
            SetContent(backgroundLayout);
        }

        #endregion Constructors / Initializers

        #region New in Eto.Forms

        /// <summary>
        /// Every switch is cancelled while the controller is loading data. Otherwise the summary
        /// page is always allowed, and the other pages only when UserCanSeeDetailTabs is true.
        /// </summary>
        private void tabControl_Selecting(object sender, CustomTabControlCancelEventArgs e) {
            if (controller.LoadingData) {
                e.Cancel = true;
                return;
            }
            if (e.TabPage == tabSummary)
                return;
            if (controller.UserCanSeeDetailTabs)
                return;
            // A blocked detail tab stays unselected, and InvokePromo is called in its place.
            e.Cancel = true;
            controller.InvokePromo();
        }

        private void LinksInspectorForm_KeyDown(object sender, KeyEventArgs e) {
            // Pressing G on the form, outside the URL box, runs the same compute as the button.
            if (e.Key== Keys.G && !txtUrlToMatch.HasFocus) {
                btnCompute_Click(btnCompute, EventArgs.Empty);
            }
        }


        #endregion New in Eto.Forms

        /// <summary>
        /// Opens the application's column picker for this grid, so users can add or remove pick
        /// columns.
        /// </summary>
        private void tsBtnShowHideColumns_Click(object sender, ImageLinkButtonClickEventArgs e) {
            EtoApp.Instance.ShowGridColumnsPicker(grid);
        }

        /// <summary>
        /// Exports through the grid itself, the same grid that SortableBind fills.
        /// </summary>
        private void tsMiExportToExcel_Click(object sender, EventArgs e) {
            this.grid.ExportToExcel();
        }

        private void tsMiExportToCSV_Click(object sender, EventArgs e) {
            this.grid.ExportToCsv();
        }

        /// <summary>
        /// Each Add* handler first sets the grid controller's UrlProvider, replacing any provider a
        /// previous handler left, and then asks the grid to add the data. The source variants read
        /// the full URI of the link's source page.
        /// </summary>
        private void miAddSaSourceURL_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            this.grid.AddGSearchAnalyticsData();
        }

        /// <summary>
        /// The destination variants ask controller.GetFinalHopUrl for each link's URL instead of
        /// using the source page.
        /// </summary>
        private void miAddSaDestinationURL_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => this.controller.GetFinalHopUrl(x));
            this.grid.AddGSearchAnalyticsData();
        }

        /// <summary>
        /// Bwt data keyed by the source page URI, using the same provider as the Sa source handler.
        /// </summary>
        private void addBingSearchTrafficDatasourceURLToolStripMenuItem_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            this.grid.AddBwtData();
        }

        /// <summary>
        /// Bwt data keyed by each link's final hop URL.
        /// </summary>
        private void miAddBwtDestinationURL_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => this.controller.GetFinalHopUrl(x));
            this.grid.AddBwtData();
        }

        /// <summary>
        /// Moz handlers also set IsUrlEligibleForMozFunc, using the controller's source-side check
        /// here and the destination-side check in the handler below.
        /// </summary>
        private void miAddMozSourceURL_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => x.SourcePage.GetPageFullUri());
            this.grid.Controller.IsUrlEligibleForMozFunc = this.controller.EligibleForMozscapeDataSrc;
            this.grid.AddMozscapeData();
        }

        /// <summary>
        /// Destination variant: the provider and the eligibility check both come from the
        /// destination side of the controller.
        /// </summary>
        private void miAddMozDestinationURL_Click(object sender, EventArgs e) {
            this.grid.Controller.UrlProvider = new BrameVel.WinFormGui.Helpers.DataGridViewUrlProvider<LinkDescriptor>(x => this.controller.GetFinalHopUrl(x));
            this.grid.Controller.IsUrlEligibleForMozFunc = this.controller.EligibleForMozscapeDataDst;
            this.grid.AddMozscapeData();
        }

        /// <summary>
        /// Ignored until the constructor ends; after that, every filter change rebinds the list
        /// through the controller.
        /// </summary>
        private void tsCmbShowWhat_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.processEvents) { return; }
            controller.BindFilteredList();
        }

        /// <summary>
        /// Plain bool: true gives the green tick and false gives the nofollow icon.
        /// </summary>
        private Bitmap GetCanPassPRImage(bool canPassPR) {
            return canPassPR ? LinksInspectorForm.canPassPRIcon : LinksInspectorForm.cannotPassPRIcon;
        }

        /// <summary>
        /// Example: true gives dstReceivesYesPRIcon (the green tick), false gives the red X, and
        /// null gives the gray question mark.
        /// </summary>
        private Bitmap GetDestinationReceivesPRImage(bool? destinationReceivesPR) {
            return destinationReceivesPR != null ?
                ((bool)destinationReceivesPR ?
                    LinksInspectorForm.dstReceivesYesPRIcon : LinksInspectorForm.dstReceivesNotPRIcon) :
                        LinksInspectorForm.dstReceivesPrUnknownIcon;
        }

        /// <summary>
        /// Inverted mapping: true gives the red X, false gives the blank image, and null gives the
        /// question mark.
        /// </summary>
        private Bitmap GetDestinationWastesPRImage(bool? destinationWastesPR) {
            return destinationWastesPR != null ?
                ((bool)destinationWastesPR ?
                    LinksInspectorForm.dstWastesYesPRIcon : LinksInspectorForm.dstWastesNotPRIcon) :
                        LinksInspectorForm.dstWastesPrUnknownIcon;
        }

        /// <summary>
        /// Only true gets an icon; false maps to followIcon, which is the blank image.
        /// </summary>
        private Bitmap GetNoFollowImage(bool noFollow) {
            return noFollow ? LinksInspectorForm.nofollowIcon : LinksInspectorForm.followIcon;
        }

        /// <summary>
        /// A null value falls into the same branch as true, so only a definite false returns the
        /// gray X.
        /// </summary>
        private Bitmap GetSourcePageIndexImage(bool? sourcePageIndex) {
            return sourcePageIndex != null ?
                ((bool)sourcePageIndex ?
                    LinksInspectorForm.srcPageIndexIcon : LinksInspectorForm.srcPageNoIndexIcon) :
                        LinksInspectorForm.srcPageIndexIcon;
        }

        /// <summary>
        /// null and true both give the blank image; false gives the nofollow icon.
        /// </summary>
        private Bitmap GetSourcePageFollowImage(bool? sourcePageFollow) {
            return sourcePageFollow != null ?
                ((bool)sourcePageFollow ?
                    LinksInspectorForm.srcPageFollowIcon : LinksInspectorForm.srcPageNoFollowIcon) :
                        LinksInspectorForm.srcPageFollowIcon;
        }

        /// <summary>
        /// null and true both give the blank image; false gives the gray X.
        /// </summary>
        private Bitmap GetSourcePageIsCanonicalImage(bool? sourcePageIsCanonical) {
            return sourcePageIsCanonical != null ?
                ((bool)sourcePageIsCanonical ?
                    LinksInspectorForm.srcPageCanonicalIcon : LinksInspectorForm.srcPageNonCanonicalIcon) :
                        LinksInspectorForm.srcPageCanonicalIcon;
        }

        /// <summary>
        /// Three separate states: blank for true, the nofollow icon for false, and the question
        /// mark for null.
        /// </summary>
        private Bitmap GetDestinationPageIndexImage(bool? destinationPageIndex) {
            return destinationPageIndex != null ?
                ((bool)destinationPageIndex ?
                    LinksInspectorForm.destIndexYesIcon : LinksInspectorForm.destIndexNoIcon) :
                        LinksInspectorForm.destIndexUnknownIcon;
        }

        /// <summary>
        /// Same three-way mapping as the destination index column.
        /// </summary>
        private Bitmap GetDestinationPageFollowImage(bool? destinationPageFollow) {
            return destinationPageFollow != null ?
                ((bool)destinationPageFollow ?
                    LinksInspectorForm.destFollowYesIcon : LinksInspectorForm.destFollowNoIcon) :
                        LinksInspectorForm.destFollowUnknownIcon;
        }

        /// <summary>
        /// true is blank, false is the gray X, and null is the gray question mark.
        /// </summary>
        private Bitmap GetDestinationPageIsCanonicalImage(bool? destinationPageIsCanonical) {
            return destinationPageIsCanonical != null ?
                ((bool)destinationPageIsCanonical ?
                    LinksInspectorForm.dstPageCanonicalIcon : LinksInspectorForm.dstPageNonCanonicalIcon) :
                        LinksInspectorForm.dstPageCanonicalUnknownIcon;
        }

        #region ILinksInspectorFormView implementation

        /// <summary>
        /// The GetTabWrapper method.
        /// </summary>
        public ITabPageAdapter GetTabWrapper(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            // Wraps one of the four grouping pages for the controller; other enum values throw
            // inside GetTabPage.
            return new TabPageAdapterEto(GetTabPage(linkEnum));
        }

        /// <summary>
        /// The IsTabSelected method.
        /// </summary>
        public Func<bool> IsTabSelected(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            // Returns a delegate, not a value. The page is looked up once, and each call then
            // compares it with its tab control's current SelectedPage, so the controller can check
            // the selection later.
            var t = GetTabPage(linkEnum);
            return () => t == t.TabControl.SelectedPage;
		}

        /// <summary>
        /// Only AnchorText, HostName, LinkType and RootDomain map to a page; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private CustomTabPage GetTabPage(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum) {
            switch (linkEnum) {
                case LinksInspectorFormController.EnumLinkInspectorTabs.AnchorText: return tabLinksByAnchorText;
                case LinksInspectorFormController.EnumLinkInspectorTabs.HostName: return tabLinksByHostName;
                case LinksInspectorFormController.EnumLinkInspectorTabs.LinkType: return tabLinksByLinkType;
                case LinksInspectorFormController.EnumLinkInspectorTabs.RootDomain: return tabLinksByRootDomain;


                default: throw new ArgumentOutOfRangeException(nameof(linkEnum));
            }
        }

        /// <summary>
        /// The SetPieRootDomainParameters method.
        /// </summary>
        public void SetPieRootDomainParameters(PieChartParameters<string, LinkDescriptor> pieRootDomainParams) {
            // Each pie setter hands the controller's parameters to one chart. The string-keyed
            // charts are root domain, host name, anchor text and link type; follow/nofollow and
            // can-pass-PR are bool-keyed.
            this.pieRootDomain.SetParameters(pieRootDomainParams);
        }

        /// <summary>
        /// The SetPieHostNameParameters method.
        /// </summary>
        public void SetPieHostNameParameters(PieChartParameters<string, LinkDescriptor> pieHostNameParams) {
            this.pieHostName.SetParameters(pieHostNameParams);
        }

        /// <summary>
        /// The SetPieAnchorTextParameters method.
        /// </summary>
        public void SetPieAnchorTextParameters(PieChartParameters<string, LinkDescriptor> pieAnchorTextParams) {
            this.pieAnchorText.SetParameters(pieAnchorTextParams);
        }

        /// <summary>
        /// The SetPieFollowNoFollowParameters method.
        /// </summary>
        public void SetPieFollowNoFollowParameters(PieChartParameters<bool, LinkDescriptor> pieFollowNoFollowParams) {
            this.pieFollowNoFollow.SetParameters(pieFollowNoFollowParams);
        }

        /// <summary>
        /// The SetPieCanPassPRParameters method.
        /// </summary>
        public void SetPieCanPassPRParameters(PieChartParameters<bool, LinkDescriptor> pieCanPassPRParams) {
            this.pieCanPassPR.SetParameters(pieCanPassPRParams);
        }

        /// <summary>
        /// The SetPieLinkTypeParameters method.
        /// </summary>
        public void SetPieLinkTypeParameters(PieChartParameters<string, LinkDescriptor> pieLinkTypeParams) {
            this.pieLinkType.SetParameters(pieLinkTypeParams);
        }

        /// <summary>Subscribes the controller to the page selection of every tab page</summary>
        public void RegisterPageSelectors() {
            // Removing the handler before adding it keeps exactly one OnPageNodeSelected
            // subscription per page, even when this method runs more than once.
            UISuggestionsHelper.RegisterPageSelectors(tabControl.TabPages, x => {
                x.PageNodeSelected -= controller.OnPageNodeSelected;
                x.PageNodeSelected += controller.OnPageNodeSelected;
            });
        }

        /// <summary>
        /// Combo match type selected index changed
        /// </summary>
        /// <param name="sender">The control sending the event</param>
        /// <param name="e">Event Arguments</param>
        private void cmbUrlMatchType_SelectedIndexChanged(object sender, EventArgs e) {
            // The form reads nothing itself; the controller decides what a match type change
            // means.
            controller.ComboUrlMatchType_SelectedIndexChanged();
        }

		/// <summary>
		/// Sets the text of the control which lists the target URL matching criteria
		/// </summary>
		public void SetUrlToMatchWatermark(string watermarkText) {
            // The text appears as placeholder text inside the URL box.
            txtUrlToMatch.PlaceholderText = watermarkText;
		}

		/// <summary>
		/// Gets the selected match type from the selection combo.
		/// </summary>
		public EnumMatchType GetSelectedMatchType() {
            // Converts the combo's localized entry back to the EnumMatchType value.
            return LocalizedEnumComboHelper.GetSelectedValue<EnumMatchType>(cmbUrlMatchType);
        }

		/// <summary>
		/// The InvokeAsync method.
		/// </summary>
		public void InvokeAsync(Action action) {
            // Queues the action through Application.Instance.AsyncInvoke and returns without
            // waiting for it to run.
            Application.Instance.AsyncInvoke(action);
		}

		/// <summary>
		/// The UpdateGraphs method.
		/// </summary>
		private void UpdateGraphs() {
            // Redraws the six summary pies, then every report in controller.Reports that has a
            // SuggTree; reports without one are skipped. Called after a language change.
            this.pieRootDomain.GraphBreakDown();
            this.pieHostName.GraphBreakDown();
            this.pieAnchorText.GraphBreakDown();
            this.pieFollowNoFollow.GraphBreakDown();
            this.pieCanPassPR.GraphBreakDown();
            this.pieLinkType.GraphBreakDown();
            foreach (var r in controller.Reports)
                if (r.SuggTree != null)
                    r.SuggTree.GraphPieChart();
        }

		/// <summary>
		/// Preserve the choice made by the user after the language of the UI has been changed
		/// </summary>
		public void PreservePreviousLocalizedPropertyValue(EnumMatchType matchType) {
            // Reselects the given match type after the combo has been refilled with localized
            // names.
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue<EnumMatchType>(cmbUrlMatchType, matchType);
        }

        /// <summary>the target may be domain only or domain+path and it may be decorate with protocol or not</summary>
        public void SetGridGwtPreferredSiteProperty(string baseUri) {
            // The value is stored on the grid as is, with no parsing here.
            this.grid.GwtPreferredSiteProperty = baseUri;
        }

		/// <summary>
		/// Gets and sets the URL to match
		/// </summary>
		public string UrlToMatchText {
            // The getter reads the box directly, while the setter posts the write through
            // SafeEtoGui.SafePost.
            get { return txtUrlToMatch.Text; }
            set {
                SafeEtoGui.SafePost(() => {
                    txtUrlToMatch.Text = value;
                });
            }
        }

        /// <summary>
        /// Runs after a switch has passed tabControl_Selecting; a null selection is ignored.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
            var tp = tabControl.SelectedPage;
            if (tp == null)
                return;
            // Each grouping tab prepares its own tree when entered.
            if (tp == tabLinksByRootDomain) suggTreeLinksByRootDomain.PrepareIfNeeded();
            else if (tp == tabLinksByHostName) suggTreeLinksByHostName.PrepareIfNeeded();
            else if (tp == tabLinksByAnchorText) suggTreeLinksByAnchorText.PrepareIfNeeded();
            else if (tp == tabLinksByLinkType) suggTreeLinksByLinkType.PrepareIfNeeded();
            // The page selected inside the new tab is passed to controller.OnPageNodeSelected,
            // just as when a page node is chosen.
            var page = UISuggestionsHelper.GetSelectedPage(tp);
            this.controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
        }

        /// <summary>
        /// The controller works out which URL to copy; CopyToClipboard below is its route back to
        /// the clipboard.
        /// </summary>
        private void miCopySourceURL_Click(object sender, EventArgs e) {
            controller.CopySourceURL();
        }

        /// <summary>permits the the controller to reach the global clipboard</summary>
        public void CopyToClipboard(string text) {
            // A new Clipboard instance is created on each call, and setting its Text writes to the
            // system clipboard.
            new Clipboard().Text = text;
        }

        private void miBrowseSourceURL_Click(object sender, EventArgs e) {
            // The form's native window handle is passed along with the controller's browse call.
            IntPtr hWnd = this.NativeHandle;
            controller.BrowseSourceURL(hWnd);
        }

        private void miCopyDestinationURL_Click(object sender, EventArgs e) {
            controller.CopyDestinationURL();
        }

        private void miBrowseDestinationURL_Click(object sender, EventArgs e) {
            IntPtr hWnd = this.NativeHandle;
            controller.BrowseDestinationURL(hWnd);
        }

        /// <summary>
        /// The menu item sender is handed to the controller unchanged.
        /// </summary>
        private void miShowInCode_Click(object sender, EventArgs e) {
            controller.DoShowInCode(sender);
        }

        private void miShowInDOM_Click(object sender, EventArgs e) {
            controller.DoShowInDom(sender);
        }

        /// <summary>
        /// The short menu opens only while a row is selected; with no selection the click does
        /// nothing.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e) {
            if (grid.GetSelectedItem<LinkDescriptor>() == null)
                return;
            ShowContextMenuShort();
        }

        /// <summary>
        /// Rebuilds the shared menu with just the show-in-code and show-in-DOM items, the same
        /// instances the full menu uses.
        /// </summary>
        private void ShowContextMenuShort() {
            contextMenu.Items.Clear();
			contextMenu.Items.Add(miShowInCode);
            contextMenu.Items.Add(miShowInDOM);
            contextMenu.Show(this);
        }

        /// <summary>
        /// Builds the full menu: the grid's own items come first, with a null entry meaning a
        /// separator.
        /// </summary>
        private void grid_RightMouseButtonClicked(object sender, EventArgs e) {
            contextMenu.Items.Clear();

            foreach (var mi in grid.GetContextMenuItems())
                if(mi==null)
                    contextMenu.Items.AddSeparator();
                else
                    contextMenu.Items.Add(mi);

            // With no LinkDescriptor selected, the method returns before Show, so no menu appears
            // at all.
            var page = GetSelectedItem();
            if (page == null)
                return;

            var li = ChoseMenuItemsForPage(page);
            // The link actions follow a separator so they stay apart from the grid's items; null
            // entries in this list become separators too.
            if (li.Count > 0) {
                contextMenu.Items.AddSeparator();
                foreach (var mi in li)
                    if(mi==null)
                        contextMenu.Items.AddSeparator();
                    else
                        contextMenu.Items.Add(mi);
            }

            contextMenu.Show(this);
        }

        /// <summary>
        /// Returns the six link actions in menu order: copy and browse the source URL, copy and
        /// browse the destination URL, show in code, show in DOM.
        /// </summary>
        private List<MenuItem> ChoseMenuItemsForPage(LinkDescriptor item) {
            return new List<MenuItem> { miCopySourceURL, miBrowseSourceURL, 
                    miCopyDestinationURL, miBrowseDestinationURL,
                    miShowInCode,miShowInDOM};
        }

        #region Getters

        /// <summary>
        /// The GetSuggTreeLinksByRootDomain method.
        /// </summary>

        public ISuggestionTreeLinksView GetSuggTreeLinksByRootDomain() {
            // These getters expose the concrete trees and grids through view interfaces, so the
            // controller can fill them without depending on Eto types.
            return this.suggTreeLinksByRootDomain;
        }

        /// <summary>
        /// The GetSuggTreeLinksByHostName method.
        /// </summary>
        public ISuggestionTreeLinksView GetSuggTreeLinksByHostName() {
            return this.suggTreeLinksByHostName;
        }

        /// <summary>
        /// The GetSuggTreeLinksByAnchorText method.
        /// </summary>
        public ISuggestionTreeLinksView GetSuggTreeLinksByAnchorText() {
            return this.suggTreeLinksByAnchorText;
        }

        /// <summary>
        /// The GetSuggTreeLinksByLinkType method.
        /// </summary>
        public ISuggestionTreeLinksView GetSuggTreeLinksByLinkType() {
            return this.suggTreeLinksByLinkType;
        }

        /// <summary>
        /// The GetSuggGridNonMatchingPages method.
        /// </summary>
        public ISuggestionGridPView GetSuggGridNonMatchingPages() {
            return this.suggGridNonMatchingPages;
        }

        /// <summary>
        /// The GetSuggGridMatchingPages method.
        /// </summary>
        public ISuggestionGridPView GetSuggGridMatchingPages() {
            return this.suggGridMatchingPages;
        }

        public LinkDescriptor GetSelectedItem() {
            // The as cast gives null when nothing is selected or the selected item is not a
            // LinkDescriptor.
            return grid.SelectedItem as LinkDescriptor;
        }

        #endregion Getters


        /// <summary>
        /// Progress callback. The counter text is formatted once, then one posted action writes it
        /// to both the link list counter and the summary counter.
        /// </summary>
        public void linkFinder_PercentageChanged(object sender, LinkFinderProgressionEventArgs e) {
            string linksFoundTxt = LinksInspectorFormController.GetCounterText(e.LinksFoundCount, e.InspectedLinksCount);
            SafeEtoGui.SafePost(() => {
                this.tsTxtLinksFound.Text = linksFoundTxt;
                this.tsTxtSummaryLinksFound.Text = linksFoundTxt;
            });
        }

        /// <summary>
        /// Aborts the controller's work first, then the base form.
        /// </summary>
        public override void Abort() {
            this.controller.Abort();
            base.Abort();
        }

        /// <summary>
        /// Gets a value indicating whether form aborted.
        /// </summary>
        public bool FormAborted {
            // Exposes the base Aborted state through the view interface.
            get { return Aborted; }
        }


        /// <summary>
        /// The GetListFilter method.
        /// </summary>
        public LinksFilterEnum GetListFilter() {
            // Converts the filter combo's localized entry back to the LinksFilterEnum value.
            return LocalizedEnumComboHelper.GetSelectedValue<LinksFilterEnum>(tsCmbShowWhat);
        }

        /// <summary>
        /// sorts and binds the figures in the Link List
        /// </summary>
        public void SortableBind(List<LinkDescriptor> list, ExportContext exportContext) {
            // Binds the list together with its export context on the grid.
            grid.SortableBind(list, exportContext);
        }

        /// <summary>
        /// The SetEmptyGridVisibility method.
        /// </summary>
        public void SetEmptyGridVisibility(bool visible) {
            // Hiding the overlay adds the pie table as item 1. Each branch checks the current
            // count, so repeated calls with the same value change nothing.
            if (summaryLayout.Items.Count == 1 && !visible) {
                summaryLayout.Items.Add(graphsSLI);
            }
            // Showing the overlay removes the pie table again. Example: a compute with 0 links
            // passes true, the count is 2, the graphs are removed and the overlay appears.
            if(summaryLayout.Items.Count == 2 & visible) {
                summaryLayout.Items.RemoveAt(1);
            }
            this.emptyGridC2A.Visible = visible;
        }

        /// <summary>
        /// The GetSummaryItemMatching method.
        /// </summary>
        public ISuggestionSummaryItem GetSummaryItemMatching(int matchingPagesCount, int inspPages, EnumAlertLevel alertLevel) {
            // Each summary item is tied to its tab page and carries the page count, the inspected
            // page count and the alert level.
            return new SuggestionSummaryItem(tabMatchingPages, matchingPagesCount, inspPages, alertLevel);
        }

        /// <summary>
        /// The GetSummaryItemNonMatching method.
        /// </summary>
        public ISuggestionSummaryItem GetSummaryItemNonMatching(int nonMatchingPagesCount, int inspPages, EnumAlertLevel alertLevel) {
            return new SuggestionSummaryItem(tabNonMatchingPages, nonMatchingPagesCount, inspPages, alertLevel);
        }

        /// <summary>
        /// The DisplayShownItemsNumber method.
        /// </summary>
        public void DisplayShownItemsNumber( string txt) {
            // Posted so the shown-count text is written through SafeEtoGui, like the other
            // counters.
            SafeEtoGui.SafePost(() => {
				this.tsTxtShown.Text = txt;
			});
        }

		/// <summary>
		/// Sets the keyboard focus on the Url to match
		/// </summary>
		public void SetFocusOnUrlToMatch() {
            // Focus is requested through a posted action as well.
            SafeEtoGui.SafePost(() => { this.txtUrlToMatch.Focus(); });
        }

		/// <summary>
		/// Sets the message shown when the link list is empty
		/// </summary>
		public void SetEmptyGridLabelMessage(string text) {
            this.emptyGridC2A.LabelMessage =
                           BrameVel.WinFormGui.Resources.Strings.LinksInspectorEmptyResultSet;
        }

        /// <summary>
        /// Runs once a LinkFinder result is ready. It feeds every pie and report tree its
        /// breakdowns, gives the grouping trees their dictionaries, toggles the empty overlay, and
        /// posts the counter texts.
        /// </summary>
        public void LoadUIOnDataReady(LinkFinder linkFinder, int nonMatchingPagesCount) {
            pieRootDomain.TakeDistributionBreakdown(linkFinder);
            pieHostName.TakeDistributionBreakdown(linkFinder);
            pieAnchorText.TakeDistributionBreakdown(linkFinder);
            pieFollowNoFollow.TakeDistributionBreakdown(linkFinder);
            pieCanPassPR.TakeDistributionBreakdown(linkFinder);
            pieLinkType.TakeDistributionBreakdown(linkFinder);

            foreach (var r in controller.Reports)
                if (r.SuggTree != null)
                    r.SuggTree.TakeDistributionBreakdown(linkFinder);

            // The total link count is passed along with each tree's raw distribution dictionary.
            int numberOfLinksFound = linkFinder.LinksFound.Count;

            suggTreeLinksByRootDomain.SetDictionary(linkFinder.DistributionByRootDomain.RawDictionary, numberOfLinksFound);
            suggTreeLinksByHostName.SetDictionary(linkFinder.DistributionByHostName.RawDictionary, numberOfLinksFound);
            suggTreeLinksByAnchorText.SetDictionary(linkFinder.DistributionByAnchorText.RawDictionary, numberOfLinksFound);
            suggTreeLinksByLinkType.SetDictionary(linkFinder.DistributionByLinkType.RawDictionary, numberOfLinksFound);

            // Marks each tree's previous model as stale after its new dictionary is set;
            // tabControl_SelectedIndexChanged calls PrepareIfNeeded when the tab is entered.
            suggTreeLinksByRootDomain.InvalidateOldModel();
            suggTreeLinksByHostName.InvalidateOldModel();
            suggTreeLinksByAnchorText.InvalidateOldModel();
            suggTreeLinksByLinkType.InvalidateOldModel();

            // A null LinksFound counts as 0 here, so the overlay appears and the graphs are
            // removed.
            int actualLinksFoundCount = (linkFinder.LinksFound != null ? linkFinder.LinksFound.Count : 0);
            this.SetEmptyGridVisibility(actualLinksFoundCount == 0);

            // Here a null LinksFound stays null, so GetCounterText receives null rather than 0.
            int? nullableLinksFoundCount = linkFinder.LinksFound == null ? (int?)null : linkFinder.LinksFound.Count;
            var linksFoundTxt = LinksInspectorFormController.GetCounterText(nullableLinksFoundCount, linkFinder.InspectedLinks);
            var matchingPagesTxt = LinksInspectorFormController.GetCounterText(linkFinder.MatchingHtmlPages, linkFinder.InspectedHtmlPages);
            // The non-matching count is passed as null whenever InspectedHtmlPages is null, so its
            // numerator is missing exactly when its denominator is.
            var nonMatchingPagesTxt = LinksInspectorFormController.GetCounterText(
                    linkFinder.InspectedHtmlPages== null ? null: (int?)nonMatchingPagesCount,
                    linkFinder.InspectedHtmlPages);

            // All five texts are computed first and then written in one posted action; the
            // non-matching text only has a summary box.
            SafeEtoGui.SafePost(() => {
                tsTxtLinksFound.Text = linksFoundTxt;
                tsTxtSummaryLinksFound.Text = linksFoundTxt;
                tsTxtMatchingPages.Text = matchingPagesTxt;
                tsTxtSummaryMatchingPages.Text = matchingPagesTxt;
                tsTxtSummaryNonMatchingPages.Text = nonMatchingPagesTxt;
            });
        }

        #endregion ILinksInspectorFormView implementation

        private void btnCompute_Click(object sender, EventArgs e) {
            // Every way to start a compute ends here: the button, the G key and the overlay link.
            controller.Compute();
        }

        /// <summary>
        /// Sets the error provider for the url to match text box
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="focus">Flag indicating if setting focus on control is needed</param>
        public void SetErrorProviderOnUrlToMatch(string message, bool focus = false) {
            // Reports the error in a modal message box owned by this form; focus moves to the URL
            // box afterwards only when focus is true.
            MessageBox.Show(this, message, WinFormGui.Resources.Strings.MessageTitleError, MessageBoxType.Error);
            if(focus)
                txtUrlToMatch.Focus();

        }

        /// <summary>
        /// The EnableDisableComputeButton method.
        /// </summary>
        public void EnableDisableComputeButton(bool enabled) {
            // Enabled uses the theme's ActionButton2 colour and disabled uses the system control
            // colour.
            Color col =
                enabled ?
                ThemeManager.CurrentTheme.ActionButton2
                :
                SystemColors.Control;
            // The colour is applied at once, while the Enabled change itself is posted.
            ThemeManager.SetActionButtomTheme(btnCompute, col);
            SafeEtoGui.SafePost(() => { btnCompute.Enabled = enabled; });
        }

        private void Instance_LanguageChanged(object sender, EventArgs e) {
            // Every caption comes from the resources of the WinFormGui LinksInspectorForm type,
            // under keys of the form "name.Text". A few keys serve as both Text and ToolTip.
            ComponentResourceManager cr = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm));

            this.tabSummary.TabTitle = cr.GetString("tabSummary.Text");
            this.tabLinkList.TabTitle = cr.GetString("tabLinkList.Text");
            this.tabLinksByLinkType.TabTitle = cr.GetString("tabLinksByLinkType.Text");
            this.tabLinksByAnchorText.TabTitle = cr.GetString("tabLinksByAnchorText.Text");
            this.tabLinksByRootDomain.TabTitle = cr.GetString("tabLinksByRootDomain.Text");
            this.tabLinksByHostName.TabTitle = cr.GetString("tabLinksByHostName.Text");
            this.tabMatchingPages.TabTitle = cr.GetString("tabMatchingPages.Text");
            this.tabNonMatchingPages.TabTitle = cr.GetString("tabNonMatchingPages.Text");

            lblUrlMatchType.Text = cr.GetString("lblUrlMatchType.Text");
            lblUrlToMatch.Text = cr.GetString("lblUrlToMatch.Text");
            this.btnCompute.Text = cr.GetString("btnCompute.Text");
            this.tsLnkViewLinkList.Text = cr.GetString("tsLnkViewLinkList.Text");
            this.tsLnkViewMatchingPages.Text = cr.GetString("tsLnkViewMatchingPages.Text");
            this.tsLnkViewNonMatchingPages.Text = cr.GetString("tsLnkViewNonMatchingPages.Text");
            this.lnkLinkType.Text = cr.GetString("lnkLinkType.Text");
            this.lnkAnchorText.Text = cr.GetString("lnkAnchorText.Text");
            this.lnkRootDomain.Text = cr.GetString("lnkRootDomain.Text");
            this.lnkHostName.Text = cr.GetString("lnkHostName.Text");
            this.tsLblLinksFound.Text = cr.GetString("tsLblLinksFound.Text");
            this.tsLblShowWhat.Text = cr.GetString("tsLblShowWhat.Text");
            this.tsLblShown.Text = cr.GetString("tsLblShown.Text");
            this.tsBtnShowHideColumns.Text = cr.GetString("tsBtnShowHideColumns.Text");
            this.tsBtnShowHideColumns.ToolTip = cr.GetString("tsBtnShowHideColumns.Text");
            this.tsDrpExportTo.Text = cr.GetString("tsDrpExportTo.Text");
            
            this.tsLblMatchingPages.Text = cr.GetString("tsLblMatchingPages.Text");

            this.tsDrpExportTo.ToolTip = cr.GetString("tsDrpExportTo.Text");
            this.tsDrpAddSA.ToolTip = cr.GetString("tsDrpAddSA.Text");
            this.tsDrpAddBwt.ToolTip = cr.GetString("tsDrpAddBwt.Text");
            this.tsDrpAddMoz.ToolTip = cr.GetString("tsDrpAddMoz.Text");

            // Each entry and its command receive the same string, so the item text and the
            // command's MenuText always match.
            this.tsMiExportToExcel.Text = this.cmdExportToExcel.MenuText =cr.GetString("tsMiExportToExcel.Text");
            this.tsMiExportToCSV.Text = this.cmdExportToCSV.MenuText = cr.GetString("tsMiExportToCSV.Text");

            this.miAddSaSourceURL.Text = this.cmdAddSaSourceURL.MenuText = cr.GetString("miAddSaSourceURL.Text");
            this.miAddSaDestinationURL.Text = this.cmdAddSaDestinationURL.MenuText = cr.GetString("miAddSaDestinationURL.Text");
            this.miAddBwtSourceURL.Text = this.cmdAddBwtSourceURL.MenuText = cr.GetString("miAddBwtSourceURL.Text");
            this.miAddBwtDestinationURL.Text = this.cmdAddBwtDestinationURL.MenuText = cr.GetString("miAddBwtDestinationURL.Text");
            this.miAddMozSourceURL.Text = this.cmdAddMozSourceURL.MenuText = cr.GetString("miAddMozSourceURL.Text");
            this.miAddMozDestinationURL.Text = this.cmdAddMozDestinationURL.MenuText = cr.GetString("miAddMozDestinationURL.Text");

            this.miCopySourceURL.Text = this.cmdCopySourceURL.MenuText = cr.GetString("miCopySourceURL.Text");
            this.miBrowseSourceURL.Text = this.cmdBrowseSourceURL.MenuText = cr.GetString("miBrowseSourceURL.Text");
            this.miCopyDestinationURL.Text = this.cmdCopyDestinationURL.MenuText = cr.GetString("miCopyDestinationURL.Text");
            this.miBrowseDestinationURL.Text = this.cmdBrowseDestinationURL.MenuText = cr.GetString("miBrowseDestinationURL.Text");
            this.miShowInCode.Text = this.cmdShowInCode.MenuText = cr.GetString("miShowInCode.Text");
            this.miShowInDOM.Text = this.cmdShowInDOM.MenuText = cr.GetString("miShowInDOM.Text");

            // Each combo's selected enum value is read before the combo is refilled with localized
            // names, and reselected afterwards.
            var wasAlreadyProcessingEvents = this.processEvents;
            var matchType = GetSelectedMatchType();
            LocalizedEnumComboHelper.SetDataSource<EnumMatchType>(cmbUrlMatchType);
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue<EnumMatchType>(cmbUrlMatchType, matchType);
            var filter = LocalizedEnumComboHelper.GetSelectedValue<LinksFilterEnum>(tsCmbShowWhat);
            LocalizedEnumComboHelper.SetDataSource<LinksFilterEnum>(tsCmbShowWhat);
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue<LinksFilterEnum>(tsCmbShowWhat, filter);
            // The pies and report trees redraw so they pick up the new language.
            UpdateGraphs();

            this.processEvents = wasAlreadyProcessingEvents;

            // The overlay link repeats the compute button text. The label depends on
            // controller.Clicked: the empty-result message once it is true, and the
            // select-criteria prompt before that.
            emptyGridC2A.LinkMessage = btnCompute.Text;
            emptyGridC2A.LabelMessage = controller.Clicked ?
                          BrameVel.WinFormGui.Resources.Strings.LinksInspectorEmptyResultSet
                          :
                          BrameVel.WinFormGui.Resources.Strings.LinksInspectorSelectCriteria;

            // protect against initialization
            if (this.grid.DataStore != null) {

                // Reloads every row from index 0 to Count-1 so the cells render again; the cast
                // requires the store to be a FilterCollection<LinkDescriptor>.
                for (int i = 0, icnt = ((FilterCollection<LinkDescriptor>)grid.DataStore).Count; i < icnt; i++) {
                    grid.ReloadData(i);
                }
            }
        }
        #region ILocalizedTitle Members

        public string LocalizedTitle
        {
            // The instance property delegates to the static one, so the title can also be read
            // without a form.
            get { return LinksInspectorForm.LocalizedTitle2; }
        }

        public static string LocalizedTitle2
        {
            get 
            {
                // Each access builds a new resource manager and reads "$this.Text", so the result
                // follows the current UI culture.
                ComponentResourceManager cr = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.LinksInspectorForm));

                return cr.GetString("$this.Text");

            }
        }

        #endregion ILocalizedTitle Members

        public IDataGridViewExView GetDataGridViewExView() {
            // Returns the grid through its view interface.
            return this.grid;
        }

        /// <summary>
        /// Only on Mac are the six summary pies invalidated so they redraw; other platforms do
        /// nothing here.
        /// </summary>
        public override void ProgressBarGone() {
            if (Platform.IsMac) {
                pieRootDomain.Invalidate();
                pieHostName.Invalidate();
                pieAnchorText.Invalidate();
                pieFollowNoFollow.Invalidate();
                pieCanPassPR.Invalidate();
                pieLinkType.Invalidate();
            }
        }
        public void CloseForm() {

        }

        #region ICloseView implementatoin
        /// <summary>The DisposeForm method.</summary>
        public void DisposeForm() {
            // Disposes only once; a later call finds IsDisposed true and does nothing.
            if (!base.IsDisposed)
                base.Dispose();
        }

        /// <summary>Gets a value indicating whether IsFormDisposed.</summary>
        public bool IsFormDisposed {
            get {
                // Reports the base form's disposed state.
                return base.IsDisposed;
            }
        }
        /// <summary>The IsSomethingDisposed method.</summary>
        public bool IsSomethingDisposed() {
            return false;
        }


        #endregion ICloseView implementatoin
    }
}
