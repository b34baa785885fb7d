/*
 * Lists the HTML-tag suggestion categories and defines what a suggestions form offers its
 * controller. The controller uses an enum value to reach a category's tab through GetTabWrapper.
 * It gets the grid or tree for each category from a typed getter. It can also measure text in
 * pixels and lines and bind the summary, the breakdown and the chart.
 */
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The members listed first take the values 0 to 18 in the order written, so MissingTitle is 1
    /// and DescrDupes is 8. The names after them are aliases that share those values, so None
    /// equals Unknown. Reordering the first block shifts both a value and every alias that points
    /// to it.
    /// </summary>
    public enum HtmlSuggEnum
    {
        Unknown,
        MissingTitle,
        MissingDescr,
        TitleDupes,
        TitleDupesCan,
        ShortTitles,
        LongTitles,
        NonInfoTitles,
        DescrDupes,
        DescrDupesCan,
        ShortDescrs,
        LongDescrs,
        TruncatedTitles,
        TooManyWords,
        TruncatedDescrs,
        MissingFirstH1,
        MultipleH1,
        FirstH1Dupes,
        FirstH1DupesCan,
        None = Unknown,
        TitleTag = MissingTitle,
        DescriptionTag = MissingDescr,
        DuplicateTitleTags = TitleDupes,
        DuplicateTitleCan = TitleDupesCan,
        ShortTitleTags = ShortTitles,
        LongTitleTags = LongTitles,
        NonInformativeTitleTags = NonInfoTitles,
        DuplicateDescriptionTags = DescrDupes,
        DuplicateDescriptionCan = DescrDupesCan,
        ShortDescriptionTags = ShortDescrs,
        LongDescriptionTags = LongDescrs,
        WideTitleTags = TruncatedTitles,
        TitleTooManyWords = TooManyWords,
        TruncatedDescriptionTags = TruncatedDescrs,
        Missing1stH1 = MissingFirstH1,
        DuplicatedFirstH1Tag = FirstH1Dupes,
        DuplicatedFirstH1Can = FirstH1DupesCan
    }

    public interface IHtmlSuggestionsFormView 
    {
        bool Aborted { get; }
        int GetPixelsWidth(string text);
        int GetDescrFittingLines(string text);
        ITabPageAdapter GetTabWrapper(HtmlSuggEnum suggEnum);
        /// <summary>
        /// Missing title, missing description and missing first H1 come back as
        /// SuggestionGridPController. Multiple H1 comes back as SuggestionGridController, and every
        /// other category as SuggestionTreeController.
        /// </summary>
        SuggestionGridPController GetSuggGridMissingTitle();
        SuggestionGridPController GetSuggGridMissingDescr();
        SuggestionTreeController GetSuggTreeTitleDupes();
        SuggestionTreeController GetSuggTreeTitleDupesCan();
        SuggestionTreeController GetSuggTreeShortTitles();
        SuggestionTreeController GetSuggTreeLongTitles();
        SuggestionTreeController GetSuggTreeNonInfoTitles();
        SuggestionTreeController GetSuggTreeDescrDupes();
        SuggestionTreeController GetSuggTreeDescrDupesCan();
        SuggestionTreeController GetSuggTreeShortDescrs();
        SuggestionTreeController GetSuggTreeLongDescrs();
        SuggestionTreeController GetSuggTreeWideTitles();
        SuggestionTreeController GetSuggTreeTooManyWords();
        SuggestionTreeController GetSuggTreeTruncatedDescrs();
        SuggestionGridPController GetSuggGridMissingH1();
        SuggestionGridController GetSuggGridMultipleH1();
        SuggestionTreeController GetSuggTreeFirstH1Dupes();
        SuggestionTreeController GetSuggTreeFirstH1DupesCan();
        ISuggestionSummaryItemBuilder GetSummaryItemBuilder();
        /// <summary>
        /// Has the shape of Comparison&lt;T&gt;, so it can be passed straight to List&lt;T&gt;.Sort
        /// to order report descriptors.
        /// </summary>
        int myComp(RepDescr<HtmlSuggEnum> x, RepDescr<HtmlSuggEnum> y);
        void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList);
        void BindBreakDown(List<BreakDownDescriptor> breakDownList);
        void GraphBreakDown(CountersBreakDown breakDown);
    }
}
