using System;
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Edits the criteria rows of a custom filter: a row is shown in the editor when selected, and
    /// the editor opens for a new row (Add) or the selected one (Edit) until Update writes it to the
    /// filter or Discard restores it. The operators offered and the check of the value follow the
    /// chosen property.
    /// </summary>
    public class CustomFiltersEditorController
    {
        private readonly ICustomFiltersEditorView view;

        /// <summary>
        /// True while the editor holds a row being added, false while it edits curExprRow or is closed.
        /// </summary>
        private bool adding;

        private bool editing;

        public CustomFiltersEditorController(ICustomFiltersEditorView view)
        {
            this.view = view;
            view.SetPropertyDataSource();
            SetOperators();
        }

        /// <summary>
        /// Raised when a row of the filter is added, changed or removed.
        /// </summary>
        public event EventHandler CustomFilterChanged;

        public CustomFilter customFilter { get; private set; }

        public ExpressionRow curExprRow { get; set; }

        public void SetCustomFilter(CustomFilter customFilter)
        {
            this.customFilter = customFilter;
            editing = false;
            view.PnlEditorEnabled = false;
            view.GetCustomFilterRowEditButtonSetController().UpdateForNoSelection();
        }

        public void SetCurExprRow(ExpressionRow exprRow)
        {
            curExprRow = exprRow;
        }

        /// <summary>
        /// Shows the row in the editor; without a row, the first property with an empty value.
        /// </summary>
        public void UpdateEditControls(ExpressionRow exprRow)
        {
            view.processEvents = false;
            if (exprRow == null)
            {
                view.PropertySelectedIndex = 0;
            }
            else
            {
                view.PropertySelectedValue = exprRow.Property;
            }
            SetOperators();
            if (exprRow != null)
            {
                view.OperatorSelectedValue = exprRow.Operator;
            }
            view.TxtValueValidator = CustomFilterTrait.GetValidator(view.PropertySelectedValue, view.OperatorSelectedValue);
            view.TxtValueText = exprRow == null ? string.Empty : exprRow.Value;
            view.ChkCaseSensitiveChecked = exprRow != null && exprRow.CaseSensitive;
            view.processEvents = true;
        }

        public void PropertySelectedIndexChanged()
        {
            SetOperators();
            OperatorSelectedIndexChanged();
        }

        public void OperatorSelectedIndexChanged()
        {
            view.TxtValueEnabled = !view.OperatorNotAvailable;
            view.TxtValueValidator = view.OperatorNotAvailable ? null : CustomFilterTrait.GetValidator(view.PropertySelectedValue, view.OperatorSelectedValue);
        }

        public void TxtValue_TextChanged()
        {
            view.SetErrorProviderTxtValue(string.Empty);
        }

        public void ChkCaseSensitive_CheckedChanged()
        {
        }

        /// <summary>
        /// Checks the value with the validator of the property and operator; true when it is not valid.
        /// </summary>
        public bool TxtValue_Validating()
        {
            string message = view.TxtValueValidator == null ? null : view.TxtValueValidator.Validate(view.TxtValueText);
            view.SetErrorProviderTxtValue(message);
            return message != null;
        }

        /// <summary>
        /// Writes a pending row edit to the filter; false when the value is not valid.
        /// </summary>
        public bool Save()
        {
            return view.Save();
        }

        public void ButtonSet_ButtonClicked(CustomFilterRowEditButtonSetEventArgs e)
        {
            var buttonSet = view.GetCustomFilterRowEditButtonSetController();
            switch (e.Button)
            {
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.AddNew:
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Edit:
                    adding = e.Button == CustomFilterRowEditButtonSetController.ExpressionRowEditButton.AddNew;
                    editing = true;
                    if (adding)
                    {
                        UpdateEditControls(null);
                    }
                    view.PnlEditorEnabled = true;
                    buttonSet.UpdateForEdit();
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Update:
                    var updateArgs = e.Args as UpdateEventArgs;
                    bool updated = !editing || Update();
                    if (updateArgs != null)
                    {
                        updateArgs.Updated = updated;
                    }
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.DiscardChanges:
                    editing = false;
                    UpdateEditControls(curExprRow);
                    CloseEditor();
                    break;
                case CustomFilterRowEditButtonSetController.ExpressionRowEditButton.Delete:
                    if (curExprRow != null)
                    {
                        view.ExpressionRowBindingSourceRemove(curExprRow);
                        curExprRow = null;
                        UpdateEditControls(null);
                        CloseEditor();
                        OnCustomFilterChanged();
                    }
                    break;
            }
        }

        private bool Update()
        {
            if (!view.ValidateControl())
            {
                return false;
            }
            ExpressionRow row = adding ? new ExpressionRow { CustomFilter = customFilter } : curExprRow;
            row.Property = view.PropertySelectedValue;
            row.Operator = view.OperatorSelectedValue;
            row.Value = view.TxtValueText;
            row.CaseSensitive = view.ChkCaseSensitiveChecked;
            if (adding)
            {
                view.ExpressionRowBindingSourceAdd(row);
                curExprRow = row;
            }
            editing = false;
            view.RefreshCriteriaGrid();
            view.SelectCurrentRow(curExprRow);
            CloseEditor();
            OnCustomFilterChanged();
            return true;
        }

        private void CloseEditor()
        {
            view.PnlEditorEnabled = false;
            var buttonSet = view.GetCustomFilterRowEditButtonSetController();
            if (curExprRow == null)
            {
                buttonSet.UpdateForNoSelection();
            }
            else
            {
                buttonSet.UpdateAfterSelection();
            }
        }

        /// <summary>
        /// Offers the operators that apply to the selected property.
        /// </summary>
        private void SetOperators()
        {
            if (view.PropertySelectedIndex >= 0)
            {
                view.SetOperatorDataSource(CustomFilterTrait.GetOperators(view.PropertySelectedValue));
            }
        }

        private void OnCustomFilterChanged()
        {
            CustomFilterChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
