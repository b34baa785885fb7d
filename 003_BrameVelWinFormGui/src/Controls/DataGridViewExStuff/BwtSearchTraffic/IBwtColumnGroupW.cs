/*
 * Groups five grid columns under named getters: clicks, impressions, CTR and two average
 * positions, one for clicks and one for impressions. Callers can reach each column directly
 * through these getters.
 */
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic {
    public interface IBwtColumnGroupW {
        DataGridViewColumn Clicks { get; }
        DataGridViewColumn Impressions { get; }
        DataGridViewColumn CTR { get; }
        DataGridViewColumn AvgClickPosition { get; }
        DataGridViewColumn AvgImpressionPosition { get; }
    }
}
