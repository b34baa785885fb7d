/*
 * Defines a search-traffic settings form. The controller fills the site and date-range combos,
 * sets the bounds of the start and end date pickers and reads them, and reports a validation error
 * on each field. GetSynchronizationContext gives the context for posting work back to the form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrameVel.BL.BWT;

namespace BrameVel.WinFormGui.Forms
{
	public interface IBwtSearchTrafficSettingsFormView
	{
		SynchronizationContext GetSynchronizationContext();
		bool IsDesignMode { get; }
		void SetContentEnabled(bool enabled);
		void SetPanelDatesEnabled(bool enabled);
		void FillComboDateRanges();
		void FillComboSites(List<string> gwtVerifiedSites);
		SearchTrafficCriteria.EnumDateRange SelectedEnumDateRange { get; set; }
		void SetSiteComboText(string text);
		string SelectedSite { get; set; }
		void SetStartDateMin(DateTime date);
		void SetStartDateMax(DateTime date);
		DateTime StartDateValue { get; set; }
		void SetEndDateMin(DateTime date);
		DateTime EndDateMax { get; set; }
		DateTime EndDateValue { get; set; }
		bool IsASiteSelected();
		void ClearErrors();
		void SetValidationErrorOnProperty(string errorMessage);
		void SetValidationErrorOnStartDate(string errorMessage);
		void SetValidationErrorOnEndDate(string errorMessage);
		BwtSearchTrafficSettingsFormController Controller { get; }
		/// <summary>
		/// Loading and Loaded bracket the fetch of the site list, so the form can show that it is
		/// in progress.
		/// </summary>
		void BwtSitesLoading();
		void BwtSitesLoaded();
	}
}
