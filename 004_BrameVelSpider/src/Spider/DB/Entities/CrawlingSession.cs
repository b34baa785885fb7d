using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// One crawl of a site: the options it ran with, when and how it ended, and its pages. The
    /// fields a view shows raise PropertyChanged when set.
    /// </summary>
    public class CrawlingSession : INotifyPropertyChanged
    {
        private int id;
        private string sessionName;
        private string baseUri;
        private DateTime startDate;
        private int fetchedUrls;

        public CrawlingSession()
        {
            Pages = new List<CrawledPage>();
        }

        /// <summary>
        /// Given by the storage when the session is first stored; 0 before.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { Set(ref id, value); }
        }

        public string SessionName
        {
            get { return sessionName; }
            set { Set(ref sessionName, value); }
        }

        public EnumCrawlType CrawlType { get; set; }

        public string BaseUri
        {
            get { return baseUri; }
            set { Set(ref baseUri, value); }
        }

        public string Domain { get; set; }

        public string DomainLinkedTo { get; set; }

        public DateTime StartDate
        {
            get { return startDate; }
            set { Set(ref startDate, value); }
        }

        public DateTime EndDate { get; set; }

        public bool StillRunning { get; set; }

        public CompletionReason CompletionReason { get; set; }

        public int FetchedUrls
        {
            get { return fetchedUrls; }
            set { Set(ref fetchedUrls, value); }
        }

        #region Crawl options

        public string UserAgent { get; set; }

        public string AcceptLanguage { get; set; }

        public int MaxThreads { get; set; }

        public int MaximumCrawlDepth { get; set; }

        public int MaximumNumberOfUrls { get; set; }

        public int MaximumDownloadSizePerUrl { get; set; }

        public int MaximumNumberOfRedirectsToFollow { get; set; }

        public bool OverrideCrawlDelay { get; set; }

        public double ForcedCrawlDelay { get; set; }

        public bool UseCompression { get; set; }

        public bool UseCookies { get; set; }

        public bool AddReferrer { get; set; }

        public bool DownloadNonOKContent { get; set; }

        public bool CaseSensitive { get; set; }

        public bool SkipSubDomains { get; set; }

        public bool NavigateWithinStartFolder { get; set; }

        public bool CrossProtocol { get; set; }

        public bool IgnoreDisallow { get; set; }

        public bool IgnoreMetaNoFollow { get; set; }

        public bool IgnoreRelNoFollow { get; set; }

        /// <summary>
        /// The additional disallowed paths, one per line.
        /// </summary>
        public string SpiderTrapPath { get; set; }

        public bool TreatRobotsTxt4xxAs404 { get; set; }

        public bool TreatRobotsTxtRed2RootAs404 { get; set; }

        public bool TreatRobotsTxtRedCrossAs404 { get; set; }

        public HttpAuthenticationUsage AuthenticationUsage { get; set; }

        public bool? UseBasicAuth { get; set; }

        public bool? UseDigestAuth { get; set; }

        public bool? UseNegotiate { get; set; }

        public bool CrawlImages { get; set; }

        public bool StoreImages { get; set; }

        #endregion

        /// <summary>
        /// The pages fetched, robots.txt files included (PageType Robots); they load with the session.
        /// </summary>
        public List<CrawledPage> Pages { get; set; }

        public bool CrawlSubDomains
        {
            get { return !SkipSubDomains; }
        }

        /// <summary>
        /// Null while the session runs or when it has no end date.
        /// </summary>
        public TimeSpan? CrawlDuration
        {
            get { return StillRunning || EndDate < StartDate ? (TimeSpan?)null : EndDate - StartDate; }
        }

        /// <summary>
        /// True while the storage writes the session.
        /// </summary>
        [XmlIgnore]
        public bool BeingSaved { get; internal set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Adds a page to the session and points it at the session.
        /// </summary>
        public void AddPage(CrawledPage page)
        {
            page.Session = this;
            lock (Pages)
            {
                Pages.Add(page);
            }
        }
    }
}
