// The Eto options dialog and pages read their texts with ComponentResourceManager(typeof(X)):
// each type below holds the texts of the view of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.FrameworkForms
{
    internal class OptionsDialog { }
}

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    internal class GridCustomizationForm { }
    internal class IgnoreExtensionsForm { }
    internal class IgnoreParametersForm { }
    internal class InterractiveCrawlViewForm { }
    internal class ProxySettingsOptionsForm { }
    internal class RecentUrlsForm { }
    internal class ScreenshotOptionsForm { }
    internal class TelemetryForm { }
    internal class ThresholdsHtmlSuggForm { }
    internal class ThresholdsPerfSuggForm { }
    internal class ThresholdsUrlSuggForm { }
}
