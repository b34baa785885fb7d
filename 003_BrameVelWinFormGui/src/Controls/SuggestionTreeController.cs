using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Shows the pages of a suggestion grouped by the value they share (the same canonical URL,
    /// the same title...): a node per value, its pages beneath.
    /// </summary>
    public class SuggestionTreeController : SuggestionListController
    {
        private readonly ISuggestionTreeView view;
        private Dictionary<string, List<CrawledPage>> dic;
        private bool built;

        public SuggestionTreeController(ISuggestionTreeView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The pixel width and the lines a group's text takes, for the columns that show them;
        /// without them those columns stay empty.
        /// </summary>
        public Func<string, int> WidthComputer { get; set; }

        public Func<string, int> LinesComputer { get; set; }

        public override IView View
        {
            get { return view as IView; }
        }

        /// <summary>
        /// The groups, keyed by the shared value, whose name heads the value column.
        /// </summary>
        public void SetDictionary(Dictionary<string, List<CrawledPage>> dic, string dupValueName, string description, CrawlingSession session, int totPages)
        {
            this.dic = dic;
            built = false;
            SetSource(description, session, totPages);
            if (dupValueName != null)
            {
                view.SetColName(dupValueName);
            }

            view.SetItemText(description);
            view.SetItemCount(dic.Count.ToString(CultureInfo.CurrentCulture));
            view.SetAffectedPages(GetPages().Count.ToString(CultureInfo.CurrentCulture));
            PrepareDataMain();
        }

        /// <summary>
        /// Builds the tree once the groups are known; later calls keep it.
        /// </summary>
        public void PrepareDataMain()
        {
            if (dic == null || built)
            {
                return;
            }

            built = true;
            view.SetWaitCursor();
            view.SafeTreeSuspend();
            ISuggestionTreeModelBuilder builder = view.CreateModelBuilder();
            builder.WordCounter = HtmlSuggestions.CalculateWordsCount;
            builder.WidthComputer = WidthComputer;
            builder.LinesComputer = LinesComputer;
            builder.Start(dic, GetPages().Count, new SuggTreeBuildOptions
            {
                ShowTopItemWords = view.ShowTopItemWords,
                ShowTopItemWidth = view.ShowTopItemWidth && WidthComputer != null,
                ShowTopItemLines = view.ShowTopItemLines && LinesComputer != null
            });
            view.SafeTreeBind();
            view.SafeTreeResume();
            view.SelectAndExpandFirst();
            view.SetDefaultCursor();
        }

        /// <summary>
        /// Shows all the grouped pages in the tabular view.
        /// </summary>
        public void TabularView()
        {
            DoOpenInTabularView();
        }

        protected override CrawledPage GetSelectedPage()
        {
            return view.GetSelectedPage();
        }

        protected override ICollection<CrawledPage> GetPages()
        {
            return dic == null ? new List<CrawledPage>() : dic.Values.SelectMany(l => l).Distinct().ToList();
        }

        protected override void CopyToClipboard(string text)
        {
            view.CopyToClipboard(text);
        }
    }
}
