/*
 * Receives the search-analytics column data, typed as the same unbound-column data used by the
 * general unbound handler.
 */
using System.Collections.Generic;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public interface ISearchAnalyticsColumnsHandler {
        void HandleSearchAnalyticsColumns(List<BrameVel.WinFormGui.Controls.DataGridViewExStuff.IUnboundColumnData> saCols);
    }
}
