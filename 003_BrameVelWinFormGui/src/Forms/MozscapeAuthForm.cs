using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Holds the texts of the Eto MozscapeAuthForm (MozscapeAuthForm.restext) and stands for the
    /// WinForms dialog MozUtilsUI opens, which is not rebuilt: it offers the stored credentials.
    /// </summary>
    public class MozscapeAuthForm : System.Windows.Forms.Form
    {
        public MozCredentialsHolder ReadUISettings()
        {
            return TheApp.Instance.AppState.ApiKeys.MozCredentials;
        }
    }
}
