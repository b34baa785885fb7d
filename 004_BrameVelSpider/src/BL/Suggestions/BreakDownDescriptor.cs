using System;

namespace BrameVel.BL
{
    /// <summary>
    /// A row of a breakdown table: a count and the text that says what it counts, read through
    /// DescrFunc each time, so it follows the UI language.
    /// </summary>
    public class BreakDownDescriptor
    {
        public int Value { get; set; }

        public Func<string> DescrFunc { get; set; }

        public string Description
        {
            get { return DescrFunc != null ? DescrFunc() : null; }
        }
    }
}
