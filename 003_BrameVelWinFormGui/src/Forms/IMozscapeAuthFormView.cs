/*
 * Lets a controller read Mozscape credentials from the form.
 */
using BrameVel.BL.Mozscape;

namespace BrameVel.WinFormGui.Forms
{
    public interface IMozscapeAuthFormView
    {
        MozCredentialsHolder ReadUISettings();

        MozscapeAuthFormController Controller { get; }
    }
}
