/*
 * Exposes a group's clicks, impressions, CTR and position columns as plain GridColumn values.
 */
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.SearchAnalytics
{
	public interface ISaColumnGroup
	{
        GridColumn Clicks { get; }
        GridColumn Impressions { get; }
        GridColumn CTR { get; }
        GridColumn Position { get; }
	}
}
