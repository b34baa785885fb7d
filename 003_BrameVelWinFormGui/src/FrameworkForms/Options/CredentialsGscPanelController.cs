using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The Search Console accounts of AppState.ApiKeys: listed in the grid, one of them made the
    /// account in use.
    /// </summary>
    public class CredentialsGscPanelController
    {
        private readonly ICredentialsGscPanelView view;

        public CredentialsGscPanelController(ICredentialsGscPanelView view)
        {
            this.view = view;
        }

        public void OnLoad()
        {
            view.BindData(TheApp.Instance.AppState.ApiKeys);
        }

        public void SetAsActive()
        {
            GscTokenHolder token = view.GetSelectedItem();
            if (token == null)
            {
                return;
            }
            TheApp.Instance.AppState.ApiKeys.SetSelectedToken(token);
            TheApp.Instance.AppState.Save();
            view.RefreshGrid();
        }
    }
}
