/*
 * Carries a list of pages to an event's handlers; built with no arguments, it holds no list.
 */
using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.Spider.Events
{
    /// <summary>
    /// Event data carrying a list of pages.
    /// </summary>
    public class CrawledPageListEventArgs : EventArgs
    {
        public CrawledPageListEventArgs()
        {
        }

        public CrawledPageListEventArgs(List<CrawledPage> pages)
        {
            Pages = pages;
        }

        /// <summary>
        /// Null when the parameterless constructor was used; only the constructors set it.
        /// </summary>
        public List<CrawledPage> Pages { get; private set; }
    }
}
