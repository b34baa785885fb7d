/*
 * Internal interface that raises BotPageFound with the list of crawled pages that were found.
 */
namespace BrameVel.WinFormGui.GuiInterfaces
{
	using System;
	using BrameVel.Spider.Events;

	interface IRobotsTxtFounder
	{
		event EventHandler<CrawledPageListEventArgs> BotPageFound;
	}
}
