using System;
using System.Threading;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// Removes sessions from the open project off the UI thread. While one is being removed,
    /// Deleting is true, so that session lists opened meanwhile keep their actions off; the
    /// sessions collection tells when it is gone.
    /// </summary>
    public class SessionDeletionHelper
    {
        public bool Deleting { get; private set; }

        public event EventHandler DeletionStarted;

        /// <summary>
        /// A failure is shown in the exception box.
        /// </summary>
        public void DeleteSession(CrawlingSession session)
        {
            Deleting = true;
            var handler = DeletionStarted;
            if (handler != null) handler(this, EventArgs.Empty);
            new Thread(() =>
            {
                try
                {
                    TheApp.Instance.Sessions.Remove(session);
                }
                catch (Exception ex)
                {
                    TheApp.Instance.CommonUIHelper.ShowExceptionBox(this, ex);
                }
                finally
                {
                    Deleting = false;
                }
            }).Start();
        }
    }
}
