/*
 * Shows a Google Analytics suggestion report as a tabbed Eto view: one summary tab holds a summary
 * grid, a breakdown grid, a codes grid and a pie chart, and eight more tabs each hold one
 * suggestion grid. A GASuggestionsFormController, built in the constructor with this view, fills
 * the view through the Bind and GraphBreakDown methods and reaches each tab's grid controller
 * through the accessors. Page selection is reported back to it through OnPageNodeSelected.
 * Clicking a summary description switches to the tab stored on that summary item. That click
 * arrives through the link cell on WPF and through a cell click on Mac. Display text comes from
 * the resources of the WinForms GASuggestionsForm type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using BrameVel.BL;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.Events;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Properties;
using Resources = BrameVel.WinFormGui.Properties.Resources;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Forms;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Tools;
using BrameVel.EtoFormGui.Controls;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using WinGASuggestionsForm = BrameVel.WinFormGui.Forms.GASuggestionsForm;

namespace BrameVel.EtoFormGui.Forms
{
	public class GASuggestionsForm : TabFormView, IGASuggestionsFormView, ILocalizedTitle, ICloseView
	{
		/// <summary>
		/// Created in the constructor with this view, and also assigned to the base Controller
		/// property; later calls such as Abort, LocalizedTitle and page selection go to it.
		/// </summary>
		private GASuggestionsFormController controller;
		private ContextMenu contextMenu;
		/// <summary>
		/// Kept so gridSummary_CellClick can tell a click on the description column from clicks on
		/// the other summary columns.
		/// </summary>
		private GridColumnEx colSummaryDescription;
		private PieChartViewer pie;
		private LinkButton lnkShowSummary;
		/// <summary>
		/// Created in InitializeComponent, so it already exists when the constructor adds pages and
		/// hooks its events.
		/// </summary>
		private CustomTabControl tabControl;
		private CustomTabPage tabSummary;
		private CustomTabPage tabMissingGACode;
		private CustomTabPage tabRepeatedGACode;
		private CustomTabPage tabMultipleGACode;
		private CustomTabPage tabHavingSynchScript;
		private CustomTabPage tabWithGACustomVars;
		private CustomTabPage tabHavingUrchinCode;
		private CustomTabPage tabNoGaAndNoGtm;
		private CustomTabPage tabBothGaAndGtm;
		/// <summary>
		/// Each suggestion grid below becomes the whole content of the tab of the same suffix;
		/// GetTabPage and the GetSuggGrid accessors rely on that one-to-one pairing.
		/// </summary>
		private SuggestionGridP suggGridMissingGACode;
		private SuggestionGridP suggGridRepeatedGACode;
		private SuggestionGridP suggGridMultipleGACode;
		private SuggestionGridP suggGridHavingSynchScript;
		private SuggestionGridP suggGridWithGACustomVars;
		private SuggestionGridP suggGridHavingUrchinCode;
		private SuggestionGridP suggGridNoGaAndNoGtm;
		private SuggestionGridP suggGridBothGaAndGtm;
		private DataGridViewExView gridSummary;
		private DataGridViewExView gridBreakDown;
		private DataGridViewExView dgvCodes;
		private Label lblBreakdown;
		private Label lblReports;
		private Label lblCodes;

		public GASuggestionsForm()
		{
			// Runs first because it creates lnkShowSummary and tabControl, which the rest of the
			// constructor assigns text to, adds pages to and subscribes to.
			InitializeComponent();

            contextMenu = new ContextMenu();
            AutoHideRightPanes = true;

            gridSummary = new DataGridViewExView { ShowPickColumns = false };
            gridBreakDown = new DataGridViewExView();
            dgvCodes = new DataGridViewExView();
            pie = new PieChartViewer(true);

            suggGridMissingGACode = new SuggestionGridP { Padding = 6 };
            suggGridRepeatedGACode = new SuggestionGridP { Padding = 6 };
            suggGridMultipleGACode = new SuggestionGridP { Padding = 6 };
            suggGridHavingSynchScript = new SuggestionGridP { Padding = 6 };
            suggGridWithGACustomVars = new SuggestionGridP { Padding = 6 };
            suggGridHavingUrchinCode = new SuggestionGridP { Padding = 6 };
            suggGridNoGaAndNoGtm = new SuggestionGridP { Padding = 6 };
            suggGridBothGaAndGtm = new SuggestionGridP { Padding = 6 };



			// The grids are created before this point, so every grid field is set by the time the
			// controller is constructed with this view.
			controller = new GASuggestionsFormController(this);
			Controller = controller;

			// Each of the eight suggestion grids is given the same two mandatory columns, Score
			// and Outlinks.
			suggGridMissingGACode.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score, 
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridRepeatedGACode.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridMultipleGACode.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridHavingSynchScript.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridWithGACustomVars.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridHavingUrchinCode.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

			suggGridNoGaAndNoGtm.SetMandatoryColumns(
				SuggestionGridPController.ColumnP.Score,
				SuggestionGridPController.ColumnP.Outlinks);

            suggGridBothGaAndGtm.SetMandatoryColumns (
                SuggestionGridPController.ColumnP.Score,
                SuggestionGridPController.ColumnP.Outlinks);

            //==============================================
            dgvCodes.AddPickColumn<CodeCounter>(new GridColumnEx
            {
                Name = "colCode",
                DataCell = new TextBoxCell { Binding = Binding.Property((CodeCounter r) => r.Code)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 120
            }, typeof(WinGASuggestionsForm), true, false, true, r => r.Code, typeof(string), true);

            // Count is an int, so the binding converts it with ToString for the text cell; for
            // example 12 shows as "12".
            dgvCodes.AddPickColumn<CodeCounter>(new GridColumnEx
            {
                Name = "colCount",
                DataCell = new TextBoxCell { Binding = Binding.Property((CodeCounter r) => r.Count).Convert(s => s.ToString(), null)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 90
            }, typeof(WinGASuggestionsForm), true, false, true, r => r.Count, typeof(int), true);

            dgvCodes.AddPickColumn<CodeCounter>(new GridColumnEx
            {
                Name = "colCodeType",
                DataCell = new TextBoxCell { Binding = Binding.Property((CodeCounter r) => r.CodeType).Convert(s => s.ToString(), null)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 90
            }, typeof(WinGASuggestionsForm), true, false, true, r => r.CodeType, typeof(string), true);

            //========================================

            var linkButton = new LinkButtonSummaryCell<SuggestionSummaryItem> { Func = m => m.Description };

            // Only on WPF does the link cell's own Click navigate. Mac uses gridSummary_CellClick
            // instead, so a platform gets one of these two paths.
            if (Platform.IsWpf)
            {
                // The original sender and arguments are dropped; linkButton_Click works only from
                // the grid's selected row, not from which cell raised the click.
                linkButton.Click += (sender,e)=>linkButton_Click(this, EventArgs.Empty);
            }
            
            gridSummary.AddPickColumn<SuggestionSummaryItem>(
                (colSummaryDescription = new GridColumnEx
            {
                Name = "colSummaryDescription"
                , DataCell = linkButton
                , Editable = false, AutoSize = false, Sortable = false, Width = 200
            }),
                typeof(WinGASuggestionsForm), true, false, true, x=>x.Description, typeof(string), true);

            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                Name = "colSummaryCount",
                DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Count).Convert(s => s.ToString(), null)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 90
            }, typeof(WinGASuggestionsForm), true, false, true, x=>x.Count, typeof(string), true);

            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                Name = "colTotValidPages",
                DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.TotValidPages).Convert(s => s.ToString(), null)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 90
            }, typeof(WinGASuggestionsForm), true, false, true, x=>x.TotValidPages, typeof(string), true);

            // The "0.##%" format multiplies by 100 and keeps at most two decimals, so 0.4567 shows
            // as "45.67%" and 0.5 as "50%".
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                Name = "colPercentage",
                DataCell = new TextBoxCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Percentage).Convert(s => s.ToString("0.##%"), null)
                                             , TextAlignment = TextAlignment.Center }
                , Editable = false, AutoSize = false, Sortable = false, Width = 90
            }, typeof(WinGASuggestionsForm), true, false, true, x=>x.Percentage, typeof(string), true);

            // Shows the item's Bitmap as an image cell in a narrow 30-pixel column.
            gridSummary.AddPickColumn<SuggestionSummaryItem>(new GridColumnEx
            {
                Name = "colBitmap",
                DataCell = new ImageViewCell { Binding = Binding.Property((SuggestionSummaryItem r) => r.Bitmap) },
                Editable = false, AutoSize = false, Sortable = false, Width = 30
            }, typeof(WinGASuggestionsForm), true, false, true, x => x.Bitmap, typeof(bool), true,
                TextAlignment.Center);

            //========================================

            if (Platform.IsMac)
            {
                gridSummary.CellClick += gridSummary_CellClick;
            }

            // Subscribed on every platform, unlike the Mac-only cell click, so the summary context
            // menu works everywhere.
            gridSummary.RightMouseButtonClicked += gridSummary_RightMouseButtonClicked;


            gridBreakDown.AddPickColumn<BreakDownDescriptor>(new GridColumnEx
            {
                Name = "colValue",
                DataCell = new TextBoxCell { Binding = Binding.Property((BreakDownDescriptor r) => r.Value).Convert(s => s.ToString(), null)
                                             , TextAlignment = TextAlignment.Right }
                , Editable = false, AutoSize = false, Sortable = false, Width = 60
            }, typeof(WinGASuggestionsForm), true, false, true, x=>x.Value, typeof(string), true);

            // The null-coalescing binding shows an empty cell instead of passing null to the text
            // cell when a breakdown row has no description.
            gridBreakDown.AddPickColumn<BreakDownDescriptor>(new GridColumnEx
            {
                Name = "colDescription",
                DataCell = new TextBoxCell { Binding = Binding.Property((BreakDownDescriptor r) => (r.Description ?? string.Empty)) }
                , Editable = false, AutoSize = false, Sortable = false, Width = 400
            }, typeof(WinGASuggestionsForm), true, false, true, x => x.Description, typeof(string), true);

            //============================================================================
            var flow = new StackLayout
            {
	            HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Stretch,
				Padding = 20,
				Spacing = 10,
				Items =
				{
					new StackLayout
					{
						// The top row keeps a fixed height (173 on Mac, 196 elsewhere) and places
						// summary and breakdown side by side. The bottom row is added with expand
						// set to true, so it takes the remaining height for the codes grid and the
						// pie.
						Orientation = Orientation.Horizontal,
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						Height = Platform.IsMac ? 173 : 196,
						Spacing = 20,
						Items =
						{

							new StackLayoutItem(new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								VerticalContentAlignment = VerticalAlignment.Stretch,
								Items =
								{
									(lblReports = new Label()),
									new StackLayoutItem(gridSummary, true)
								}
							}, true),
							new StackLayoutItem(new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								VerticalContentAlignment = VerticalAlignment.Stretch,
								Items =
								{
									(lblBreakdown = new Label()),
									new StackLayoutItem(gridBreakDown, true)
								}
							}, true)
				        }
	                },
					new StackLayoutItem(new StackLayout
					{
						Orientation = Orientation.Horizontal,
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						VerticalContentAlignment = VerticalAlignment.Stretch,
						Spacing = 20,
						Items=
						{
							new StackLayoutItem(new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								VerticalContentAlignment = VerticalAlignment.Stretch,
								Items =
								{
									(lblCodes = new Label()),
									new StackLayoutItem(dgvCodes, true)
								}
							}, true),
							new StackLayoutItem(new StackLayout
							{
								HorizontalContentAlignment = HorizontalAlignment.Stretch,
								VerticalContentAlignment = VerticalAlignment.Stretch,
								Items =
								{
									new Label(),
									new StackLayoutItem(pie, true)
								}
							}, true)
						}
					}, true)
	            }
			};
			
		    // Wraps the summary layout in a view so it can be given to CustomTabPage in the same
		    // way as the suggestion grids, which are cast to IView.
		    IView summaryView = new DummyView(flow);

			tabSummary = new CustomTabPage(summaryView);
            tabMissingGACode = new CustomTabPage((IView)suggGridMissingGACode);
            tabRepeatedGACode = new CustomTabPage((IView)suggGridRepeatedGACode);
            tabMultipleGACode = new CustomTabPage((IView)suggGridMultipleGACode);
            tabHavingSynchScript = new CustomTabPage((IView)suggGridHavingSynchScript);
            tabWithGACustomVars = new CustomTabPage((IView)suggGridWithGACustomVars);
            tabHavingUrchinCode = new CustomTabPage((IView)suggGridHavingUrchinCode);
            tabNoGaAndNoGtm = new CustomTabPage((IView)suggGridNoGaAndNoGtm);
            tabBothGaAndGtm = new CustomTabPage((IView)suggGridBothGaAndGtm);

            // Must run after the tab pages above and the labels created inside the layout exist,
            // since it sets text on all of them; called earlier, those fields would still be null.
            Instance_LanguageChanged(this, System.EventArgs.Empty);

            tabControl.AddPage(tabSummary,false,false);
            tabControl.AddPage(tabMissingGACode, false, false);
            tabControl.AddPage(tabRepeatedGACode, false, false);
            tabControl.AddPage(tabMultipleGACode, false, false);
            tabControl.AddPage(tabHavingSynchScript, false, false);
            tabControl.AddPage(tabWithGACustomVars, false, false);
            tabControl.AddPage(tabHavingUrchinCode, false, false);
            tabControl.AddPage(tabNoGaAndNoGtm, false, false);
            // Only this last page is added with the third argument set to true; the earlier eight
            // pass false.
            tabControl.AddPage(tabBothGaAndGtm, false, true);

            // The summary is selected before SelectedIndexChanged is subscribed on the next line.
            // So tabControl_SelectedIndexChanged cannot run for this initial selection, and the
            // controller is not notified by it.
            tabControl.SelectedPage = tabSummary;

            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            lnkShowSummary.Click += lnkShowSummary_Click;
		}

        /// <summary>
        /// Hooks every tab page of the tab control to the controller's OnPageNodeSelected through
        /// UISuggestionsHelper.
        /// </summary>
        public void RegisterPageSelectors()
        {
            UISuggestionsHelper.RegisterPageSelectors(tabControl.TabPages, x => 
            {
	            // Removing before adding leaves exactly one subscription per page, so calling
	            // RegisterPageSelectors again does not make the controller handle each selection
	            // twice.
	            x.PageNodeSelected -= controller.OnPageNodeSelected;
                x.PageNodeSelected += controller.OnPageNodeSelected;
            });
        }

		private void lnkShowSummary_Click(object sender, EventArgs e)
		{
			tabControl.SelectedPage = tabSummary;
		}

		/// <summary>
		/// Converts the newly selected tab into a crawled page through UISuggestionsHelper and
		/// hands it to the controller as if a page node had been selected.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			var page = UISuggestionsHelper.GetSelectedPage( tabControl.SelectedPage);
            controller.OnPageNodeSelected(sender, new CrawledPageEventArgs(page));
		}

        
        /// <summary>
        /// Reached only on WPF; it navigates to the TabPage of the currently selected summary row
        /// and does nothing when no row is selected.
        /// </summary>
        private void linkButton_Click(object sender, EventArgs e)
        {
            SuggestionSummaryItem item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
            if (item == null)
		        return;

            tabControl.SelectedPage = item.TabPage;
        }

        /// <summary>
        /// Mac path for the summary link; any button other than the primary one is ignored
        /// outright.
        /// </summary>
        private void gridSummary_CellClick(object sender, GridCellMouseEventArgs e)
        {
	        if (e.Buttons != MouseButtons.Primary)
		        return;

            // The clicked row is selected first so that GetSelectedItem below returns that row
            // rather than a previously selected one. A primary click on, say, the count column
            // still selects its row but stops at the next check without switching tabs.
            gridSummary.SelectRow(e.Row);

            if (e.GridColumn != colSummaryDescription)
                return;

            SuggestionSummaryItem item = gridSummary.GetSelectedItem<SuggestionSummaryItem>();
            if (item == null)
                return;

            tabControl.SelectedPage = item.TabPage;
        }

        /// <summary>
        /// The menu is rebuilt from the grid on every right click, so it always reflects what
        /// GetContextMenuItems returns at that moment.
        /// </summary>
        private void gridSummary_RightMouseButtonClicked(object sender, EventArgs e)
        {
	        contextMenu.Items.Clear();

            foreach (MenuItem item in gridSummary.GetContextMenuItems())
            {
	            // A null entry from the grid marks a separator position; it is replaced with a
	            // separator and never added as an item.
	            if (item == null)
		        {
			        contextMenu.Items.AddSeparator();
			        continue;
		        }

                contextMenu.Items.Add(item);
            }

            contextMenu.Show(this);
        }

        #region Language Control
        /// <summary>
        /// Reloads every visible string from the WinForms form's resources. Called once from the
        /// constructor, it can be called again to refresh text after a language change.
        /// </summary>
        void Instance_LanguageChanged(object sender, System.EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinGASuggestionsForm));
            this.lnkShowSummary.Text = resources.GetString("lnkShowSummary.Text");

            tabSummary.TabTitle = resources.GetString("tabSummary.Text");
            tabMissingGACode.TabTitle = resources.GetString("tabMissingGACode.Text");
            tabRepeatedGACode.TabTitle = resources.GetString("tabRepeatedGACode.Text");
            tabMultipleGACode.TabTitle = resources.GetString("tabMultipleGACode.Text"); 
            tabHavingSynchScript.TabTitle = resources.GetString("tabHavingSynchScript.Text");
            tabWithGACustomVars.TabTitle = resources.GetString("tabWithGACustomVars.Text");
            tabHavingUrchinCode.TabTitle = resources.GetString("tabHavingUrchinCode.Text");
            tabNoGaAndNoGtm.TabTitle = resources.GetString("tabNoGaAndNoGtm.Text");
            tabBothGaAndGtm.TabTitle = resources.GetString("tabBothGaAndGtm.Text");

            lblReports.Text = resources.GetString("lblReports.Text");
            lblBreakdown.Text = resources.GetString("lblBreakdown.Text");
            // lblCodes takes its text from the resource key "label1.Text", not from a key matching
            // its own name.
            lblCodes.Text = resources.GetString("label1.Text");

            // Each grid with data reloads every row index from 0 up to its item count so already
            // rendered cells are drawn again; a grid whose DataStore is null is skipped.
            if (gridSummary.DataStore != null)
                for (var i = 0; i < ((IEnumerable<object>) gridSummary.DataStore).Count(); i++)
                    this.gridSummary.ReloadData(i);

            if (gridBreakDown.DataStore != null)
                for (var i = 0; i < ((IEnumerable<object>) gridBreakDown.DataStore).Count(); i++)
                    this.gridBreakDown.ReloadData(i);

            if (dgvCodes.DataStore != null)
                for (var i = 0; i < ((IEnumerable<object>) dgvCodes.DataStore).Count(); i++)
                    this.dgvCodes.ReloadData(i);
        }

		/// <summary>
		/// Reading this property has a side effect: the controller's SetSpecializedLocalText runs
		/// first, and the TabTitle present after that call is returned.
		/// </summary>
		public string LocalizedTitle
        {
            get
            {
                this.controller.SetSpecializedLocalText();
                return TabTitle;
            }
        }
        #endregion

		/// <summary>
		/// The controller is aborted before the base view's Abort runs.
		/// </summary>
		public override void Abort()
		{
			controller.Abort();
			base.Abort();
		}

		/// <summary>
		/// Wraps the tab page for the given suggestion kind in a TabPageAdapterEto so the
		/// controller receives an ITabPageAdapter rather than an Eto page.
		/// </summary>
		public ITabPageAdapter GetTabWrapper(GASuggEnum suggEnum)
		{
			return new TabPageAdapterEto(GetTabPage(suggEnum));
		}

		/// <summary>
		/// Maps each of the eight GASuggEnum values handled here to its tab; any other value throws
		/// NotImplementedException.
		/// </summary>
		private CustomTabPage GetTabPage(GASuggEnum suggEnum)
		{
			switch (suggEnum)
			{
				case GASuggEnum.MissingGACode: return tabMissingGACode;
				case GASuggEnum.RepeatedGACode: return tabRepeatedGACode;
				case GASuggEnum.MultipleGACode: return tabMultipleGACode;
				case GASuggEnum.HavingSynchScript: return tabHavingSynchScript;
				case GASuggEnum.WithGACustomVars: return tabWithGACustomVars;
				case GASuggEnum.HavingUrchinCode: return tabHavingUrchinCode;
				case GASuggEnum.NoGaAndNoGtm: return tabNoGaAndNoGtm;
                case GASuggEnum.BothGaAndGtm: return  tabBothGaAndGtm;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Cast throws InvalidCastException if any list entry is not a SuggestionSummaryItem, since
		/// this grid's columns are bound to that concrete type.
		/// </summary>
		public void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList)
		{
			List<SuggestionSummaryItem> summaryList = iSummaryList.Cast<SuggestionSummaryItem>().ToList();
            gridSummary.SortableBind(summaryList, context);
        }

		public void BindBreakDown(List<BreakDownDescriptor> breakDownList)
		{
            // Unlike BindSummary and BindCodes, the breakdown list is assigned straight to
            // DataStore, with no export context.
            gridBreakDown.DataStore = breakDownList;
		}

		public void BindCodes(List<CodeCounter> codes, ExportContext exportContext)
		{
			dgvCodes.SortableBind(codes, exportContext);
		}

		/// <summary>
		/// Each accessor below casts the grid's Controller to SuggestionGridPController; the
		/// explicit cast throws if that Controller is another type.
		/// </summary>
		public SuggestionGridPController GetSuggGridMissingGACode()
		{
			return (SuggestionGridPController)suggGridMissingGACode.Controller;
		}

		public SuggestionGridPController GetSuggGridRepeatedGACode()
		{
			return (SuggestionGridPController)suggGridRepeatedGACode.Controller;
		}

		public SuggestionGridPController GetSuggGridMultipleGACode()
		{
			return (SuggestionGridPController)suggGridMultipleGACode.Controller;
		}

		public SuggestionGridPController GetSuggGridHavingSynchScript()
		{
			return (SuggestionGridPController)suggGridHavingSynchScript.Controller;
		}

		public SuggestionGridPController GetSuggGridWithGACustomVars()
		{
			return (SuggestionGridPController)suggGridWithGACustomVars.Controller;
		}

		public SuggestionGridPController GetSuggGridHavingUrchinCode()
		{
			return (SuggestionGridPController)suggGridHavingUrchinCode.Controller;
		}

		public SuggestionGridPController GetSuggGridNoGaAndNoGtm()
		{
			return (SuggestionGridPController)suggGridNoGaAndNoGtm.Controller;
		}

        public SuggestionGridPController GetSuggGridBothGaAndGtm()
		{
			return (SuggestionGridPController)suggGridBothGaAndGtm.Controller;
		}
		/// <summary>
		/// Returns a new builder on every call.
		/// </summary>
		public ISuggestionSummaryItemBuilder GetSummaryItemBuilder()
		{
			return new SuggestionSummaryItemBuilderEto();
		}

        /// <summary>
        /// Instance entry point that draws the breakdown into this form's own pie chart.
        /// </summary>
        public void GraphBreakDown(CountersBreakDownGA breakDown)
        {
            GraphBreakDown(breakDown, this.pie);
        }

        static void GraphBreakDown(CountersBreakDownGA breakDown, PieChartViewer pie)
        {
            // The pie is made visible even when there is nothing to draw.
            pie.Visible = true;

            // With a total of zero no slices are added, and the pie is only refreshed.
            if (breakDown.TotalItems == 0)
            {
                pie.Refresh();
                return;
            }
            // Each slice gets its count together with the shared total. For example, 30 non-HTML
            // and 70 HTML items with a total of 100 give a grey slice for 30 of 100 and a green
            // slice for 70 of 100.
            HtmlSuggestionsForm.AddSlice(pie, breakDown.NonHtmlItems, Colors.LightGrey, HttpUtility.HtmlEncode("Non HTML"), breakDown.TotalItems);
            HtmlSuggestionsForm.AddSlice(pie, breakDown.HtmlItems, Colors.Green, "HTML", breakDown.TotalItems);
            pie.Refresh();
        }

        /// <summary>
        /// Only on Mac is the pie invalidated, forcing it to repaint once the progress bar has been
        /// removed.
        /// </summary>
        public override void ProgressBarGone()
        {
			if(Platform.IsMac)
				pie.Invalidate();
        }

        /// <summary>
        /// The decision whether this view should activate for a parameter belongs entirely to the
        /// controller.
        /// </summary>
        public override bool ShouldIBeActivated(object parameter)
        {
	        return controller.ShouldIBeActivated(parameter);
        }

        /// <summary>
        /// Does nothing; closing this view is not handled here.
        /// </summary>
        public void CloseForm() { }

        /// <summary>
        /// Checking IsDisposed first means repeated calls dispose the view at most once.
        /// </summary>
        public void DisposeForm()
        {
            if (!IsDisposed)
                Dispose();
        }

        public bool IsFormDisposed => false;

        public bool IsSomethingDisposed()
        {
            return false;
        }

        /// <summary>
        /// Builds the outer layout: the link sits above the tab control and keeps its natural
        /// height, while the tab control is added with expand set to true and fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            backgroundLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(lnkShowSummary = new LinkButton(), false),
                    new StackLayoutItem(tabControl = new CustomTabControl(null, DockPosition.Top, 100, 200, 18, 5, false, false), true)
                }
            };
            SetContent(backgroundLayout);
        }
    }
}
