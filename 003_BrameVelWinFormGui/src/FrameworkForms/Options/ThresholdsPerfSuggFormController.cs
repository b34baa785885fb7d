using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the performance suggestions, one per measure.
    /// </summary>
    public class ThresholdsPerfSuggFormController
    {
        private readonly IThresholdsPerfSuggFormView view;
        /// <summary>
        /// The values shown when the page loaded; null until then.
        /// </summary>
        private decimal[] shown;

        public ThresholdsPerfSuggFormController(IThresholdsPerfSuggFormView view)
        {
            this.view = view;
        }

        public bool IsDirty
        {
            get { return shown != null && !Values().SequenceEqual(shown); }
        }

        /// <summary>
        /// Shows the saved limits the first time the page loads; later loads keep the edits.
        /// </summary>
        public void OnLoad()
        {
            if (shown == null)
            {
                Show(TheApp.Instance.AppState);
                shown = Values();
            }
        }

        public void RestoreDefaults()
        {
            Show(new AppState());
        }

        public void UpdateState(AppState appState)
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

        private void Show(AppState appState)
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

        private decimal[] Values()
        {
            return new[] { view.NudMaxPageSizeValue, view.NudMaxDownloadTimeValue, view.NudMaxTtfbValue, view.NudMaxViewStateSizeValue,
                view.NudImgNrLimitValue, view.NudNestedTablesLimitValue, view.NudDomDepthLimitValue, view.NudDomElementLimitValue,
                view.NudScriptsMoreThanLimitValue, view.NudBlockingScriptsLimitValue, view.NudDuplicateScriptsLimitValue,
                view.NudStylesMoreThanLimitValue, view.NudBlockingStylesLimitValue, view.NudDuplicateStylesLimitValue };
        }
    }
}
