/*
 * Internal interface that raises NonCrawlablesFound with the list of crawled pages found not to be
 * crawlable.
 */
using System;
using BrameVel.Spider.Events;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	interface INonCrawlableOwner
	{
		event EventHandler<CrawledPageListEventArgs> NonCrawlablesFound;
	}
}
