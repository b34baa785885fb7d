using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider
{
    /// <summary>
    /// The robots.txt files of a crawl, fetched once per host (scheme and authority) the first
    /// time the crawl asks about one of its URLs.
    /// </summary>
    public class RobotsTxtBag
    {
        private readonly string domain;
        private readonly CrawlingSessionParameters parameters;
        private readonly HttpFetcher fetcher;
        private readonly Dictionary<string, RobotsTxtFile> files = new Dictionary<string, RobotsTxtFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// domain is the site's registered domain (null when the crawl has no start URL): a
        /// robots.txt redirecting out of it is redirected "cross". The bag asks nothing of
        /// paramsToSkip: the crawler leaves those query parameters out of the URLs it asks about.
        /// </summary>
        public RobotsTxtBag(string domain, CrawlingSessionParameters parameters, string[] paramsToSkip)
        {
            this.domain = domain;
            this.parameters = parameters;
            fetcher = new HttpFetcher(parameters);
        }

        public event EventHandler<ItemEventArgs<IRobotsTxt>> RobotsTxtFetched;

        /// <summary>
        /// The robots.txt file of the URL's host. When this call fetched it, fetched holds the
        /// responses it took (the redirects first), else nothing.
        /// </summary>
        internal RobotsTxtFile GetRobotsTxt(Uri uri, List<CrawledPage> fetched)
        {
            string leftPart = uri.GetLeftPart(UriPartial.Authority);
            RobotsTxtFile file;
            lock (files)
            {
                if (files.TryGetValue(leftPart, out file))
                {
                    return file;
                }
                file = Fetch(new Uri(leftPart + "/robots.txt"), fetched);
                files[leftPart] = file;
            }
            RobotsTxtFetched?.Invoke(this, new ItemEventArgs<IRobotsTxt>(file));
            return file;
        }

        /// <summary>
        /// Follows up to 5 redirects; one to the root "/" (when TreatRobotsTxtRed2RootAs404) or out
        /// of the domain (when TreatRobotsTxtRedCrossAs404) gives full access, as a 404 would.
        /// </summary>
        private RobotsTxtFile Fetch(Uri robotsUri, List<CrawledPage> fetched)
        {
            var file = new RobotsTxtFile(parameters.BotIdentifier ?? BotIdentifier.Pigafetta);
            Uri current = robotsUri;
            bool fullAccess = false;
            CrawledPage page = null;
            for (int hop = 0; ; hop++)
            {
                page = fetcher.Fetch(current, page);
                page.PageType = EnumPageType.Robots;
                fetched.Add(page);
                int code = (int)page.StatusCode;
                Uri target;
                if (code < 300 || code >= 400 || hop == 5 || page.Location == null || !Uri.TryCreate(current, page.Location, out target))
                {
                    break;
                }
                if ((parameters.TreatRobotsTxtRed2RootAs404 && target.AbsolutePath == "/")
                    || (parameters.TreatRobotsTxtRedCrossAs404 && !UrlUtils.IsInDomain(target.Host, domain ?? robotsUri.Host)))
                {
                    fullAccess = true;
                    break;
                }
                current = target;
            }
            file.Load(page, parameters.TreatRobotsTxt4xxAs404);
            if (fullAccess)
            {
                file.FullAccess = true;
            }
            return file;
        }
    }
}
