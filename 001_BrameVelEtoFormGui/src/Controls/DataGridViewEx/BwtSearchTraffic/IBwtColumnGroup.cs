/*
 * Exposes a group's five traffic-metric columns as plain GridColumn values, without the row type.
 */
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.BwtSearchTraffic
{
	public interface IBwtColumnGroup
	{
        GridColumn Clicks { get; }
        GridColumn Impressions { get; }
        GridColumn CTR { get; }
        GridColumn AvgClickPosition { get; }
        GridColumn AvgImpressionPosition { get; }
	}
}
