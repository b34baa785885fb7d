/*
 * Raises SessionOptionsReady with the CrawlingSession whose options are ready.
 */
using System;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface ICrawlProgressViewer
	{
		event EventHandler<ItemEventArgs<CrawlingSession>> SessionOptionsReady;
	}
}
