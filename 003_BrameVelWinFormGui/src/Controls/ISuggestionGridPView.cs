/*
 * Suggestion grid view for crawled pages. It binds a list of crawled pages with an export context
 * and shows a count and a description. It caps how many items are shown, and hands out its
 * extended grid view.
 */
using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Controls {
    public interface ISuggestionGridPView {
        SuggestionGridPController ItsController { get;}
        /// <summary>
        /// Each bind carries an export context along with the pages.
        /// </summary>
        void SortableBind(List<CrawledPage> list, ExportContext context);
        void SetTxtCount(string cntTxt);
        void SetDescription(string descr);
        CrawledPage GetSelectedPage();
        void CopyToClipboard(string text);
        System.Collections.IList GetCrawledPages();
        void ShowMessageNoMuchToExport();
        IDataGridViewExView GetDataGridViewExView();
        /// <summary>
        /// The item cap and the title and description flags are all settable.
        /// </summary>
        int MaxItemsToShow { get; set; }
        Boolean ShowTitle { get; set; }
        Boolean ShowDescription { get; set; }
    }
}
