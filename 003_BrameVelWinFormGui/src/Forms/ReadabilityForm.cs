/*
 * Runs readability scoring from a tabbed WinForms view and shows one grid row per page, with a
 * score column for each readability system. The constructor binds each grid column to a
 * ReadabilityItem property by name and tags each score column with its EnumScoreSystem. It then
 * maps two-letter language codes to the score columns shown for that language.
 * ReadabilityFormController does the work: it reads the filter settings through the
 * IReadabilityFormView members below, and pushes results back through SortableBind, LabelMessage
 * and the error and message helpers. CellFormatting colors each tagged score cell from the
 * controller's per-system color histograms, and GetSelectedColumnHistoBucket returns bucket data
 * for a column. InitializeComponent must run before the controller is built, and dicColLan must be
 * filled before the first language refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Images;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Forms.Readability;
using BrameVel.BL.Histogram;
using System.Drawing;

namespace BrameVel.WinFormGui.Forms
{
	public partial class ReadabilityForm : TabFormView, IReadabilityFormView, ICloseView
	{
		/// <summary>
		/// Built in the constructor with this view. Every button, menu and grid action is forwarded
		/// to it.
		/// </summary>
		private readonly ReadabilityFormController controller;
		/// <summary>
		/// Watches the grid and shows a message with a link while the grid has no rows. Clicking
		/// the link starts a computation. Dispose disposes it and sets it to null, so later code
		/// checks for null first.
		/// </summary>
		private EmptyControlC2A<DataGridView> emptyGridC2A;
		/// <summary>
		/// Maps a two-letter language code, ignoring case, to the score columns shown for that
		/// language. A code with no entry hides every tagged score column.
		/// </summary>
		readonly private Dictionary<string, DataGridViewColumn[]> dicColLan = new Dictionary<string, DataGridViewColumn[]>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Copy of chkColorize.Checked, read each time a cell is formatted.
        /// </summary>
        private bool colorize;

		public ReadabilityForm()
		{
			{
				// Must come first, because the controller and every later line use the controls it
				// creates.
				InitializeComponent();

				// Instantiate controller
				this.controller = new ReadabilityFormController(this);
				// To manage “user changed his mind” situations
				this.Controller = this.controller;

				// Starts in line with the checkbox, which the designer sets to checked.
				this.colorize = this.chkColorize.Checked;

				// ICON
				this.Icon = ImgResources.spectacles_16;

				// CULTURE
				var enLanguageItem = new LanguageItem("en");
				// The member names come from property expressions, so a renamed LanguageItem
				// property keeps these bindings in step.
				this.cmbLanguage.DisplayMember = ObjectTrait.ExtractPropertyName(enLanguageItem, () => enLanguageItem.NativeName);
				this.cmbLanguage.ValueMember = ObjectTrait.ExtractPropertyName(enLanguageItem, () => enLanguageItem.TwoLetterISOLanguageName);
				// The items go in as en, fr, it, es, then the other-language entry. That list
				// order is what GetLanguageItem, LanguageCount and SelectLanguageIndex expose, and
				// it is set before PreSelectLanguage runs.
				this.cmbLanguage.Items.Add(enLanguageItem);
				this.cmbLanguage.Items.Add(new LanguageItem("fr"));
				this.cmbLanguage.Items.Add(new LanguageItem("it"));
				this.cmbLanguage.Items.Add(new LanguageItem("es"));
				this.cmbLanguage.Items.Add(new OtherLanguageItem());

				// Selezione del default language
				this.controller.PreSelectLanguage();

				// Parameters for crawling options
                LocalizedEnumComboHelper.SetDataSource(this.cmbPathFilterSyntaxType);
				// Takes the position of EndsWith within Enum.GetValues. Selecting it by index
				// assumes SetDataSource filled the combo in that same order. If EndsWith is not
				// found, the combo keeps its current selection.
				var idxEV = Extensions.IndexOf(((PathFilterSyntaxType[])Enum.GetValues(typeof(PathFilterSyntaxType))), PathFilterSyntaxType.EndsWith);
				if (idxEV > -1)
				{
					// Don't use seletected text, brackets are not supported by Gui already localized strings
					this.cmbPathFilterSyntaxType.SelectedIndex = idxEV;
				}

				// Scores' columns
				int dividerWidth = 2;

				// Only a target for the property-name expressions; none of its values are read.
				var dummyRI = new ReadabilityItem();
				// General
				this.colURL.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Url);
				// A wider right divider marks the edge of a column group. URL, language, letters,
				// title and the last column of each score system get one.
				this.colURL.DividerWidth = dividerWidth;
				this.colDetectedLanguage.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.DetectedLanguage);
				this.colDetectedLanguage.DividerWidth = dividerWidth;
				this.colWords.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Words);
				this.colSentences.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Sentences);
				this.colLetters.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Letters);
				this.colLetters.DividerWidth = dividerWidth;
				this.colTitle.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Title);
				this.colTitle.DividerWidth = dividerWidth;

				// EN system
				this.colFRE.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.EN_FleschReadingEase);
				// The EnumScoreSystem tag is what makes a column a score column. The language
				// filter, cell coloring and histogram lookup all test for it. The general columns
				// keep a null Tag.
				this.colFRE.Tag = EnumScoreSystem.FleschReadingEase;
				this.colFRE.DividerWidth = dividerWidth;
				this.colFleschKincaid.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.EN_FleschKincaid);
				this.colFleschKincaid.Tag = EnumScoreSystem.FleschKincaid;
				this.colFog.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Fog);
				this.colFog.Tag = EnumScoreSystem.Fog;
				this.colSmog.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.Smog);
				this.colSmog.Tag = EnumScoreSystem.Smog;
				this.colARI.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.ARI);
				this.colARI.Tag = EnumScoreSystem.ARI;
				this.colCLI.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.CLI);
				this.colCLI.Tag = EnumScoreSystem.CLI;
				this.colCLI.DividerWidth = dividerWidth;
				this.colAvgReadLev.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.AvgReadLev);
				this.colAvgReadLev.Tag = EnumScoreSystem.AvgReadLev;
				this.colAvgReadLev.DividerWidth = dividerWidth;

				// IT system
				this.colIT_FleschVaccaFranchina1972.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.IT_FleschVaccaFranchina1972);
				this.colIT_FleschVaccaFranchina1972.Tag = EnumScoreSystem.IT_FleschVaccaFranchina1972;
				this.colIT_FleschVaccaFranchina1986.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.IT_FleschVaccaFranchina1986);
				this.colIT_FleschVaccaFranchina1986.Tag = EnumScoreSystem.IT_FleschVaccaFranchina1986;
				this.colIT_Gulpease.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.IT_Gulpease);
				this.colIT_Gulpease.Tag = EnumScoreSystem.IT_Gulpease;
				this.colIT_Gulpease.DividerWidth = dividerWidth;

				// FR system
				this.colFR_KandelMoles.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.FR_KandelMoles);
				this.colFR_KandelMoles.Tag = EnumScoreSystem.FR_KandelMoles;
				this.colFR_Szigriszt.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.FR_Szigriszt);
				this.colFR_Szigriszt.Tag = EnumScoreSystem.FR_Szigriszt;
				this.colFR_Szigriszt.DividerWidth = dividerWidth;

				// ES system
				this.colES_Huerta.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.ES_Huerta);
				this.colES_Huerta.Tag = EnumScoreSystem.ES_Huerta;
				this.colES_Szigriszt.DataPropertyName = ObjectTrait.ExtractPropertyName(dummyRI, () => dummyRI.ES_Szigriszt);
				this.colES_Szigriszt.Tag = EnumScoreSystem.ES_Szigriszt;
				this.colES_Szigriszt.DividerWidth = dividerWidth;
			}

			// Filled outside the block but before the explicit cmbLanguage_SelectedIndexChanged
			// call that follows. That call needs the map to apply the preselected language's
			// column set. Italian gets 3 columns, English 7, French 2 and Spanish 2.
			this.dicColLan["it"] = new DataGridViewColumn[] { this.colIT_FleschVaccaFranchina1972, this.colIT_FleschVaccaFranchina1986, this.colIT_Gulpease };
			this.dicColLan["en"] = new DataGridViewColumn[] { this.colFRE, this.colFleschKincaid, this.colARI, this.colCLI, this.colFog, this.colSmog, this.colAvgReadLev };
			this.dicColLan["fr"] = new DataGridViewColumn[] { this.colFR_KandelMoles, this.colFR_Szigriszt };
			this.dicColLan["es"] = new DataGridViewColumn[] { this.colES_Huerta, this.colES_Szigriszt };
			// The first call is in constructor
			this.cmbLanguage_SelectedIndexChanged(null, EventArgs.Empty);

			// Every cell entry reports the column index to the controller, with the grid as
			// sender.
			this.grid.CellEnter += this.grid_CellEnter;

			// Empty grid C2A management
			this.emptyGridC2A = new EmptyControlC2A<DataGridView>(new RowDataGridViewWrapper(this.grid), this.controller)
			{
				// Initial labels
				LabelMessage = Strings.ReadSuggestionsSelectCriteria,    // Can be overridden by controller in NotifyStart and NotifyCompleted; reset in AppLanguageChanged
				LinkMessage = this.btnCompute.Text,    // Do the click on button Analyze
			};
			// Makes the empty-grid link behave like the Analyze button. Dispose removes this
			// handler.
			this.emptyGridC2A.AddTheFirstItem += this.EmptyGridC2A_AddTheFirstItem;

			// APP
			TheApp.Instance.LanguageChanged += this.AppLanguageChanged; // Events can be added only directly in View

			// GRID
			this.grid.Controller.UrlProvider = new DataGridViewUrlProvider<ReadabilityItem>(x =>  x.Page.GetPageFullUri());
			// Rows whose bound item is not a ReadabilityItem are never eligible; see
			// EligibleForMozscapeData.
			this.grid.Controller.IsUrlEligibleForMozFunc = this.EligibleForMozscapeData;
		}

		/// <summary>
		/// Reuses the button handler, so both paths run the same controller.Compute call.
		/// </summary>
		private void EmptyGridC2A_AddTheFirstItem(object sender, EventArgs e)
		{
			// Execute the compute as clicking on Analyze
			this.btnCompute_Click(sender, e);
		}

        /// <summary>
        /// Runs on the application-wide LanguageChanged event. It returns early once this form is
        /// disposed.
        /// </summary>
        private void AppLanguageChanged(object sender, EventArgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			// Reseting my labels
			if (this.emptyGridC2A != null)
			{
                this.emptyGridC2A.LinkMessage = this.btnCompute.Text;
				// After a computation has been started, the empty-grid label reads "empty result
				// set" rather than the initial "select criteria" prompt.
				this.emptyGridC2A.LabelMessage = controller.Clicked ? Strings.ReadSuggestionsEmptyResultSet : Strings.ReadSuggestionsSelectCriteria;
			}

			// A local deep copy to restore
			var rst = this.GetSelectedValue();
            // Rebinding the combo with the new localized texts would lose the selection. The value
            // read just before is restored right after, so the user's choice survives a language
            // switch.
            LocalizedEnumComboHelper.SetDataSource(this.cmbPathFilterSyntaxType);
			LocalizedEnumComboHelper.PreservePreviousLocalizedPropertyValue(this.cmbPathFilterSyntaxType, rst);
            // The options link text is localized, so the controller rebuilds it.
            this.controller.SetLinkOptionsText();
		}

		/// <summary>
		/// The controller decides whether a request should activate this tab.
		/// </summary>
		public override bool ShouldIBeActivated(Object parameter)
		{
			return this.controller.ShouldIBeActivated(parameter);
		}

		/// <summary>
		/// Stops the controller's work before the base view aborts.
		/// </summary>
		public override void Abort()
		{
			this.controller.Abort();
			base.Abort();
		}

		/// <summary>
		/// Shows only the score columns listed in dicColLan for the selected language and leaves
		/// untagged columns alone. For example, "fr" shows KandelMoles and FR_Szigriszt and hides
		/// the other 12 tagged columns.
		/// </summary>
		private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A selection of -1 would make GetSelectedTextLanguage index the items with -1.
			if (this.cmbLanguage.SelectedIndex < 0)
			{
				return;
			}

			var translang = this.GetSelectedTextLanguage();
			// An unmapped code gives an empty array, so all 14 tagged columns are hidden.
			var displayedColumns =  this.dicColLan.ContainsKey(translang) ? this.dicColLan[translang] : new DataGridViewColumn[0];
			foreach (DataGridViewColumn colmn in this.grid.Columns)
			{
				if (colmn.Tag != null && colmn.Tag is EnumScoreSystem)
				{
					colmn.Visible = displayedColumns.Contains(colmn);
				}
			}
		}

		/// <summary>
		/// Removes the error icon placed by XPathErrorProvider as soon as the user edits the text.
		/// </summary>
		private void txtXPath_TextChanged(object sender, EventArgs e)
		{
			// Reset any previous error
			this.errorProvider.Clear();
		}

		/// <summary>
		/// The designer also makes this button the AcceptButton, so Enter triggers it too.
		/// </summary>
		private void btnCompute_Click(object sender, EventArgs e)
		{
			this.controller.Compute();
		}

		private void grid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			this.controller.CellEnter(e.ColumnIndex, sender);
		}

		/// <summary>
		/// Runs for each cell as it is painted. NaN scores are blanked only while colorize is on;
		/// with it off, cells show their raw values.
		/// </summary>
		private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// If it has not to be colorized, do nothing
			if (!this.colorize)
			{
				return;
			}

			// Column index -1 is the row header.
			if (e.ColumnIndex == -1)
				return;

			var col = this.grid.Columns[e.ColumnIndex];
			if (col.Tag == null)
			{
				// Among untagged columns, only the detected-language column is styled. All the
				// others return here.
				if (e.ColumnIndex == this.colDetectedLanguage.Index)
				{
					var language = e.Value as string;
					if (!String.IsNullOrEmpty(language))
					{
						// If raw detected meta content-language is like "en-us", clean up the cell text to show only the language
						var hrefLang = new HrefLangAttributeParser(language);
						if (hrefLang.LanguageName != null)
						{
							// Shows the parsed language name in place of the raw text, when the
							// parser yields one.
							e.Value = hrefLang.LanguageName;
							e.FormattingApplied = true;
						}

						// Check if the language is coherent with the settings: if not, is Red
						var selLan = this.GetSelectedTextLanguage();
						// The cell turns red when the selected language is not "xx" and its code
						// differs, ignoring case, from the parsed code. For example, with "it"
						// selected, a page whose parsed code is "en" is red. This check runs even
						// when no language name was parsed.
						if (selLan != "xx" && String.Compare(hrefLang.LanguageCode2Letters, selLan, StringComparison.InvariantCultureIgnoreCase) != 0)
						{
							e.CellStyle.BackColor = Color.Red;
						}
					}
				}
				return;
			}

			if (!(col.Tag is EnumScoreSystem))
				return;

			EnumScoreSystem system = (EnumScoreSystem)col.Tag;
			// A score system with no color histogram from the controller keeps default formatting.
			if (!this.controller.DicColors.ContainsKey(system))
				return;

			// The cast expects score values boxed as double. Null and NaN both render as an empty
			// cell.
			if (e.Value == null || Double.IsNaN((Double)e.Value))
			{
				// Null or NaN values are shown blank
				e.Value = null;
				return;
			}

			var colHisto = this.controller.DicColors[system];
			// The background comes from that system's histogram, mapped from this cell's score.
			e.CellStyle.BackColor = colHisto.GetColor((Double)e.Value).ToColor();
		}

		private void lnkCrawlOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.SwitchOptionsVisibility();
		}

		private void chkSkipLessWordsThan_CheckedChanged(object sender, EventArgs e)
		{
			this.nudSkipLessWordsThan.Enabled = this.chkSkipLessWordsThan.Checked;
		}

		private void chkSkipLessSentencesThan_CheckedChanged(object sender, EventArgs e)
		{
			this.nudSkipLessSentencesThan.Enabled = this.chkSkipLessSentencesThan.Checked;
		}

		private void chkColorize_CheckedChanged(object sender, EventArgs e)
		{
			// Refresh triggers a repaint, so CellFormatting runs again with the new flag. An empty
			// grid has nothing to repaint.
			this.colorize = this.chkColorize.Checked;

			// Ridisegna la griglia
			if (this.grid.RowCount != 0)
			{
				this.grid.Refresh();
			}
		}

        private void miCopyURL_Click(object sender, EventArgs e)
        {
            this.controller.CopyURL();
        }

        private void miBrowseURL_Click(object sender, EventArgs e)
        {
            // Passes this window's handle to the controller's browse action.
            this.controller.BrowseURL(this.Handle);
        }

		/// <summary>
		/// Only a right-click on a data cell opens the menu. Header clicks have a negative row or
		/// column index.
		/// </summary>
		private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Don't consider clicks on the headers
			if (e.ColumnIndex < 0 || e.RowIndex < 0)
				return;

			if (e.Button == MouseButtons.Right)
			{
				this.SetCellContextMenu(e, grid, this.contextMenuStrip);
			}
		}

		/// <summary>
		/// Sets CurrentCell first, so CurrentRow, which GetSelectedItem reads, is the clicked row.
		/// That happens before any check can return.
		/// </summary>
		protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
		{
			// The menu can show up if the current cell has the focus, and the item is a page
			grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
			// Clicks on unbound columns select the cell but show no menu.
			if (!grid.Columns[e.ColumnIndex].IsDataBound)
				return;

			var item = grid.Rows[e.RowIndex].DataBoundItem as ReadabilityItem;
			if (item == null)
				return;
			var page = item.Page;
			if (page == null)
				return;

			// Choose which item
			var arrMIs = this.ChoseMenuItemsForPage(page);
			// Makes only the chosen items visible on the shared menu.
			SiteTree.SetMenuItemsVisibility(contextMenu, arrMIs);

			// Show context menu
			var rect = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
			// The menu's grid-relative position is the cell's display rectangle plus the click
			// offset inside that cell.
			contextMenu.Show(grid, new Point(rect.Left + e.X, rect.Top + e.Y));
		}

		private List<ToolStripItem> ChoseMenuItemsForPage(CrawledPage page)
		{
            // Returns both items whatever the page is.
            return new List<ToolStripItem> {
				this.miCopyURL,
				this.miBrowseURL
			};
		}

		private Boolean EligibleForMozscapeData(object item)
		{
			var readability = item as ReadabilityItem;
			if (readability == null)
			{
				return false;
			}
			// Eligibility is judged on the row's crawled page.
			return ViewTabularFormController.IsEligibleForMozscapeData(readability.Page);
		}

		#region IReadabilityFormView Members

		public IDataGridViewExView GetDataGridViewExView()
		{
			return this.grid;
		}

		public string XPathText
		{
			get { return this.txtXPath.Text; }
		}

		public string PathFilterText
		{
            get { return this.txtPathFilter.Text; }
		}

        public void ShowMessageBox(string pathFilterErrorMessage)
        {
            TheApp.Instance.ShowMessageBox(() => MessageBox.Show(this, pathFilterErrorMessage, Strings.MessageTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        public void EnableDisableComputeButton(Boolean enabled)
        {
			// The themed action color when enabled, the plain control color when disabled.
			var btnColor = enabled ? ThemeManager.CurrentTheme.ActionButton2 : SystemColors.Control;
			ThemeManager.SetActionButtomTheme(this.btnCompute, btnColor);

			// Goes through SafeGui to change the Enabled state.
			SafeGui.SetEnable(this.btnCompute, enabled);
        }

		/// <summary>
		/// Returns null when there is no current row or its bound item is not a ReadabilityItem.
		/// </summary>
		public ReadabilityItem GetSelectedItem()
		{
			if (this.grid.CurrentRow == null)
			{
				return null;
			}

			var sel = this.grid.CurrentRow.DataBoundItem as ReadabilityItem;

			return sel;
		}

		public HistoBucketCollection<CrawledPage> GetSelectedColumnHistoBucket(int colIdx)
		{
			// colIdx must be a valid column index, because it is read before any other check.
			var col = this.grid.Columns[colIdx];
			if (this.controller.ReadSugg == null)
			{
				return null;
			}

			// The special ones
			if (col == this.colWords)
			{
				return this.controller.ReadSugg.BucketCollectionWords;
			}

			if (col == this.colSentences)
			{
				return this.controller.ReadSugg.BucketCollectionSentences;
			}

			if (col == this.colLetters)
			{
				return this.controller.ReadSugg.BucketCollectionLetters;
			}

			// Whith no tag no histo
			if (col.Tag == null)
			{
				return null;
			}

			// Check if the collections were initialized: when no good page were fond, there's no collection
			if (this.controller.ReadSugg == null || this.controller.ReadSugg.DicBucketCollections == null || this.controller.ReadSugg.DicBucketCollections.Count == 0)
			{
				return null;
			}

			if (!(col.Tag is EnumScoreSystem))
				return null;

			var eColumnType = (EnumScoreSystem)col.Tag;
			if (!this.controller.ReadSugg.DicBucketCollections.ContainsKey(eColumnType))
				return null;

			// Returns the bucket collection stored for this column's score system.
			return this.controller.ReadSugg.DicBucketCollections[eColumnType];
		}

		public string GridGwtPreferredSiteProperty
		{
			set { this.grid.GwtPreferredSiteProperty = value; }
		}

		public void SortableBind(List<ReadabilityItem> overallView, Controls.DataGridViewExStuff.ExportContext context)
		{
			// Hands both the rows and the export context to the grid.
			this.grid.SortableBind(overallView, context);
		}

		public String LabelMessage
		{
			set
			{
				// Ignored once Dispose has cleared emptyGridC2A.
				if (this.emptyGridC2A != null)
				{
					this.emptyGridC2A.LabelMessage = value;
				}
			}
		}

		public void XPathErrorProvider(string text)
		{
			// Show the error on the control
			this.errorProvider.SetIconPadding(this.txtXPath, -20);
			this.errorProvider.SetError(this.txtXPath, text);
			// Focus moves to the XPath box so the user can correct it.
			this.txtXPath.Focus();
		}

		public PathFilterSyntaxType GetSelectedValue()
		{
            // Returns the PathFilterSyntaxType value behind the combo's current localized item.
            return LocalizedEnumComboHelper.GetSelectedValue<PathFilterSyntaxType>(this.cmbPathFilterSyntaxType);
		}

		public bool PanelMiddleVisible
		{
			get { return this.pnlMiddle.Visible; }
		}

		public void SwitchOptionsVisibility()
		{
			// Toggles the filter panel, then lets the controller update the link text to match.
			this.pnlMiddle.Visible = !this.pnlMiddle.Visible;
			this.controller.SetLinkOptionsText();
		}

		public void PathFilterFocus()
		{
			this.txtPathFilter.Focus();
		}

		public bool SkipNonCanonicalChecked
		{
			// The designer starts SkipNonCanonical, SkipNoIndex and SkipEmptyElements as checked.
			get { return this.chkSkipNonCanonical.Checked; }
		}

		public bool SkipNoIndexChecked
		{
			get { return this.chkSkipNoIndex.Checked; }
		}

		public bool SkipEmptyElementsChecked
		{
			get { return this.chkSkipEmptyElements.Checked; }
		}

		public bool SkipLessWordsThanChecked
		{
			get { return this.chkSkipLessWordsThan.Checked; }
		}

		public bool SkipLessSentencesThanChecked
		{
			get { return this.chkSkipLessSentencesThan.Checked; }
		}

		public int SkipLessWordsThan
		{
			// The designer sets this picker to 0 decimal places, a range of 1 to 100 and a start
			// of 100, so the cast loses nothing.
			get { return (int)this.nudSkipLessWordsThan.Value; }
		}

		public int SkipLessSentencesThan
		{
			// The designer sets this picker to 0 decimal places, a range of 1 to 30 and a start of
			// 30.
			get { return (int)this.nudSkipLessSentencesThan.Value; }
		}

		public string GetSelectedTextLanguage()
		{
			// Indexes Items with SelectedIndex directly, so a selection of -1 is out of range.
			// Each item is cast to LanguageItem.
			return ((LanguageItem)this.cmbLanguage.Items[this.cmbLanguage.SelectedIndex]).TwoLetterISOLanguageName;
		}

		public void CopyToClipboard(string text)
		{
			// Goes through SafeClipboard with this form as owner.
			SafeClipboard.SetText(this, text);
		}

		public string LinkOptionsText
		{
			set { this.lnkCrawlOptions.Text = value; }
		}

		public int LanguageCount
		{
			get { return this.cmbLanguage.Items.Count; }
		}

		public LanguageItem GetLanguageItem(int idx)
		{
			// idx must lie between 0 and LanguageCount - 1.
			return (LanguageItem)this.cmbLanguage.Items[idx];
		}

		public int SelectLanguageIndex
		{
			// Changing the selection fires cmbLanguage_SelectedIndexChanged, which updates the
			// visible score columns.
			set { this.cmbLanguage.SelectedIndex = value; }
		}

        #endregion


        /// <summary>
        /// Chiudo la vista
        /// <remarks>
        /// Method for ICloseView
        /// </remarks>
        /// </summary>
        public void CloseForm()
        {
        }


        /// <summary>
        /// Distrugge la vista
        /// <remarks>
        /// Method for ICloseView
        /// </remarks>
        /// <remarks>La chiamata a DisposeForm deve essere fatta da un thread diverso da quello della Gui.</remarks>
        /// </summary>
        public void DisposeForm()
        {
        }


        /// <summary>
        /// Verifica se la maschera è stata distrutta
        /// <remarks>
        /// Method for ICloseView
        /// </remarks>
        /// </summary>
        public bool IsFormDisposed
        {
            get { return this.IsDisposed; }
        }

        /// <summary>
        /// Verifica se anche solo un oggetto è stato distrutto
        /// <remarks>
        /// Method for ICloseView
        /// </remarks>
		/// </summary>
		/// <returns>Mai</returns>
        public bool IsSomethingDisposed()
        {
            // Always false; only IsFormDisposed reflects this form's state.
            return false;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup happens only on explicit disposal. The empty-grid helper is
			// unhooked, disposed and set to null, which LabelMessage and AppLanguageChanged both
			// check.
			if (disposing)
			{
                if (this.components != null)
                {
                    this.components.Dispose();
                }
				if (this.emptyGridC2A != null)
				{
					this.emptyGridC2A.AddTheFirstItem -= this.EmptyGridC2A_AddTheFirstItem;
					
					this.emptyGridC2A.Dispose();
					this.emptyGridC2A = null;
				}
			}

			base.Dispose(disposing);
		}
    }
}
