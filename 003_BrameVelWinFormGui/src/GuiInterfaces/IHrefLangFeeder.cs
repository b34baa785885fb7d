/*
 * Raises HRefLangMapBuilt with the hreflang map once the map has been built.
 */
using System;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IHrefLangFeeder
	{
		event EventHandler<HRefLangMapEventArgs> HRefLangMapBuilt;
	}
}
