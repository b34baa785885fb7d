/*
 * Start page contract. It loads session and administered-site collections, sets the project and
 * product labels, and reacts through the Instance_ methods before and after a project loads.
 * InitSessionsGrid receives the controller.
 */
using BrameVel.BL.Sites;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    public interface IStartPageFormView
    {
        void LoadSessions(ISessionCollection<CrawlingSession> sessionsList);

        void SetAdministeredSitesData(IAdministeredSiteCollection<AdministeredSite> data);

        void SetCurrentProjectText(string text);

        void SetProductNameText(string text);

        void RefreshLocalizedContent();
        void Instance_BeforeProjectLoaded();
        void Instance_ProjectLoaded();

        void InitSessionsGrid(StartPageFormController controller);
        CrawlingSession GetCurrentSession();
    }
}
