/*
 * Shows a custom filter's expression rows in a read-only grid, with a panel of editing controls
 * beside it, and acts as the view for a controller created in the constructor. The controller does
 * the filter logic and reads or writes control state through this class's properties and methods.
 * BindIt hands the filter to the controller and binds its expression list to the grid. Entering a
 * grid row copies that row into the editors through the controller, and clicks on the button set
 * are forwarded to the controller. The processEvents flag stays false until OnLoad finishes, so
 * combo selection changes during setup reach the controller only after load; Dispose clears the
 * flag again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls
{
	public partial class CustomFiltersEditor : UserControl, ICustomFiltersEditorView
	{
		/// <summary>
		/// Created once in the constructor; it holds the current expression row that RowEnter and
		/// BindIt read and reset.
		/// </summary>
		private CustomFiltersEditorController controller;
		/// <summary>
		/// Lets BindIt re-invoke itself on the control's UI thread.
		/// </summary>
		private delegate void BindItDelegate(CustomFilter customFilter);

		/// <summary>
		/// Gates only the two combo SelectedIndexChanged handlers; the text box and check box
		/// handlers forward to the controller regardless.
		/// </summary>
		public Boolean processEvents { get; set; }

		public CustomFiltersEditorController Controller
		{
			get { return controller; }
		}

		public CustomFiltersEditor()
		{
			InitializeComponent();
			controller = new CustomFiltersEditorController(this);
			// These handlers are attached here, not in the designer code, and Dispose detaches
			// them.
			this.dgvCriteria.RowEnter += new DataGridViewCellEventHandler(dgvCriteria_RowEnter);
			this.dgvCriteria.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvCriteria_CellFormatting);
		}

		public EnumViewModel<QuerableProperty> GetPropertyAt(int index)
		{
			// The cast relies on SetPropertyDataSource having filled the combo with
			// EnumViewModel<QuerableProperty> items; an index outside Items throws.
			return (EnumViewModel<QuerableProperty>)this.cmbProperty.Items[index];

		}

		public void BindIt(CustomFilter customFilter)
		{
			// When called from another thread, it calls itself synchronously on the UI thread with
			// the same filter.
			if (InvokeRequired)
			{
				var del = new BindItDelegate(BindIt);
				Invoke(del, new object[] { customFilter });
			}
			else
			{
				// Clearing the current row first means the next RowEnter, including one raised by
				// rebinding, never matches the guard in dgvCriteria_RowEnter, so the editors get
				// refreshed.
				controller.SetCurExprRow(null);
				SuspendLayout();
				controller.SetCustomFilter(customFilter);
				// A null filter unbinds the list, which leaves the grid with no rows.
				this.expressionRowBindingSource.DataSource = customFilter != null ? customFilter.ExpressionList : null;
				ResumeLayout();
			}

		}

		public IList<ExpressionRow> GetExpressionList()
		{
			// The result is null when the grid has no data source, or when the bound list is not
			// an IList<ExpressionRow>.
			IList<ExpressionRow> res = null;
			if (this.dgvCriteria.DataSource != null)
			{
				res = ((BindingSource)dgvCriteria.DataSource).List as IList<ExpressionRow>;
			}
			return res;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!DesignMode)
			{
				// The editors start cleared and disabled, and the button set starts in its
				// no-selection state; the click subscription is undone in Dispose.
				this.controller.UpdateEditControls(null);
				this.pnlEditor.Enabled = false;
				if (this.customFilterRowEditButtonSet != null)
				{
					this.customFilterRowEditButtonSet.Controller.UpdateForNoSelection();
					this.customFilterRowEditButtonSet.Controller.ButtonClicked += new EventHandler<CustomFilterRowEditButtonSetEventArgs>(ButtonSet_ButtonClicked);
				}
			}
			processEvents = true;
		}


		//------- event handlers -------------------------
		private void cmbProperty_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!processEvents)
				return;
			this.controller.PropertySelectedIndexChanged();
		}

		private void cmbOperator_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.processEvents)
				return;
			this.controller.OperatorSelectedIndexChanged();
		}

		private void dgvCriteria_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// An index of -1 marks header cells, which are left as they are.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			// Only the property and operator columns are rewritten; value and case-sensitive cells
			// show the bound data as is.
			if ((e.ColumnIndex != operatorDataGridViewTextBoxColumn.Index) &&
			    (e.ColumnIndex != propertyDataGridViewTextBoxColumn.Index))
				return;
			DataGridViewRow r = dgvCriteria.Rows[e.RowIndex];
			if (r == null)
				return;
			ExpressionRow row = r.DataBoundItem as ExpressionRow;
			if (row == null)
				return;
			if (e.ColumnIndex == operatorDataGridViewTextBoxColumn.Index)
			{
				// Only the displayed text becomes the localized enum description; the bound
				// ExpressionRow keeps its enum value.
				var val = new EnumViewModel<ExpressionOperator>(row.Operator);
				e.Value = val.LocalizedDescription;
			}
			else if (e.ColumnIndex == propertyDataGridViewTextBoxColumn.Index)
			{
				var val = new EnumViewModel<QuerableProperty>(row.Property);
				e.Value = val.LocalizedDescription;
			} 
		}

		public void UpdateGridbuttons()
		{
			// Runs only when the grid holds exactly one row and that row is selected.
			if(this.dgvCriteria.Rows.Count == 1 && this.dgvCriteria.SelectedRows.Count == 1)
			{
				this.customFilterRowEditButtonSet.Controller.UpdateAfterSelection();
			}
		}

		// this event is crucial to show the value of editing fields inside the condition list box
		private void dgvCriteria_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1)
				return;
			if (e.RowIndex >= dgvCriteria.Rows.Count)
				return;
			ExpressionRow row = dgvCriteria.Rows[e.RowIndex].DataBoundItem as ExpressionRow;
			// Re-entering the same row returns early, so the editors are not reloaded from the row
			// a second time.
			if (controller.curExprRow == row)
				return;
			controller.curExprRow = row;
			controller.UpdateEditControls(row);
			// The panel is disabled after the values are shown, so a selected row is displayed
			// read-only until PnlEditorEnabled is set.
			this.pnlEditor.Enabled = false;
			if (this.customFilterRowEditButtonSet != null)
			{
				this.customFilterRowEditButtonSet.Controller.UpdateAfterSelection();
			}
		}

		// -------- Set Buttons Event handlers ---------------------------
		void ButtonSet_ButtonClicked(object sender, CustomFilterRowEditButtonSetEventArgs e)
		{
			controller.ButtonSet_ButtonClicked(e);
		}

		/// <summary>
		/// Runs the button set's update handler with fresh arguments and returns the Updated flag
		/// that handler leaves in them.
		/// </summary>
		public bool Save()
		{
			UpdateEventArgs e = new UpdateEventArgs();
			this.customFilterRowEditButtonSet.btnUpdate_Click(this, e);
			return e.Updated;
		}

		/// <summary>
		/// Matching is by reference, and every row is touched, so at most the rows bound to
		/// curExprRow stay selected; a null argument deselects all.
		/// </summary>
		public void SelectCurrentRow(ExpressionRow curExprRow)
		{
			foreach (DataGridViewRow row in this.dgvCriteria.Rows)
			{
				if ((ExpressionRow)row.DataBoundItem == curExprRow)
				{
					row.Selected = true;
				}
				else
				{
					row.Selected = false;
				}

			}
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			this.controller.TxtValue_TextChanged();
		}

		private void chkCaseSensitive_CheckedChanged(object sender, EventArgs e)
		{
			this.controller.ChkCaseSensitive_CheckedChanged();
		}

		private void txtValue_Validating(object sender, CancelEventArgs e)
		{
			// Setting Cancel to true keeps focus in the text box while the controller reports
			// invalid input.
			e.Cancel = this.controller.TxtValue_Validating();
		}

		
		//--------- private methods -----------------------------
		private void SetErrorProvider(Control control, String errorMessage)
		{
			this.errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);
			// The negative padding draws the error icon 20 pixels back over the text box's right
			// edge.
			this.errorProvider.SetIconPadding(control, -20);
			this.errorProvider.SetError(control, errorMessage);
		}

		public int OperatorSelectedIndex
		{
			get { return this.cmbOperator.SelectedIndex; }
			set { this.cmbOperator.SelectedIndex = value; }
		}

		public IValidator TxtValueValidator
		{
			get { return this.txtValue.GetValidator(); }
			set { this.txtValue.SetValidator(value); }
		}

		public bool ValidateControl()
		{
			// Validate returns false when the validation of the control being left is cancelled,
			// for example by txtValue_Validating.
			return Validate();
		}
		//--VIEW Interface methods ------------------------
		public void RefreshCriteriaGrid()
		{
			this.dgvCriteria.Refresh();
		}

		public void SetPropertyDataSource()
		{
			LocalizedEnumComboHelper.SetDataSource<QuerableProperty>(this.cmbProperty);
		}

		public void SetOperatorDataSource(ExpressionOperator[] ops)
		{
			LocalizedEnumComboHelper.SetDataSource<ExpressionOperator>(this.cmbOperator, ops);
		}

		public int PropertySelectedIndex
		{
			get { return this.cmbProperty.SelectedIndex; }
			set { this.cmbProperty.SelectedIndex = value; }
		}

		public QuerableProperty PropertySelectedValue
		{
			// A selection must exist: a null SelectedValue cannot be cast to the enum.
			get { return (QuerableProperty)this.cmbProperty.SelectedValue; }
			set { this.cmbProperty.SelectedValue = value; }
		}

		public int PropertyItemsCount
		{
			get { return this.cmbProperty.Items.Count; }
		}

		public Boolean TxtValueEnabled
		{
			get { return this.txtValue.Enabled; }
			set { this.txtValue.Enabled = value; }
		}

		public String TxtValueText
		{
			get { return this.txtValue.Text; }
			set { this.txtValue.Text = value; }
		}

		public bool ChkCaseSensitiveEnabled
		{
			get { return this.chkCaseSensitive.Enabled; }
			set { this.chkCaseSensitive.Enabled = value; }
		}

		public bool ChkCaseSensitiveChecked
		{
			get { return this.chkCaseSensitive.Checked; }
			set { this.chkCaseSensitive.Checked = value; }
		}

		public ExpressionOperator OperatorSelectedValue
		{
			get { return (ExpressionOperator)this.cmbOperator.SelectedValue; }
			set { this.cmbOperator.SelectedValue = value; }
		}

		public Boolean OperatorNotAvailable
		{
			// True when the combo is missing, disposed or has no selection; check it before
			// reading OperatorSelectedValue.
			get { return this.cmbOperator == null || this.cmbOperator.IsDisposed || this.cmbOperator.SelectedItem == null; }
		}

		public ExpressionRow GetCriteriaAt(Int32 rowIndex)
		{
			// The index must be within the grid's rows, or this throws.
			return dgvCriteria.Rows[rowIndex].DataBoundItem as ExpressionRow;
		}

		public void ExpressionRowBindingSourceAdd(ExpressionRow exprRow)
		{
			// Changes go through the binding source so the grid shows them at once.
			expressionRowBindingSource.Add(exprRow);
		}

		public void ExpressionRowBindingSourceRemove(ExpressionRow exprRow)
		{
			expressionRowBindingSource.Remove(exprRow);
		}

		public int ExpressionRowBindingSourceCount()
		{
			return expressionRowBindingSource.Count;
		}

		public bool PnlEditorEnabled
		{
			set { this.pnlEditor.Enabled = value; }
		}

		public void SetErrorProviderTxtValue(string msg)
		{
			this.SetErrorProvider(this.txtValue, msg);
		}

		public CustomFilterRowEditButtonSetController GetCustomFilterRowEditButtonSetController()
		{
			return this.customFilterRowEditButtonSet.Controller;
		}

		protected override void Dispose(Boolean disposing)
		{
			// Cleared before disposal so that combo changes raised while controls are torn down
			// are not forwarded.
			this.processEvents = false;
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					components = null;
				}

				if (dgvCriteria != null)
				{
					this.dgvCriteria.RowEnter -= new DataGridViewCellEventHandler(dgvCriteria_RowEnter);
					this.dgvCriteria.CellFormatting -= new DataGridViewCellFormattingEventHandler(dgvCriteria_CellFormatting);
				}
				// Detaches the controller's handler from the application-wide language event so
				// that event no longer calls into the disposed view.
				TheApp.Instance.LanguageChanged -= new EventHandler(this.controller.AppLanguageChanged);
				if (this.customFilterRowEditButtonSet != null)
				{
					this.customFilterRowEditButtonSet.Controller.ButtonClicked -= new EventHandler<CustomFilterRowEditButtonSetEventArgs>(ButtonSet_ButtonClicked);
				}
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The validator is kept in the text box's Tag, so anything else written to Tag replaces it,
	/// and GetValidator then returns null.
	/// </summary>
	static class TextBoxTrait
	{
		public static void SetValidator(this TextBox @this, IValidator validator)
		{
			@this.Tag = validator;
		}

		public static IValidator GetValidator(this TextBox @this)
		{
			return @this.Tag as IValidator;
		}
	}
}
