using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the URL suggestions: URL length, depth, words and query string parameters.
    /// </summary>
    public class ThresholdsUrlSuggFormController
    {
        private readonly IThresholdsUrlSuggFormView view;
        /// <summary>
        /// The values shown when the page loaded; null until then.
        /// </summary>
        private decimal[] shown;

        public ThresholdsUrlSuggFormController(IThresholdsUrlSuggFormView view)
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
            appState.UrlCriteriaUrlTooLongLimit = (int)view.NudMaxUrlLenghtValue;
            appState.UrlCriteriaUrlTooDeepLimit = (int)view.NudMaximumUrlDepthValue;
            appState.UrlCriteriaQsTooManyParamsLimit = (int)view.NudMaxQsParamsNumberValue;
            appState.UrlCriteriaUrlTooManyTokensLimit = (int)view.NudMaximumUrlTokensValue;
        }

        private void Show(AppState appState)
        {
            view.NudMaxUrlLenghtValue = appState.UrlCriteriaUrlTooLongLimit;
            view.NudMaximumUrlDepthValue = appState.UrlCriteriaUrlTooDeepLimit;
            view.NudMaxQsParamsNumberValue = appState.UrlCriteriaQsTooManyParamsLimit;
            view.NudMaximumUrlTokensValue = appState.UrlCriteriaUrlTooManyTokensLimit;
        }

        private decimal[] Values()
        {
            return new[] { view.NudMaxUrlLenghtValue, view.NudMaximumUrlDepthValue, view.NudMaxQsParamsNumberValue, view.NudMaximumUrlTokensValue };
        }
    }
}
