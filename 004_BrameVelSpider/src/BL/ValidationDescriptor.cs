namespace BrameVel.BL
{
    /// <summary>
    /// One issue a validation found: its severity and message, how many times it occurs and where
    /// it first does (-1 when the place is not known).
    /// </summary>
    public class ValidationDescriptor
    {
        public enum SeverityType
        {
            Error,
            Warning,
            Info
        }

        public ValidationDescriptor()
        {
            FirstOccurrenceLineNumber = -1;
            FirstOccurrenceLinePosition = -1;
        }

        public SeverityType Severity { get; set; }

        public string Message { get; set; }

        public int Count { get; set; }

        public int FirstOccurrenceLineNumber { get; set; }

        public int FirstOccurrenceLinePosition { get; set; }
    }
}
