using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.BL
{
    /// <summary>
    /// One report of an analysis tab: the pages a suggestion found (a list, or groups of pages
    /// sharing a value), the tab that shows them and the grid or tree they are listed in.
    /// </summary>
    public class RepDescr<T>
    {
        private readonly Func<T, ITabPageAdapter> tabPageGetter;

        public RepDescr()
        {
        }

        /// <summary>
        /// A report has either a page list or a dictionary of groups; the other is null.
        /// </summary>
        public RepDescr(T suggEnum, Func<T, ITabPageAdapter> tabPageGetter, EnumAlertLevel alertLevel,
                        List<CrawledPage> list, Dictionary<string, List<CrawledPage>> dic)
        {
            SuggEnum = suggEnum;
            this.tabPageGetter = tabPageGetter;
            AlertLevel = alertLevel;
            List = list;
            Dic = dic;
        }

        public T SuggEnum { get; private set; }

        public EnumAlertLevel AlertLevel { get; private set; }

        public List<CrawledPage> List { get; private set; }

        public Dictionary<string, List<CrawledPage>> Dic { get; private set; }

        public ITabPageAdapter TabPage
        {
            get { return tabPageGetter(SuggEnum); }
        }

        public string Text { get; set; }

        public string CriteriaText { get; set; }

        public int CriteriaLimit { get; set; }

        public string DupValueName { get; set; }

        public HistoBucketCollection<CrawledPage> HistoBucket { get; set; }

        public string HistoBucketTitle { get; set; }

        /// <summary>
        /// The number a suggestion grid shows beside each page; without it, the value the page has
        /// in HistoBucket (its URL's length, say), else 0.
        /// </summary>
        public Func<CrawledPage, int> CountFunc { get; set; }

        public SuggestionGridController SuggGrid { get; set; }

        public SuggestionGridPController SuggGridP { get; set; }

        public SuggestionTreeController SuggTree { get; set; }

        /// <summary>
        /// The pages the report found, each counted once.
        /// </summary>
        public int Count
        {
            get { return List != null ? List.Count : Dic.Values.SelectMany(l => l).Distinct().Count(); }
        }

        /// <summary>
        /// Fills each report's grid or tree and returns its line of the tab's summary: its count
        /// against the pages analysed (okPages).
        /// </summary>
        public static List<ISuggestionSummaryItem> GetSummaryList(List<RepDescr<T>> reports, int okPages, int totItems,
                                                                 CrawlingSession session, ISuggestionSummaryItemBuilder builder)
        {
            var summary = new List<ISuggestionSummaryItem>();
            foreach (var report in reports)
            {
                var item = builder.Create(report.TabPage, report.Count, okPages, report.AlertLevel);
                if (report.SuggGridP != null)
                {
                    report.SuggGridP.SetList(report.List, item, report.Text, session, totItems);
                }

                if (report.SuggGrid != null)
                {
                    var counters = report.List.Select(p => new CrawledPageCounter(p, report.CountFunc != null ? report.CountFunc(p)
                        : report.HistoBucket != null ? report.HistoBucket.ValueOf(p) : 0)).ToList();
                    report.SuggGrid.SetList(counters, report.Text, session, totItems);
                    report.SuggGrid.SetCriteria(report.CriteriaText, report.CriteriaLimit);
                }

                if (report.SuggTree != null)
                {
                    report.SuggTree.SetDictionary(report.Dic, report.DupValueName, report.Text, session, totItems);
                }

                summary.Add(item);
            }

            return summary;
        }
    }
}
