/*
 * Keeps the url provider and link metrics dictionary shared by one grid. It hands both to each
 * MozscapeColumnComparer it makes, together with that column's selector. The constructor's
 * dicSearchAnalytics argument is stored in dicMozscape.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class MozscapeColumnComparerBuilder<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Dictionary<string, UrlMetricsResponseRow> dicMozscape;

        public MozscapeColumnComparerBuilder(IDataGridViewUrlProvider urlProvider,
            Dictionary<string, UrlMetricsResponseRow> dicSearchAnalytics)
        {
            this.urlProvider = urlProvider;
            this.dicMozscape = dicSearchAnalytics;
        }

        public MozscapeColumnComparer<T> Create(Func<UrlMetricsResponseRow, double?> func)
        {
            return new MozscapeColumnComparer<T>(urlProvider, dicMozscape, func);
        } 
    }
}
