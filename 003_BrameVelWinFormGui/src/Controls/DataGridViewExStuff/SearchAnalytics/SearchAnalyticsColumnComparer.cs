/*
 * Sorts grid items by a search analytics figure for the page each item points to. The item's
 * encoded URL selects a row from the shared dictionary, and the stored selector reads the number.
 * The inherited Direction sets the sign of every unequal result, and items with no row or no value
 * come first when ascending and last when descending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public class SearchAnalyticsColumnComparer<T> : UnboundColumnComparer<T>, IComparer<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Func<SearchAnalyticsRow, double?> func;
        Dictionary<string, SearchAnalyticsRow> dicSearchAnalytics;

        public SearchAnalyticsColumnComparer(IDataGridViewUrlProvider urlProvider, Dictionary<string, SearchAnalyticsRow> dicSearchAnalytics, Func<SearchAnalyticsRow, double?> func)
        {
            this.urlProvider = urlProvider;
            this.func = func;
            this.dicSearchAnalytics = dicSearchAnalytics;
        }

        #region IComparer<T> Members

        /// <summary>
        /// This re-implements IComparer&lt;T&gt;, so calls through that interface land here rather
        /// than in the base Compare.
        /// </summary>
        int IComparer<T>.Compare(T x, T y)
        {
            if (x == y)
                return 0;

            SearchAnalyticsRow searchAnalyticsRowX = GetSearchAnalyticsRow(x);
            SearchAnalyticsRow searchAnalyticsRowY = GetSearchAnalyticsRow(y);

            if (searchAnalyticsRowX == searchAnalyticsRowY)
                return 0;

            // Example: descending makes mult -1. For values 2.5 and 7, CompareTo gives -1 and the
            // result is 1, so x sorts after y. An item with no row set against one that has a row
            // also gives 1.
            int mult = (Direction == ListSortDirection.Ascending) ? 1 : -1;

            if (searchAnalyticsRowX == null && searchAnalyticsRowY != null)
            {
                return -1 * mult;
            }
            else if (searchAnalyticsRowX != null && searchAnalyticsRowY == null)
            {
                return mult;
            }

            double? grParamX = func(searchAnalyticsRowX);
            double? grParamY = func(searchAnalyticsRowY);

            if (!grParamX.HasValue && !grParamY.HasValue) return 0;

            if (!grParamX.HasValue && grParamY.HasValue)
                return -1 * mult;

            if (grParamX.HasValue && !grParamY.HasValue)
                return mult;

            return grParamX.Value.CompareTo(grParamY.Value) * mult;
        }

        SearchAnalyticsRow GetSearchAnalyticsRow(T obj)
        {
            string url = urlProvider.GetItemUrlEncoded(obj);

            SearchAnalyticsRow searchAnalyticsRow;
            dicSearchAnalytics.TryGetValue(url, out searchAnalyticsRow);

            return searchAnalyticsRow;
        }
        #endregion
    }
}
