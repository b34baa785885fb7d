/*
 * Exposes the current CrawlingSession and its ISiteCrawler. Raises CountsComputed with the
 * computed counts and SessionChanged with the new session.
 */
using System;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface ICrawlSessionViewer
	{
		CrawlingSession CrawlSession { get; }
		ISiteCrawler Crawler { get; }

		event EventHandler<CrawlCountsEventArgs> CountsComputed;
		event EventHandler<ItemEventArgs<CrawlingSession>> SessionChanged;
	}
}
