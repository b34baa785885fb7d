using System.Collections;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// What a data extraction runs: its expressions (Expression items), one result column each.
    /// </summary>
    public class DataExtractionOptions
    {
        public ICollection WorkingExpressions { get; set; }
    }
}
