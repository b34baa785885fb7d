// The Eto views read their texts with ComponentResourceManager(typeof(X)): each type below holds
// the texts of the view of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.Forms
{
    internal class HtmlSuggestionsForm { }
    internal class UrlSuggestionsForm { }
    internal class PerfSuggestionsForm { }
    internal class InternationalSuggestionsForm { }
    internal class GASuggestionsForm { }
    internal class ReadabilityForm { }
    internal class FilterCustomForm { }
    internal class DataExtractionForm { }
    internal class LinksInspectorForm { }
    internal class ImagesInspectorForm { }
    internal class SitemapCreate { }
    internal class SitemapOptionsDialog { }
}

namespace BrameVel.WinFormGui.Controls
{
    internal class CustomFiltersEditor { }
    internal class CustomFilterRowEditButtonSet { }
    internal class CustomFiltersGrid { }
    internal class ExpressionsGrid { }
    internal class HistogramGraphWrapper { }
}
