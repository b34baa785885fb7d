// The Eto views of the projects, start page and sessions read their texts with
// ComponentResourceManager(typeof(X)): each type below holds the texts of the view of its name,
// in X.restext beside the files of its namespace.
namespace BrameVel.WinFormGui.FrameworkForms
{
    internal class StartProjectForm { }
}

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    internal class ProjectsForm { }
}

namespace BrameVel.WinFormGui.Controls
{
    internal class RecentProjectsGridView { }
    internal class SessionHeadDescriptor { }
    internal class SessionVisualSummaryView { }
    internal class ViewSwitcher { }
}

namespace BrameVel.WinFormGui.Tools
{
    internal class CrawlSessionWindow { }
}

namespace BrameVel.WinFormGui.Forms
{
    internal class StartPageForm { }
    internal class NoSessionsDialog { }
    internal class SessionPicker { }
}
