/*
 * Returns the selected CrawledPage on demand and raises PageNodeSelected with a selected page.
 */
using System;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IPageSelector
	{
		CrawledPage GetSelectedPage();
		event EventHandler<CrawledPageEventArgs> PageNodeSelected;
	}
}
