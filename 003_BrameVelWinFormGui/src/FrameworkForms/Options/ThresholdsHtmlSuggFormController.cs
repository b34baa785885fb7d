/*
 * Maps six HTML suggestion limits between AppState and the view's numeric controls; the base class
 * decides when Show runs and compares Values with what was first shown to report IsDirty.
 */
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The limits of the HTML suggestions: title and description lengths, title width and words.
    /// </summary>
    public class ThresholdsHtmlSuggFormController : ThresholdsFormController
    {
        private readonly IThresholdsHtmlSuggFormView view;

        public ThresholdsHtmlSuggFormController(IThresholdsHtmlSuggFormView view)
        {
            this.view = view;
        }

        public override void UpdateState(AppState appState)
        {
            // Control values are decimals cast to int, so a fractional part is dropped toward
            // zero: 65.9 is saved as 65.
            appState.HtmlCriteriaMaxTitleLength = (int)view.NudMaxTitleLenghtValue;
            appState.HtmlCriteriaMinTitleLength = (int)view.NudMinTitleLenghtValue;
            appState.HtmlCriteriaMaxDescrLength = (int)view.NudMaxDescrLenghtValue;
            appState.HtmlCriteriaMinDescrLength = (int)view.NudMinDescrLenghtValue;
            appState.HtmlCriteriaMaxTitleWidth = (int)view.NudMaxTitleWidthValue;
            appState.HtmlCriteriaMaxTitleWords = (int)view.NudMaxTitleWordsValue;
        }

        protected override void Show(AppState appState)
        {
            // Show and Values must keep the same fields, since IsDirty compares the Values array
            // element by element with the one taken right after the first Show.
            view.NudMaxTitleLenghtValue = appState.HtmlCriteriaMaxTitleLength;
            view.NudMinTitleLenghtValue = appState.HtmlCriteriaMinTitleLength;
            view.NudMaxDescrLenghtValue = appState.HtmlCriteriaMaxDescrLength;
            view.NudMinDescrLenghtValue = appState.HtmlCriteriaMinDescrLength;
            view.NudMaxTitleWidthValue = appState.HtmlCriteriaMaxTitleWidth;
            view.NudMaxTitleWordsValue = appState.HtmlCriteriaMaxTitleWords;
        }

        /// <summary>
        /// The order only has to stay the same between calls, because SequenceEqual compares
        /// position by position against the array stored by the first OnLoad.
        /// </summary>
        protected override decimal[] Values()
        {
            return new[] { view.NudMaxTitleLenghtValue, view.NudMinTitleLenghtValue, view.NudMaxDescrLenghtValue,
                view.NudMinDescrLenghtValue, view.NudMaxTitleWidthValue, view.NudMaxTitleWordsValue };
        }
    }
}
