/*
 * Builds Eto summary items by casting the adapter to TabPageAdapterEto, so any other
 * ITabPageAdapter makes the cast throw.
 */
using BrameVel.BL;

namespace BrameVel.EtoFormGui.Helpers
{
    public class SuggestionSummaryItemBuilderEto : ISuggestionSummaryItemBuilder
    {
        public ISuggestionSummaryItem Create(ITabPageAdapter tabPageWrapper, int count, int totValidPages, EnumAlertLevel alertLevel)
        {
            return new SuggestionSummaryItem(((TabPageAdapterEto)tabPageWrapper).Tab, count, totValidPages, alertLevel);
        }
    }
}
