/*
 * Extends Eto's GridColumn with a name, display index, tag and tooltip. The generic subclass adds
 * ascending and descending comparisons for T rows and the column's current sort direction.
 */
using System;

using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class GridColumnEx : GridColumn
	{
		public string Name { get; set; }
		public int DisplayIndex { get; set; }
		public object Tag { get; set; }
		public string ToolTip { get; set; }
	}

	public class GridColumnEx<T> : GridColumnEx
	{
		public Comparison<T> SortAsc { get; set; }
		public Comparison<T> SortDesc { get; set; }
		public SortDirection Direction { get; set; }
		public enum SortDirection
		{
			None, Ascendent, Descendent
		}
	}
}
