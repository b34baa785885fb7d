/*
 * Holds per-column metadata for a grid of T items: the value type, the selector that turns an item
 * into a cell value, whether the column is bound, and its optional alignment.
 */
using System;

using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class ColumnInfo<T> : IColumnInfo
	{
		private Type type;
		private Func<T, object> func;
		private bool bounded;
		private TextAlignment? alignment;

		public ColumnInfo(Type type, Func<T, object> func, bool bounded, TextAlignment? alignment, bool selected, bool initiallySelected)
		{
			this.type = type;
			this.func = func;
			this.bounded = bounded;
			this.alignment = alignment;
			this.Selected = selected;
			this.InitiallySelected = initiallySelected;
		}
		public Type ColType => this.type;
		public Func<T, object> ColFunc => this.func;
		public bool Bounded => this.bounded;
		public TextAlignment? ColAlignment => this.alignment;
		/// <summary>
		/// Only the two selection flags can change after construction. The other values are fixed
		/// by the constructor.
		/// </summary>
		public bool Selected { get; set; }
		public bool InitiallySelected { get; set; }
	}
}
