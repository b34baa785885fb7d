namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The notice shown when a view needs a crawl session and the project has none.
    /// </summary>
    public interface INoSessionsDialogView
    {
    }
}
