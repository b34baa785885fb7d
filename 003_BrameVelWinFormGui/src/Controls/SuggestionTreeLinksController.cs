/*
 * Coordinates the suggestion-links tree view. A caller passes grouped link descriptors to
 * SetDictionary, and then OnLoad, PrepareIfNeeded or InvalidateOldModel call PrepareDataMain,
 * which runs the view's BuildModel on a background thread. The modelBuilt and modelBuilding flags,
 * set under buildLocker, let OnLoad and PrepareIfNeeded skip starting a build when one is built or
 * in progress. After a build the controller fills the progress bar, arms a one-shot one-second
 * timer that calls the view's ElapsedOneLastTime, and raises DataIsReady, which the constructor
 * routes back to the view. The remaining members pass selection, clipboard, browser and
 * show-in-code or show-in-DOM requests between the view and listeners.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using System.Threading;
using System.Timers;
using System.Globalization;
using BrameVel.Spider.Links;
using BrameVel.BL;
using BrameVel.WinFormGui.Helpers;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.Controls {
    public class SuggestionTreeLinksController : IController, IPageSelector {
        private readonly ISuggestionTreeLinksView view;
        /// <summary>
        /// Keys are group labels, and each list holds that group's link descriptors. It stays null
        /// until SetDictionary is called; a null or empty dictionary hides the pie chart.
        /// </summary>
        private Dictionary<string, List<LinkDescriptor>> dic;
        /// <summary>
        /// Total supplied by the caller, not counted here; it is shown as the links-found text.
        /// </summary>
        public int PreComputedTotal;

        /// <summary>
        /// Becomes true only after view.BuildModel returns. InvalidateOldModel clears it, so the
        /// next OnLoad or PrepareIfNeeded rebuilds.
        /// </summary>
        private bool modelBuilt;
        private bool modelBuilding;
        public Func<string> EmptyTextFunc;
        public Func<string, string> LabelFunc;
        public Dictionary<string, List<LinkDescriptor>> Dic { get { return dic; } }
        public Func<string> DupValueNameFunc { get; set; }

        public double ChartRatioWH { get; set; }

        /// <summary>
        /// Held across both BuildModel and CreateNewModel, so a model reset waits for a running
        /// build and the two never overlap.
        /// </summary>
        private object buildLocker = new object();

        ///////////////////////////////  CTR  //////////////////////////////////////
        public SuggestionTreeLinksController(ISuggestionTreeLinksView view) {
            // Routes this controller's own DataIsReady event to the view. Because the event is
            // raised on the worker thread, view.SuggestionTree_DataIsReady also runs there.
            this.view = view;
            DataIsReady += new EventHandler(SuggestionTree_DataIsReady);
        }

        private System.Timers.Timer timer;

        /// <summary>
        /// Stops and releases the timer if a build ever created one. Nulling it makes the next
        /// build create a fresh timer.
        /// </summary>
        public void Dispose() {
            if (timer != null) {
                timer.Enabled = false;
                timer.Stop();
                timer.Close();
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Forces the view's handle to exist before writing the group and link counts, both
        /// formatted in the current culture; for example, three keys and a total of 42 show 3 and
        /// 42. It only stores the data and starts no build.
        /// </summary>
        public void SetDictionary(Dictionary<string, List<LinkDescriptor>> dic, int preComputedTotal) {
            view.DoCreateHandle();

            int groupsCount = dic.Keys.Count;
            view.SetTxtGroupsText(groupsCount.ToString(CultureInfo.CurrentCulture));
            view.SetTxtLinksFoundText(preComputedTotal.ToString(CultureInfo.CurrentCulture));

            this.dic = dic;
            this.PreComputedTotal = preComputedTotal;
        }

        public void OnLoad() {

            if (!view.IsDesignMode) {
                bool pieChartVis = dic != null && dic.Keys.Count != 0;
                view.PieChartVisibility(pieChartVis);
            }

            view.SetLoadProgressPosition();

            // Design mode skips the build. Otherwise a build starts only when none has finished or
            // is running; the flags are read outside the lock.
            if (!view.IsDesignMode && modelBuilt == false && modelBuilding == false) {
                PrepareDataMain();
            }
        }

        /// <summary>
        /// Must be set through SetIsSelectedFunc before InvalidateOldModel or IsSelected is called,
        /// because both invoke it directly.
        /// </summary>
        Func<bool> isSelectedFunc;

        public void PrepareIfNeeded() {
            if (modelBuilt == false && modelBuilding == false) {
                PrepareDataMain();
            }
        }

        public void StopPartialProgressIfAny() {
            view.StopPartialProgressIfAny();
        }

        /// <summary>
        /// Stops any running builder on the view first. Then, under buildLocker, it swaps in an
        /// empty model and clears modelBuilt.
        /// </summary>
        public void InvalidateOldModel() {
            view.StopBuilder();

            lock (buildLocker) {
                modelBuilding = true;
                view.CreateNewModel();
                modelBuilt = false;
                modelBuilding = false;
            }

            // Rebuilds at once only when the host reports this view as selected; otherwise the
            // rebuild waits for OnLoad or PrepareIfNeeded.
            if (isSelectedFunc()) {
                PrepareDataMain();
            }
        }

        public void SetIsSelectedFunc(Func<bool> isSelectedFunc) {
            this.isSelectedFunc = isSelectedFunc;
        }

        public bool IsSelected() {
            return isSelectedFunc();
        }

        /// <summary>
        /// Sets the wait cursor and returns immediately. The worker copies the caller's culture and
        /// UI culture so formatting matches the UI thread, and being a background thread it does
        /// not keep the process alive.
        /// </summary>
        public void PrepareDataMain() {
            view.SetWaitCursor();

            Thread mainThread = new Thread(PrepareDataMainAsynch);
            mainThread.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
            mainThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
            mainThread.IsBackground = true;
            mainThread.Start();
        }

        /// <summary>
        /// Holding buildLocker across BuildModel means a second PrepareDataMain waits behind the
        /// first instead of building at the same time.
        /// </summary>
        void PrepareDataMainAsynch() {
            lock (buildLocker) {
                modelBuilt = false;
                modelBuilding = true;
                view.BuildModel();
                modelBuilt = true;
                modelBuilding = false;
            }

            // Pie chart visibility is recomputed after the build, using the same rule as OnLoad.
            bool pieChartVis = dic != null && dic.Keys.Count != 0;
            view.PieChartVisibility(pieChartVis);
            view.SetProgressBarToMaxValue();

            #region Timer
            // The timer is reused across builds. The Elapsed handler is removed before being added
            // again so each build fires timer_ElapsedOneLastTime only once.
            if (timer == null) {
                timer = new System.Timers.Timer();
            } else {
                timer.Stop();
                timer.Enabled = false;
                timer.Elapsed -= new ElapsedEventHandler(timer_ElapsedOneLastTime);
            }

            timer.Interval = 1000;
            // AutoReset false makes the timer fire a single time, one second after the build ends.
            timer.AutoReset = false;
            timer.Elapsed += new ElapsedEventHandler(timer_ElapsedOneLastTime);
            timer.Enabled = true;
            #endregion

            OnDataIsReady(EventArgs.Empty);
        }

        /// <summary>
        /// Runs on a System.Timers.Timer thread. The null check covers the case where Dispose has
        /// already cleared the timer.
        /// </summary>
        private void timer_ElapsedOneLastTime(object sender, ElapsedEventArgs e) {
            view.ElapsedOneLastTime();

            if (timer != null) {
                timer.Enabled = false;
                timer.Stop();
            }
        }

        #region Event dataIsReady
        protected event EventHandler DataIsReady;

        protected virtual void OnDataIsReady(EventArgs e) {
            EventHandler handler = DataIsReady;
            if (handler != null) {
                handler(this, e);
            }
        }

        void SuggestionTree_DataIsReady(object sender, EventArgs e) {
            view.SuggestionTree_DataIsReady();
        }
        #endregion

        #region select/copy/browse page
        /// <summary>
        /// Re-raises a page selection from the view to outside listeners, keeping the original
        /// sender.
        /// </summary>
        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e) {
            EventHandler<CrawledPageEventArgs> handler = PageNodeSelected;
            if (handler != null) {
                handler(sender, e);
            }
        }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        /// <summary>
        /// Does nothing when no page is selected; otherwise it copies the page's full URI.
        /// </summary>
        public void CopySourceURL() {
            CrawledPage page = view.GetSelectedPage(false);
            if (page == null) { return; }

            Uri fromUri = page.GetPageFullUri();
            view.CopyToClipboard(fromUri.ToString());
        }

        /// <summary>
        /// The handler argument is a window handle that is passed straight to
        /// BrowserLauncher.Start.
        /// </summary>
        public void BrowseSourceURL(IntPtr handler) {
            CrawledPage page = view.GetSelectedPage(false);
            if (page == null) { return; }

            BrowserLauncher.Start(page.GetPageFullUri().ToString(), handler);
        }
        #endregion

        #region select/copy/browse link
        /// <summary>
        /// Copies the selected link's target URL, not its source page; does nothing when no link is
        /// selected.
        /// </summary>
        public void CopyDestinationURL() {
            LinkDescriptor link = view.GetSelectedLink();
            if (link == null) { return; }

            Uri fromUri = link.Url;
            view.CopyToClipboard(fromUri.ToString());
        }

        public void BrowseDestinationURL(IntPtr handler) {
            LinkDescriptor link = view.GetSelectedLink();
            if (link == null) { return; }

            BrowserLauncher.Start(link.Url.ToString(), handler);
        }
        #endregion

        public delegate void OnShowInDelegate(ItemEventArgs<CodeCoord> e);

        /// <summary>
        /// Builds code coordinates from the selected link and hands them to the delegate;
        /// OnShowInCode and OnShowInDom both match its signature.
        /// </summary>
        public void OnShowInSomewhere(OnShowInDelegate onShowInDelegate) {
            CodeCoord cCoord = CodeCoord.GetCodeCoord(view.GetSelectedLink());
            onShowInDelegate(new ItemEventArgs<CodeCoord>(cCoord));
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;

        public virtual void OnShowInCode(ItemEventArgs<CodeCoord> e) {
            if (ShowInCode != null) {
                ShowInCode(this, e);
            }
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        public virtual void OnShowInDom(ItemEventArgs<CodeCoord> e) {
            if (ShowInDom != null) {
                ShowInDom(this, e);
            }
        }

        public CrawledPage GetSelectedPage() {
            return view.GetSelectedPage(true);
        }

        /// <summary>
        /// The cast requires the view object to implement IView as well as
        /// ISuggestionTreeLinksView.
        /// </summary>
        public IView View {
            get { return (IView)view; }
        }
    }
}
