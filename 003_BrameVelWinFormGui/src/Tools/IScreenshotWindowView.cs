/*
 * Contract for a screenshot window, which shows a crawled page's screenshot and raises events for
 * taking a screenshot, removing the current one and closing.
 */
using System;
using System.Windows.Forms;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Tools {
	public interface IScreenshotWindowView {
		PageScreenshot Screenshot { get; }

		bool IsSomethingDisposed();
		bool IsToolVisible();
		void SetViewerContent(CrawledPage page, PageScreenshot screenshot);
		event EventHandler ShootOneClicked;
		event EventHandler CurrentScreenshotRemoved;
		event EventHandler ViewClosed;
		IWin32Window Window { get; }
	}
}
