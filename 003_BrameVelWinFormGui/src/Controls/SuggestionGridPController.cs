/*
 * Controller for a suggestion's grid of pages. SetList stores the pages and passes the
 * description, session and page total to the base list controller. It sets the description and the
 * count, adding the summary item's share when one is given, and binds the pages sortably with the
 * base's export context. ShowTitle and ShowDescription only forward to the view. Exports run only
 * when there are pages. The base controller reaches the selected page, the pages and the clipboard
 * through the three overrides.
 */
using System.Collections.Generic;
using System.Globalization;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Lists the pages a suggestion found.
    /// </summary>
    public class SuggestionGridPController : SuggestionListController
    {
        /// <summary>
        /// The grid's columns, adding a picture, a score and an outlinks count to the page columns.
        /// </summary>
        public enum ColumnP
        {
            CrawledPageId,
            Pic,
            Score,
            UriLeftPart,
            Url,
            Path,
            PathDecoded,
            Title,
            Description,
            Outlinks,
            CanonicalUrl,
            CanonicalPath,
            CanonicalPathDecoded
        }

        private readonly ISuggestionGridPView view;
        /// <summary>
        /// Starts empty, so an export before SetList shows the nothing-to-export message.
        /// </summary>
        private List<CrawledPage> list = new List<CrawledPage>();

        public SuggestionGridPController(ISuggestionGridPView view)
        {
            this.view = view;
        }

        public override IView View
        {
            get { return view as IView; }
        }

        public bool ShowTitle
        {
            set { view.ShowTitle = value; }
        }

        public bool ShowDescription
        {
            set { view.ShowDescription = value; }
        }

        /// <summary>
        /// The summary item, the suggestion's line in its tab's summary, adds its share of the
        /// pages to the count shown.
        /// </summary>
        public void SetList(List<CrawledPage> list, ISuggestionSummaryItem summaryItem, string description, CrawlingSession session, int totPages)
        {
            this.list = list;
            SetSource(description, session, totPages);
            view.SetDescription(description);
            // The percent format multiplies by 100 and keeps at most two decimals. For example,
            // 120 pages with a Percentage of 0.25 show "120 (25%)", and 0.1234 shows "120
            // (12.34%)".
            view.SetTxtCount(summaryItem == null ? list.Count.ToString(CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, "{0} ({1:0.##%})", list.Count, summaryItem.Percentage));
            view.SortableBind(list, GetExportContext());
        }

        public void ExportToExcel()
        {
            if (list.Count == 0)
            {
                // With no pages the grid's export is never called.
                view.ShowMessageNoMuchToExport();
                return;
            }

            view.GetDataGridViewExView().ExportToExcel();
        }

        public void ExportToCsv()
        {
            if (list.Count == 0)
            {
                view.ShowMessageNoMuchToExport();
                return;
            }

            view.GetDataGridViewExView().ExportToCsv();
        }

        protected override CrawledPage GetSelectedPage()
        {
            return view.GetSelectedPage();
        }

        protected override ICollection<CrawledPage> GetPages()
        {
            // The stored list itself is returned, so the base sees the same pages that the grid is
            // bound to.
            return list;
        }

        protected override void CopyToClipboard(string text)
        {
            view.CopyToClipboard(text);
        }
    }
}
