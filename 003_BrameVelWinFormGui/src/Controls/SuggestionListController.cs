using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Events;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Shared part of the controllers of the grids and trees that list the pages of one
    /// suggestion: the actions on the selected page, and showing all the listed pages in the
    /// tabular view.
    /// </summary>
    public abstract class SuggestionListController : IController, IExportable
    {
        protected CrawlingSession Session { get; private set; }

        protected string Description { get; private set; }

        protected int TotPages { get; private set; }

        public abstract IView View { get; }

        public event EventHandler<CrawledPageEventArgs> PageNodeSelected;

        protected abstract CrawledPage GetSelectedPage();

        protected abstract ICollection<CrawledPage> GetPages();

        protected abstract void CopyToClipboard(string text);

        protected void SetSource(string description, CrawlingSession session, int totPages)
        {
            Description = description;
            Session = session;
            TotPages = totPages;
        }

        protected ExportContext GetExportContext()
        {
            return new ExportContext { ReportName = this.CalculateExportName(Description, Session) };
        }

        public void OnPageNodeSelected(object sender, CrawledPageEventArgs e)
        {
            PageNodeSelected?.Invoke(sender, e);
        }

        public void CopyFullUrl()
        {
            var page = GetSelectedPage();
            if (page != null)
            {
                CopyToClipboard(page.Url);
            }
        }

        public void BrowseUrl(IntPtr handle)
        {
            var page = GetSelectedPage();
            if (page != null)
            {
                BrowserLauncher.Start(page.Url, handle);
            }
        }

        /// <summary>
        /// Opens the tabular view on the listed pages only, titled with the suggestion.
        /// </summary>
        public void DoOpenInTabularView()
        {
            var pages = GetPages();
            if (Session != null && pages.Count > 0)
            {
                TheApp.Instance.Commands.Invoke(CommandType.ViewTabular, Session, null,
                    StartProjectFormController.StartMode.LoadProject, Description, pages, null, TotPages);
            }
        }
    }
}
