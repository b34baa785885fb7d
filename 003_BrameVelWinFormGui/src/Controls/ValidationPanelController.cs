/*
 * Validates the page given to SetContent and keeps every issue found, unfiltered, in one list.
 * DoSitemapValidation replaces that list for XML pages and also records the sitemap URI and the
 * count it returns. BindFilteredList is the single path from that list to the view: it keeps the
 * severities whose buttons are checked and sends the strip both the shown count and the full
 * per-severity totals. Because the stored list stays unfiltered, toggling a severity button needs
 * only another BindFilteredList call, not a new validation. Raise turns the current row into a
 * code coordinate for the two navigation events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.BL;
using BrameVel.BL.Filters;
using BrameVel.BL.XmlSitemaps;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Validates the markup of the selected page, or on request the URLs of an XML sitemap, and
    /// lists the issues of the severities the view's buttons let through.
    /// </summary>
    public class ValidationPanelController
    {
        private readonly IValidationPanelView view;
        /// <summary>
        /// Holds all issues of the last validation; what the grid shows is derived from it on each
        /// bind.
        /// </summary>
        private List<ValidationDescriptor> issues = new List<ValidationDescriptor>();
        private CrawledPage page;
        /// <summary>
        /// Count that the sitemap validator returns through its out parameter; reset to zero for
        /// each new page and sent to the strip on every bind.
        /// </summary>
        private int locs;

        public ValidationPanelController(IValidationPanelView view)
        {
            this.view = view;
        }

        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;
        public event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;

        /// <summary>
        /// The sitemap whose URLs were last validated; null until a sitemap is.
        /// </summary>
        public Uri SitemapUri { get; private set; }

        public void SetContent(PageHolder pageHolder)
        {
            page = pageHolder != null ? pageHolder.Page : null;
            // A new page clears any earlier sitemap result, so SitemapUri and locs never describe
            // a different page.
            SitemapUri = null;
            locs = 0;
            view.ResetUIState();
            // The sitemap controls are shown only for XML pages, which are also the only pages
            // DoSitemapValidation accepts.
            view.ShowHideSitemapControls(page != null && page.PageType == EnumPageType.Xml);
            view.SetPageSize(page != null ? SizeHelper.GetBeatifiedSizeText(page.Bytes) : string.Empty);
            view.EnableIt(page != null);

            // A null or non-HTML page gets an empty list, so the grid is empty and every count on
            // the strip is zero.
            issues = page != null && PageContentsBuffer.IsHtml(page)
                ? HtmlValidator.Validate(PageContentsBuffer.GetHtml(page))
                : new List<ValidationDescriptor>();
            BindFilteredList();
        }

        public void DoSitemapValidation()
        {
            // Does nothing without a page or for a non-XML page, and leaves the current issues as
            // they are.
            if (page == null || page.PageType != EnumPageType.Xml)
            {
                return;
            }

            SitemapUri = page.GetPageFullUri();
            issues = SitemapValidator.Validate(page.GetPageFullUri(), PageContentsBuffer.GetHtml(page), out locs);
            BindFilteredList();
        }

        public void BindFilteredList()
        {
            // An issue is shown only if its own severity's button is checked. Example: with 3
            // errors and 2 warnings and only Errors checked, 3 rows are shown out of 5.
            var shown = issues.Where(i => (i.Severity == ValidationDescriptor.SeverityType.Error && view.IsBtnErrorsStateChecked())
                                       || (i.Severity == ValidationDescriptor.SeverityType.Warning && view.IsBtnWarningsStateChecked())
                                       || (i.Severity == ValidationDescriptor.SeverityType.Info && view.IsBtnInfosStateChecked()))
                              .ToList();
            view.SortableBind(shown);
            // The totals are counted on the full list, not on the shown one, so the strip still
            // reports the hidden severities.
            view.PopulateStrip(shown.Count, issues.Count,
                               issues.Count(i => i.Severity == ValidationDescriptor.SeverityType.Error),
                               issues.Count(i => i.Severity == ValidationDescriptor.SeverityType.Warning),
                               issues.Count(i => i.Severity == ValidationDescriptor.SeverityType.Info),
                               locs, page != null ? page.PageType.ToString() : string.Empty);
        }

        public string GetIssueString(ValidationDescriptor.SeverityType severity)
        {
            switch (severity)
            {
                case ValidationDescriptor.SeverityType.Error:
                    return Strings.MessageTitleError;
                case ValidationDescriptor.SeverityType.Warning:
                    return Strings.MessageTitleWarning;
                // Any severity other than Error or Warning is labelled as information.
                default:
                    return Strings.MessageTitleInformation;
            }
        }

        public IssueType GetIssueType(ValidationDescriptor.SeverityType severity)
        {
            switch (severity)
            {
                case ValidationDescriptor.SeverityType.Error:
                    return IssueType.Error;
                case ValidationDescriptor.SeverityType.Warning:
                    return IssueType.Warning;
                default:
                    // As above, any other severity maps to Info.
                    return IssueType.Info;
            }
        }

        public void DoShowInCode()
        {
            Raise(ShowInCode);
        }

        public void DoShowInDom()
        {
            Raise(ShowInDom);
        }

        private void Raise(EventHandler<ItemEventArgs<CodeCoord>> handler)
        {
            var item = view.GetCurrentRowItem();
            // No row, a negative first-occurrence line or no subscriber raises nothing.
            if (item == null || item.FirstOccurrenceLineNumber < 0 || handler == null)
            {
                return;
            }

            handler(this, new ItemEventArgs<CodeCoord>(new CodeCoord { Line = item.FirstOccurrenceLineNumber, Positions = item.FirstOccurrenceLinePosition }));
        }
    }
}
