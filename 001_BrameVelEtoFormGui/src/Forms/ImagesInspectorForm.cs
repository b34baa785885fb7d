/*
 * Builds an Eto window that lets a user inspect the images found during a crawl, and acts as the
 * view half of a view/controller pair with ImagesInspectorFormController. The constructor first
 * builds the control tree, then adds the columns of two grids (one row per image tag, one row per
 * unique image resource), sets up four grouped suggestion trees, context menus and toolbar
 * commands, and only then creates the controller and connects the tab control. The controller
 * pushes data back through the public Bind, Set and Show methods, which fill the grids, the trees
 * and the summary pie charts. User actions such as menu clicks, tab switches and filter changes
 * are routed to the controller or to the grid. The processEvents flag and a shared
 * GridPageSelectorImg object coordinate filter re-binding and the source or destination content
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Images;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.Forms
{
    public class ImagesInspectorForm :
        TabFormView,
        IImagesInspectorFormView,
        ILocalizedTitle,
        BrameVel.WinFormGui.GuiInterfaces.ICloseView
    {
        /// <summary>
        /// Created near the end of the constructor, after every control exists, because the
        /// controller receives this form as its view. Column bindings that call it run only when
        /// rows render, so by then it is set.
        /// </summary>
        private ImagesInspectorFormController controller;
        /// <summary>
        /// Gate for tsCmbShowWhat_SelectedIndexChanged. It stays false until the last line of the
        /// constructor, so the combo's data source setup and the initial SelectedIndex = 0 do not
        /// trigger a re-bind.
        /// </summary>
        private bool processEvents;
        /// <summary>
        /// Links the image-list grid to the content pane. Its UseDestination flag decides whether a
        /// selected row shows the source page or the destination image, and the content-mode
        /// handlers and SelectCurrentSource lock on this object while they change that flag.
        /// </summary>
        private readonly GridPageSelectorImg gridPageSelector;
        /// <summary>
        /// Static, so each toolbar bitmap is loaded from the embedded resources once and shared by
        /// every instance of the form.
        /// </summary>
        private readonly static Bitmap bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
        private readonly static Bitmap bmpExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png");
        private readonly static Bitmap bmpHtmlPage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png");
        /// <summary>
        /// Uses the Enabled byte array that ResourceImageHelper returns for the ImagesInspector
        /// command type, so the "destination image" menu item shows the same picture as that
        /// command.
        /// </summary>
        private readonly static Bitmap bmpPicture = new Bitmap(ResourceImageHelper.GetByteArrays(CommandType.ImagesInspector).Enabled);
        private readonly static Bitmap bmpPickColumns = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_add_remove_columns.png");
        private readonly static Bitmap bmpAddSA = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_gwt-search-analytics.png");
        private readonly static Bitmap bmpAddBwt = Bitmap.FromResource("BrameVel.EtoFormGui.Images.bwt16.png");
        private readonly static Bitmap bmpAddMoz = Bitmap.FromResource("BrameVel.EtoFormGui.Images.mozscape16.png");
        /// <summary>
        /// Single default for the content mode. It sets the initial check marks of both content
        /// menu items, the drop-down's starting image and gridPageSelector.UseDestination, so all
        /// three agree when the form opens. Nothing in this class assigns it after its initializer.
        /// </summary>
        private static bool contentInitiallyUseDestination = true;

        private StackLayout pnlTop;
        private LinkButton lnkShowSummary;
        private CustomTabControl tabControl;
        private CustomTabPage tabSummary;
        private CustomTabPage tabImageList;
        private DataGridViewExView grid;
        private CustomTabPage tabUniqueUrls;
        private DataGridViewExView gridImgUrls;
        private CustomTabPage tabPagesByImages;
        private SuggestionTreeImages suggTreePagesByImage;
        private CustomTabPage tabImagesByDomain;
        private SuggestionTreeImages suggTreeImagesByDomain;
        private CustomTabPage tabImagesByProtocol;
        private SuggestionTreeImages suggTreeImagesByProtocol;
        private CustomTabPage tabImagesByStatusCode;
        private SuggestionTreeImages suggTreeImagesByStatusCode;
        /// <summary>
        /// Columns of the per-tag grid (ImgDescriptor rows). They are assigned inside the
        /// AddPickColumn calls in the constructor.
        /// </summary>
        private GridColumnEx colPageUrl;
        private GridColumnEx colImageUrl;
        private GridColumnEx colImageSrc;
        private GridColumnEx colImageAlt;
        private GridColumnEx colImageTitle;
        private GridColumnEx colImageWidth;
        private GridColumnEx colImageHeight;
        private GridColumnEx colActImageWidth;
        private GridColumnEx colActImageHeight;
        private GridColumnEx colActImageWeight;
        private GridColumnEx colImgFileSize;
        private GridColumnEx colImageStatus;
        private GridColumnEx colImageStatusCode;
        private GridColumnEx colLine;
        private GridColumnEx colPosition;
        private ContextMenu contextMenu;
        private ButtonMenuItem miCopyPageURL;
        private ButtonMenuItem miBrowsePageURL;
        private ButtonMenuItem miCopyImageURL;
        private ButtonMenuItem miBrowseImageURL;
        private ButtonMenuItem miShowInCode;
        private ButtonMenuItem miShowInDOM;
        private ContextMenu contextMenuImgRes;
        private ButtonMenuItem miCopyImageURL_ImgRes;
        private ButtonMenuItem miBrowseImage_ImgRes;
        private TableLayout tlpSummary;
        private BreakDownPieGraphStringImages piePagesByImage;
        private BreakDownPieGraphStringImages pieImagesByDomain;
        private BreakDownPieGraphStringImages pieImagesByProtocol;
        private BreakDownPieGraphStringImages pieImagesByStatusCode;
        private BreakDownPieGraphBoolImages pieAltPresence;
        private BreakDownPieGraphBoolImages pieTitlePresence;
        private LinkButton lnkDetailsImagesByDomain;
        private LinkButton lnkDetailsPagesByImage;
        private LinkButton lnkDetailsImagesByProtocol;
        private LinkButton lnkDetailsImagesByStatusCode;
        /// <summary>
        /// Columns of the unique-resource grid (ImageResource rows), assigned the same way.
        /// </summary>
        private GridColumnEx colAbsoluteUri;
        private GridColumnEx colWidth;
        private GridColumnEx colHeight;
        private GridColumnEx colBytes;
        private GridColumnEx colFileSize;
        private GridColumnEx colStatus;
        private GridColumnEx colStatusCode;
        private GridColumnEx colCrawlStatus;
        /// <summary>
        /// Each context-menu item wraps one of these commands. The Executed handlers are attached
        /// to the commands, and localized text is written to both the item and the command's
        /// MenuText.
        /// </summary>
        private Command cmdCopyPageURL;
        private Command cmdBrowsePageURL;
        private Command cmdCopyImageURL;
        private Command cmdBrowseImageURL;
        private Command cmdShowInCode;
        private Command cmdShowInDOM;
        private Command cmdCopyImageURL_ImgRes;
        private Command cmdBrowseImage_ImgRes;
        private StackLayout summaryLayout;
        private StackLayout imageListLayout;
        private StackLayout uniqueUrlsLayout;
        /// <summary>
        /// Wraps the summary charts table. It stays out of summaryLayout until ShowSummaryCharts
        /// adds it, so the summary tab shows only its toolbar before data arrives.
        /// </summary>
        private StackLayoutItem graphsSLI;
        private LinkButton tsLnkSummaryImgTagsFound;
        private TextBox tsTxtSummaryImgTagsFound;
        private StackLayout tsImageList;
        private Label tsLblImagesFound;
        private TextBox tsTxtImagesFound;
        private Label tsLblShowWhat;
        private ComboBox tsCmbShowWhat;
        private Label tsLblShown;
        private TextBox tsTxtShown;
        private CustomImageLinkButton tsBtnShowHideColumns;
        /// <summary>
        /// Drop-down for choosing between source page and destination image. ReplaceMainImage is
        /// true, so the chosen entry's picture can replace the button image.
        /// </summary>
        private DropDownMenuItem sbShowAsContent;
        private ListItemExt miContentAsSsourcePage;
        private ListItemExt miContentAsDestinationImage;
        private Command cmdContentAsSsourcePage;
        private Command cmdContentAsDestinationImage;
        private DropDownMenuItem tsDrpExportTo;
        private ListItemExt tsMiExportToExcel;
        private ListItemExt tsMiExportToCSV;
        private Command cmdExportToExcel;
        private Command cmdExportToCSV;
        private CustomImageLinkButton btnAddSA;
        private CustomImageLinkButton btnAddBwt;
        private CustomImageLinkButton btnAddMoz;
        /// <summary>
        /// A PixelLayout does not stretch its children, so InitializeComponent resizes the tab
        /// control by hand whenever this panel changes size.
        /// </summary>
        private PixelLayout pnlTabs;

        /// <summary>
        /// Order matters here. Controls come first, then columns and menus, then the tab pages
        /// (which must exist before Instance_LanguageChanged sets their titles), then the
        /// controller, and event handlers go last. This keeps the setup itself from firing
        /// selection or filter handlers.
        /// </summary>
        public ImagesInspectorForm()
        {
            // Creates grid, gridImgUrls, the toolbar controls and the summary pies. Every later
            // line of the constructor dereferences these fields.
            InitializeComponent();
            AutoHideRightPanes = true;

            grid.MandatoryColumns = new List<Object>()
            {
                colPageUrl,
                colImageUrl
            };

            gridImgUrls.MandatoryColumns = new List<Object>()
            {
                colAbsoluteUri
            };

            // Each suggestion tree puts its legend on the right. The Show* flags set further down
            // decide which detail columns each tree shows.
            suggTreePagesByImage = new SuggestionTreeImages()
            {
                LegendPosition = BrameVel.WinFormGui.Controls.LegendPositionEnum.Right
            };

            suggTreeImagesByDomain = new SuggestionTreeImages()
            {
                LegendPosition = BrameVel.WinFormGui.Controls.LegendPositionEnum.Right
            };

            suggTreeImagesByProtocol = new SuggestionTreeImages()
            {
                LegendPosition = BrameVel.WinFormGui.Controls.LegendPositionEnum.Right
            };

            suggTreeImagesByStatusCode = new SuggestionTreeImages()
            {
                LegendPosition = BrameVel.WinFormGui.Controls.LegendPositionEnum.Right
            };

            // Every AddPickColumn call pairs an Eto column with metadata: whether it is mandatory,
            // visible at start and sortable, plus a getter and value type for each row. The same
            // WinForms form type is passed each time, and the resource manager below is also built
            // from that type.
            grid.AddPickColumn<ImgDescriptor>
            (
                colPageUrl = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colPageUrl),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.SourceUrl.ToString()),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.SourceUrl.ToString()); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // When the image URL is null, the cell shows null rather than calling ToString on a
            // missing Uri.
            grid.AddPickColumn<ImgDescriptor>
            (
                colImageUrl = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageUrl),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Url == null ? null : r.Url.ToString()),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Url); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // Embedded images show the controller's truncated text instead of their full source
            // string. Other images show Src, or an empty string when Src is null.
            grid.AddPickColumn<ImgDescriptor>
            (
                colImageSrc = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageSrc),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Embedded ? controller.GetEmbeddedImageTruncatedText(r) : (r.Src ?? String.Empty)),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Src); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colImageAlt = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageAlt),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Alt),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Alt); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colImageTitle = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageTitle),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Title),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 200
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Title); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // Width and Height are the values written in the tag. The ImgWidth and ImgHeight
            // columns further down show the image's actual dimensions.
            grid.AddPickColumn<ImgDescriptor>
            (
                colImageWidth = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageWidth),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Width).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: true,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Width); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colImageHeight = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageHeight),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.Height).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: true,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Height); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colActImageWidth = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colActImageWidth),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImgWidth).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImgWidth); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colActImageHeight = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colActImageHeight),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImgHeight).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImgHeight); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            // Shows the raw ImgBytes count. The next column binds the same ImgBytes value but
            // formats it for reading.
            grid.AddPickColumn<ImgDescriptor>
            (
                colActImageWeight = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colActImageWeight),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImgBytes).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: true,
                isSortable: false,
                itemPropertyGetter: (x) => { return (x.ImgBytes); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            // Null ImgBytes shows as empty. Any other value goes through
            // SizeHelper.GetBeatifiedSizeText to become human-readable size text.
            grid.AddPickColumn<ImgDescriptor>
            (
                colImgFileSize = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImgFileSize),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImgBytes).Convert(s => s.HasValue ? SizeHelper.GetBeatifiedSizeText(s.Value) : String.Empty),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 70
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: true,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImgBytes); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            // The numeric status code and the status text (next column) come from separate
            // ImgDescriptor properties, ImageStatusCodeInt and ImageStatusCodeText.
            grid.AddPickColumn<ImgDescriptor>
            (
                colImageStatus = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageStatus),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImageStatusCodeInt).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Center,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: true,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImageStatusCodeInt); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            grid.AddPickColumn<ImgDescriptor>
            (
                colImageStatusCode = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colImageStatusCode),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImgDescriptor r) => r.ImageStatusCodeText),
                        TextAlignment = TextAlignment.Center,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 100
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImageStatusCodeText); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // The line and position columns use link-button cells whose text comes from the Func
            // supplied here (LineNumber or LinePosition).
            var linkButton = new LinkButtonCustomCell<ImgDescriptor>()
            {
                Func = (m) => m.LineNumber
            };
            
            // The cell click handler is attached only on WPF. On other platforms these cells get
            // no click handler from this form.
            if (Platform.IsWpf)
            {
                linkButton.Click += linkButton_Click;
            }

            grid.AddPickColumn<ImgDescriptor>
            (
                colLine = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colLine),
                    DataCell = linkButton,
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.LineNumber); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            var linkButton2 = new LinkButtonCustomCell<ImgDescriptor>()
            {
                Func = (m) => m.LinePosition
            };

            // Same WPF-only wiring as the line column, so a click on either cell opens the short
            // Show in code / Show in DOM menu.
            var lpCell = linkButton2;
            
            if (Platform.IsWpf)
            {
                lpCell.Click += linkButton_Click;
            }

            grid.AddPickColumn<ImgDescriptor>
            (
                colPosition = new GridColumnEx<ImgDescriptor>()
                {
                    Name = nameof(colPosition),
                    DataCell = lpCell,
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.LinePosition); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // Right-click on the per-tag grid builds the full context menu for the selected
            // ImgDescriptor.
            grid.RightMouseButtonClicked += grid_RightMouseButtonClicked;

            // The unique-URL grid lists ImageResource rows. Its only mandatory column is the
            // absolute URI.
            gridImgUrls.AddPickColumn<ImageResource>
            (
                colAbsoluteUri = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colAbsoluteUri),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.Url.ToString()),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 600
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Url.ToString()); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colWidth = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colWidth),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.Width).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Width); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colHeight = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colHeight),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.Height).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.Height); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colBytes = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colBytes),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.ImgBytes).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: false,
                itemPropertyGetter: (x) => { return (x.ImgBytes); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colFileSize = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colFileSize),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.ImgBytes).Convert(s => s.HasValue ? SizeHelper.GetBeatifiedSizeText(s.Value) : String.Empty),
                        TextAlignment = TextAlignment.Right,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 80
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.ImgBytes); },
                itemPropertyType: typeof(int?),
                isHyperlink: true
            );

            // The pick-column getter returns the status code as a string, or null when
            // StatusCodeInt has no value.
            gridImgUrls.AddPickColumn<ImageResource>
            (
                colStatus = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colStatus),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.StatusCodeInt).Convert(s => s.ToString()),
                        TextAlignment = TextAlignment.Center,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 60
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.StatusCodeInt.HasValue ? x.StatusCodeInt.ToString() : null); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colStatusCode = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colStatusCode),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.StatusCodeText),
                        TextAlignment = TextAlignment.Center,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 100
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.StatusCodeText); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            gridImgUrls.AddPickColumn<ImageResource>
            (
                colCrawlStatus = new GridColumnEx<ImageResource>()
                {
                    Name = nameof(colCrawlStatus),
                    DataCell = new TextBoxCell()
                    {
                        Binding = Binding.Property((ImageResource r) => r.CrawlStatus),
                        TextAlignment = TextAlignment.Left,
                    },
                    Editable = false,
                    AutoSize = false,
                    Sortable = true,
                    Width = 120
                },
                typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm),
                isMandatory: true,
                isVisible: false,
                isSortable: true,
                itemPropertyGetter: (x) => { return (x.CrawlStatus); },
                itemPropertyType: typeof(String),
                isHyperlink: true
            );

            // Right-click on the unique-URL grid builds the shorter image-resource menu.
            gridImgUrls.RightMouseButtonClicked += gridImgUrls_RightMouseButtonClicked;

            // The pages-by-image tree hides the page URL column, while the domain, protocol and
            // status-code trees show it. All four hide the image URL column.
            suggTreePagesByImage.ShowAltText = true;
            suggTreePagesByImage.ShowHeight = true;
            suggTreePagesByImage.ShowImageUrl = false;
            suggTreePagesByImage.ShowPageUrl = false;
            suggTreePagesByImage.ShowTitle = true;
            suggTreePagesByImage.ShowWidth = true;
            suggTreePagesByImage.UseValues = true;

            suggTreeImagesByDomain.ShowAltText = true;
            suggTreeImagesByDomain.ShowHeight = true;
            suggTreeImagesByDomain.ShowImageUrl = false;
            suggTreeImagesByDomain.ShowPageUrl = true;
            suggTreeImagesByDomain.ShowTitle = true;
            suggTreeImagesByDomain.ShowWidth = true;
            suggTreeImagesByDomain.UseValues = true;

            suggTreeImagesByProtocol.ShowAltText = true;
            suggTreeImagesByProtocol.ShowHeight = true;
            suggTreeImagesByProtocol.ShowImageUrl = false;
            suggTreeImagesByProtocol.ShowPageUrl = true;
            suggTreeImagesByProtocol.ShowTitle = true;
            suggTreeImagesByProtocol.ShowWidth = true;
            suggTreeImagesByProtocol.UseValues = true;

            suggTreeImagesByStatusCode.ShowAltText = true;
            suggTreeImagesByStatusCode.ShowHeight = true;
            suggTreeImagesByStatusCode.ShowImageUrl = false;
            suggTreeImagesByStatusCode.ShowPageUrl = true;
            suggTreeImagesByStatusCode.ShowTitle = true;
            suggTreeImagesByStatusCode.ShowWidth = true;
            suggTreeImagesByStatusCode.UseValues = true;

            // Applies the Show* flags set above. It must come after all of them, or the trees
            // would keep their previous column visibility.
            suggTreePagesByImage.SetAllColumnsVisibility();
            suggTreeImagesByDomain.SetAllColumnsVisibility();
            suggTreeImagesByProtocol.SetAllColumnsVisibility();
            suggTreeImagesByStatusCode.SetAllColumnsVisibility();

            //BUILD CONTEXT MENU AT DATAGRIDVIEWEX

            contextMenu = new ContextMenu() { };

            // Each menu item is created once, together with its command. Both context menus reuse
            // these same instances every time they are rebuilt.
            miCopyPageURL = new ButtonMenuItem() { Command = cmdCopyPageURL = new Command() };
            miBrowsePageURL = new ButtonMenuItem() { Command = cmdBrowsePageURL = new Command() };
            miCopyImageURL = new ButtonMenuItem() { Command = cmdCopyImageURL = new Command() };
            miBrowseImageURL = new ButtonMenuItem() { Command = cmdBrowseImageURL = new Command() };
            miShowInCode = new ButtonMenuItem() { Command = cmdShowInCode = new Command() };
            miShowInDOM = new ButtonMenuItem() { Command = cmdShowInDOM = new Command() };

            // Handlers are attached to the commands rather than to the items, so they run
            // whichever menu currently holds the item.
            cmdCopyPageURL.Executed += miCopyPageURL_Click;
            cmdBrowsePageURL.Executed += miBrowsePageURL_Click;
            cmdCopyImageURL.Executed += miCopyImageURL_Click;
            cmdBrowseImageURL.Executed += miBrowseImageURL_Click;
            cmdShowInCode.Executed += miShowInCode_Click;
            cmdShowInDOM.Executed += miShowInDOM_Click;

            // Separate menu for the unique-URL grid. It offers only copy and browse for the image
            // resource.
            contextMenuImgRes = new ContextMenu() { };
            miCopyImageURL_ImgRes = new ButtonMenuItem() { Command = cmdCopyImageURL_ImgRes = new Command() };
            miBrowseImage_ImgRes = new ButtonMenuItem() { Command = cmdBrowseImage_ImgRes = new Command() };

            cmdCopyImageURL_ImgRes.Executed += miCopyImageURL_ImgRes_Click;
            cmdBrowseImage_ImgRes.Executed += miBrowseImage_ImgRes_Click;

            // Exactly one of the two entries is checked at start, taken from
            // contentInitiallyUseDestination. With the default of true, the destination image
            // entry starts checked.
            sbShowAsContent.Items.Add(miContentAsSsourcePage = new ListItemExt()
            {
                Command = cmdContentAsSsourcePage = new Command(),
                Image = bmpHtmlPage,
                Checked = !contentInitiallyUseDestination
            });

            sbShowAsContent.Items.Add(miContentAsDestinationImage = new ListItemExt()
            {
                Command = cmdContentAsDestinationImage = new Command(),
                Image = bmpPicture,
                Checked = contentInitiallyUseDestination
            });

            // Each handler switches the page selector's mode and swaps the two check marks.
            cmdContentAsSsourcePage.Executed += miContentAsSsourcePage_Click;
            cmdContentAsDestinationImage.Executed += miContentAsDestinationImage_Click;

            tsBtnShowHideColumns.Click += tsBtnShowHideColumns_Click;

            tsDrpExportTo.Items.Add(tsMiExportToExcel = new ListItemExt() { Command = cmdExportToExcel = new Command() });
            tsDrpExportTo.Items.Add(tsMiExportToCSV = new ListItemExt() { Command = cmdExportToCSV = new Command() });

            cmdExportToExcel.Executed += tsMiExportToExcel_Click;
            cmdExportToCSV.Executed += tsMiExportToCSV_Click;

            btnAddSA.Click += tsBtnAddSA_Click;
            btnAddBwt.Click += tsBtnAddBwt_Click;
            btnAddMoz.Click += tsBtnAddMoz_Click;

            // DummyView wraps a plain layout as an IView so CustomTabPage can host it. The
            // suggestion trees are passed directly.
            IView summaryView = new DummyView(summaryLayout);
            IView imageListView = new DummyView(imageListLayout);
            IView uniqUrlsView = new DummyView(uniqueUrlsLayout);
            // Tab pages are built before Instance_LanguageChanged runs at the end of this setup,
            // because that method writes each page's TabTitle.
            this.tabSummary = new CustomTabPage(summaryView, null, null, null, null, null);
            this.tabImageList = new CustomTabPage(imageListView, null, null, null, null, null);
            this.tabPagesByImages = new CustomTabPage(suggTreePagesByImage, null, null, null, null, null);
            this.tabImagesByDomain = new CustomTabPage(suggTreeImagesByDomain, null, null, null, null, null);
            this.tabImagesByProtocol = new CustomTabPage(suggTreeImagesByProtocol, null, null, null, null, null);
            this.tabImagesByStatusCode = new CustomTabPage(suggTreeImagesByStatusCode, null, null, null, null, null);
            this.tabUniqueUrls = new CustomTabPage(uniqUrlsView, null, null, null, null, null);

            // The controller is created only after all controls and tab pages exist. The base
            // class's Controller property holds the same instance.
            this.controller = new ImagesInspectorFormController(this);
            this.Controller = controller;

            // Fills the filter combo with localized ImgsFilterEnum values.
            LocalizedEnumComboHelper.SetDataSource<ImgsFilterEnum>(tsCmbShowWhat);

            tsCmbShowWhat.SelectedIndexChanged += tsCmbShowWhat_SelectedIndexChanged;
            // Selecting index 0 raises SelectedIndexChanged, but processEvents is still false
            // here, so the handler returns without calling BindFilteredList.
            tsCmbShowWhat.SelectedIndex = 0;

            // Runs the localization routine once directly, so every label, title and menu text is
            // set before the form is shown.
            Instance_LanguageChanged(this, EventArgs.Empty);

            // Pages are added in display order: summary, image list, the four grouped trees, then
            // unique URLs.
            tabControl.AddPage(this.tabSummary, false, false);
            tabControl.AddPage(this.tabImageList, false, false);
            tabControl.AddPage(this.tabPagesByImages, false, false);
            tabControl.AddPage(this.tabImagesByDomain, false, false);
            tabControl.AddPage(this.tabImagesByProtocol, false, false);
            tabControl.AddPage(this.tabImagesByStatusCode, false, false);
            tabControl.AddPage(this.tabUniqueUrls, false, false);
            // The summary page is selected before the SelectedIndexChanged and Selecting handlers
            // are attached, so this first selection does not reach the controller or the access
            // check.
            tabControl.SelectedPage = this.tabSummary;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            tabControl.Selecting += tabControl_Selecting;

            // These links change SelectedPage, so they pass through tabControl_Selecting, where
            // loading or access rules can cancel the switch.
            lnkDetailsImagesByDomain.Click += (sender2, e2) => { tabControl.SelectedPage = tabImagesByDomain; };
            lnkDetailsPagesByImage.Click += (sender2, e2) => { tabControl.SelectedPage = tabPagesByImages; };
            lnkDetailsImagesByProtocol.Click += (sender2, e2) => { tabControl.SelectedPage = tabImagesByProtocol; };
            lnkDetailsImagesByStatusCode.Click += (sender2, e2) => { tabControl.SelectedPage = tabImagesByStatusCode; };
            tsLnkSummaryImgTagsFound.Click += (sender2, e2) => { tabControl.SelectedPage = tabImageList; };
            lnkShowSummary.Click += (sender2, e2) => { tabControl.SelectedPage = tabSummary; };

            KeyDown += ImagesInspectorForm_KeyDown;

            // For each row, the selector receives the row's SourcePage (null for a null row), the
            // Mac flag, and a function that asks the controller for the destination item. The
            // selector is stored on the image-list tab's Tag.
            gridPageSelector = new GridPageSelectorImg(grid, (item) => { return (item == null ? null : item.SourcePage); }, base.Platform.IsMac, (img) => { return (controller.GetDestinationItem(img)); })
            {
                UseDestination = contentInitiallyUseDestination
            };
            tabImageList.Tag = gridPageSelector;

            // The unique-URL grid gets a plain GridPageSelector that maps each ImageResource to
            // its ImageItem, or to null for a null row.
            GridPageSelector<ImageResource> gridPageSelectorImgUrls = new GridPageSelector<ImageResource>(gridImgUrls, (img) => { return (img == null ? null : img.ImageItem); }, base.Platform.IsMac);
            tabUniqueUrls.Tag = gridPageSelectorImgUrls;

            // Each row's URL comes from its source page's full URI. The controller decides which
            // URLs qualify for Mozscape data, and the Sa, Bwt and Moz column group builders are
            // typed to ImgDescriptor rows.
            this.grid.Controller.UrlProvider = new DataGridViewUrlProvider<ImgDescriptor>((item) => { return (item.SourcePage.GetPageFullUri()); });
            this.grid.SaColumnGroupBuilder = new SaColumnGroupBuilder<ImgDescriptor>();
            this.grid.Controller.IsUrlEligibleForMozFunc = controller.EligibleForMozscapeData;
            this.grid.BwtColumnGroupBuilder = new BwtColumnGroupBuilder<ImgDescriptor>();
            this.grid.MozColumnGroupBuilder = new MozColumnGroupBuilder<ImgDescriptor>();

            // Enabling events last means filter changes take effect only once the controller and
            // the grids are fully wired.
            processEvents = true;
        }

        /// <summary>
        /// Builds the control tree without events or text, because localization runs later in
        /// Instance_LanguageChanged. The summary tab gets a count toolbar, and a three-row table of
        /// pie pairs is kept aside in graphsSLI, with detail links under the first two pairs and
        /// 10-pixel spacer rows between groups. The image-list tab gets a toolbar (count, filter
        /// combo, shown count, content mode, column picker, export, and the three add-data buttons)
        /// above the grid. The unique-URL tab holds only its grid. The tab control sits in a
        /// PixelLayout that resizes it, skipping the -1 width Eto reports before a size is known.
        /// </summary>
        private void InitializeComponent()
        {
            tlpSummary = new TableLayout()
            {
                Spacing = new Size(8, 0)
            };
            tlpSummary.Rows.Add(new TableRow(
                new TableCell(piePagesByImage = new BreakDownPieGraphStringImages(), true),
                new TableCell(pieImagesByDomain = new BreakDownPieGraphStringImages(), true))
            {
                ScaleHeight = true
            });
            tlpSummary.Rows.Add(new TableRow(
                new TableCell(lnkDetailsPagesByImage = new LinkButton(), true),
                new TableCell(lnkDetailsImagesByDomain = new LinkButton(), true)));
            tlpSummary.Rows.Add(new TableRow(new TableCell(new Label() { Height = 10 })));
            tlpSummary.Rows.Add(new TableRow(
                new TableCell(pieImagesByProtocol = new BreakDownPieGraphStringImages(), true),
                new TableCell(pieImagesByStatusCode = new BreakDownPieGraphStringImages(), true))
            {
                ScaleHeight = true
            });
            tlpSummary.Rows.Add(new TableRow(
                new TableCell(lnkDetailsImagesByProtocol = new LinkButton(), true),
                new TableCell(lnkDetailsImagesByStatusCode = new LinkButton(), true)));
            tlpSummary.Rows.Add(new TableRow(new TableCell(new Label() { Height = 10 })));
            tlpSummary.Rows.Add(new TableRow(
                new TableCell(pieAltPresence = new BreakDownPieGraphBoolImages(), true),
                new TableCell(pieTitlePresence = new BreakDownPieGraphBoolImages(), true))
            {
                ScaleHeight = true
            });

            graphsSLI = new StackLayoutItem(tlpSummary, true);

            // summary tab
            var summaryToolbar = new StackLayout()
            {
                Height = 25,
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            summaryToolbar.Items.Add(new StackLayoutItem(tsLnkSummaryImgTagsFound = new LinkButton(), false));
            summaryToolbar.Items.Add(new Label() { Width = 6 });
            summaryToolbar.Items.Add(new StackLayoutItem(tsTxtSummaryImgTagsFound = new TextBox()
            {
                Width = 100,
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                TextAlignment = TextAlignment.Center
            }, false));

            summaryLayout = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 20,
                Spacing = 20
            };
            summaryLayout.Items.Add(summaryToolbar);

            // image list tab
            tsImageList = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            tsImageList.Items.Add(new StackLayoutItem(tsLblImagesFound = new Label(), false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(tsTxtImagesFound = new TextBox()
            {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                Width = 100,
                TextAlignment = TextAlignment.Center
            }, false));
            tsImageList.Items.Add(new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsImageList.Items.Add(new StackLayoutItem(tsLblShowWhat = new Label(), false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(tsCmbShowWhat = new ComboBox()
            {
                ReadOnly = true,
                Width = 120
            }, false));
            tsImageList.Items.Add(new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsImageList.Items.Add(new StackLayoutItem(tsLblShown = new Label(), false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(tsTxtShown = new TextBox()
            {
                ReadOnly = true,
                BackgroundColor = SystemColors.Control,
                Width = 150,
                TextAlignment = TextAlignment.Center
            }, false));
            tsImageList.Items.Add(new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsImageList.Items.Add(new StackLayoutItem(sbShowAsContent = new DropDownMenuItem()
            {
                Size = new Size(100, 18),
                Image = contentInitiallyUseDestination ? bmpPicture : bmpHtmlPage,
                ReplaceMainImage = true,
                ReplaceMainText = false
            }, false));
            tsImageList.Items.Add(new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsImageList.Items.Add(new StackLayoutItem(tsBtnShowHideColumns = new CustomImageLinkButton()
            {
                ImageActive = bmpPickColumns,
                BackgroundColorPassive = SystemColors.Control,
                BackgroundColorPressed = SystemColors.Control,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                Spacing = 4,
                Size = new Size(100, 18)
            }, false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(tsDrpExportTo = new DropDownMenuItem()
            {
                Size = new Size(100, 18),
                Image = bmpExcel,
                ReplaceMainImage = false,
                ReplaceMainText = false
            }, false));
            tsImageList.Items.Add(new ImageView() { Image = bmpToolbarSeparator, Width = 11, Height = 22 });
            tsImageList.Items.Add(new StackLayoutItem(btnAddSA = new CustomImageLinkButton()
            {
                ImageActive = bmpAddSA,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 1,
                Width = 18,
                Height = 18
            }, false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(btnAddBwt = new CustomImageLinkButton()
            {
                ImageActive = bmpAddBwt,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 1,
                Width = 18,
                Height = 18
            }, false));
            tsImageList.Items.Add(new Label() { Width = 6 });
            tsImageList.Items.Add(new StackLayoutItem(btnAddMoz = new CustomImageLinkButton()
            {
                ImageActive = bmpAddMoz,
                BackgroundColorActive = Color.FromRgb(0xC5D6FF),
                BackgroundColorPassive = SystemColors.Control,
                Padding = 1,
                Width = 18,
                Height = 18
            }, false));

            imageListLayout = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 20,
                Spacing = 20
            };
            imageListLayout.Items.Add(new StackLayoutItem(tsImageList, false));
            imageListLayout.Items.Add(new StackLayoutItem(grid = new DataGridViewExView(), true));

            // unique urls tab
            uniqueUrlsLayout = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 20,
                Spacing = 20,
                Items =
                {
                    new StackLayoutItem(gridImgUrls = new DataGridViewExView(), true)
                }
            };

            // tabs
            pnlTabs = new PixelLayout();
            tabControl = new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5, false, false);
            pnlTabs.Add(tabControl, new Point(0, 0));
            pnlTabs.SizeChanged += (sender, e) =>
            {
                if (pnlTabs.Width == -1)
                {
                    return;
                }
                tabControl.Size = new Size(pnlTabs.Width, pnlTabs.Height);
            };

            pnlTop = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = 12,
                Spacing = 20
            };
            pnlTop.Items.Add(new StackLayoutItem(lnkShowSummary = new LinkButton(), false));

            backgroundLayout = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6
            };
            backgroundLayout.Items.Add(new StackLayoutItem(pnlTop, false));
            backgroundLayout.Items.Add(new StackLayoutItem(pnlTabs, true));

            SetContent(backgroundLayout);
        }

        /// <summary>
        /// Passes the base URI straight to the per-tag grid's GwtPreferredSiteProperty.
        /// </summary>
        public void SetGridGwtPreferredSiteProperty(string baseUri)
        {
            grid.GwtPreferredSiteProperty = baseUri;
        }

        /// <summary>
        /// Vetoes tab switches. No switch is allowed while the controller is loading data. The
        /// summary tab is always allowed. Any other tab needs UserCanSeeDetailTabs, and otherwise
        /// the switch is cancelled and the controller's promo is shown.
        /// </summary>
        private void tabControl_Selecting(object sender, CustomTabControlCancelEventArgs e)
        {
            if (controller.LoadingData)
            {
                e.Cancel = true;
                return;
            }
            // The summary check comes after the loading check, so even the summary tab cannot be
            // selected during a load.
            if (e.TabPage == tabSummary)
            {
                return;
            }
            // Cancelling first keeps the current tab selected while the promo is shown.
            if (!controller.UserCanSeeDetailTabs)
            {
                e.Cancel = true;
                controller.InvokePromo();
            }
        }

        private void ImagesInspectorForm_KeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
        }

        /// <summary>
        /// Hands every tab page to UISuggestionsHelper, which invokes the lambda on those pages
        /// that support node selection.
        /// </summary>
        public void RegisterPageSelectors()
        {
            UISuggestionsHelper.RegisterPageSelectors
            (
                tabControl.TabPages,
                (t) =>
                {
                    // Removing the handler before adding it keeps exactly one subscription per
                    // page, so calling this method more than once does not make the controller
                    // handle each selection twice.
                    t.PageNodeSelected -= controller.OnPageNodeSelected;
                    t.PageNodeSelected += controller.OnPageNodeSelected;
                }
            );
        }

        /// <summary>
        /// Eto's AsyncInvoke queues the action on the UI thread and returns without waiting for it
        /// to run.
        /// </summary>
        public void InvokeAsync(Action action)
        {
            Application.Instance.AsyncInvoke(action);
        }

        /// <summary>
        /// When the tab changes, the page currently selected in the new tab is forwarded to the
        /// controller as though the user had picked a node in it. No page is forwarded when no tab
        /// is selected.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tab = tabControl.SelectedPage;
            if (tab == null)
            {
                return;
            }
            // The helper reads the selected page from the tab, and that page may be null. A null
            // page is passed on in the event args unchanged.
            var ipage = UISuggestionsHelper.GetSelectedPage(tab);
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(ipage, null));
        }

        /// <summary>
        /// Writes plain text to the system clipboard through a new Eto Clipboard instance.
        /// </summary>
        public void CopyToClipboard(String text)
        {
            Clipboard clipboard = new Clipboard();
            clipboard.Text = text;
        }

        private void miCopyPageURL_Click(object sender, EventArgs e)
        {
            controller.CopyPageURL();
        }

        /// <summary>
        /// The form's native handle is passed so the controller can open the browser relative to
        /// this window. The other browse handlers do the same.
        /// </summary>
        private void miBrowsePageURL_Click(object sender, EventArgs e)
        {
            var handle = this.NativeHandle;
            controller.BrowsePageURL(handle);
        }        

        private void miCopyImageURL_Click(object sender, EventArgs e)
        {
            controller.CopyImageURL();
        }

        private void miBrowseImageURL_Click(object sender, EventArgs e)
        {
            var handle = this.NativeHandle;
            controller.BrowseImageURL(handle);
        }

        /// <summary>
        /// The sender (the command) is passed on, and the controller works out the target from its
        /// own state.
        /// </summary>
        private void miShowInCode_Click(object sender, EventArgs e)
        {
            controller.DoShowInCode(sender);
        }

        private void miShowInDOM_Click(object sender, EventArgs e)
        {
            controller.DoShowInDom(sender);
        }

        private void miCopyImageURL_ImgRes_Click(object sender, EventArgs e)
        {
            controller.CopyImageURL_ImgRes();
        }

        private void miBrowseImage_ImgRes_Click(object sender, EventArgs e)
        {
            var handle = this.NativeHandle;
            controller.BrowseImageURL_ImgRes(handle);
        }

        /// <summary>
        /// Shows the short menu only when the per-tag grid has a selected ImgDescriptor. With no
        /// selection the click does nothing.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            if (grid.GetSelectedItem<ImgDescriptor>() == null) return;
            ShowContextMenuShort();
        }

        /// <summary>
        /// Reuses the shared contextMenu. It is cleared first, because the same item instances may
        /// still be in it from an earlier full menu, and only the two code-location items are then
        /// added back.
        /// </summary>
        private void ShowContextMenuShort()
        {
            //BUILD CONTEXT MENU
            contextMenu.Items.Clear();

            contextMenu.Items.Add(miShowInCode);
            contextMenu.Items.Add(miShowInDOM);

            contextMenu.Show(this);
        }

        /// <summary>
        /// The selected ImgDescriptor fixes T, so the ImgDescriptor overload of ChoseMenuItems
        /// supplies the extra items.
        /// </summary>
        private void grid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            ShowContextMenu(contextMenu, grid, GetSelectedItem, ChoseMenuItems, this);
        }

        private void gridImgUrls_RightMouseButtonClicked(object sender, EventArgs e)
        {
            ShowContextMenu(contextMenuImgRes, gridImgUrls, GetSelectedImageResource, ChoseMenuItems, this);
        }

        /// <summary>
        /// Rebuilds a menu from scratch on every call. It adds the grid's own items first, where a
        /// null entry becomes a separator, then adds a separator and the row-specific items if a
        /// row is selected. For example, grid items [A, null, B] and an image row with no Url give:
        /// A, separator, B, separator, Copy page URL, Browse page URL, Show in code, Show in DOM.
        /// </summary>
        private static void ShowContextMenu<T>
        (
            ContextMenu contextMenu,
            DataGridViewExView grid,
            Func<T> itemSelector,
            Func<T, List<MenuItem>> menuItemsPicker,
            Control relativeTo
        )
        {
            //BUILD CONTEXT MENU
            contextMenu.Items.Clear();

            // Clearing before this loop is required, because the menu object and its items are
            // shared between calls and would otherwise pile up.
            var contextMenuItems = grid.GetContextMenuItems();
            foreach (var menuItem in contextMenuItems)
            {
                // A null entry in the list marks a separator. The row-specific items below use the
                // same convention.
                if (menuItem == null)
                {
                    contextMenu.Items.AddSeparator();
                    continue;
                }
                contextMenu.Items.Add(menuItem);
            }

            // With no selected row, the menu holds only the grid's own items.
            var item = itemSelector();
            if (item != null)
            {
                var additionalMenuItems = menuItemsPicker(item);
                // The leading separator is added only when the picker returns at least one item,
                // so an empty list adds no trailing separator.
                if (additionalMenuItems.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var menuItem in additionalMenuItems)
                    {
                        if (menuItem == null)
                        {
                            contextMenu.Items.AddSeparator();
                            continue;
                        }
                        contextMenu.Items.Add(menuItem);
                    }
                }
            }

            contextMenu.Show(relativeTo);
        }

        /// <summary>
        /// Page URL items and the two code-location items are always offered. The image URL items
        /// appear only when the row has an image Url.
        /// </summary>
        private List<MenuItem> ChoseMenuItems(ImgDescriptor item)
        {
            var menuItems = new List<MenuItem>();
            menuItems.Add(miCopyPageURL);
            menuItems.Add(miBrowsePageURL);

            // A row with a null Url (for example, an embedded image) would have nothing to copy or
            // browse, so those two items are left out.
            if (item.Url != null)
            {
                menuItems.Add(miCopyImageURL);
                menuItems.Add(miBrowseImageURL);
            }

            menuItems.Add(miShowInCode);
            menuItems.Add(miShowInDOM);

            return(menuItems);
        }

        /// <summary>
        /// Resource rows always get the same two items, copy and browse.
        /// </summary>
        private List<MenuItem> ChoseMenuItems(ImageResource item)
        {
            var menuItems = new List<MenuItem>();
            menuItems.Add(miCopyImageURL_ImgRes);
            menuItems.Add(miBrowseImage_ImgRes);
            return (menuItems);
        }

        /// <summary>
        /// The "as" cast returns null when nothing is selected, or when the selection is not an
        /// ImgDescriptor. ShowContextMenu treats null as no selection.
        /// </summary>
        public ImgDescriptor GetSelectedItem()
        {
            return (grid.SelectedItem as ImgDescriptor);
        }

        public ImageResource GetSelectedImageResource()
        {
            return (gridImgUrls.SelectedItem as ImageResource);
        }

        /// <summary>
        /// Refreshes the content pane with the source page of the selected row, whatever mode the
        /// user chose. It switches to source mode, raises the selection, then restores the mode.
        /// </summary>
        public void SelectCurrentSource()
        {
            // Holding the same lock as the content-mode handlers keeps them from changing
            // UseDestination between the switch and the restore.
            lock (gridPageSelector)
            {
                var currentPageMode = gridPageSelector.UseDestination;
                // Source mode is forced so that GetSelectedPage and the raised event resolve to
                // the source page, not the destination image.
                gridPageSelector.UseDestination = false;
                var selectedPage = gridPageSelector.GetSelectedPage();
                gridPageSelector.OnPageNodeSelected(grid, new CrawledPageEventArgs(selectedPage, null));
                // Restores the saved mode, so a later selection follows the user's choice again.
                gridPageSelector.UseDestination = currentPageMode;
            }
        }

        /// <summary>
        /// Aborts the controller's work first, then the base form's.
        /// </summary>
        public override void Abort()
        {
            controller.Abort();
            base.Abort();
        }

        public bool FormAborted
        {
            get { return (base.Aborted); }
        }

        /// <summary>
        /// Re-reads every visible string from the resources of the WinForms ImagesInspectorForm
        /// type, then rebuilds whatever caches localized text: the filter combo, the charts and the
        /// grid rows.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // The flag is saved here and written back at the end of the method.
            bool processEventsTmp = processEvents;

            // Strings are looked up under the WinForms form's resource names (such as
            // "tabSummary.Text"), so both UIs share one set of translations.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm));
            
            lnkShowSummary.Text = resources.GetString("lnkShowSummary.Text");
            tabSummary.TabTitle = resources.GetString("tabSummary.Text");
            tabImageList.TabTitle = resources.GetString("tabImageList.Text");
            tabUniqueUrls.TabTitle = resources.GetString("tabUniqueUrls.Text");
            tabPagesByImages.TabTitle = resources.GetString("tabPagesByImages.Text");
            tabImagesByDomain.TabTitle = resources.GetString("tabImagesByDomain.Text");
            tabImagesByProtocol.TabTitle = resources.GetString("tabImagesByProtocol.Text");
            tabImagesByStatusCode.TabTitle = resources.GetString("tabImagesByStatusCode.Text");

            lnkDetailsImagesByDomain.Text = resources.GetString("lnkDetailsImagesByDomain.Text");
            lnkDetailsPagesByImage.Text = resources.GetString("lnkDetailsPagesByImage.Text");
            lnkDetailsImagesByProtocol.Text = resources.GetString("lnkDetailsImagesByProtocol.Text");
            lnkDetailsImagesByStatusCode.Text = resources.GetString("lnkDetailsImagesByStatusCode.Text");
            
            // Text goes to both the menu item and its command's MenuText, so the two show the same
            // localized label.
            miCopyPageURL.Text = cmdCopyPageURL.MenuText = resources.GetString("miCopyPageURL.Text");
            miBrowsePageURL.Text = cmdBrowsePageURL.MenuText = resources.GetString("miBrowsePageURL.Text");
            miCopyImageURL.Text = cmdCopyImageURL.MenuText = resources.GetString("miCopyImageURL.Text");
            miBrowseImageURL.Text = cmdBrowseImageURL.MenuText = resources.GetString("miBrowseImageURL.Text");
            miShowInCode.Text = cmdShowInCode.MenuText = resources.GetString("miShowInCode.Text");
            miShowInDOM.Text = cmdShowInDOM.MenuText = resources.GetString("miShowInDOM.Text");

            miCopyImageURL_ImgRes.Text = cmdCopyImageURL_ImgRes.MenuText = resources.GetString("miCopyImageURL_ImgRes.Text");
            miBrowseImage_ImgRes.Text = cmdBrowseImage_ImgRes.MenuText = resources.GetString("miBrowseImage_ImgRes.Text");

            tsLnkSummaryImgTagsFound.Text = resources.GetString("tsLnkSummaryImgTagsFound.Text");

            tsLblImagesFound.Text = resources.GetString("tsLblImagesFound.Text");
            tsLblShowWhat.Text = resources.GetString("tsLblShowWhat.Text");
            tsLblShown.Text = resources.GetString("tsLblShown.Text");

            sbShowAsContent.Text = resources.GetString("sbShowAsContent.Text");            
            tsBtnShowHideColumns.Text = resources.GetString("tsBtnShowHideColumns.Text");
            tsBtnShowHideColumns.ToolTip = resources.GetString("tsBtnShowHideColumns.Text");
            tsDrpExportTo.Text = resources.GetString("tsDrpExportTo.Text");

            miContentAsSsourcePage.Text = cmdContentAsSsourcePage.MenuText = resources.GetString("miContentAsSsourcePage.Text");
            miContentAsDestinationImage.Text = cmdContentAsDestinationImage.MenuText = resources.GetString("miContentAsDestinationImage.Text");
            tsMiExportToExcel.Text = cmdExportToExcel.MenuText = resources.GetString("tsMiExportToExcel.Text");
            tsMiExportToCSV.Text = cmdExportToCSV.MenuText = resources.GetString("tsMiExportToCSV.Text");

            btnAddSA.ToolTip = resources.GetString("tsBtnAddSA.ToolTipText");
            btnAddBwt.ToolTip = resources.GetString("tsBtnAddBwt.ToolTipText");
            btnAddMoz.ToolTip = resources.GetString("tsBtnAddMoz.ToolTipText");

            // Repopulating the combo replaces its items with newly localized ones. The current
            // filter value is read first and reapplied afterwards, so the user's selection
            // survives the change.
            ImgsFilterEnum currentFilter = LocalizedEnumComboHelper.GetSelectedValue<ImgsFilterEnum>(tsCmbShowWhat);
            LocalizedEnumComboHelper.SetDataSource<ImgsFilterEnum>(tsCmbShowWhat);
            LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue<ImgsFilterEnum>(tsCmbShowWhat, currentFilter);
            
            // Redraws all trees and pies so their legends and labels use the new language.
            UpdateGraphs();

            // Reloading each row makes text cells re-evaluate their bindings. When a grid has no
            // DataStore bound yet, its loop is skipped.
            if (grid.DataStore != null)
            {
                for (int i = 0, l = grid.DataStore.Count(); i < l; ++i)
                {
                    grid.ReloadData(i);
                }
            }

            if (gridImgUrls.DataStore != null)
            {
                for (int i = 0, l = gridImgUrls.DataStore.Count(); i < l; ++i)
                {
                    gridImgUrls.ReloadData(i);
                }
            }

            processEvents = processEventsTmp;            
        }

        public String LocalizedTitle
        {
            get 
            { 
                var title = LocalizedTitle2; 
                return (title);
            }
        }

        /// <summary>
        /// Static so the window title can be read without creating the form. The instance
        /// LocalizedTitle property returns this value.
        /// </summary>
        public static String LocalizedTitle2
        {
            get
            {
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.ImagesInspectorForm));
                var title = resources.GetString("$this.Text");
                return (title);
            }
        }

        public IDataGridViewExView GetDataGridViewExView()
        {
            return (this.grid);
        }

        /// <summary>
        /// On macOS only, the six summary pies are invalidated once the progress bar disappears,
        /// which makes them repaint.
        /// </summary>
        public override void ProgressBarGone()
        {
            if(base.Platform.IsMac)
            {
                piePagesByImage.Invalidate();
                pieImagesByDomain.Invalidate();
                pieImagesByProtocol.Invalidate();
                pieImagesByStatusCode.Invalidate();
                pieAltPresence.Invalidate();
                pieTitlePresence.Invalidate();
            }
        }

        /// <summary>
        /// Switches to source-page mode and immediately re-raises the current selection, so the
        /// content pane updates without a new click.
        /// </summary>
        private void miContentAsSsourcePage_Click(object sender, EventArgs e)
        {
            lock (gridPageSelector)
            {
                gridPageSelector.UseDestination = false;
                var selectedPage = gridPageSelector.GetSelectedPage();
                // The event is raised with this grid as sender and with whatever page
                // GetSelectedPage returned, which may be null.
                gridPageSelector.OnPageNodeSelected(grid, new CrawledPageEventArgs(selectedPage, null));
            }
            // The check marks are updated outside the lock. Exactly one of the two entries stays
            // checked.
            miContentAsSsourcePage.Checked = true;
            miContentAsDestinationImage.Checked = false;
        }

        private void miContentAsDestinationImage_Click(object sender, EventArgs e)
        {
            lock (gridPageSelector)
            {
                gridPageSelector.UseDestination = true;
                var selectedPage = gridPageSelector.GetSelectedPage();
                gridPageSelector.OnPageNodeSelected(grid, new CrawledPageEventArgs(selectedPage, null));
            }
            miContentAsSsourcePage.Checked = false;
            miContentAsDestinationImage.Checked = true;
        }

        /// <summary>
        /// Opens the application's column picker for the per-tag grid. Mandatory columns were
        /// declared in the constructor.
        /// </summary>
        private void tsBtnShowHideColumns_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            EtoApp.Instance.ShowGridColumnsPicker(this.grid);
        }

        private void tsMiExportToExcel_Click(object sender, EventArgs e)
        {
            grid.ExportToExcel();
        }

        private void tsMiExportToCSV_Click(object sender, EventArgs e)
        {
            grid.ExportToCsv();
        }

        /// <summary>
        /// Each add-data button asks the per-tag grid to add that data source's columns.
        /// </summary>
        private void tsBtnAddSA_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            grid.AddGSearchAnalyticsData();
        }

        private void tsBtnAddBwt_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            grid.AddBwtData();
        }

        private void tsBtnAddMoz_Click(object sender, ImageLinkButtonClickEventArgs e)
        {
            grid.AddMozscapeData();
        }

        /// <summary>
        /// Re-binds the per-tag list when the filter changes, but only after construction has
        /// finished and the controller exists.
        /// </summary>
        private void tsCmbShowWhat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // False during construction, so the setup of the combo's items and its initial index
            // does not bind data early.
            if (!processEvents)
            {
                return;
            }
            if (controller == null)
            {
                return;
            }
            controller.BindFilteredList();
        }

        public void CloseForm()
        {
        }

        /// <summary>
        /// Calls Dispose only when the form is not already disposed.
        /// </summary>
        public void DisposeForm()
        {
            if (IsDisposed == false)
            {
                Dispose();
            }
        }

        public bool IsFormDisposed
        {
            get { return (IsDisposed); }
        }

        public bool IsSomethingDisposed()
        {
            return (false);
        }

        /// <summary>
        /// The per-tag grid receives the export context used by its Excel and CSV exports. The
        /// resource grid is bound without one.
        /// </summary>
        public void BindList(List<ImgDescriptor> list, ExportContext exportContext)
        {
            grid.SortableBind<ImgDescriptor>(list, exportContext);
        }

        public void BindImgResources(List<ImageResource> imgResources)
        {
            gridImgUrls.SortableBind<ImageResource>(imgResources, null);
        }

        /// <summary>
        /// The four SetDictionary methods pass a grouping, keyed by a string, to its tree, along
        /// with the total the controller has already computed.
        /// </summary>
        public void SetDictionaryPagesByImage(Dictionary<String, List<ImgDescriptor>> dicPagesByImage, int preComputedTotal)
        {
            suggTreePagesByImage.SetDictionary(dicPagesByImage, preComputedTotal);
        }

        public void SetDictionaryImagesByDomain(Dictionary<String, List<ImgDescriptor>> dicImagesByDomain, int preComputedTotal)
        {
            suggTreeImagesByDomain.SetDictionary(dicImagesByDomain, preComputedTotal);
        }

        public void SetDictionaryImagesByProtocol(Dictionary<String, List<ImgDescriptor>> dicImagesByProtocol, int preComputedTotal)
        {
            suggTreeImagesByProtocol.SetDictionary(dicImagesByProtocol, preComputedTotal);
        }

        public void SetDictionaryImagesByStatusCode(Dictionary<String, List<ImgDescriptor>> dicImagesByStatusCode, int preComputedTotal)
        {
            suggTreeImagesByStatusCode.SetDictionary(dicImagesByStatusCode, preComputedTotal);
        }

        /// <summary>
        /// Each SetDupValueName method passes a function rather than a string, so the tree can
        /// fetch the label text when it needs it.
        /// </summary>
        public void SetDupValueNameForPagesByImage(Func<string> dupValueNameFunc)
        {
            suggTreePagesByImage.SetDupValueName(dupValueNameFunc);
        }

        public void SetDupValueNameForImagesByDomain(Func<string> dupValueNameFunc)
        {
            suggTreeImagesByDomain.SetDupValueName(dupValueNameFunc);
        }

        public void SetDupValueNameForImagesByProtocol(Func<string> dupValueNameFunc)
        {
            suggTreeImagesByProtocol.SetDupValueName(dupValueNameFunc);
        }

        public void SetDupValueNameForImagesByStatusCode(Func<string> dupValueNameFunc)
        {
            suggTreeImagesByStatusCode.SetDupValueName(dupValueNameFunc);
        }

        /// <summary>
        /// Sets the function that yields each row's sub-column text in the domain tree. The
        /// protocol and status-code variants below do the same for their trees.
        /// </summary>
        public void SetSubColValueFuncImagesByDomain(Func<ImgDescriptor, String> subColTextFunc)
        {
            suggTreeImagesByDomain.SetSubColValueFunc(subColTextFunc);
        }

        public void SetSubColValueFuncImagesByProtocol(Func<ImgDescriptor, String> subColTextFunc)
        {
            suggTreeImagesByProtocol.SetSubColValueFunc(subColTextFunc);
        }

        public void SetSubColValueFuncImagesByStatusCode(Func<ImgDescriptor, String> subColTextFunc)
        {
            suggTreeImagesByStatusCode.SetSubColValueFunc(subColTextFunc);
        }

        public void SetGroupLabelTextImagesByDomainFunc(Func<string> grpLabelTextFunc)
        {
            suggTreeImagesByDomain.SetGroupLabelTextFunc(grpLabelTextFunc);
        }

        public void SetGroupLabelTextImagesByProtocolFunc(Func<string> grpLabelTextFunc)
        {
            suggTreeImagesByProtocol.SetGroupLabelTextFunc(grpLabelTextFunc);
        }

        public void SetGroupLabelTextImagesByStatusCodeFunc(Func<string> grpLabelTextFunc)
        {
            suggTreeImagesByStatusCode.SetGroupLabelTextFunc(grpLabelTextFunc);
        }

        /// <summary>
        /// One breakdown object feeds both the detail tree and the matching summary pie, so the two
        /// views show the same distribution. The protocol, status-code and pages-by-image variants
        /// follow the same pattern.
        /// </summary>
        public void SetDistributionBreakdownImagesByDomain(BrameVel.BL.Breakdown.DistributionBreakdown<String, ImgDescriptor> breakDown)
        {
            this.suggTreeImagesByDomain.SetDistributionBreakdown(breakDown);
            this.pieImagesByDomain.SetDistributionBreakdown(breakDown);
        }

        public void SetPieImagesByDomainParameters(PieChartParameters<String, ImgDescriptor> pieChartParams)
        {
            this.suggTreeImagesByDomain.SetPieChartParameters(pieChartParams);
            this.pieImagesByDomain.SetParameters(pieChartParams);
        }

        /// <summary>
        /// Legend visibility applies only to the tree's pie chart, not to the summary pie.
        /// </summary>
        public void SetPieImagesByDomainChartLegendVisibility(bool visible)
        {
            this.suggTreeImagesByDomain.SetPieChartLegendVisibility(visible);
        }

        public void SetDistributionBreakdownImagesByProtocol(BrameVel.BL.Breakdown.DistributionBreakdown<String, ImgDescriptor> breakDown)
        {
            this.suggTreeImagesByProtocol.SetDistributionBreakdown(breakDown);
            this.pieImagesByProtocol.SetDistributionBreakdown(breakDown);
        }

        public void SetPieImagesByProtocolParameters(PieChartParameters<String, ImgDescriptor> pieChartParams)
        {
            this.suggTreeImagesByProtocol.SetPieChartParameters(pieChartParams);
            this.pieImagesByProtocol.SetParameters(pieChartParams);
        }

        public void SetPieImagesByProtocolChartLegendVisibility(bool visible)
        {
            this.suggTreeImagesByProtocol.SetPieChartLegendVisibility(visible);
        }

        public void SetDistributionBreakdownImagesByStatusCode(BrameVel.BL.Breakdown.DistributionBreakdown<String, ImgDescriptor> breakDown)
        {
            this.suggTreeImagesByStatusCode.SetDistributionBreakdown(breakDown);
            this.pieImagesByStatusCode.SetDistributionBreakdown(breakDown);
        }

        public void SetPieImagesByStatusCodeParameters(PieChartParameters<String, ImgDescriptor> pieChartParams)
        {
            this.suggTreeImagesByStatusCode.SetPieChartParameters(pieChartParams);
            this.pieImagesByStatusCode.SetParameters(pieChartParams);
        }

        public void SetPieImagesByStatusCodeChartLegendVisibility(bool visible)
        {
            this.suggTreeImagesByStatusCode.SetPieChartLegendVisibility(visible);
        }

        public void SetDistributionBreakdownPagesByImages(BrameVel.BL.Breakdown.DistributionBreakdown<String, ImgDescriptor> breakDown)
        {
            this.suggTreePagesByImage.SetDistributionBreakdown(breakDown);
            this.piePagesByImage.SetDistributionBreakdown(breakDown);
        }

        public void SetPiePagesByImagesParameters(PieChartParameters<String, ImgDescriptor> pieChartParams)
        {
            this.suggTreePagesByImage.SetPieChartParameters(pieChartParams);
            this.piePagesByImage.SetParameters(pieChartParams);
        }

        public void SetPiePagesByImagesLegendVisibility(bool visible)
        {
            this.suggTreePagesByImage.SetPieChartLegendVisibility(visible);
        }

        /// <summary>
        /// The alt and title presence breakdowns are keyed by bool and have no tree, so they reach
        /// only their summary pies.
        /// </summary>
        void IImagesInspectorFormView.SetDistributionBreakdownAltPresence(BrameVel.BL.Breakdown.DistributionBreakdown<Boolean, ImgDescriptor> breakDown)
        {
            this.pieAltPresence.SetDistributionBreakdown(breakDown);
        }

        void IImagesInspectorFormView.SetPieImagesByAltPresenceParameters(PieChartParameters<Boolean, ImgDescriptor> pieChartParams)
        {
            this.pieAltPresence.SetParameters(pieChartParams);
        }

        void IImagesInspectorFormView.SetDistributionBreakdownTitlePresence(BrameVel.BL.Breakdown.DistributionBreakdown<Boolean, ImgDescriptor> breakDown)
        {
            this.pieTitlePresence.SetDistributionBreakdown(breakDown);
        }

        void IImagesInspectorFormView.SetPieImagesByTitlePresenceParameters(PieChartParameters<Boolean, ImgDescriptor> pieChartParams)
        {
            this.pieTitlePresence.SetParameters(pieChartParams);
        }

        /// <summary>
        /// Draws the four tree pies and the six summary pies from the breakdowns and parameters
        /// already set. The Set methods only store data, and drawing happens here.
        /// </summary>
        public void UpdateGraphs()
        {
            this.suggTreePagesByImage.GraphPieChart();
            this.suggTreeImagesByDomain.GraphPieChart();
            this.suggTreeImagesByProtocol.GraphPieChart();
            this.suggTreeImagesByStatusCode.GraphPieChart();
            this.piePagesByImage.GraphBreakDown();
            this.pieImagesByDomain.GraphBreakDown();
            this.pieImagesByProtocol.GraphBreakDown();
            this.pieImagesByStatusCode.GraphBreakDown();
            this.pieAltPresence.GraphBreakDown();
            this.pieTitlePresence.GraphBreakDown();
        }

        /// <summary>
        /// summaryLayout starts with one item, the toolbar, so the charts are added only when the
        /// count is still 1. This makes repeated calls harmless. The change is handed to
        /// SafeEtoGui.SafePost.
        /// </summary>
        public void ShowSummaryCharts()
        {
            SafeEtoGui.SafePost(() =>
            {
                // After the first call the count is 2, so later calls skip the add and the item is
                // never inserted twice.
                if (summaryLayout.Items.Count == 1)
                {
                    summaryLayout.Items.Add(graphsSLI);
                }
            });
        }

        /// <summary>
        /// The same count text goes to both the summary toolbar and the image-list toolbar.
        /// </summary>
        public void SetImgsCountText(string countTxt)
        {
            SafeEtoGui.SafePost(() =>
            {
                this.tsTxtSummaryImgTagsFound.Text = countTxt;
                this.tsTxtImagesFound.Text = countTxt;
            });
        }

        public ISuggestionTreeImagesView GetSuggTreePagesByImage()
        {
            return (this.suggTreePagesByImage);
        }

        public ISuggestionTreeImagesView GetSuggTreeImagesByDomain()
        {
            return (this.suggTreeImagesByDomain);
        }

        public ISuggestionTreeImagesView GetSuggTreeImagesByProtocol()
        {
            return (this.suggTreeImagesByProtocol);
        }

        public ISuggestionTreeImagesView GetSuggTreeImagesByStatusCode()
        {
            return (this.suggTreeImagesByStatusCode);
        }

        IDataGridViewExView IImagesInspectorFormView.GetDataGridViewExView()
        {
            return grid;
        }

        /// <summary>
        /// Returns the filter currently chosen in the combo, which BindFilteredList uses to decide
        /// which rows to show.
        /// </summary>
        ImgsFilterEnum IImagesInspectorFormView.GetListFilter()
        {
            return LocalizedEnumComboHelper.GetSelectedValue<ImgsFilterEnum>(tsCmbShowWhat);
        }

        /// <summary>
        /// Shows the count of rows the current filter leaves visible. The update is handed to
        /// SafeEtoGui.SafePost, like the other text setters.
        /// </summary>
        public void DisplayShownItemsNumber(string txt)
        {
            SafeEtoGui.SafePost(() =>
            {
                tsTxtShown.Text = txt;
            });
        }
    }
}
