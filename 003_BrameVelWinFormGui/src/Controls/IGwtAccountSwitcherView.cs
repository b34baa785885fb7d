/*
 * Account-switcher view: exposes its controller and the selected token holder, and has a hook that
 * receives account-change event args.
 */
using BrameVel.Spider;
using BrameVel.WinFormGui.ObjectModel;
namespace BrameVel.WinFormGui.Controls {
    public interface IGwtAccountSwitcherView {
        GwtAccountSwitcherController Controller { get;}

        GscTokenHolder GetSelectedAccount();
        void OnAccountChanged(ItemEventArgs<GscTokenHolder> e);
    }
}
