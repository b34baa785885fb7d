// The Eto dialogs on Google, Bing and Moz read their texts with ComponentResourceManager(typeof(X)):
// each type below holds the texts of the view of its name, in X.restext beside it (MozscapeAuthForm
// is in its own file).
namespace BrameVel.WinFormGui.Forms
{
    internal class AdministeredSitesForm { }
    internal class GwtOAuthForm { }
    internal class BwtSearchTrafficSettingsForm { }
}

namespace BrameVel.WinFormGui.Controls
{
    internal class AdministeredSitesGridView { }
    internal class GwtAccountSwitcher { }
    internal class GwtSearchAnalyticsSettingsPanel { }
    internal class MozCredentialsPanel { }
}

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    internal class BwtApiKeyForm { }
    internal class CredentialsForm { }
    internal class CredentialsGscPanel { }
    internal class MozscapeOptionsForm { }
}
