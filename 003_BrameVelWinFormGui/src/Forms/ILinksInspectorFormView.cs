/*
 * Defines a links inspector. The user gives a URL to match and a match type, and the controller
 * receives progress through linkFinder_PercentageChanged and binds the link list to a sortable
 * grid. Results go into matching and non-matching page grids, with summary items that carry counts
 * and an alert level. They are also grouped in trees by root domain, host name, anchor text and
 * link type, and charted in pies, two of which are keyed by bool.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.BL.Links;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Forms
{
	public interface ILinksInspectorFormView : ITabFormView, IView, GuiInterfaces.ICloseView
	{
		EnumMatchType GetSelectedMatchType();
		LinkDescriptor GetSelectedItem();
		void CopyToClipboard(string text);
		/// <summary>
		/// Has the sender-plus-event-args handler shape, so it can be attached directly to a
		/// progress event.
		/// </summary>
		void linkFinder_PercentageChanged(object sender, LinkFinderProgressionEventArgs e);
		bool FormAborted { get; }
		LinksFilterEnum GetListFilter();
		void SortableBind(List<LinkDescriptor> list, ExportContext exportContext);
		void EnableDisableComputeButton(bool enable);
		void SetFocusOnUrlToMatch();
		void SetEmptyGridLabelMessage(string text);
		ISuggestionSummaryItem GetSummaryItemMatching(int matchingPagesCount, int inspPages, EnumAlertLevel alertLevel);
		ISuggestionSummaryItem GetSummaryItemNonMatching(int nonMatchingPagesCount, int inspPages, EnumAlertLevel alertLevel);
		void LoadUIOnDataReady(LinkFinder linkFinder, int nonMatchingPagesCount1);
		void DisplayShownItemsNumber(string txt);
		void SetEmptyGridVisibility(bool visible);
		void SetGridGwtPreferredSiteProperty(string baseUri);
		string UrlToMatchText { get; set; }
		void SetUrlToMatchWatermark(string watermarkText);
		ISuggestionTreeLinksView GetSuggTreeLinksByRootDomain();
		ISuggestionTreeLinksView GetSuggTreeLinksByHostName();
		ISuggestionTreeLinksView GetSuggTreeLinksByAnchorText();
		ISuggestionTreeLinksView GetSuggTreeLinksByLinkType();
		ISuggestionGridPView GetSuggGridNonMatchingPages();
		ISuggestionGridPView GetSuggGridMatchingPages();
		void PreservePreviousLocalizedPropertyValue(EnumMatchType matchType);
		/// <summary>
		/// focus is optional and false unless given.
		/// </summary>
		void SetErrorProviderOnUrlToMatch(string message, bool focus = false);
		void SetPieRootDomainParameters(PieChartParameters<string, LinkDescriptor> pieRootDomainParams);
		void SetPieHostNameParameters(PieChartParameters<string, LinkDescriptor> pieHostNameParams);
		void SetPieAnchorTextParameters(PieChartParameters<string, LinkDescriptor> pieAnchorTextParams);
		void SetPieFollowNoFollowParameters(PieChartParameters<bool, LinkDescriptor> pieFollowNoFollowParams);
		void SetPieCanPassPRParameters(PieChartParameters<bool, LinkDescriptor> pieCanPassPRParams);
		void SetPieLinkTypeParameters(PieChartParameters<string, LinkDescriptor> pieLinkTypeParams);
		ITabPageAdapter GetTabWrapper(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum);
		/// <summary>
		/// Returns a function rather than a bool, so the caller can check the tab's selection again
		/// each time it invokes the function.
		/// </summary>
		Func<bool> IsTabSelected(LinksInspectorFormController.EnumLinkInspectorTabs linkEnum);
		IDataGridViewExView GetDataGridViewExView();
		void InvokeAsync(Action action);
	}
}
