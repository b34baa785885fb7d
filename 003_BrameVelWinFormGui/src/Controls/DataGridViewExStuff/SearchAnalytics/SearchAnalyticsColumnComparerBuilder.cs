/*
 * Binds a url provider and a search analytics dictionary once per grid. It makes one
 * SearchAnalyticsColumnComparer per column, using that column's selector. All comparers share the
 * same dictionary object, so entries added to it later affect sorting.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public class SearchAnalyticsColumnComparerBuilder<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Dictionary<string, SearchAnalyticsRow> dicSearchAnalytics;

        public SearchAnalyticsColumnComparerBuilder(IDataGridViewUrlProvider urlProvider, Dictionary<string, SearchAnalyticsRow> dicSearchAnalytics)
        {
            this.urlProvider = urlProvider;
            this.dicSearchAnalytics = dicSearchAnalytics;
        }

        public SearchAnalyticsColumnComparer<T> Create(Func<SearchAnalyticsRow, double?> func)
        {
            return new SearchAnalyticsColumnComparer<T>(urlProvider, dicSearchAnalytics, func);
        } 
    }
}
