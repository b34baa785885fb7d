using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The credentials page: its Search Console panel saves each account change at once, so the
    /// page itself holds no unsaved edits.
    /// </summary>
    public class CredentialsFormController
    {
        private readonly ICredentialsFormView view;

        public CredentialsFormController(ICredentialsFormView view)
        {
            this.view = view;
        }

        public bool IsDirty
        {
            get { return false; }
        }

        public void UpdateState(AppState appState)
        {
        }
    }
}
