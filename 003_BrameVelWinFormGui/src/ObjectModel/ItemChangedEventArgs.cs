using System;
using System.ComponentModel;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// A change made to a collection: its kind, the item added, removed or put in place, and the
    /// item it replaced.
    /// </summary>
    public class ItemChangedEventArgs<T> : EventArgs
    {
        public ItemChangedEventArgs(ChangeType changeType, T changedItem, T oldItem)
        {
            ChangeType = changeType;
            ChangedItem = changedItem;
            OldItem = oldItem;
        }

        public ChangeType ChangeType { get; private set; }
        public T ChangedItem { get; private set; }
        public T OldItem { get; private set; }
    }

    /// <summary>
    /// A change about to be made to a collection; a handler setting Cancel stops it.
    /// </summary>
    public class ItemChangingEventArgs<T> : ItemChangedEventArgs<T>
    {
        public ItemChangingEventArgs(ChangeType changeType, T changedItem, T oldItem)
            : base(changeType, changedItem, oldItem)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A property about to change; a handler setting Cancel stops the change.
    /// </summary>
    public class CancelPropertyChangingEventArgs : CancelEventArgs
    {
    }
}
