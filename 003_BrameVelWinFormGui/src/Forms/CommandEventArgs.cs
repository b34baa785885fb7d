using System;
using System.Collections.Generic;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// A command invoked on the command bus, with what its handler needs: the session and page it
    /// is about, the project start mode, the pages a view shows, and the options of some commands.
    /// Failed is set by the handler of a command that can fail.
    /// </summary>
    public partial class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(CommandType commandType, CrawlingSession crawlingSession = null, CrawledPage page = null,
            StartProjectFormController.StartMode startMode = StartProjectFormController.StartMode.LoadProject,
            string filterText = null, ICollection<CrawledPage> crawledPages = null, string forcedProject = null, int totPages = -1, CustomFilter customFilter = null)
        {
            CommandType = commandType;
            CrawlingSession = crawlingSession;
            Page = page;
            StartMode = startMode;
            FilterText = filterText;
            CrawledPages = crawledPages;
            ForcedProject = forcedProject;
            TotPages = totPages;
            CustomFilter = customFilter;
        }

        public CommandType CommandType { get; private set; }
        public CrawlingSession CrawlingSession { get; private set; }
        public CrawledPage Page { get; private set; }
        public StartProjectFormController.StartMode StartMode { get; private set; }
        public string FilterText { get; private set; }
        public ICollection<CrawledPage> CrawledPages { get; private set; }
        /// <summary>
        /// The project to load without asking the user.
        /// </summary>
        public string ForcedProject { get; private set; }
        public int TotPages { get; private set; }
        public CustomFilter CustomFilter { get; private set; }

        public OptionsDialogController.PnlForms InitialOptionsForm { get; set; }
        public BrameVel.BL.Links.LinkFinderParams LinkFinderOptions { get; set; }
        public TeaserCommandOption TeaserOptions { get; set; }
        public bool Failed { get; set; }
    }
}
