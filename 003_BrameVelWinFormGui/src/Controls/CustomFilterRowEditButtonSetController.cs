using System;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Drives the five row edit buttons of the custom filter editor through three states (no row
    /// selected, a row selected, a row being edited) and reports each click through ButtonClicked.
    /// </summary>
    public class CustomFilterRowEditButtonSetController : ICustomFilterRowEditButtonSet
    {
        public enum ExpressionRowEditButton
        {
            AddNew,
            Edit,
            Update,
            DiscardChanges,
            Delete
        }

        private readonly ICustomFilterRowEditButtonSetView view;

        public CustomFilterRowEditButtonSetController(ICustomFilterRowEditButtonSetView view)
        {
            this.view = view;
        }

        public event EventHandler<CustomFilterRowEditButtonSetEventArgs> ButtonClicked;

        public void btnAddNew_Click()
        {
            OnButtonClicked(ExpressionRowEditButton.AddNew, EventArgs.Empty);
        }

        public void btnEdit_Click()
        {
            OnButtonClicked(ExpressionRowEditButton.Edit, EventArgs.Empty);
        }

        /// <summary>
        /// The arguments go on with the click, so an UpdateEventArgs comes back telling whether the
        /// row was saved.
        /// </summary>
        public void btnUpdate_Click(EventArgs e)
        {
            OnButtonClicked(ExpressionRowEditButton.Update, e);
        }

        public void btnDiscardChanges_Click()
        {
            OnButtonClicked(ExpressionRowEditButton.DiscardChanges, EventArgs.Empty);
        }

        public void btnDelete_Click()
        {
            OnButtonClicked(ExpressionRowEditButton.Delete, EventArgs.Empty);
        }

        public void UpdateForNoSelection()
        {
            SetButtons(true, false, false);
        }

        public void UpdateAfterSelection()
        {
            SetButtons(true, true, false);
        }

        public void UpdateForEdit()
        {
            SetButtons(false, false, true);
        }

        /// <summary>
        /// Add is on when not editing, Edit and Delete need a selected row, Update and Discard an edit.
        /// </summary>
        private void SetButtons(bool addNew, bool selected, bool editing)
        {
            view.SetEnabled(ExpressionRowEditButton.AddNew, addNew);
            view.SetEnabled(ExpressionRowEditButton.Edit, selected);
            view.SetEnabled(ExpressionRowEditButton.Delete, selected);
            view.SetEnabled(ExpressionRowEditButton.Update, editing);
            view.SetEnabled(ExpressionRowEditButton.DiscardChanges, editing);
        }

        private void OnButtonClicked(ExpressionRowEditButton button, EventArgs e)
        {
            ButtonClicked?.Invoke(this, new CustomFilterRowEditButtonSetEventArgs { Button = button, Args = e });
        }
    }

    /// <summary>
    /// Which row edit button was clicked, with the arguments of the click.
    /// </summary>
    public class CustomFilterRowEditButtonSetEventArgs : EventArgs
    {
        public CustomFilterRowEditButtonSetController.ExpressionRowEditButton Button { get; set; }

        public EventArgs Args { get; set; }
    }

    /// <summary>
    /// Passed with the Update click when the editor is saved; Updated tells whether the row was saved.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        public bool Updated { get; set; }
    }
}
