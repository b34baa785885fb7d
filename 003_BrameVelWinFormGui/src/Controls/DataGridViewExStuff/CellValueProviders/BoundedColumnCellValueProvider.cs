/*
 * Reads a bound column's cell value directly from the item's property through reflection. The null
 * second argument means the property is not an indexer.
 */
using System.Reflection;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders
{
    public class BoundedColumnCellValueProvider<T> : ICellValueProvider<T>
    {
        private readonly PropertyInfo pi;

        public BoundedColumnCellValueProvider(PropertyInfo pi)
        {
            this.pi = pi;
        }

        #region ICellValueProvider<T> Members

        public object GetValue(T item)
        {
            return pi.GetValue(item, null/*index for indexers*/);
        }

        #endregion
    }
}
