/*
 * Implements a tab view for editing named sets of extraction expressions and viewing extracted
 * rows in a grid. The form does little on its own: most user events go to
 * DataExtractionFormController, which calls back through the public view members to bind an
 * expression or set, add or remove grid columns, show errors and enable buttons. The list box,
 * controller and helpers share workingExpressions. Each expression is paired with a grid column
 * whose Tag holds it and whose Name follows the expression's name. The ProcessEvents flag is
 * cleared around changes the code makes itself, so that only user edits mark the set dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BrameVel.BL;
using BrameVel.BL.DataExtraction;
using BrameVel.Spider;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Guis;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms {
	public class DataExtractionForm : TabFormView, IDataExtractionFormView, ICloseView {
		private readonly DataExtractionFormController controller;

		/// <summary>
		/// Member names for DataBindings.Add, filled once by the static constructor from
		/// property-access lambdas instead of string literals.
		/// </summary>
		static readonly string textboxTextPropertyName;
		static readonly string comboSelectedItemPropertyName;
		static readonly string checkboxPropertyName;
		static readonly string expressionSetNamePropertyName;
		static readonly string expressionNamePropertyName;
		private static readonly string expressionValuePropertyName;
		private static readonly string expressionActionPropertyName;
		private static readonly string expressionFirstOnlyPropertyName;

		/// <summary>
		/// Data source of lsbExpressions. CreateWorkingExpressions and SetExpressionsDataSource
		/// replace it, but only SetExpressionsDataSource also rebinds the list box.
		/// </summary>
		private BindingList<Expression> workingExpressions = new BindingList<Expression>();
		public ICollection WorkingExpressions { get { return workingExpressions; } }

		/// <summary>
		/// Overlays for an empty grid and an empty list box. Their link raises AddTheFirstItem,
		/// which is routed to the same path as the New expression button.
		/// </summary>
		EmptyControlC2A<DataGridView> emptyGridC2A;
		EmptyControlC2A<ListBox> emptyListBoxC2A;

		/// <summary>
		/// When false, the change handlers skip controller.SetDirty. It starts false, and
		/// BindExpressionSetToUI sets it to true.
		/// </summary>
		public bool ProcessEvents {get;set;}

		/// <summary>
		/// The null locals only give each lambda a typed target to name a property on.
		/// </summary>
		static DataExtractionForm() {
			TextBox txt = null;
			textboxTextPropertyName = ObjectTrait.ExtractPropertyName(txt, () => txt.Text);
			ComboBox cmb = null;
			comboSelectedItemPropertyName = ObjectTrait.ExtractPropertyName(cmb, () => cmb.SelectedItem);
			CheckBox chk = null;
			checkboxPropertyName = ObjectTrait.ExtractPropertyName(txt, () => chk.Checked);
			Expression exp = null;
			expressionNamePropertyName = ObjectTrait.ExtractPropertyName(exp, () => exp.Name);
			expressionValuePropertyName = ObjectTrait.ExtractPropertyName(exp, () => exp.Value);
			expressionActionPropertyName = ObjectTrait.ExtractPropertyName(exp, () => exp.Action);
			expressionFirstOnlyPropertyName = ObjectTrait.ExtractPropertyName(exp, () => exp.FirstOnly);
			expressionSetNamePropertyName = ObjectTrait.ExtractPropertyName((ExpressionsSet)null, () => exp.Name);
		}

		/// <summary>
		/// The setter casts, so a value that is not a BindingList&lt;ExpressionsSet&gt; throws
		/// InvalidCastException, while null is stored as is.
		/// </summary>
		public IList ExpressionSets
		{
			get { return expressionSets; }
			set {expressionSets = (BindingList<ExpressionsSet>) value;}
		}

		BindingList<ExpressionsSet> expressionSets;

		/// <summary>
		/// InitializeComponent must run first because the controller and the empty-control wrappers
		/// are built around controls it creates. The action combo is filled before any expression
		/// is bound, because BindExpressionToUI selects an item by index.
		/// </summary>
		public DataExtractionForm() {
			InitializeComponent();
			controller = new DataExtractionFormController(this);
			Controller = controller;
			this.emptyGridC2A = new EmptyControlC2A<DataGridView>(new RowAndColumnDataGridViewWrapper(dgResults) {ItemsMinNumber = 2}, controller)
				{
					LabelMessage = Strings.EmptyDataExtractionGridLabelMessage,
					LinkMessage = Strings.EmptyDataExtractionGridLinkMessage,
				};
			emptyGridC2A.AddTheFirstItem +=new EventHandler<EventArgs>(this.EmptySessionsGridC2A_AddTheFirstItem);

			this.controller.InitExpressionActionComboItems();

			this.lsbExpressions.DataSource = this.workingExpressions;
			Expression expr = null;
			this.lsbExpressions.DisplayMember = ObjectTrait.ExtractPropertyName(expr, () => expr.Name);

			this.emptyListBoxC2A = new EmptyControlC2A<ListBox>(new ListBoxWrapper<BindingList<Expression>>(lsbExpressions), controller)
				{
					LabelMessage = Strings.EmptyDataExtractionGridLabelMessage,
					LinkMessage = Strings.EmptyDataExtractionGridLinkMessage,
				};
			emptyListBoxC2A.AddTheFirstItem += new EventHandler<EventArgs>(this.EmptyListBoxExpressionsC2A_AddTheFirstItem);

			// With AutoGenerateColumns off, only the designer columns and those added through
			// AddColumn appear. The fixed columns are renamed to "Url" and "Title" and tagged with
			// Expressions of the same name, so name-based lookups such as GetExpressions treat
			// them like expression columns.
			this.dgResults.AutoGenerateColumns = false;
			this.dgResults.MandatoryColumns = new List<object> { colUrl, colTitle };
			this.colUrl.Name = "Url";
			this.colTitle.Name = "Title";
			this.colUrl.Tag = new Expression { Name = colUrl.Name };
			this.colTitle.Tag = new Expression { Name = colTitle.Name };
			this.dgResults.MultiSelect = true;
			this.dgResults.PropertyInfoRetriever = new DataGridViewSnippetsRowPropertyInfoRetriever();

			// Stays disabled until a set is selected; BindExpressionSetToUI and
			// EnableDisableMainButtons turn these back on.
			this.toolStrip.Enabled = false;
			this.pnlControls.Enabled = false;
			this.dgResults.Enabled = false;

			this.cmbExtractWhat.SelectedIndexChanged += new EventHandler(this.cmbExtractWhat_SelectedIndexChanged);
		}

		/// <summary>
		/// Clicking the empty-grid link behaves exactly like pressing the New expression button.
		/// </summary>
		void EmptySessionsGridC2A_AddTheFirstItem(object sender, EventArgs e)
		{
			tsNewButton_Click(sender, e);
		}

		void EmptyListBoxExpressionsC2A_AddTheFirstItem(object sender, EventArgs e)
		{
			tsNewButton_Click(sender, e);
		}

		/// <summary>
		/// The overlays keep their own copies of the texts, so they must be reassigned after a
		/// language change.
		/// </summary>
		public override void RefreshLocalizedContent() {
			base.RefreshLocalizedContent();
			this.emptyGridC2A.LabelMessage = Strings.EmptyDataExtractionGridLabelMessage;
			this.emptyGridC2A.LinkMessage = Strings.EmptyDataExtractionGridLinkMessage;
			emptyListBoxC2A.LabelMessage = Strings.EmptyDataExtractionGridLabelMessage;
			emptyListBoxC2A.LinkMessage = Strings.EmptyDataExtractionGridLinkMessage;
		}
		
		public override bool ShouldIBeActivated(object parameter)
		{
			return controller.ShouldIBeActivated(parameter);
		}

		public void SetGwtPreferredSiteProperty(string baseUri)
		{
			this.dgResults.GwtPreferredSiteProperty = baseUri;
		}
		public void ExtractWhatAdd(string item) {
			this.cmbExtractWhat.Items.Add(item);
		}
		public int ExtractWhatCount {
			get { return cmbExtractWhat.Items.Count; }
		}
		public int ExtractWhatSelectedIndex {
			set { cmbExtractWhat.SelectedIndex = value; }
		}
		public bool NewButtonEnabled {
			set { tsNewButton.Enabled = value; }
		}
		public bool DeleteButtonEnabled {
			set { tsDeleteButton.Enabled = value; }
		}
		public int ExpressionsCount {
			get { return this.lsbExpressions.Items.Count; }
		}
		/// <summary>
		/// Indexes workingExpressions, while ExpressionsCount counts list box items; the two agree
		/// only while the list box is bound to workingExpressions.
		/// </summary>
		public Expression GetExpression(int index) {
			return this.workingExpressions.ElementAt(index);
		}

		/// <summary>
		/// Each expression is passed to ApplyExpression in list order, and the first one that
		/// returns true ends the click. For example, with three expressions where the second
		/// returns true, the third is never tried and ApplyExpression2 does not run.
		/// ApplyExpression2 runs only when every call returns false or the list is empty.
		/// </summary>
		private void btnApplyExpression_Click(object sender, EventArgs e)
		{
			foreach (var expression in this.workingExpressions)
			{
				if (this.controller.ApplyExpression(expression)) return;
			}

			this.controller.ApplyExpression2();
		}

		/// <summary>
		/// The columns are copied into an array and then filtered lazily. The query matches column
		/// names case-insensitively, so "url" finds the Url column and yields its Tag, and a column
		/// whose Tag is not an Expression yields null.
		/// </summary>
		public IEnumerable<Expression> GetExpressions(Expression expression)
		{
			var columns = new DataGridViewColumn[this.dgResults.Columns.Count];
			this.dgResults.Columns.CopyTo(columns, 0);

			return new List<DataGridViewColumn>(columns)
				.Where(c => String.Compare(c.Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
				.Select(c => c.Tag as Expression);
		}

		/// <summary>
		/// An icon padding of -20 draws the error icon inside the text box's right edge. Focus puts
		/// the user on the field to correct it.
		/// </summary>
		public void SetTxtExpressionNameErrorProvider(string message) {
			this.columnErrorProvider.SetIconPadding(this.txtExpressionName, -20);
			this.columnErrorProvider.SetError(this.txtExpressionName, message);
			this.txtExpressionName.Focus();
		}
		
		public void SetTxtExpressionValueErrorProvider(string message) {
			this.xPathErrorProvider.SetIconPadding(this.txtExpressionValue, -20);
			this.xPathErrorProvider.SetError(this.txtExpressionValue, message);
			this.txtExpressionValue.Focus();
		}

		/// <summary>
		/// Shares columnErrorProvider with the expression name field, so clearing either one clears
		/// both.
		/// </summary>
		public void SetTxtSetNameErrorProvider(string message)
		{
			this.columnErrorProvider.SetIconPadding(this.txtSetName, -20);
			this.columnErrorProvider.SetError(this.txtSetName, message);
			this.txtSetName.Focus();
		}

		/// <summary>
		/// The error providers are cleared on every text change, even a programmatic one, so a
		/// stale error never outlives an edit. Only user edits, with ProcessEvents true, mark the
		/// set dirty.
		/// </summary>
		private void txtSetName_TextChanged(object sender, EventArgs e)
		{
			this.columnErrorProvider.Clear();
			this.xPathErrorProvider.Clear();

			if (!ProcessEvents) return;
			this.controller.SetDirty(true);
		}

		private void txtExpressionValue_TextChanged(object sender, EventArgs e)
		{
			this.xPathErrorProvider.Clear();

			if(!ProcessEvents) return;
			this.controller.SetDirty(true);
		}

		private void txtExpressionName_TextChanged(object sender, EventArgs e)
		{
			this.columnErrorProvider.Clear();
			if(!ProcessEvents) return;
			this.controller.SetDirty(true);
		}

		/// <summary>
		/// The selected item's text is parsed as an ExpressionAction name, so the combo items must
		/// be exact enum member names or Enum.Parse throws. Their order must also match the enum
		/// values, because BindExpressionToUI selects by (int)Action.
		/// </summary>
		private void cmbExtractWhat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ProcessEvents) return;

			if (this.controller.SelectedExpression == null) return;
			this.controller.SetDirty(true);
			this.controller.SelectedExpression.Action =
				(BrameVel.Spider.DB.Entities.ExpressionAction) Enum.Parse(typeof(BrameVel.Spider.DB.Entities.ExpressionAction),
				                                                           this.cmbExtractWhat.SelectedItem.ToString());
		}

		/// <summary>
		/// The Checked value reaches the expression through the data binding; this handler only
		/// marks the set dirty.
		/// </summary>
		private void chkFirstOnly_CheckedChanged(object sender, EventArgs e)
		{
			if (!ProcessEvents) return;
			this.controller.SetDirty(true);
		}

		private void btnDeleteExpression_Click(object sender, EventArgs e)
		{
			this.controller.DeleteExpression();
		}

		public void ClearXPathErrorProvider()
		{
			this.xPathErrorProvider.Clear();
		}

		/// <summary>
		/// The method records whether the removed expression is the last one in the list (matched
		/// by name, case-insensitive) before anything is removed. If it is not last, the item that
		/// shifts into the old selected slot is selected. For example, in [A,B,C] with B at index 1
		/// selected, deleting B selects C. If it was last, no item is reselected here, and an
		/// emptied list clears the selection with null.
		/// </summary>
		public void DeleteExpression(Expression expression)
		{
			var renumberMandatoryColumns = string.Compare(this.workingExpressions.Last().Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0;

			var selectedIndex = this.lsbExpressions.SelectedIndex;
			this.dgResults.Columns.RemoveColumn(expression);
			this.workingExpressions.Remove(expression);
			if(!renumberMandatoryColumns)
				this.controller.SetSelectedExpression(this.workingExpressions[selectedIndex], true);
			if (this.workingExpressions == null || this.workingExpressions.Count == 0)
				this.controller.SetSelectedExpression(null, true);
		}

		/// <summary>
		/// Message boxes are shown through TheApp.Instance.ShowMessageBox with a lambda, owned by
		/// this form.
		/// </summary>
		public void ShowMessageBoxError(string message, string title)
		{
			TheApp.Instance.ShowMessageBox(() => MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error));
		}

		public void ShowMessageBoxWarning(string message, string title)
		{
			TheApp.Instance.ShowMessageBox(() => MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning));
		}

		/// <summary>
		/// The result is captured into a local by the lambda's closure. No is the default button,
		/// so pressing Enter declines, and the method returns true only for Yes.
		/// </summary>
		public bool ShowShowMessageBoxConfirm(string message, string title)
		{
			DialogResult dialogResult = DialogResult.None;
			TheApp.Instance.ShowMessageBox(() => dialogResult =
				MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2));
			return dialogResult == DialogResult.Yes;
		}

		/// <summary>
		/// Yes maps to true and No to false. Cancel, or any other result including the initial
		/// None, maps to null.
		/// </summary>
		public bool? ShowShowMessageBoxYesNoCancel(string message, string title)
		{
			DialogResult dialogResult = DialogResult.None;
			TheApp.Instance.ShowMessageBox(() => dialogResult =
				MessageBox.Show(this, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
			switch (dialogResult)
			{
				case DialogResult.Yes:
					return true;
				case DialogResult.Cancel:
					return null;
				case DialogResult.No:
					return false;
			}
			return null;
		}

		public void EnableControlsPrepareData(bool enable)
		{
			SynchronizationContext.SafeSend(obj =>
			{
				this.mainToolStrip.Enabled = enable;
				this.pnlControls.Enabled = enable;
				this.dgResults.Enabled = enable;
			}, null);
		}

		/// <summary>
		/// The controller is aborted before the base tab view runs its own abort.
		/// </summary>
		public override void Abort()
		{
			controller.Abort();
			base.Abort();
		}

		public string FormText { get { return this.Text; } set { this.Text = value; } }

		public void SortableBind(Collection<DataGridViewSnippetsRow> list, DataGridViewExStuff.ExportContext context) {
			this.dgResults.SortableBind(list, context);
		}

		/// <summary>
		/// Existing bindings are cleared first, because WinForms throws when a second binding
		/// targets the same control property. OnPropertyChanged pushes each keystroke straight into
		/// the expression. The action combo is not bound: it is set by index with ProcessEvents
		/// off, so its handler neither marks the set dirty nor rewrites Action, and the previous
		/// flag value is restored afterwards.
		/// </summary>
		public void BindExpressionToUI(Expression expression)
		{
			this.txtExpressionName.DataBindings.Clear();
			this.txtExpressionValue.DataBindings.Clear();
			this.cmbExtractWhat.DataBindings.Clear();
			this.chkFirstOnly.DataBindings.Clear();
			
			var hasExpr = expression != null;
			this.txtExpressionName.Enabled=hasExpr;
			this.cmbExtractWhat.Enabled = hasExpr;
			this.txtExpressionValue.Enabled = hasExpr;
			this.chkFirstOnly.Enabled = hasExpr;

			if (hasExpr)
			{
				this.txtExpressionName.DataBindings.Add(textboxTextPropertyName, expression, expressionNamePropertyName, false, DataSourceUpdateMode.OnPropertyChanged);
				
				var previous = ProcessEvents;
				ProcessEvents = false;
				this.cmbExtractWhat.SelectedIndex = (int) expression.Action;
				ProcessEvents = previous;
				this.txtExpressionValue.DataBindings.Add(textboxTextPropertyName, expression, expressionValuePropertyName, false, DataSourceUpdateMode.OnPropertyChanged);
				this.chkFirstOnly.DataBindings.Add(checkboxPropertyName, expression, expressionFirstOnlyPropertyName, false, DataSourceUpdateMode.OnPropertyChanged);
			}
			else
			{
				// With no expression, the fields are disabled and reset to defaults: empty texts,
				// the first action and FirstOnly checked. Setting the texts still raises
				// TextChanged, which clears the error providers.
				this.txtExpressionName.Text = string.Empty;
				this.txtExpressionValue.Text = string.Empty;
				this.cmbExtractWhat.SelectedIndex = 0;
				this.chkFirstOnly.Checked = true;
			}
		}

		private void tsNewButton_Click(object sender, EventArgs e)
		{
			this.controller.NewButton();
		}

		/// <summary>
		/// Acts only when the sender is an Expression; it then realigns the list text and the
		/// matching column with that expression's name.
		/// </summary>
		void expression_NameChanged(object sender, EventArgs e)
		{
			var e2 = sender as Expression;
			if (e2 != null)
				AlignUIData(e2);
		}

		/// <summary>
		/// Matches by name, case-insensitive. SelectedItem is assigned only when it differs, so an
		/// unneeded SelectedIndexChanged is not raised. A name with no match clears the selection
		/// to -1, and a null expression leaves the selection untouched.
		/// </summary>
		public void SelectExpression(Expression expression)
		{
			if (expression != null)
			{
				bool found = false;
				foreach (var item in this.lsbExpressions.Items)
				{
					if (String.Compare((item as Expression).Name, expression.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						if (this.lsbExpressions.SelectedItem != item)
							this.lsbExpressions.SelectedItem = item;
						found = true;
						break;
					}
				}
				if(!found)
					this.lsbExpressions.SelectedIndex = -1;
			}
			
		}

		/// <summary>
		/// Events are suppressed while the controller rebinds the new selection, so showing an
		/// expression does not count as an edit. The previous flag value is restored instead of
		/// forcing true.
		/// </summary>
		private void lsbExpressions_SelectedIndexChanged(object sender, EventArgs e)
		{
			var wasProcessingEvent = ProcessEvents;
			ProcessEvents = false;
			this.controller.SetSelectedExpression(this.lsbExpressions.SelectedItem as Expression, true);
			ProcessEvents = wasProcessingEvent;
		}

		/// <summary>
		/// Setting DisplayMember to empty and back makes the list box re-read the displayed names
		/// after a rename. The column is found by Tag reference rather than by name, because the
		/// name is what changed. Its header, Name and DataPropertyName then all take the new name,
		/// and later name lookups depend on that.
		/// </summary>
		public void AlignUIData (Expression expression) {
			this.xPathErrorProvider.Clear();
			controller.EnableDisableControls(false);
			this.lsbExpressions.DisplayMember = string.Empty;
			Expression expr = null;
			this.lsbExpressions.DisplayMember =  ObjectTrait.ExtractPropertyName(expr, () => expr.Name);
			DataGridViewColumn column = null;
			foreach (DataGridViewColumn col in this.dgResults.Columns)
				if(col.Tag == expression) {
					column = col;
					break;
				}
			if (column != null) {
				column.HeaderText = expression.Name;
				column.Name = expression.Name;
				column.DataPropertyName = expression.Name;
			}
		}

		/// <summary>
		/// Header cells report -1 indices and get no menu; only right clicks on data cells open
		/// one.
		/// </summary>
		private void dgResults_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
			if (e.Button == MouseButtons.Right)
			{
				SetCellContextMenu(e, this.dgResults, this.contextMenuStrip);
			}
		}

		/// <summary>
		/// The clicked cell becomes current before the menu opens. Unbound columns and rows not
		/// backed by a DataGridViewSnippetsRow get no menu. The menu position is the cell
		/// rectangle's origin plus the mouse offset inside the cell.
		/// </summary>
		protected void SetCellContextMenu(DataGridViewCellMouseEventArgs e, DataGridView grid, ContextMenuStrip contextMenu)
		{
			grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];

			if (!grid.Columns[e.ColumnIndex].IsDataBound) return;
			var snippetRow = grid.Rows[e.RowIndex].DataBoundItem as DataGridViewSnippetsRow;
			if (snippetRow == null) return;

			var menuItems = this.ChoseMenuItemsForPage(snippetRow, e.ColumnIndex);
			SiteTree.SetMenuItemsVisibility(contextMenu, menuItems);
			var cell = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
			contextMenu.Show(grid, (new System.Drawing.Point(cell.Left + e.X, cell.Top + e.Y)));
		}

		/// <summary>
		/// The Url column offers only Browse URL, and the Title column offers nothing. Any other
		/// column offers Show in code and Show in DOM only when the row's "___Snippets" dictionary,
		/// read through the controller, has an entry keyed by the column name.
		/// </summary>
		private List<ToolStripItem> ChoseMenuItemsForPage(DataGridViewSnippetsRow item, int columnIndex)
		{
			var items = new List<ToolStripItem>();
			if (columnIndex == this.colUrl.Index)
				items.Add(this.miBrowseUrl);
			if ((columnIndex != this.colUrl.Index) && (columnIndex != this.colTitle.Index))
			{
				var columnName = this.dgResults.Columns[columnIndex].Name;
				const string snippet = "___Snippets";
				var dictionary = (Dictionary<string, SnippetDescriptor>)DataExtractionFormController.GetProperty(item, snippet);
				if (dictionary.ContainsKey(columnName))
				{
					items.Add(this.miShowInCode);
					items.Add(this.miShowInDOM);
				}
			}
			return items;
		}

		private void miBrowseUrl_Click(object sender, EventArgs e)
		{
			this.controller.BrowseUrl(this.Handle);
		}

		private void miShowInCode_Click(object sender, EventArgs e)
		{
			OnShowInSomewhere(this.controller.OnShowInCode);
		}

		private void miShowInDOM_Click(object sender, EventArgs e)
		{
			OnShowInSomewhere(this.controller.OnShowInDom);
		}

		/// <summary>
		/// Acts on the first selected cell. It does nothing with no selection or a row that is not
		/// a snippet row, and otherwise passes the delegate picked by the menu item along with the
		/// column name as key.
		/// </summary>
		private void OnShowInSomewhere(DataExtractionFormController.OnShowInDelegate onShowInDelegate)
		{
			var cells = this.dgResults.SelectedCells;
			if (cells != null && cells.Count > 0)
			{
				var cell = cells[0];
				var snippetRow = dgResults.Rows[cell.RowIndex].DataBoundItem as DataGridViewSnippetsRow;
				if (snippetRow == null) return;
				var columnName = this.dgResults.Columns[cell.ColumnIndex].Name;
				this.controller.OnShowInSomewhere(onShowInDelegate, snippetRow, columnName);
			}
		}

		public DataGridViewSnippetsRow GetSelectedItem() {
			return GridToolsHelper.GetCurrentRowItem<DataGridViewSnippetsRow>(this.dgResults);
		}

		private void dgResults_CellEnter(object sender, DataGridViewCellEventArgs e) {
			this.controller.CellEnter();
		}

		private void tsNewColumnsSet_Click(object sender, EventArgs e)
		{
			this.controller.NewColumnsSet();
		}

		private void tsmiNewFromExisting_Click(object sender, EventArgs e)
		{
			this.controller.NewFromExisting();
		}

		/// <summary>
		/// The out values default to null and -1, which is what a cancelled dialog leaves. The
		/// picker is preselected with the controller's current set, and the using block disposes
		/// the dialog.
		/// </summary>
		public bool ShowExpressionPicker(out ExpressionsSet selectedExpressionSet, out int selectedExpressionSetIndex)
		{
			selectedExpressionSet = null;
			selectedExpressionSetIndex = -1;
			using (var picker = new ExpressionPicker())
			{
				picker.SetExpressions(this.expressionSets);
				if (this.controller.selectedExpressionSet != null)
					picker.SetSelectedExpression(this.controller.selectedExpressionSet);
				if (picker.ShowDialog(this) != DialogResult.OK) return false;
				selectedExpressionSet = picker.GetSelectedExpressionSet();
				selectedExpressionSetIndex = picker.GetSelectedExpressionSetIndex();
			}

			return true;
		}

		public void CreateWorkingExpressions()
		{
			this.workingExpressions = new BindingList<Expression>();
		}

		/// <summary>
		/// Appends to workingExpressions, which the list box shows while it is the bound source.
		/// </summary>
		public void AddExpression(Expression expression, bool notUsed = false)
		{
			this.workingExpressions.Add(expression);
		}

		private void tsLoadColumnsSet_Click(object sender, EventArgs e)
		{
			this.controller.LoadColumnsSet();
			EnsureEmptyControlVisibility();
		}

		/// <summary>
		/// Forces both overlays visible exactly when the set has no expressions, and hidden
		/// otherwise.
		/// </summary>
		private void EnsureEmptyControlVisibility()
		{
			var noPasses = this.workingExpressions.Count == 0;
			this.emptyGridC2A.ForceVisibility(noPasses);
			this.emptyListBoxC2A.ForceVisibility(noPasses);
		}

		private void tsSaveColumnsSet_Click(object sender, EventArgs e) {
			this.controller.SaveColumnsSet();
		}

		public void ValidateForm()
		{
			this.Validate();
		}

		private void tsDiscardColumnsSet_Click(object sender, EventArgs e) {
			this.controller.DiscardColumnsSet();
			EnsureEmptyControlVisibility();
		}

		private void tsDeleteColumnsSet_Click(object sender, EventArgs e)
		{
			this.controller.DeleteColumnsSet();
		}

		/// <summary>
		/// The controller call runs inside a LayoutHelper built over both overlays, which is
		/// disposed when the call returns.
		/// </summary>
		public void SetSelectedExpressionsSet(ExpressionsSet expressionsSet, int expressionsSetIndex = -1)
		{
			using (new LayoutHelper(this.emptyGridC2A, this.emptyListBoxC2A))
			{
				this.controller.SetSelectedExpressionsSetInt(expressionsSet, expressionsSetIndex);
			}
		}

		/// <summary>
		/// A null input yields an empty list. Otherwise the BindingList wraps the given list, so
		/// changes made through it also reach that list.
		/// </summary>
		public ICollection CreateExpressionList(IList<Expression> expressionsSet)
		{
			if (expressionsSet == null)
			{
				return new BindingList<Expression>();
			}

			return new BindingList<Expression>(expressionsSet);
		}

		/// <summary>
		/// An `as` cast is used, so a source that is not a BindingList&lt;Expression&gt; leaves
		/// workingExpressions null while the list box still gets the source.
		/// </summary>
		public void SetExpressionsDataSource(ICollection source)
		{
			this.workingExpressions = source as BindingList<Expression>;
			this.lsbExpressions.DataSource = source;
		}

		public void AddColumn(string exprName, Expression expr)
		{
			this.dgResults.AddColumn(exprName, expr);
		}

		public void RemoveColumn(Expression expression)
		{
			this.dgResults.Columns.RemoveColumn(expression);
		}

		/// <summary>
		/// Events are suppressed while the name binding is rebuilt, then re-enabled to true
		/// whatever they were before. OnValidation writes the typed name into the set only when
		/// txtSetName validates, for example on leaving the field or through ValidateForm.
		/// </summary>
		public void BindExpressionSetToUI(ExpressionsSet expressionsSet)
		{
			this.ProcessEvents = false;
			this.txtSetName.DataBindings.Clear();
			if (expressionsSet != null)
			{
				this.txtSetName.Enabled = true;
				this.txtSetName.DataBindings.Add(textboxTextPropertyName, expressionsSet, expressionSetNamePropertyName, false, DataSourceUpdateMode.OnValidation);
				this.pnlControls.Enabled = true;
				this.dgResults.Enabled = true;
			}
			else
			{
				this.txtSetName.Text = string.Empty;
				this.txtSetName.Enabled = false;
				this.pnlControls.Enabled = false;
				this.dgResults.Enabled = false;
			}
			this.ProcessEvents = true;
		}

		/// <summary>
		/// With a set selected, Discard needs unsaved changes, New needs none, Load needs none plus
		/// mediator permission, Save needs changes plus permission, and Delete needs permission
		/// only. For example, a dirty set with CanSaveExpressions enables Save and Discard and
		/// disables New and Load. With no set, only New and the permitted Load stay usable.
		/// </summary>
		public void EnableDisableMainButtons()
		{
			if (this.controller.selectedExpressionSet != null)
			{
				this.toolStrip.Enabled = true;
				this.pnlControls.Enabled = true;
				this.dgResults.Enabled = true;
				this.tsDiscardColumnsSet.Enabled = controller.isDirty;
				this.tsNewDropDownButton.Enabled = !controller.isDirty;
				this.tsLoadColumnsSet.Enabled = !controller.isDirty &&
					this.controller.editionMediator.CanLoadExpressions;
				this.tsDeleteColumnsSet.Enabled = this.controller.editionMediator.CanDeleteExpressions;
				this.tsSaveColumnsSet.Enabled = this.controller.isDirty && this.controller.editionMediator.CanSaveExpressions;
				EnableDisableApplyButton(true);
			}
			else
			{
				this.toolStrip.Enabled = false;
				this.pnlControls.Enabled = false;
				this.dgResults.Enabled = false;
				this.tsDiscardColumnsSet.Enabled = false;
				this.tsNewDropDownButton.Enabled = true;
				this.tsLoadColumnsSet.Enabled = this.controller.editionMediator.CanLoadExpressions;
				this.tsDeleteColumnsSet.Enabled = false;
				this.tsSaveColumnsSet.Enabled = false;
				EnableDisableApplyButton(false);
			}
		}

		/// <summary>
		/// The enabled button is highlighted with the theme's action color and falls back to
		/// SystemColors.Control when disabled; both changes go through the SafeGui helpers.
		/// </summary>
		public void EnableDisableApplyButton(bool enabled)
		{
			var color = enabled ? ThemeManager.CurrentTheme.ActionButton2 : SystemColors.Control;
			SafeGui.SetToolStripItemBackColor(mainToolStrip, this.tsApplyExpression, color);
			SafeGui.SetToolStripItemEnabled(mainToolStrip, this.tsApplyExpression, enabled);
		}

		public void ClearResults()
		{
			dgResults.Rows.Clear();
		}

		public DataGridViewExController GetDataGridViewExController()
		{
			return dgResults.Controller;
		}

		public void CloseForm() {}

		public void DisposeForm() {}

		public bool IsFormDisposed {
			get
			{
				return IsDisposed;
			}
		}

		public bool IsSomethingDisposed()
		{
			return false;
		}

		/// <summary>
		/// components owns the error providers and the context menu. The grid overlay's handler is
		/// detached before disposal, and the field is nulled so that a repeated Dispose skips it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
				if (emptyGridC2A != null)
				{
					this.emptyGridC2A.AddTheFirstItem -= new EventHandler<EventArgs>(this.EmptySessionsGridC2A_AddTheFirstItem);
					this.emptyGridC2A.Dispose();
					this.emptyGridC2A = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls, applies the localized resources and wires the event handlers while
		/// layout is suspended. Layout resumes only at the end, once every child is in place.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataExtractionForm));
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.tsNewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmiNew = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiNewFromExisting = new System.Windows.Forms.ToolStripMenuItem();
			this.tsLoadColumnsSet = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsSaveColumnsSet = new System.Windows.Forms.ToolStripButton();
			this.tsDiscardColumnsSet = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsDeleteColumnsSet = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsApplyExpression = new System.Windows.Forms.ToolStripButton();
			this.dgResults = new BrameVel.WinFormGui.Controls.DataGridViewEx();
			this.colUrl = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.xPathErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miBrowseUrl = new System.Windows.Forms.ToolStripMenuItem();
			this.miShowInCode = new System.Windows.Forms.ToolStripMenuItem();
			this.miShowInDOM = new System.Windows.Forms.ToolStripMenuItem();
			this.columnErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.lblExpressionValue = new System.Windows.Forms.Label();
			this.txtExpressionValue = new System.Windows.Forms.TextBox();
			this.txtExpressionName = new System.Windows.Forms.TextBox();
			this.lblExtractWhat = new System.Windows.Forms.Label();
			this.lblExpressionName = new System.Windows.Forms.Label();
			this.cmbExtractWhat = new System.Windows.Forms.ComboBox();
			this.chkFirstOnly = new System.Windows.Forms.CheckBox();
			this.miniToolStrip = new System.Windows.Forms.ToolStrip();
			this.splitContainerColumns = new System.Windows.Forms.SplitContainer();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.tsNewButton = new System.Windows.Forms.ToolStripButton();
			this.tsDeleteButton = new System.Windows.Forms.ToolStripButton();
			this.lsbExpressions = new System.Windows.Forms.ListBox();
			this.pnlControls = new System.Windows.Forms.Panel();
			this.lblSetName = new System.Windows.Forms.Label();
			this.txtSetName = new System.Windows.Forms.TextBox();
			this.mainToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xPathErrorProvider)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerColumns)).BeginInit();
			this.splitContainerColumns.Panel1.SuspendLayout();
			this.splitContainerColumns.Panel2.SuspendLayout();
			this.splitContainerColumns.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.pnlControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainToolStrip
			// 
			resources.ApplyResources(this.mainToolStrip, "mainToolStrip");
			this.mainToolStrip.CanOverflow = false;
			this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsNewDropDownButton,
				this.tsLoadColumnsSet,
				this.toolStripSeparator1,
				this.tsSaveColumnsSet,
				this.tsDiscardColumnsSet,
				this.toolStripSeparator2,
				this.tsDeleteColumnsSet,
				this.toolStripSeparator3,
				this.tsApplyExpression});
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.ShowItemToolTips = false;
			// 
			// tsNewDropDownButton
			// 
			this.tsNewDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsmiNew,
				this.tsmiNewFromExisting});
			resources.ApplyResources(this.tsNewDropDownButton, "tsNewDropDownButton");
			this.tsNewDropDownButton.Name = "tsNewDropDownButton";
			// 
			// tsmiNew
			// 
			this.tsmiNew.Name = "tsmiNew";
			resources.ApplyResources(this.tsmiNew, "tsmiNew");
			this.tsmiNew.Click += new System.EventHandler(this.tsNewColumnsSet_Click);
			// 
			// tsmiNewFromExisting
			// 
			this.tsmiNewFromExisting.Name = "tsmiNewFromExisting";
			resources.ApplyResources(this.tsmiNewFromExisting, "tsmiNewFromExisting");
			this.tsmiNewFromExisting.Click += new System.EventHandler(this.tsmiNewFromExisting_Click);
			// 
			// tsLoadColumnsSet
			// 
			resources.ApplyResources(this.tsLoadColumnsSet, "tsLoadColumnsSet");
			this.tsLoadColumnsSet.Name = "tsLoadColumnsSet";
			this.tsLoadColumnsSet.Click += new System.EventHandler(this.tsLoadColumnsSet_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// tsSaveColumnsSet
			// 
			resources.ApplyResources(this.tsSaveColumnsSet, "tsSaveColumnsSet");
			this.tsSaveColumnsSet.Name = "tsSaveColumnsSet";
			this.tsSaveColumnsSet.Click += new System.EventHandler(this.tsSaveColumnsSet_Click);
			// 
			// tsDiscardColumnsSet
			// 
			resources.ApplyResources(this.tsDiscardColumnsSet, "tsDiscardColumnsSet");
			this.tsDiscardColumnsSet.Name = "tsDiscardColumnsSet";
			this.tsDiscardColumnsSet.Click += new System.EventHandler(this.tsDiscardColumnsSet_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// tsDeleteColumnsSet
			// 
			resources.ApplyResources(this.tsDeleteColumnsSet, "tsDeleteColumnsSet");
			this.tsDeleteColumnsSet.Name = "tsDeleteColumnsSet";
			this.tsDeleteColumnsSet.Click += new System.EventHandler(this.tsDeleteColumnsSet_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// tsApplyExpression
			// 
			resources.ApplyResources(this.tsApplyExpression, "tsApplyExpression");
			this.tsApplyExpression.Name = "tsApplyExpression";
			this.tsApplyExpression.Click += new System.EventHandler(this.btnApplyExpression_Click);
			// 
			// dgResults
			// 
			this.dgResults.AllowUserToAddRows = false;
			this.dgResults.AllowUserToDeleteRows = false;
			this.dgResults.AllowUserToOrderColumns = true;
			resources.ApplyResources(this.dgResults, "dgResults");
			this.dgResults.BackgroundColor = System.Drawing.Color.White;
			this.dgResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colUrl,
				this.colTitle});
			this.dgResults.EnableColumnsSelection = true;
			this.dgResults.MandatoryColumns = null;
			this.dgResults.MultiSelect = false;
			this.dgResults.Name = "dgResults";
			this.dgResults.ReadOnly = true;
			this.dgResults.RowContextMenu = null;
			this.dgResults.ShowRowNumbers = true;
			this.dgResults.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgResults_CellEnter);
			this.dgResults.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgResults_CellMouseDown);
			// 
			// colUrl
			// 
			this.colUrl.DataPropertyName = "Url";
			resources.ApplyResources(this.colUrl, "colUrl");
			this.colUrl.Name = "colUrl";
			this.colUrl.ReadOnly = true;
			// 
			// colTitle
			// 
			this.colTitle.DataPropertyName = "Title";
			resources.ApplyResources(this.colTitle, "colTitle");
			this.colTitle.Name = "colTitle";
			this.colTitle.ReadOnly = true;
			// 
			// xPathErrorProvider
			// 
			this.xPathErrorProvider.ContainerControl = this;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miBrowseUrl,
				this.miShowInCode,
				this.miShowInDOM});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// miBrowseUrl
			// 
			this.miBrowseUrl.Name = "miBrowseUrl";
			resources.ApplyResources(this.miBrowseUrl, "miBrowseUrl");
			this.miBrowseUrl.Click += new System.EventHandler(this.miBrowseUrl_Click);
			// 
			// miShowInCode
			// 
			this.miShowInCode.Name = "miShowInCode";
			resources.ApplyResources(this.miShowInCode, "miShowInCode");
			this.miShowInCode.Click += new System.EventHandler(this.miShowInCode_Click);
			// 
			// miShowInDOM
			// 
			this.miShowInDOM.Name = "miShowInDOM";
			resources.ApplyResources(this.miShowInDOM, "miShowInDOM");
			this.miShowInDOM.Click += new System.EventHandler(this.miShowInDOM_Click);
			// 
			// columnErrorProvider
			// 
			this.columnErrorProvider.ContainerControl = this;
			// 
			// lblExpressionValue
			// 
			resources.ApplyResources(this.lblExpressionValue, "lblExpressionValue");
			this.lblExpressionValue.Name = "lblExpressionValue";
			// 
			// txtExpressionValue
			// 
			resources.ApplyResources(this.txtExpressionValue, "txtExpressionValue");
			this.txtExpressionValue.Name = "txtExpressionValue";
			this.txtExpressionValue.TextChanged += new System.EventHandler(this.txtExpressionValue_TextChanged);
			// 
			// txtExpressionName
			// 
			resources.ApplyResources(this.txtExpressionName, "txtExpressionName");
			this.txtExpressionName.Name = "txtExpressionName";
			this.txtExpressionName.TextChanged += new System.EventHandler(this.txtExpressionName_TextChanged);
			// 
			// lblExtractWhat
			// 
			resources.ApplyResources(this.lblExtractWhat, "lblExtractWhat");
			this.lblExtractWhat.Name = "lblExtractWhat";
			// 
			// lblExpressionName
			// 
			resources.ApplyResources(this.lblExpressionName, "lblExpressionName");
			this.lblExpressionName.Name = "lblExpressionName";
			// 
			// cmbExtractWhat
			// 
			this.cmbExtractWhat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbExtractWhat.FormattingEnabled = true;
			resources.ApplyResources(this.cmbExtractWhat, "cmbExtractWhat");
			this.cmbExtractWhat.Name = "cmbExtractWhat";
			this.cmbExtractWhat.SelectedIndexChanged += new System.EventHandler(this.cmbExtractWhat_SelectedIndexChanged);
			// 
			// chkFirstOnly
			// 
			resources.ApplyResources(this.chkFirstOnly, "chkFirstOnly");
			this.chkFirstOnly.Checked = true;
			this.chkFirstOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkFirstOnly.Name = "chkFirstOnly";
			this.chkFirstOnly.UseVisualStyleBackColor = true;
			this.chkFirstOnly.CheckedChanged += new System.EventHandler(this.chkFirstOnly_CheckedChanged);
			// 
			// miniToolStrip
			// 
			this.miniToolStrip.CanOverflow = false;
			this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
			this.miniToolStrip.Name = "miniToolStrip";
			// 
			// splitContainerColumns
			// 
			this.splitContainerColumns.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			resources.ApplyResources(this.splitContainerColumns, "splitContainerColumns");
			this.splitContainerColumns.Name = "splitContainerColumns";
			// 
			// splitContainerColumns.Panel1
			// 
			this.splitContainerColumns.Panel1.Controls.Add(this.toolStrip);
			// 
			// splitContainerColumns.Panel2
			// 
			this.splitContainerColumns.Panel2.Controls.Add(this.lsbExpressions);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsNewButton,
				this.tsDeleteButton});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			// 
			// tsNewButton
			// 
			resources.ApplyResources(this.tsNewButton, "tsNewButton");
			this.tsNewButton.Name = "tsNewButton";
			this.tsNewButton.Click += new System.EventHandler(this.tsNewButton_Click);
			// 
			// tsDeleteButton
			// 
			resources.ApplyResources(this.tsDeleteButton, "tsDeleteButton");
			this.tsDeleteButton.Name = "tsDeleteButton";
			this.tsDeleteButton.Click += new System.EventHandler(this.btnDeleteExpression_Click);
			// 
			// lsbExpressions
			// 
			resources.ApplyResources(this.lsbExpressions, "lsbExpressions");
			this.lsbExpressions.FormattingEnabled = true;
			this.lsbExpressions.Name = "lsbExpressions";
			this.lsbExpressions.SelectedIndexChanged += new System.EventHandler(this.lsbExpressions_SelectedIndexChanged);
			// 
			// pnlControls
			// 
			this.pnlControls.Controls.Add(this.splitContainerColumns);
			this.pnlControls.Controls.Add(this.chkFirstOnly);
			this.pnlControls.Controls.Add(this.cmbExtractWhat);
			this.pnlControls.Controls.Add(this.lblExpressionName);
			this.pnlControls.Controls.Add(this.lblExtractWhat);
			this.pnlControls.Controls.Add(this.txtExpressionName);
			this.pnlControls.Controls.Add(this.txtExpressionValue);
			this.pnlControls.Controls.Add(this.lblExpressionValue);
			resources.ApplyResources(this.pnlControls, "pnlControls");
			this.pnlControls.Name = "pnlControls";
			// 
			// lblSetName
			// 
			resources.ApplyResources(this.lblSetName, "lblSetName");
			this.lblSetName.Name = "lblSetName";
			// 
			// txtSetName
			// 
			resources.ApplyResources(this.txtSetName, "txtSetName");
			this.txtSetName.Name = "txtSetName";
			this.txtSetName.TextChanged += new System.EventHandler(this.txtSetName_TextChanged);
			// 
			// DataExtractionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblSetName);
			this.Controls.Add(this.txtSetName);
			this.Controls.Add(this.pnlControls);
			this.Controls.Add(this.dgResults);
			this.Controls.Add(this.mainToolStrip);
			this.Name = "DataExtractionForm";
			this.Controls.SetChildIndex(this.mainToolStrip, 0);
			this.Controls.SetChildIndex(this.dgResults, 0);
			this.Controls.SetChildIndex(this.pnlControls, 0);
			this.Controls.SetChildIndex(this.txtSetName, 0);
			this.Controls.SetChildIndex(this.lblSetName, 0);
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xPathErrorProvider)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.columnErrorProvider)).EndInit();
			this.splitContainerColumns.Panel1.ResumeLayout(false);
			this.splitContainerColumns.Panel1.PerformLayout();
			this.splitContainerColumns.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerColumns)).EndInit();
			this.splitContainerColumns.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.pnlControls.ResumeLayout(false);
			this.pnlControls.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Container that owns the two error providers and the context menu; it is disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		private System.Windows.Forms.ToolStripButton tsApplyExpression;
		private BrameVel.WinFormGui.Controls.DataGridViewEx dgResults;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUrl;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTitle;
		private System.Windows.Forms.ErrorProvider xPathErrorProvider;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem miBrowseUrl;
		private System.Windows.Forms.ToolStripMenuItem miShowInCode;
		private System.Windows.Forms.ToolStripMenuItem miShowInDOM;
		private System.Windows.Forms.ErrorProvider columnErrorProvider;
		private System.Windows.Forms.Panel pnlControls;
		private System.Windows.Forms.SplitContainer splitContainerColumns;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton tsNewButton;
		private System.Windows.Forms.ToolStripButton tsDeleteButton;
		private System.Windows.Forms.ListBox lsbExpressions;
		private System.Windows.Forms.CheckBox chkFirstOnly;
		private System.Windows.Forms.ComboBox cmbExtractWhat;
		private System.Windows.Forms.Label lblExpressionName;
		private System.Windows.Forms.Label lblExtractWhat;
		private System.Windows.Forms.TextBox txtExpressionName;
		private System.Windows.Forms.TextBox txtExpressionValue;
		private System.Windows.Forms.Label lblExpressionValue;
		private System.Windows.Forms.ToolStrip miniToolStrip;
		private System.Windows.Forms.ToolStripButton tsLoadColumnsSet;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsSaveColumnsSet;
		private System.Windows.Forms.ToolStripButton tsDiscardColumnsSet;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsDeleteColumnsSet;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.Label lblSetName;
		private System.Windows.Forms.TextBox txtSetName;
		private System.Windows.Forms.ToolStripDropDownButton tsNewDropDownButton;
		private System.Windows.Forms.ToolStripMenuItem tsmiNew;
		private System.Windows.Forms.ToolStripMenuItem tsmiNewFromExisting;
	}
}
