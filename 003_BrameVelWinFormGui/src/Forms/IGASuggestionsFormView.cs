/*
 * Defines an analytics-code suggestions form. The controller gets a SuggestionGridPController for
 * each check and finds each tab by GASuggEnum through GetTabWrapper. It then binds the summary,
 * the breakdown, the chart and the code counters.
 */
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Forms
{
	public interface IGASuggestionsFormView
	{
		bool Aborted { get; }
		ITabPageAdapter GetTabWrapper(GASuggEnum suggEnum);
		SuggestionGridPController GetSuggGridMissingGACode();
		SuggestionGridPController GetSuggGridRepeatedGACode();
		SuggestionGridPController GetSuggGridMultipleGACode();
		SuggestionGridPController GetSuggGridHavingSynchScript();
		SuggestionGridPController GetSuggGridWithGACustomVars();
		SuggestionGridPController GetSuggGridHavingUrchinCode();
		SuggestionGridPController GetSuggGridNoGaAndNoGtm();
		SuggestionGridPController GetSuggGridBothGaAndGtm();
		ISuggestionSummaryItemBuilder GetSummaryItemBuilder();
		void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList);
		void BindBreakDown(List<BreakDownDescriptor> breakDownList);
		void GraphBreakDown(CountersBreakDownGA breakDown);
		/// <summary>
		/// Takes the code counters with an ExportContext, the same pairing BindSummary uses.
		/// </summary>
		void BindCodes(List<CodeCounter> codes, ExportContext exportContext);
	}
}
