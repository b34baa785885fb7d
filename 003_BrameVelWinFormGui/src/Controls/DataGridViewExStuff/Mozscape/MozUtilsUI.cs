/*
 * Shows a modal credentials dialog owned by parent and returns the entered settings. Parent must
 * be an IWin32Window or the cast throws. The result is null unless the user closes the dialog with
 * OK, and the form is disposed afterwards.
 */
using System.Windows.Forms;
using BrameVel.BL.Mozscape;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape
{
    public static class MozUtilsUI
    {
        public static MozCredentialsHolder GetMozCredentialsFromForm(object parent)
        {
            IWin32Window parentWindow = (IWin32Window)parent;

            using (MozscapeAuthForm m = new MozscapeAuthForm())
            {
                if (m.ShowDialog(parentWindow) != DialogResult.OK)
                    return null;

                return m.ReadUISettings();
            }
        }

        public delegate MozCredentialsHolder GetMozCredentialsFromFormDelegate(object parent);
    }
}
