// The Eto crawl progress window reads its title with ComponentResourceManager(typeof(X)): the type
// below holds it in CrawlProgressWindow.restext beside this file.
namespace BrameVel.WinFormGui.Tools
{
    internal class CrawlProgressWindow { }
}
