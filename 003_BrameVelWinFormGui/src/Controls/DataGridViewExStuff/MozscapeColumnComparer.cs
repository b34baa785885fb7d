using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    /// <summary>
    /// Sorts grid items by a Moz link metric looked up through the item's encoded URL.
    /// </summary>
    public class MozscapeColumnComparer<T> : UnboundColumnComparer<T>, IComparer<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Func<UrlMetricsResponseRow, double?> func;
        Dictionary<string, UrlMetricsResponseRow> dicMozscape;

        public MozscapeColumnComparer(IDataGridViewUrlProvider urlProvider, Dictionary<string, UrlMetricsResponseRow> dicMozscape, Func<UrlMetricsResponseRow, double?> func)
        {
            this.urlProvider = urlProvider;
            this.func = func;
            this.dicMozscape = dicMozscape;
        }

        #region IComparer<T> Members

        /// <summary>
        /// Order is missing row, then null metric, then value ascending; Descending flips every
        /// result, so missing rows go last.
        /// </summary>
        int IComparer<T>.Compare(T x, T y)
        {
            if (x == y)
                return 0;

            UrlMetricsResponseRow mozRowX = GetUrlMetricsResponseRow(x);
            UrlMetricsResponseRow mozRowY = GetUrlMetricsResponseRow(y);

            // Also true when both rows are missing, which keeps such items equal.
            if (mozRowX == mozRowY)
                return 0;

            // Ascending gives 1, anything else -1.
            int mult = (Direction == ListSortDirection.Ascending) ? 1 : -1;

            if (mozRowX == null && mozRowY != null)
            {
                return -1 * mult;
            }
            else if (mozRowX != null && mozRowY == null)
            {
                return mult;
            }

            double? grParamX = func(mozRowX);
            double? grParamY = func(mozRowY);

            if (!grParamX.HasValue && !grParamY.HasValue) return 0;

            if (!grParamX.HasValue && grParamY.HasValue)
                return -1 * mult;

            if (grParamX.HasValue && !grParamY.HasValue)
                return mult;

            return grParamX.Value.CompareTo(grParamY.Value) * mult;
        }

        /// <summary>
        /// Returns null when the URL has no entry.
        /// </summary>
        UrlMetricsResponseRow GetUrlMetricsResponseRow(T obj)
        {
            string url = urlProvider.GetItemUrlEncoded(obj);

            UrlMetricsResponseRow mozRow;
            dicMozscape.TryGetValue(url, out mozRow);

            return mozRow;
        }
        #endregion
    }
}
