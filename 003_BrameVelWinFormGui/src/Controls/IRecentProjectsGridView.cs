/*
 * Recent-projects grid view: binds a project collection, reads projects by row, manages selection
 * and cell editing, and maps a column index to a project operation.
 */
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls {
    public interface IRecentProjectsGridView {
        void ShowErrorMessageBox(string title, string message);
        /// <summary>
        /// Returns the user's choice as a bool.
        /// </summary>
        bool AskDeletionConfirmation(string title, string message);
        void BindProjects(ProjectCollection projects);
        int GetFirstColumnIndex();
        int GetRowsCount();
        Project GetProjectAtRow(int idx);
        void ClearRowsSelection();
        void SelectRowAndCell(int rowIndex, int cellIndex);
        /// <summary>
        /// The operation depends only on the column index, so each action column maps to one
        /// operation.
        /// </summary>
        RecentProjectsGridViewController.ProjectOperation GetProjectOperation(int colIndex);
        int GetNameColumnIndex();
        void StartEditCell(int rowIndex, int cellIndex);
    }
}
