/*
 * Shows the links of one crawled page in a grid that can be narrowed to internal, external or
 * both, with total, internal and external counts. SetContent records the page and schedules a
 * load, and LoadContent binds it only when the tool is visible, clearing the per-URL robots cache
 * each time. Row commands open the link in a browser or raise events for other windows: go to a
 * URL, show the link in source code or DOM, or show the robots.txt rule blocking it. Two commands
 * start a links inspection over the page's session: one by an in-link filter on the page URL, one
 * by exact match on its full URI.
 */
namespace BrameVel.WinFormGui.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BrameVel.BL.Filters;
    using BrameVel.BL.Links;
    using BrameVel.BL.RobotsTxtStuff;
    using BrameVel.Spider;
    using BrameVel.Spider.DB.Entities;
    using BrameVel.Spider.Links;
    using BrameVel.Spider.RobotsTxt;
    using BrameVel.WinFormGui.Forms;
    using BrameVel.WinFormGui.FrameworkForms;
    using BrameVel.WinFormGui.GuiInterfaces;
    using BrameVel.WinFormGui.Helpers;
    using BrameVel.WinFormGui.ObjectModel;
    using BrameVel.WinFormGui.Resources;

    public class PageLinksWindowController : IController, ICloseController
    {
        /// <summary>
        /// Registers itself as the view's controller, so the view forwards user actions here.
        /// </summary>
        public PageLinksWindowController(IPageLinksWindow view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get
            {
                return this.view;
            }
        }

        /// <summary>
        /// Parsed robots.txt files keyed by the scheme, host and port text of a URL. It has to be
        /// set before any robots check, since lookups dereference it.
        /// </summary>
        public Dictionary<string, IRobotsTxt> BotsDic
        {
            get; set;
        }

        #region Private Fields

        private IPageLinksWindow view;
        /// <summary>
        /// Robots answers per absolute URL for the page currently shown; LoadContent empties it for
        /// every new page.
        /// </summary>
        private Dictionary<string, RobotsTxtBlockResult> botResDic = new Dictionary<string, RobotsTxtBlockResult>(StringComparer.InvariantCulture);

        private PageHolder pageHolder;
        private List<LinkDescriptor> list;

        #endregion

        /// <summary>
        /// Unchanged content (both null, or the same Page) is ignored. A disposed view keeps the
        /// new holder but schedules nothing.
        /// </summary>
        public void SetContent(PageHolder pageHolder)
        {
            if (pageHolder == null && this.pageHolder == null)
            {
                return;
            }

            if ((pageHolder != null) && (this.pageHolder != null) && (pageHolder.Page == this.pageHolder.Page))
            {
                return;
            }

            this.pageHolder = pageHolder;

            if (this.view.IsSomethingDisposed())
            {
                return;
            }

            this.needsToBeLoaded = true;

            // When hidden, only the flag is set, and the binding waits for a later LoadContent
            // call.
            if (this.view.IsToolVisible())
            {
                this.LoadContent();
            }
        }

        private bool needsToBeLoaded = false;

        /// <summary>
        /// Runs at most once per new page: the flag is cleared at the end and set again only by
        /// SetContent.
        /// </summary>
        public void LoadContent()
        {
            if (!this.needsToBeLoaded)
            {
                return;
            }

            var page = this.pageHolder != null ? this.pageHolder.Page : null;

            // With a holder present this takes PageLinksOtherMedia as is, which may be null;
            // SetResults treats null as zero links.
            var links =
                (this.pageHolder != null)
                    ? this.pageHolder.PageLinksOtherMedia
                    : new List<LinkDescriptor>();

            // Cached robots answers belong to the previous page's URLs, so they are dropped before
            // the new list is bound.
            this.botResDic.Clear();

            var pageUrl = page != null ? page.Url : null;
            this.view.DisplayPageURL(pageUrl);

            this.SetResults(links);

            this.needsToBeLoaded = false;
        }

        #region Private Methods

        /// <summary>
        /// External count is whatever is not internal: 10 links with 7 internal give 3 external. A
        /// null or empty list shows 0 for all three counts.
        /// </summary>
        private void SetResults(List<LinkDescriptor> resultList)
        {
            int count = resultList != null ? resultList.Count : 0;
            int internalCount = 0;
            int externalCount = 0;
            if (resultList != null && resultList.Count > 0)
            {
                internalCount = resultList.Count(x => x.Internal);
                externalCount = resultList.Count - internalCount;
            }

            this.list = resultList;

            this.BindFilteredList();

            view.DisplayTotItemsCount(count);
            view.DisplayCountInternals(internalCount);
            view.DisplayCountExternals(externalCount);
        }

        /// <summary>
        /// TryGetValue leaves the result null for an unknown authority, and callers treat null as
        /// no rule.
        /// </summary>
        private IRobotsTxt GetCachedRobotsTxt(string authority)
        {
            IRobotsTxt ret;
            this.BotsDic.TryGetValue(authority, out ret);
            return ret;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both toggle buttons on binds the stored list itself; otherwise a new list holds only the
        /// matching kind, so with neither on the grid gets an empty list. For example, with only
        /// External on and links A (internal) and B (external), only B is bound.
        /// </summary>
        public void BindFilteredList()
        {
            var isInternals = view.IsButtonSelectedInternal();
            var isExternals = view.IsButtonSelectedExternal();

            List<LinkDescriptor> filtered;

            if (isInternals && isExternals)
            {
                filtered = this.list;
            }
            else
            {
                filtered = new List<LinkDescriptor>();

                if (this.list != null)
                {
                    foreach (var item in this.list)
                    {
                        bool internalItem = item.Internal;

                        if (isInternals && internalItem)
                        {
                            filtered.Add(item);
                        }
                        else if (isExternals && !internalItem)
                        {
                            filtered.Add(item);
                        }
                    }
                }
            }

            this.view.SortableBind(filtered);
        }

        /// <summary>
        /// Passes the selected row and a selector for its Url to the helper, with OnGoToUrl as the
        /// callback that raises the event.
        /// </summary>
        public void DoGoToUrl()
        {
            GridToolsHelper.FireGoToPropertyEvent(this.view.GetCurrentRowItem(), x => x.Url, this.OnGoToUrl);
        }

        /// <summary>
        /// Row commands need a loaded page first, then a selected row; either missing makes the
        /// call do nothing.
        /// </summary>
        public void BrowseUrl(IntPtr handle)
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return;
            }

            var link = this.view.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            BrowserLauncher.Start(link.Url.ToString(), handle);
        }

        public void DoShowInCode()
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return;
            }

            var link = this.view.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            var cd = CodeCoord.GetCodeCoord(link);
            this.OnShowInCode(new ItemEventArgs<CodeCoord>(cd));
        }

        public void DoShowInDom()
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return;
            }

            var link = this.view.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            var cd = CodeCoord.GetCodeCoord(link);
            this.OnShowInDom(new ItemEventArgs<CodeCoord>(cd));
        }

        /// <summary>
        /// Asks for the row host's robots.txt to be opened, then raises ShowInRobotsTxt when a rule
        /// matches so that line can be shown.
        /// </summary>
        public void DoShowBlockingRobotsTxt()
        {
            var link = this.view.GetCurrentRowItem();
            if (link == null)
            {
                return;
            }

            GridToolsHelper.FireGoToPropertyEvent(link, x => GetBlockingRobotsTxtUri(x), this.OnGoToUrl);

            bool allowed;
            var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);
            if (dir != null)
            {
                this.OnShowInRobotsTxt(new ItemEventArgs<PathDirectiveItem>(dir));
            }
        }

        /// <summary>
        /// Memoized by absolute URL; a missing absolute URL returns null without caching anything.
        /// </summary>
        private RobotsTxtBlockResult GetBlockingPathDirectiveItem(Dictionary<string, IRobotsTxt> dictionary, LinkDescriptor link)
        {
            string url = link.AbsoluteUrl;

            if (url == null)
            {
                return null;
            }

            RobotsTxtBlockResult res;
            
            if (!this.botResDic.TryGetValue(url, out res))
            {
                bool allowed;
                var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);

                res = new RobotsTxtBlockResult()
                {
                    AbsoluteUrl = link.AbsoluteUrl,
                    Allowed = allowed,
                    BlockingDirective = dir
                };

                this.botResDic[url] = res;
            }

            return res;
        }

        /// <summary>
        /// Starts as allowed with no directive and stays so for external links or a host with no
        /// cached robots.txt; only then does IsUrlAllowed decide and report the matching directive
        /// through the ref argument.
        /// </summary>
        private PathDirectiveItem GetBlockingPathDirectiveItem(Dictionary<string, IRobotsTxt> dictionary, LinkDescriptor link, out bool allowed)
        {
            allowed = true;

            if (!link.Internal)
            {
                return null;
            }

            string authority = link.Url.GetLeftPart(UriPartial.Authority);

            var bot = this.GetCachedRobotsTxt(authority);
            if (bot == null)
            {
                return null;
            }

            PathDirectiveItem dir = null;
            allowed = bot.IsUrlAllowed(link.Url, ref dir, null);

            return dir;
        }

        private Uri GetBlockingRobotsTxtUri(LinkDescriptor linkDescriptor)
        {
            return new Uri(linkDescriptor.Url.GetLeftPart(UriPartial.Authority) + "/robots.txt");
        }

        /// <summary>
        /// True only when the link is disallowed and a blocking directive was found, so the menu
        /// never offers an empty target.
        /// </summary>
        public bool ShouldAddShowBlockingRobotsTxtMenuItem(LinkDescriptor link)
        {
            bool allowed;
            var dir = GetBlockingPathDirectiveItem(this.BotsDic, link, out allowed);
            return !allowed && (dir != null);
        }

        public RobotsTxtBlockResult GetBlockingPathDirectiveItem(LinkDescriptor link)
        {
            return this.GetBlockingPathDirectiveItem(this.BotsDic, link);
        }

        /// <summary>
        /// Requires a page and its session; when LinkDescriptor.InLinksCanBeEnabled rejects the
        /// session, a message box explains and nothing else happens.
        /// </summary>
        public void FindPagesLinkingToURL()
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return;
            }

            var session = this.pageHolder.Page.Session;
            if (session == null)
            {
                return;
            }

            if (!LinkDescriptor.InLinksCanBeEnabled(session))
            {
                var mess = Strings.MessageBodyCannotInspectInlinkOfRunningSession;
                this.view.ShowMessageBox(mess);
                return;
            }

            // The in-link filter from the page URL is the last argument of the command, which
            // opens the inspection in LoadProject mode.
            var filter = LinksToUrl.GetFilterForInLinks(this.pageHolder.Page.Url);
            TheApp.Instance.Commands.Invoke(CommandType.LinksInspection, session, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, filter);
        }

        public void FindAllLinksToURL()
        {
            if ((this.pageHolder == null) || (this.pageHolder.Page == null))
            {
                return;
            }

            var session = this.pageHolder.Page.Session;
            if (session == null)
            {
                return;
            }

            if (!LinkDescriptor.InLinksCanBeEnabled(session))
            {
                var mess = Strings.MessageBodyCannotInspectInlinkOfRunningSession;
                this.view.ShowMessageBox(mess);
                return;
            }

            // Unlike FindPagesLinkingToURL, the search is described by LinkFinderParams on the
            // event arguments, matching the full page URI exactly, and the filter argument stays
            // null.
            var pageUrl = this.pageHolder.Page.GetPageFullUri();

            var finderParams = new LinkFinderParams()
            {
                UrlToMatch = pageUrl,
                MatchType = EnumMatchType.ExactMatch
            };

            var args = new CommandEventArgs(CommandType.LinksInspection, this.pageHolder.Page.Session, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, null)
            {
                LinkFinderOptions = finderParams
            };

            TheApp.Instance.Commands.Invoke(args);
        }

        #endregion

        #region Events

        public event EventHandler<ItemEventArgs<Uri>> GoToUrl;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe after the null check cannot
        /// cause a null call.
        /// </summary>
        protected virtual void OnGoToUrl(ItemEventArgs<Uri> e)
        {
            var handler = this.GoToUrl;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        protected virtual void OnShowInCode(ItemEventArgs<CodeCoord> e)
        {
            var handler = this.ShowInCode;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        protected virtual void OnShowInDom(ItemEventArgs<CodeCoord> e)
        {
            var handler = this.ShowInDom;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<PathDirectiveItem>> ShowInRobotsTxt;

        protected virtual void OnShowInRobotsTxt(ItemEventArgs<PathDirectiveItem> e)
        {
            var handler = this.ShowInRobotsTxt;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Acts only when TheApp.Instance.Eto is set: the view is closed, disposed and set to null,
        /// after which view-based methods cannot be used.
        /// </summary>
        public void CloseForm()
        {
            if (!TheApp.Instance.Eto)
            {
                return;
            }

            this.view.CloseForm();
            this.view.DisposeForm();
            this.view = null;
        }

        public void OnFormClosed()
        {
        }
    }
}
