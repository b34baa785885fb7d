using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// What the HTML, performance and analytics suggestion tabs share: the stored session they
    /// analyse, its counts, their reports, and the events their tool windows listen to.
    /// </summary>
    public abstract class SuggestionsTabController<TSuggEnum> : TabFormController
    {
        private readonly object tabView;
        protected CrawlingSession crawlSession;
        protected int totItems;
        protected int totHttpRequests;

        protected SuggestionsTabController(object view)
            : base(view)
        {
            tabView = view;
        }

        public List<RepDescr<TSuggEnum>> Reports { get; } = new List<RepDescr<TSuggEnum>>();

        public CrawlingSession CrawlSession
        {
            get { return crawlSession; }
        }

        /// <summary>
        /// The tab reads a stored session; no crawl runs in it.
        /// </summary>
        public ISiteCrawler Crawler
        {
            get { return null; }
        }

        public event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;

        public event EventHandler<CrawlCountsEventArgs> CountsComputed;

        public event EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> HistographSourceChanged;

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        public bool ShouldIBeActivated(object parameter)
        {
            return crawlSession == parameter;
        }

        public override void SetStartingData(object data)
        {
            crawlSession = (CrawlingSession)data;
            base.SetStartingData(data);
        }

        /// <summary>
        /// The session's pages the edition lets the tab see, counted with their requests.
        /// </summary>
        protected ICollection<CrawledPage> LoadPages()
        {
            var sessionData = LoadSessionPagesFromDB(crawlSession);
            totItems = sessionData.EditionFilteredPagesList.Count;
            totHttpRequests = sessionData.TotHttpRequests;
            return sessionData.EditionFilteredPagesList;
        }

        /// <summary>
        /// Runs the analysis between the processing events; a failure is reported with the session.
        /// </summary>
        protected void Compute(Action compute)
        {
            UseComputedProcessingEvents = true;
            try
            {
                OnDataProcessing(EventArgs.Empty);
                compute();
            }
            catch (Exception ex)
            {
                throw new ComputeReportException(ex) { BaseUri = crawlSession.BaseUri, TotPages = totItems };
            }
            finally
            {
                OnDataProcessed(EventArgs.Empty);
            }
        }

        protected void OnCountsComputed(CrawlCountsEventArgs e)
        {
            CountsComputed?.Invoke(this, e);
        }

        public void OnHistographSourceChanged(object sender, ItemEventArgs<HistoBucketCollection<CrawledPage>> e)
        {
            HistographSourceChanged?.Invoke(sender, e);
        }

        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            PageNodeSelected?.Invoke(sender, e);
        }

        /// <summary>
        /// The reports have no page tree to select in.
        /// </summary>
        public void SelectNode(CrawledPage page)
        {
        }

        public void SelectNode(Uri uri)
        {
        }

        public void CloseForm()
        {
            ((ICloseView)tabView).CloseForm();
            ((ICloseView)tabView).DisposeForm();
            ForgetView();
            Dispose(true);
        }

        /// <summary>
        /// Drops the view once closed, so late results find no view to fill.
        /// </summary>
        protected abstract void ForgetView();

        public void OnFormClosed()
        {
        }
    }
}
