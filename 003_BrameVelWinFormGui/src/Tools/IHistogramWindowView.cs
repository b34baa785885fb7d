/*
 * Histogram window that draws HistoBucketCollection buckets of crawled pages and shows the element
 * count, mean and median. ClearAll clears everything, and IsToolVisible reports whether the window
 * is visible.
 */
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools
{
	public interface IHistogramWindowView : Forms.IView, GuiInterfaces.ICloseView
	{
		bool IsToolVisible();
		void DisplayGraph(HistoBucketCollection<CrawledPage> histoBucketCollection);
		void DisplayElementsMean(double mean);
		void DisplayElementsMedian(double median);
		void DisplayElementsCount(int elCount);
		void ClearAll();
	}
}
