/*
 * Extends IPageNodeSelector with a lookup of a CrawledPage by Uri and a FindReferrerLink event
 * that carries a page.
 */
using System;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	interface IReferrerLinkFinder : IPageNodeSelector
	{
		CrawledPage GetPage(Uri uri);
		event EventHandler<ItemEventArgs<CrawledPage>> FindReferrerLink;
	}
}
