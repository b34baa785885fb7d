/*
 * Shows the properties of whichever folder or crawled page is selected, inside an Eto panel that a
 * tab page hosts. Two splitters share one property grid: the folder layout puts the grid above
 * folder graphs, and the page layout puts it above a text area that describes the selected row.
 * SetPageStuffVisibility moves the grid between the two splitters and picks which one becomes the
 * panel's Content. RefreshPropertyGrid remembers the last folder path or page URL it showed, so
 * the grid is rebuilt only when the selection changes. Each grid row takes its label and
 * description from localized resource strings.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Tools.PropertyWindowModels;
using BrameVel.Spider.DB.Entities;
using BrameVel.EtoFormGui.Forms;
using BrameVel.Spider;
using BrameVel.BL;
using BrameVel.Spider.DB;

namespace BrameVel.EtoFormGui.Tools
{
    /// <summary>
    /// Implements the view, close and tab interfaces from the WinFormGui namespaces, which are the
    /// types PropertyWindowController and the hosting tab work with.
    /// </summary>
    public class PropertyWindow : Panel, IPropertyWindowView, BrameVel.WinFormGui.GuiInterfaces.ICloseView,
        BrameVel.WinFormGui.Forms.IView, ITabFormRef, BrameVel.WinFormGui.Forms.ILocalizedTitle,
        BrameVel.WinFormGui.GuiInterfaces.IClosableForm
    {
        /// <summary>
        /// Set only through the Controller property, which casts the value, and used when the form
        /// closes; until it is set, OnFormClosed throws NullReferenceException.
        /// </summary>
        private PropertyWindowController controller;
        /// <summary>
        /// Must be a CustomTabPage before Visible is read, because that property casts it; reading
        /// Visible while it is null throws NullReferenceException.
        /// </summary>
        private ITabForm tabForm;
        /// <summary>
        /// After each RefreshPropertyGrid that rebuilds the grid, at most one of this field and
        /// selectedUrl is non-null, and it names what the grid currently shows.
        /// </summary>
        private String selectedFolder;
        private String selectedUrl;
        /// <summary>
        /// One grid instance is shared by both splitters and is placed in the Panel1 of only one of
        /// them at a time.
        /// </summary>
        private CustomPropertyGrid propertyGrid;
        private FolderGraphs folderGraphs;
        private RichTextArea textArea;
        /// <summary>
        /// Holds the folder graphs in its fixed second panel and shows the grid when a folder is
        /// selected.
        /// </summary>
        private Splitter splitterFolder;
        /// <summary>
        /// Holds the description text area in its fixed second panel and shows the grid when a page
        /// is selected.
        /// </summary>
        private Splitter splitterPage;
        
        
        public PropertyWindow()
        {
            // Must run before the handler is attached, because it is what creates propertyGrid.
            InitializeComponent();
            propertyGrid.SelectedItemChanged += propertyGrid_SelectedItemChanged;

            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Raises VisibleChanged once the panel loads, so listeners can read Visible then;
            // copying the delegate to a local keeps the null check and the call on the same
            // handler list.
            EventHandler eh = VisibleChanged;
            if (eh != null) {
                eh(this, e);
            }
        }

        #region Form handling

        private void propertyGrid_SelectedItemChanged(object sender, EventArgs e)
        {
            // A null selection, for example after the grid is cleared, empties the text area
            // instead of leaving the previous description.
            CustomPropertyGrid.PropertyItem item = propertyGrid.SelectedItem;
            if (item != null) {                
                var textAreaBuffer = textArea.Buffer;
                // Text is assigned before any formatting because setting Text replaces the whole
                // buffer, which would drop earlier bold ranges.
                textArea.Text = String.Format(
                    "{0}{1}{2}", item.Display,
                    Environment.NewLine, item.Description
                );
                // Bolds only the display name. For a Display of "Title", five characters, the
                // first range is 0 to 4 and the second runs from 5, which covers the newline and
                // the description, to the end.
                textAreaBuffer.SetBold(
                    new Range<int>(0, item.Display.Length - 1), true);
                textAreaBuffer.SetBold(
                    new Range<int>(item.Display.Length, textArea.Text.Length - 1), false);
            } else {
                textArea.Text = String.Empty;
            }
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region IPropertyWindowView implementation

        public String LocalizedTitle {
            get {
                // Reads the "$this.Text" resource of the WinFormGui PropertyWindow type rather
                // than this class, so both windows share one title; a new resource manager is
                // created on each read.
                return new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PropertyWindow)).GetString("$this.Text");
            }
        }

        public Boolean Visible {
            get {
                return ((CustomTabPage) tabForm).IsVisible;
            }
        }

        public void SetFolderGraphContent(FolderDescriptor folder)
        {
            folderGraphs.SetContent(folder);
        }

        public void ShowNothing()
        {
            // Only detaches the layout. Both splitters and the grid stay in their fields, so a
            // later SetPageStuffVisibility call can show them again.
            Content = null;
        }

        public void SetPageStuffVisibility(bool visible)
        {
            // The grid is removed from one splitter before it is assigned to the other, so it
            // never has two parents.
            if (visible) {
                splitterFolder.Panel1 = null;
                splitterPage.Panel1 = propertyGrid;
                Content = splitterPage;
            } else {
                splitterPage.Panel1 = null;
                splitterFolder.Panel1 = propertyGrid;
                Content = splitterFolder;
            }
        }

        public void RefreshPropertyGrid(FolderDescriptor folder, FolderDescriptorViewModel folderDescriptorViewModel,
            CrawledPage page, CrawledPageViewModel crawledPageViewModel)
        {
            // The folder branch wins when both arguments are given. It reads
            // folderDescriptorViewModel.Folder, so callers must pass a non-null view model
            // whenever folder is non-null.
            if (folder != null) {
                if (selectedFolder != folderDescriptorViewModel.Folder.FullPath) {
                    selectedFolder = folderDescriptorViewModel.Folder.FullPath;
                    // Clearing the URL makes a later selection of the same page rebuild the grid.
                    // For example, page P, then folder A, then P again gives three rebuilds.
                    selectedUrl = null;
                    UpdatePropertyGrid(folderDescriptorViewModel);
                }
            } else if (page != null && selectedUrl != crawledPageViewModel.Url) {
                selectedFolder = null;
                selectedUrl = crawledPageViewModel.Url;
                UpdatePropertyGrid(crawledPageViewModel);
            }
            // Runs on every call, even when the grid was not rebuilt, so a stale description never
            // outlives a new selection.
            textArea.Text = String.Empty;
        }

        public event EventHandler VisibleChanged;

        private void UpdatePropertyGrid(FolderDescriptorViewModel folderDescriptorViewModel)
        {
            // The category is the view model's full runtime type name. It ties all the rows added
            // here to the final Refresh call, and it keeps folder rows apart from page rows.
            var rm = new ComponentResourceManager(typeof(LocStrings));
            var category = folderDescriptorViewModel.GetType().ToString();
            // Folder rows have no description text, so selecting one shows only its bold label.
            var descr = String.Empty;
            var name = rm.GetString("DisplayNameFolderDescriptorFullPath");

            propertyGrid.AddProperty(category, "Misc", "FullPath", name, descr, folderDescriptorViewModel.FullPath);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorName");
            propertyGrid.AddProperty(category, "Misc", "Name", name, descr, folderDescriptorViewModel.Name);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorLocalBytesSize");
            propertyGrid.AddProperty(
                category, "Misc", "LocalBytesSize", name, descr, folderDescriptorViewModel.LocalBytesSize);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorTotalBytesSize");
            propertyGrid.AddProperty(
                category, "Misc", "TotalBytesSize", name, descr, folderDescriptorViewModel.TotalBytesSize);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorLocalPagesNr");
            propertyGrid.AddProperty(
                category, "Misc", "LocalPagesNr", name, descr, folderDescriptorViewModel.LocalPagesNr);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorTotalPagesNr");
            propertyGrid.AddProperty(
                category, "Misc", "TotalPagesNr", name, descr, folderDescriptorViewModel.TotalPagesNr);
            descr = String.Empty;
            name = rm.GetString("DisplayNameFolderDescriptorLocalSubFoldersNr");
            propertyGrid.AddProperty(
                category, "Misc", "LocalSubFoldersNr", name, descr, folderDescriptorViewModel.LocalSubFoldersNr);
            // Called once after every row is added, so the grid redraws a single time for the
            // whole folder.
            propertyGrid.Refresh(category);
        }

        private void UpdatePropertyGrid(CrawledPageViewModel crawledPageViewModel)
        {
            var rm = new ComponentResourceManager(typeof(LocStrings));
            // Same pattern as the folder overload. Each row's description and display name come
            // from paired "Description…" and "DisplayName…" resource keys.
            var category = (crawledPageViewModel).GetType().ToString();
            var descr = rm.GetString("DescriptionCrawlDepth");
            var name = rm.GetString("DisplayNameCrawlDepth");
            propertyGrid.AddProperty(
                category, "Crawl", "CrawlingDepth", name, descr, crawledPageViewModel.CrawlingDepth);
            descr = rm.GetString("DescriptionCrawlProgressive");
            name = rm.GetString("DisplayNameCrawlProgressive");
            propertyGrid.AddProperty(
                category, "Crawl", "CrawlingProgressive", name, descr, crawledPageViewModel.CrawlingProgressive);
            descr = rm.GetString("DescriptionCrawlStatus");
            name = rm.GetString("DisplayNameCrawlStatus");
            propertyGrid.AddProperty(
                category, "Crawl", "CrawlStatus", name, descr, crawledPageViewModel.CrawlStatus);
            descr = rm.GetString("DescriptionFetchTime");
            name = rm.GetString("DisplayNameFetchTime");
            propertyGrid.AddProperty(
                category, "Crawl", "FetchTime", name, descr, crawledPageViewModel.FetchTime);
            descr = rm.GetString("DescriptionFetchDate");
            name = rm.GetString("DisplayNameFetchDate");
            propertyGrid.AddProperty(
                category, "Crawl", "FetchDate", name, descr, crawledPageViewModel.FetchDate);
            descr = rm.GetString("DescriptionTTFB");
            name = rm.GetString("DisplayNameTTFB");
            propertyGrid.AddProperty(
                category, "Crawl", "TTFB", name, descr, crawledPageViewModel.TTFB);

            // Rows from here on describe the parsed HTML content, under the "HTML" group.
            descr = rm.GetString("DescriptionCharacterSetMeta");
            name = rm.GetString("DisplayNameCharacterSetMeta");
            propertyGrid.AddProperty(
                category, "HTML", "CharacterSetMeta", name, descr, crawledPageViewModel.CharacterSetMeta);
            descr = rm.GetString("DescriptionTitle");
            name = rm.GetString("DisplayNameTitle");
            propertyGrid.AddProperty(category, "HTML", "", name, descr, crawledPageViewModel.Title);
            descr = rm.GetString("DescriptionMetaDescription");
            name = rm.GetString("DisplayNameMetaDescription");
            propertyGrid.AddProperty(
                category, "HTML", "MetaDescription", name, descr, crawledPageViewModel.MetaDescription);
            descr = rm.GetString("DescriptionMetaRobots");
            name = rm.GetString("DisplayNameMetaRobots");
            propertyGrid.AddProperty(category, "HTML", "MetaRobots", name, descr, crawledPageViewModel.MetaRobots);
            descr = rm.GetString("DescriptionMetaUARobots");
            name = rm.GetString("DisplayNameMetaUARobots");
            propertyGrid.AddProperty(category, "HTML", "MetaUARobots", name, descr, crawledPageViewModel.MetaUARobots);
            descr = rm.GetString("DescriptionMetaKeywords");
            name = rm.GetString("DisplayNameMetaKeywords");
            propertyGrid.AddProperty(
                category, "HTML", "MetaKeywords", name, descr, crawledPageViewModel.MetaKeywords);
            descr = rm.GetString("DescriptionMetaRefresh");
            name = rm.GetString("DisplayNameMetaRefresh");
            propertyGrid.AddProperty(
                category, "HTML", "MetaRefresh", name, descr, crawledPageViewModel.MetaRefresh);
            descr = rm.GetString("DescriptionFirstH1");
            name = rm.GetString("DisplayNameFirstH1");
            propertyGrid.AddProperty(category, "HTML", "FirstH1", name, descr, crawledPageViewModel.FirstH1);
            descr = rm.GetString("DescriptionH1Nr");
            name = rm.GetString("DisplayNameH1Nr");
            propertyGrid.AddProperty(category, "HTML", "H1Nr", name, descr, crawledPageViewModel.H1Nr);

            // Rows from here on come from the HTTP response, under the "HTTP" group.
            descr = rm.GetString("DescriptionStatusCode");
            name = rm.GetString("DisplayNameStatusCode");
            propertyGrid.AddProperty(category, "HTTP", "StatusCode", name, descr, crawledPageViewModel.StatusCode);
            descr = rm.GetString("DescriptionContentType");
            name = rm.GetString("DisplayNameContentType");
            propertyGrid.AddProperty(category, "HTTP", "ContentType", name, descr, crawledPageViewModel.ContentType);
            descr = rm.GetString("DescriptionCharacterSetHttp");
            name = rm.GetString("DisplayNameCharacterSetHttp");
            propertyGrid.AddProperty(
                category, "HTTP", "CharacterSetHttp", name, descr, crawledPageViewModel.CharacterSetHttp);
            descr = rm.GetString("DescriptionCharacterSetBom");
            name = rm.GetString("DisplayNameCharacterSetBom");
            propertyGrid.AddProperty(
                category, "HTTP", "CharacterSetBom", name, descr, crawledPageViewModel.CharacterSetBom);
            descr = rm.GetString("DescriptionHeaders");
            name = rm.GetString("DisplayNameHeaders");
            propertyGrid.AddProperty(category, "HTTP", "Headers", name, descr, crawledPageViewModel.Headers);
            descr = rm.GetString("DescriptionLocationDecoded");
            name = rm.GetString("DisplayNameLocationDecoded");
            propertyGrid.AddProperty(
                category, "HTTP", "LocationDecoded", name, descr, crawledPageViewModel.LocationDecoded);
            descr = rm.GetString("DescriptionXRobotsTag");
            name = rm.GetString("DisplayNameXRobotsTag");
            propertyGrid.AddProperty(category, "HTTP", "XRobotsTag", name, descr, crawledPageViewModel.XRobotsTag);
            descr = rm.GetString("DescriptionXRobotsUATag");
            name = rm.GetString("DisplayNameXRobotsUATag");
            propertyGrid.AddProperty(
                category, "HTTP", "XRobotsUATag", name, descr, crawledPageViewModel.XRobotsUATag);
            descr = rm.GetString("DescriptionHttpCanonicalPathDecoded");
            name = rm.GetString("DisplayNameHttpCanonicalPathDecoded");
            propertyGrid.AddProperty(
                category, "HTTP", "HttpCanonicalPathDecoded", name, descr, 
                crawledPageViewModel.HttpCanonicalPathDecoded);
            descr = rm.GetString("DescriptionReferrerPathDecoded");
            name = rm.GetString("DisplayNameReferrerPathDecoded");
            propertyGrid.AddProperty(
                category, "HTTP", "ReferrerPathDecoded", name, descr, crawledPageViewModel.ReferrerPathDecoded);
            descr = rm.GetString("DescriptionContentLength");
            name = rm.GetString("DisplayNameContentLength");
            propertyGrid.AddProperty(
                category, "HTTP", "ContentLength", name, descr, crawledPageViewModel.ContentLength);
            descr = rm.GetString("DescriptionTruncated");
            name = rm.GetString("DisplayNameTruncated");
            propertyGrid.AddProperty(category, "HTTP", "Truncated", name, descr, crawledPageViewModel.Truncated);
            descr = rm.GetString("DescriptionBytes");
            name = rm.GetString("DisplayNameBytes");
            propertyGrid.AddProperty(category, "HTTP", "Bytes", name, descr, crawledPageViewModel.Bytes);
            descr = rm.GetString("DescriptionUrl");
            name = rm.GetString("DisplayNameUrl");
            propertyGrid.AddProperty(category, "HTTP", "Url", name, descr, crawledPageViewModel.Url);

            // The remaining rows go in "Misc", except CanonicalPathDecoded, which is placed in an
            // "Index" group.
            descr = rm.GetString("DescriptionCharacterSet");
            name = rm.GetString("DisplayNameCharacterSet");
            propertyGrid.AddProperty(category, "Misc", "CharacterSet", name, descr, crawledPageViewModel.CharacterSet);
            descr = rm.GetString("DescriptionCanonicalUrl");
            name = rm.GetString("DisplayNameCanonicalUrl");
            propertyGrid.AddProperty(category, "Misc", "CanonicalUrl", name, descr, crawledPageViewModel.CanonicalUrl);
            descr = rm.GetString("DescriptionUriLeftPart");
            name = rm.GetString("DisplayNameUriLeftPart");
            propertyGrid.AddProperty(
                category, "Misc", "UriLeftPart", name, descr, crawledPageViewModel.UriLeftPart);
            descr = rm.GetString("DescriptionIndex");
            name = "Index";
            propertyGrid.AddProperty(category, "Misc", "Index", name, descr, crawledPageViewModel.Index);
            descr = rm.GetString("DescriptionFollow");
            name = "Follow";
            propertyGrid.AddProperty(category, "Misc", "Follow", name, descr, crawledPageViewModel.Follow);
            descr = rm.GetString("DescriptionCanonicalPathDecoded");
            name = rm.GetString("DisplayNameCanonicalPathDecoded");
            propertyGrid.AddProperty(
                category, "Index", "CanonicalPathDecoded", name, descr, crawledPageViewModel.CanonicalPathDecoded);
            // Single refresh after all rows for the page are added.
            propertyGrid.Refresh(category);
        }

        #region IClosableForm implementation

        /// <summary>
        /// Tells the controller about the close first, then asks it to close the form; this class's
        /// own CloseForm does nothing, so the closing work happens through the controller.
        /// </summary>
        public void OnFormClosed()
        {
            controller.OnFormClosed();
            controller.CloseForm();
        }

        public void CloseForm()
        {
        }

        public void DisposeForm()
        {
            // The guard means repeated DisposeForm calls dispose the panel only once.
            if (!IsDisposed) {
                Dispose();
            }
        }

        /// <summary>
        /// Mirrors Eto's IsDisposed so callers using the WinFormGui interface can check it.
        /// </summary>
        public Boolean IsFormDisposed {
			get {
				return IsDisposed;
			}
        }

        public Boolean IsSomethingDisposed()
        {
            // Returns false on every call; nothing in this panel reports a partly disposed state.
            return false;
        }

        #endregion

        #region IView implementation

        public BrameVel.WinFormGui.Forms.IController Controller {
            get {
                return controller;
            }
            set {
                // Accepts only a PropertyWindowController; any other IController throws
                // InvalidCastException here.
                controller = (PropertyWindowController) value;
            }
        }

        #endregion

        #endregion

        #region ITabFormRef implementation

        public ITabForm TabForm {
            get {
                return tabForm;
            }
            set {
                // Visible depends on this value being a CustomTabPage.
                tabForm = value;
            }
        }

        #endregion
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds both splitters, but neither is set as Content and the grid is in neither Panel1,
        /// so the panel stays empty until SetPageStuffVisibility runs. Both splitters keep their
        /// second panel's size fixed when the window resizes. The folder splitter's position is 200
        /// on macOS and 190 elsewhere, the page splitter uses a relative position of 100, and both
        /// have a 9-pixel divider.
        /// </summary>
        private void InitializeComponent()
        {
            Padding = 6;

            folderGraphs = new FolderGraphs();
            propertyGrid = new CustomPropertyGrid();
            textArea = new RichTextArea {
                BackgroundColor = SystemColors.Control
            };

            splitterFolder = new Splitter {
                Orientation = Orientation.Vertical,
                FixedPanel = SplitterFixedPanel.Panel2,
                Position = Platform.IsMac ? 200 : 190,
                SplitterWidth = 9,
                Panel2 = folderGraphs
            };
            splitterPage = new Splitter {
                Orientation = Orientation.Vertical,
                FixedPanel = SplitterFixedPanel.Panel2,
                RelativePosition = 100,
                SplitterWidth = 9,
                Panel2 = textArea
            };
        }

        #endregion
      
    }
}
