using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Forms
{
	public partial class InternationalSuggestionsForm
	{
		private GridColumnEx colValue;
		private GridColumnEx colDescription;
		private GridColumnEx colSummaryDescription;
		private GridColumnEx colSummaryCount;
		private GridColumnEx colTotValidPages;
		private GridColumnEx colPercentage;
		private GridColumnEx colBitmap;
		private PieChartViewer pie;
		private LinkButton lnkShowSummary;
		private CustomTabControl tabControl;
		private CustomTabPage tabSummary;
		private CustomTabPage tabWithHRefLang;
		private CustomTabPage tabWithoutHRefLang;
		private CustomTabPage tabNotSelfReferringHRefLang;
		private CustomTabPage tabOnlyOneHRefLang;
		private CustomTabPage tabInconsistentHRefLang;
		private CustomTabPage tabNoIndexWithHRefLang;
		private CustomTabPage tabNonCanonicalWithHRefLang;
		private CustomTabPage tabMissingGenericHRefLang;
		private CustomTabPage tabHRefLangToOutOfSessionUrls;
		private CustomTabPage tabHRefLangToNonCrawledUrls;
		private CustomTabPage tabHRefLangToNonHtmlPages;
		private CustomTabPage tabHRefLangToNoIndexPages;
		private CustomTabPage tabHRefLangToNonCanonicalPages;
		private CustomTabPage tabHRefLangToHttpIssueUrls;
		private CustomTabPage tabHRefLangToNoReturnTag;
		private CustomTabPage tabXDefaultToCachableRedirect;
		private CustomTabPage tabWithUnknownLanguageCodes;
		private CustomTabPage tabWithUnknownCountryCodes;
		private CustomTabPage tabWithUnusualLanguageCountryPairs;
		private CustomTabPage tabMissingXDefaultHRefLang;
		private CustomTabPage tabNonMatchingLanguageDirectives;
		private SuggestionGridP suggGridWithHRefLang;
		private SuggestionGridP suggGridWithoutHRefLang;
		private SuggestionGridP suggGridNotSelfReferringHRefLang;
		private SuggestionGridP suggGridOnlyOneHRefLang;
		private SuggestionGridP suggGridInconsistentHRefLang;
		private SuggestionGridP suggGridNoIndexWithHRefLang;
		private SuggestionGridP suggGridNonCanonicalWithHRefLang;
		private SuggestionGridP suggGridMissingGenericHRefLang;
		private SuggestionGridP suggGridHRefLangToOutOfSessionUrls;
		private SuggestionGridP suggGridHRefLangToNonCrawledUrls;
		private SuggestionGridP suggGridHRefLangToNonHtmlPages;
		private SuggestionGridP suggGridHRefLangToNoIndexPages;
		private SuggestionGridP suggGridHRefLangToNonCanonicalPages;
		private SuggestionGridP suggGridHRefLangToHttpIssueUrls;
		private SuggestionGridP suggGridHRefLangToNoReturnTag;
		private SuggestionGridP suggGridXDefaultToCachableRedirect;
		private SuggestionGridP suggGridWithUnknownLanguageCodes;
		private SuggestionGridP suggGridWithUnknownCountryCodes;
		private SuggestionGridP suggGridWithUnusualLanguageCountryPairs;
		private SuggestionGridP suggGridMissingXDefaultHRefLang;
		private SuggestionGridP suggGridNonMatchingLanguageDirectives;
		private Label lblReports;
		private Label lblBreakDown;
		private DataGridViewExView gridSummary;
		private DataGridViewExView gridBreakDown;

		private void InitializeComponent()
		{
			this.backgroundLayout = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Spacing = 6,
				Items =
				{
					new StackLayoutItem(this.lnkShowSummary = new LinkButton(), false),
					new StackLayoutItem(this.tabControl = new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5), true),
				}
			};

			SetContent(this.backgroundLayout);
		}
	}
}
