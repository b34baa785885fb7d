using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The projects page of the options: whether the last project and the start page open at
    /// start, the projects folder (the default one or one the user chose), and whether a sheet
    /// just exported is opened.
    /// </summary>
    public class ProjectsFormController
    {
        private readonly IProjectsFormView view;
        private bool loaded;

        public ProjectsFormController(IProjectsFormView view)
        {
            this.view = view;
        }

        public void OnLoad()
        {
            var state = TheApp.Instance.AppState;
            view.CheckOpenLastPrjChecked = state.OpenLastProject;
            view.CheckShowStartWindowChecked = state.OpenStartPage;
            view.RadioCustomLocationChecked = state.ProjectsFolder != null;
            view.RadioDefaultLocationChecked = state.ProjectsFolder == null;
            view.ProjectsFolderPathText = state.ProjectsFolder ?? AppState.DefaultProjectsFolder;
            view.RadioExportToSheetOfferToOpenAlwaysChecked = state.ExportToSheetOfferToOpen == true;
            view.RadioExportToSheetOfferToOpenNeverChecked = state.ExportToSheetOfferToOpen == false;
            view.RadioExportToSheetOfferToOpenAskChecked = state.ExportToSheetOfferToOpen == null;
            loaded = true;
        }

        public bool IsDirty
        {
            get
            {
                var state = TheApp.Instance.AppState;
                return loaded && (view.CheckOpenLastPrjChecked != state.OpenLastProject || view.CheckShowStartWindowChecked != state.OpenStartPage
                    || ProjectsFolder != state.ProjectsFolder || ExportToSheetOfferToOpen != state.ExportToSheetOfferToOpen);
            }
        }

        /// <summary>
        /// Writes the page into the state; the projects folder chosen is the one used from now on.
        /// </summary>
        public void UpdateState(AppState appState)
        {
            appState.OpenLastProject = view.CheckOpenLastPrjChecked;
            appState.OpenStartPage = view.CheckShowStartWindowChecked;
            appState.ProjectsFolder = ProjectsFolder;
            appState.ExportToSheetOfferToOpen = ExportToSheetOfferToOpen;
            DBBuilder.ProjectsPath = appState.ProjectsFolder ?? AppState.DefaultProjectsFolder;
        }

        public void btnProjectsFolderPath_Click()
        {
            string path = view.ProjectsFolderPathText;
            if (view.ShowFolderBrowserDialog(ref path))
            {
                view.ProjectsFolderPathText = path;
                view.RadioCustomLocationChecked = true;
            }
        }

        /// <summary>
        /// Back on the default location, the default folder is shown.
        /// </summary>
        public void radioCustomLocation_CheckedChanged()
        {
            if (!view.RadioCustomLocationChecked)
                view.ProjectsFolderPathText = AppState.DefaultProjectsFolder;
        }

        private string ProjectsFolder
        {
            get { return view.RadioCustomLocationChecked ? view.ProjectsFolderPathText : null; }
        }

        private bool? ExportToSheetOfferToOpen
        {
            get
            {
                if (view.RadioExportToSheetOfferToOpenAlwaysChecked)
                    return true;
                return view.RadioExportToSheetOfferToOpenNeverChecked ? false : (bool?)null;
            }
        }
    }
}
