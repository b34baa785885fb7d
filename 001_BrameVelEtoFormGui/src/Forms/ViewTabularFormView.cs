/*
 * Shows crawled pages in a sortable, filterable grid with a toolbar and a per-row context menu,
 * and sends user actions to a ViewTabularFormController created in the constructor. The
 * constructor loads images, builds the layout, creates the controller, wires events, registers
 * each grid column with its display binding and export settings, and then applies the localized
 * texts. The controller drives the view back through the interface methods: it binds the page
 * list, reads the selected page, opens modal dialogs and asks for clipboard or sitemap output. The
 * pageRows map is filled when pages are bound, so rows can later be found and selected by page
 * key. Context menu contents are rebuilt on each right click from the grid's own items plus the
 * items the controller picks for the selected page.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using BrameVel.BL.XmlSitemaps;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape;
using BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using static BrameVel.WinFormGui.Controls.SiteTreeController;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// The form is both the tab content and the view the controller talks to. Most interface
    /// members are thin forwarders to the grid, to a dialog or to the controller.
    /// </summary>
    public class ViewTabularFormView : TabFormView, IViewTabularFormView, ILocalizedTitle, ICloseView, IClosableForm
    {
        #region Variables

        #region Controller

        /// <summary>
        /// Set once in the constructor to a controller built with this view, and also stored in the
        /// base Controller property. Every UI handler below calls into this same instance.
        /// </summary>
        ViewTabularFormController controller;

        #endregion

        #region Images

        /// <summary>
        /// Static images are loaded once and shared by all instances. They exist before any
        /// constructor runs, which matters because the column bindings and InitializeComponent read
        /// them. emptyImage and grayedX back the Truncated column, and bmpPickColumns is the column
        /// picker button image.
        /// </summary>
        static Bitmap emptyImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        static Bitmap grayedX = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete_Disabled.png");
        static Bitmap bmpPickColumns = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_add_remove_columns.png");
        /// <summary>
        /// Built from a WinForms resource: the image is turned into a byte array, and a new Eto
        /// bitmap is decoded from those bytes.
        /// </summary>
        static Bitmap bmpFindValueInGrid = new Bitmap(ResourceImageHelper.ImageToByteArray(WinFormGui.Properties.Resources.find_in_grid));
        Bitmap bmpCopyFullUrl;
        Bitmap bmpBrowseUrl;
        Bitmap bmpFindPagesLinkingToURL;
        Bitmap bmpFindAllLinksToURL;
        Bitmap bmpFindReferrerLink;
        Bitmap bmpGoToReferrer;
        Bitmap bmpTakeScreenshot;
        Bitmap bmpScreenshotHistory;
        Bitmap bmpToolbarSeparator;
        Bitmap bmpFind;
        Bitmap bmpAddSA;
        Bitmap bmpAddBwt;
        Bitmap bmpAddMoz;
        Bitmap bmpExportToExcel;
        Bitmap bmpExportToCvs;
        Bitmap bmpExportToSitemap;
        #endregion

        #region Menu Items

        /// <summary>
        /// Created once in the constructor and reused. Each right click clears the context menu and
        /// adds these same instances again when the controller picks them.
        /// </summary>
        ButtonMenuItem miCopyFullUrl;
        ButtonMenuItem miBrowseUrl;
        ButtonMenuItem miFindPagesLinkingToURL;
        ButtonMenuItem miFindAllLinksToURL;
        ButtonMenuItem miFindReferrerLink;
        ButtonMenuItem miGoToReferrer;
        ButtonMenuItem miTakeScreenshot;
        ButtonMenuItem miScreenshotHistory;

        #endregion

        #region Commands

        /// <summary>
        /// Each command holds the menu text and raises Executed, which is where the action is
        /// wired. The menu items only point at these commands.
        /// </summary>
        Command cmdCopyFullUrl;
        Command cmdBrowseUrl;
        Command cmdFindPagesLinkingToURL;
        Command cmdFindAllLinksToURL;
        Command cmdFindReferrerLink;
        Command cmdGoToReferrer;
        Command cmdTakeScreenshot;
        Command cmdScreenshotHistory;

        #endregion

        #region Other

        /// <summary>
        /// A single menu instance that is emptied and refilled on every right click instead of
        /// being created anew.
        /// </summary>
        ContextMenu contextMenu;

        /// <summary>
        /// Kept as fields only so that, once all columns are registered, they can be listed as the
        /// grid's mandatory columns.
        /// </summary>
        GridColumnEx colUrl;
        GridColumnEx colTitle;
        GridColumnEx colStatusCode;

        /// <summary>
        /// Maps the key from SiteTreeController.GetPageKey to the bound page, so
        /// SelectNodeByPagePath and GetPageByPagePath can find a row by key. The invariant culture
        /// comparer is case-sensitive. When a later page has the same key, it replaces the earlier
        /// one.
        /// </summary>
        Dictionary<string, CrawledPage> pageRows = new Dictionary<string, CrawledPage>(StringComparer.InvariantCulture);

        #endregion

        #endregion

        #region UI

        #region Desginer

        /// <summary>
        /// Created in the constructor before InitializeComponent, because the layout adds it as its
        /// first item.
        /// </summary>
        ViewSwitcher viewSwitcher;
        /// <summary>
        /// Like the other controls in this region, it is assigned inside InitializeComponent, so it
        /// cannot be used before that call.
        /// </summary>
        DataGridViewExView dataGrid;
        SessionHeadDescriptorView sessionHeadDescriptor;
        Button btnFind;
        CustomImageLinkButton tsBtnShowHideColumns;
        CustomImageLinkButton tsBtnFindValueInGrid;
        CustomImageLinkButton btnAddSA;
        CustomImageLinkButton btnAddBwt;
        CustomImageLinkButton btnAddMoz;
        CustomImageLinkButton btnExportToExcel;
        CustomImageLinkButton btnExportToCvs;
        CustomImageLinkButton btnExportToSitemap;
        /// <summary>
        /// Starts hidden. The legend link toggles it.
        /// </summary>
        LegendView legend;
        LinkButton lnkLegend;
        /// <summary>
        /// The filter label, this read-only text box and the separator image start hidden.
        /// LoadUIOnDataReady shows or hides all three together.
        /// </summary>
        TextBox txtFilter;
        Label lblFilter;
        ImageView sepFilter;

        #endregion

        #endregion

        /// <summary>
        /// The order of steps matters. Images come first, then the view switcher, then
        /// InitializeComponent, then the controller, then event wiring and columns, and last the
        /// localized texts. Each step uses objects created by the steps before it.
        /// </summary>
        public ViewTabularFormView()
        {
            #region Init Additional Resources

            // InitializeComponent uses these images for the Find button, the separators and the
            // toolbar buttons, so they must be loaded before it runs.
            bmpToolbarSeparator = Bitmap.FromResource("BrameVel.EtoFormGui.Images.ToolbarSeparator.png");
            bmpFind = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_FindHS.png");
            bmpAddSA = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_gwt-search-analytics.png");
            bmpAddBwt = Bitmap.FromResource("BrameVel.EtoFormGui.Images.bwt16.png");
            bmpAddMoz = Bitmap.FromResource("BrameVel.EtoFormGui.Images.mozscape16.png");
            bmpExportToExcel = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2Excel.png");
            bmpExportToCvs = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Export2CSV.png");
            bmpExportToSitemap = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_SitemapBase.png");
            // Locals captured by the Index and Follow column bindings. They stay reachable for as
            // long as those binding lambdas do.
            Bitmap bmpIconNeutralOK = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Grey.png");
            Bitmap bmpNoEntryImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_no-entry.png");

            #endregion


            // Must exist before InitializeComponent, which puts it in the layout. Created after
            // that call, the layout would receive a null control. The switcher starts on the
            // tabular view.
            viewSwitcher = new ViewSwitcher { View = ViewSwitcherController.Views.Tabular };

            #region Initialize Form Componenets

            // Creates every control field used below. All event subscriptions come after this call
            // because the controls are null before it.
            InitializeComponent();

            #endregion
            
            #region Setup Controller

            // Created only after the controls exist and handed this view. The same instance
            // becomes the base Controller.
            controller = new ViewTabularFormController(this);
            Controller = controller;
            
            #endregion

            #region Setup Menus

            #region Context

            // Only the container is made here. Its items are added later, on each right click.
            contextMenu = new ContextMenu();

            #region Commands

            cmdCopyFullUrl = new Command { Image = bmpCopyFullUrl };
            cmdBrowseUrl = new Command { Image = bmpBrowseUrl };
            cmdFindPagesLinkingToURL = new Command { Image = bmpFindPagesLinkingToURL };
            cmdFindAllLinksToURL = new Command { Image = bmpFindAllLinksToURL };
            cmdFindReferrerLink = new Command { Image = bmpFindReferrerLink };
            cmdGoToReferrer = new Command { Image = bmpGoToReferrer };
            cmdTakeScreenshot = new Command { Image = bmpTakeScreenshot };
            cmdScreenshotHistory = new Command { Image = bmpScreenshotHistory };

            #endregion

            #region Init Menu Items

            // The menu items get no text of their own here. Instance_LanguageChanged later gives
            // each item and its command the same string.
            miCopyFullUrl = new ButtonMenuItem { Command = cmdCopyFullUrl };
            miBrowseUrl = new ButtonMenuItem { Command = cmdBrowseUrl };
            miFindPagesLinkingToURL = new ButtonMenuItem { Command = cmdFindPagesLinkingToURL };
            miFindAllLinksToURL = new ButtonMenuItem { Command = cmdFindAllLinksToURL };
            miFindReferrerLink = new ButtonMenuItem { Command = cmdFindReferrerLink };
            miGoToReferrer = new ButtonMenuItem { Command = cmdGoToReferrer };
            miTakeScreenshot = new ButtonMenuItem { Command = cmdTakeScreenshot };
            miScreenshotHistory = new ButtonMenuItem { Command = cmdScreenshotHistory };

            #endregion

            #region Wire Up Events

            // Actions hang off Command.Executed rather than menu item clicks, so an action runs
            // however its command is triggered.
            cmdCopyFullUrl.Executed += miCopyFullUrl_Click;
            cmdBrowseUrl.Executed += miBrowseUrl_Click;
            cmdFindPagesLinkingToURL.Executed += miFindPagesLinkingToURL_Click;
            cmdFindAllLinksToURL.Executed += miFindAllLinksToURL_Click;
            cmdFindReferrerLink.Executed += miFindReferrer_Click;
            cmdGoToReferrer.Executed += miGoToReferrer_Click;
            cmdTakeScreenshot.Executed += miTakeScreenshot_Click;
            cmdScreenshotHistory.Executed += miScreenshotHistory_Click;

            #endregion

            #endregion

            #region Tabular

            #region UI Event Handlers

            // The Find button calls the controller directly through a lambda rather than a named
            // handler.
            btnFind.Click += (sender, e) => controller.DoFind();

            tsBtnShowHideColumns.Click += tsBtnShowHideColumns_Click;
            tsBtnFindValueInGrid.Click += tsBtnFindValueInGrid_Click;

            btnAddSA.Click += tsBtnAddSA_Click;
            btnAddBwt.Click += tsBtnAddBwt_Click;
            btnAddMoz.Click += tsBtnAddMoz_Click;

            btnExportToExcel.Click += btnExportToExcel_Click;
            btnExportToCvs.Click += btnExportToCvs_Click;
            btnExportToSitemap.Click += btnExportToSitemap_Click;

            lnkLegend.Click += lnkLegend_Click;

            // The legend panel is hidden from the start whatever the layout does. lnkLegend_Click
            // flips it.
            legend.Visible = false;

            #endregion
            
            // Sets each row's text color from its page with StatusCodeGuiHelper.GetTextColor,
            // converted to an Eto color. Rows whose item is not a CrawledPage keep the default
            // color.
            dataGrid.CellFormatting += (sender, e) => {
                CrawledPage page = e.Item as CrawledPage;
                if (page != null)
                {
                    e.ForegroundColor = StatusCodeGuiHelper.GetTextColor(page).ToEtoColor();
                }
            };

            // Passed to every AddPickColumn call as the owning type of that column.
            var type = typeof(ViewTabularFormView);

            #region Initialize Column

            #region Not Grouped

            // Each column pairs a display binding with a select expression, plus the isMandatory,
            // useInJoinString and pickable flags and the importType of the selected value. This
            // icon column draws its image from the page through StatusCodeEtoHelper, but its
            // select value is the raw StatusCode. It is not sortable and is fixed at width 30.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx { Name = "colIcon", DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Image>(r => StatusCodeEtoHelper.GetBitmap(r)) }, Editable = false, AutoSize = false, Sortable = false, Width = 30 }, type: type, select: x => x.StatusCode, isMandatory: false, useInJoinString: false, pickable: true, importType: typeof(System.Net.HttpStatusCode));
            
            // Integer values are shown with ToString. The second Convert argument is null, so no
            // conversion back is supplied, which fits these non-editable cells. Depth and
            // progressive number are centered and also default to centered alignment.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCrawlingDepth", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, int>(r => r.CrawlingDepth).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 90 }, type: type, select: x => x.CrawlingDepth, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(int));
            // In the columns that follow, string properties that are null show as empty text, and
            // nullable numbers show as blank when missing. Index and Follow show the grey tick for
            // true, the no-entry image for false and nothing for null. Truncated shows grayedX or
            // the blank image. colStatusCode shows text only when StatusCode is zero or more, and
            // its select expression yields that same text, so a code of -1 displays and exports as
            // an empty string. colUrl, colTitle and colStatusCode are also stored in fields.
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCrawlingProgressive", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, int>(r => r.CrawlingProgressive).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 84 }, type: type, select: x => x.CrawlingProgressive, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(int));
            

            //UriLeftPart
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colUriLeftPart", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.UriLeftPart ?? String.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 150 }, type: type, select: x => x.UriLeftPart, isMandatory: true, useInJoinString: true, pickable: false, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //Authority
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colAuthority", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.Authority??string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 98 }, type: type, select: x => x.Authority, isMandatory: true, useInJoinString: false, pickable: false, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //Path
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colPath", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.Path??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.Path, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //PathDecoded
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colPathDecoded", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.PathDecodedBeautified??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.PathDecodedBeautified, isMandatory: true, useInJoinString: true, pickable: false, importType: typeof(string));
            
            //colPageType
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx { Name = "colPageType", DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Image>(r => PageTypeHelperEto.GetBitmap(r.PageType)) }, Editable = false, AutoSize = false, Sortable = false, Width = 30 }, type: type, select: x => x.PageType, isMandatory: false, useInJoinString: false, pickable: true, importType: typeof(EnumPageType));
            //Url
            dataGrid.AddPickColumn<CrawledPage>(colUrl = new GridColumnEx<CrawledPage> { Name = "colUrl", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.Url??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 250 }, type: type, select: x => x.Url, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //colStatusCodeInt
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colStatusCodeInt", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, int?>(r => r.StatusCodeInt).Convert(s => s.HasValue ? s.ToString() : string.Empty, null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 60 }, type: type, select: x => x.StatusCodeInt, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(int?));
            //colStatusCode
            dataGrid.AddPickColumn<CrawledPage>(colStatusCode = new GridColumnEx<CrawledPage> { Name = "colStatusCode", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.StatusCode >= 0 ? StatusCodeGuiHelper.GetStatusCodeText(r.StatusCode) : string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.StatusCode >= 0 ? StatusCodeGuiHelper.GetStatusCodeText(x.StatusCode) : string.Empty, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //colCrawlStatus
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCrawlStatus", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.CrawlStatus??string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.CrawlStatus, isMandatory: true, useInJoinString: true, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //colTitle
            dataGrid.AddPickColumn<CrawledPage>(colTitle = new GridColumnEx<CrawledPage> { Name = "colTitle", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.Title??string.Empty), VerticalAlignment = VerticalAlignment.Top }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.Title, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //colContentType
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colContentType", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.ContentType??string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 66 }, type: type, select: x => x.ContentType, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //colCharacterSet
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCharacterSet", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.CharacterSet??string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 71 }, type: type, select: x => x.CharacterSet, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //CanonicalUrl
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCanonicalUrl", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.CanonicalUrl??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 250 }, type: type, select: x => x.CanonicalUrl, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //CanonicalPath
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCanonicalPath", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.CanonicalPath??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.CanonicalPath, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //CanonicalPathDecoded
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colCanonicalPathDecoded", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.CanonicalPathDecoded??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.CanonicalPathDecoded, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //Location
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colLocation", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.Location??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.Location, isMandatory: true, useInJoinString: true, pickable: false, importType: typeof(string));
            //colLocationDecoded
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colLocationDecoded", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.LocationDecoded??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.LocationDecoded, isMandatory: true, useInJoinString: true, pickable: true, importType: typeof(string));
            //colMetaDescription
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colMetaDescription", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.MetaDescription??string.Empty), VerticalAlignment = VerticalAlignment.Top }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.MetaDescription, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //FirstH1
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colFirstH1", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.FirstH1??string.Empty), VerticalAlignment = VerticalAlignment.Top }, Editable = false, AutoSize = false, Sortable = true, Width = 200 }, type: type, select: x => x.FirstH1, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //colH1Nr
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colH1Nr", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.H1Nr.HasValue ? r.H1Nr.Value.ToString() : string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 60 }, type: type, select: x => x.H1Nr, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(int?));

            //colMetaRobots
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colMetaRobots", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.MetaRobots??string.Empty), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.MetaRobots, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(string));
            //colMetaUARobots
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colMetaUARobots", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.MetaUARobots??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.MetaUARobots, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //colXRobotsTag
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colXRobotsTag", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.XRobotsTag??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.XRobotsTag, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //colXRobotsUATag
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colXRobotsUATag", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.XRobotsUATag??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.XRobotsUATag, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //colIndex
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colIndex", DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Image>(r => r.Index.HasValue ? r.Index.Value ? bmpIconNeutralOK : bmpNoEntryImage : null) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.Index, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(bool?));
            //colFollow
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colFollow", DataCell = new ImageViewCell { Binding = Binding.Property<CrawledPage, Image>(r => r.Follow.HasValue ? r.Follow.Value ? bmpIconNeutralOK : bmpNoEntryImage : null) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.Follow, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(bool?));
            
            //colMetaKeywords
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colMetaKeywords", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.MetaKeywords??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.MetaKeywords, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            
            //colMetaRefresh
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colMetaRefresh", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.MetaRefresh??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.MetaRefresh, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //colReferrerPath
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colReferrerPath", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.ReferrerPath??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.ReferrerPath, isMandatory: true, useInJoinString: false, pickable: false, importType: typeof(string));
            //colReferrerPathDecoded
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colReferrerPathDecoded", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => r.ReferrerPathDecoded??string.Empty) }, Editable = false, AutoSize = false, Sortable = true, Width = 100 }, type: type, select: x => x.ReferrerPathDecoded, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(string));
            //colTTFB
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colTTFB", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, long>(r => r.TTFBms).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 80 }, type: type, select: x => x.TTFBms, isMandatory: true, useInJoinString: true, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(long));
            
            //colFetchTime
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colFetchTime", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, long>(r => r.FetchTimeMS).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 97 }, type: type, select: x => x.FetchTimeMS, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(long));
            //colFetchDate
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colFetchDate", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, string>(r => FormatHelper.GetShortDateTimeString(r.FetchDate)), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 96 }, type: type, select: x => x.FetchDate, isMandatory: true, useInJoinString: false, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(DateTime));
            //colContentLength
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colContentLength", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, long>(r => r.ContentLength).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 75 }, type: type, select: x => x.ContentLength, isMandatory: true, useInJoinString: true, pickable: true, defaultAlignment: TextAlignment.Center, importType: typeof(long));
            //colTruncated
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colTruncated", DataCell = new ImageViewCell("Truncated") { Binding = Binding.Property<CrawledPage, Image>(r => r.Truncated ? grayedX : emptyImage) }, Editable = false, AutoSize = false, Sortable = true, Width = 88 }, type: type, select: x => x.Truncated, isMandatory: true, useInJoinString: false, pickable: true, importType: typeof(bool));
            //colBytes
            dataGrid.AddPickColumn<CrawledPage>(new GridColumnEx<CrawledPage> { Name = "colBytes", DataCell = new TextBoxCell { Binding = Binding.Property<CrawledPage, int>(r => r.Bytes).Convert(s => s.ToString(), null), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = true, Width = 60 }, type: type, select: x => x.Bytes, isMandatory: true, useInJoinString: false, pickable: false, defaultAlignment: TextAlignment.Center, importType: typeof(int));
            #endregion

            #endregion
            
            // Marks these three columns as mandatory for the grid. The fields were filled inside
            // the AddPickColumn calls above, so this must come after them.
            dataGrid.MandatoryColumns = new List<object>() { colUrl, colTitle, colStatusCode };
            // Gives the grid a way to turn any row into its full page address through
            // GetPageFullUri.
            dataGrid.Controller.UrlProvider = new DataGridViewUrlProvider<CrawledPage>(x => x.GetPageFullUri());


            // Group builders for the SA, Bwt and Moz column groups that the three toolbar data
            // buttons ask the grid to add.
            dataGrid.SaColumnGroupBuilder = new SaColumnGroupBuilder<CrawledPage>();
            // Moz eligibility is decided per row through EligibleForMozscapeData.
            dataGrid.Controller.IsUrlEligibleForMozFunc = EligibleForMozscapeData;
            dataGrid.BwtColumnGroupBuilder = new BwtColumnGroupBuilder<CrawledPage>();
            dataGrid.MozColumnGroupBuilder = new MozColumnGroupBuilder<CrawledPage>();

            #endregion

            #region UI

            #region Events

            // A selection change notifies the controller. A right click rebuilds and shows the
            // context menu.
            dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            dataGrid.RightMouseButtonClicked += dataGrid_RightMouseButtonClicked;

            #endregion

            #endregion

            #endregion
            

            // Called directly so the texts are set before the form is first shown. The same method
            // also reloads bound rows whenever the grid has a data store.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        #region Private Methods

        /// <summary>
        /// Adapts the grid's object-typed callback. The item is cast with as, so anything that is
        /// not a CrawledPage reaches IsEligibleForMozscapeData as null.
        /// </summary>
        bool EligibleForMozscapeData(object item)
        {
            return ViewTabularFormController.IsEligibleForMozscapeData(item as CrawledPage);
        }

        #region Rigth Mouse Button

        /// <summary>
        /// First the menu is cleared, then filled with the grid's own items, where a null entry
        /// stands for a separator. When a page is selected, it is extended with the items the
        /// controller picks for that page. That group gets a leading separator only if it is
        /// non-empty, so with no selection or no page items only the grid's items appear.
        /// </summary>
        void dataGrid_RightMouseButtonClicked(object sender, EventArgs e)
        {
            // Clearing first keeps items from the previous right click from piling up, because the
            // same menu item instances are added again.
            contextMenu.Items.Clear();

            foreach (MenuItem menuItem in dataGrid.GetContextMenuItems())
            {
                if (menuItem == null)
                {
                    contextMenu.Items.AddSeparator();
                }
                else
                {
                    contextMenu.Items.Add(menuItem);
                }
            }
            var page = dataGrid.GetSelectedItem<CrawledPage>();
            if (page != null)
            {
                // The controller returns enum values, which are mapped onto this view's prebuilt
                // menu items. A value with no mapping throws from GetPlatformSpecificMenuItem
                // during this right click.
                var menuItems = controller.ChooseMenuItemsForPage(page);
                var nm = GetPlatformSpecificMenuItemList(menuItems);
                if (nm.Count > 0)
                {
                    contextMenu.Items.AddSeparator();
                    foreach (var menuItem in nm)
                    {
                        if (menuItem == null)
                        {
                            contextMenu.Items.AddSeparator();
                        }
                        else
                        {
                            contextMenu.Items.Add(menuItem);
                        }
                    }
                }
            }
            
            // Opens the rebuilt menu with this form as its parent control.
            contextMenu.Show(this);
        }

        #endregion

        #region Data Grid
        /// <summary>
        /// Forwards every selection change to the controller without any arguments.
        /// </summary>
        void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            controller.PageSelected();
        }
        /// <summary>
        /// Flips legend visibility. The panel starts hidden, so the first click shows it.
        /// </summary>
        void lnkLegend_Click(object sender, EventArgs e)
        {
            legend.Visible = !legend.Visible;
        }
        #endregion

        #region Localization

        /// <summary>
        /// Texts come from three sources. This view's resources supply the button, filter label and
        /// menu texts, the Strings class supplies the toolbar tool tips, and the Legend type's
        /// resources supply the legend link. Afterwards each bound row is reloaded so its cell
        /// bindings are evaluated again.
        /// </summary>
        void Instance_LanguageChanged(object sender, EventArgs e)
        {

            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewTabularFormView));
            btnFind.Text = resources.GetString("btnFind.Text");

            tsBtnShowHideColumns.ToolTip = resources.GetString("tsBtnShowHideColumns.Text");
            tsBtnFindValueInGrid.ToolTip = resources.GetString("tsBtnFindValueInGrid.Text");

            btnAddSA.ToolTip = Strings.AddGSearchAnalyticsData;
            btnAddBwt.ToolTip = Strings.AddBwtSearchTrafficData;
            btnAddMoz.ToolTip = Strings.AddMozscapeData;

            btnExportToExcel.ToolTip = Strings.ExportToExcel;
            btnExportToCvs.ToolTip = Strings.ExportToCSV;
            btnExportToSitemap.ToolTip = Strings.ExportToSitemap;

            lblFilter.Text = resources.GetString("lblFilter.Text");

            // The chained assignment gives the menu item Text and the command MenuText the same
            // resource string.
            miCopyFullUrl.Text = cmdCopyFullUrl.MenuText = resources.GetString("miCopyFullUrl.Text");
            miBrowseUrl.Text = cmdBrowseUrl.MenuText = resources.GetString("miBrowseUrl.Text");
            miFindPagesLinkingToURL.Text = cmdFindPagesLinkingToURL.MenuText = resources.GetString("miFindPagesLinkingToURL.Text");
            miFindAllLinksToURL.Text = cmdFindAllLinksToURL.MenuText = resources.GetString("miFindAllLinksToURL.Text");
            miFindReferrerLink.Text = cmdFindReferrerLink.MenuText = resources.GetString("miFindReferrerLink.Text");
            miGoToReferrer.Text = cmdGoToReferrer.MenuText = resources.GetString("miGoToReferrer.Text");
            miTakeScreenshot.Text = cmdTakeScreenshot.MenuText = resources.GetString("miTakeScreenshot.Text");
            miScreenshotHistory.Text = cmdScreenshotHistory.MenuText = resources.GetString("miScreenshotHistory.Text");

            // The legend link text is looked up under linkLegend.Text in the Legend type's
            // resources, not in this view's resources.
            resources = new ComponentResourceManager(typeof(Legend));
            lnkLegend.Text = resources.GetString("linkLegend.Text");

            // Reloads rows by index from 0 to Count minus 1. With 3 rows it calls ReloadData(0),
            // ReloadData(1) and ReloadData(2). The cast expects a FilterCollection<CrawledPage>,
            // and any other non-null store type makes it throw InvalidCastException.
            if (dataGrid.DataStore != null)
            {
                var rowCount = ((FilterCollection<CrawledPage>)dataGrid.DataStore).Count;
                for (int i = 0; i < rowCount; i++)
                {
                    dataGrid.ReloadData(i);
                }
            }

			// On Mac only, the header is hidden and shown again in turn, so it ends up visible.
			if (Platform.IsMac) {
				dataGrid.ShowHeader = false;
				dataGrid.ShowHeader = true;
			}
        }


		#endregion

		#endregion

        #region ILocalizedTitle Members

        /// <summary>
        /// Reading this property has a side effect: the controller first updates its localized
        /// text, and then TabTitle is returned.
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
		
		#region Menu Commands

		#region Context
		
		/// <summary>
		/// Each context handler forwards straight to one controller method and uses neither the
		/// sender nor the event data.
		/// </summary>
		void miGoToReferrer_Click(object sender, EventArgs e)
		{
            controller.GoToReferrer();
		}

        void miCopyFullUrl_Click(object sender, System.EventArgs e)
        {
            controller.CopyFullUrl();
        }

        void miBrowseUrl_Click(object sender, System.EventArgs e)
        {
            // Passes this form's native handle. Among the context actions, this is the only one
            // that gives the controller a window.
            controller.BrowseUrl(NativeHandle);

        }

        void miTakeScreenshot_Click(object sender, System.EventArgs e)
        {
        }

        void miScreenshotHistory_Click(object sender, System.EventArgs e)
        {
            controller.ScreenshotHistory();
        }

        void miFindPagesLinkingToURL_Click(object sender, System.EventArgs e)
        {
            controller.FindPagesLinkingToURL();
        }

        void miFindAllLinksToURL_Click(object sender, System.EventArgs e)
        {
            controller.FindAllLinksToURL();
        }

        void miFindReferrer_Click(object sender, System.EventArgs e)
        {
            controller.FindReferrer();
        }

        /// <summary>
        /// Maps the controller's enum list one item at a time and keeps its order, so the result
        /// always has as many entries as the input.
        /// </summary>
        List<MenuItem> GetPlatformSpecificMenuItemList(List<ContextMenuItem> menuItemList)
        {
            var result = new List<MenuItem>();

            foreach (var menuItem in menuItemList)
            {
                result.Add(GetPlatformSpecificMenuItem(menuItem));
            }

            return result;
        }

        /// <summary>
        /// Returns the shared menu item for each enum value. A value without a case throws
        /// NotImplementedException with that value in the message, so any new ContextMenuItem the
        /// controller can return needs a case here.
        /// </summary>
        MenuItem GetPlatformSpecificMenuItem(ContextMenuItem itemEnum)
        {
            // Add platform specific implementations in if clauses in the switch
            switch (itemEnum)
            {
                case ContextMenuItem.GoToReferrer: return miGoToReferrer;
                case ContextMenuItem.CopyFullUrl: return miCopyFullUrl;
                case ContextMenuItem.BrowseUrl: return miBrowseUrl;
                case ContextMenuItem.TakeScreenshot: return miTakeScreenshot;
                case ContextMenuItem.ScreenshotHistory: return miScreenshotHistory;
                case ContextMenuItem.FindPagesLinkingToURL: return miFindPagesLinkingToURL;
                case ContextMenuItem.FindAllLinksToURL: return miFindAllLinksToURL;
                case ContextMenuItem.FindReferrerLink: return miFindReferrerLink;
                default: throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Menu item for SiteTreeController.ContextMenuItem.{0} is not implemented in Eto version of Tabular View", itemEnum));
            }
        }

        #endregion

        #region View Buttons
		
		/// <summary>
		/// The column picker is opened through the application instance for this grid.
		/// </summary>
		void tsBtnShowHideColumns_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			EtoApp.Instance.ShowGridColumnsPicker(dataGrid);
		}

		/// <summary>
		/// Opens the grid's own find dialog rather than going through the controller.
		/// </summary>
		void tsBtnFindValueInGrid_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			dataGrid.ShowFindInGridDialog();
		}

		#endregion

		#region Grid Buttons

		/// <summary>
		/// These three data buttons call the grid directly, not the controller. They rely on the
		/// SA, Bwt and Moz group builders assigned in the constructor.
		/// </summary>
		void tsBtnAddSA_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			dataGrid.AddGSearchAnalyticsData();
		}

		void tsBtnAddBwt_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			dataGrid.AddBwtData();
		}

		void tsBtnAddMoz_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			dataGrid.AddMozscapeData();
		}

		#endregion

		#region File Export
		
		/// <summary>
		/// All three export buttons forward to the controller without arguments.
		/// </summary>
		void btnExportToExcel_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			controller.ExportToExcel();
		}

		void btnExportToCvs_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			controller.ExportToCsv();
		}

		void btnExportToSitemap_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			controller.ExportToSitemap();
		}

		#endregion

		#endregion
		

		public override void SuspendLayout()
        {
            base.SuspendLayout();
        }

        /// <summary>
        /// Calls the base only while layout is suspended, so a resume without a matching suspend
        /// does nothing.
        /// </summary>
        public override void ResumeLayout()
        {
            if (IsSuspended)
            {
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// The base load runs first and the controller's load step second, so the controller starts
        /// after the form has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            controller.MyOnLoad();
        }

        #region IViewTabularForm Members

        /// <summary>
        /// The visibility change is passed to SafeEtoGui.SafePost instead of being set in place,
        /// unlike LoadUIOnDataReady, which uses UIContext.Send.
        /// </summary>
        public void SetViewSwitcherVisibility(bool visible)
        {
            SafeEtoGui.SafePost(() => viewSwitcher.Visible = visible);
        }

        public ISessionHeadDescriptorView GetSessionHeadDescriptorView()
        {
            return sessionHeadDescriptor;
        }

        public IViewSwitcher GetViewSwitcherView()
        {
            return viewSwitcher;
        }
        
        public IDataGridViewExView GetDataGridViewExView()
        {
            return dataGrid;
        }

        /// <summary>
        /// Returns the selected page, or null when there is none. It also enables the Copy Full URL
        /// menu item only when a page is selected, and this is the only place that item's Enabled
        /// state is set.
        /// </summary>
        public CrawledPage GetSelectedPage()
        {
            CrawledPage page = dataGrid.GetSelectedItem<CrawledPage>();

            miCopyFullUrl.Enabled = page != null;

            return page;
        }

        /// <summary>
        /// Shows the options dialog modally with the skip-non-200 and skip-noindex options offered.
        /// It returns the options on Ok and null for any other result, so null means the user did
        /// not confirm. The dialog is disposed when the using block ends, after the options have
        /// been read.
        /// </summary>
        public XmlSitemapExportOptions GetSitemapExportOptions()
        {
            XmlSitemapExportOptions exportOptions = null;
            using (var ddd = new SitemapOptionsDialogView())
            {
                var ddc = new SitemapOptionsDialogController(ddd);
                ddc.ShowSkipNon200Option(true);
                ddc.ShowSkipNoIndexOption(true);
                ddd.ShowModal(this);

                if (ddd.DialogResult == DialogResult.Ok)
                {
                    exportOptions = ddc.GetSitemapOptions();
                }
            }
            return exportOptions;
        }

        public void ExportToSitemap(List<CrawledPage> pages, XmlSitemapExportOptions expOpt)
        {
            // Passes this form as the owner, together with the shared CommonUIHelper instance.
            SitemapCreateController.ExportToSitemap(pages, expOpt, this, CommonUIHelper.Instance);
        }

        public void GridReset()
        {
        }

        /// <summary>
        /// Starts grid customization for this grid under the name ViewTabularFormGrid.
        /// </summary>
        public void GridInit()
        {
            GridViewCustomizationEtoHelper.Init(this, dataGrid, "ViewTabularFormGrid");
        }

        /// <summary>
        /// Binds the list, selects the first row when there is at least one, and then indexes each
        /// page by its key. With an empty list nothing is selected and no keys are added.
        /// </summary>
        public void GridSortableBind(ICollection<CrawledPage> pagesList, ExportContext context)
        {
            dataGrid.SortableBind(pagesList, context);

            if (pagesList.Count > 0)
            {
                dataGrid.SelectRow(0);
            }

            foreach (CrawledPage page in pagesList)
            {
                string key = SiteTreeController.GetPageKey(page);
                pageRows[key] = page;
            }
        }

        public void SetPreferredSiteProperty(string baseUri)
        {
            dataGrid.GwtPreferredSiteProperty = baseUri;
        }
        #endregion

        #region IViewTabularForm Interface

        /// <summary>
        /// Runs on the UI context through Send. The label, text box and separator are shown or
        /// hidden together. The box gets flt either way, so with hasFilter false the text is set
        /// but not visible.
        /// </summary>
        public void LoadUIOnDataReady(bool hasFilter, string flt)
        {
            UIContext.Send(_ =>
            {
                lblFilter.Visible = hasFilter;
                txtFilter.Visible = hasFilter;
                sepFilter.Visible = hasFilter;
                txtFilter.Text = flt;
            }, null);
        }

        /// <summary>
        /// Looks the key up in pageRows. pagePath must match the form GetPageKey produced at bind
        /// time. An unknown key leaves selection and scroll position unchanged.
        /// </summary>
        public void SelectNodeByPagePath(string pagePath)
        {
            CrawledPage page;
            if (pageRows.TryGetValue(pagePath, out page))
            {
                // The row index is looked up from the page object, so it follows the grid's
                // current sort order rather than the order of binding.
                var rowIndex = dataGrid.GetRowIndex(page);
                dataGrid.SelectRow(rowIndex);
                dataGrid.ScrollToRow(rowIndex);
            }
        }

        /// <summary>
        /// Does the same lookup as SelectNodeByPagePath, but returns the page, or null instead of
        /// throwing when the key is unknown.
        /// </summary>
        public CrawledPage GetPageByPagePath(string pagePath)
        {
            CrawledPage page;
            if (pageRows.TryGetValue(pagePath, out page))
            {
                return page;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the find dialog modally with pagesList as its starting list. Only on Ok are
        /// resList and searchCriteria replaced; otherwise the caller's values stay as they were.
        /// </summary>
        public void GetFindPageDialogOutputs(ICollection<CrawledPage> pagesList, ref ICollection<CrawledPage> resList, ref BrameVel.BL.SearchStuff.SearchPageCriteria searchCriteria)
        {
            using (FindPageDialogView dg = new FindPageDialogView())
            {
                var dgController = dg.Controller;
                dgController.InitialList = pagesList;
                dg.ShowModal(this);
                if (dg.DialogResult == DialogResult.Ok)
                {
                    resList = dgController.ResultList;
                    searchCriteria = dgController.SearchCriteria;
                }
            }
        }

        /// <summary>
        /// Sets the text through a new Eto Clipboard instance.
        /// </summary>
        public void CopyToClipboard(string text)
        {
            new Clipboard().Text = text;
        }

        /// <summary>
        /// Stops the controller first and only then runs the base abort.
        /// </summary>
        public override void Abort()
        {
            controller.Abort();

            base.Abort();
        }
        #endregion

        /// <summary>
        /// Whether this tab is activated for the parameter is decided entirely by the controller.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter)
        {
            return this.controller.ShouldIBeActivated(parameter);
        }


        #region IViewTabularForm / IClosableForm Members

        /// <summary>
        /// Notifies the controller that the form closed, and then asks the controller to close the
        /// form, in that order.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();            

            controller.CloseForm();
        }

        public void CloseForm()
        {
        }

        /// <summary>
        /// Checks IsDisposed first, so calling this more than once disposes only once.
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
            get { return IsDisposed; }
        }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

        #region Form Designer

        /// <summary>
        /// Builds a vertical stack of five parts: the view switcher; a row with the session header
        /// and the Find button; a toolbar row; the legend; and the grid, which is added with expand
        /// set so it takes the remaining height. The toolbar row holds the legend link, a null
        /// item, then the filter controls and icon buttons grouped by separator images, with 8-wide
        /// empty labels as gaps. Every control field is assigned inline here, and bottom padding
        /// differs on Mac and WPF.
        /// </summary>
        void InitializeComponent()
        {
            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(viewSwitcher)
                }
            };
            backgroundLayout.Items.Add(new StackLayout
            {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Bottom,
                Spacing = 22,
                Items =
                        {
                            new StackLayoutItem((sessionHeadDescriptor = new SessionHeadDescriptorView())),
                            new StackLayoutItem(btnFind = new Button{ Text = "Find Pages...", Image = bmpFind, Height = 35})
                        }
            });

            backgroundLayout.Items.Add(new StackLayout
            {
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center,
                Padding = new Padding(0, 0, 0, Platform.IsMac ? 2 : 1),
                Items =
                {
                    new StackLayoutItem(lnkLegend = new LinkButton{ Text = "Legend" }),
                    null as StackLayoutItem,
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Padding = new Padding(10, 0, 0, Platform.IsWpf ? 2 : 0),
                        Items =
                        {
                            new StackLayoutItem(lblFilter = new Label { Visible = false }),
                            new StackLayoutItem(txtFilter = new TextBox{ Visible = false, ReadOnly = true, Width = 200}),
                            new StackLayoutItem(sepFilter = new ImageView{Visible = false, Image = bmpToolbarSeparator, Width = 11, Height = 18}),
                            new StackLayoutItem(tsBtnShowHideColumns = new CustomImageLinkButton{ImageActive = bmpPickColumns, BackgroundColorPassive = SystemColors.Control, BackgroundColorPressed = SystemColors.Control, BackgroundColorActive = Color.FromRgb(0xC5D6FF), Padding = 1, Width = 18, Height = 18 }),
                            new Label { Width = 8 },
                            new StackLayoutItem(tsBtnFindValueInGrid = new CustomImageLinkButton {ImageActive = bmpFindValueInGrid, BackgroundColorPassive = SystemColors.Control, BackgroundColorPressed = SystemColors.Control, BackgroundColorActive = Color.FromRgb(0xC5D6FF), Padding = 1, Width = 18, Height = 18 }),

                            new StackLayoutItem(new ImageView{Image = bmpToolbarSeparator, Width = 11, Height = 18}),

                            new StackLayoutItem(btnAddSA = new CustomImageLinkButton {ImageActive = bmpAddSA, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 }),
                            new Label { Width = 8 },
                            new StackLayoutItem(btnAddBwt = new CustomImageLinkButton {ImageActive = bmpAddBwt, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 }),
                            new Label { Width = 8 },
                            new StackLayoutItem(btnAddMoz = new CustomImageLinkButton {ImageActive = bmpAddMoz, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 }),

                            new StackLayoutItem(new ImageView{Image = bmpToolbarSeparator, Width = 11, Height = 18}),

                            new StackLayoutItem(btnExportToExcel = new CustomImageLinkButton {ImageActive = bmpExportToExcel, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 }),
                            new Label { Width = 8 },
                            new StackLayoutItem(btnExportToCvs = new CustomImageLinkButton {ImageActive = bmpExportToCvs, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 }),
                            new Label { Width = 8 },
                            new StackLayoutItem(btnExportToSitemap = new CustomImageLinkButton {ImageActive = bmpExportToSitemap, BackgroundColorActive = Color.FromRgb(0xC5D6FF), BackgroundColorPassive = SystemColors.Control, Padding = 1, Width = 18, Height = 18 })
                        }

                    }
                }
            });

            backgroundLayout.Items.Add(new StackLayoutItem(legend = new LegendView(), HorizontalAlignment.Left, false));
            backgroundLayout.Items.Add(new StackLayoutItem(dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true));

            SetContent(backgroundLayout);
        }

        #endregion
    }
}
