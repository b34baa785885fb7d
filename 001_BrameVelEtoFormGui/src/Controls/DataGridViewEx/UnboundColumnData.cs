/*
 * Stores one grid column and reports whether a wrapper's native column, or any object, is that
 * same instance. Both checks compare references.
 */
using Eto.Forms;

using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class UnboundColumnData : IUnboundColumnData
	{
		public GridColumn Column { get; set; }
		public bool MatchesColumn(IColumnWrapper col) => this.Column == col.NativeColumn;
		public bool MatchesColumn(object col) => this.Column == col;
	}
}
