using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Helpers
{
    public static class SafeClipboard
    {
        /// <summary>
        /// Copies the text from the owner's UI thread, trying again while another program holds
        /// the clipboard; if it stays busy the user is told so.
        /// </summary>
        public static void SetText(Control owner, string text)
        {
            if (owner.InvokeRequired)
            {
                owner.Invoke(new Action(() => SetText(owner, text)));
                return;
            }
            try
            {
                Clipboard.SetDataObject(text ?? string.Empty, true, 10, 100);
            }
            catch (ExternalException ex)
            {
                MessageBox.Show(owner, ex.Message, Strings.MessageTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
