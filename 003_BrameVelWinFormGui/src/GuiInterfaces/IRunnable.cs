namespace BrameVel.WinFormGui.GuiInterfaces
{
    /// <summary>
    /// Lets a window veto closing.
    /// </summary>
    public interface IRunnable
    {
        bool CanClose { get; }
        /// <returns>true means "You Can Close!"</returns>
        bool AfterUserInteractionCanIBeClosed();
    }
}
