/*
 * Provides an Eto.Forms editor for the criteria rows of a custom filter: a row of property,
 * operator, value and case-sensitivity editors sits above a row button set and a grid of
 * ExpressionRow items. It implements ICustomFiltersEditorView so that the
 * CustomFiltersEditorController built in the constructor can drive it. The view forwards control
 * events and button clicks to the controller, which calls back through the getters, setters and
 * helpers here. BindIt wraps a filter's ExpressionList in a FilterCollection that becomes the
 * grid's DataStore, and the add, remove, count and lookup helpers share that collection. Combo
 * events are ignored until OnLoad sets processEvents, and the Enabled override combines the
 * control's own state with a stored flag for each part.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL.Filters;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using System.ComponentModel;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

#endregion

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomFiltersEditor : StackLayout, ICustomFiltersEditorView
    {
        /// <summary>
        /// Created in the constructor with this view. It keeps the current row (curExprRow) and the
        /// bound filter (customFilter), and both are read directly from here.
        /// </summary>
        private CustomFiltersEditorController controller;
        /// <summary>
        /// Wraps the bound filter's ExpressionList and is null after BindIt(null), so the add,
        /// remove, count, GetCriteriaAt and SelectCurrentRow helpers need a bound filter first.
        /// </summary>
        private FilterCollection<ExpressionRow> expressionRowBindingSource;
        /// <summary>
        /// Makes OnLoad's setup run only once, so the ButtonClicked handler is not subscribed twice
        /// if the control is loaded again.
        /// </summary>
        private bool loaded = false;

        private DataGridViewExView dgvCriteria;
        private GroupedComboBox<QuerableProperty> cmbProperty;
        private GroupedComboBox<ExpressionOperator> cmbOperator;
        private TextBox txtValue;
        private CheckBox chkCaseSensitive;
        private Label lblProperty;
        private Label lblOperator;
        private Label lblValue;
        private StackLayout pnlEditor;
        private GridColumnEx propertyDataGridViewTextBoxColumn;
        private GridColumnEx operatorDataGridViewTextBoxColumn;
        private GridColumnEx valueDataGridViewTextBoxColumn;
        private GridColumnEx caseSensitiveDataGridViewCheckBoxColumn;
        private CustomFilterRowEditButtonSet customFilterRowEditButtonSet;

        public CustomFiltersEditor()
        {
            // Must run first, because the handlers and columns below attach to controls that it
            // creates.
            InitializeComponent();

            controller = new CustomFiltersEditorController(this);
            this.cmbProperty.SelectedIndexChanged += cmbProperty_SelectedIndexChanged;
            this.cmbOperator.SelectedIndexChanged += cmbOperator_SelectedIndexChanged;
            this.txtValue.TextChanged += txtValue_TextChanged;
            this.chkCaseSensitive.CheckedChanged += chkCaseSensitive_CheckedChanged;

            // Type of the WinForms editor, passed to each AddPickColumn call; the same type
            // supplies the resource strings in Instance_LanguageChanged.
            Type type = typeof(global::BrameVel.WinFormGui.Controls.CustomFiltersEditor);
            // All four columns are read-only text cells. Property and Operator are shown through
            // ToString, and CaseSensitive is converted from bool to its string form.
            this.dgvCriteria.AddPickColumn<ExpressionRow>(this.propertyDataGridViewTextBoxColumn = new GridColumnEx() { Name = "propertyDataGridViewTextBoxColumn", DataCell = new TextBoxCell { Binding = Binding.Property((ExpressionRow r) => r.Property.ToString()) }, Resizable = true, Editable = false, Sortable = true, Width = 253 }, type, true, false, true, x => x.Property, typeof(string), true);
            this.dgvCriteria.AddPickColumn<ExpressionRow>(this.operatorDataGridViewTextBoxColumn = new GridColumnEx() { Name = "operatorDataGridViewTextBoxColumn", DataCell = new TextBoxCell { Binding = Binding.Property((ExpressionRow r) => r.Operator.ToString()) }, Resizable = true, Editable = false, Sortable = true, Width = 127 }, type, true, false, true, x => x.Operator, typeof(string), true);
            this.dgvCriteria.AddPickColumn<ExpressionRow>(this.valueDataGridViewTextBoxColumn = new GridColumnEx() { Name = "valueDataGridViewTextBoxColumn", DataCell = new TextBoxCell { Binding = Binding.Property((ExpressionRow r) => r.Value) }, Resizable = true, Editable = false, Sortable = true, Width = 253 }, type, true, false, true, x => x.Value, typeof(string), true);
            this.dgvCriteria.AddPickColumn<ExpressionRow>(this.caseSensitiveDataGridViewCheckBoxColumn = new GridColumnEx() { Name = "caseSensitiveDataGridViewCheckBoxColumn", DataCell = new TextBoxCell { Binding = Binding.Property((ExpressionRow r) => r.CaseSensitive).Convert(s => s.ToString(), null) }, Resizable = true, Editable = false, Sortable = true, Width = 127 }, type, true, false, true, x => x.CaseSensitive, typeof(bool), true);
            this.dgvCriteria.SelectionChanged += DgvCriteria_SelectionChanged;

            // Called directly to fill the label and checkbox texts before the control is first
            // shown.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stacks the labels row over the editors row, then the button set, with only the grid
        /// stretching to fill the remaining height. The label widths (250 and 130) match the combo
        /// widths so each label sits over its editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            this.VerticalContentAlignment = VerticalAlignment.Stretch;
            this.Spacing = 6;

            StackLayout editorPanel = new StackLayout();

            StackLayout labelsRow = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6 };
            labelsRow.Items.Add(new StackLayoutItem(this.lblProperty = new Label { Width = 250 }, false));
            labelsRow.Items.Add(new StackLayoutItem(this.lblOperator = new Label { Width = 130 }, false));
            labelsRow.Items.Add(new StackLayoutItem(this.lblValue = new Label(), false));
            editorPanel.Items.Add(new StackLayoutItem(labelsRow, false));

            StackLayout editorsRow = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6 };
            editorsRow.Items.Add(new StackLayoutItem(this.cmbProperty = new GroupedComboBox<QuerableProperty> { Size = new Size(250, 21) }, false));
            editorsRow.Items.Add(new StackLayoutItem(this.cmbOperator = new GroupedComboBox<ExpressionOperator> { Size = new Size(130, 21) }, false));
            editorsRow.Items.Add(new StackLayoutItem(this.txtValue = new TextBox { Width = 245 }, false));
            editorsRow.Items.Add(new StackLayoutItem(this.chkCaseSensitive = new CheckBox(), false));
            editorPanel.Items.Add(new StackLayoutItem(editorsRow, false));

            this.pnlEditor = editorPanel;
            this.Items.Add(new StackLayoutItem(this.pnlEditor, false));
            this.Items.Add(new StackLayoutItem(this.customFilterRowEditButtonSet = new CustomFilterRowEditButtonSet(), false));
            this.Items.Add(new StackLayoutItem(this.dgvCriteria = new DataGridViewExView(), VerticalAlignment.Stretch, true));
        }

        private void DgvCriteria_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedRow of -1 means nothing is selected; returning keeps the editors showing the
            // last row.
            if (dgvCriteria.SelectedRow == -1) return;
            ExpressionRow selectedRow = dgvCriteria.SelectedItem as ExpressionRow;

            // Reselecting the row that is already current does nothing, so the editors and buttons
            // are not reset.
            if (this.controller.curExprRow == selectedRow) return;
            this.controller.curExprRow = selectedRow;

            this.controller.UpdateEditControls(selectedRow);
            // Shows the selected row read-only. This sets pnlEditor directly rather than
            // PnlEditorEnabled, so the stored flag and the combo states are left as they were.
            this.pnlEditor.Enabled = false;

            if (customFilterRowEditButtonSet != null)
            {
                this.customFilterRowEditButtonSet.Controller.UpdateAfterSelection();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.loaded) return;

            this.controller.UpdateEditControls(null);
            // Goes through the property so that the stored flag, the combos, the label colours and
            // the text box background are all updated together.
            this.PnlEditorEnabled = false;
            if (customFilterRowEditButtonSet != null)
            {
                this.customFilterRowEditButtonSet.Controller.UpdateForNoSelection();
                this.customFilterRowEditButtonSet.Controller.ButtonClicked += ButtonSet_ButtonClicked;
            }
            // Combo changes made before this point, such as filling data sources, do not reach the
            // controller.
            this.processEvents=true;

            this.loaded = true;
        }

        private void ButtonSet_ButtonClicked(object sender, CustomFilterRowEditButtonSetEventArgs e)
        {
            this.controller.ButtonSet_ButtonClicked(e);
        }

        private void cmbProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.processEvents) return;

            this.controller.PropertySelectedIndexChanged();
        }

        /// <summary>
        /// Gates only the two combo handlers; the text box and checkbox handlers always forward. It
        /// stays false until OnLoad.
        /// </summary>
        public bool processEvents { get; set; }

        private void cmbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.processEvents) return;

            this.controller.OperatorSelectedIndexChanged();
        }

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            // Not gated by processEvents, so text set before load still reaches the controller.
            this.controller.TxtValue_TextChanged();
        }

        private void chkCaseSensitive_CheckedChanged(object sender, EventArgs e)
        {
            this.controller.ChkCaseSensitive_CheckedChanged();
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            // Reads the label and checkbox texts from the WinForms editor's resources, then
            // reloads each grid row so the cells are redrawn.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(global::BrameVel.WinFormGui.Controls.CustomFiltersEditor));
            this.chkCaseSensitive.Text = resources.GetString("chkCaseSensitive.Text");
            this.lblProperty.Text = resources.GetString("lblProperty.Text");
            this.lblOperator.Text = resources.GetString("lblOperator.Text");
            this.lblValue.Text = resources.GetString("lblValue.Text");
            if (this.dgvCriteria.DataStore != null)
            {
                // i holds the row count and j walks the indexes; for example, 3 rows give
                // ReloadData(0), (1) and (2).
                for (int i = ((FilterCollection<ExpressionRow>)this.dgvCriteria.DataStore).Count, j = 0; j < i; j++)
                    this.dgvCriteria.ReloadData(j);
            }
        }

        /// <summary>
        /// These flags remember the state requested for each part. For example, with
        /// pnlEditorEnabled false, setting Enabled to true still leaves the panel disabled.
        /// </summary>
        private bool pnlEditorEnabled = true;
        private bool customFilterRowEditButtonSetEnabled = true;
        private bool dgvCriteriaEnabled = true;
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;

                this.pnlEditor.Enabled = this.pnlEditorEnabled && value;
                this.customFilterRowEditButtonSet.Enabled = this.customFilterRowEditButtonSetEnabled && value;
                this.dgvCriteria.Enabled = this.dgvCriteriaEnabled && value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handler that OnLoad subscribed once.
            this.customFilterRowEditButtonSet.Controller.ButtonClicked -= ButtonSet_ButtonClicked;

            base.Dispose(disposing);
        }

        #region ICustomFiltersEditorView implementation
        public void SetPropertyDataSource()
        {
            // Fills the property combo from the whole enum, while SetOperatorDataSource limits the
            // operator combo to the given values.
            Helpers.LocalizedEnumComboHelper.SetDataSource<QuerableProperty>(this.cmbProperty);
        }

        public void SetOperatorDataSource(ExpressionOperator[] ops)
        {
            Helpers.LocalizedEnumComboHelper.SetDataSource<ExpressionOperator>(this.cmbOperator, ops);
        }


        public int PropertySelectedIndex
        {
            get
            {
                return this.cmbProperty.SelectedIndex;
            }
            set
            {
                this.cmbProperty.SelectedIndex = value;
            }
        }
        public QuerableProperty PropertySelectedValue
        {
            get
            {
                // Needs a selection: SelectedValue is cast to EnumViewModel before .Value is read.
                // The setter, however, assigns the raw enum value.
                return ((EnumViewModel<QuerableProperty>)cmbProperty.SelectedValue).Value;
            }
            set
            {
                this.cmbProperty.SelectedValue = value;
            }
        }
        public ExpressionOperator OperatorSelectedValue
        {
            get
            {
                // Also needs a selection before .Value is read; OperatorNotAvailable lets callers
                // check for one first.
                return ((cmbOperator.SelectedValue as EnumViewModel<ExpressionOperator>)).Value;
            }
            set
            {
                this.cmbOperator.SelectedValue = value;
            }
        }


        public int OperatorSelectedIndex
        {
            get { return this.cmbOperator.SelectedIndex; }
            set { this.cmbOperator.SelectedIndex = value; }
        }

        public int PropertyItemsCount
        {
            get
            {
                return this.cmbProperty.Items.Count;
            }
        }

        /// <summary>
        /// Each combo item is a MenuItem whose Tag holds the EnumViewModel. The index must lie
        /// below PropertyItemsCount.
        /// </summary>
        public EnumViewModel<QuerableProperty> GetPropertyAt(int index)
        {
            return
                (EnumViewModel<QuerableProperty>)((MenuItem)this.cmbProperty.Items[index]).Tag;
        }

        public void BindIt(CustomFilter customFilter)
        {
            // Clears the current row first, then empties the collection that was bound before and
            // swaps in the new one. A null filter leaves the grid with no data store, so
            // RefreshCriteriaGrid and UpdateGridbuttons need a filter bound first.
            SafeEtoGui.SafeSend(() => {
                this.controller.SetCurExprRow(null);
                this.SuspendLayout();
                this.controller.SetCustomFilter(customFilter);
                expressionRowBindingSource = customFilter == null ? null : new FilterCollection<ExpressionRow>(customFilter.ExpressionList);
                if (this.dgvCriteria.DataStore != null)
                {
                    ((FilterCollection<ExpressionRow>)this.dgvCriteria.DataStore).Clear();
                }
                this.dgvCriteria.DataStore = expressionRowBindingSource;
                this.ResumeLayout();

            }, false);
        }


        public bool TxtValueEnabled
        {
            get { return this.txtValue.Enabled; }
            set { this.txtValue.Enabled = value; }
        }

        public string TxtValueText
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
            // Checked is a nullable bool; the indeterminate null state reads as false.
            get { return this.chkCaseSensitive.Checked == true ? true : false; }
            set { this.chkCaseSensitive.Checked = value; }
        }


        public bool OperatorNotAvailable
        {
            get
            {
                // True when the combo is missing, is disposed or has nothing selected.
                return this.cmbOperator != null && this.cmbOperator.IsDisposed == false && this.cmbOperator.SelectedIndex != -1 ? false : true;
            }
        }

        public ExpressionRow GetCriteriaAt(int rowIndex)
        {
            return this.expressionRowBindingSource[rowIndex];
        }

        /// <summary>
        /// Write-only setter. The panel is enabled only if the whole control is also enabled, while
        /// the combos follow the value alone. On Mac the label colours are dimmed explicitly, and
        /// on every platform the text box background is switched.
        /// </summary>
        public bool PnlEditorEnabled
        {
            set
            {
                this.pnlEditorEnabled = value;
                this.pnlEditor.Enabled = this.pnlEditorEnabled && this.Enabled;
                this.cmbProperty.Enabled = value;
                this.cmbOperator.Enabled = value;
                if (this.Platform.IsMac)
                {
                    this.lblProperty.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                    this.lblOperator.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                    this.lblValue.TextColor = value ? SystemColors.ControlText : SystemColors.DisabledText;
                }
                this.txtValue.BackgroundColor = value ? SystemColors.ControlBackground : SystemColors.Control;
            }
        }
        public void SetErrorProviderTxtValue(string msg)
        {
            // A null or empty message shows nothing. On Mac the box opens without an owner.
            if (!string.IsNullOrEmpty(msg))
            {
                MessageBox.Show(this.Platform.IsMac ? null : this, msg, Strings.MessageTitleError, MessageBoxType.Error);
            }
        }
        public void SelectCurrentRow(ExpressionRow curExprRow)
        {
            // Matches by reference; if the row is not found, the grid selection stays unchanged.
            for (int i = 0; i < this.expressionRowBindingSource.Count; i++)
            {
                if (this.expressionRowBindingSource[i] == curExprRow)
                {
                    this.dgvCriteria.SelectRow(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds to the grid collection, which holds the filter's ExpressionList, so the two stay in
        /// step. It needs a bound, non-null filter.
        /// </summary>
        public void ExpressionRowBindingSourceAdd(ExpressionRow exprRow)
        {
            this.expressionRowBindingSource.Add(exprRow);
        }
        /// <summary>
        /// Removes the row both from the grid collection and from the filter's ExpressionList held
        /// by the controller.
        /// </summary>
        public void ExpressionRowBindingSourceRemove(ExpressionRow exprRow)
        {
            this.expressionRowBindingSource.Remove(exprRow);
            this.controller.customFilter.ExpressionList.Remove(exprRow);
        }
        public int ExpressionRowBindingSourceCount()
        {
            return this.expressionRowBindingSource.Count;
        }

        public IValidator TxtValueValidator
        {
            get { return TextBoxTrait.GetValidator(this.txtValue); }
            set { TextBoxTrait.SetValidator(this.txtValue, value); }
        }

        public bool ValidateControl()
        {
            return this.DoValidation();
        }

        private bool DoValidation()
        {
            bool flag = false;
            // A true result from TxtValue_Validating counts as a failure, so ValidateControl
            // returns true only when the value passes.
            flag |= this.controller.TxtValue_Validating();
            return !flag;
        }

        /// <summary>
        /// Needs a bound filter: the DataStore is cast and its Count is read. Each row index is
        /// then reloaded, as in Instance_LanguageChanged.
        /// </summary>
        public void RefreshCriteriaGrid()
        {
            for (int i = ((FilterCollection<ExpressionRow>)this.dgvCriteria.DataStore).Count, j = 0; j < i; j++)
                this.dgvCriteria.ReloadData(j);
        }

        /// <summary>
        /// Calls the button set's update handler directly with fresh args and reports whether it
        /// set Updated.
        /// </summary>
        public bool Save()
        {
            UpdateEventArgs args = new UpdateEventArgs();
            this.customFilterRowEditButtonSet.btnUpdate_Click(this, args);
            return args.Updated;
        }

        public CustomFilterRowEditButtonSetController GetCustomFilterRowEditButtonSetController()
        {
            return this.customFilterRowEditButtonSet.Controller;
        }

        public void UpdateGridbuttons()
        {
            // Only when the grid holds exactly one row is the button set refreshed as it would be
            // after a selection.
            if(((FilterCollection<ExpressionRow>)this.dgvCriteria.DataStore).Count == 1) this.customFilterRowEditButtonSet.Controller.UpdateAfterSelection();
        }
        #endregion

        public CustomFiltersEditorController Controller
        {
            get { return this.controller; }
        }
    }

    /// <summary>
    /// Keeps a text box's validator in its Tag. Setting it replaces any other Tag value, and
    /// GetValidator returns null when Tag holds no IValidator.
    /// </summary>
    internal static class TextBoxTrait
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
