/*
 * Maps the four URL suggestion limits (length, depth, query string parameters, tokens) between
 * AppState and the view; loading, defaults and dirt tracking are left to ThresholdsFormController.
 */
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the URL suggestions: URL length, depth, words and query string parameters.
    /// </summary>
    public class ThresholdsUrlSuggFormController : ThresholdsFormController
    {
        private readonly IThresholdsUrlSuggFormView view;

        public ThresholdsUrlSuggFormController(IThresholdsUrlSuggFormView view)
        {
            this.view = view;
        }

        public override void UpdateState(AppState appState)
        {
            // Each decimal control value is truncated to int when saved.
            appState.UrlCriteriaUrlTooLongLimit = (int)view.NudMaxUrlLenghtValue;
            appState.UrlCriteriaUrlTooDeepLimit = (int)view.NudMaximumUrlDepthValue;
            appState.UrlCriteriaQsTooManyParamsLimit = (int)view.NudMaxQsParamsNumberValue;
            appState.UrlCriteriaUrlTooManyTokensLimit = (int)view.NudMaximumUrlTokensValue;
        }

        protected override void Show(AppState appState)
        {
            view.NudMaxUrlLenghtValue = appState.UrlCriteriaUrlTooLongLimit;
            view.NudMaximumUrlDepthValue = appState.UrlCriteriaUrlTooDeepLimit;
            view.NudMaxQsParamsNumberValue = appState.UrlCriteriaQsTooManyParamsLimit;
            view.NudMaximumUrlTokensValue = appState.UrlCriteriaUrlTooManyTokensLimit;
        }

        protected override decimal[] Values()
        {
            // The same four controls as Show; IsDirty compares this array in order with the one
            // taken on the first load, so a changed depth alone makes the page dirty.
            return new[] { view.NudMaxUrlLenghtValue, view.NudMaximumUrlDepthValue, view.NudMaxQsParamsNumberValue, view.NudMaximumUrlTokensValue };
        }
    }
}
