/*
 * Defines an international suggestions form built around hreflang checks. The controller gets a
 * SuggestionGridPController for each check. The checks cover pages with or without hreflang,
 * return tags, x-default, and language and country codes. It finds each tab through GetTabWrapper
 * keyed by InterSuggEnum and binds the summary and breakdown. It graphs CountersBreakDownHRefLang,
 * and can use InvokeAsync and IsFormDisposed when posting results back.
 */
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Forms
{
	/// <summary>
	/// Inherits the tab, view and close contracts, unlike the HTML and analytics suggestion views
	/// in this folder.
	/// </summary>
	public interface IInternationalSuggestionsFormView : ITabFormView, IView, GuiInterfaces.ICloseView
	{
		bool Aborted { get; }
		ITabPageAdapter GetTabWrapper(InterSuggEnum suggEnum);
		void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList);
		void BindBreakDown(List<BreakDownDescriptor> breakDown);
		void GraphBreakDown(CountersBreakDownHRefLang breakDown);
		SuggestionGridPController GetSuggGridWithHRefLang();
		SuggestionGridPController GetSuggGridWithoutHRefLang();
		SuggestionGridPController GetSuggGridNotSelfReferringHRefLang();
		SuggestionGridPController GetSuggGridOnlyOneHRefLang();
		SuggestionGridPController GetSuggGridInconsistentHRefLang();
		SuggestionGridPController GetSuggGridNoIndexWithHRefLang();
		SuggestionGridPController GetSuggGridNonCanonicalWithHRefLang();
		SuggestionGridPController GetSuggGridMissingGenericHRefLang();
		SuggestionGridPController GetSuggGridMissingXDefaultHRefLang();
		SuggestionGridPController GetSuggGridWithUnknownLanguageCodes();
		SuggestionGridPController GetSuggGridWithUnknownCountryCodes();
		SuggestionGridPController GetSuggGridWithUnusualLanguageCountryPairs();
		SuggestionGridPController GetSuggGridHRefLangToOutOfSessionUrls();
		SuggestionGridPController GetSuggGridHRefLangToNonCrawledUrls();
		SuggestionGridPController GetSuggGridHRefLangToNonHtmlPages();
		SuggestionGridPController GetSuggGridHRefLangToNoIndexPages();
		SuggestionGridPController GetSuggGridHRefLangToNonCanonicalPages();
		SuggestionGridPController GetSuggGridHRefLangToHttpIssueUrls();
		SuggestionGridPController GetSuggGridHRefLangToNoReturnTag();
		SuggestionGridPController GetSuggGridXDefaultToCachableRedirect();
		SuggestionGridPController GetSuggGridNonMatchingLanguageDirectives();
		void InvokeAsync(System.Action action);
		ISuggestionSummaryItemBuilder GetSummaryItemBuilder();
		/// <summary>
		/// Lets a caller check whether the form is gone before acting on it.
		/// </summary>
		bool IsFormDisposed { get; }
	}
}
