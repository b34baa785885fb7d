// The Eto site tree, its legend, the HTTP authentication panel and the split progress read their
// texts with ComponentResourceManager(typeof(X)): each type below holds them in X.restext beside
// this file.
namespace BrameVel.WinFormGui.Controls
{
    internal class HttpAuthPanel { }
    internal class SiteTree { }
    internal class Legend { }
    internal class SplitProgress { }
}
