/*
 * Turns a collection of crawled pages into a site tree held by an ISiteTreeView, and drives that
 * tree's selection, context menu and commands. Each of the two loaders resets the view's model,
 * walks pagesList once and raises PercentageChanged as it goes. The crawl view hangs pages under
 * one node per authority; the index view splits each path into folder nodes that carry
 * FolderDescriptor totals. Both record nodes in a dictionary keyed by authority plus path, which
 * later backs SelectNode and GetPage. Pages with a non-OK status, a negative status or the
 * robots.txt path are buffered and raised as list events, at most about once a second.
 */
#pragma warning disable 

#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.DB;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.Spider;
using BrameVel.WinFormGui.Helpers;
using BrameVel.BL;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.Spider.Links;
using BrameVel.BL.SearchStuff;
using BrameVel.BL.Links;
using BrameVel.BL.Filters;
using System.IO;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Forms;

#endregion

namespace BrameVel.WinFormGui.Controls
{
    public class SiteTreeController
    {
        /// <summary>
        /// Entries the view can show in its context menu. The second names on the last line share
        /// the values of the first ones, so either spelling compares equal.
        /// </summary>
        public enum ContextMenuItem
        {
            GoToReferrer,
            CopyFullUrl,
            BrowseUrl,
            TakeScreenshot,
            ScreenshotHistory,
            FindPagesLinkingToURL,
            FindAllLinksToURL,
            FindAllLinksToFolder,
            FindReferrerLink,
            GoToReferrerUrl = GoToReferrer, FindPagesLinkingToUrl = FindPagesLinkingToURL, FindAllLinksToUrl = FindAllLinksToURL, FindReferrerLinkToTargetUrl = FindReferrerLink
        }

        private ISiteTreeView view;
        /// <summary>
        /// Deepest tree level seen so far. It only grows, and neither loader resets it.
        /// </summary>
        private int maxLevel;
        private ICollection<CrawledPage> pagesList;
        private CrawlingSession crawlSession;
        /// <summary>
        /// Filled only when a load finishes, so it stays null until the first complete load and
        /// keeps the old value after an aborted one.
        /// </summary>
        private Dictionary<string, ICrawlNode> dicCrawl;
        /// <summary>
        /// Counts pages skipped as duplicates. It adds up across loads because nothing here resets
        /// it.
        /// </summary>
        private int dupes;
        /// <summary>
        /// Set by Abort and never cleared here, so every later load stops at its first page.
        /// </summary>
        private bool aborted;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first buffered page in OnPageAdded always passes the
        /// throttle check.
        /// </summary>
        private DateTime lastFired;
        private readonly object instanceLock = new object();
        /// <summary>
        /// Pages with an error-like status that have not yet been raised through IssuesFound.
        /// FireIssueLists empties this list.
        /// </summary>
        private List<CrawledPage> issues = new List<CrawledPage>();
        /// <summary>
        /// Pages whose status is negative. They are raised through NonCrawlablesFound.
        /// </summary>
        private List<CrawledPage> nonCrawlable = new List<CrawledPage>();
        /// <summary>
        /// robots.txt pages waiting to be raised through BotPageFound.
        /// </summary>
        private List<CrawledPage> botPages = new List<CrawledPage>();
        /// <summary>
        /// Minimum gap between flushes in OnPageAdded. Pages that arrive sooner stay buffered until
        /// a later call or FireIssueLists.
        /// </summary>
        private double minFireTimeMilliseconds = 1000;

        /// <summary>
        /// Links the view back to this controller, so the view can call into it from UI events.
        /// </summary>
        public SiteTreeController(ISiteTreeView view)
        {
            this.view = view;
            view.Controller = this;
        }

        /// <summary>
        /// Must be called before either loader runs. Without it, pagesList stays null and each
        /// loader only creates and binds an empty model. The session is used only by
        /// DoFindAllLinksToFolder.
        /// </summary>
        public void SetPagesList(ICollection<CrawledPage> pagesList, CrawlingSession session)
        {
            this.pagesList = pagesList;
            this.crawlSession = session;
        }

        public ICollection<CrawledPage> PagesList
        {
            get { return pagesList; }
        }

        public Dictionary<string, ICrawlNode> DicCrawl
        {
            get { return dicCrawl; }
            set { dicCrawl = value; }
        }

        public int Dupes
        {
            get { return dupes; }
            set { dupes = value; }
        }

        public int MaxLevel
        {
            get { return maxLevel; }
            set { this.maxLevel = value; }
        }

        /// <summary>
        /// Builds a flat tree: one node per authority, with each page appended under its authority
        /// node.
        /// </summary>
        public void LoadAsCrawlView()
        {
            view.CreateNewModel();
            view.BindModelInUI();
            // The model is reset and bound before this check, so a null list leaves an empty tree
            // on screen.
            if (pagesList == null) return;
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            // This local copy hides the field. It is published at the end only if the loop is not
            // aborted.
            var dicCrawl = new Dictionary<string, ICrawlNode>(StringComparer.InvariantCulture);
            // The view fills dicCrawl with page nodes only in posted actions, so the keys already
            // seen are kept here as well.
            var seenPageKeys = new HashSet<string>(StringComparer.InvariantCulture);
            // Evaluate is called once per page and once after the loop. Progress is raised only
            // when it returns non-null.
            var evalulator = new ProgressiveLauncher(pagesList.Count);
            foreach (CrawledPage page in pagesList)
            {
                if (aborted)
                {
                    // Returning here skips FireIssueLists and leaves DicCrawl unchanged.
                    return;
                }
                var args = evalulator.Evaluate();
                if (args != null)
                {
                    OnPercentageChanged(args);
                }
                string pageKey = GetPageKey(page);
                // A key that is already in either set counts as a duplicate and is skipped, so the
                // first page with a given key wins.
                if (dicCrawl.ContainsKey(pageKey) || !seenPageKeys.Add(pageKey))
                {
                    dupes++;
                    continue;
                }
                string authorityKey = page.UriLeftPart;
                ICrawlNode authorityNode;
                if (!dicCrawl.ContainsKey(authorityKey))
                {
                    // Each distinct UriLeftPart gets exactly one authority node, created by the
                    // view and cached under that key.
                    authorityNode = view.AddAuthorityNodeToModel(authorityKey);
                    dicCrawl[authorityKey] = authorityNode;
                }
                else
                {
                    authorityNode = dicCrawl[authorityKey];
                }
                // The view receives the dictionary and the page key so that it can register the
                // page node itself.
                view.AppendCrawledPageTreeNodeAdv(authorityNode, page, dicCrawl, pageKey);
                // The level is the crawl depth plus one, so a page at depth 0 raises maxLevel to
                // at least 1.
                if (page.CrawlingDepth + 1 > maxLevel)
                {
                    maxLevel = page.CrawlingDepth + 1;
                }
            }
            // Raises whatever is still buffered, so pages that arrived inside the last throttle
            // window are not lost.
            FireIssueLists();
            watch.Stop();
            this.DicCrawl = dicCrawl;
            var lastFinalArgs = evalulator.Evaluate();
            if (lastFinalArgs != null)
            {
                OnPercentageChanged(lastFinalArgs);
            }
        }

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// Copies the delegate into a local first, so a handler removed between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        protected virtual void OnPercentageChanged(ProgressionEventArgs e)
        {
            EventHandler<ProgressionEventArgs> handler = this.PercentageChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void BindModelInUI()
        {
            view.BindModelInUI();
        }

        internal static string GetPageKey(CrawledPage page)
        {
            return page.UriLeftPart + page.Path;
        }

        public void AppendCrawledPage(List<CrawledPage> pages)
        {
            view.AppendCrawledPage(pages);
        }

        /// <summary>
        /// Builds the dictionary key of the referrer, but only for a referrer on the page's own
        /// authority. With no referrer left part, a non-empty referrer path is joined to the page's
        /// UriLeftPart; an empty path gives null. A referrer on another authority also gives null.
        /// </summary>
        public static string GetRefKey(CrawledPage page)
        {
            string referrerPath = page.ReferrerPath;
            if (page.ReferrerLeftPart == null)
            {
                if (!string.IsNullOrEmpty(referrerPath))
                {
                    return page.UriLeftPart + referrerPath;
                }
                return null;
            }
            if (page.UriLeftPart != page.ReferrerLeftPart)
            {
                return null;
            }
            return page.ReferrerLeftPart + referrerPath;
        }

        public void Abort()
        {
            aborted = true;
        }

        /// <summary>
        /// Builds a folder tree from URL paths. Each path segment becomes a folder node, and the
        /// last segment becomes the page node. Every FolderDescriptor along the way gets the page's
        /// data added to it.
        /// </summary>
        public void LoadAsIndexView()
        {
            view.CreateNewModel();
            view.BindModelInUI();
            if (pagesList == null) return;
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            var dicCrawl = new Dictionary<string, ICrawlNode>(StringComparer.InvariantCulture);
            // Holds folder nodes only. dicCrawl holds authority and page nodes, so the duplicate
            // test below catches only repeated page keys.
            var dicFolder = new Dictionary<string, ICrawlNode>(StringComparer.InvariantCulture);
            var sep = new[] { '/' };
            var evalulator = new ProgressiveLauncher(pagesList.Count);
            foreach (CrawledPage page in pagesList)
            {
                if (aborted)
                    return;
                var args = evalulator.Evaluate();
                if (args != null)
                {
                    OnPercentageChanged(args);
                }
                string pageKey = GetPageKey(page);
                if (dicCrawl.ContainsKey(pageKey))
                {
                    dupes++;
                    continue;
                }
                string authorityKey = page.UriLeftPart;
                ICrawlNode authorityNode;
                if (!dicCrawl.ContainsKey(authorityKey))
                {
                    authorityNode = view.AddAuthorityNodeToModel(authorityKey);
                    dicCrawl[authorityKey] = authorityNode;
                    dicFolder[authorityKey] = authorityNode;
                    var authFolder = new FolderDescriptor(authorityKey);
                    authFolder.Name = authorityKey;
                    // The authority node's descriptor is the root that every folder on that
                    // authority hangs from.
                    authorityNode.Folder = authFolder;
                }
                else
                {
                    authorityNode = dicCrawl[authorityKey];
                }

                // Each page counts toward the authority total, and below toward each existing
                // folder it passes through.
                authorityNode.Folder.AddPageData(page);

                string path = page.Path;

                string subPath;
                if (path.Length > 0 && path[0] == '/')
                {
                    subPath = path.Substring(1);
                }
                else
                {
                    subPath = path;
                }

                // The query string is cut off before splitting, so a '/' inside it cannot create
                // folders. It is added back onto the last segment.
                int posQuestionMark = subPath.IndexOf('?');
                string qString = string.Empty;
                if (posQuestionMark != -1)
                {
                    qString = subPath.Substring(posQuestionMark);
                    subPath = subPath.Substring(0, posQuestionMark);
                }

                // Trace for "/a/b?x=1": subPath becomes "a/b", qString becomes "?x=1", and subs is
                // ["a","b"]. Segment "a" builds "/a" as a folder; segment "b?x=1" builds
                // "/a/b?x=1", which equals the path and so becomes the page node. For "/" the
                // split gives [""], and "/" itself becomes the page.
                string[] subs = subPath.Split(sep);
                int subsLength = subs.Length;
                string fragmentCurr = string.Empty;
                string fragmentPrev = string.Empty;
                for (int i = 0; i < subsLength; i++)
                {
                    fragmentPrev = fragmentCurr;
                    string fragment = subs[i];
                    // Only the last segment gets the query back, so the keys of the folders above
                    // it never include the query.
                    if (posQuestionMark != -1 && i == subsLength - 1)
                    {
                        fragment += qString;
                    }
                    fragmentCurr += "/" + fragment;
                    string folderKey = authorityKey + fragmentCurr;
                    // Every segment except the last is a folder. A folder that already exists is
                    // reused and its totals grow, and no new node is created.
                    bool isFolder = i < subsLength - 1;
                    if (isFolder && dicFolder.ContainsKey(folderKey))
                    {
                        dicFolder[folderKey].Folder.AddPageData(page);
                        continue;
                    }
                    // A segment holds the page only when the rebuilt path equals Path exactly. Any
                    // other segment becomes a folder node.
                    CrawledPage nodePage = (fragmentCurr == path) ? page : null;
                    string fragmentText = null;
                    if (nodePage == null)
                    {
                        // Only folder nodes get decoded text. Page nodes are left to the view to
                        // label from the page.
                        fragmentText = HttpUtility.UrlDecode(fragmentCurr);
                    }

                    ICrawlNode node = view.CreateNode(nodePage, page, fragmentCurr, fragmentText);
                    if (nodePage != null)
                    {
                        dicCrawl[folderKey] = node;
                        // Each page node that is created goes through the issue buffers, which
                        // fire their events under the throttle.
                        OnPageAdded(page);
                    }
                    else
                    {
                        dicFolder[folderKey] = node;
                    }
                    var folderKeyPrev = authorityKey + fragmentPrev;
                    ICrawlNode parentNode = null;
                    // First-level segments, and segments whose parent folder is not in dicFolder,
                    // attach directly to the authority node.
                    if (string.IsNullOrEmpty(fragmentPrev) || !dicFolder.TryGetValue(folderKeyPrev, out parentNode))
                    {
                        parentNode = authorityNode;
                    }
                    view.AddNodeToNode(parentNode, node);
                    // A page adds to its parent folder's local count and bytes. A new folder gets
                    // a descriptor chained to its parent, seeded with this page's data.
                    var currentFolder = parentNode.Folder;
                    if (nodePage != null)
                    {
                        currentFolder.LocalPagesNr++;
                        currentFolder.LocalBytesSize += page.Bytes;
                    }
                    else
                    {
                        var folder = new FolderDescriptor(folderKey, currentFolder);
                        folder.Name = fragment;
                        folder.AddPageData(page);
                        node.Folder = folder;
                    }
                }

                // Depth counts path segments, including an empty last one, so "/" gives 1 and
                // "/a/" gives 2.
                int depth = subsLength;
                if (depth > maxLevel)
                {
                    maxLevel = depth;
                }
            }
            FireIssueLists();
            watch.Stop();
            this.DicCrawl = dicCrawl;
            var lastFinalArgs = evalulator.Evaluate();
            if (lastFinalArgs != null)
            {
                OnPercentageChanged(lastFinalArgs);
            }
        }

        public void SafeTreeResume(double? percentage = null)
        {
            view.SafeTreeResume(percentage);
        }

        public void SafeTreeSuspend()
        {
            view.SafeTreeSuspend();
        }

        /// <summary>
        /// Picks an icon index. The checks run in order: null gives 0, the robots.txt path gives 7
        /// whatever its status, 5xx gives 4, and 4xx gives 4 except 418, which gives 10. Next, 3xx
        /// gives 5; 2xx gives 8 for XML or sitemaps, 11 for images and 1 otherwise. Anything below
        /// 200, negatives included, gives 9.
        /// </summary>
        public static int GetPageImageIndex(CrawledPage page)
        {
            if (page == null)
            {
                return 0;
            }
            if (page.Path == "/robots.txt")
            {
                return 7;
            }
            var httpCode = (int)page.StatusCode;
            if (httpCode >= 500)
            {
                return 4;
            }
            if (httpCode >= 400)
            {
                if (httpCode == 418)
                {
                    return 10;
                }
                return 4;
            }
            if (httpCode >= 300)
            {
                return 5;
            }
            if (httpCode >= 200)
            {
                if (HttpFetcher.IsContentTypeXml(page.ContentType) || CrawledPage.IsSitemap(page))
                {
                    return 8;
                }
                if (HttpFetcher.IsContentTypeImg(page.ContentType))
                {
                    return 11;
                }
                return 1;
            }
            return 9;
        }

        /// <summary>
        /// Raises the event even when nothing is selected. Page and folder are then both null, so
        /// listeners can clear their details.
        /// </summary>
        public void DoTreeViewSelectionChanged()
        {
            var node = view.GetSelectedNode();
            CrawledPage page = null;
            FolderDescriptor folder = null;
            if (node != null)
            {
                page = node.Page;
                folder = node.Folder;
            }
            OnPageNodeSelected(new CrawledPageEventArgs(page, folder));
        }

        public string GetNodeText(CrawledPage page)
        {
            return page.PathDecodedBeautified;
        }

        /// <summary>
        /// This and the other Do* commands act on the view's current selection and return quietly
        /// when no page node is selected.
        /// </summary>
        public void DoCopyFullUrl()
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            var uri = page.GetPageFullUri();
            view.CopyToClipboard(uri.ToString());
        }

        public void DoTakeScreenshot()
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            var uri = page.GetPageFullUri();
            view.ShowShotTakerDialog(uri);
        }

        public void DoScreenshotHistory()
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            TheApp.Instance.Commands.Invoke(CommandType.ScreenshotsByPage, null, page);
        }

        public void DoBrowseUrl(IntPtr handle)
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            var uri = page.GetPageFullUri();
            BrowserLauncher.Start(uri.ToString(), handle);
        }

        public void DoGoToReferrer()
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            Uri uri = page.GetPageReferrerFullUri();
            SelectNode(uri);
        }

        /// <summary>
        /// Opens link inspection for links whose URL partly matches this page's full URI. It does
        /// nothing when the page has no session or that session cannot enable in-links.
        /// </summary>
        public void DoFindAllLinksToURL()
        {
            var page = GetSelectedPage();
            if (page == null)
                return;
            if (page.Session == null)
                return;
            if (!LinkDescriptor.InLinksCanBeEnabled(page.Session))
            {
                return;
            }
            var uri = page.GetPageFullUri();
            var options = new LinkFinderParams { UrlToMatch = uri, MatchType = EnumMatchType.PartialMatch };
            var args = new CommandEventArgs(CommandType.LinksInspection, page.Session, null);
            args.LinkFinderOptions = options;
            TheApp.Instance.Commands.Invoke(args);
        }

        /// <summary>
        /// Uses the session passed to SetPagesList, since a folder node has no page. The match is
        /// by path prefix, so links to anything under the folder count.
        /// </summary>
        public void DoFindAllLinksToFolder()
        {
            var folder = GetSelectedFolder();
            if (folder == null)
                return;
            if (this.crawlSession == null)
                return;
            if (!LinkDescriptor.InLinksCanBeEnabled(crawlSession))
            {
                return;
            }
            var uri = new Uri(folder.FullPath);
            var options = new LinkFinderParams { UrlToMatch = uri, MatchType = EnumMatchType.PathStartsWithMatch };
            var args = new CommandEventArgs(CommandType.LinksInspection, this.crawlSession, null);
            args.LinkFinderOptions = options;
            TheApp.Instance.Commands.Invoke(args);
        }

        /// <summary>
        /// Starts a complex search, filtered to in-links of this page's Url, in the page's session.
        /// </summary>
        public void DoFindPagesLinkingToURL()
        {
            var page = GetSelectedPage();
            if (page == null) return;
            if (page.Session == null) return;
            if (!LinkDescriptor.InLinksCanBeEnabled(page.Session))
            {
                return;
            }
            var filter = LinksToUrl.GetFilterForInLinks(page.Url);
            TheApp.Instance.Commands.Invoke(CommandType.ComplexSearch, page.Session, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, filter);
        }

        /// <summary>
        /// Only raises FindReferrerLink, so the search itself is left to whoever handles that
        /// event.
        /// </summary>
        public void DoFindReferrerLink()
        {
            ICrawlNode node = view.GetSelectedNode();
            if (node == null) return;
            var page = node.Page;
            if (page == null) return;
            OnFindReferrerLink(new ItemEventArgs<CrawledPage>(page));
        }

        private CrawledPage GetSelectedPage()
        {
            var node = view.GetSelectedNode();
            if (node == null)
            {
                return null;
            }
            return node.Page;
        }

        private FolderDescriptor GetSelectedFolder()
        {
            var node = view.GetSelectedNode();
            if (node == null)
            {
                return null;
            }
            return node.Folder;
        }

        /// <summary>
        /// Tries a page node at the click point first, then a folder node. If neither is found, no
        /// menu is shown.
        /// </summary>
        public void DoRightMenuClick(float mouseX, float mouseY)
        {
            var page = view.GetAndSelectPageNodeAt(mouseX, mouseY);
            if (page != null)
            {
                var menuList = ChooseMenuItemsForPage(page);
                view.SetMenuItemsVisibility(menuList);
                view.ShowContextMenu(mouseX, mouseY);
                return;
            }
            var folder = view.GetAndSelectFolderNodeAt(mouseX, mouseY);
            if (folder != null)
            {
                var menuList = ChooseMenuItemsForFolder(folder);
                view.SetMenuItemsVisibility(menuList);
                view.ShowContextMenu(mouseX, mouseY);
                return;
            }
        }

        private List<ContextMenuItem> ChooseMenuItemsForPage(CrawledPage page)
        {
            return HelperChooseMenuItemsForPage(page);
        }

        /// <summary>
        /// Static, so other views can build the same page menu. Referrer items need a referrer
        /// path. The link searches also need the session to allow in-links and the page to be of
        /// type Html or Other. Copy and browse are always included.
        /// </summary>
        public static List<ContextMenuItem> HelperChooseMenuItemsForPage(CrawledPage page)
        {
            var ret = new List<ContextMenuItem>();
            if (!string.IsNullOrEmpty(page.ReferrerPath))
            {
                ret.Add(SiteTreeController.ContextMenuItem.GoToReferrer);
            }
            ret.Add(SiteTreeController.ContextMenuItem.CopyFullUrl);
            ret.Add(SiteTreeController.ContextMenuItem.BrowseUrl);
            if (LinkDescriptor.InLinksCanBeEnabled(page.Session))
            {
                if (page.PageType == EnumPageType.Html || page.PageType == EnumPageType.Other)
                {
                    ret.Add(SiteTreeController.ContextMenuItem.FindPagesLinkingToURL);
                    ret.Add(SiteTreeController.ContextMenuItem.FindAllLinksToURL);
                }
            }
            if (!string.IsNullOrEmpty(page.ReferrerPath))
            {
                if (page.PageType == EnumPageType.Html || page.PageType == EnumPageType.Other)
                {
                    ret.Add(SiteTreeController.ContextMenuItem.FindReferrerLink);
                }
            }
            return ret;
        }

        /// <summary>
        /// Folders offer only the folder link search.
        /// </summary>
        private List<ContextMenuItem> ChooseMenuItemsForFolder(FolderDescriptor folder)
        {
            var ret = new List<ContextMenuItem>();
            ret.Add(ContextMenuItem.FindAllLinksToFolder);
            return ret;
        }

        public void EnableProcessEvents()
        {
            view.EnableProcessEvents();
        }

        /// <summary>
        /// Looks up by the same key the loaders used, so it works only after a load has finished
        /// and set DicCrawl.
        /// </summary>
        public void SelectNode(CrawledPage page)
        {
            if (page == null) return;
            SelectNodeByPagePath(GetPageKey(page));
        }

        public void SelectNode(Uri uri)
        {
            if (uri == null) return;
            SelectNodeByPagePath(UrlHelper.GetPageKey(uri));
        }

        /// <summary>
        /// Returns null when no load has finished, or when the key made from the URI matches no
        /// page or authority node.
        /// </summary>
        public CrawledPage GetPage(Uri uri)
        {
            if (dicCrawl == null) return null;
            string key = UrlHelper.GetPageKey(uri);
            ICrawlNode node;
            dicCrawl.TryGetValue(key, out node);
            if (node == null)
                return null;
            return node.Page;
        }

        /// <summary>
        /// Nodes registered by the view inside AppendCrawledPageTreeNodeAdv are found here only if
        /// it stored them in the dictionary it was given.
        /// </summary>
        private void SelectNodeByPagePath(string pagePath)
        {
            if (dicCrawl == null) return;
            if (!dicCrawl.ContainsKey(pagePath))
            {
                return;
            }
            var node = dicCrawl[pagePath];
            if (node == null) return;
            view.SelectNodeByPagePath(node);
        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        private void OnPageNodeSelected(CrawledPageEventArgs e)
        {
            EventHandler<CrawledPageEventArgs> handler = this.PageNodeSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink;

        private void OnFindReferrerLink(ItemEventArgs<CrawledPage> e)
        {
            EventHandler<ItemEventArgs<CrawledPage>> handler = this.FindReferrerLink;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Sorts the page into the buffers: robots.txt goes to botPages, and a status that is not
        /// OK-like goes to issues when it is zero or more, or to nonCrawlable when it is negative.
        /// A robots.txt page with a bad status lands in two lists.
        /// </summary>
        public void OnPageAdded(CrawledPage page)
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
            // Skips the clock check when nothing is waiting.
            if (issues.Count == 0 && nonCrawlable.Count == 0 && botPages.Count == 0)
            {
                return;
            }
            var now = DateTime.Now;
            double ms = now.Subtract(lastFired).TotalMilliseconds;
            // Flushes only if more than a second has passed since the last flush. lastFired is
            // updated only when a flush happens.
            if (ms > minFireTimeMilliseconds)
            {
                FireIssueLists();
                lastFired = now;
            }
        }

        /// <summary>
        /// Each handler receives a copy taken before the buffer is cleared, so it keeps its list
        /// after the clear.
        /// </summary>
        public void FireIssueLists()
        {
            if (issues.Count != 0)
            {
                List<CrawledPage> listIssues = new List<CrawledPage>(issues);
                OnIssuesFound(new CrawledPageListEventArgs(listIssues));
                issues.Clear();
            }
            if (nonCrawlable.Count != 0)
            {
                List<CrawledPage> listNonCrawlables = new List<CrawledPage>(nonCrawlable);
                OnNonCrawlablesFound(new CrawledPageListEventArgs(listNonCrawlables));
                nonCrawlable.Clear();
            }
            if (botPages.Count != 0)
            {
                List<CrawledPage> listBotPages = new List<CrawledPage>(botPages);
                OnBotPageFound(new CrawledPageListEventArgs(listBotPages));
                botPages.Clear();
            }
        }

        public event EventHandler<CrawledPageListEventArgs> IssuesFound;

        protected void OnIssuesFound(CrawledPageListEventArgs e)
        {
            EventHandler<CrawledPageListEventArgs> handler = this.IssuesFound;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound;

        protected void OnNonCrawlablesFound(CrawledPageListEventArgs e)
        {
            EventHandler<CrawledPageListEventArgs> handler = this.NonCrawlablesFound;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<CrawledPageListEventArgs> BotPageFound;

        protected void OnBotPageFound(CrawledPageListEventArgs e)
        {
            EventHandler<CrawledPageListEventArgs> handler = this.BotPageFound;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The view runs the find dialog over the whole page list. The event is raised only when
        /// the dialog hands back a pages collection.
        /// </summary>
        public void FindPages()
        {
            ICollection<CrawledPage> pages = null;
            SearchPageCriteria searchCriteria = null;
            view.GetFindPageDialogOutputs(this.pagesList, ref pages, ref searchCriteria);
            if (pages == null)
            {
                return;
            }
            OnPageNodesFound(new CrawledPagesFoundEventArgs(pages, searchCriteria));
        }

        public event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound;

        public void OnPageNodesFound(CrawledPagesFoundEventArgs e)
        {
            EventHandler<CrawledPagesFoundEventArgs> handler = this.PageNodesFound;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public bool OverlayRecStatusVisible
        {
            get { return this.view.OverlayRecStatusVisible; }
            set { this.view.OverlayRecStatusVisible = value; }
        }
    }
}
