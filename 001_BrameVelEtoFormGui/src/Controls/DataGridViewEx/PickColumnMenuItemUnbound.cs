/*
 * A column-picker menu item whose header and tooltip are produced by delegates, so the text is
 * computed each time it is requested instead of being stored.
 */
using System;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
	/// <summary>
	/// For unbound types (Eto.Forms) only!
	/// </summary>
	public class PickColumnMenuItemUnbound : PickColumnMenuItem
	{
		public Func<string> HeaderTextFunc { get; set; }
		public Func<string> ToolTipFunc { get; set; }

		public PickColumnMenuItemUnbound(GridColumnEx column, Func<string> headerTextFunc, Func<string> toolTipFunc, bool hasHeader, bool hasTooltip, bool selected) : base(column, null, null, hasHeader, hasTooltip, selected)
		{
			this.HeaderTextFunc = headerTextFunc;
			this.ToolTipFunc = toolTipFunc;
			// The delegates are assigned before Instance_LanguageChanged runs, so any call to
			// GetHeaderText or GetToolTip during it already sees them.
			Instance_LanguageChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A missing delegate yields an empty string, never null.
		/// </summary>
		public override string GetHeaderText() => this.HeaderTextFunc == null ? string.Empty : this.HeaderTextFunc();
		public override string GetToolTip() => this.ToolTipFunc == null ? string.Empty : this.ToolTipFunc();
	}
}
