/*
 * Builds and runs a hreflang report screen with Eto.Forms. It has a summary tab, which holds a
 * per-report count grid, a breakdown grid and a pie chart, plus one detail tab for each suggestion
 * kind, and each detail tab hosts its own suggestion grid. The constructor creates every control,
 * hands the form to a new controller, and lays out the tabs. The public Bind, Graph and
 * grid-controller getter methods then let that controller push data back in. Switching tabs passes
 * through a Selecting gate and then reports the selected page and that tab's histogram bucket to
 * the controller. All visible text is read from the resource set of the WinForms form type, and a
 * language change reloads the grid rows so they repaint.
 */
#region using


using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Helpers;

using Eto.Forms;
using Eto.Drawing;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;
using BrameVel.Spider;
using BrameVel.BL.Histogram;


#endregion





namespace BrameVel.EtoFormGui.Forms
{
	public partial class InternationalSuggestionsForm : TabFormView, IInternationalSuggestionsFormView, ILocalizedTitle, ICloseView
	{
		/// <summary>
		/// Created in the constructor with this form as its view. It answers the detail-tab
		/// permission check, receives page and histogram notifications, and is aborted before the
		/// base class in Abort.
		/// </summary>
		InternationalSuggestionsFormController controller;

		#region ctors, Load

		/// <summary>
		/// The order of steps matters. InitializeComponent must run first because it creates
		/// lnkShowSummary and tabControl, which are used further down. The tab pages and the two
		/// labels must exist before Instance_LanguageChanged sets their text.
		/// </summary>
		public InternationalSuggestionsForm()
		{
			InitializeComponent();
			contextMenu = new ContextMenu();
			suggGridWithHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridWithoutHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridNotSelfReferringHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridOnlyOneHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridInconsistentHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridNoIndexWithHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridNonCanonicalWithHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridMissingGenericHRefLang = new SuggestionGridP() { Padding = 6 };

			suggGridHRefLangToNonCrawledUrls = new SuggestionGridP() { Padding = 6 };
			suggGridHRefLangToNonHtmlPages = new SuggestionGridP() { Padding = 6 };
			suggGridHRefLangToNoIndexPages = new SuggestionGridP() { Padding = 6 };
			suggGridHRefLangToNonCanonicalPages = new SuggestionGridP() { Padding = 6 };
			suggGridHRefLangToHttpIssueUrls = new SuggestionGridP() { Padding = 6 };
			suggGridHRefLangToNoReturnTag = new SuggestionGridP() { Padding = 6 };
			suggGridXDefaultToCachableRedirect = new SuggestionGridP() { Padding = 6 };
			suggGridWithUnknownLanguageCodes = new SuggestionGridP() { Padding = 6 };
			suggGridWithUnknownCountryCodes = new SuggestionGridP() { Padding = 6 };
			suggGridWithUnusualLanguageCountryPairs = new SuggestionGridP() { Padding = 6 };
			suggGridMissingXDefaultHRefLang = new SuggestionGridP() { Padding = 6 };
			suggGridNonMatchingLanguageDirectives = new SuggestionGridP() { Padding = 6 };

			suggGridHRefLangToOutOfSessionUrls = new SuggestionGridP() { Padding = 6 };

			// The summary column widths add up to 200 + 90 + 90 + 90 + 30 = 500, so they fit
			// inside the 520 (517 on Mac) grid width. The breakdown grid gets a fixed height, and
			// the pie below it takes the remaining space.
			gridSummary = new DataGridViewExView() { ShowPickColumns = false, Width = Platform.IsMac ? 517 : 520 };
			gridBreakDown = new DataGridViewExView() { Height = Platform.IsMac ? 132 : 158 };

			pie = new PieChartViewer(true);
			// The controller gets the form before any data is bound, so it can later call back
			// through the view interface methods shown below.
			controller = new InternationalSuggestionsFormController(this);
			this.Controller = controller;

			// The description column shows each summary row's Description as a link. Clicking it
			// opens the row's own TabPage.
			var descriptionCell = new LinkButtonSummaryCell<SuggestionSummaryItem>()
			{
				Func = m => m.Description
			};
			// Only on WPF is the link cell's Click event used to navigate. On Mac,
			// gridSummary_CellClick does the same job, so each platform has a single navigation
			// path.
			if (Platform.IsWpf)
			{
				descriptionCell.Click += (sender, e) => linkButton_Click(this, EventArgs.Empty);
			}

			gridSummary.AddPickColumn<SuggestionSummaryItem>(colSummaryDescription = new GridColumnEx
			{
				Name = "colSummaryDescription",
				DataCell = descriptionCell,
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 200
			},
																   typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
																   x => x.Description);

			// Count is converted to text with ToString and centered. The convert-back function is
			// null because the column is read-only.
			gridSummary.AddPickColumn<SuggestionSummaryItem>(colSummaryCount = new GridColumnEx
			{
				Name = "colSummaryCount",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((SuggestionSummaryItem r) => r.Count)
							.Convert(s => s.ToString(), null),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 90
			},
															typeof (BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
															x => x.Count);


			gridSummary.AddPickColumn<SuggestionSummaryItem>(colTotValidPages = new GridColumnEx
			{
				Name = "colTotValidPages",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((SuggestionSummaryItem r) => r.TotValidPages)
							.Convert(s => s.ToString(), null),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 90
			},
										   typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
										   x => x.TotValidPages);


			// The "0.##%" format multiplies by 100 and keeps up to two decimals. For example,
			// 0.1234 shows as "12.34%", 0.5 shows as "50%", and 0.12345 rounds to "12.35%".
			gridSummary.AddPickColumn<SuggestionSummaryItem>(colPercentage = new GridColumnEx
			{
				Name = "colPercentage",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((SuggestionSummaryItem r) => r.Percentage)
							.Convert(s => s.ToString("0.##%"), null),
					TextAlignment = TextAlignment.Center
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 90
			},
										   typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
										   x => x.Percentage);

			gridSummary.AddPickColumn<SuggestionSummaryItem>(colBitmap = new GridColumnEx
			{
				Name = "colBitmap",
				DataCell = new ImageViewCell
				{
					Binding = Binding.Property((SuggestionSummaryItem r) => r.Bitmap)
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 30
			},
										   typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
										   x => x.Bitmap, typeof(bool), true, TextAlignment.Center);

			// Mac gets a cell-click handler for description navigation in place of the WPF link
			// click subscribed above.
			if (Platform.IsMac)
			{
				gridSummary.CellClick += gridSummary_CellClick;
			}
			// The right-click menu is built fresh on each click from the grid's own items; see
			// gridSummary_RightMouseButtonClicked.
			gridSummary.RightMouseButtonClicked += gridSummary_RightMouseButtonClicked;

			gridBreakDown.AddPickColumn<BreakDownDescriptor>(colValue = new GridColumnEx
			{
				Name = "colValue",
				DataCell = new TextBoxCell
				{
					Binding = Binding.Property((BreakDownDescriptor r) => r.Value)
							.Convert(s => s.ToString(), null),
					TextAlignment = TextAlignment.Right
				},
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 60
			},
										 typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
										 x => x.Value);

			// A null Description is shown as an empty string, so the text cell never binds to
			// null.
			gridBreakDown.AddPickColumn<BreakDownDescriptor>(colDescription = new GridColumnEx
			{
				Name = "colDescription",
				DataCell =
					new TextBoxCell { Binding = Binding.Property((BreakDownDescriptor r) => r.Description ?? String.Empty) },
				Editable = false,
				AutoSize = false,
				Sortable = false,
				Width = 400
			},
			typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm), true, false, true,
			x => x.Description);
			
			// DummyView wraps the summary layout as an IView so it can become a CustomTabPage like
			// the suggestion grids. On the left, the label and summary grid are not stretched
			// horizontally. The right column stretches, and inside it the pie takes the space left
			// under the breakdown grid.
			IView dummy;
			dummy = new DummyView(new StackLayout
			{
				Orientation = Orientation.Horizontal,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Padding = 20,
				Spacing = 20,
				Items =
				{
					new StackLayoutItem(new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						Items =
						{
							new StackLayoutItem(lblReports = new Label(), false),
							new StackLayoutItem(gridSummary, true),
						}
					}, false),


					new StackLayoutItem(new StackLayout
					{
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						Spacing = 6,
						Items =
						{
							new StackLayoutItem( new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								Items =
								{
									new StackLayoutItem(lblBreakDown = new Label(), false),
									new StackLayoutItem(gridBreakDown, false),
								}
								}, false),
							new StackLayoutItem(pie, true),
						}
					}, true)
				}
			});
			
			// Each detail tab wraps exactly one suggestion grid. GetTabPage maps each
			// InterSuggEnum value back to one of these pages.
			tabSummary = new CustomTabPage(dummy);

			tabWithHRefLang = new CustomTabPage(suggGridWithHRefLang);
			tabWithoutHRefLang = new CustomTabPage(suggGridWithoutHRefLang);
			tabNotSelfReferringHRefLang = new CustomTabPage(suggGridNotSelfReferringHRefLang);
			tabOnlyOneHRefLang = new CustomTabPage(suggGridOnlyOneHRefLang);
			tabInconsistentHRefLang = new CustomTabPage(suggGridInconsistentHRefLang);
			tabNoIndexWithHRefLang = new CustomTabPage(suggGridNoIndexWithHRefLang);
			tabNonCanonicalWithHRefLang = new CustomTabPage(suggGridNonCanonicalWithHRefLang);
			tabMissingGenericHRefLang = new CustomTabPage(suggGridMissingGenericHRefLang);

			tabHRefLangToOutOfSessionUrls = new CustomTabPage(suggGridHRefLangToOutOfSessionUrls);
			tabHRefLangToNonCrawledUrls = new CustomTabPage(suggGridHRefLangToNonCrawledUrls);
			tabHRefLangToNonHtmlPages = new CustomTabPage(suggGridHRefLangToNonHtmlPages);
			tabHRefLangToNoIndexPages = new CustomTabPage(suggGridHRefLangToNoIndexPages);
			tabHRefLangToNonCanonicalPages = new CustomTabPage(suggGridHRefLangToNonCanonicalPages);
			tabHRefLangToHttpIssueUrls = new CustomTabPage(suggGridHRefLangToHttpIssueUrls);
			tabHRefLangToNoReturnTag = new CustomTabPage(suggGridHRefLangToNoReturnTag);
			tabXDefaultToCachableRedirect = new CustomTabPage(suggGridXDefaultToCachableRedirect);
			tabWithUnknownLanguageCodes = new CustomTabPage(suggGridWithUnknownLanguageCodes);
			tabWithUnknownCountryCodes = new CustomTabPage(suggGridWithUnknownCountryCodes);
			tabWithUnusualLanguageCountryPairs = new CustomTabPage(suggGridWithUnusualLanguageCountryPairs);
			tabMissingXDefaultHRefLang = new CustomTabPage(suggGridMissingXDefaultHRefLang);
			tabNonMatchingLanguageDirectives = new CustomTabPage(suggGridNonMatchingLanguageDirectives);
			// Called here, after every tab page and both labels exist but before the pages are
			// added, so each tab already has its localized title when it is added.
			Instance_LanguageChanged(this, EventArgs.Empty);


			// The AddPage order, not the construction order above, sets the visible tab order. For
			// example, the missing x-default tab appears right after the missing generic one.
			tabControl.AddPage(tabSummary, false, false);

			tabControl.AddPage(tabWithHRefLang, false, false);
			tabControl.AddPage(tabWithoutHRefLang, false, false);
			tabControl.AddPage(tabNotSelfReferringHRefLang, false, false);
			tabControl.AddPage(tabOnlyOneHRefLang, false, false);
			tabControl.AddPage(tabInconsistentHRefLang, false, false);
			tabControl.AddPage(tabNoIndexWithHRefLang, false, false);
			tabControl.AddPage(tabNonCanonicalWithHRefLang, false, false);
			tabControl.AddPage(tabMissingGenericHRefLang, false, false);
			tabControl.AddPage(tabMissingXDefaultHRefLang, false, false);
			tabControl.AddPage(tabWithUnknownLanguageCodes, false, false);
			tabControl.AddPage(tabWithUnknownCountryCodes, false, false);
			tabControl.AddPage(tabWithUnusualLanguageCountryPairs, false, false);

			tabControl.AddPage(tabHRefLangToOutOfSessionUrls, false, false);
			tabControl.AddPage(tabHRefLangToNonCrawledUrls, false, false);
			tabControl.AddPage(tabHRefLangToNonHtmlPages, false, false);
			tabControl.AddPage(tabHRefLangToNoIndexPages, false, false);
			tabControl.AddPage(tabHRefLangToNonCanonicalPages, false, false);
			tabControl.AddPage(tabHRefLangToHttpIssueUrls, false, false);
			tabControl.AddPage(tabHRefLangToNoReturnTag, false, false);
			tabControl.AddPage(tabXDefaultToCachableRedirect, false, false);
			tabControl.AddPage(tabNonMatchingLanguageDirectives, false, false);

			// The initial selection is set before the SelectedIndexChanged and Selecting handlers
			// are attached. As a result, neither tabControl_SelectedIndexChanged nor
			// tabControl_Selecting runs for this first selection.
			tabControl.SelectedPage = tabSummary;
			this.tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
			this.lnkShowSummary.Click += lnkShowSummary_Click;
			this.AutoHideRightPanes = true;

			this.tabControl.Selecting += tabControl_Selecting;
		}

		
		/// <summary>
		/// Gates tab switching. The summary tab is always allowed, and any detail tab is allowed
		/// only when the controller reports that the user can see detail tabs. Otherwise the switch
		/// is cancelled, the current tab stays selected, and the controller's promo is invoked.
		/// </summary>
		private void tabControl_Selecting(object sender, CustomTabControlCancelEventArgs e)
		{
			if (e.TabPage == tabSummary)
				return;

			if (this.controller.UserCanSeeDetailTabs)
				return;

			e.Cancel = true;
			this.controller.InvokePromo();
		}

		/// <summary>
		/// Queues the action on the Eto UI thread without blocking the caller, so work started off
		/// the UI thread can update controls.
		/// </summary>
		public void InvokeAsync(Action action)
		{
			Eto.Forms.Application.Instance.AsyncInvoke(action);
		}

		/// <summary>
		/// Hooks the controller's page-selected handler onto the pages found in the tab control.
		/// The handler is removed before it is added, so calling this more than once still leaves a
		/// single subscription per page, because removing a handler that is not attached does
		/// nothing.
		/// </summary>
		public void RegisterPageSelectors()
		{
			UISuggestionsHelper.RegisterPageSelectors(this.tabControl.TabPages, x =>
			{
				x.PageNodeSelected -= controller.OnPageNodeSelected;
				x.PageNodeSelected += controller.OnPageNodeSelected;
			});
		}

		void lnkShowSummary_Click(object sender, EventArgs e)
		{
			this.tabControl.SelectedPage = this.tabSummary;
		}

		/// <summary>
		/// Runs after a tab switch has passed the Selecting gate. It first reports the page
		/// selected in the new tab, then the tab's histogram bucket, which can be null, for example
		/// when the tab's Tag holds no InterSuggEnum.
		/// </summary>
		void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			var crawledPage = UISuggestionsHelper.GetSelectedPage(this.tabControl.SelectedPage);
			controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(crawledPage, null));

			var histoBucketArgs = new ItemEventArgs<HistoBucketCollection<CrawledPage>>(this.GetSelectedTabHistoBucket(this.tabControl.SelectedPage));
			controller.OnHistographSourceChanged(sender, histoBucketArgs);
		}

		/// <summary>
		/// Return the HistoBucket associated with tab page, or null.
		/// </summary>
		private HistoBucketCollection<CrawledPage> GetSelectedTabHistoBucket(CustomTabPage tabPage)
		{
			// The lookup goes from the tab's Tag, to the InterSuggEnum value, to the first
			// matching report in controller.Reports. If no report matches, the result stays null.
			HistoBucketCollection<CrawledPage> ret = null;
			InterSuggEnum sugg = InternationalSuggestionsForm.GetSelectedSuggEnum(tabPage);

			RepDescr<InterSuggEnum> found = this.controller.Reports.Find(delegate(RepDescr<InterSuggEnum> x) { return x.SuggEnum == sugg; });
			if (found != null)
				ret = found.HistoBucket;
			return ret;
		}

		/// <summary>
		/// Requires the Tag's runtime type to be exactly InterSuggEnum. A null Tag, or a Tag of any
		/// other type such as a boxed int, gives InterSuggEnum.None.
		/// </summary>
		private static  InterSuggEnum GetSelectedSuggEnum(CustomTabPage tabPage)
		{
			object tagValue = tabPage.Tag;
			if (tagValue == null || tagValue.GetType() != typeof(InterSuggEnum))
				return InterSuggEnum.None;
			return (InterSuggEnum)tagValue;
		}


		/// <summary>
		/// Used only on WPF, through the description link cell. If no row is selected, the click
		/// does nothing.
		/// </summary>
		private void linkButton_Click(object sender, EventArgs e)
		{
			var selectedItem = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
			if (selectedItem == null ) { return; }
			tabControl.SelectedPage = selectedItem.TabPage;
		}
		
		/// <summary>
		/// On Mac, only a primary-button click counts. The clicked row is selected first so that
		/// GetSelectedItem returns that row, and only a click in the description column moves to
		/// the row's tab. Clicks in other columns just select the row.
		/// </summary>
		private void gridSummary_CellClick(object sender, GridCellMouseEventArgs e)
		{
			if (e.Buttons != MouseButtons.Primary) { return; }
			gridSummary.SelectRow(e.Row);
			if (e.GridColumn == colSummaryDescription)
			{
				var selectedItem = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
				if (selectedItem == null) { return; }
				tabControl.SelectedPage = selectedItem.TabPage;
			}
		}

		/// <summary>
		/// A single menu instance is reused. It is created in the constructor, and its items are
		/// cleared and rebuilt on every right click.
		/// </summary>
		ContextMenu contextMenu;

		private void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
		{
			// The menu is cleared first so items from an earlier click are not duplicated. A null
			// entry from the grid stands for a separator.
			contextMenu.Items.Clear();
			foreach (MenuItem mi in gridSummary.GetContextMenuItems())
			{
				if (mi == null) { contextMenu.Items.AddSeparator(); continue; }
				contextMenu.Items.Add(mi);
			}
			contextMenu.Show(this);
		}

		#region FormBehaviour

		/// <summary>
		/// The strings come from the resource set of the WinForms form type, so both UIs share one
		/// set of keys. This method runs once from the constructor and again whenever the language
		/// changes.
		/// </summary>
		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			var resources = new ComponentResourceManager(typeof (BrameVel.WinFormGui.Forms.InternationalSuggestionsForm));
			this.lnkShowSummary.Text = resources.GetString("lnkShowSummary.Text");

			tabSummary.TabTitle = resources.GetString("tabSummary.Text");
			tabWithHRefLang.TabTitle = resources.GetString("tabWithHRefLang.Text");
			tabWithoutHRefLang.TabTitle = resources.GetString("tabWithoutHRefLang.Text");
			tabNotSelfReferringHRefLang.TabTitle = resources.GetString("tabNotSelfReferringHRefLang.Text");
			tabOnlyOneHRefLang.TabTitle = resources.GetString("tabOnlyOneHRefLang.Text");
			tabInconsistentHRefLang.TabTitle = resources.GetString("tabInconsistentHRefLang.Text");
			tabNoIndexWithHRefLang.TabTitle = resources.GetString("tabNoIndexWithHRefLang.Text");
			tabNonCanonicalWithHRefLang.TabTitle = resources.GetString("tabNonCanonicalWithHRefLang.Text");
			tabMissingGenericHRefLang.TabTitle = resources.GetString("tabMissingGenericHRefLang.Text");
			tabHRefLangToOutOfSessionUrls.TabTitle = resources.GetString("tabHRefLangToOutOfSessionUrls.Text");
			tabHRefLangToNonCrawledUrls.TabTitle = resources.GetString("tabHRefLangToNonCrawledUrls.Text");
			tabHRefLangToNonHtmlPages.TabTitle = resources.GetString("tabHRefLangToNonHtmlPages.Text");
			tabHRefLangToNoIndexPages.TabTitle = resources.GetString("tabHRefLangToNoIndexPages.Text");
			tabHRefLangToNonCanonicalPages.TabTitle = resources.GetString("tabHRefLangToNonCanonicalPages.Text");
			tabHRefLangToHttpIssueUrls.TabTitle = resources.GetString("tabHRefLangToHttpIssueUrls.Text");
			tabHRefLangToNoReturnTag.TabTitle = resources.GetString("tabHRefLangToNoReturnTag.Text");
			tabXDefaultToCachableRedirect.TabTitle = resources.GetString("tabXDefaultToCachableRedirect.Text");
			tabWithUnknownLanguageCodes.TabTitle = resources.GetString("tabWithUnknownLanguageCodes.Text");
			tabWithUnknownCountryCodes.TabTitle = resources.GetString("tabWithUnknownCountryCodes.Text");
			tabWithUnusualLanguageCountryPairs.TabTitle = resources.GetString("tabWithUnusualLanguageCountryPairs.Text");
			tabMissingXDefaultHRefLang.TabTitle = resources.GetString("tabMissingXDefaultHRefLang.Text");
			tabNonMatchingLanguageDirectives.TabTitle = resources.GetString("tabNonMatchingLanguageDirectives.Text");
			this.lblReports.Text = resources.GetString("lblReports.Text");
			this.lblBreakDown.Text = resources.GetString("lblBreakdown.Text");

			// Required to redraw the content of the grid agter a change of culture.
			if (gridSummary.DataStore != null)
			{
				// The row count is captured once in i, and l goes from 0 to i - 1, reloading one
				// row at a time. The cast expects the summary DataStore to be a FilterCollection
				// of SuggestionSummaryItem.
				for (int i = ((FilterCollection<SuggestionSummaryItem>)gridSummary.DataStore).Count, l=0; l < i; l++)
				{
					gridSummary.ReloadData(l);
				}
			}
			if (gridBreakDown.DataStore != null)
			{
				// The cast matches what BindBreakDown stores, which is the same
				// List<BreakDownDescriptor> instance passed in.
				for (int i = ((List<BreakDownDescriptor>)gridBreakDown.DataStore).Count, l = 0; l < i; l++)
				{
					gridBreakDown.ReloadData(l);
				}
			}
		}

		#endregion

		#endregion

		public string LocalizedTitle
		{
			get { return LocalizedTitle2; }
		}

		/// <summary>
		/// A new resource manager is created on each read, so the title is looked up for the UI
		/// culture current at that moment, not the culture the form was built with.
		/// </summary>
		public static string LocalizedTitle2
		{ 
			get
			{
				var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.InternationalSuggestionsForm));
				return resources.GetString("$this.Text");
			}
		}

		/// <summary>
		/// Wraps the detail tab for the given suggestion in an Eto adapter, so callers can work
		/// with it through ITabPageAdapter.
		/// </summary>
		public ITabPageAdapter GetTabWrapper(InterSuggEnum suggEnum)
		{
			return new TabPageAdapterEto(GetTabPage(suggEnum));
		}

		/// <summary>
		/// The summary tab has no enum value. InterSuggEnum.None, and any value not listed here,
		/// throws ArgumentOutOfRangeException, so a new suggestion kind needs its own case here as
		/// well as a tab.
		/// </summary>
		private CustomTabPage GetTabPage(InterSuggEnum suggEnum)
		{
			switch (suggEnum)
			{
				case InterSuggEnum.WithHRefLang: return this.tabWithHRefLang;
				case InterSuggEnum.WithoutHRefLang: return this.tabWithoutHRefLang;
				case InterSuggEnum.NotSelfReferringHRefLang: return this.tabNotSelfReferringHRefLang;
				case InterSuggEnum.OnlyOneHRefLang: return this.tabOnlyOneHRefLang;
				case InterSuggEnum.InconsistentHRefLang: return this.tabInconsistentHRefLang;
				case InterSuggEnum.NoIndexWithHRefLang: return this.tabNoIndexWithHRefLang;
				case InterSuggEnum.NonCanonicalWithHRefLang: return this.tabNonCanonicalWithHRefLang;
				case InterSuggEnum.MissingGenericHRefLang: return this.tabMissingGenericHRefLang;
				case InterSuggEnum.MissingXDefaultHRefLang: return this.tabMissingXDefaultHRefLang;
				case InterSuggEnum.WithUnknownLanguageCodes: return this.tabWithUnknownLanguageCodes;
				case InterSuggEnum.WithUnknownCountryCodes: return this.tabWithUnknownCountryCodes;
				case InterSuggEnum.WithUnusualLanguageCountryPairs: return this.tabWithUnusualLanguageCountryPairs;
				case InterSuggEnum.HRefLangToOutOfSessionUrls: return this.tabHRefLangToOutOfSessionUrls;
				case InterSuggEnum.HRefLangToNonCrawledUrls: return this.tabHRefLangToNonCrawledUrls;
				case InterSuggEnum.HRefLangToNonHtmlPages: return this.tabHRefLangToNonHtmlPages;
				case InterSuggEnum.HRefLangToNoIndexPages: return this.tabHRefLangToNoIndexPages;
				case InterSuggEnum.HRefLangToNonCanonicalPages: return this.tabHRefLangToNonCanonicalPages;
				case InterSuggEnum.HRefLangToHttpIssueUrls: return this.tabHRefLangToHttpIssueUrls;
				case InterSuggEnum.HRefLangToNoReturnTag: return this.tabHRefLangToNoReturnTag;
				case InterSuggEnum.XDefaultToCachableRedirect: return this.tabXDefaultToCachableRedirect;
				case InterSuggEnum.NonMatchingLanguageDirectives: return this.tabNonMatchingLanguageDirectives;
				default: throw new ArgumentOutOfRangeException("suggEnum");
			}
		}

		#region IAbortable

		/// <summary>
		/// The controller is aborted first, then the base class.
		/// </summary>
		public override void Abort()
		{
			controller.Abort();
			base.Abort();
		}

		#endregion


		/// <summary>
		/// Cast throws InvalidCastException if any item is not a SuggestionSummaryItem, so the
		/// items passed in must be of that concrete type. The list is copied into a new list before
		/// it is bound.
		/// </summary>
		public void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList)
		{
			List<SuggestionSummaryItem> summaryList = iSummaryList.Cast<SuggestionSummaryItem>().ToList();
			gridSummary.SortableBind(summaryList, context);
		}

		public void BindBreakDown(List<BreakDownDescriptor> breakDownList)
		{
			// The list is stored as it is, with no copy, and Instance_LanguageChanged relies on
			// the DataStore being this List type.
			this.gridBreakDown.DataStore = breakDownList; 
		}

		/// <summary>
		/// Each getter below returns its grid's Controller cast to the WinForms
		/// SuggestionGridPController type. If that controller is of any other type, the cast throws
		/// InvalidCastException.
		/// </summary>
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridWithHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridWithHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridWithoutHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridWithoutHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridNotSelfReferringHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridNotSelfReferringHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridOnlyOneHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridOnlyOneHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridInconsistentHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridInconsistentHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridNoIndexWithHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridNoIndexWithHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridNonCanonicalWithHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridNonCanonicalWithHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridMissingGenericHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridMissingGenericHRefLang.Controller;
		}

		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridMissingXDefaultHRefLang()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridMissingXDefaultHRefLang.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridWithUnknownLanguageCodes()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridWithUnknownLanguageCodes.Controller;
		}

		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridWithUnknownCountryCodes()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridWithUnknownCountryCodes.Controller;
		}

		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridWithUnusualLanguageCountryPairs()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridWithUnusualLanguageCountryPairs.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToOutOfSessionUrls()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToOutOfSessionUrls.Controller;
		}

		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToNonCrawledUrls()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToNonCrawledUrls.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToNonHtmlPages()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToNonHtmlPages.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToNoIndexPages()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToNoIndexPages.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToNonCanonicalPages()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToNonCanonicalPages.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToHttpIssueUrls()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToHttpIssueUrls.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridHRefLangToNoReturnTag()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridHRefLangToNoReturnTag.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridXDefaultToCachableRedirect()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridXDefaultToCachableRedirect.Controller;
		}
		
		public BrameVel.WinFormGui.Controls.SuggestionGridPController GetSuggGridNonMatchingLanguageDirectives()
		{
			return (BrameVel.WinFormGui.Controls.SuggestionGridPController)suggGridNonMatchingLanguageDirectives.Controller;
		}

		/// <summary>
		/// Returns a new Eto builder on every call.
		/// </summary>
		public ISuggestionSummaryItemBuilder GetSummaryItemBuilder()
		{
			return new SuggestionSummaryItemBuilderEto();
		}

		public void GraphBreakDown(CountersBreakDownHRefLang breakDown)
		{
			GraphBreakDown(breakDown, this.pie);
		}

		/// <summary>
		/// The pie is made visible even when there is nothing to draw. If TotalItems is 0, it is
		/// only refreshed and no slice is added, so AddSlice is never given a zero total. Otherwise
		/// four slices are added in a fixed order (non-HTML in gray, no hreflang in light blue,
		/// hreflang with issues in red, hreflang without issues in green), each passed its own
		/// count plus the shared total, and the pie is then refreshed.
		/// </summary>
		private void GraphBreakDown(CountersBreakDownHRefLang breakDown, PieChartViewer pie)
		{
			pie.Visible = true;
			if (breakDown.TotalItems == 0)
			{
				pie.Refresh();
				return;
			}
			HtmlSuggestionsForm.AddSlice(pie, breakDown.NonHtmlItems, Colors.Gray, Strings.BreakDownPieNonHtml, breakDown.TotalItems);
			HtmlSuggestionsForm.AddSlice(pie, breakDown.NoHRefLang, Colors.LightBlue, Strings.BreakDownPieIntSuggNoHreflang, breakDown.TotalItems);
			HtmlSuggestionsForm.AddSlice(pie, breakDown.HRefLangWithIssues, Colors.Red, Strings.BreakDownPieIntSuggHreflangWIthIssues, breakDown.TotalItems);
			HtmlSuggestionsForm.AddSlice(pie, breakDown.HRefLangWithoutIssues, Colors.Green, Strings.BreakDownPieIntSuggHreflangNoIssues, breakDown.TotalItems);
			pie.Refresh();
		}

		/// <summary>
		/// After the progress bar has disapeared, we want to refresh the pie, on Macs.
		/// </summary>
		public override void ProgressBarGone()
		{
			// Only Mac needs the extra repaint; other platforms do nothing here.
			if (Platform.IsMac)
				this.pie.Invalidate();
		}

		/// <summary>
		/// The activation decision is left entirely to the controller.
		/// </summary>
		public override bool ShouldIBeActivated(Object parameter)
		{
			return controller.ShouldIBeActivated(parameter);
		}

		public void CloseForm()
		{
		}

		public void DisposeForm()
		{
			// The IsDisposed check makes repeated calls harmless, so the form is disposed at most
			// once through this method.
			if (!this.IsDisposed)
			{
				base.Dispose();
			}
		}

		public bool IsFormDisposed
		{
			get
			{
				return this.IsDisposed;
			}

		}

		public bool IsSomethingDisposed()
		{
			return false;
		}
	}
}
