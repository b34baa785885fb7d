/*
 * Orders grid items by one numeric traffic figure of the page each item points to. The url
 * provider gives the item's encoded URL, which keys into the shared traffic dictionary, and the
 * stored selector picks the number. Items with no row or no value rank lowest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.BL.BWT;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic
{
    public class BwtTrafficColumnComparer<T> : UnboundColumnComparer<T>, IComparer<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Func<PageTrafficInfo, double?> func;
        Dictionary<string, PageTrafficInfo> dicBwtTraffic;

        public BwtTrafficColumnComparer(IDataGridViewUrlProvider urlProvider, Dictionary<string, PageTrafficInfo> dicBwtTraffic, Func<PageTrafficInfo, double?> func)
        {
            this.urlProvider = urlProvider;
            this.func = func;
            this.dicBwtTraffic = dicBwtTraffic;
        }

        #region IComparer<T> Members

        /// <summary>
        /// This re-implements IComparer&lt;T&gt;, so sorting through that interface reaches this
        /// method rather than the base class's Compare. The same item, or two items that map to the
        /// same row or both to no row, compare equal before any sign is applied.
        /// </summary>
        int IComparer<T>.Compare(T x, T y)
        {
            if (x == y)
                return 0;

            PageTrafficInfo searchAnalyticsRowX = GetSearchAnalyticsRow(x);
            PageTrafficInfo searchAnalyticsRowY = GetSearchAnalyticsRow(y);

            if (searchAnalyticsRowX == searchAnalyticsRowY)
                return 0;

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

            if (!grParamX.HasValue && !grParamY.HasValue) 
                return 0;

            if (!grParamX.HasValue && grParamY.HasValue)
                return -1 * mult;

            if (grParamX.HasValue && !grParamY.HasValue)
                return mult;

            // Example: sorting ascending, values 3 and 5 give -1 * 1 = -1, so x comes first.
            // Sorting descending, the result is 1.
            return grParamX.Value.CompareTo(grParamY.Value) * mult;
        }

        /// <summary>
        /// A URL that is not in the dictionary leaves the out value null, and Compare treats null
        /// as having no data.
        /// </summary>
        PageTrafficInfo GetSearchAnalyticsRow(T obj)
        {
            string url = urlProvider.GetItemUrlEncoded(obj);

            PageTrafficInfo pageTrafficInfo;
            dicBwtTraffic.TryGetValue(url, out pageTrafficInfo);

            return pageTrafficInfo;
        }
        #endregion
    }
}
