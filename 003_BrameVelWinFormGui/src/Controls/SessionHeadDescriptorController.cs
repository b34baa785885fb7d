using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Shows a crawl session's name and start address in its header view.
    /// </summary>
    public class SessionHeadDescriptorController
    {
        private readonly ISessionHeadDescriptorView view;

        public SessionHeadDescriptorController(ISessionHeadDescriptorView view)
        {
            this.view = view;
        }

        public void SetSessionName(string sessionName)
        {
            view.SetSessionName(sessionName);
        }

        public void SetStartURL(string startURL)
        {
            view.SetStartURL(startURL);
        }

        /// <summary>
        /// The text of the strings entry "CompletionReason" followed by the reason's name.
        /// </summary>
        public static string GetTextualCompletionReason(CompletionReason completionReason)
        {
            return Strings.ResourceManager.GetString("CompletionReason" + completionReason);
        }
    }
}
