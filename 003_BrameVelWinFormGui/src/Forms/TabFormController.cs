using SynchronizationContextTrait = BrameVel.EtoFormGui.SafeEtoGui;
using System;
using BrameVel.Spider;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Serialization;
using System.Resources;
using BrameVel.Spider.DB;
using System.Threading;
using BrameVel.Spider.DB.CrawlRuntimeAlgo;
using System.Web;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.DB.Entities;
using WeifenLuo.WinFormsUI.Docking;
using TabControl = System.Windows.Forms.TabControl;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Controller for TabForm.
    /// </summary>
    public class TabFormController : IController, IDataProcessor, IDisposableForm
    {
        #region Private fields

        /// <summary>
        /// The view.
        /// </summary>
        private ITabFormView view;

        /// <summary>
        /// The timer hosting the load progress.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// The progress ticks; used for computing the ongoing percentage.
        /// </summary>
        private int ticks;

        private SplitProgressController pbLoad;

        /// <summary>
        /// Used for UI calls from another thread (to set controls properties, for example)
        /// </summary>
        private SynchronizationContext synchronizationContext;

        /// <summary>
        /// Determines whether the data loading process is on.
        /// </summary>
        private bool loadingData = false;

        /// <summary>
        /// Determines whether this controller has been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Thread ID
        /// </summary>
        private int threadId;

        /// <summary>
        /// The last progress percentage reported while loading from DB (0-100).
        /// </summary>
        private int lastPercentage100;

        #endregion

        /// <summary>
        /// Gets the synchronization context.
        /// </summary>
        /// <value>The synchronization context.</value>
        protected SynchronizationContext SynchronizationContext
        {
            get { return synchronizationContext; }
        }

        /// <summary>
        /// Determines whether the tab pages loading task is in progress.
        /// </summary>
        public bool LoadingData
        {
            get { return loadingData; }
        }

        /// <summary>
        /// Tab form controller constructor.
        /// </summary>
        /// <param name="view">The view of the tab form.</param>
        public TabFormController(Object view)
        {
            // Any other object leaves both view and pbLoad null, and later members dereference
            // both.
            if (view is ITabFormView)
            {
                this.view = (ITabFormView)view;

                // Moved here from BeginInvoke for fixing isssue With Load Progress Bar,
                // so we have this item created now
                ISplitProgressView splitProgressView = this.view.GetTextProgressBarView();

                // If the view has no progress view, this falls back to a detached controller, so
                // pbLoad is never null once view is set. Several paths below use pbLoad without
                // checking it.
                pbLoad = (splitProgressView != null ? splitProgressView.Controller : new SplitProgressController(null));
            }

            // This captures the constructing thread's context, normally the UI thread. The base
            // SynchronizationContext queues Post to the thread pool, so with that fallback, posted
            // UI work would not run on a UI thread.
            synchronizationContext = SynchronizationContext.Current;
            if (synchronizationContext == null)
            {
                synchronizationContext = new SynchronizationContext();
            }

            //PI mecanism: DataIsReady is an invisible PI; 
            //no need really to "Raise" it except from where any data processing ends
            DataIsReady += new EventHandler(TabForm_DataIsReady);

            //subscribe to the global language switch event
            TheApp.Instance.LanguageChanged += new EventHandler(Instance_LanguageChanged);
        }

        /// <summary>
        /// Called after the view is Loaded.
        /// </summary>
        public void OnLoad()
        {
            //we know the data loads asynchronically from the time we create this object
            //let's stick to that instead of checking the control algos state
            if (DataLoadsAsynchronically)
                PrepareDataMain();
        }

        /// <summary>
        /// Performs custom tasks when tab form closing.
        /// </summary>
        public void Dispose(bool disposing)
        {
            // Dispose is idempotent: after the first call, later calls return here without
            // touching the timer or the language subscription again.
            if (disposed)
                return;
            if (disposing)
            {
                // TheApp.Instance is global and holds this handler, so without this line the
                // controller stays reachable after its form closes. A new delegate instance still
                // removes the old one because delegates compare by target and method.
                TheApp.Instance.LanguageChanged -= new EventHandler(Instance_LanguageChanged);

                if (timer != null)
                {
                    timer.Stop();
                    timer.Enabled = false;
                    timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Elapsed);

                    timer.Dispose();
                    timer = null;
                }
            }
            disposed = true;
        }

        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            RefreshLocalizedContent();
        }

        protected virtual void RefreshLocalizedContent()
        {
            if (view != null)
            {
                view.RefreshLocalizedContent();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data preparation task will be
        /// triggered asynchronically or not.
        /// </summary>
        /// <remarks>
        /// If <b>not</b>, the data should be already obtained from outside when
        /// assigned.
        /// </remarks>
        /// <value>A value indicating whether the data preparation task will be
        /// triggered asynchronically or not.</value>
        public bool DataLoadsAsynchronically { get; set; }

        /// <summary>
        /// Prepares the data for using (including making the splitter progress visible)
        /// </summary>
        public void PrepareDataMain()
        {
            // The wait cursor is reset either in the DataIsReady callback or when the progress bar
            // is hidden.
            view.SetWaitCursor();

            // The thread was introduced for better display of the load progress
            Thread tab = new Thread(new ThreadStart(PrepareDataMainAsynch));
            // A new thread does not take the creating thread's culture, so resource strings read
            // during PrepareData would otherwise use the process default.
            tab.CurrentCulture = CultureInfo.CurrentCulture;
            tab.CurrentUICulture = CultureInfo.CurrentUICulture;
            // Background, so a load still running does not keep the process alive after the UI
            // exits.
            tab.IsBackground = true;
            tab.Start();
        }

        private void PrepareDataMainAsynch()
        {
            // DataIsReady is raised only when PrepareData finishes. A ComputeReportException hides
            // the progress and stops the sequence here.
            loadingData = true;
            try
            {
                PrepareData();
            }
            catch (BrameVel.Spider.Exceptions.ComputeReportException crEx)
            {
                TheApp.Instance.CommonUIHelper.ShowExceptionBox(this, crEx);
                HideProgressBar();
                return;
            }
            loadingData = false;

            // Now build up the tabs.
            OnDataIsReady(EventArgs.Empty);
        }

        /// <summary>
        /// Handles timer elapsed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A System.Timers.Timer can still raise Elapsed after Stop, because callbacks are
            // queued on the thread pool. A disabled or released timer is ignored.
            if (timer == null || timer != null && !timer.Enabled)
                return;

            // Elapsed runs on a pool thread, so ticks and pbLoad are touched only inside the
            // posted callback.
            SynchronizationContextTrait.SafePost(synchronizationContext,
                (obj) =>
                {
                    if (pbLoad == null || ! view.IsFormHandleCreated || pbLoad.IsFormDisposed)
                        return;

                    ++ticks;
                    int maxValue = pbLoad.GetMaximum();
                    double targetPercent = GetProgressValue(ticks, maxValue);
                    // The curve never pushes the bar to 100% by itself. Completion is set
                    // explicitly once loading ends.
                    if (targetPercent < 1)
                    {
                        int actualPercent = (int)Math.Floor(pbLoad.Percentage * 100.0);
                        // we should move forward (higher percentages)!
                        if ((int)Math.Floor(targetPercent * 100.0) > actualPercent)
                        {
                            pbLoad.Percentage = targetPercent;
                        }
                    }
                },
                null);
        }

        /// <summary>
        /// Gets a progress value, according to the number of ticks and a maximum value.
        /// </summary>
        /// <param name="ticks">the number of ticks elapsed, according to an interval</param>
        /// <param name="max">The maximum value of the progress.</param>
        /// <returns></returns>
        private double GetProgressValue(int ticks, int max)
        {
            // Asymptotic curve 1 - 0.9^ticks: 1 tick gives 0.10, 10 ticks give 0.651, 22 ticks
            // give 0.902. At 100 ms per tick that is about 65% after 1 s and 90% after 2.2 s.
            double value = 1.0 - Math.Pow(0.9, ticks);
            return value;
        }

        /// <summary>
        /// Raised once, 1 s after the final 100% is shown, so the full bar stays visible briefly
        /// before it disappears.
        /// </summary>
        private void timer_ElapsedOneLastTime(object sender, System.Timers.ElapsedEventArgs e)
        {
            HideProgressBar();
        }

        /// <summary>
        /// Hides the progress GUI (bar and label)
        /// </summary>
        private void HideProgressBar()
        {
            if (pbLoad != null && !pbLoad.IsFormDisposed)
            {
                SynchronizationContextTrait.SafePost(synchronizationContext,
                    (obj) =>
                    {
                        // The form may have closed between posting and running, so the view state
                        // is checked again on the UI side.
                        if (!view.IsSplitProgressCreated || !view.IsFormHandleCreated || view.IsSplitProgressDisposed)
                            return;

                        view.SetSplitterVisible(false);

                        view.SetDefaultCursor();

                        view.ProgressBarGone();
                    },
                    null);
            }

            // Unlike the UI part, the timer is released on the calling thread. That can be the
            // timer's own Elapsed thread, through timer_ElapsedOneLastTime.
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Stop();
                timer.Close();
                timer.Dispose();
                timer = null;
            }
        }
        
        /// <summary>
        /// Performs tasks when the connected to the tabPage form closes 
        /// (on tab form close).
        /// </summary>
        public void OnClosed()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Close();
                timer.Dispose();
                timer = null;
            }
        }

        #region Data management and World report preparation

        /// <summary>
        /// Occurs when the data was processed and displaying should occur.
        /// </summary>
        /// <param name="sender">the object calling</param>
        /// <param name="e">event arguments</param>
        private void TabForm_DataIsReady(object sender, EventArgs e)
        {
            // DataIsReady is raised on the loading thread, so the whole UI build is posted to the
            // view's captured context.
            SynchronizationContextTrait.SafePost(view.UIContext,
                (obj) =>
                {
                    OnDataLoadingInUI(EventArgs.Empty);

                    if (!DontUseLoadProgress)
                    {
                        pbLoad.ActionText = BrameVel.WinFormGui.Resources.Strings.TabFormDataDisplayingInUI;
                        pbLoad.ShowDecimalValues = true;

                        view.SetSplitterVisible(true);

                        double interval = 100.0;
                        timer = new System.Timers.Timer();
                        timer.Interval = interval;
                        timer.AutoReset = true;
                        timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
                        // Resetting ticks restarts the 1 - 0.9^ticks curve from 0 for this phase.
                        ticks = 0;
                        pbLoad.Percentage = 0.0;
                        if (!timer.Enabled)
                            timer.Start();
                    }

                    try
                    {
                        LoadUIOnDataReady();
                    }
                    catch (BrameVel.Spider.Exceptions.NullCrawlingSessionExtractedException crEx)
                    {
                        TheApp.Instance.CommonUIHelper.ShowExceptionBox(TheApp.Instance.CommonUIHelper.MainForm, crEx);
                    }

                    OnDataLoadedInUI(EventArgs.Empty);
                    view.SetDefaultCursor();

                    // This reuses the timer as a one-shot: the progress handler is detached first,
                    // so only timer_ElapsedOneLastTime fires, 1 s after the bar is set to 100%.
                    if (timer != null)
                    {
                        timer.Stop();
                        timer.Enabled = false;
                        timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Elapsed);
                        pbLoad.Percentage = 1.0;
                        timer.Interval = 1000.0;
                        timer.AutoReset = false;
                        timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_ElapsedOneLastTime);
                        timer.Enabled = true;
                    }
                },
                null);
        }

        /// <summary>
        /// actual data processing
        /// </summary>
        protected virtual void PrepareData()
        {
        }

        /// <summary>
        /// prepare GUI controls on data ready
        /// </summary>
        protected virtual void LoadUIOnDataReady()
        {
        }

        #endregion        

        /// <summary>
        /// Sets the starting data for the report
        /// </summary>
        /// <param name="data">The data to set.</param>
        /// <remarks>Derived classes must overtrid this method for custom behavior!</remarks>
        public virtual void SetStartingData(object data)
        {
        }

        public virtual void SetSpecializedLocalText()
        {
        }

        #region Load from db data (session data extraction).
        
        /// <summary>
        /// Loads the session pages from DB.
        /// </summary>
        /// <returns>The extracted session data.</returns>
        protected virtual SessionData LoadSessionPagesFromDB(CrawlingSession crawlSession)
        {
            pbLoad.ActionText = BrameVel.WinFormGui.Resources.Strings.TabFormReadingDataFromDB;
            // The DB phase shows whole percentages. The UI and processing phases switch decimals
            // back on.
            pbLoad.ShowDecimalValues = false;
            view.SetSplitterVisible(true);

            OnDataLoadingFromDB(EventArgs.Empty);

            SessionData pages;

            try
            {
                // CrawledPage.ProgNrCreated is a static event, so every concurrent load raises it.
                // Progress is accepted only from the thread doing this load.
                threadId = Thread.CurrentThread.ManagedThreadId;
                // ComputeProgress will be never shown due to the little time it takes for the data
                // to load.
                CrawledPage.ProgNrCreated += new EventHandler<ItemEventArgs<ProgressiveDescriptor>>(CrawledPage_ProgNrCreated);

                // The finally below removes the static subscription even if this throws. Otherwise
                // the static event would keep this controller alive.
                pages = TheApp.Instance.SessionDataPool.GetSessionPages(crawlSession, view);
            }
            finally
            {
                CrawledPage.ProgNrCreated -= new EventHandler<ItemEventArgs<ProgressiveDescriptor>>(CrawledPage_ProgNrCreated);
            }

            view.SetSplitterVisible(false);
            
            OnDataLoadedFromDB(EventArgs.Empty);
            OnSessionDataComputed(new ItemEventArgs<SessionData>(pages));

            // If a timer is already running, the curve and the bar restart from zero for the phase
            // that follows.
            if (timer != null)
            {
                ticks = 0;
                SynchronizationContextTrait.SafePost(synchronizationContext,
                    (obj) =>
                    {
                        if (pbLoad == null || !view.IsFormHandleCreated || pbLoad.IsFormDisposed)
                            return;
                        pbLoad.Percentage = 0.0;
                    },
                    null);
            }

            return pages;
        }
              
        #region DataProcessingPercentage handling

        /// <summary>
        /// Handles the creation of row number into the progressive descriptor
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="BrameVel.Spider.ItemEventArgs<BrameVel.Spider.DB.Entities.ProgressiveDescriptor>"/> instance containing the event data.</param>
        private void CrawledPage_ProgNrCreated(Object sender, ItemEventArgs<ProgressiveDescriptor> e)
        {
            // Events raised for other threads' loads are ignored.
            if (threadId != e.Item.ThreadID)
                return;

            double perc = e.Item.Percentage;
            // Progress is truncated to whole percents, for example 0.374 becomes 37. A post
            // happens only when that number rises, so at most about 100 posts per load.
            int percAbs = (int)(perc * 100.0);
            bool proceed = (percAbs > lastPercentage100);
            if (proceed)
            {
                lastPercentage100 = percAbs;
            }
            
            if (!proceed)
                return;

            SynchronizationContextTrait.SafePost(synchronizationContext,
                (obj) =>
                {
                    if (pbLoad == null || !view.IsFormHandleCreated || pbLoad.IsFormDisposed)
                        return;
                    // Values above 1.0 are not shown, although lastPercentage100 has already
                    // advanced.
                    if (perc <= 1.0)
                    {
                        pbLoad.Percentage = perc;
                    }
                },
                null);
        }

        #endregion

        /// <summary>
        /// Occurs when the data loading process from DB has started.
        /// </summary>
        public event EventHandler DataLoadingFromDB;
        /// <summary>
        /// Raises the <see cref="E:DataLoadingFromDB"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataLoadingFromDB(EventArgs e)
        {
            if (DataLoadingFromDB != null)
                DataLoadingFromDB(this, e);
        }

        /// <summary>
        /// Occurs when the data loading process from DB has finished.
        /// </summary>
        public event EventHandler DataLoadedFromDB;
        /// <summary>
        /// Raises the <see cref="E:DataLoadedFromDB"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataLoadedFromDB(EventArgs e)
        {
            if (DataLoadedFromDB != null)
                DataLoadedFromDB(this, e);
        }

        #endregion

        #region Processing Computed Events

        /// <summary>
        /// When true, the timer curve is switched off during processing and the bar follows
        /// Processing_PercentageChanged only.
        /// </summary>
        protected bool UseComputedProcessingEvents { get; set; }

        /// <summary>
        /// Occurs when the processing of computed/raw data started.
        /// </summary>
        public event EventHandler DataProcessing;
        /// <summary>
        /// Raises the <see cref="E:DataProcessing"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataProcessing(EventArgs e)
        {
            if (timer != null)
            {
                ticks = 0;
                // A disabled timer is also skipped by timer_Elapsed, so only one progress source
                // drives the bar.
                timer.Enabled = !UseComputedProcessingEvents;
            }

            SynchronizationContextTrait.SafePost(synchronizationContext,
                (obj) =>
                {
                    if (pbLoad == null || !view.IsFormHandleCreated || pbLoad.IsFormDisposed 
                        || !view.IsSplitProgressCreated || view.IsSplitProgressDisposed)
                        return;

                    // The stop button is shown only when this controller can be stopped.
                    // OnDataProcessed hides it again.
                    view.IsSplitProgressPanel2Collapsed = !CanStopProcessing;
                    pbLoad.ActionText = BrameVel.WinFormGui.Resources.Strings.TabFormDataProcessing;
                    pbLoad.ShowDecimalValues = true;
                    view.SetSplitterVisible(true);
                    pbLoad.Percentage = 0.0;
                },
                null);

            if (DataProcessing != null)
                DataProcessing(this, e);
        }

        /// <summary>
        /// Occurs when the processing of computed/raw data finished.
        /// </summary>
        public event EventHandler DataProcessed;
        /// <summary>
        /// Raises the <see cref="E:DataProcessed"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataProcessed(EventArgs e)
        {
            SynchronizationContextTrait.SafePost(synchronizationContext,
                (obj) =>
                {
                    if (pbLoad == null || !view.IsFormHandleCreated || pbLoad.IsFormDisposed)
                        return;
                    pbLoad.Percentage = 1.0;
                    view.IsSplitProgressPanel2Collapsed = true;
                },
                null);

            if (DataProcessed != null)
                DataProcessed(this, e);
        }

        #endregion

        #region Aggregated processing management (complete processing task)

        /// <summary>
        /// Occurs when data loading in UI thread has started.
        /// </summary>
        public event EventHandler DataLoadingInUI;
        /// <summary>
        /// Raises the <see cref="E:DataLoadingInUI"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataLoadingInUI(EventArgs e)
        {
            if (DataLoadingInUI != null)
                DataLoadingInUI(this, e);
        }

        /// <summary>
        /// Occurs when data loading in UI thread has finished.
        /// </summary>
        public event EventHandler DataLoadedInUI;
        /// <summary>
        /// Raises the <see cref="E:DataLoadedInUI"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataLoadedInUI(EventArgs e)
        {
            if (DataLoadedInUI != null)
                DataLoadedInUI(this, e);
        }

        /// <summary>
        /// Occurs when data is processed and loaded in UI thread.
        /// </summary>
        public event EventHandler DataIsReady;
        /// <summary>
        /// Raises the <see cref="E:DataIsReady"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataIsReady(EventArgs e)
        {
            // Runs on the thread that raises it. TabForm_DataIsReady was subscribed in the
            // constructor, so it runs before handlers added later.
            if (DataIsReady != null)
                DataIsReady(this, e);
        }

        /// <summary>
        /// Handles the processed progress stopped request event.
        /// </summary>
        protected event EventHandler ProcessingStopped;
        /// <summary>
        /// Called when tab form received a stop processing request.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public virtual void OnProcessingStopped(EventArgs e)
        {
            if (ProcessingStopped != null)
                ProcessingStopped(this, e);
        }

        /// <summary>
        /// Occurs when a request to compute session data was given.
        /// </summary>
        public event EventHandler<ItemEventArgs<SessionData>> SessionDataComputed;
        /// <summary>
        /// Raises the <see cref="E:SessionDataComputed"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Spider.ItemEventArgs&lt;Spider.DB.SessionData&gt;"/> instance containing the event data.</param>
        public virtual void OnSessionDataComputed(ItemEventArgs<SessionData> e)
        {
            if (SessionDataComputed != null)
                SessionDataComputed(this, e);
        }

        /// <summary>
        /// Handles the percentage change of a processing task, updating the load progress.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The progression event data.</param>
        protected virtual void Processing_PercentageChanged(object sender, BrameVel.BL.ProgressionEventArgs e)
        {
            SynchronizationContextTrait.SafePost(synchronizationContext,
                (obj) =>
                {
                    if (pbLoad == null || !view.IsFormHandleCreated || pbLoad.IsFormDisposed)
                        return;
                    pbLoad.Percentage = e.Percentage;
                },
                null);
        }

        #endregion                

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the load progress should not be shown.
        /// </summary>
        public bool DontUseLoadProgress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be stopped during processing process.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can be stopped; otherwise, <c>false</c>.
        /// </value>
        public bool CanStopProcessing
        {
            get;
            set;
        }

        /// <summary>
        /// This cast assumes the object passed to the constructor also implements IView.
        /// </summary>
        public IView View
        {
            get { return (IView)view; }
        }

        #endregion
    }
}
