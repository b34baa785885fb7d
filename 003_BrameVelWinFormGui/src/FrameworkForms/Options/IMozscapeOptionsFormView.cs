namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// Options page of the Moz credentials.
    /// </summary>
    public interface IMozscapeOptionsFormView : IOptionsForm
    {
    }
}
