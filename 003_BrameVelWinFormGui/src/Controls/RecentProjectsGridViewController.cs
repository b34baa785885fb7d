using System;
using System.IO;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// The projects of the projects folder: a click on a row's icon opens, renames (in place, in
    /// the name column) or deletes its project, a double click on its name opens it. The project
    /// open now can't be changed.
    /// </summary>
    public class RecentProjectsGridViewController
    {
        public enum ProjectOperation
        {
            None,
            Open,
            Rename,
            Delete
        }

        private readonly IRecentProjectsGridView view;
        private ProjectCollection projects;
        private Project renamed;
        private string oldName;

        public RecentProjectsGridViewController(IRecentProjectsGridView view)
        {
            this.view = view;
        }

        /// <summary>
        /// False in a designer: the rows are then not formatted from the application's state.
        /// </summary>
        public bool ProcessEvents { get; private set; }

        public void Init(bool inDesigner)
        {
            ProcessEvents = !inDesigner;
        }

        /// <summary>
        /// Lists the projects again and selects the one open now.
        /// </summary>
        public void LoadProjectsGroup()
        {
            projects = TheApp.Instance.Projects;
            view.BindProjects(projects);
            view.ClearRowsSelection();
            for (int i = 0; i < view.GetRowsCount(); i++)
            {
                if (IsOpen(view.GetProjectAtRow(i)))
                    view.SelectRowAndCell(i, view.GetFirstColumnIndex());
            }
        }

        /// <summary>
        /// Opens the project through the command bus; false when it could not be loaded.
        /// </summary>
        public bool LoadProject(Project project)
        {
            var e = new CommandEventArgs(CommandType.LoadProjectUIVoid, null, null, StartProjectFormController.StartMode.LoadProject, null, null, project.Name, -1, null);
            TheApp.Instance.Commands.Invoke(e);
            return !e.Failed;
        }

        public void gridRecentProjects_CellClick(int rowIndex, int colIndex)
        {
            Run(view.GetProjectOperation(colIndex), rowIndex);
        }

        public void gridRecentProjects_CellDoubleClick(int rowIndex, int colIndex)
        {
            if (colIndex == view.GetNameColumnIndex())
                Run(ProjectOperation.Open, rowIndex);
        }

        /// <summary>
        /// Renames the project's file to the name typed; a name that can't be a project's is
        /// refused and the old one put back.
        /// </summary>
        public void EndEditCell()
        {
            var project = renamed;
            renamed = null;
            if (project == null || project.Name == oldName)
                return;
            string name = project.Name;
            project.Name = oldName;
            string message = StartProjectFormController.GetPrjNameError(IocContainer.GetFileSystemNameHelper(), name);
            if (message != null)
            {
                view.ShowErrorMessageBox(Strings.MessageTitleError, message);
                return;
            }
            File.Move(DBBuilder.GetDBFile(oldName), DBBuilder.GetDBFile(name));
            project.Name = name;
        }

        private void Run(ProjectOperation operation, int rowIndex)
        {
            if (operation == ProjectOperation.None || rowIndex < 0)
                return;
            var project = view.GetProjectAtRow(rowIndex);
            if (IsOpen(project))
            {
                view.ShowErrorMessageBox(Strings.MessageTitleWarning, string.Format(Strings.ProjectIsOpen, project.Name));
                return;
            }
            switch (operation)
            {
                case ProjectOperation.Rename:
                    renamed = project;
                    oldName = project.Name;
                    view.StartEditCell(rowIndex, view.GetNameColumnIndex());
                    break;
                case ProjectOperation.Open:
                    if (LoadProject(project))
                        LoadProjectsGroup();
                    break;
                case ProjectOperation.Delete:
                    if (view.AskDeletionConfirmation(Strings.MessageTitleWarning, string.Format(Strings.ConfirmProjectDeletion, project.Name)))
                    {
                        projects.Remove(project);
                        LoadProjectsGroup();
                    }
                    break;
            }
        }

        private static bool IsOpen(Project project)
        {
            return string.Compare(project.Name, TheApp.Instance.AppState.LastProject, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
    }
}
