/*
 * Defines an images inspector that lists image descriptors and groups them four ways: pages by
 * image, and images by domain, protocol and status code. For each grouping the controller supplies
 * a dictionary with a precomputed total, plus functions that produce the duplicate-value name,
 * sub-column text and group label. It then supplies a distribution breakdown and pie parameters.
 * Alt and title presence get only a bool-keyed breakdown and pie. UpdateGraphs and
 * ShowSummaryCharts refresh the charts, and the grid members expose selection, filter, count text
 * and clipboard.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.BL.Images;

namespace BrameVel.WinFormGui.Forms
{
	public interface IImagesInspectorFormView : ITabFormView, IView, GuiInterfaces.ICloseView
	{
		bool Aborted { get; }
		void BindList(List<ImgDescriptor> list, ExportContext exportContext);
		void BindImgResources(List<ImageResource> imgUrls);
		/// <summary>
		/// The dictionary maps each string key to its descriptors, and preComputedTotal arrives
		/// beside it, so the groups and the count are supplied together.
		/// </summary>
		void SetDictionaryPagesByImage(Dictionary<string, List<ImgDescriptor>> dicPagesByImage, int preComputedTotal);
		void SetDictionaryImagesByDomain(Dictionary<string, List<ImgDescriptor>> dicImagesByDomain, int preComputedTotal);
		void SetDictionaryImagesByProtocol(Dictionary<string, List<ImgDescriptor>> dicImagesByProtocol, int preComputedTotal);
		void SetDictionaryImagesByStatusCode(Dictionary<string, List<ImgDescriptor>> dicImagesByStatusCode, int preComputedTotal);
		/// <summary>
		/// These setters take functions rather than strings, so the text is produced each time the
		/// view calls them.
		/// </summary>
		void SetDupValueNameForPagesByImage(Func<string> dupValueNameFunc);
		void SetDupValueNameForImagesByDomain(Func<string> dupValueNameFunc);
		void SetDupValueNameForImagesByProtocol(Func<string> dupValueNameFunc);
		void SetDupValueNameForImagesByStatusCode(Func<string> dupValueNameFunc);
		/// <summary>
		/// Takes a function from one descriptor to its sub-column text. The pages-by-image grouping
		/// has no such setter here.
		/// </summary>
		void SetSubColValueFuncImagesByDomain(Func<ImgDescriptor, string> subColTextFunc);
		void SetSubColValueFuncImagesByProtocol(Func<ImgDescriptor, string> subColTextFunc);
		void SetSubColValueFuncImagesByStatusCode(Func<ImgDescriptor, string> subColTextFunc);
		void SetGroupLabelTextImagesByDomainFunc(Func<string> grpLabelTextFunc);
		void SetGroupLabelTextImagesByProtocolFunc(Func<string> grpLabelTextFunc);
		void SetGroupLabelTextImagesByStatusCodeFunc(Func<string> grpLabelTextFunc);
		void SetDistributionBreakdownImagesByDomain(DistributionBreakdown<string, ImgDescriptor> breakDown);
		void SetPieImagesByDomainParameters(PieChartParameters<string, ImgDescriptor> pieChartParams);
		void SetPieImagesByDomainChartLegendVisibility(bool visible);
		void SetDistributionBreakdownImagesByProtocol(DistributionBreakdown<string, ImgDescriptor> breakDown);
		void SetPieImagesByProtocolParameters(PieChartParameters<string, ImgDescriptor> pieChartParams);
		void SetPieImagesByProtocolChartLegendVisibility(bool visible);
		void SetDistributionBreakdownImagesByStatusCode(DistributionBreakdown<string, ImgDescriptor> breakDown);
		void SetPieImagesByStatusCodeParameters(PieChartParameters<string, ImgDescriptor> pieChartParams);
		void SetPieImagesByStatusCodeChartLegendVisibility(bool visible);
		void SetDistributionBreakdownPagesByImages(DistributionBreakdown<string, ImgDescriptor> breakDown);
		void SetPiePagesByImagesParameters(PieChartParameters<string, ImgDescriptor> pieParams);
		void SetPiePagesByImagesLegendVisibility(bool visible);
		/// <summary>
		/// Alt and title presence are keyed by bool, so each of these breakdowns has at most two
		/// groups.
		/// </summary>
		void SetDistributionBreakdownAltPresence(DistributionBreakdown<bool, ImgDescriptor> breakDown);
		void SetPieImagesByAltPresenceParameters(PieChartParameters<bool, ImgDescriptor> pieParams);
		void SetDistributionBreakdownTitlePresence(DistributionBreakdown<bool, ImgDescriptor> breakDown);
		void SetPieImagesByTitlePresenceParameters(PieChartParameters<bool, ImgDescriptor> pieParams);
		void UpdateGraphs();
		void ShowSummaryCharts();
		void SetImgsCountText(string countTxt);
		ISuggestionTreeImagesView GetSuggTreePagesByImage();
		ISuggestionTreeImagesView GetSuggTreeImagesByDomain();
		ISuggestionTreeImagesView GetSuggTreeImagesByProtocol();
		ISuggestionTreeImagesView GetSuggTreeImagesByStatusCode();
		ImgDescriptor GetSelectedItem();
		ImageResource GetSelectedImageResource();
		void CopyToClipboard(string text);
		/// <summary>
		/// Takes an Action to run through the form.
		/// </summary>
		void InvokeAsync(Action action);
		void SelectCurrentSource();
		void SetGridGwtPreferredSiteProperty(string baseUri);
		IDataGridViewExView GetDataGridViewExView();
		ImgsFilterEnum GetListFilter();
		void DisplayShownItemsNumber(string txt);
	}
}
