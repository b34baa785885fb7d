/*
 * Maps fourteen performance suggestion limits between AppState and the page's numeric controls:
 * page size, timing, view state, images, tables, DOM, scripts and styles. The base
 * ThresholdsFormController calls Show on the first load and when defaults are restored, and keeps
 * the Values array taken at the first load to detect edits. UpdateState writes every control back,
 * truncating each decimal to int.
 */
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the performance suggestions, one per measure.
    /// </summary>
    public class ThresholdsPerfSuggFormController : ThresholdsFormController
    {
        private readonly IThresholdsPerfSuggFormView view;

        public ThresholdsPerfSuggFormController(IThresholdsPerfSuggFormView view)
        {
            this.view = view;
        }

        /// <summary>
        /// All fourteen limits are written each time, changed or not; the caller passes the
        /// AppState to fill.
        /// </summary>
        public override void UpdateState(AppState appState)
        {
            appState.PerfCriteriaPageSizeLimit = (int)view.NudMaxPageSizeValue;
            appState.PerfCriteriaFetchTimeLimit = (int)view.NudMaxDownloadTimeValue;
            appState.PerfCriteriaTTFBLimit = (int)view.NudMaxTtfbValue;
            appState.PerfCriteriaViewStateSizeLimit = (int)view.NudMaxViewStateSizeValue;
            appState.PerfCriteriaUniqueImgsNrLimit = (int)view.NudImgNrLimitValue;
            appState.PerfCriteriaNestedTablesLimit = (int)view.NudNestedTablesLimitValue;
            appState.PerfCriteriaDomDepthLimit = (int)view.NudDomDepthLimitValue;
            appState.PerfCriteriaDomElementsLimit = (int)view.NudDomElementLimitValue;
            appState.PerfCriteriaScriptsMoreThanLimit = (int)view.NudScriptsMoreThanLimitValue;
            appState.PerfCriteriaBlockingScriptsLimit = (int)view.NudBlockingScriptsLimitValue;
            appState.PerfCriteriaDuplicateScriptsLimit = (int)view.NudDuplicateScriptsLimitValue;
            appState.PerfCriteriaStylesMoreThanLimit = (int)view.NudStylesMoreThanLimitValue;
            appState.PerfCriteriaBlockingStylesLimit = (int)view.NudBlockingStylesLimitValue;
            appState.PerfCriteriaDuplicateStylesLimit = (int)view.NudDuplicateStylesLimitValue;
        }

        /// <summary>
        /// Each int limit becomes the control's decimal value; the pairing of control and limit
        /// here has to match UpdateState, or a saved value would come back in another field.
        /// </summary>
        protected override void Show(AppState appState)
        {
            view.NudMaxPageSizeValue = appState.PerfCriteriaPageSizeLimit;
            view.NudMaxDownloadTimeValue = appState.PerfCriteriaFetchTimeLimit;
            view.NudMaxTtfbValue = appState.PerfCriteriaTTFBLimit;
            view.NudMaxViewStateSizeValue = appState.PerfCriteriaViewStateSizeLimit;
            view.NudImgNrLimitValue = appState.PerfCriteriaUniqueImgsNrLimit;
            view.NudNestedTablesLimitValue = appState.PerfCriteriaNestedTablesLimit;
            view.NudDomDepthLimitValue = appState.PerfCriteriaDomDepthLimit;
            view.NudDomElementLimitValue = appState.PerfCriteriaDomElementsLimit;
            view.NudScriptsMoreThanLimitValue = appState.PerfCriteriaScriptsMoreThanLimit;
            view.NudBlockingScriptsLimitValue = appState.PerfCriteriaBlockingScriptsLimit;
            view.NudDuplicateScriptsLimitValue = appState.PerfCriteriaDuplicateScriptsLimit;
            view.NudStylesMoreThanLimitValue = appState.PerfCriteriaStylesMoreThanLimit;
            view.NudBlockingStylesLimitValue = appState.PerfCriteriaBlockingStylesLimit;
            view.NudDuplicateStylesLimitValue = appState.PerfCriteriaDuplicateStylesLimit;
        }

        /// <summary>
        /// Fourteen entries, one per control in Show; a new limit needs an entry here as well as in
        /// Show and UpdateState, otherwise edits to it never make the page dirty.
        /// </summary>
        protected override decimal[] Values()
        {
            return new[] { view.NudMaxPageSizeValue, view.NudMaxDownloadTimeValue, view.NudMaxTtfbValue, view.NudMaxViewStateSizeValue,
                view.NudImgNrLimitValue, view.NudNestedTablesLimitValue, view.NudDomDepthLimitValue, view.NudDomElementLimitValue,
                view.NudScriptsMoreThanLimitValue, view.NudBlockingScriptsLimitValue, view.NudDuplicateScriptsLimitValue,
                view.NudStylesMoreThanLimitValue, view.NudBlockingStylesLimitValue, view.NudDuplicateStylesLimitValue };
        }
    }
}
