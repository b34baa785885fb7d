/*
 * Collects pages with HTTP issues as batches arrive and shows those the view's buttons select.
 * AddIssues keeps only the pages StatusCodeGuiHelper classes as errors or warnings, appends them
 * to the controller's own list and rebinds. BindFilteredList, also run when a button changes,
 * filters the whole list again and refreshes the counts. The counts always cover every collected
 * issue, not only those shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Lists the pages answered with an error (4xx, 5xx) or a warning (3xx) status as they are
    /// found; the view's buttons choose which of the two kinds are shown.
    /// </summary>
    public class HttpIssuesWindowController : PageListToolWindowController
    {
        private readonly IHttpIssuesWindowView view;
        /// <summary>
        /// Grows for the life of the controller; nothing here removes entries.
        /// </summary>
        private readonly List<CrawledPage> issues = new List<CrawledPage>();

        public HttpIssuesWindowController(IHttpIssuesWindowView view) : base(view)
        {
            this.view = view;
        }

        public event EventHandler<CrawledPageEventArgs> PageIssueSelected;

        public void AddIssues(List<CrawledPage> pages)
        {
            issues.AddRange(pages.Where(IsIssue));
            BindFilteredList();
        }

        public void BindFilteredList()
        {
            view.SortableBind(issues.Where(IsShown).ToList());
            DisplayCounts();
        }

        public void DoSelectPage()
        {
            var page = view.GetSelectedPage();
            if (page != null)
            {
                PageIssueSelected?.Invoke(this, new CrawledPageEventArgs(page));
            }
        }

        public string GetStatusCodeText(HttpStatusCode statusCode)
        {
            return StatusCodeGuiHelper.GetStatusCodeText(statusCode);
        }

        protected override CrawledPage GetSelectedPage()
        {
            return view.GetSelectedPage();
        }

        protected override void CopyToClipboard(string text)
        {
            view.CopyToClipboard(text);
        }

        private static bool IsIssue(CrawledPage page)
        {
            var type = StatusCodeGuiHelper.GetIssueType(page);
            return type == IssueType.Error || type == IssueType.Warning;
        }

        private bool IsShown(CrawledPage page)
        {
            // A non-error page here is a warning, since only those two kinds enter the list.
            return StatusCodeGuiHelper.GetIssueType(page) == IssueType.Error ? view.IsButtonSelectedErrors() : view.IsButtonSelectedWarnings();
        }

        private void DisplayCounts()
        {
            int errors = issues.Count(p => StatusCodeGuiHelper.GetIssueType(p) == IssueType.Error);
            view.DisplayCountErrors(errors);
            // Warnings are the rest: e.g. 7 issues with 4 errors show 3 warnings.
            view.DisplayCountWarnings(issues.Count - errors);
            view.DisplayTotItemsCount(issues.Count);
        }
    }
}
