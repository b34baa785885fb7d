/*
 * Output window that takes text rows plus a topLines count in each AppendText call.
 */
using System.Collections.Generic;

namespace BrameVel.WinFormGui.Tools
{
	public interface IOutputWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		void AppendText(List<string> rows, int topLines);
	}
}
