/*
 * Drives a crawl-status overlay. Each UpdateStatus call picks the localized text for the status,
 * decides whether the red dot shows, and pushes both values to the view before asking it to
 * redraw. While crawling, the dot blinks based on time since the last blink reset; any other
 * status shows the dot steadily.
 */
using System;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Controls
{
    public class OverlayRecStatusController
    {
        IOverlayRecStatusView view;
        DateTime lastBlink;
        bool showCircle;

        CrawlerStatusEnum recStatus;

        public OverlayRecStatusController(IOverlayRecStatusView view)
        {
            this.view = view;

            // Sets the crawling text at once so the view sizes itself before the first update.
            var text = GetStatusText(CrawlerStatusEnum.Crawling);

            this.view.SetStatusText(text);
            this.showCircle = true;
            this.lastBlink = DateTime.Now;
        }

        public void UpdateStatus(CrawlerStatusEnum recStatus)
        {
            this.recStatus = recStatus;
            string text = GetStatusText(this.recStatus);

            if (this.recStatus != CrawlerStatusEnum.Crawling)
            {
                showCircle = true;
            }
            else
            {
                DateTime current = DateTime.Now;
                TimeSpan elapsed = current.Subtract(lastBlink);
                // Trace: after a reset, updates under 500 ms hide the dot, updates from 500 to
                // 2000 ms show it, and an update past 2000 ms hides it and restarts the cycle.
                bool isTurnOff = elapsed.TotalMilliseconds < 500;
                bool isTurnOn = elapsed.TotalMilliseconds > 2000;

                showCircle = !(isTurnOff || isTurnOn);

                if (isTurnOn)
                {
                    lastBlink = current;
                }
            }

            view.SetStatusText(text);
            view.ShowCircle = showCircle;
            view.Refresh();            
        }

        /// <summary>
        /// Pausing, Stopping and Completed have their own text; any other status shows the crawling
        /// text.
        /// </summary>
        static string GetStatusText(CrawlerStatusEnum recStatus)
        {
            switch (recStatus)
            {
                case CrawlerStatusEnum.Pausing:
                    return Strings.OutputCrawlPaused;
                case CrawlerStatusEnum.Stopping:
                    return Strings.OutputCrawlStopped;
                case CrawlerStatusEnum.Completed:
                    return Strings.OutputCrawlCompleted;
                default:
                    return Strings.CrawlerStatusEnumCrawling;
            }
        }
    }
}
