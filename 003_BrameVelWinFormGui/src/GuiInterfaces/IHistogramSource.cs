/*
 * Raises HistographSourceChanged with the new histogram buckets of CrawledPage items.
 */
using System;
using BrameVel.BL.Histogram;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.GuiInterfaces
{
	public interface IHistogramSource
	{
		event EventHandler<ItemEventArgs<HistoBucketCollection<CrawledPage>>> HistographSourceChanged;
	}
}
