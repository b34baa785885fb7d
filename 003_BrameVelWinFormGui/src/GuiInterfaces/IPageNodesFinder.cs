/*
 * Raises PageNodesFound with the crawled pages that a search matched.
 */
using System;
using BrameVel.BL.SearchStuff;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IPageNodesFinder
	{
		event EventHandler<CrawledPagesFoundEventArgs> PageNodesFound;
	}
}
