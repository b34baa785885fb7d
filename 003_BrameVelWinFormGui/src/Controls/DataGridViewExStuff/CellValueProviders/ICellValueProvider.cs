/*
 * Yields the value to show or export for one item in a column.
 */
namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders {
    public interface ICellValueProvider<T> {
        object GetValue(T item);
    }
}
