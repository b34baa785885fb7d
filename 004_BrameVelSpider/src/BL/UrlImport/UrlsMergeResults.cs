using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Links;

namespace BrameVel.BL.UrlImport
{
    /// <summary>
    /// A URL list after an import was added to it: the URLs, their hosts and domains with how many
    /// URLs each has, and how many imported URLs were already there.
    /// </summary>
    public class UrlsMergeResults
    {
        public List<UrlDescriptor> MergedList { get; private set; }

        public IEnumerable<NameCounter> HostsList { get; private set; }

        public IEnumerable<NameCounter> DomainsList { get; private set; }

        public int DuplicateDiscardedUrls { get; private set; }

        /// <summary>
        /// Adds the imported URLs not yet in dicUrls to the current ones, counting them in the
        /// host and domain dictionaries; the dictionaries are the caller's, kept from import to import.
        /// </summary>
        public static UrlsMergeResults MergeLists(UrlListResult imported, IEnumerable<UrlDescriptor> current,
            Dictionary<string, UrlDescriptor> dicUrls, Dictionary<string, NameCounter> dicHosts, Dictionary<string, NameCounter> dicDomains)
        {
            var result = new UrlsMergeResults { MergedList = new List<UrlDescriptor>(current ?? Enumerable.Empty<UrlDescriptor>()) };
            foreach (UrlDescriptor url in imported.UrlList)
            {
                if (dicUrls.ContainsKey(url.FullString))
                {
                    result.DuplicateDiscardedUrls++;
                    continue;
                }
                dicUrls[url.FullString] = url;
                result.MergedList.Add(url);
                Count(dicHosts, url.Url.Host);
                Count(dicDomains, DomainNames.GetRootDomain(url.Url.Host));
            }
            result.HostsList = dicHosts.Values.OrderByDescending(c => c.Count).ToList();
            result.DomainsList = dicDomains.Values.OrderByDescending(c => c.Count).ToList();
            return result;
        }

        private static void Count(Dictionary<string, NameCounter> dic, string name)
        {
            NameCounter counter;
            if (!dic.TryGetValue(name, out counter))
            {
                dic[name] = counter = new NameCounter(name);
            }
            counter.Count++;
        }
    }
}
