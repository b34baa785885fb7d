/*
 * Adapts an Eto grid column and a value selector to the exporter interface used for Excel export.
 * Header text and width come from the column, Excel alignment is derived from ColAlignment, and
 * each cell value comes from running the selector on a row item.
 */
using System;
using System.Text;

using Eto.Forms;

using OfficeOpenXml.Style;

using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	public class ColumnExporter<T> : IColumnExporter<T>
	{
		private readonly GridColumn column;
		private readonly Func<T, object> colFunc;

		public ColumnExporter(GridColumn column, Func<T, object> colFunc)
		{
			this.column = column;
			this.colFunc = colFunc;
		}

		public TextAlignment? ColAlignment { get; set; }

		public string HeaderText
		{
			get
			{
				string result = null;
				if (Eto.Platform.Instance.IsWpf)
				{
					result = this.column.HeaderText.Trim();
					// On WPF a multi-line header is trimmed, split on newlines and rejoined with
					// single spaces, so "Total\n  Cost" becomes "Total Cost". Other platforms
					// return the header unchanged.
					string[] pars = result.Split('\n');
					var sb = new StringBuilder(pars[0]);
					for (int j = 1; j < pars.Length; j++)
					{
						sb.Append($" {pars[j].Trim()}");
					}
					result = sb.ToString();
				}
				else
				{
					result = this.column.HeaderText;
				}

				return result;
			}
		}

		public int ColumnWidth => this.column.Width;

		public ExcelHorizontalAlignment ColumnAlignment => ExportToExcelEtoHelper.GetColAlignment(this.ColAlignment);

		public Type ColType { get; set; }

		public object GetValue(T item) => this.colFunc(item);
	}
}
