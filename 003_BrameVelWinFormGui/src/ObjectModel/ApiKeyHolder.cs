using System.Collections.ObjectModel;
using BrameVel.BL.Mozscape;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The sign-ins and keys of the outside services the grids take data from: the Google accounts
    /// (one of them selected), the Bing API key and the Moz credentials. Kept in AppState.ApiKeys.
    /// </summary>
    public class ApiKeyHolder
    {
        public ObservableCollection<GscTokenHolder> GscTokens { get; } = new ObservableCollection<GscTokenHolder>();
        public BwtCredentialsHolder BwtCredentials { get; set; } = new BwtCredentialsHolder();
        public MozCredentialsHolder MozCredentials { get; set; } = new MozCredentialsHolder();

        public void RemoveGscToken(GscTokenHolder token)
        {
            GscTokens.Remove(token);
        }

        public void SetSelectedToken(GscTokenHolder token)
        {
            foreach (GscTokenHolder t in GscTokens)
            {
                t.Selected = t == token;
            }
        }
    }
}
