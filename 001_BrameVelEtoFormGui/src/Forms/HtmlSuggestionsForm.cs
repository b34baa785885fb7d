/*
 * Builds a tabbed view of HTML suggestion reports: a summary page with a summary grid, a breakdown
 * grid and a pie chart, followed by one page per suggestion kind, each hosting a SuggestionTree or
 * a SuggestionGrid(P). The constructor creates the sub-views, sets which columns each shows, wraps
 * each in a CustomTabPage, applies localized text and then adds the pages in display order, and
 * that order later drives myComp. An HtmlSuggestionsFormController is built with this view. Tab
 * selection changes reach it as page-node and histogram-source events, and it fills the form
 * through BindSummary, BindBreakDown, GraphBreakDown, GetTabWrapper and the accessors that return
 * each sub-view's controller. InitializeComponent must run before anything else, because it
 * creates lnkShowSummary and tabControlTitle.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrameVel.BL;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using Point = Eto.Drawing.Point;

namespace BrameVel.EtoFormGui.Forms
{
	/// <summary>
	/// Eto view behind IHtmlSuggestionsFormView; report data reaches the grids, trees and pie only
	/// through the public Bind, Graph and accessor methods called by the controller.
	/// </summary>
	public class HtmlSuggestionsForm : TabFormView, IHtmlSuggestionsFormView, ILocalizedTitle, ICloseView
	{
		/// <summary>
		/// Created in the constructor with this view and also assigned to the base Controller
		/// property; every event handler below forwards to it.
		/// </summary>
		private HtmlSuggestionsFormController controller;
		/// <summary>
		/// A single menu instance, emptied and refilled from the summary grid on every right click.
		/// </summary>
		private ContextMenu contextMenu;
		/// <summary>
		/// Kept so gridSummary_CellClick can tell whether the clicked cell belongs to the
		/// description column, the only column that navigates.
		/// </summary>
		private GridColumnEx colSummaryDescription;
		/// <summary>
		/// Shared by GraphBreakDown and ProgressBarGone.
		/// </summary>
		private PieChartViewer pie;
		private LinkButton lnkShowSummary;
		/// <summary>
		/// Created in InitializeComponent; its TabPages order is the display order and the sort key
		/// used by myComp.
		/// </summary>
		private CustomTabControl tabControlTitle;
		private CustomTabPage tabSummary;
		private CustomTabPage tabTitle;
		private CustomTabPage tabDuplicateTitleTags;
		private CustomTabPage tabDuplicateTitleCan;
		private CustomTabPage tabWideTitleTags;
		private CustomTabPage tabShortTitleTags;
		private CustomTabPage tabTitleTooManyWords;
		private CustomTabPage tabNonInformativeTitleTags;
		private CustomTabPage tabLongTitleTags;
		private CustomTabPage tabDescr;
		private CustomTabPage tabDuplicateDescriptionTags;
		private CustomTabPage tabDuplicateDescriptionCan;
		private CustomTabPage tabTruncatedDescriptionTags;
		private CustomTabPage tabShortDescriptionTags;
		private CustomTabPage tabLongDescriptionTags;
		private CustomTabPage tabMissing1stH1;
		private CustomTabPage tabMultipleH1;
		private CustomTabPage tabDuplicatedFirstH1Tag;
		private CustomTabPage tabDuplicatedFirstH1Can;
		/// <summary>
		/// One tree per suggestion kind; the Show flags set in the constructor decide which columns
		/// each one displays.
		/// </summary>
		private SuggestionTree suggTreeTitleDupes;
		private SuggestionTree suggTreeShortTitles;
		private SuggestionTree suggTreeLongTitles;
		private SuggestionTree suggTreeDescrDupes;
		private SuggestionTree suggTreeShortDescrs;
		private SuggestionTree suggTreeLongDescrs;
		private SuggestionTree suggTreeNonInfoTitles;
		private SuggestionTree suggTreeWideTitles;
		private SuggestionTree suggTreeTooManyWords;
		private SuggestionTree suggTreeTruncatedDescrs;
		private SuggestionTree suggTreeTitleDupesCan;
		private SuggestionTree suggTreeDescrDupesCan;
		private SuggestionTree suggTree1stH1Dupes;
		private SuggestionTree suggTree1stH1DupesCan;
		/// <summary>
		/// Flat grids for the missing title, description and first H1 reports; each gets two
		/// mandatory columns in the constructor.
		/// </summary>
		private SuggestionGridP suggGridMissingTitle;
		private SuggestionGridP suggGridMissingDescr;
		private SuggestionGridP suggGridMissing1stH1;
		private SuggestionGrid suggGridMultipleH1;
		/// <summary>
		/// Both labels are assigned inside the summary layout expression in the constructor and get
		/// their text in Instance_LanguageChanged.
		/// </summary>
		private Label lblReports;
		private Label lblBreakdown;
		/// <summary>
		/// Summary rows are SuggestionSummaryItem; the breakdown grid holds BreakDownDescriptor
		/// rows bound as a List.
		/// </summary>
		private DataGridViewExView gridSummary;
		private DataGridViewExView gridBreakDown;

		/// <summary>
		/// Sets up all sub-views, then the controller, then the columns and pages; the steps below
		/// depend on that order.
		/// </summary>
		public HtmlSuggestionsForm()
		{
			// Must come first: it creates lnkShowSummary and tabControlTitle, which the
			// constructor uses further down.
			InitializeComponent();

			contextMenu = new ContextMenu();

			// Every tree and grid gets the same padding of 6.
			suggTreeTitleDupes = new SuggestionTree { Padding = 6 };
			suggTreeShortTitles = new SuggestionTree { Padding = 6 };
			suggTreeLongTitles = new SuggestionTree { Padding = 6 };
			suggTreeDescrDupes = new SuggestionTree { Padding = 6 };
			suggTreeShortDescrs = new SuggestionTree { Padding = 6 };
			suggTreeLongDescrs = new SuggestionTree { Padding = 6 };
			suggTreeNonInfoTitles = new SuggestionTree { Padding = 6 };
			suggTreeWideTitles = new SuggestionTree { Padding = 6 };
			suggTreeTooManyWords = new SuggestionTree { Padding = 6 };
			suggTreeTruncatedDescrs = new SuggestionTree { Padding = 6 };
			suggTreeTitleDupesCan = new SuggestionTree { Padding = 6 };
			suggTreeDescrDupesCan = new SuggestionTree { Padding = 6 };
			suggTree1stH1Dupes = new SuggestionTree { Padding = 6 };
			suggTree1stH1DupesCan = new SuggestionTree { Padding = 6 };
			suggGridMissingTitle = new SuggestionGridP { Padding = 6 };
			suggGridMissingDescr = new SuggestionGridP { Padding = 6 };
			suggGridMissing1stH1 = new SuggestionGridP { Padding = 6 };
			suggGridMultipleH1 = new SuggestionGrid { Padding = 6 };

			// The summary grid hides its column picker and uses a fixed width (517 on Mac, 520
			// elsewhere); the breakdown grid gets a fixed height (132 on Mac, 158 elsewhere), so
			// the pie below it takes the remaining space.
			gridSummary = new DataGridViewExView { ShowPickColumns = false };
			gridSummary.Width = Platform.IsMac ? 517 : 520;
			gridBreakDown = new DataGridViewExView();
			gridBreakDown.Height = Platform.IsMac ? 132 : 158;
			pie = new PieChartViewer(true);

			// The controller is built only after all sub-views and grids exist, and it is kept
			// both in the field and in the base Controller property.
			controller = new HtmlSuggestionsFormController(this);
			Controller = controller;

			// Trees for duplicate titles, both the plain and the canonical variant, show the
			// canonical and status-code columns and hide all per-item measurement columns.
			suggTreeTitleDupes.ShowCanonical = true;
			suggTreeTitleDupes.ShowCriteria = false;
			suggTreeTitleDupes.ShowReferrer = false;
			suggTreeTitleDupes.ShowStatusCode = true;
			suggTreeTitleDupes.ShowTitle = false;
			suggTreeTitleDupes.ShowTopItemChars = false;
			suggTreeTitleDupes.ShowTopItemLines = false;
			suggTreeTitleDupes.ShowTopItemWidth = false;
			suggTreeTitleDupes.ShowTopItemWords = false;

			suggTreeTitleDupesCan.ShowCanonical = true;
			suggTreeTitleDupesCan.ShowCriteria = false;
			suggTreeTitleDupesCan.ShowReferrer = false;
			suggTreeTitleDupesCan.ShowStatusCode = true;
			suggTreeTitleDupesCan.ShowTitle = false;
			suggTreeTitleDupesCan.ShowTopItemChars = false;
			suggTreeTitleDupesCan.ShowTopItemLines = false;
			suggTreeTitleDupesCan.ShowTopItemWidth = false;
			suggTreeTitleDupesCan.ShowTopItemWords = false;

			// Wide titles show the measured width and the word count of the top item.
			suggTreeWideTitles.ShowCanonical = false;
			suggTreeWideTitles.ShowCriteria = false;
			suggTreeWideTitles.ShowReferrer = false;
			suggTreeWideTitles.ShowStatusCode = false;
			suggTreeWideTitles.ShowTitle = false;
			suggTreeWideTitles.ShowTopItemChars = false;
			suggTreeWideTitles.ShowTopItemLines = false;
			suggTreeWideTitles.ShowTopItemWidth = true;
			suggTreeWideTitles.ShowTopItemWords = true;

			// Short titles show character and word counts; long titles, short descriptions and
			// long descriptions below use the same pair.
			suggTreeShortTitles.ShowCanonical = false;
			suggTreeShortTitles.ShowCriteria = false;
			suggTreeShortTitles.ShowReferrer = false;
			suggTreeShortTitles.ShowStatusCode = false;
			suggTreeShortTitles.ShowTitle = false;
			suggTreeShortTitles.ShowTopItemChars = true;
			suggTreeShortTitles.ShowTopItemLines = false;
			suggTreeShortTitles.ShowTopItemWidth = false;
			suggTreeShortTitles.ShowTopItemWords = true;

			// The too-many-words tree uses the same width and word columns as the wide titles
			// tree.
			suggTreeTooManyWords.ShowCanonical = false;
			suggTreeTooManyWords.ShowCriteria = false;
			suggTreeTooManyWords.ShowReferrer = false;
			suggTreeTooManyWords.ShowStatusCode = false;
			suggTreeTooManyWords.ShowTitle = false;
			suggTreeTooManyWords.ShowTopItemChars = false;
			suggTreeTooManyWords.ShowTopItemLines = false;
			suggTreeTooManyWords.ShowTopItemWidth = true;
			suggTreeTooManyWords.ShowTopItemWords = true;

			// Non-informative titles are the only tree that shows the referrer, together with the
			// status code.
			suggTreeNonInfoTitles.ShowCanonical = false;
			suggTreeNonInfoTitles.ShowCriteria = false;
			suggTreeNonInfoTitles.ShowReferrer = true;
			suggTreeNonInfoTitles.ShowStatusCode = true;
			suggTreeNonInfoTitles.ShowTitle = false;
			suggTreeNonInfoTitles.ShowTopItemChars = false;
			suggTreeNonInfoTitles.ShowTopItemLines = false;
			suggTreeNonInfoTitles.ShowTopItemWidth = false;
			suggTreeNonInfoTitles.ShowTopItemWords = false;

			suggTreeLongTitles.ShowCanonical = false;
			suggTreeLongTitles.ShowCriteria = false;
			suggTreeLongTitles.ShowReferrer = false;
			suggTreeLongTitles.ShowStatusCode = false;
			suggTreeLongTitles.ShowTitle = false;
			suggTreeLongTitles.ShowTopItemChars = true;
			suggTreeLongTitles.ShowTopItemLines = false;
			suggTreeLongTitles.ShowTopItemWidth = false;
			suggTreeLongTitles.ShowTopItemWords = true;

			// Duplicate descriptions, plain and canonical, show canonical and status code like the
			// title duplicates and also show the page title.
			suggTreeDescrDupes.ShowCanonical = true;
			suggTreeDescrDupes.ShowCriteria = false;
			suggTreeDescrDupes.ShowReferrer = false;
			suggTreeDescrDupes.ShowStatusCode = true;
			suggTreeDescrDupes.ShowTitle = true;
			suggTreeDescrDupes.ShowTopItemChars = false;
			suggTreeDescrDupes.ShowTopItemLines = false;
			suggTreeDescrDupes.ShowTopItemWidth = false;
			suggTreeDescrDupes.ShowTopItemWords = false;

			suggTreeDescrDupesCan.ShowCanonical = true;
			suggTreeDescrDupesCan.ShowCriteria = false;
			suggTreeDescrDupesCan.ShowReferrer = false;
			suggTreeDescrDupesCan.ShowStatusCode = true;
			suggTreeDescrDupesCan.ShowTitle = true;
			suggTreeDescrDupesCan.ShowTopItemChars = false;
			suggTreeDescrDupesCan.ShowTopItemLines = false;
			suggTreeDescrDupesCan.ShowTopItemWidth = false;
			suggTreeDescrDupesCan.ShowTopItemWords = false;

			// Truncated descriptions show line and word counts; the line figure matches the 1 or 2
			// that GetDescrFittingLines returns.
			suggTreeTruncatedDescrs.ShowCanonical = false;
			suggTreeTruncatedDescrs.ShowCriteria = false;
			suggTreeTruncatedDescrs.ShowReferrer = false;
			suggTreeTruncatedDescrs.ShowStatusCode = false;
			suggTreeTruncatedDescrs.ShowTitle = false;
			suggTreeTruncatedDescrs.ShowTopItemChars = false;
			suggTreeTruncatedDescrs.ShowTopItemLines = true;
			suggTreeTruncatedDescrs.ShowTopItemWidth = false;
			suggTreeTruncatedDescrs.ShowTopItemWords = true;

			suggTreeShortDescrs.ShowCanonical = false;
			suggTreeShortDescrs.ShowCriteria = false;
			suggTreeShortDescrs.ShowReferrer = false;
			suggTreeShortDescrs.ShowStatusCode = false;
			suggTreeShortDescrs.ShowTitle = false;
			suggTreeShortDescrs.ShowTopItemChars = true;
			suggTreeShortDescrs.ShowTopItemLines = false;
			suggTreeShortDescrs.ShowTopItemWidth = false;
			suggTreeShortDescrs.ShowTopItemWords = true;

			suggTreeLongDescrs.ShowCanonical = false;
			suggTreeLongDescrs.ShowCriteria = false;
			suggTreeLongDescrs.ShowReferrer = false;
			suggTreeLongDescrs.ShowStatusCode = false;
			suggTreeLongDescrs.ShowTitle = false;
			suggTreeLongDescrs.ShowTopItemChars = true;
			suggTreeLongDescrs.ShowTopItemLines = false;
			suggTreeLongDescrs.ShowTopItemWidth = false;
			suggTreeLongDescrs.ShowTopItemWords = true;

			// Duplicated first H1 trees, plain and canonical, repeat the title-duplicate settings.
			suggTree1stH1Dupes.ShowCanonical = true;
			suggTree1stH1Dupes.ShowCriteria = false;
			suggTree1stH1Dupes.ShowReferrer = false;
			suggTree1stH1Dupes.ShowStatusCode = true;
			suggTree1stH1Dupes.ShowTitle = false;
			suggTree1stH1Dupes.ShowTopItemChars = false;
			suggTree1stH1Dupes.ShowTopItemLines = false;
			suggTree1stH1Dupes.ShowTopItemWidth = false;
			suggTree1stH1Dupes.ShowTopItemWords = false;

			suggTree1stH1DupesCan.ShowCanonical = true;
			suggTree1stH1DupesCan.ShowCriteria = false;
			suggTree1stH1DupesCan.ShowReferrer = false;
			suggTree1stH1DupesCan.ShowStatusCode = true;
			suggTree1stH1DupesCan.ShowTitle = false;
			suggTree1stH1DupesCan.ShowTopItemChars = false;
			suggTree1stH1DupesCan.ShowTopItemLines = false;
			suggTree1stH1DupesCan.ShowTopItemWidth = false;
			suggTree1stH1DupesCan.ShowTopItemWords = false;

			// Each grid pairs Url with a second mandatory column; the missing-first-H1 grid uses
			// the Description column, like the missing-description grid, and the multiple-H1 grid
			// uses the non-P SuggestionGridController.Column set.
			suggGridMissingTitle.SetMandatoryColumns(SuggestionGridPController.ColumnP.Url, SuggestionGridPController.ColumnP.Title);
			suggGridMissingDescr.SetMandatoryColumns(SuggestionGridPController.ColumnP.Url, SuggestionGridPController.ColumnP.Description);
			suggGridMissing1stH1.SetMandatoryColumns(SuggestionGridPController.ColumnP.Url, SuggestionGridPController.ColumnP.Description);
			suggGridMultipleH1.SetMandatoryColumns(SuggestionGridController.Column.Url, SuggestionGridController.Column.Description);

			// The description cell shows the item's Description as a link. On WPF its own Click
			// navigates; on Mac the grid's CellClick does this instead, wired just below.
			var linkButton = new LinkButtonSummaryCell<SuggestionSummaryItem> { Func = m => m.Description };
			if (Platform.IsWpf)
			{
				linkButton.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty);
			}

			// The column is stored in colSummaryDescription during the call so the Mac click
			// handler can compare against it; every summary column takes its resource strings from
			// the WinForms form type.
			gridSummary.AddPickColumn<SuggestionSummaryItem>(colSummaryDescription = new GridColumnEx { Name = "colSummaryDescription", DataCell = linkButton, Editable = false, AutoSize = false, Sortable = false, Width = 200 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Description, typeof(string));
			// Count and TotValidPages are shown as plain strings, centered.
			gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx { Name = "colSummaryCount", DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Count).Convert(s => s.ToString()), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = false, Width = 90 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Count, typeof(string));
			gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx { Name = "colTotValidPages", DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.TotValidPages).Convert(s => s.ToString()), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = false, Width = 90 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.TotValidPages, typeof(string));
			// The "0.##%" format multiplies by 100 and keeps up to two decimals: 0.1234 shows as
			// 12.34% and 0.5 as 50%.
			gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx { Name = "colPercentage", DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Percentage).Convert(s => s.ToString("0.##%")), TextAlignment = TextAlignment.Center }, Editable = false, AutoSize = false, Sortable = false, Width = 90 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Percentage, typeof(string));
			// The bitmap column is the only one registered with a bool type and explicit centered
			// alignment.
			gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx { Name = "colBitmap", DataCell = new ImageViewCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Bitmap) }, Editable = false, AutoSize = false, Sortable = false, Width = 30 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Bitmap, typeof(bool), true, TextAlignment.Center);
			if (Platform.IsMac)
			{
				gridSummary.CellClick += gridSummary_CellClick;
			}
			// Right clicks open the context menu on every platform.
			gridSummary.RightMouseButtonClicked += gridSummary_RightMouseButtonClicked;

			// Value is right-aligned with a width of 60; a null Description is bound as an empty
			// string so the cell never receives null.
			gridBreakDown.AddPickColumn<BreakDownDescriptor>(new GridColumnEx { Name = "colValue", DataCell = new TextBoxCell { Binding = Binding.Property((BreakDownDescriptor r) => r.Value).Convert(s => s.ToString()), TextAlignment = TextAlignment.Right }, Editable = false, AutoSize = false, Sortable = false, Width = 60 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Value, typeof(string));
			gridBreakDown.AddPickColumn<BreakDownDescriptor>(new GridColumnEx { Name = "colDescription", DataCell = new TextBoxCell { Binding = Binding.Property((BreakDownDescriptor r) => r.Description ?? string.Empty) }, Editable = false, AutoSize = false, Sortable = false, Width = 400 }, typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm), true, false, true, x => x.Description, typeof(string));

			// Two columns: on the left the reports label over the summary grid, which does not
			// expand sideways; on the right the breakdown label and grid stacked over the pie,
			// which takes the remaining space. The labels are assigned inline here.
			var summaryLayout = new DummyView(new StackLayout { Orientation = Orientation.Horizontal, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Padding = 20, Spacing = 20, Items = { new StackLayoutItem { Control = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Items = { new StackLayoutItem { Control = lblReports = new Label(), Expand = false }, new StackLayoutItem { Control = gridSummary, Expand = true } } }, Expand = false }, new StackLayoutItem { Control = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Spacing = 6, Items = { new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, Items = { new StackLayoutItem { Control = lblBreakdown = new Label(), Expand = false }, new StackLayoutItem { Control = gridBreakDown, Expand = false } } }, new StackLayoutItem { Control = pie, Expand = true } } }, Expand = true } } });
			// Each page wraps exactly one sub-view; the summary page wraps the composite layout
			// above.
			tabSummary = new CustomTabPage(summaryLayout);
			tabTitle = new CustomTabPage(suggGridMissingTitle);
			tabDuplicateTitleTags = new CustomTabPage(suggTreeTitleDupes);
			tabDuplicateTitleCan = new CustomTabPage(suggTreeTitleDupesCan);
			tabWideTitleTags = new CustomTabPage(suggTreeWideTitles);
			tabShortTitleTags = new CustomTabPage(suggTreeShortTitles);
			tabTitleTooManyWords = new CustomTabPage(suggTreeTooManyWords);
			tabNonInformativeTitleTags = new CustomTabPage(suggTreeNonInfoTitles);
			tabLongTitleTags = new CustomTabPage(suggTreeLongTitles);
			tabDescr = new CustomTabPage(suggGridMissingDescr);
			tabDuplicateDescriptionTags = new CustomTabPage(suggTreeDescrDupes);
			tabDuplicateDescriptionCan = new CustomTabPage(suggTreeDescrDupesCan);
			tabTruncatedDescriptionTags = new CustomTabPage(suggTreeTruncatedDescrs);
			tabShortDescriptionTags = new CustomTabPage(suggTreeShortDescrs);
			tabLongDescriptionTags = new CustomTabPage(suggTreeLongDescrs);
			tabMissing1stH1 = new CustomTabPage(suggGridMissing1stH1);
			tabMultipleH1 = new CustomTabPage(suggGridMultipleH1);
			tabDuplicatedFirstH1Tag = new CustomTabPage(suggTree1stH1Dupes);
			tabDuplicatedFirstH1Can = new CustomTabPage(suggTree1stH1DupesCan);

			// Called directly so that every tab title, the labels and the link text are set before
			// the pages are added.
			Instance_LanguageChanged(this, EventArgs.Empty);

			// Pages are added in this order, not in field order; myComp sorts reports by it. Only
			// the final call passes true as its last argument.
			tabControlTitle.AddPage(tabSummary, false, false);
			tabControlTitle.AddPage(tabTitle, false, false);
			tabControlTitle.AddPage(tabDuplicateTitleCan, false, false);
			tabControlTitle.AddPage(tabDuplicateTitleTags, false, false);
			tabControlTitle.AddPage(tabDescr, false, false);
			tabControlTitle.AddPage(tabDuplicateDescriptionCan, false, false);
			tabControlTitle.AddPage(tabDuplicateDescriptionTags, false, false);
			tabControlTitle.AddPage(tabMissing1stH1, false, false);
			tabControlTitle.AddPage(tabMultipleH1, false, false);
			tabControlTitle.AddPage(tabDuplicatedFirstH1Can, false, false);
			tabControlTitle.AddPage(tabDuplicatedFirstH1Tag, false, false);
			tabControlTitle.AddPage(tabWideTitleTags, false, false);
			tabControlTitle.AddPage(tabTruncatedDescriptionTags, false, false);
			tabControlTitle.AddPage(tabShortTitleTags, false, false);
			tabControlTitle.AddPage(tabLongTitleTags, false, false);
			tabControlTitle.AddPage(tabShortDescriptionTags, false, false);
			tabControlTitle.AddPage(tabLongDescriptionTags, false, false);
			tabControlTitle.AddPage(tabNonInformativeTitleTags, false, false);
			tabControlTitle.AddPage(tabTitleTooManyWords, false, true);
			// Attached after all pages are added, so any selection change raised while adding
			// pages does not reach the handler.
			tabControlTitle.SelectedIndexChanged += tabControlTitle_SelectedIndexChanged;

			lnkShowSummary.Click += lnkShowSummary_Click;

			// Set last, after the content is complete.
			AutoHideRightPanes = true;
		}

		/// <summary>
		/// Selects the summary page first, then hands rd to the helper for every tab page so each
		/// page selector reports node selection to the controller.
		/// </summary>
		public void RegisterPageSelectors()
		{
			tabControlTitle.SelectedPage = tabSummary;
			UISuggestionsHelper.RegisterPageSelectors(tabControlTitle.TabPages, rd);
		}

		/// <summary>
		/// Returns to the summary page from any report tab.
		/// </summary>
		private void lnkShowSummary_Click(object sender, EventArgs e)
		{
			tabControlTitle.SelectedPage = tabSummary;
		}

		/// <summary>
		/// On each tab change the controller first gets the page resolved by the helper for the
		/// newly selected tab, with a null second argument, and then gets that tab's histogram,
		/// which is null when no report matches.
		/// </summary>
		private void tabControlTitle_SelectedIndexChanged(object sender, EventArgs e)
		{
			var page = UISuggestionsHelper.GetSelectedPage(tabControlTitle.SelectedPage);
			controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page, null));
			var itemEventArgs = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(GetSelectedTabHistoBucket(tabControlTitle.SelectedPage));
			controller.OnHistographSourceChanged(sender, itemEventArgs);
		}

		/// <summary>
		/// Matches the selected tab's enum against controller.Reports; a tab without an
		/// HtmlSuggEnum tag maps to None, and the result is null unless some report carries that
		/// enum.
		/// </summary>
		private HistoBucketCollection<CrawledPage> GetSelectedTabHistoBucket(CustomTabPage tabPage)
		{
			HistoBucketCollection<CrawledPage> histoBucket = null;
			var sugg = GetSelectedSuggEnum(tabPage);
			var report = controller.Reports.Find(x => x.SuggEnum == sugg);
			if (report != null)
			{
				histoBucket = report.HistoBucket;
			}
			return histoBucket;
		}

		/// <summary>
		/// The Tag must be exactly a boxed HtmlSuggEnum; null or any other type, such as a boxed
		/// int, yields None.
		/// </summary>
		private static HtmlSuggEnum GetSelectedSuggEnum(CustomTabPage tabPage)
		{
			var boundObject = tabPage.Tag;
			if (boundObject == null) return HtmlSuggEnum.None;
			if (boundObject.GetType() != typeof(HtmlSuggEnum)) return HtmlSuggEnum.None;
			return (HtmlSuggEnum)boundObject;
		}

		/// <summary>
		/// Ignores the sender and uses the summary grid's selected row; with no selection nothing
		/// happens, otherwise the row's own TabPage is shown.
		/// </summary>
		private void linkButton_Click(object sender, EventArgs e)
		{
			var item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
			if (item == null) return;
			tabControlTitle.SelectedPage = item.TabPage;
		}

		/// <summary>
		/// Only the primary button counts. The row is selected before it is read, so
		/// GetSelectedItem returns the clicked row, and only a click in the description column
		/// changes tab.
		/// </summary>
		private void gridSummary_CellClick(object sender, GridCellMouseEventArgs e)
		{
			if (e.Buttons != MouseButtons.Primary) return;
			gridSummary.SelectRow(e.Row);
			if (e.GridColumn == colSummaryDescription)
			{
				var item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
				if (item == null) return;
				tabControlTitle.SelectedPage = item.TabPage;
			}
		}

		/// <summary>
		/// The menu is rebuilt on every click from the grid's current items; a null entry becomes a
		/// separator, which keeps the grid's grouping.
		/// </summary>
		private void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
		{
			contextMenu.Items.Clear();
			foreach (var mi in gridSummary.GetContextMenuItems())
			{
				if (mi == null) contextMenu.Items.AddSeparator();
				else contextMenu.Items.Add(mi);
			}
			contextMenu.Show(this);
		}

		/// <summary>
		/// Reads every string from the resources of the WinForms HtmlSuggestionsForm type, so both
		/// UIs share one set of keys.
		/// </summary>
		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.HtmlSuggestionsForm));
			lnkShowSummary.Text = resources.GetString("lnkShowSummary.Text");
			tabSummary.TabTitle = resources.GetString("tabSummary.Text");
			tabTitle.TabTitle = resources.GetString("tabTitle.Text");
			tabDuplicateTitleTags.TabTitle = resources.GetString("tabDuplicateTitleTags.Text");
			tabDuplicateTitleCan.TabTitle = resources.GetString("tabDuplicateTitleCan.Text");
			tabWideTitleTags.TabTitle = resources.GetString("tabWideTitleTags.Text");
			tabShortTitleTags.TabTitle = resources.GetString("tabShortTitleTags.Text");
			tabTitleTooManyWords.TabTitle = resources.GetString("tabTitleTooManyWords.Text");
			tabNonInformativeTitleTags.TabTitle = resources.GetString("tabNonInformativeTitleTags.Text");
			tabLongTitleTags.TabTitle = resources.GetString("tabLongTitleTags.Text");
			tabDescr.TabTitle = resources.GetString("tabDescr.Text");
			tabDuplicateDescriptionTags.TabTitle = resources.GetString("tabDuplicateDescriptionTags.Text");
			tabDuplicateDescriptionCan.TabTitle = resources.GetString("tabDuplicateDescriptionCan.Text");
			tabTruncatedDescriptionTags.TabTitle = resources.GetString("tabTruncatedDescriptionTags.Text");
			tabShortDescriptionTags.TabTitle = resources.GetString("tabShortDescriptionTags.Text");
			tabLongDescriptionTags.TabTitle = resources.GetString("tabLongDescriptionTags.Text");
			tabMissing1stH1.TabTitle = resources.GetString("tabMissing1stH1.Text");
			tabMultipleH1.TabTitle = resources.GetString("tabMultipleH1.Text");
			tabDuplicatedFirstH1Tag.TabTitle = resources.GetString("tabDuplicatedFirstH1Tag.Text");
			tabDuplicatedFirstH1Can.TabTitle = resources.GetString("tabDuplicatedFirstH1Can.Text");
			lblReports.Text = resources.GetString("lblReports.Text");
			lblBreakdown.Text = resources.GetString("lblBreakdown.Text");
			// Reloading every row redraws the bound cells so converted texts pick up the new
			// culture. The casts require the summary store to be a FilterCollection and the
			// breakdown store to be the List set by BindBreakDown.
			if (gridSummary.DataStore != null)
				for (int count = ((FilterCollection<SuggestionSummaryItem>)gridSummary.DataStore).Count, i = 0; i < count; i++) gridSummary.ReloadData(i);
			if (gridBreakDown.DataStore != null)
				for (int count = ((List<BreakDownDescriptor>)gridBreakDown.DataStore).Count, i = 0; i < count; i++) gridBreakDown.ReloadData(i);
		}

		/// <summary>
		/// Reading this has a side effect: the controller refreshes its specialized text before the
		/// base TabTitle is returned.
		/// </summary>
		public string LocalizedTitle
		{
			get
			{
				controller.SetSpecializedLocalText();
				return TabTitle;
			}
		}

		/// <summary>
		/// Returns the pixel width of the text as it would be shown on one line of 1776 pixels:
		/// words are dropped from the end, with " ..." appended, until the result fits. Only the
		/// width of the rectangle is compared. Whitespace runs are collapsed, and null text throws
		/// on Split.
		/// </summary>
		public int GetPixelsWidth(string text)
		{
			var parts = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			var rectangle = new SizeF(1776f, 19);
			var dots = " ...";
			var longer = string.Empty;
			var i = parts.Length;
			using (var font = new Font("Arial", Platform.IsMac ? 19 : 14))
			{
				// For three words the tries are the full text, then "w1 w2 ...", then "w1 ...",
				// then " ..." at i = 0. The first width at or below 1776 is returned truncated to
				// int; if none fits the result is 0. Empty text measures the empty string.
				for (; i >= 0; i--)
				{
					longer = string.Join(" ", parts, 0, i);
					if (i < parts.Length) longer += dots;
					var size = font.MeasureString2(longer);
					if (size.Width <= rectangle.Width) return (int)size.Width;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns 0 for null or empty text, otherwise 2 when the whitespace-collapsed text is
		/// wider than 592 pixels in the font, else 1; the 120 height is not compared.
		/// Whitespace-only text still reaches the measurement as an empty string.
		/// </summary>
		public int GetDescrFittingLines(string text)
		{
			if (text == null || text.Length == 0) return 0;
			var parts = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			var shortText = string.Join(" ", parts);
			var rectangle = new SizeF(592f, 120f);
			using (var font = new Font("Arial", Platform.IsMac ? 13.5f : 10f))
			{
				var size = font.MeasureString2(shortText);
				return size.Width > rectangle.Width ? 2 : 1;
			}
		}

		/// <summary>
		/// The adapter wraps the matching page; myComp later unwraps it by casting back to
		/// TabPageAdapterEto.
		/// </summary>
		public ITabPageAdapter GetTabWrapper(HtmlSuggEnum suggEnum)
		{
			return new TabPageAdapterEto(GetTabPage(suggEnum));
		}

		/// <summary>
		/// The summary page has no enum here; None and any value not listed throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private CustomTabPage GetTabPage(HtmlSuggEnum suggEnum)
		{
			switch (suggEnum)
			{
				case HtmlSuggEnum.TitleTag: return tabTitle;
				case HtmlSuggEnum.DescriptionTag: return tabDescr;
				case HtmlSuggEnum.DuplicateTitleTags: return tabDuplicateTitleTags;
				case HtmlSuggEnum.DuplicateTitleCan: return tabDuplicateTitleCan;
				case HtmlSuggEnum.ShortTitleTags: return tabShortTitleTags;
				case HtmlSuggEnum.LongTitleTags: return tabLongTitleTags;
				case HtmlSuggEnum.NonInformativeTitleTags: return tabNonInformativeTitleTags;
				case HtmlSuggEnum.DuplicateDescriptionTags: return tabDuplicateDescriptionTags;
				case HtmlSuggEnum.DuplicateDescriptionCan: return tabDuplicateDescriptionCan;
				case HtmlSuggEnum.ShortDescriptionTags: return tabShortDescriptionTags;
				case HtmlSuggEnum.LongDescriptionTags: return tabLongDescriptionTags;
				case HtmlSuggEnum.WideTitleTags: return tabWideTitleTags;
				case HtmlSuggEnum.TitleTooManyWords: return tabTitleTooManyWords;
				case HtmlSuggEnum.TruncatedDescriptionTags: return tabTruncatedDescriptionTags;
				case HtmlSuggEnum.Missing1stH1: return tabMissing1stH1;
				case HtmlSuggEnum.MultipleH1: return tabMultipleH1;
				case HtmlSuggEnum.DuplicatedFirstH1Tag: return tabDuplicatedFirstH1Tag;
				case HtmlSuggEnum.DuplicatedFirstH1Can: return tabDuplicatedFirstH1Can;
			}
			throw new ArgumentOutOfRangeException(nameof(suggEnum));
		}

		/// <summary>
		/// The controller is aborted before the base view.
		/// </summary>
		public override void Abort()
		{
			controller.Abort();
			base.Abort();
		}

		/// <summary>
		/// Cast throws InvalidCastException if any item is not a SuggestionSummaryItem; ToList
		/// builds a new list for binding.
		/// </summary>
		public void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList)
		{
			var summaryList = iSummaryList.Cast<SuggestionSummaryItem>().ToList();
			gridSummary.SortableBind(summaryList, context);
		}

		/// <summary>
		/// The list is bound as is; Instance_LanguageChanged casts the store back to List.
		/// </summary>
		public void BindBreakDown(List<BreakDownDescriptor> breakDownList)
		{
			gridBreakDown.DataStore = breakDownList;
		}

		/// <summary>
		/// Each accessor casts the sub-view's Controller to the type its grid or tree is expected
		/// to carry; a mismatch throws InvalidCastException.
		/// </summary>
		public SuggestionGridPController GetSuggGridMissingTitle() { return (SuggestionGridPController)suggGridMissingTitle.Controller; }
		public SuggestionGridPController GetSuggGridMissingDescr() { return (SuggestionGridPController)suggGridMissingDescr.Controller; }
		public SuggestionTreeController GetSuggTreeTitleDupes() { return (SuggestionTreeController)suggTreeTitleDupes.Controller; }
		public SuggestionTreeController GetSuggTreeTitleDupesCan() { return (SuggestionTreeController)suggTreeTitleDupesCan.Controller; }
		public SuggestionTreeController GetSuggTreeShortTitles() { return (SuggestionTreeController)suggTreeShortTitles.Controller; }
		public SuggestionTreeController GetSuggTreeLongTitles() { return (SuggestionTreeController)suggTreeLongTitles.Controller; }
		public SuggestionTreeController GetSuggTreeNonInfoTitles() { return (SuggestionTreeController)suggTreeNonInfoTitles.Controller; }
		public SuggestionTreeController GetSuggTreeDescrDupes() { return (SuggestionTreeController)suggTreeDescrDupes.Controller; }
		public SuggestionTreeController GetSuggTreeDescrDupesCan() { return (SuggestionTreeController)suggTreeDescrDupesCan.Controller; }
		public SuggestionTreeController GetSuggTreeShortDescrs() { return (SuggestionTreeController)suggTreeShortDescrs.Controller; }
		public SuggestionTreeController GetSuggTreeLongDescrs() { return (SuggestionTreeController)suggTreeLongDescrs.Controller; }
		public SuggestionTreeController GetSuggTreeWideTitles() { return (SuggestionTreeController)suggTreeWideTitles.Controller; }
		public SuggestionTreeController GetSuggTreeTooManyWords() { return (SuggestionTreeController)suggTreeTooManyWords.Controller; }
		public SuggestionTreeController GetSuggTreeTruncatedDescrs() { return (SuggestionTreeController)suggTreeTruncatedDescrs.Controller; }
		public SuggestionGridPController GetSuggGridMissingH1() { return (SuggestionGridPController)suggGridMissing1stH1.Controller; }
		public SuggestionGridController GetSuggGridMultipleH1() { return (SuggestionGridController)suggGridMultipleH1.Controller; }
		public SuggestionTreeController GetSuggTreeFirstH1Dupes() { return (SuggestionTreeController)suggTree1stH1Dupes.Controller; }
		public SuggestionTreeController GetSuggTreeFirstH1DupesCan() { return (SuggestionTreeController)suggTree1stH1DupesCan.Controller; }

		/// <summary>
		/// Returns a new builder on every call.
		/// </summary>
		public ISuggestionSummaryItemBuilder GetSummaryItemBuilder()
		{
			return new SuggestionSummaryItemBuilderEto();
		}

		/// <summary>
		/// Orders reports by the index of their tab in tabControlTitle, so sorting follows the
		/// AddPage order: a tabTitle report (index 1) comes before a tabDescr report (index 4).
		/// Both TabPage values must be TabPageAdapterEto, as made by GetTabWrapper, or the cast
		/// throws.
		/// </summary>
		public int myComp(RepDescr<HtmlSuggEnum> x, RepDescr<HtmlSuggEnum> y)
		{
			var x0 = tabControlTitle.TabPages.IndexOf(((TabPageAdapterEto)x.TabPage).Tab);
			var x1 = tabControlTitle.TabPages.IndexOf(((TabPageAdapterEto)y.TabPage).Tab);
			return x0.CompareTo(x1);
		}

		/// <summary>
		/// Draws onto this form's own pie through the static overload.
		/// </summary>
		public void GraphBreakDown(CountersBreakDown breakDown)
		{
			GraphBreakDown(breakDown, pie);
		}

		/// <summary>
		/// Makes the pie visible in every case. With zero total items it only refreshes, adding no
		/// slices and avoiding a division by zero; otherwise it adds up to four slices in a fixed
		/// order and refreshes once at the end.
		/// </summary>
		internal static void GraphBreakDown(CountersBreakDown breakDown, PieChartViewer pie)
		{
			pie.Visible = true;
			if (breakDown.TotalItems == 0)
			{
				pie.Refresh();
				return;
			}
			AddSlice(pie, breakDown.NonHtmlItems, Colors.Gray, "ignored", breakDown.TotalItems);
			AddSlice(pie, breakDown.NoIndexItems, Colors.LightGrey, "noindex", breakDown.TotalItems);
			AddSlice(pie, breakDown.CanonicalItems, Colors.Green, "canonical", breakDown.TotalItems);
			AddSlice(pie, breakDown.NonCanonicalItems, Colors.LightGreen, "non canonical", breakDown.TotalItems);

			pie.Refresh();
		}

		/// <summary>
		/// Values of zero or less add no slice. The label shows the name, the raw value and the
		/// percentage in the current culture; the 0.##% format multiplies by 100, so a GetPerc
		/// result of 0.25 for 25 of 100 reads "canonical 25 (25%)".
		/// </summary>
		public static void AddSlice(PieChartViewer pie, int value, Color color1, string label, int total)
		{
			if (value <= 0) return;
			var perc = SuggestionsHelper.GetPerc(value, total);
			var label2 = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1} ({2:0.##%})", label, value, perc);
			pie.AddPieSlice(value, color1, label2);
		}

		/// <summary>
		/// Only on Mac the pie is invalidated so it repaints once the progress bar is gone.
		/// </summary>
		public override void ProgressBarGone()
		{
			if (Platform.IsMac) pie.Invalidate();
		}

		/// <summary>
		/// The activation decision is left wholly to the controller.
		/// </summary>
		public override bool ShouldIBeActivated(object parameter)
		{
			return controller.ShouldIBeActivated(parameter);
		}

		public void CloseForm() { }

		/// <summary>
		/// Checks IsDisposed first so repeated calls dispose only once.
		/// </summary>
		public void DisposeForm()
		{
			if (!IsDisposed)
				Dispose();
		}

		public bool IsFormDisposed => false;
		public bool IsSomethingDisposed() => false;

		/// <summary>
		/// Builds the outer layout: the summary link above the tab control, with only the tab
		/// control expanding; both fields are assigned inline, which is why the constructor calls
		/// this first.
		/// </summary>
		void InitializeComponent()
		{
			backgroundLayout = new StackLayout
			{
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Spacing = 6,
				Items =
				{
					new StackLayoutItem { Control = lnkShowSummary = new LinkButton(), Expand = false },
					new StackLayoutItem { Control = tabControlTitle = new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5, false, false), Expand = true }
				}
			};
			SetContent(backgroundLayout);
		}

		/// <summary>
		/// Removes the handler before adding it so each selector keeps exactly one subscription
		/// even when RegisterPageSelectors runs more than once.
		/// </summary>
		void rd(IPageSelector x)
		{
			x.PageNodeSelected -= controller.OnPageNodeSelected;
			x.PageNodeSelected += controller.OnPageNodeSelected;
		}
	}
}
