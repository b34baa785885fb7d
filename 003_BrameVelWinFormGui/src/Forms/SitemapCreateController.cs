/*
 * Builds the sitemap tab. PrepareData keeps the edition-filtered session pages that sitemap
 * options with SkipNon200 and SkipNoIndex select. LoadUIOnDataReady groups these pages by
 * authority, ignoring case, has the view build a tree model for each group, binds the authority
 * grid and enters the start URL's authority row. Entering a row sets `current`, which the grid and
 * tree selection handlers use to map pages to nodes and back. The checked-page count is refreshed
 * on every row change, and DoExport passes the checked pages to the static ExportToSitemap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The sitemap tab: the session's pages fit for a sitemap (HTML, 2xx, indexable), one tree of
    /// them per authority with a check box on each node, and the export of the checked pages.
    /// </summary>
    public class SitemapCreateController : TabFormController, ICloseController
    {
        /// <summary>
        /// One authority: its tree model, its pages (less the duplicates) and its nodes by page key.
        /// </summary>
        public class ModelAndDic
        {
            public string Authority { get; set; }

            public object Model { get; set; }

            /// <summary>
            /// Keys come from SiteTreeController.GetPageKey, the same key DataGridCellEnter and the
            /// PagesList filter look up.
            /// </summary>
            public Dictionary<string, ICrawlNode> DicIndex { get; set; }

            public int Pages { get; set; }

            /// <summary>
            /// Set by the controller after the view has built the model, not by the view.
            /// </summary>
            internal List<CrawledPage> PagesList { get; set; }
        }

        /// <summary>
        /// Set to null by CloseForm, which makes a later LoadUIOnDataReady return early.
        /// </summary>
        private ISitemapCreateView view;
        private CrawlingSession crawlSession;
        private List<CrawledPage> pages;
        /// <summary>
        /// Null until a row is entered; DataGridCellEnter checks for that.
        /// </summary>
        private ModelAndDic current;

        public SitemapCreateController(ISitemapCreateView view)
            : base(view)
        {
            this.view = view;
            new XmlSitemapExportOptionsUIController(view.GetXmlSitemapExportOptionsUIView());
        }

        /// <summary>
        /// Pages of the authority being built that share another's key and get no node.
        /// </summary>
        public int Dupes { get; set; }

        public int MaxLevel { get; set; }

        /// <summary>
        /// This compares references, so only the very same session object activates the tab, not an
        /// equal one loaded separately.
        /// </summary>
        public bool ShouldIBeActivated(object parameter)
        {
            return crawlSession == parameter;
        }

        public override void SetStartingData(object data)
        {
            // The cast throws InvalidCastException if data is any other type.
            crawlSession = (CrawlingSession)data;
            base.SetStartingData(data);
        }

        public override void SetSpecializedLocalText()
        {
            ((ITabFormView)view).TabTitle = GetSpecializedLocalText(crawlSession);
            base.SetSpecializedLocalText();
        }

        /// <summary>
        /// Static, so the title can be built for a session without a controller.
        /// </summary>
        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            return string.Format(CultureInfo.CurrentCulture, Strings.TitleSitemapCreateMask,
                crawlSession.Domain, ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName));
        }

        public void Load()
        {
            OnLoad();
        }

        protected override void PrepareData()
        {
            // These options are used only as a page filter; the export later uses the options from
            // the view.
            var fit = new XmlSitemapExportOptions { SkipNon200 = true, SkipNoIndex = true };
            pages = LoadSessionPagesFromDB(crawlSession).EditionFilteredPagesList.Where(fit.Selects).ToList();
            base.PrepareData();
        }

        protected override void LoadUIOnDataReady()
        {
            if (view == null || ((ICloseView)view).IsFormDisposed)
            {
                return;
            }
            var models = new List<ModelAndDic>();
            foreach (var group in pages.GroupBy(p => p.Authority, StringComparer.OrdinalIgnoreCase))
            {
                // Reset before each build so that Dupes counts the current authority only.
                Dupes = 0;
                var model = view.BuildIndexTreeModel(group.Key, group.ToList());
                // Keeps only the pages whose key has a node in the tree; Distinct then drops
                // repeated page objects.
                model.PagesList = group.Where(p => model.DicIndex.ContainsKey(SiteTreeController.GetPageKey(p))).Distinct().ToList();
                models.Add(model);
            }
            Uri baseUri;
            // A BaseUri that is not absolute gives a null startAuth. FindIndex then returns -1,
            // and Math.Max turns that into row 0.
            string startAuth = Uri.TryCreate(crawlSession.BaseUri, UriKind.Absolute, out baseUri) ? baseUri.Authority : null;
            var head = view.GetSessionHeadDescriptorView().Controller;
            head.SetSessionName(crawlSession.SessionName);
            head.SetStartURL(crawlSession.BaseUri);
            // Events are switched off so that binding the grid does not run the view's event
            // handling half-way.
            view.ProcessEvents = false;
            view.AuthGridSortableBind(models, startAuth);
            view.ProcessEvents = true;
            int start = models.FindIndex(m => string.Equals(m.Authority, startAuth, StringComparison.OrdinalIgnoreCase));
            // With no fit pages there are no models, so no row is entered and `current` stays
            // null.
            if (models.Count > 0)
            {
                AuthGridRowEnter(Math.Max(start, 0));
            }
            base.LoadUIOnDataReady();
        }

        /// <summary>
        /// Shows the tree and the pages of the authority of the row.
        /// </summary>
        public void AuthGridRowEnter(int rowIndex)
        {
            // A negative index (no row) leaves the tree and the grid as they are.
            if (rowIndex < 0)
            {
                return;
            }
            current = view.GetModel(rowIndex);
            view.ProcessEvents = false;
            view.BindTreeToModel(current.Model);
            view.DataGridSortableBind(current.PagesList);
            view.ProcessEvents = true;
            // The count is refreshed because the checked set now belongs to the newly bound tree.
            OnCheckedPagesChanged(EventArgs.Empty);
        }

        public void DataGridCellEnter()
        {
            CrawledPage page = view.GetCurrentPage();
            ICrawlNode node;
            // A page without a node, or no current authority, leaves the tree selection unchanged.
            if (page != null && current != null && current.DicIndex.TryGetValue(SiteTreeController.GetPageKey(page), out node))
            {
                view.SelectNodeByPagePath(node);
            }
        }

        public void treeViewAdv_SelectionChanged()
        {
            view.SelectPageOnGrid(view.GetSelectedPageOnTree());
        }

        public void OnCheckedPagesChanged(EventArgs e)
        {
            // SkipNonCanonical is passed so that the count matches what DoExport would write.
            int count = view.GetCheckedPages(view.GetSitemapOptions().SkipNonCanonical).Count;
            view.SetSelectedPagesText(count.ToString(CultureInfo.CurrentCulture));
        }

        public void DoExport()
        {
            var options = view.GetSitemapOptions();
            ExportToSitemap(view.GetCheckedPages(options.SkipNonCanonical), options, view.GetFormAsObject(), view.GetUIHelper());
        }

        /// <summary>
        /// Asks for the file and writes the pages to it in the order the options choose; nothing is
        /// written when the user cancels.
        /// </summary>
        public static void ExportToSitemap(List<CrawledPage> pages, XmlSitemapExportOptions options, object owner, ICommonUIHelper uiHelper)
        {
            string file = uiHelper.ShowSaveFileDialog(new ExportParams
            {
                Title = Strings.ExportToSitemap,
                DefaultExt = "*.xml",
                Filter = "XML Files|*.xml",
                Filters = new[] { "XML Files|.xml" },
                FileName = "sitemap.xml"
            });
            // A null or empty name means the dialog was cancelled.
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            // The first argument is the negation of OrderAlphabetically; the pages are ordered
            // before anything is written.
            XmlSitemapExportOptions.OrderPagesToExport(!options.OrderAlphabetically, options.UseCanonical, pages);
            // WriteSitemap returns the files it wrote, and the message lists all of them separated
            // by commas.
            var files = options.WriteSitemap(pages, file);
            uiHelper.ShowMessageBoxInfo(owner, Strings.MessageTitleInformation,
                string.Format(CultureInfo.CurrentCulture, Strings.SitemapExportedMask, string.Join(", ", files)));
        }

        public void CloseForm()
        {
            ((ICloseView)view).CloseForm();
            ((ICloseView)view).DisposeForm();
            // Cleared after the form is closed and disposed, so that the null check in
            // LoadUIOnDataReady stops late work.
            view = null;
            Dispose(true);
        }

        /// <summary>
        /// The constructor subscribes to no application events, so there is nothing to detach here.
        /// </summary>
        public void OnFormClosed()
        {
        }
    }
}
