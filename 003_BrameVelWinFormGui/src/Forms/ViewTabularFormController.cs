/*
 * Shows the crawled pages of one stored crawl session in a sortable grid tab, optionally limited
 * to a subset or a custom filter. SetStartingData copies the CrawlingSessionHolder into fields.
 * PrepareData then loads the session, applies any custom filter with progress and abort support,
 * and raises events for error, non-crawlable and robots.txt pages. LoadUIOnDataReady binds the
 * grid, the header and the filter banner, and reports counts. The remaining public methods act on
 * the grid's selected row and forward work to the view, the grid controller or application
 * commands. SetStartingData must run first, since the later steps dereference the holder and
 * session it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL;
using BrameVel.Spider.Folder;
using log4net;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Helpers;
using System.IO;
using BrameVel.Spider.DB;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.BL.XmlSitemaps;
using BrameVel.BL.Filters;
using BrameVel.BL.SearchStuff;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL.Links;
using BrameVel.WinFormGui.EditionMediators;
using System.Globalization;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.Spider.Links;

namespace BrameVel.WinFormGui.Forms
{
  public class ViewTabularFormController : TabFormController,
      IController, ICloseController, IRunnable, ICrawlSessionViewer, IPagePropertiesFeeder, IPageLinksFeeder,IPageImgsFeeder,IPageAssetsFeeder,
      IHeadingsFeeder,IPageSingleSerpPreviewFeeder, IPageHtmlFeeder, IPageDomFeeder, IPageShotViewer, IPageNodeSelector,
      INonCrawlableOwner, IIssueOwner, IPageNodesFinder, IRobotsTxtFounder, IValidationOwner, IViewStateOwner, IExportable, IReferrerLinkFinder
  {
    private IViewTabularFormView view;

    // data service
    private CrawlingSession crawlSession;
    /// <summary>
    /// Null means the whole session, which PrepareData loads. A non-null value is a subset handed
    /// in by the holder, and after a custom filter it holds the filtered pages.
    /// </summary>
    private ICollection<CrawledPage> pagesList;
    private string filterText;
    /// <summary>
    /// Page count before any filtering, used as the denominator of the subset percentage. It starts
    /// as the holder's TotPages and is replaced by the loaded count when the session is read in
    /// full.
    /// </summary>
    private int totItems;
    private int totHttpRequests;
    /// <summary>
    /// Set only as a side effect of ExtendTitle. When true, LoadUIOnDataReady adds the count and
    /// percentage to the filter banner.
    /// </summary>
    private bool isSubset;

    private CustomFilter customFilter;

    /// <summary>
    /// Exists only after a custom filter has run, so Abort does nothing before that.
    /// </summary>
    private CustomFilterTrait cfManager;

    private SessionHeadDescriptorController sessionHeadDescriptor;
    private DataGridViewExController dataGrid;
    private ViewSwitcherController viewSwitcher;

    public ViewTabularFormController(IViewTabularFormView view)
      : base(view)
    {
      this.view = view;

      this.sessionHeadDescriptor = view.GetSessionHeadDescriptorView().Controller;
      this.dataGrid = view.GetDataGridViewExView().Controller;
      this.viewSwitcher = view.GetViewSwitcherView().Controller;

      // CloseForm removes this subscription; otherwise the application instance would keep
      // referencing the controller after the tab closes.
      TheApp.Instance.EditionChanged += Instance_EditionChanged;

      this.InitGridCustomizationHelper();
    }

    void Instance_EditionChanged(object sender, Spider.ItemEventArgs<EditionMediators.IEditionMediator> e)
    {
      // A new edition may change which grid customizations apply, so the grid is reset before
      // being initialized again.
      this.view.GridReset();
      this.InitGridCustomizationHelper();
    }

    private void InitGridCustomizationHelper()
    {
      if (IocContainer.GetEditionMediator().CanSaveGridsCustomizations)
      {
        this.view.GridInit();
      }
    }

    public void MyOnLoad()
    {
      // The switcher is shown only for a plain full-session view: no page subset, no custom
      // filter, no filter text, and TotPages still at -1.
      bool showViewSwitcher = (
        this.csh.CrawledPages == null &&
        this.csh.CrawlingSession != null &&
        this.csh.CustomFilter == null &&
        string.IsNullOrWhiteSpace(this.csh.FilterText) &&
        this.csh.TotPages == -1);
      this.view.SetViewSwitcherVisibility(showViewSwitcher);
    }

    #region ICrawlSessionViewer Members


    public CrawlingSession CrawlSession
    {
      get { return this.crawlSession; }
    }

    /// <summary>
    /// Always null here, so callers of ICrawlSessionViewer must cope with having no crawler.
    /// </summary>
    public ISiteCrawler Crawler
    {
      get { return null; }
    }

    public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
    protected void OnSessionChanged(ItemEventArgs<CrawlingSession> e)
    {
      EventHandler<ItemEventArgs<CrawlingSession>> temp = this.SessionChanged;
      if (temp != null)
      {
        // Subscribers are invoked synchronously on the calling thread.
        temp(this, e);
      }
    }

    public event EventHandler<CrawlCountsEventArgs> CountsComputed;
    protected void OnCountsComputed(CrawlCountsEventArgs e)
    {
      EventHandler<CrawlCountsEventArgs> temp = this.CountsComputed;
      if (temp != null)
      {
        // Same as SessionChanged: handlers run synchronously on the calling thread.
        temp(this, e);
      }
    }

    #endregion

    /// <summary>
    /// Decides whether this open tab already shows what the holder asks for. Pages, session and
    /// custom filter are compared by reference. Filter texts match when both are blank or equal, so
    /// null vs "" matches but "404" vs null does not. TotPages must match last.
    /// </summary>
    public bool ShouldIBeActivated(object parameter)
    {
      CrawlingSessionHolder x = parameter as CrawlingSessionHolder;
      if (x == null)
      {
        return false;
      }
      if (
        this.csh.CrawledPages != x.CrawledPages
        || this.csh.CrawlingSession != x.CrawlingSession
        || this.csh.CustomFilter != x.CustomFilter)
        return false;
      if (!(string.IsNullOrWhiteSpace(this.csh.FilterText) && string.IsNullOrWhiteSpace(x.FilterText))
        && this.csh.FilterText != x.FilterText)
        return false;
      return this.csh.TotPages == x.TotPages;
    }

    #region TabFormController Members

    private CrawlingSessionHolder csh;

    /// <summary>
    /// The cast throws if data is not a CrawlingSessionHolder, and the session is used without a
    /// null check. The preferred site is BaseUri, else DomainLinkedTo, else it is left unset.
    /// </summary>
    public override void SetStartingData(object data)
    {
      this.csh = (CrawlingSessionHolder)data;
      this.crawlSession = this.csh.CrawlingSession;
      this.viewSwitcher.CrawlSession = this.crawlSession;
      if (!String.IsNullOrEmpty(this.crawlSession.BaseUri))
      {
        this.view.SetPreferredSiteProperty(this.crawlSession.BaseUri);
      }
      else if (!String.IsNullOrEmpty(this.crawlSession.DomainLinkedTo))
      {
        this.view.SetPreferredSiteProperty(this.crawlSession.DomainLinkedTo);
      }
      this.filterText = this.csh.FilterText;
      this.pagesList = this.csh.CrawledPages;
      this.totItems = this.csh.TotPages;

      this.customFilter = this.csh.CustomFilter;

      base.SetStartingData(data);
    }

    public override void SetSpecializedLocalText()
    {
      string title = GetSpecializedLocalText(this.crawlSession);

      // if navigating subsets, extend title
      if (this.csh.CrawledPages != null)
      {
        title = ExtendTitle(this.csh, title);
      }
      this.view.TabTitle = title;
      
      base.SetSpecializedLocalText();
    }

    public static string GetSpecializedLocalText(CrawlingSession crawlSession)
    {
      string sessionName = ViewSessionFormController.GetSessionNameForUI(
        crawlSession.SessionName);

      string titlemask =
        Strings.TitleTabularViewMask;
      string r = String.Format(CultureInfo.CurrentCulture, titlemask,
        crawlSession.Domain,
        crawlSession.StartDate,
        sessionName);

      return r;
    }

    /// <summary>
    /// The 0.##% format multiplies by 100 and keeps up to two decimals. For example, 25 pages with
    /// a GetPerc value of 0.125 and filter "404" give " - subset: 25 (12.5%) 404", using the
    /// current culture's separators.
    /// </summary>
    private string ExtendTitle(CrawlingSessionHolder csh, string title)
    {
      this.isSubset = true;

      string perctString = " - subset: {0} ({1:0.##%}) {2}";
      decimal perctD =
          SuggestionsHelper.GetPerc(
              csh.CrawledPages.Count,
              csh.TotPages);
      string perctStr = String.Format(CultureInfo.CurrentCulture,
        perctString, csh.CrawledPages.Count, perctD, 
        csh.FilterText);
      title += perctStr;
      return title;
    }



    /// <summary>
    /// Three paths: a full session uses the issue lists precomputed by the load, a custom filter
    /// recomputes them over the filtered pages, and a holder-supplied subset recomputes them over
    /// that subset.
    /// </summary>
    protected override void PrepareData()
    {
      if (this.crawlSession != null)
      {
        List<CrawledPage> issues = new List<CrawledPage>();
        List<CrawledPage> nonCrawlable = new List<CrawledPage>();
        List<CrawledPage> botPages = new List<CrawledPage>();

        SessionData sessionData = LoadSessionPagesFromDB(crawlSession);
        // The HTTP request total always comes from the full session load, even when a subset is
        // shown.
        this.totHttpRequests = sessionData.TotHttpRequests;

        if (this.pagesList == null)
        {
          this.pagesList = sessionData.EditionFilteredPagesList;
          this.totItems = this.pagesList.Count;

          if (this.customFilter != null)
          {
            // The holder records the unfiltered count before filtering, so the later subset title
            // and percentage divide by the full size.
            this.csh.TotPages = this.pagesList.Count;
            this.UseComputedProcessingEvents = true;
            this.CanStopProcessing = true;
            this.OnDataProcessing(EventArgs.Empty);
            this.cfManager = new CustomFilterTrait(this.customFilter);
            this.cfManager.PercentageChanged +=
              new EventHandler<ProgressionEventArgs>(Processing_PercentageChanged);
            PageContentsBuffer contentsBuffer = new PageContentsBuffer(null);
            // collega abort
            ProcessingStopped += (s, e) =>
            {
              this.cfManager.StopProcessing();
            }; 
            // Runs the filter over the loaded pages, reporting progress through
            // Processing_PercentageChanged. It can be interrupted by Abort or by the
            // ProcessingStopped handler above.
            this.pagesList = this.cfManager.GetFilteredPages(this.pagesList, contentsBuffer);

            this.OnDataProcessed(EventArgs.Empty);
            // Writes the filtered list and filter name back into the holder, so later title
            // building and ShouldIBeActivated see this tab as a subset.
            this.csh.CrawledPages = this.pagesList;
            this.csh.FilterText = this.customFilter.Name;
            this.filterText = this.customFilter.Name;

            if (!cfManager.Aborted)
            {
              // Filtering can take long enough for the tab to be closed. In that case this returns
              // before any events are raised and before base.PrepareData runs.
              if (this.view == null || this.view.IsFormDisposed)
                return;

              string title = this.view.TabTitle;
              title = this.ExtendTitle(this.csh, title);
              this.view.TabTitle = title;
            }
            // The precomputed session lists describe all pages, so they are rebuilt from the
            // filtered list.
            ComputeIssuesAndCo(issues, nonCrawlable, botPages);
          }
          else
          {
            issues = sessionData.Issues;
            nonCrawlable = sessionData.NonCrawlable;
            botPages = sessionData.Bots;
          }
        }
        else // subset navigation
        {
          this.ComputeIssuesAndCo(issues, nonCrawlable, botPages);
        }

        // Each event is raised only for a non-empty list, so listeners never receive an empty one.
        if (issues.Count != 0)
        {
          this.OnIssuesFound(new CrawledPageListEventArgs(issues));
        }
        if (nonCrawlable.Count != 0)
        {
          this.OnNonCrawlablesFound(new CrawledPageListEventArgs(nonCrawlable));
        }
        if (botPages.Count != 0)
        {
          this.OnRobotsTxtsFound(new CrawledPageListEventArgs(botPages));
        }
      }
      base.PrepareData();
    }

    /// <summary>
    /// Classifies pagesList into the three caller-owned lists, which are appended to and not
    /// cleared. A robots.txt page is also checked by status, so it can appear in two lists. A
    /// non-OK-like status of 0 or more, such as 404, goes to issues. A negative status goes to
    /// nonCrawlable.
    /// </summary>
    private void ComputeIssuesAndCo(List<CrawledPage> issues, List<CrawledPage> nonCrawlable, List<CrawledPage> botPages)
    {
      foreach (CrawledPage page in this.pagesList)
      {
        if (page.Path == "/robots.txt")
        {
          botPages.Add(page);
        }
        if (!HttpFetcher.IsOKLikeResponse(page.StatusCode))
        {
            if ((int)page.StatusCode >= 0)
            {
                issues.Add(page);
            }
            else
            {
                nonCrawlable.Add(page);
            }
        }
      }
    }

    public void Abort()
    {
      if (this.cfManager != null)
      {
        this.cfManager.Abort();
      }
    }

    /// <summary>
    /// Returns early if the tab was closed while data was being prepared.
    /// </summary>
    protected override void LoadUIOnDataReady()
    {
      if (this.view == null || this.view.IsFormDisposed)
        return;

      ExportContext

      exportContext = new ExportContext()
      {
        ReportName = this.CalculateExportName(
            String.IsNullOrWhiteSpace(this.filterText) ? 
                Strings.ExportTabularView : 
                this.filterText,
            crawlSession)
      };
      this.view.GridSortableBind(this.pagesList, exportContext);

      this.sessionHeadDescriptor.SetSessionName(this.crawlSession.SessionName);
      // Sessions without a base URI were crawled from a list, so a bracketed label is shown
      // instead.
      string startURL = (!String.IsNullOrEmpty(this.crawlSession.BaseUri) ?
          this.crawlSession.BaseUri.ToString() :
          "(" + Strings.EnumCrawlTypeByList + ")");
      this.sessionHeadDescriptor.SetStartURL(startURL);


      string fltText;
      bool isWarning;

      if (this.isSubset)
      {
        // For example, 30 shown pages with a GetPerc value of 0.25 and filter "Missing titles"
        // give "30 (25%) - Missing titles".
        string perctString = "{0} ({1:0.##%}) - {2}";
        decimal perctD =
            SuggestionsHelper.GetPerc(
          this.pagesList.Count,
          this.totItems);
        fltText = String.Format(CultureInfo.CurrentCulture,
          perctString, this.pagesList.Count, perctD, 
          this.filterText);
      }
      else
      {
        fltText = this.filterText;
      }

      // Any non-empty filter text shows the banner as a warning, so the user can tell the grid is
      // not the whole session.
      isWarning = !String.IsNullOrEmpty(fltText);

      this.view.LoadUIOnDataReady(isWarning, fltText);

      // Items is the unfiltered count and Pages is the session's fetched URL total, so listeners
      // can show both next to the filter text.
      OnCountsComputed(new CrawlCountsEventArgs()
      {
        Items = this.totItems,
        Requests = this.totHttpRequests,
        Pages = this.crawlSession.FetchedUrls,
        FilterText = fltText
      });

      base.LoadUIOnDataReady();
    }

    #endregion

    /// <summary>
    /// Does nothing when no row is selected. Otherwise it raises PageNodeSelected with the page and
    /// a null second argument.
    /// </summary>
    public void PageSelected()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      this.OnPageNodeSelected(new CrawledPageEventArgs(page, null));
    }

    // selezione da fuori
    //
    public void SelectNode(CrawledPage page)
    {
      if (page == null)
      {
        return;
      }
      this.SelectNodeByPagePath(page);
    }

    /// <summary>
    /// Builds the key with UrlHelper.GetPageKey, while the page overload uses
    /// SiteTreeController.GetPageKey. Both strings go to the same view lookup.
    /// </summary>
    public void SelectNode(Uri uri)
    {
      if (uri == null)
      {
        return;
      }
      string pagePath = UrlHelper.GetPageKey(uri);
      this.view.SelectNodeByPagePath(pagePath);
    }


    private void SelectNodeByPagePath(CrawledPage page)
    {
      if (page == null)
      {
        return;
      }
      string pagePath = SiteTreeController.GetPageKey(page);
      this.view.SelectNodeByPagePath(pagePath);
    }

    #region IPageNodeSelector Members

    public event EventHandler<CrawledPageEventArgs> PageNodeSelected;
    protected void OnPageNodeSelected(CrawledPageEventArgs e)
    {
      EventHandler<CrawledPageEventArgs> temp = this.PageNodeSelected;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    #endregion

    #region IIssueOwner Members

    public event EventHandler<CrawledPageListEventArgs> IssuesFound;
    protected void OnIssuesFound(CrawledPageListEventArgs e)
    {
      EventHandler<CrawledPageListEventArgs> temp = this.IssuesFound;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    #endregion

    #region INonCrawlableOwner Members

    public event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound;
    protected void OnNonCrawlablesFound(CrawledPageListEventArgs e)
    {
      EventHandler<CrawledPageListEventArgs> temp = this.NonCrawlablesFound;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    public event EventHandler<CrawledPageListEventArgs> BotPageFound;
    protected void OnRobotsTxtsFound(CrawledPageListEventArgs e)
    {
      EventHandler<CrawledPageListEventArgs> temp = this.BotPageFound;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    #endregion





    /// <summary>
    /// The lookup goes through the view's grid, so only pages currently bound there can be found.
    /// </summary>
    public CrawledPage GetPage(Uri uri)
    {
      if (uri == null)
      {
        return null;
      }
      string pagePath = UrlHelper.GetPageKey(uri);
      return this.view.GetPageByPagePath(pagePath);
    }

    #region IReferrerLinkFinder Members

    public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink;
    protected void OnFindReferrerLink(ItemEventArgs<CrawledPage> e)
    {
      EventHandler<ItemEventArgs<CrawledPage>> temp = this.FindReferrerLink;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    #endregion

    public void DoFind()
    {
      ICollection<CrawledPage> list = null;
      SearchPageCriteria spc = null;

      // The dialog fills both outputs by reference. A null list means no event is raised.
      this.view.GetFindPageDialogOutputs(this.pagesList, ref list, ref spc);
      if (list == null)
      {
        return;
      }
      OnPageNodesFound(new CrawledPagesFoundEventArgs(list, spc));
    }

    #region IPageNodesFinder Members

    public event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound;
    private void OnPageNodesFound(CrawledPagesFoundEventArgs e)
    {
      EventHandler<CrawledPagesFoundEventArgs> temp = this.PageNodesFound;
      if (temp != null)
      {
        temp(this, e);
      }
    }

    #endregion

    public void GoToReferrer()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      // The referrer URI goes through SelectNode(Uri), which ignores a null referrer.
      Uri referrerFullUri = page.GetPageReferrerFullUri();
      this.SelectNode(referrerFullUri);
    }


    public void CopyFullUrl()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      Uri fullUri = page.GetPageFullUri();
      this.view.CopyToClipboard(fullUri.ToString());
    }

    public void BrowseUrl(IntPtr handle)
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      Uri fullUri = page.GetPageFullUri();
      
      BrowserLauncher.Start(fullUri.ToString(), handle);
    }


    public void TakeScreenshot()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      Uri fullUri = page.GetPageFullUri();
    }


    public void ScreenshotHistory()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      // raise event to run screenshots
      TheApp.Instance.Commands.Invoke(CommandType.ScreenshotsByPage, 
          null,
          page);
    }
    


    /// <summary>
    /// Needs a selected page, a session and in-link support on that session. It then opens a Search
    /// command on the session with a filter that matches pages linking to the selected URL.
    /// </summary>
    public void FindPagesLinkingToURL()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      if (this.CrawlSession == null)
      {
        return;
      }
      if (!LinkDescriptor.InLinksCanBeEnabled(this.CrawlSession))
      {
        return;
      }

      CustomFilter filter = LinksToUrl.GetFilterForInLinks(page.Url);

      TheApp.Instance.Commands.Invoke(CommandType.Search, 
        this.CrawlSession, null, StartProjectFormController.StartMode.LoadProject,
        null, null, null, -1, filter);
    }

    /// <summary>
    /// Opens a links inspection on the page's own session. It matches the selected page's full URL
    /// with the AnyButNotTheseDoms match type and has the same preconditions as
    /// FindPagesLinkingToURL.
    /// </summary>
    public void FindAllLinksToURL()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      if (this.CrawlSession == null)
      {
        return;
      }
      if (!LinkDescriptor.InLinksCanBeEnabled(this.CrawlSession))
      {
        return;
      }

      Uri fullUri = page.GetPageFullUri();
      LinkFinderParams optimalParams = new LinkFinderParams()
      {
        UrlToMatch = fullUri,
        MatchType = EnumMatchType.AnyButNotTheseDoms
      };
      CommandEventArgs e = new CommandEventArgs(CommandType.LinksInspection,
          page.Session)
      {
        LinkFinderOptions = optimalParams
      };
      TheApp.Instance.Commands.Invoke(e);
}

    public void FindReferrer()
    {
      CrawledPage page = this.view.GetSelectedPage();
      if (page == null)
      {
        return;
      }
      OnFindReferrerLink(new ItemEventArgs<CrawledPage>(page));
    }

    /// <summary>
    /// Both exports are delegated to the grid controller, which works from the grid's current
    /// contents.
    /// </summary>
    public void ExportToExcel()
    {
      this.dataGrid.ExportToExcel();
    }

    public void ExportToCsv()
    {
      this.dataGrid.ExportToCsv();
    }


    /// <summary>
    /// Exports the bound pages as an XML sitemap. A null options object from the view means nothing
    /// is written. Each enabled skip rule drops a page before ordering.
    /// </summary>
    public void ExportToSitemap()
    {
      XmlSitemapExportOptions options = this.view.GetSitemapExportOptions();
      if (options == null)
      {
        return;
      }

      bool orderAlpha = !options.OrderAlphabetically;


      List<CrawledPage> pagesToExport = new List<CrawledPage>();
      foreach (CrawledPage page in this.pagesList)
      {
        if (options.SkipNonCanonical)
        {
          // non canonical
          if (!String.IsNullOrEmpty(page.CanonicalPath) &&
            page.PageHasCanonicalDifferentFromCrawledUrl(false))
          {
            continue;
          }
        }
        if (options.SkipNon200)
        {
          // non 200
          if (!HttpFetcher.IsOKLikeResponse(page.StatusCode))
          {
            continue;
          }
        }


        // Only pages whose Index is explicitly true survive, so pages with an unknown (null) Index
        // are dropped too.
        if (options.SkipNoIndex)
        {
          // noindex
          bool hasMeta = (page.Index.HasValue && page.Index.Value);
          if (!hasMeta)
          {
            continue;
          }
        }
        pagesToExport.Add(page);

      }

        XmlSitemapExportOptions.OrderPagesToExport(orderAlpha, options.UseCanonical, 
            pagesToExport);

        this.view.ExportToSitemap(pagesToExport, options);
    }

    #region IViewStateOwner Members


    #region Plugins Helpers Code
    #region Mozscape Code
    /// <summary>
    /// A page qualifies when it is HTML, canonical and not explicitly noindex. Unlike the sitemap
    /// rule, a null Index still qualifies.
    /// </summary>
    internal static bool IsEligibleForMozscapeData(CrawledPage page)
    {
      if (page == null)
      {
        return false;
      }
      if (page.PageType != EnumPageType.Html)
      {
        return false;
      }
      bool isCanonical = page.IsCanonical;
      if (!isCanonical)
      {
        return false;
      }
      bool? indexAllowed = page.Index;
      if (indexAllowed.HasValue)
      {
        if (!indexAllowed.Value)
        {
          return false;
        }
      }
      return true;
    }

    #endregion

    /// <summary>
    /// Uses the same menu selection as the site tree, so both views offer the same actions for a
    /// page.
    /// </summary>
    public List<SiteTreeController.ContextMenuItem> ChooseMenuItemsForPage(CrawledPage page)
    {
      return SiteTreeController.HelperChooseMenuItemsForPage(page);
    }
    #endregion

    #endregion

    #region ICloseController Members

    /// <summary>
    /// Closing is decided entirely by the grid controller.
    /// </summary>
    public bool CanClose
    {
      get { return this.dataGrid.CanClose; }
    }

    public bool AfterUserInteractionCanIBeClosed()
    {
      return this.dataGrid.AfterUserInteractionCanIBeClosed();
    }


    #endregion


    /// <summary>
    /// Unsubscribes first, then closes and disposes the form. Clearing view makes PrepareData and
    /// LoadUIOnDataReady stop early if they run afterwards.
    /// </summary>
    public void CloseForm()
    {
      TheApp.Instance.EditionChanged -= Instance_EditionChanged;
      this.view.CloseForm();
      this.view.DisposeForm();
      this.view = null;
      this.Dispose(true);
    }

    #region IFormClosed Members

    public void OnFormClosed()
    {
    }

    #endregion
  }
}
