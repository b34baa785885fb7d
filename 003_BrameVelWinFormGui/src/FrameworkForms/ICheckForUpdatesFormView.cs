/*
 * Update-check form contract. It exposes its controller and window handle, version and message
 * texts, a download link with its visibility, a close call, and a retry-or-cancel prompt that
 * returns a bool.
 */
using System;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public interface ICheckForUpdatesFormView
    {
        CheckForUpdatesFormController Controller { get; }

        IntPtr GetHandle();

        String CurrentVersionText { get; set; }
        String UpdateVersionText { get; set; }
        String MessageText { get; set; }
        String LinkDownloadPageText { get; set; }
        bool LinkDownloadPageVisible { get; set; }

        void CloseIt();

        bool ShowRetryCancelMessageBox(string title, string message);
    }
}
