/*
 * Raises CrawlProgressChanged with the crawl's progress as CrawlProgressChangedEventArgs.
 */
using System;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface ICrawlProgressEmitter
	{
		event EventHandler<CrawlProgressChangedEventArgs> CrawlProgressChanged;
	}
}
