/*
 * Exposes an Eto GridView's columns through the shared column-wrapper interfaces. Each grid column
 * is paired with its ColumnInfo from the supplied dictionary, and one wrapper is yielded per
 * column in grid order.
 */
using System.Collections.Generic;

using Eto.Forms;

using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class ColumnSetWrapperEtoForms<T> : IColumnSetWrapper
	{
		public ColumnSetWrapperEtoForms(GridView grid, Dictionary<GridColumn, IColumnInfo> colTransformer)
		{
			this.grid = grid;
			this.colTransformer = colTransformer;
		}

		public IEnumerable<IColumnWrapper> GetColumns()
		{
			// Enumeration is lazy, so the grid's columns are read when the caller iterates. Every
			// column needs a dictionary entry or the indexer throws KeyNotFoundException. Each
			// entry must be a ColumnInfo of the same T or the cast throws InvalidCastException.
			foreach (GridColumn column in this.grid.Columns)
			{
				ColumnInfo<T> colInfo = (ColumnInfo<T>)(object)this.colTransformer[column];
				yield return new ColumnWrapperEtoForms<T>(column, colInfo);
			}
		}

		private GridView grid;
		private Dictionary<GridColumn, IColumnInfo> colTransformer;
	}

	public class ColumnWrapperEtoForms<T> : IColumnWrapper
	{
		public ColumnWrapperEtoForms(GridColumn column, ColumnInfo<T> colInfo)
		{
			this.column = column;
			this.colInfo = colInfo;
		}

		public bool Visible => this.column.Visible;

		public bool Bounded => this.colInfo.Bounded;

		public System.Type ItsType => this.colInfo.ColType;

		/// <summary>
		/// This is the GridColumn instance itself, which UnboundColumnData.MatchesColumn compares
		/// by reference.
		/// </summary>
		public object NativeColumn => this.column;

		public ColumnInfo<T> ColInfo => this.colInfo;

		private GridColumn column;
		private ColumnInfo<T> colInfo;
	}
}
