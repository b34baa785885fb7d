using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// The Moz credentials for the grid's link-metric columns: the stored ones once Moz accepted
    /// them, otherwise those the user enters and tests in the auth dialog (then stored).
    /// </summary>
    public class MozscapeAuthFormController
    {
        public static MozCredentialsHolder GetMozCredentials(object owner, MozUtilsUI.GetMozCredentialsFromFormDelegate getFromForm)
        {
            ApiKeyHolder apiKeys = TheApp.Instance.AppState.ApiKeys;
            MozCredentialsValidationResult result = apiKeys.MozCredentials.ValidationResult;
            if (result == MozCredentialsValidationResult.Free || result == MozCredentialsValidationResult.Paid
                || result == MozCredentialsValidationResult.Premium)
            {
                return apiKeys.MozCredentials;
            }

            MozCredentialsHolder credentials = getFromForm(owner);
            if (credentials != null)
            {
                apiKeys.MozCredentials = credentials;
                TheApp.Instance.AppState.Save();
            }
            return credentials;
        }
    }
}
