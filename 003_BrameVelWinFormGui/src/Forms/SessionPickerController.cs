/*
 * Holds crawl sessions for a picker view. The constructor registers itself with the view.
 * SetSessionList stores the list and fills the view's grid. The chosen session is always read back
 * from the view.
 */
#region Using directives

using System.Collections.Generic;

using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;

#endregion Using directives

namespace BrameVel.WinFormGui.Forms
{
    public class SessionPickerController
    {
        ISessionPickerView view;
        List<CrawlingSession> sessionsList;

        public SessionPickerController(ISessionPickerView view)
        {
            this.view = view;
            view.SetControl(this);
        }

        public List<CrawlingSession> SessionsList
        {
            get
            {
                return sessionsList;
            }
        }

        /// <summary>
        /// Keeps the same list reference that the grid is populated from.
        /// </summary>
        public void SetSessionList(List<CrawlingSession> sessionsList)
        {
            this.sessionsList = sessionsList;
            view.PopulateGrid(sessionsList);
        }

        public CrawlingSession SelectedSession
        {
            get
            {
                return view.SelectedSession;
            }
        }
    }
}
