/*
 * Exposes a group's four authority and link columns as plain GridColumn values.
 */
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape
{
	public interface IMozColumnGroup
	{
        GridColumn DomainAuthority { get; }
        GridColumn PageAuthority { get; }
        GridColumn Links { get; }
        GridColumn ExternalEquityLinks { get; }
	}
}
