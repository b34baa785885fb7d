// The Eto main window, its menu and the nav panel read their texts with
// ComponentResourceManager(typeof(X)): each type below holds the texts of the view of its name,
// in X.restext beside this file.
namespace BrameVel.WinFormGui
{
    internal class MainForm { }
}

namespace BrameVel.WinFormGui.Forms
{
    internal class NavPanel { }
}
