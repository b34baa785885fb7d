/*
 * Pairs a grid column with the selector that reads its search analytics figure.
 */
using System;
using BrameVel.BL.GWT;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public class SearchAnalyticsColumnData : UnboundColumnData
    {
        public Func<SearchAnalyticsRow, double?> Func { get; set; }
    }
}
