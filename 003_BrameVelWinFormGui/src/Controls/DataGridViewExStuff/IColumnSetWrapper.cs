/*
 * Hands out the grid's columns as wrappers, so callers can walk them without touching the native
 * column type.
 */
using System.Collections.Generic;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff {
    public interface IColumnSetWrapper {
        IEnumerable<IColumnWrapper> GetColumns();
    }
}
