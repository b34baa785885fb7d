/*
 * Settings-panel view for search-analytics criteria. It mirrors each combo box and date picker as
 * plain properties, so a controller can fill, read and limit them without touching controls. The
 * property combo is bound by data source, display member and value member. The start and end date
 * pickers each expose a value, a minimum and a maximum. Validation errors go either to the
 * property or to one of the dates. The chosen enums and the account switcher come back through
 * getters for building the criteria.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.GWT;
namespace BrameVel.WinFormGui.Controls {
    public interface IGwtSearchAnalyticsSettingsPanelView {
        bool EnableControl { get; set; }
        void SafeOnGSitesLoaded(List<GSite> gSites);
        void RaiseApplicationException(ApplicationException appExc);

        String ComboPropertyText { get; set; }
        String ComboPropertyDisplayMember { get; set; }
        String ComboPropertyValueMember { get; set; }
        Object ComboPropertyDataSource { get; set; }
        DateTime StartDateValue { get; set; }
        DateTime StartDateMaxDate { get; set; }
        DateTime StartDateMinDate { get; set; }
        DateTime EndDateValue { get; set; }
        DateTime EndDateMaxDate { get; set; }
        DateTime EndDateMinDate { get; set; }
        Int32 ComboPropertyItemsCount { get; }
        Int32 ComboPropertySelectedIndex { get; set; }
        void ComboPropertyResetText();
        Int32 ComboSearchTypeSelectedIndex { get; set; }
        Int32 ComboDateRangeSelectedIndex { get; set; }
        Int32 ComboDeviceSelectedIndex { get; set; }
        Int32 ComboCountrySelectedIndex { get; set; }
        String ComboCountryDisplayMember { get; set; }
        Object ComboCountryDataSource { get; set; }
        /// <summary>
        /// These calls read one item from the property combo or the country combo by position. They
        /// pair with the matching ItemsCount and SelectedIndex members.
        /// </summary>
        GwtSearchAnalyticsSettingsPanelController.UrlDescr GetComboPropertyItemAt(Int32 index);
        ISO3166CountryDescriptor GetComboCountryItemAt(Int32 index);

        // DateRangeEnabled
        Boolean DateRangeEnabled { get; set; }
        void SetValidationErrorOnProperty(String errMsg);
        /// <summary>
        /// A single call covers both date pickers; the bool selects which one gets the message.
        /// </summary>
        void SetValidationErrorOnDates(bool comboEnd, String errMsg);
        void ClearValidationError();
        SearchAnalyticsCriteria.EnumDateRange GetEnumDateRange();
        SearchAnalyticsCriteria.EnumSearchType GetEnumSearchType();
        SearchAnalyticsCriteria.EnumDevice GetEnumDevice();
        void SetDateRangeDataSource();
        void SetDeviceDataSource();
        void SetSearchTypeDataSource();
        void SetOperatorDataSource();
        void BindGrid();
        GwtAccountSwitcherController GetAccountSwitcherController();

        /// <summary>
        /// The view holds the service, and it can be replaced.
        /// </summary>
        WebmasterToolsService GscService { get; set; }

        String PreferredSiteProperty { get; set; }

        /// <summary>
        /// Criteria is read-only; earlier criteria come in through SetLatestCriteria.
        /// </summary>
        SearchAnalyticsCriteria Criteria { get; }
        void SetLatestCriteria(SearchAnalyticsCriteria latestCriteria);
    }
}
