/*
 * Supplies a cell value for a column that has no backing property. The item's encoded URL keys
 * into a shared cache, and the selector turns the cached entry into a number.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders
{
    public class UnboundedColumnCellValueProvider<T, R> : ICellValueProvider<T>
    {
        private readonly IDataGridViewUrlProvider urlProvider;
        private readonly Dictionary<string, R> cache;
        private readonly Func<R, double?> func;

        public UnboundedColumnCellValueProvider(IDataGridViewUrlProvider urlProvider, Dictionary<string, R> cache, Func<R, double?> func)
        {
            this.urlProvider = urlProvider;
            this.cache = cache;
            this.func = func;
        }

        #region ICellValueProvider<T> Members

        public object GetValue(T item)
        {
            string url = urlProvider.GetItemUrlEncoded(item);

            R cachedEntry;
            // A URL missing from the cache gives NaN. A found entry whose selector returns null
            // boxes to a plain null instead, so callers can tell the two cases apart.
            if (!cache.TryGetValue(url, out cachedEntry))
            {
                return double.NaN;
            }
            return func(cachedEntry);
        }

        #endregion
    }
}
