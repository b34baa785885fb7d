using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.SearchStuff
{
    /// <summary>
    /// The pages a search found, with the criteria it ran with.
    /// </summary>
    public class CrawledPagesFoundEventArgs : EventArgs
    {
        public CrawledPagesFoundEventArgs(ICollection<CrawledPage> resultList, SearchPageCriteria searchCriteria)
        {
            ResultList = resultList;
            SearchCriteria = searchCriteria;
        }

        public ICollection<CrawledPage> ResultList { get; private set; }

        public SearchPageCriteria SearchCriteria { get; private set; }
    }
}
