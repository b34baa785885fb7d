/*
 * Pairs a grid column with the selector that reads its link metric.
 */
using System;
using BrameVel.BL.Mozscape;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public class MozscapeColumnData : UnboundColumnData
    {
        public Func<UrlMetricsResponseRow, double?> Func { get; set; }
    }
}
