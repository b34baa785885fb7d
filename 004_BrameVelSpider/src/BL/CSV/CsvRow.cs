using System.Collections.Generic;

namespace BrameVel.BL.CSV
{
    /// <summary>
    /// The fields of one CSV line.
    /// </summary>
    public class CsvRow : List<string>
    {
    }
}
