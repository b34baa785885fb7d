using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the HTML suggestions: title and description lengths, title width and words.
    /// </summary>
    public class ThresholdsHtmlSuggFormController
    {
        private readonly IThresholdsHtmlSuggFormView view;
        /// <summary>
        /// The values shown when the page loaded; null until then.
        /// </summary>
        private decimal[] shown;

        public ThresholdsHtmlSuggFormController(IThresholdsHtmlSuggFormView view)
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
            appState.HtmlCriteriaMaxTitleLength = (int)view.NudMaxTitleLenghtValue;
            appState.HtmlCriteriaMinTitleLength = (int)view.NudMinTitleLenghtValue;
            appState.HtmlCriteriaMaxDescrLength = (int)view.NudMaxDescrLenghtValue;
            appState.HtmlCriteriaMinDescrLength = (int)view.NudMinDescrLenghtValue;
            appState.HtmlCriteriaMaxTitleWidth = (int)view.NudMaxTitleWidthValue;
            appState.HtmlCriteriaMaxTitleWords = (int)view.NudMaxTitleWordsValue;
        }

        private void Show(AppState appState)
        {
            view.NudMaxTitleLenghtValue = appState.HtmlCriteriaMaxTitleLength;
            view.NudMinTitleLenghtValue = appState.HtmlCriteriaMinTitleLength;
            view.NudMaxDescrLenghtValue = appState.HtmlCriteriaMaxDescrLength;
            view.NudMinDescrLenghtValue = appState.HtmlCriteriaMinDescrLength;
            view.NudMaxTitleWidthValue = appState.HtmlCriteriaMaxTitleWidth;
            view.NudMaxTitleWordsValue = appState.HtmlCriteriaMaxTitleWords;
        }

        private decimal[] Values()
        {
            return new[] { view.NudMaxTitleLenghtValue, view.NudMinTitleLenghtValue, view.NudMaxDescrLenghtValue,
                view.NudMinDescrLenghtValue, view.NudMaxTitleWidthValue, view.NudMaxTitleWordsValue };
        }
    }
}
