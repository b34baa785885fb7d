/*
 * Drives a tab that shows one crawling session's pages as an index in a site tree. The constructor
 * takes three sub-controllers from the view, and SetStartingData stores the session and passes it
 * to the view switcher. PrepareData loads the edition-filtered pages, sorts a copy by decoded
 * path, and has the site tree load it as an index view while progress toggles the tree's suspended
 * state. LoadUIOnDataReady fills the session header and reports counts. Node selection, page
 * lookup, Abort and the page-related events are delegated to the site tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.Events;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider;
using BrameVel.BL.SearchStuff;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL;
using BrameVel.Spider.DB;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Most page-related contracts are met by forwarding to siteTree rather than by logic of its
    /// own.
    /// </summary>
    public class ViewIndexFormController : TabFormController, ICloseController
                                                            , IPageNodeSelector
                                                            , INonCrawlableOwner
                                                            , IIssueOwner
                                                            , IPageNodesFinder
                                                            , IRobotsTxtFounder
                                                            , IPageLinksFeeder
                                                            , IPageImgsFeeder
                                                            , IPageAssetsFeeder
                                                            , IHeadingsFeeder
                                                            , IPageSingleSerpPreviewFeeder
                                                            , IValidationOwner
                                                            , IViewStateOwner
                                                            , ICrawlSessionViewer
                                                            , IPagePropertiesFeeder
                                                            , IPageDomFeeder
                                                            , IPageHtmlFeeder
                                                            , IPageShotViewer
                                                            , IReferrerLinkFinder
    
    {
        IViewIndexFormView view;

        public ViewIndexFormController(IViewIndexFormView view)
            : base(view)
        {
            this.view = view;
            // All three sub-controllers are taken from the view here. The event accessors,
            // SelectNode, GetPage and Abort use siteTree without a null check.
            this.sessionHeadDescriptor = view.GetSessionHeadDescriptorView().Controller;
            this.siteTree = new SiteTreeController(view.GetSiteTreeView());
            this.viewSwitcher = view.GetViewSwitcherView().Controller;
        }

        #region ICrawlSessionViewer Members

        CrawlingSession crawlSession;
        // A sorted copy owned by this controller and handed to the site tree; the session data's
        // own list keeps its order.
        List<CrawledPage> pagesList;

        public CrawlingSession CrawlSession
        {
            get { return this.crawlSession; }
        }

        public ISiteCrawler Crawler
        {
            get { return null; }
        }

        #endregion


        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
        protected void OnSessionChanged(ItemEventArgs<CrawlingSession> e)
        {
            EventHandler<ItemEventArgs<CrawlingSession>> handler = this.SessionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        public event EventHandler<CrawlCountsEventArgs> CountsComputed;
        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            EventHandler<CrawlCountsEventArgs> handler = this.CountsComputed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        int totItems = 0;
        int totHttpRequests = 0;

        SessionHeadDescriptorController sessionHeadDescriptor;
        SiteTreeController siteTree;
        ViewSwitcherController viewSwitcher;


        // A reference comparison, since one operand is typed object; only the same session
        // instance activates this tab.
        public bool ShouldIBeActivated(object parameter)
        {
            return (this.crawlSession == parameter);
        }

        public override void SetStartingData(object data)
        {
            this.crawlSession = (CrawlingSession)data;

            // The view switcher gets the session before the base call runs.
            this.viewSwitcher.CrawlSession = this.crawlSession;

            base.SetStartingData(data);
        }


        public override void SetSpecializedLocalText()
        {
            var s = GetSpecializedLocalText(this.crawlSession);
            this.view.TabTitle = s;
            base.SetSpecializedLocalText();
        }

        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            var suffix = ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName);

            var mask = Strings.TitleIndexViewMask;
            // The domain fills {0}, StartDate fills {1} formatted by the current culture, and the
            // session-name suffix fills {2}.
            string s = string.Format(CultureInfo.CurrentCulture,
                                        mask, crawlSession.Domain, crawlSession.StartDate, suffix);
            return s;
        }


        protected override void PrepareData()
        {
            if (this.crawlSession != null)
            {
                var sessionData = this.LoadSessionPagesFromDB(this.crawlSession);
                var pagesList = sessionData.EditionFilteredPagesList;
                

                this.UseComputedProcessingEvents = true;
                this.OnDataProcessing(EventArgs.Empty);
                {
                    // new List<T>(collection) copies the list, so the sort below does not reorder
                    // the loaded session data.
                    this.pagesList = new List<CrawledPage>(pagesList);
                    this.pagesList.Sort((CrawledPage x, CrawledPage y) =>
                    {
                        // Orders by decoded path using string.CompareTo, which compares under the
                        // current culture; "/a/x" sorts before "/b".
                        return x.PathDecoded.CompareTo(y.PathDecoded);
                    }
                    );
                    this.totItems = this.pagesList.Count;
                    this.totHttpRequests = sessionData.TotHttpRequests;

                    // The pages are handed over and progress is subscribed before LoadAsIndexView
                    // runs, so percentage updates raised during the load reach
                    // Processing_PercentageChanged.
                    this.siteTree.SetPagesList(this.pagesList, this.crawlSession);
                    this.siteTree.PercentageChanged += new EventHandler<ProgressionEventArgs>(Processing_PercentageChanged);
                    this.siteTree.LoadAsIndexView();

                }
                this.OnDataProcessed(EventArgs.Empty);
            }

            base.PrepareData();
        }


        

        public void Abort()
        {
            // Stops only the site tree's loading.
            this.siteTree.Abort();
        }

        protected override void Processing_PercentageChanged(object sender, BrameVel.BL.ProgressionEventArgs e)
        {
            // Resumes the tree with the current percentage, then suspends it again while the value
            // is below 1. With 0.4 the tree resumes and is suspended again; at 1 it stays resumed.
            this.siteTree.SafeTreeResume(e.Percentage);

            if(e.Percentage < 1)
            {
                this.siteTree.SafeTreeSuspend();
            }
            
            base.Processing_PercentageChanged(sender, e);
        }


        protected override void LoadUIOnDataReady()
        {
            if (this.view == null
                || this.view.IsFormDisposed) return;



            // crawlSession is used without a null check, so this step requires SetStartingData to
            // have supplied a session.
            this.sessionHeadDescriptor.SetSessionName(this.crawlSession.SessionName);
            // A session without a base URI shows the localized crawl-by-list label in parentheses
            // instead of a start URL.
            string sUri = "(" + Strings.EnumCrawlTypeByList + ")";
            if (!string.IsNullOrEmpty(this.crawlSession.BaseUri))
            {
                sUri = this.crawlSession.BaseUri;
            }
            this.sessionHeadDescriptor.SetStartURL(sUri);









            // The same counts as the URL report tab, but without FilterText.
            OnCountsComputed(new CrawlCountsEventArgs() { Items = totItems, Requests = totHttpRequests, Pages = crawlSession.FetchedUrls });



            base.LoadUIOnDataReady();
        }









        public void SelectNode(CrawledPage page)
        {
            // Both overloads and GetPage delegate entirely to the site tree.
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



        // Custom accessors attach subscribers directly to the site tree's events, so what they
        // receive as sender is whatever the site tree passes. The same holds for every event
        // below.
        public event EventHandler<CrawledPageEventArgs> PageNodeSelected
        {
            add { siteTree.PageNodeSelected += value; }
            remove { siteTree.PageNodeSelected -= value; }
        }

        public event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound
        {
            add { siteTree.PageNodesFound += value; }
            remove { siteTree.PageNodesFound -= value; }
        }

        public event EventHandler<CrawledPageListEventArgs> IssuesFound
        {
            add { this.siteTree.IssuesFound += value; }
            remove { this.siteTree.IssuesFound -= value; }
        }

        public event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound
        {
            add { this.siteTree.NonCrawlablesFound += value; }
            remove { this.siteTree.NonCrawlablesFound -= value; }
        }

        public event EventHandler<CrawledPageListEventArgs> BotPageFound
        {
            add { this.siteTree.BotPageFound += value; }
            remove { this.siteTree.BotPageFound -= value; }
        }


        public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink
        {
            add { this.siteTree.FindReferrerLink += value; }
            remove { this.siteTree.FindReferrerLink -= value; }
        }








        public void CloseForm()
        {
            // Closes and disposes the view before clearing the reference, so later
            // LoadUIOnDataReady calls return early and View returns null. Disposes this controller
            // last.
            view.CloseForm();
            view.DisposeForm();
            this.view = null;
            this.Dispose(true);
        }

        public void OnFormClosed()
        {

        }

        public IView View
        {
            get { return this.view; }
        }
    }
}
