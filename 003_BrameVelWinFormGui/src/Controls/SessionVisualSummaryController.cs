namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Holds the view only: the crawl window fills the summary through the view itself.
    /// </summary>
    public class SessionVisualSummaryController
    {
        private readonly ISessionVisualSummaryView view;

        public SessionVisualSummaryController(ISessionVisualSummaryView view)
        {
            this.view = view;
        }
    }
}
