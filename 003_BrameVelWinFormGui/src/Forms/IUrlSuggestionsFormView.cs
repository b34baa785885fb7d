/*
 * URL-suggestions tab form contract. It hands out one controller per URL check and a tab wrapper
 * per UrlSuggEnum value, plus a summary item builder and binders for the summary, the breakdown
 * list and the breakdown graph. Most getters return SuggestionGridPController. The length, depth,
 * query-string and token checks use SuggestionGridController, and the three duplicate checks use
 * SuggestionTreeController. InvokeAsync takes work to run on the form.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Forms
{
    public interface IUrlSuggestionsFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        bool Aborted { get; }

        /// <summary>
        /// UrlSuggEnum aliases share values with their base names, so either name reaches the same
        /// tab.
        /// </summary>
        ITabPageAdapter GetTabWrapper(UrlSuggEnum suggEnum);

        SuggestionGridPController GetSuggGridCanonicalAndNoIndex();

        SuggestionGridPController GetSuggGridCanonicalizedToNoIndexPages();

        SuggestionGridPController GetSuggGridCanonicalizedToHttpIssueUrls();

        SuggestionGridPController GetSuggGridCanonicalizedToNonHtmlPages();

        SuggestionGridPController GetSuggGridCanonicalizedToNonCanonicalPages();

        SuggestionGridPController GetSuggGridCanonicalizedToNonCrawledUrls();

        SuggestionGridPController GetSuggGridCanonicalizedToOutOfSessionUrls();

        SuggestionGridController GetSuggGridUrlTooLong();

        SuggestionGridController GetSuggGridUrlTooDeep();

        SuggestionGridController GetSuggGridQsTooManyParams();

        SuggestionGridPController GetSuggGridEncodedPath();

        SuggestionGridPController GetSuggGridEncodedFileName();

        SuggestionGridPController GetSuggGridUpperCaseFileName();

        SuggestionGridPController GetSuggGridCanonicalMissing();

        SuggestionGridPController GetSuggGridCanonicalNotMatchingPath();
        SuggestionGridPController GetSuggGridCanonicalNotMatchingPathCasingOnly();

        SuggestionTreeController GetSuggTreeCanonicalDupes();

        SuggestionTreeController GetSuggTreeCanonicalDupesCI();

        SuggestionTreeController GetSuggTreeUrlsDupesCI();

        SuggestionGridController GetSuggGridTooManyTokens();

        ISuggestionSummaryItemBuilder GetSummaryItemBuilder();

        /// <summary>
        /// Has the shape of Comparison&lt;RepDescr&lt;UrlSuggEnum&gt;&gt;, so it can be passed as a
        /// method group to List&lt;T&gt;.Sort.
        /// </summary>
        int myComp(RepDescr<UrlSuggEnum> x, RepDescr<UrlSuggEnum> y);

        void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList);

        void BindBreakDown(List<BreakDownDescriptor> breakDownList);

        void GraphBreakDown(CountersBreakDown breakDown);

        void InvokeAsync(Action action);
    }
}
