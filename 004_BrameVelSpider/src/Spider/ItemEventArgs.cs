using System;

namespace BrameVel.Spider
{
    /// <summary>
    /// Event data carrying one item.
    /// </summary>
    public class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs()
        {
        }

        public ItemEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }
}
