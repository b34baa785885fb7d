/*
 * Defines a search-analytics settings form: the service, the preferred site property, the
 * criteria, and a setter for given criteria.
 */
using BrameVel.BL.GWT;

namespace BrameVel.WinFormGui.Forms
{
    public interface IGwtSearchAnalyticsSettingsFormView
    {
        WebmasterToolsService GscService { get; set; }
        string PreferredSiteProperty { get; set; }
        SearchAnalyticsCriteria Criteria { get; }
        void SetLatesCriteria(SearchAnalyticsCriteria latestCriteria);
    }
}
