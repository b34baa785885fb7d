/*
 * Asks the user for Mozscape credentials in a modal form owned by parent, which must be a Control.
 * Returns null unless the dialog closes with Ok, and disposes the form either way.
 */
using BrameVel.BL.Mozscape;
using BrameVel.EtoFormGui.Forms;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx.Mozscape
{
    public static class MozUtilsEtoUI
    {
        public static MozCredentialsHolder GetMozCredentialsFromForm(object parent)
        {
            var parentCtrl = (Control)parent;
            using (var authForm = new MozscapeAuthForm())
            {
                authForm.ShowModal(parentCtrl);
                if (authForm.DialogResult != DialogResult.Ok)
                {
                    return null;
                }

                return authForm.ReadUISettings();
            }
        }
    }


}
