/*
 * Controller for a suggestion's grid of pages, each paired with a counted value. SetList stores
 * the rows and passes the description, session and page total to the base list controller. It then
 * fills the view's description, row count and count-column name. Finally it binds the rows
 * sortably with the base's export context. Excel and CSV exports go to the grid view only when
 * there are rows. The base controller reaches the view's selected page, the pages and the
 * clipboard through the three overrides.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Lists the pages of a suggestion with the number measured on each (a URL's length, a
    /// page's size...), beside the criterion that selected them.
    /// </summary>
    public class SuggestionGridController : SuggestionListController
    {
        /// <summary>
        /// The grid's columns. CanonicalUrl, CanonicalPath and CanonicalPathDecoded are the page's
        /// canonical counterparts of Url, Path and PathDecoded.
        /// </summary>
        public enum Column
        {
            CrawledPageId,
            UriLeftPart,
            Url,
            Path,
            PathDecoded,
            Title,
            Description,
            Count,
            CanonicalUrl,
            CanonicalPath,
            CanonicalPathDecoded
        }

        private readonly ISuggestionGridView view;
        /// <summary>
        /// Starts empty, so an export before SetList shows the nothing-to-export message.
        /// </summary>
        private List<CrawledPageCounter> list = new List<CrawledPageCounter>();

        /// <summary>
        /// Nothing is done differently at design time: the grid holds no rows until SetList.
        /// </summary>
        public SuggestionGridController(ISuggestionGridView view, bool isDesignTime)
        {
            this.view = view;
        }

        public override IView View
        {
            get { return view as IView; }
        }

        public void SetList(List<CrawledPageCounter> list, string description, CrawlingSession session, int totPages)
        {
            this.list = list;
            SetSource(description, session, totPages);
            view.SetDescription(description);
            // The count is the number of rows, formatted in the current culture.
            view.SetTxtCount(list.Count.ToString(CultureInfo.CurrentCulture));
            view.SetCountName();
            view.SortableBind(list, GetExportContext());
        }

        public void SetCriteria(string criteriaText, int limit)
        {
            view.SetCriteriaFields(criteriaText, limit);
        }

        public void ExportToExcel()
        {
            // An empty list only shows a message and never reaches the grid's export.
            if (list.Count == 0)
            {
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
            // The base receives a new list of the counters' pages, in row order, without the
            // counts.
            return list.Select(c => c.Page).ToList();
        }

        protected override void CopyToClipboard(string text)
        {
            view.CopyToClipboard(text);
        }
    }
}
