/*
 * Wraps a WinForms control T inside a Holder. It tracks a minimum item count, top spacing and
 * emptiness, and raises item-added, item-removed and source-changed events.
 */
using System;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Helpers
{
	public interface IControlWrapper<T>
		where T : Control
	{
		T Control { get; }
		Control Holder { get; set; }
		int ItemsMinNumber { get; set; }
		int TopSpacing { get; set; }
		bool ControlEmpty { get; }

		event EventHandler<EventArgs> ItemAdded;
		event EventHandler<EventArgs> ItemRemoved;
		event EventHandler<EventArgs> SourceChanged;
	}
}
