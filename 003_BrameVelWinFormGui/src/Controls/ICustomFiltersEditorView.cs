/*
 * View contract for a custom-filter editor that a controller drives. The editor edits a list of
 * expression rows, each built from a property, an operator and a value. The controller fills the
 * property and operator pickers and reads or writes their selection by index or by value. It also
 * toggles the value text box and the case-sensitivity box, and adds or removes rows through a
 * binding source. Validation runs through a settable validator on the value box, with messages
 * shown by an error provider.
 */
using BrameVel.BL.Filters;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls {
    public interface ICustomFiltersEditorView {
        bool processEvents { get; set; }

        void SetPropertyDataSource();
        void SetOperatorDataSource(ExpressionOperator[] ops);

        int PropertySelectedIndex { get; set; }
        QuerableProperty PropertySelectedValue { get; set; }
        ExpressionOperator OperatorSelectedValue { get; set; }
        int OperatorSelectedIndex { get; set; }
        /// <summary>
        /// Together with GetPropertyAt, this count lets the controller scan the property list by
        /// position.
        /// </summary>
        int PropertyItemsCount { get; }
        EnumViewModel<QuerableProperty> GetPropertyAt(int index);

        void BindIt(CustomFilter customFilter);

        bool TxtValueEnabled { get; set; }
        string TxtValueText { get; set; }

        bool ChkCaseSensitiveEnabled { get; set; }
        bool ChkCaseSensitiveChecked { get; set; }

        bool OperatorNotAvailable { get; }

        /// <summary>
        /// Rows are read back by grid row index, while adds and removes work on the row object
        /// itself.
        /// </summary>
        ExpressionRow GetCriteriaAt(int rowIndex);

        /// <summary>
        /// This setter is write-only: the controller can enable or disable the editor panel but
        /// cannot read its state back.
        /// </summary>
        bool PnlEditorEnabled { set; }

        void SetErrorProviderTxtValue(string msg);

        void SelectCurrentRow(ExpressionRow exprRow);

        void ExpressionRowBindingSourceAdd(ExpressionRow exprRow);

        void ExpressionRowBindingSourceRemove(ExpressionRow exprRow);
        int ExpressionRowBindingSourceCount();

        /// <summary>
        /// The validator is swappable, and ValidateControl reports the result as a bool.
        /// </summary>
        IValidator TxtValueValidator { get; set; }
        bool ValidateControl();

        void RefreshCriteriaGrid();
        bool Save();
        CustomFilterRowEditButtonSetController GetCustomFilterRowEditButtonSetController();
        void UpdateGridbuttons();
    }
}
