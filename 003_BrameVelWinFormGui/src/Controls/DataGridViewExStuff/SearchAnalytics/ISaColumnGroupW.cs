/*
 * Groups four grid columns for search-analytics figures: clicks, impressions, CTR and position. It
 * differs from the traffic group, which has two average positions instead of one.
 */
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public interface ISaColumnGroupW
    { 
        DataGridViewColumn Clicks { get;}
        DataGridViewColumn Impressions { get; }
        DataGridViewColumn CTR { get; }
        DataGridViewColumn Position { get; }
    }
}
