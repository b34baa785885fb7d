/*
 * Reads an Eto CheckBox's nullable Checked as a plain bool, treating null as unchecked.
 */
using Eto.Forms;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class CheckBoxHelper
    {
        public static bool IsChecked(this CheckBox checkBox)
        {
            if (checkBox.Checked != null)
                return checkBox.Checked.Value;
            else
                return false;
        }
    }
}
