namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// Options page of the outside services' sign-ins (the Search Console accounts).
    /// </summary>
    public interface ICredentialsFormView : IOptionsForm
    {
    }
}
