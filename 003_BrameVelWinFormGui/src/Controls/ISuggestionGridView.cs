/*
 * Suggestion grid view for page counters. It binds them with an export context and shows a count,
 * a count name and criteria fields.
 */
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Controls {

    public interface ISuggestionGridView {
        void SortableBind(List<CrawledPageCounter> list, ExportContext context);
        void SetTxtCount(string cntTxt);
        void SetDescription(string descr);
        string CountName { get; set; }
        void SetCountName();
        /// <summary>
        /// The criteria come in as a mask string and an int limit.
        /// </summary>
        void SetCriteriaFields(string mask, int limit);
        CrawledPage GetSelectedPage();
        void CopyToClipboard(string text);
        System.Collections.IList GetCrawledPages();
        void ShowMessageNoMuchToExport();
        /// <summary>
        /// The extended grid view is exposed, so export calls can reach the grid.
        /// </summary>
        IDataGridViewExView GetDataGridViewExView();
        int MaxItemsToShow { get; set; }
    }
}
