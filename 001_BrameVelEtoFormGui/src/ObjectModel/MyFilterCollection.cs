using Eto;
using Eto.Forms;

namespace BrameVel.EtoFormGui.ObjectModel
{
    //Due to bugs in the Eto, Mono and Gtk, you should NEVER add to a collection within an event
    //that has been raised for changes within the collection
    public class MyFilterCollection<T> : FilterCollection<T>
    {
        /// <summary>
        /// These virtual hooks route to FilterCollection's public methods so that CollectionBase
        /// can wrap each change in events.
        /// </summary>
        protected virtual void InsertItem(int index, T item)
        {
            Insert(index, item);
        }

        protected virtual void SetItem(int index, T item)
        {
            this.Items[index] = item;
        }

        protected virtual void RemoveItem(int index)
        {
            RemoveAt(index);
        }

        protected virtual void ClearItems()
        {
            Clear();
        }
    }
}
