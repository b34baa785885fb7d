/*
 * Edits the Bing search-traffic criteria: one verified site and a date range. OnFormLoad limits
 * the dates to the last six months, restores the range from the criteria of the previous use and
 * applies it, then starts loading the sites. LoadBwtSitesAsync queries Bing in a background task
 * and posts the result to the synchronization context captured on the calling thread, so
 * OnSitesLoaded fills the view on the UI thread. ValidateAll checks the site and the date order,
 * and only when both are valid does it replace Criteria with the values shown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BrameVel.BL.BWT;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Forms
{
    /// <summary>
    /// Bing search-traffic settings: the verified site (listed with the stored API key) and the
    /// dates whose traffic is added up. Criteria holds the choice once ValidateAll accepts it.
    /// </summary>
    public class BwtSearchTrafficSettingsFormController
    {
        private readonly IBwtSearchTrafficSettingsFormView view;
        /// <summary>
        /// Criteria from the previous use; when null, the range defaults to LastMonth and
        /// PreferredSite is selected.
        /// </summary>
        private SearchTrafficCriteria latest;

        public BwtSearchTrafficSettingsFormController(IBwtSearchTrafficSettingsFormView view)
        {
            this.view = view;
        }

        public string PreferredSite { get; set; }

        public SearchTrafficCriteria Criteria { get; set; }

        public void SetLatestCriteria(SearchTrafficCriteria criteria)
        {
            latest = criteria;
        }

        public void OnFormLoad()
        {
            // In the designer no dates are set and no network call is made.
            if (view.IsDesignMode)
            {
                return;
            }
            DateTime today = DateTime.Today;
            // Both pickers accept dates from six months before today up to today.
            view.SetStartDateMin(today.AddMonths(-6));
            view.SetStartDateMax(today);
            view.SetEndDateMin(today.AddMonths(-6));
            view.EndDateMax = today;
            view.FillComboDateRanges();
            view.SelectedEnumDateRange = latest != null ? latest.DateRange : SearchTrafficCriteria.EnumDateRange.LastMonth;
            // Stored dates are restored only for Custom; any fixed range is recomputed from today
            // by the call below.
            if (latest != null && latest.DateRange == SearchTrafficCriteria.EnumDateRange.Custom)
            {
                view.StartDateValue = latest.StartDate;
                view.EndDateValue = latest.EndDate;
            }
            // Called directly so that the enabled state of the date panel and the dates match the
            // restored range right away.
            cmbDateRange_SelectedIndexChanged();
            LoadBwtSitesAsync(true);
        }

        /// <summary>
        /// Lists the verified sites in the background; then selects the last site used or the
        /// preferred one (restoreSite) or keeps the current choice.
        /// </summary>
        public void LoadBwtSitesAsync(bool restoreSite)
        {
            // On restore, the previous site wins over PreferredSite; otherwise the current
            // selection is kept, or null if nothing is selected.
            string site = restoreSite ? (latest != null ? latest.Site : PreferredSite) : (view.IsASiteSelected() ? view.SelectedSite : null);
            string apiKey = TheApp.Instance.AppState.ApiKeys.BwtCredentials.ApiKey;
            IWebProxy proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();
            // Captured before Task.Run so that the Post below returns to this thread.
            SynchronizationContext context = view.GetSynchronizationContext();
            // Stays disabled until OnSitesLoaded, which re-enables it after both a success and a
            // caught failure.
            view.SetContentEnabled(false);
            view.BwtSitesLoading();
            Task.Run(() =>
            {
                List<string> sites = null;
                ApplicationException error = null;
                try
                {
                    sites = new BingWebmasterService(apiKey) { Proxy = proxy }.GetVerifiedSites();
                }
                catch (WebException e)
                {
                    // A network failure is wrapped as an ApplicationException and later handed to
                    // the application's exception handler on the UI thread.
                    error = new ApplicationException(e.Message, e);
                }
                context.Post(_ => OnSitesLoaded(sites, site, error), null);
            });
        }

        private void OnSitesLoaded(List<string> sites, string site, ApplicationException error)
        {
            view.SetContentEnabled(true);
            if (error != null)
            {
                TheApp.Instance.CommonUIHelper.FireApplicationException(error);
            }
            else
            {
                view.FillComboSites(sites);
                // The combo text is cleared before the saved site is selected from the new list.
                view.SetSiteComboText(string.Empty);
                view.SelectedSite = site;
            }
            view.BwtSitesLoaded();
        }

        public void cmbProperty_SelectedIndexChanged()
        {
            view.ClearErrors();
        }

        /// <summary>
        /// A fixed range sets the dates (up to today) and locks them; Custom unlocks them.
        /// </summary>
        public void cmbDateRange_SelectedIndexChanged()
        {
            SearchTrafficCriteria.EnumDateRange range = view.SelectedEnumDateRange;
            view.SetPanelDatesEnabled(range == SearchTrafficCriteria.EnumDateRange.Custom);
            if (range == SearchTrafficCriteria.EnumDateRange.Custom)
            {
                return;
            }
            DateTime end = DateTime.Today;
            view.EndDateValue = end;
            // LastWeek starts 7 days before today, LastMonth one month before, Last3Months three
            // months before, and any other fixed range six months before. Example: Last3Months
            // gives a start three calendar months before today and an end of today.
            view.StartDateValue = range == SearchTrafficCriteria.EnumDateRange.LastWeek ? end.AddDays(-7)
                : end.AddMonths(range == SearchTrafficCriteria.EnumDateRange.LastMonth ? -1 : range == SearchTrafficCriteria.EnumDateRange.Last3Months ? -3 : -6);
        }

        public void dtpStartDate_ValueChanged()
        {
            view.ClearErrors();
            // The end picker cannot go earlier than the chosen start.
            view.SetEndDateMin(view.StartDateValue);
        }

        public void dtpEndDate_ValueChanged()
        {
            view.ClearErrors();
        }

        public bool ValidateAll()
        {
            view.ClearErrors();
            if (!view.IsASiteSelected())
            {
                view.SetValidationErrorOnProperty(Strings.ValidationMessageRequiredField);
                return false;
            }
            // Only the dates are compared, so the same start and end day is accepted as a one-day
            // range.
            if (view.StartDateValue.Date > view.EndDateValue.Date)
            {
                view.SetValidationErrorOnStartDate(Strings.ValidationMessageStartDateAfterEndDate);
                return false;
            }
            // Criteria is replaced only here; a failed validation leaves the previous value
            // untouched.
            Criteria = new SearchTrafficCriteria
            {
                Site = view.SelectedSite,
                DateRange = view.SelectedEnumDateRange,
                StartDate = view.StartDateValue.Date,
                EndDate = view.EndDateValue.Date
            };
            return true;
        }
    }
}
