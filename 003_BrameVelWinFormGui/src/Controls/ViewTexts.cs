// Eto views of this area read their texts with ComponentResourceManager(typeof(X)) for these
// types: each holds the texts of the view of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.Controls
{
    internal class SearchPanel { }
    internal class XmlSitemapExportOptionsUI { }
}

namespace BrameVel.WinFormGui.Forms
{
    internal class FindPageDialog { }
    internal class ViewIndexForm { }
    internal class ViewSessionForm { }
}

namespace BrameVel.WinFormGui.FrameworkForms
{
    internal class FindInGridDialog { }
}
