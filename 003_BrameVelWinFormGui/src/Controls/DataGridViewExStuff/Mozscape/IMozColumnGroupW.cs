/*
 * Groups four grid columns for Mozscape metrics under named getters: domain authority, page
 * authority, links and external equity links.
 */
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape {
    public interface IMozColumnGroupW {
        DataGridViewColumn DomainAuthority { get; }
        DataGridViewColumn PageAuthority { get; }
        DataGridViewColumn Links { get; }
        DataGridViewColumn ExternalEquityLinks { get; }
    }
}
