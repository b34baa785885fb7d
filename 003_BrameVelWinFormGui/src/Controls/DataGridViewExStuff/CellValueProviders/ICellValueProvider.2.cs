namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.CellValueProviders {
    /// <summary>
    /// Computes one cell value from a row item.
    /// </summary>
    public interface ICellValueProvider<T>  {
        object GetValue(T item);
    }
}
