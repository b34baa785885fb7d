using System.Collections.Generic;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The saved customization of a grid, by the grid's name.
    /// </summary>
    public class Grid
    {
        public string GridName { get; set; }
        public List<GridProfile> GridProfiles { get; set; }
    }

    public class GridProfile
    {
        public string GridPrifileName { get; set; }
        public List<GridColumn> GridColumns { get; set; }
    }

    /// <summary>
    /// A column's saved place and visibility.
    /// </summary>
    public class GridColumn
    {
        public string ColumnName { get; set; }
        public int DisplayIndex { get; set; }
        public bool IsColumnVisible { get; set; }
    }
}
