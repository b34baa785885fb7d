using System;
using BrameVel.EtoFormGui;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The start page: the open project, its sessions and the administered sites; its links and
    /// buttons invoke their commands. While a project loads the page is told, before and after.
    /// </summary>
    public class StartPageFormController : TabFormController, ICloseController
    {
        private readonly IStartPageFormView view;

        public StartPageFormController(IStartPageFormView view)
            : base(view)
        {
            this.view = view;
        }

        public new void OnLoad()
        {
            view.SetProductNameText(IocContainer.GetEditionMediator().ProductNameWithEdition);
            view.SetCurrentProjectText(TheApp.Instance.AppState.LastProject);
            view.InitSessionsGrid(this);
            view.LoadSessions(TheApp.Instance.Sessions);
            view.SetAdministeredSitesData(TheApp.Instance.AdministeredSites);
            TheApp.Instance.TheDbBuilder.ProjectLoading += db_ProjectLoading;
            TheApp.Instance.TheDbBuilder.ProjectLoaded += db_ProjectLoaded;
        }

        private void db_ProjectLoading(object sender, EventArgs e)
        {
            SafeEtoGui.SafePost(view.Instance_BeforeProjectLoaded);
        }

        /// <summary>
        /// Posted even on the UI thread, so the view reads the project after the main window has
        /// made it the last project and loaded its sessions.
        /// </summary>
        private void db_ProjectLoaded(object sender, EventArgs e)
        {
            Eto.Forms.Application.Instance.AsyncInvoke(view.Instance_ProjectLoaded);
        }

        public void StartNewProject_LinkClicked()
        {
            TheApp.Instance.Commands.Invoke(CommandType.NewCrawlProject, null, null, FrameworkForms.StartProjectFormController.StartMode.NewProject);
        }

        public void OpenSessionMng_Click()
        {
            TheApp.Instance.Commands.Invoke(CommandType.ShowCrawlSessions, view.GetCurrentSession());
        }

        public void AdministeredSites_Click()
        {
            TheApp.Instance.Commands.Invoke(CommandType.AdministeredSites);
        }

        public void EmptySessionsGridC2A_AddTheFirstItem(object sender, EventArgs e)
        {
            TheApp.Instance.Commands.Invoke(CommandType.NewCrawl);
        }

        public void FennodexHP_LinkClicked(IntPtr owner)
        {
            TheApp.Instance.Commands.Invoke(CommandType.GoToHome);
        }

        public void GettingStarted_LinkClicked(IntPtr owner)
        {
            TheApp.Instance.Commands.Invoke(CommandType.GoToGettingStarted);
        }

        public void OnFormClosed()
        {
            TheApp.Instance.TheDbBuilder.ProjectLoading -= db_ProjectLoading;
            TheApp.Instance.TheDbBuilder.ProjectLoaded -= db_ProjectLoaded;
        }

        public void CloseForm()
        {
            Dispose(true);
        }
    }
}
