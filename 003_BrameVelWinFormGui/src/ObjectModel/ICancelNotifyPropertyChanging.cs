/*
 * Raises CancelPropertyChanging before a property changes, with event args through which a handler
 * can cancel the change.
 */
using System;

namespace BrameVel.WinFormGui.ObjectModel
{
    public interface ICancelNotifyPropertyChanging
    {
        event EventHandler<CancelPropertyChangingEventArgs> CancelPropertyChanging;
    }
}
