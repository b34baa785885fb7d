/*
 * Selects a page node either by CrawledPage or by Uri, and raises PageNodeSelected with the page
 * that was selected.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IPageNodeSelector
	{
		event EventHandler<CrawledPageEventArgs> PageNodeSelected;
		void SelectNode(CrawledPage page);
		void SelectNode(Uri uri);
	}
}
