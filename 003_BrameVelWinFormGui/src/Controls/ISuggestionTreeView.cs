/*
 * Suggestion tree view contract: looks up the selected page, copies to the clipboard, controls the
 * cursor and progress, sets item and criteria text, and creates the model builder. Tree updates go
 * through suspend, bind and resume calls. The three ShowTopItem flags toggle the word, width and
 * line figures.
 */
namespace BrameVel.WinFormGui.Controls {
    public interface ISuggestionTreeView
    {
        void SetColumnVisibilities();
        Spider.DB.Entities.CrawledPage GetSelectedPage();
        Spider.DB.Entities.CrawledPage GetSelectedPage(bool alsoInList);
        void CopyToClipboard(string text);
        ITextProgressBarView GetTextProgressBarView();
        void SetWaitCursor();
        void SetDefaultCursor();
        bool IsFormHandleCreated { get; }
        void ProgressVisible(bool visible);
        void SetItemText(string txt);
        void SetItemCount(string txt);
        void SetAffectedPages(string txt);
        void SetColName(string dupValueName);
        void SetCriteriaFields(string text);
        /// <summary>
        /// The view creates the builder, so each view supplies its own implementation.
        /// </summary>
        ISuggestionTreeModelBuilder CreateModelBuilder();
        bool ShowTopItemWords { get; set; }
        bool ShowTopItemWidth { get; set; }
        bool ShowTopItemLines { get; set; }
        void SafeTreeSuspend();
        void SafeTreeBind();
        void SafeTreeResume();
        void SelectAndExpandFirst();
        int GetProgressValue();
    }
}
