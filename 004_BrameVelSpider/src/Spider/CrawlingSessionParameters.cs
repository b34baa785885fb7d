using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider
{
    /// <summary>
    /// What a crawl is asked to do: where it starts (the start URL, the XML sitemap's URL for a
    /// Sitemap crawl, or the List of URLs for a Custom one) and the options it runs with. A new
    /// instance holds the crawl dialog's defaults.
    /// </summary>
    public class CrawlingSessionParameters
    {
        public CrawlingSessionParameters()
        {
            BotIdentifier = BotIdentifier.Pigafetta;
            MaxThreads = 1;
            MaximumCrawlDepth = 5;
            MaximumNumberOfUrls = 500;
            MaximumDownloadSizePerUrl = 200;
            MaximumNumberOfRedirectsToFollow = 5;
            CrossProtocol = true;
            CrawlImages = true;
            UseCompression = true;
            UseCookies = true;
            AddReferrer = true;
            DownloadNonOKContent = true;
            CaseSensitive = true;
            TreatRobotsTxtRedCrossAs404 = true;
        }

        public EnumCrawlType CrawlType { get; set; }

        public Uri BaseUri { get; set; }

        public List<Uri> List { get; set; }

        public Uri DomainLinkedTo { get; set; }

        public string SessionName { get; set; }

        public BotIdentifier BotIdentifier { get; set; }

        public string UserAgent
        {
            get { return (BotIdentifier ?? BotIdentifier.Pigafetta).UserAgent; }
        }

        public string AcceptLanguage { get; set; }

        public int MaxThreads { get; set; }

        public int MaximumCrawlDepth { get; set; }

        public int MaximumNumberOfUrls { get; set; }

        /// <summary>
        /// In kilobytes.
        /// </summary>
        public int MaximumDownloadSizePerUrl { get; set; }

        public int MaximumNumberOfRedirectsToFollow { get; set; }

        public bool OverrideCrawlDelay { get; set; }

        /// <summary>
        /// In seconds, used in place of robots.txt's Crawl-delay when OverrideCrawlDelay is set.
        /// </summary>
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
        /// Paths the crawl treats as disallowed besides robots.txt's, in robots.txt syntax.
        /// </summary>
        public string[] AdditionalDisallowPaths { get; set; }

        public bool TreatRobotsTxt4xxAs404 { get; set; }

        public bool TreatRobotsTxtRed2RootAs404 { get; set; }

        public bool TreatRobotsTxtRedCrossAs404 { get; set; }

        public HttpAuthenticationUsage AuthenticationUsage { get; set; }

        public bool? UseBasicAuth { get; set; }

        public bool? UseDigestAuth { get; set; }

        public bool? UseNegotiate { get; set; }

        public CredentialCache CredentialCache { get; set; }

        /// <summary>
        /// Null for a direct connection.
        /// </summary>
        public IWebProxy Proxy { get; set; }

        public bool CrawlImages { get; set; }

        public bool StoreImages { get; set; }

        /// <summary>
        /// The defaults, starting from baseUri.
        /// </summary>
        public static CrawlingSessionParameters CreateGeneric(Uri baseUri)
        {
            return new CrawlingSessionParameters { BaseUri = baseUri };
        }

        /// <summary>
        /// The settings a session was crawled with, to crawl it again. Credentials and proxy are
        /// not stored with a session, so they are not set.
        /// </summary>
        public static CrawlingSessionParameters CreateFromCrawlSession(CrawlingSession session)
        {
            return new CrawlingSessionParameters
            {
                CrawlType = session.CrawlType,
                BaseUri = string.IsNullOrEmpty(session.BaseUri) ? null : new Uri(session.BaseUri),
                DomainLinkedTo = string.IsNullOrEmpty(session.DomainLinkedTo) ? null : new Uri(session.DomainLinkedTo),
                SessionName = session.SessionName,
                BotIdentifier = string.IsNullOrEmpty(session.UserAgent) ? BotIdentifier.Pigafetta : BotIdentifierFromUserAgent(session.UserAgent),
                AcceptLanguage = session.AcceptLanguage,
                MaxThreads = session.MaxThreads,
                MaximumCrawlDepth = session.MaximumCrawlDepth,
                MaximumNumberOfUrls = session.MaximumNumberOfUrls,
                MaximumDownloadSizePerUrl = session.MaximumDownloadSizePerUrl,
                MaximumNumberOfRedirectsToFollow = session.MaximumNumberOfRedirectsToFollow,
                OverrideCrawlDelay = session.OverrideCrawlDelay,
                ForcedCrawlDelay = session.ForcedCrawlDelay,
                UseCompression = session.UseCompression,
                UseCookies = session.UseCookies,
                AddReferrer = session.AddReferrer,
                DownloadNonOKContent = session.DownloadNonOKContent,
                CaseSensitive = session.CaseSensitive,
                SkipSubDomains = session.SkipSubDomains,
                NavigateWithinStartFolder = session.NavigateWithinStartFolder,
                CrossProtocol = session.CrossProtocol,
                IgnoreDisallow = session.IgnoreDisallow,
                IgnoreMetaNoFollow = session.IgnoreMetaNoFollow,
                IgnoreRelNoFollow = session.IgnoreRelNoFollow,
                AdditionalDisallowPaths = GetAdditionalDisallowPaths(session.SpiderTrapPath),
                TreatRobotsTxt4xxAs404 = session.TreatRobotsTxt4xxAs404,
                TreatRobotsTxtRed2RootAs404 = session.TreatRobotsTxtRed2RootAs404,
                TreatRobotsTxtRedCrossAs404 = session.TreatRobotsTxtRedCrossAs404,
                AuthenticationUsage = session.AuthenticationUsage,
                UseBasicAuth = session.UseBasicAuth,
                UseDigestAuth = session.UseDigestAuth,
                UseNegotiate = session.UseNegotiate,
                CrawlImages = session.CrawlImages,
                StoreImages = session.StoreImages
            };
        }

        /// <summary>
        /// The known bot sending that User-Agent, or one addressed by its first product token.
        /// </summary>
        public static BotIdentifier BotIdentifierFromUserAgent(string userAgent)
        {
            return BotIdentifier.KnownBots.Find(b => b.UserAgent == userAgent)
                ?? new BotIdentifier(userAgent, userAgent.Split('/', ' ')[0], userAgent);
        }

        /// <summary>
        /// The paths of a text with one per line, blank lines left out.
        /// </summary>
        public static string[] GetAdditionalDisallowPaths(string text)
        {
            return (text ?? string.Empty).Split('\r', '\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        public static string GetAdditionalDisallowPathsMultiLine(string[] paths)
        {
            return paths == null ? string.Empty : string.Join(Environment.NewLine, paths);
        }
    }
}
