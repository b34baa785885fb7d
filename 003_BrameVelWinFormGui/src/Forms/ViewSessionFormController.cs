/*
 * Runs the tab that shows one stored crawling session as a site tree, along with the session
 * header and the computed counts. SetStartingData stores the session and hands it to the view
 * switcher. PrepareData loads the session's filtered pages, fills the SiteTreeController and
 * builds the tree while forwarding its progress. LoadUIOnDataReady then writes the header and
 * raises CountsComputed. The finder, issue and robots.txt events are not stored here, because
 * their add and remove go straight to the site tree, so that tree is the one object most
 * operations share.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL.SearchStuff;
using BrameVel.BL;
using BrameVel.Spider.Events;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider;


namespace BrameVel.WinFormGui.Forms
{
    public class ViewSessionFormController : TabFormController, IController, ICloseController,
                                                    IPageNodeSelector,
                                                    INonCrawlableOwner, IIssueOwner, IPageNodesFinder, IRobotsTxtFounder, IPageLinksFeeder,
                                                    IPageImgsFeeder, IPageAssetsFeeder, IHeadingsFeeder, IPageSingleSerpPreviewFeeder,
                                                    IValidationOwner, IViewStateOwner,
                                                    ICrawlSessionViewer, IPagePropertiesFeeder, IPageDomFeeder, IPageHtmlFeeder, IPageShotViewer,
                                                    IReferrerLinkFinder
    {
        #region EVENTS


        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe between the null check and the
        /// call cannot make the call hit null.
        /// </summary>
        protected void OnSessionChanged(ItemEventArgs<CrawlingSession> e)
        {
            var handler = SessionChanged;
            if (handler != null)
            {
                // Subscribers are invoked synchronously on the calling thread.
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised from LoadUIOnDataReady with the item, request and fetched-page totals.
        /// </summary>
        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            var handler = CountsComputed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion



        #region DATA MEMBERS
        private IViewSessionFormView view;
        private CrawlingSession crawlSession;
        /// <summary>
        /// Only the edition-filtered pages from the session data, so later counts describe this
        /// filtered set.
        /// </summary>
        private ICollection<CrawledPage> pagesList;

        /// <summary>
        /// Set from pagesList.Count in PrepareData.
        /// </summary>
        private int totItems;
        /// <summary>
        /// Taken from the session data in PrepareData, not counted from the pages.
        /// </summary>
        private int totHttpRequests;
        private SessionHeadDescriptorController sessionHeadDescriptor;
        private SiteTreeController siteTree;
        private ViewSwitcherController viewSwitcher;
        #endregion



        #region CONSTRUCTOR


        /// <summary>
        /// The header and view-switcher controllers come from their views' own Controller
        /// properties, while the site tree controller is created here around its view.
        /// </summary>
        public ViewSessionFormController(IViewSessionFormView view): base(view)
        {
            this.view = view;
            sessionHeadDescriptor = view.GetSessionHeadDescriptorView().Controller;
            siteTree = new SiteTreeController(view.GetSiteTreeView());
            viewSwitcher = view.GetViewSwitcherView().Controller;
            
        }
        #endregion



        #region BACKGROUND


        public CrawlingSession CrawlSession
        {
            get { return crawlSession; }
        }

        public ISiteCrawler Crawler
        {
            // Always returns null, because this controller holds no crawler.
            get
            {
                return null;
            }
        }


        public bool ShouldIBeActivated(object parameter)
        {
            // True only for the very same session instance.
            return ReferenceEquals(crawlSession, parameter);
        }



        public override void SetStartingData(object data)
        {
            // The view switcher is given the session before the base call, so it holds the same
            // instance as this controller.
            this.crawlSession = (CrawlingSession)data;
            this.viewSwitcher.CrawlSession = crawlSession;

            base.SetStartingData(data);
        }

    

        public override void SetSpecializedLocalText()
        {
            string tabTitle = GetSpecializedLocalText(crawlSession);
            this.view.TabTitle = tabTitle;
            base.SetSpecializedLocalText();
        }



        /// <summary>
        /// Fills the mask with the domain as 0, the start date as 1 and the display name as 2,
        /// formatted with the current culture.
        /// </summary>
        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            string sessionName = GetSessionNameForUI(crawlSession.SessionName);
            string localText = Strings.TitleCrawlViewMask;
            string result = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                localText, 
                                                crawlSession.Domain,
                                                crawlSession.StartDate,
                                                sessionName);
            return result;
        }



        /// <summary>
        /// For example, null or "" gives Strings.NoSessionName, while "Blog" comes back unchanged.
        /// </summary>
        internal static string GetSessionNameForUI(string sessionName)
        {
            if (!string.IsNullOrEmpty(sessionName))
            {
                return sessionName;
            }
            return Strings.NoSessionName;
        }



        protected override void PrepareData()
        {
            // With no session, nothing is loaded and no processing events are raised; only the
            // base step runs.
            if (crawlSession != null)
            {
                SessionData sessionData = LoadSessionPagesFromDB(crawlSession);
                pagesList = sessionData.EditionFilteredPagesList;
                this.UseComputedProcessingEvents = true; 
                OnDataProcessing(EventArgs.Empty);

                // Counts filtered pages only, so Items can be lower than the number of stored
                // pages.
                totItems = this.pagesList.Count;
                totHttpRequests = sessionData.TotHttpRequests;

                siteTree.SetPagesList(this.pagesList, crawlSession);
                // Subscribed before LoadAsCrawlView, so progress from building the tree reaches
                // this controller while the build runs.
                siteTree.PercentageChanged += Processing_PercentageChanged;
                siteTree.LoadAsCrawlView();

                // Pairs with the OnDataProcessing raised above and marks the end of tree building.
                OnDataProcessed(EventArgs.Empty);
            }
            base.PrepareData();
        }


        /// <summary>
        /// Passes the abort request straight to the site tree, the object doing the long-running
        /// build.
        /// </summary>
        public void Abort()
        {
            siteTree.Abort();
        }

        protected override void Processing_PercentageChanged(object sender, ProgressionEventArgs e)
        {
            // Every update resumes the tree, and the tree is suspended again while the percentage
            // is below 1. For example, at 0.5 it resumes and then suspends, while at 1 it stays
            // resumed.
            siteTree.SafeTreeResume(e.Percentage);
            if (e.Percentage < 1)
            {
                siteTree.SafeTreeSuspend();
            }
            base.Processing_PercentageChanged(sender, e);
        }


        protected override void LoadUIOnDataReady()
        {
            // Skips UI work if the form was closed during preparation, because CloseForm sets view
            // to null.
            if (
                (view == null) ||
                (view.IsFormDisposed)
            )
            {
                return;
            }

            sessionHeadDescriptor.SetSessionName(crawlSession.SessionName);

            // A session without a base URI, for example one crawled from a list, shows the list
            // label in parentheses instead of a URL.
            string url = !string.IsNullOrEmpty(crawlSession.BaseUri) ?
                                                    crawlSession.BaseUri.ToString() :
                                                    "(" + Strings.EnumCrawlTypeByList + ")";
            sessionHeadDescriptor.SetStartURL(url);

            // Items is the filtered page count, Requests is the HTTP request total, and Pages is
            // the session's own FetchedUrls value.
            OnCountsComputed(new CrawlCountsEventArgs() { Items = totItems, Requests = totHttpRequests, Pages = crawlSession.FetchedUrls});

            base.LoadUIOnDataReady();
        }
        #endregion


        #region INTERFACE FINDERS
        public void SelectNode(CrawledPage page)
        {
            siteTree.SelectNode(page);
        }

        public void SelectNode(Uri uri)
        {
            siteTree.SelectNode(uri);
        }

        public CrawledPage GetPage(Uri uri)
        {
            return siteTree.GetPage(uri);
        }


        /// <summary>
        /// The handler is attached to the site tree's event itself, so subscribers are not kept on
        /// this controller.
        /// </summary>
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected
        {
            add { siteTree.PageNodeSelected += value; }
            remove { siteTree.PageNodeSelected -= value; }
        }



        #region INTERFACE FINDERS
        public event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound
        {
            add { siteTree.PageNodesFound += value; }
            remove { siteTree.PageNodesFound -= value; }
        }

        #endregion



        #region INTERFACE ISSUES

        public event EventHandler<CrawledPageListEventArgs> IssuesFound
        {
            add { siteTree.IssuesFound += value; }
            remove { siteTree.IssuesFound -= value; }
        }

        #endregion



        #region INTERFACE NONCRAWLABLES

        public event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound
        {
            add { siteTree.NonCrawlablesFound += value; }
            remove { siteTree.NonCrawlablesFound -= value; }
        }

        #endregion


        #region INTERFACE ROBOTSTXT

        public event EventHandler<CrawledPageListEventArgs> BotPageFound
        {
            add { siteTree.BotPageFound += value; }
            remove { siteTree.BotPageFound -= value; }
        }

        #endregion


        #region INTERFACE REFERRERS LINKS


        public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink
        {
            add { siteTree.FindReferrerLink += value; }
            remove { siteTree.FindReferrerLink -= value; }
        }

        #endregion


        #endregion



        #region INTERFACE ICloseController

        /// <summary>
        /// After this call View returns null and LoadUIOnDataReady exits early.
        /// </summary>
        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            this.view = null;

            Dispose(true);
        }

        public void OnFormClosed()
        {
        }

        #endregion



        #region INTERFACE IView

        /// <summary>
        /// Returns the same view instance that was passed to the constructor, until CloseForm sets
        /// it to null.
        /// </summary>
        public IView View
        {
            get { return view; }
        }
        #endregion IView Members

    }
}
