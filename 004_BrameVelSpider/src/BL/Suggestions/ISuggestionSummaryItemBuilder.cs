namespace BrameVel.BL
{
    /// <summary>
    /// Makes the summary row of a report shown in the given tab; each GUI has its own.
    /// </summary>
    public interface ISuggestionSummaryItemBuilder
    {
        ISuggestionSummaryItem Create(ITabPageAdapter tabPageWrapper, int count, int totValidPages, EnumAlertLevel alertLevel);
    }
}
