/*
 * Keeps the INoSessionsDialogView given to its constructor and defines no other behavior, never
 * calling back into the view.
 */
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using System.Windows.Forms;
using BrameVel.Spider.DB;

namespace BrameVel.WinFormGui.Forms
{
    public class NoSessionsDialogController
    {
        private INoSessionsDialogView view;
        public NoSessionsDialogController(INoSessionsDialogView view)
        {
            this.view = view;
        }
    }
}
