/*
 * Callback contract that receives the list of Mozscape column data to handle.
 */
using System.Collections.Generic;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff
{
    public interface IMozscapeColumnsHandler {
        void HandleMozscapeColumns(List<MozscapeColumnData> mozCols);
    }
}
