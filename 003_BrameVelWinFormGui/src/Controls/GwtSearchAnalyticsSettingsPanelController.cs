/*
 * Builds a Search Console analytics query from the panel and fills the panel from an earlier one.
 * SetLatestCriteria must run first: it bounds the date pickers, fills every combo, restores or
 * defaults the choices, binds the filter grid and starts listing properties. Properties are
 * fetched on a worker task with the controls disabled. OnGSitesLoaded or OnErrorLoadingGSites then
 * re-enables them. The listed field and the view's property combo grow together across loads, so
 * an index in one is the same property in the other. Switching accounts refreshes the token and
 * lists again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Search Console analytics settings: the property (listed with the selected Google account),
    /// the dates, search type, device, country and filters of the query. SetLatestCriteria fills
    /// the panel and lists the properties.
    /// </summary>
    public class GwtSearchAnalyticsSettingsPanelController
    {
        private readonly IGwtSearchAnalyticsSettingsPanelView view;
        /// <summary>
        /// The criteria passed to SetLatestCriteria. When set, their site is the property
        /// reselected after a load.
        /// </summary>
        private SearchAnalyticsCriteria latest;
        // The properties handed to the view so far.
        private readonly List<string> listed = new List<string>();

        /// <summary>
        /// A property of the combo: its address and the text shown.
        /// </summary>
        public class UrlDescr
        {
            public Uri Url { get; set; }
            public string Text { get; set; }
        }

        public GwtSearchAnalyticsSettingsPanelController(IGwtSearchAnalyticsSettingsPanelView view)
        {
            this.view = view;
        }

        public WebmasterToolsService GscService { get; set; }

        public string PreferredSiteProperty { get; set; }

        /// <summary>
        /// Edited in place through the view's grid. Entries with an empty expression are kept here
        /// but left out of Criteria.
        /// </summary>
        public List<SearchAnalyticsCriteria.Filter> Filters { get; } = new List<SearchAnalyticsCriteria.Filter>();

        public SearchAnalyticsCriteria Criteria
        {
            get
            {
                // -1 means no country is chosen, and the query then carries a null country.
                int country = view.ComboCountrySelectedIndex;
                return new SearchAnalyticsCriteria
                {
                    SiteUrl = view.GetComboPropertyItemAt(view.ComboPropertySelectedIndex).Url.ToString(),
                    DateRange = view.GetEnumDateRange(),
                    StartDate = view.StartDateValue.Date,
                    EndDate = view.EndDateValue.Date,
                    SearchType = view.GetEnumSearchType(),
                    Device = view.GetEnumDevice(),
                    Country = country == -1 ? null : view.GetComboCountryItemAt(country),
                    Filters = Filters.Where(f => !string.IsNullOrEmpty(f.Expression)).ToList()
                };
            }
        }

        public void SetLatestCriteria(SearchAnalyticsCriteria criteria)
        {
            latest = criteria;
            DateTime today = DateTime.Today;
            // The pickers allow dates from sixteen months back up to today.
            view.StartDateMinDate = today.AddMonths(-16);
            view.EndDateMinDate = today.AddMonths(-16);
            view.StartDateMaxDate = today;
            view.EndDateMaxDate = today;
            view.SetDateRangeDataSource();
            view.SetSearchTypeDataSource();
            view.SetDeviceDataSource();
            view.SetOperatorDataSource();
            view.ComboCountryDataSource = ISO3166CountryDescriptor.Countries;
            if (criteria != null)
            {
                // The enum values are used directly as combo indices, so each combo must list its
                // items in enum order.
                view.ComboDateRangeSelectedIndex = (int)criteria.DateRange;
                view.ComboSearchTypeSelectedIndex = (int)criteria.SearchType;
                view.ComboDeviceSelectedIndex = (int)criteria.Device;
                // A country missing from the descriptor list gives IndexOf -1, which leaves no
                // country selected.
                view.ComboCountrySelectedIndex = criteria.Country == null ? -1 : ISO3166CountryDescriptor.Countries.IndexOf(criteria.Country);
                // The saved filters are appended to whatever Filters already holds.
                Filters.AddRange(criteria.Filters);
            }
            else
            {
                // Without earlier criteria the panel defaults to the last 28 days and the first
                // search type and device.
                view.ComboDateRangeSelectedIndex = (int)SearchAnalyticsCriteria.EnumDateRange.Last28Days;
                view.ComboSearchTypeSelectedIndex = 0;
                view.ComboDeviceSelectedIndex = 0;
            }
            // This runs before the saved dates are restored, because a fixed range overwrites both
            // pickers.
            SetDateRangeInUI(view.GetEnumDateRange());
            if (criteria != null && criteria.DateRange == SearchAnalyticsCriteria.EnumDateRange.Custom)
            {
                view.StartDateValue = criteria.StartDate;
                view.EndDateValue = criteria.EndDate;
            }
            view.BindGrid();
            LoadGSitesAsync();
        }

        /// <summary>
        /// Lists the account's properties in the background.
        /// </summary>
        public void LoadGSitesAsync()
        {
            // The service is captured now, so reassigning GscService later does not change a load
            // already running.
            WebmasterToolsService service = GscService;
            // The controls stay disabled until OnGSitesLoaded or OnErrorLoadingGSites enables them
            // again.
            view.EnableControl = false;
            Task.Run(() =>
            {
                try
                {
                    view.SafeOnGSitesLoaded(service.GetSites());
                }
                catch (WebException e)
                {
                    // Only a WebException is caught here. It is wrapped and handed to the view
                    // instead of being thrown on the worker task.
                    view.RaiseApplicationException(new ApplicationException(e.Message, e));
                }
            });
        }

        /// <summary>
        /// Shows the properties and selects the one used last, else the preferred one.
        /// </summary>
        public void OnGSitesLoaded(List<GSite> gSites)
        {
            view.EnableControl = true;
            // The earlier criteria's site takes priority over the preferred property.
            string wanted = latest != null ? latest.SiteUrl : PreferredSiteProperty;
            // The view adds to what it lists, so a property listed already is not handed on again.
            List<UrlDescr> urls = gSites.Where(s => !listed.Contains(s.SiteUrl)).Select(s => new UrlDescr { Url = new Uri(s.SiteUrl), Text = s.SiteUrl }).ToList();
            listed.AddRange(urls.Select(u => u.Text));
            view.ComboPropertyResetText();
            view.ComboPropertyDataSource = urls;
            // The index is searched in every property listed so far, case-insensitively. For
            // example, a first load of a and b followed by a load of b and c hands only c to the
            // view; listed becomes a, b, c, and wanting c gives 2. No match gives -1.
            view.ComboPropertySelectedIndex = listed.FindIndex(u => string.Equals(u, wanted, StringComparison.OrdinalIgnoreCase));
        }

        public void OnErrorLoadingGSites(ApplicationException appExc)
        {
            view.EnableControl = true;
            TheApp.Instance.CommonUIHelper.FireApplicationException(appExc);
        }

        /// <summary>
        /// The account picked in the switcher lists its own properties.
        /// </summary>
        public void accountSwitcher_AccountChanged()
        {
            // The first token marked selected is the account whose properties are listed.
            GscTokenHolder token = TheApp.Instance.AppState.ApiKeys.GscTokens.FirstOrDefault(t => t.Selected);
            if (token == null || GscService == null)
            {
                return;
            }
            try
            {
                // If getting a fresh token fails, the error is reported and the old property list
                // stays.
                GscService.SetAuthenticationToken(GwtOAuthFormController.GetFreshToken(token));
            }
            catch (ApplicationException e)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(e);
                return;
            }
            LoadGSitesAsync();
        }

        /// <summary>
        /// A fixed range sets the dates (up to today) and locks them; Custom unlocks them.
        /// </summary>
        public void SetDateRangeInUI(SearchAnalyticsCriteria.EnumDateRange dateRange)
        {
            view.DateRangeEnabled = dateRange == SearchAnalyticsCriteria.EnumDateRange.Custom;
            if (dateRange == SearchAnalyticsCriteria.EnumDateRange.Custom)
            {
                return;
            }
            // Last7Days gives 7 days, Last28Days gives 28, and any other fixed range gives 90. The
            // end is today and the start is that many days earlier.
            int days = dateRange == SearchAnalyticsCriteria.EnumDateRange.Last7Days ? 7
                : dateRange == SearchAnalyticsCriteria.EnumDateRange.Last28Days ? 28 : 90;
            view.EndDateValue = DateTime.Today;
            view.StartDateValue = DateTime.Today.AddDays(-days);
        }

        public void SetValidationErrorOnProperty()
        {
            view.SetValidationErrorOnProperty(Strings.ValidationMessageRequiredField);
        }

        public void SetValidationErrorOnDates(DateTime endDate)
        {
            view.SetValidationErrorOnDates(true, Strings.ValidationMessageStartDateAfterEndDate);
        }
    }
}
