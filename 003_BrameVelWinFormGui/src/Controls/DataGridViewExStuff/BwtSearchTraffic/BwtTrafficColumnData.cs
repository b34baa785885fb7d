/*
 * Pairs a grid column with the selector that reads its traffic figure.
 */
using System;
using BrameVel.BL.BWT;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic
{
    public class BwtTrafficColumnData : UnboundColumnData
    {
        public Func<PageTrafficInfo, double?> Func { get; set; }
    }
}
