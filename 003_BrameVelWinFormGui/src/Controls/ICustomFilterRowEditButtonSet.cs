/*
 * Raises ButtonClicked with its own event args. It offers three update calls: one for no
 * selection, one for after a selection, and one for editing.
 */
using System;

namespace BrameVel.WinFormGui.Controls {
    public interface ICustomFilterRowEditButtonSet   {
        event EventHandler<CustomFilterRowEditButtonSetEventArgs> ButtonClicked;
        void UpdateForNoSelection();
        void UpdateAfterSelection();
        void UpdateForEdit();
    }
}
