namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// Sorts a grid's rows by the column the user picks.
    /// </summary>
    public interface IColumnSorter
    {
    }
}
