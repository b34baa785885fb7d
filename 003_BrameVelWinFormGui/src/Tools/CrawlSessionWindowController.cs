/*
 * Keeps a session window's fields in step with the session viewer it is attached to. SetContent
 * records the viewer and wires its SessionChanged and CountsComputed events straight to the view.
 * When the viewer has a crawler, it also wires the crawler's FetchedList and Stopped events, then
 * fills the fields from the viewer's current session. Later session changes refill them through
 * viewer_SessionChanged. OnFormClosed detaches the same handlers, and CloseForm only drops the
 * viewer, so the handlers come off only if OnFormClosed runs first.
 */
using System;
using BrameVel.Spider;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Shows the session of the view beside it (a crawl, the session manager, a report): its fields
    /// follow the session chosen there and the running crawl; the charts or the crawl options are
    /// shown in turn.
    /// </summary>
    public class CrawlSessionWindowController : IController, ICloseController
    {
        private readonly ICrawlSessionWindowView view;
        private ICrawlSessionViewer viewer;
        /// <summary>
        /// True while the crawl options are shown; it starts false, so the first
        /// SwitchOptionsVisibility shows them.
        /// </summary>
        private bool optionsShown;

        public CrawlSessionWindowController(ICrawlSessionWindowView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        public CrawlingSession Session { get; private set; }

        public ISiteCrawler Crawler
        {
            // Null before SetContent and after CloseForm, as well as when the viewer has no
            // crawler.
            get { return viewer == null ? null : viewer.Crawler; }
        }

        /// <summary>
        /// False where the charts mean nothing (the crawl options are then the only thing shown).
        /// </summary>
        public bool ShowChartTabs { get; set; }

        public static string GetTextualCrawlType(EnumCrawlType crawlType)
        {
            // The resource key is "EnumCrawlType" followed by the enum member's name;
            // ResourceManager returns null when no such key exists.
            return Strings.ResourceManager.GetString("EnumCrawlType" + crawlType);
        }

        /// <summary>
        /// Empty while the session has no duration.
        /// </summary>
        public static string GetTimeSpanText(TimeSpan? timeSpan)
        {
            return timeSpan == null ? string.Empty : FormatHelper.FormatTimeSpan(timeSpan.Value);
        }

        public void SetContent(ICrawlSessionViewer viewer)
        {
            this.viewer = viewer;
            viewer.SessionChanged += viewer_SessionChanged;
            viewer.CountsComputed += view.sessionViewer_CountsComputed;
            if (viewer.Crawler != null)
            {
                viewer.Crawler.FetchedList += view.crawler_FetchedList;
                viewer.Crawler.Stopped += view.session_PropertyChanged;
            }
            Session = viewer.CrawlSession;
            view.PopulateFieldsThreadSafe(Session);
        }

        public void SetComputedSessionData(SessionData data)
        {
            // Repackages the computed status counters and the two histogram collections as
            // progress event args, the shape the view's progress display reads.
            view.SetComputedSessionData(new CrawlProgressChangedEventArgs
            {
                PageStatusCounters = data.StatusCounters,
                HistoBucketCollectionDepth = data.HistoBucketCollDepth,
                HistoBucketCollectionTime = data.HistoBucketCollTime
            }, data.CrawlSession);
        }

        public void OnFormLoad()
        {
            // The chart tabs start visible only when ShowChartTabs was set before the form loads.
            view.ChartTabsVisible = ShowChartTabs;
            view.SetCrawlOptionLinkText(Strings.CrawlFormShowCrawlOptions);
        }

        public void SwitchOptionsVisibility()
        {
            optionsShown = !optionsShown;
            if (optionsShown)
                view.CrawlOptionsVisible = true;
            else
                view.ChartTabsVisible = ShowChartTabs;
            view.SetCrawlOptionLinkText(optionsShown ? Strings.CrawlFormHideCrawlOptions : Strings.CrawlFormShowCrawlOptions);
        }

        private void viewer_SessionChanged(object sender, ItemEventArgs<CrawlingSession> e)
        {
            Session = e.Item;
            view.PopulateFieldsThreadSafe(Session);
        }

        public void OnFormClosed()
        {
            // Nothing was wired when SetContent never ran, or after CloseForm cleared the viewer.
            if (viewer == null)
                return;
            viewer.SessionChanged -= viewer_SessionChanged;
            viewer.CountsComputed -= view.sessionViewer_CountsComputed;
            // Removes exactly the handlers SetContent added, checking the crawler again at close.
            if (viewer.Crawler != null)
            {
                viewer.Crawler.FetchedList -= view.crawler_FetchedList;
                viewer.Crawler.Stopped -= view.session_PropertyChanged;
            }
        }

        public void CloseForm()
        {
            viewer = null;
        }
    }
}
