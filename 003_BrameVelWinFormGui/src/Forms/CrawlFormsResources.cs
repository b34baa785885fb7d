// The Eto crawl dialogs read their texts with ComponentResourceManager(typeof(X)): each type below
// holds the texts of the dialog of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.Forms
{
    internal class NewCrawlForm { }
    internal class CrawlSitemapForm { }
    internal class CrawlMultiForm { }
    internal class CrawlListForm { }
    internal class CrawlLimitReachedForm { }
}
