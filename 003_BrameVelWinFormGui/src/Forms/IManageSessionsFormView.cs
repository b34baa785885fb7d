/*
 * Contract for a sessions-management form. Its event-handler-shaped methods take notices when
 * items are added to, removed from or cleared out of a CrawlingSession collection, plus edition
 * and deletion events. The other members load sessions, read or set the current session, read the
 * session on a grid row, show warning, stop or yes/no boxes and rename a session.
 */
using System;
using System.Windows.Forms;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Properties;

namespace BrameVel.WinFormGui.Forms
{
    public interface IManageSessionsFormView
    {
        /// <summary>
        /// Each handler has the (sender, EventArgs-derived) shape, so an implementation can be
        /// subscribed directly to an event of the matching EventHandler type.
        /// </summary>
        void instance_editionChanged(object sender, ItemEventArgs<IEditionMediator> e);
        void sessionDeletionHelper_DeletionStarted(object sender, EventArgs e);
        void Sessions_ItemAdded(object sender, ItemChangedEventArgs<CrawlingSession> e);
        void Sessions_ItemRemoved(object sender, ItemChangedEventArgs<CrawlingSession> e);
        void Sessions_ItemsCleared(object sender, ItemChangedEventArgs<CrawlingSession> e);

        void LoadSessions();
        CrawlingSession CrawlSession { get; set; }
        CrawlingSession GetRowCrawlSession();
        void ShowWarningMessageBox(string title, string message);
        void ShowStopMessageBox(string title, string message);
        bool ShowYesNoMessageBox(string title, string message);
        void DoRenameSession();
    }
}
