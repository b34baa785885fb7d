// The Eto tool windows read their texts with ComponentResourceManager(typeof(X)) for these
// types: each holds the texts of the window of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.Tools
{
    internal class DomWindow { }
    internal class FindResultWindow { }
    internal class HeadingsWindow { }
    internal class HistogramWindow { }
    internal class HRefLangWindow { }
    internal class HtmlWindow { }
    internal class HttpIssuesWindow { }
    internal class LangDirectivesWindow { }
    internal class NonCrawledWindow { }
    internal class OutputWindow { }
    internal class PageCssJsWindow { }
    internal class PageImgsWindow { }
    internal class PageLinksWindow { }
    internal class PlainTextWindow { }
    internal class PropertyWindow { }
    internal class ScreenshotWindow { }
    internal class SingleSerpPreviewWindow { }
    internal class ValidationWindow { }
    internal class ViewStateWindow { }
}
