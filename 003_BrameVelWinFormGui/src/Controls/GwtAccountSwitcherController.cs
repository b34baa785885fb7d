using BrameVel.Spider;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// The account picked in the switcher becomes the selected Google account and is announced
    /// through the view.
    /// </summary>
    public class GwtAccountSwitcherController
    {
        private readonly IGwtAccountSwitcherView view;

        public GwtAccountSwitcherController(IGwtAccountSwitcherView view)
        {
            this.view = view;
        }

        public void SelectedAccountChanged(GscTokenHolder account)
        {
            if (account != null)
            {
                TheApp.Instance.AppState.ApiKeys.SetSelectedToken(account);
            }
            view.OnAccountChanged(new ItemEventArgs<GscTokenHolder>(account));
        }
    }
}
