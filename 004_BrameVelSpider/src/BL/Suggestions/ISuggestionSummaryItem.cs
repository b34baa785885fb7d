namespace BrameVel.BL
{
    /// <summary>
    /// One row of a suggestions summary: a report, how many of the analysed pages it lists and
    /// their share (a 0..1 fraction).
    /// </summary>
    public interface ISuggestionSummaryItem
    {
        string Description { get; }

        int Count { get; }

        int TotValidPages { get; }

        decimal Percentage { get; }

        EnumAlertLevel AlertLevel { get; }
    }
}
