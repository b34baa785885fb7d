using System.Globalization;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The crawl delay of a search engine's bot with which the crawl view estimates the bot's
    /// crawl time (AppState.SimulatedGCrawlDelayInMS).
    /// </summary>
    public class InterractiveCrawlViewFormController
    {
        private readonly IInterractiveCrawlViewFormView view;
        /// <summary>
        /// The delay shown when the page loaded; null until then.
        /// </summary>
        private int? shown;

        public InterractiveCrawlViewFormController(IInterractiveCrawlViewFormView view)
        {
            this.view = view;
        }

        public bool IsDirty
        {
            get { return shown.HasValue && view.TrackBarValue != shown.Value; }
        }

        /// <summary>
        /// Shows the saved delay the first time the page loads; later loads keep the edit.
        /// </summary>
        public void OnLoad()
        {
            if (!shown.HasValue)
            {
                view.TrackBarValue = TheApp.Instance.AppState.SimulatedGCrawlDelayInMS;
                UpdateTxtValues();
                shown = view.TrackBarValue;
            }
        }

        public void Set2Default()
        {
            view.TrackBarValue = new AppState().SimulatedGCrawlDelayInMS;
            UpdateTxtValues();
        }

        public void UpdateTxtValues()
        {
            view.TextBoxValueText = view.TrackBarValue.ToString("N0", CultureInfo.CurrentCulture) + " ms";
            view.TextBoxTextualValueText = string.Format(CultureInfo.CurrentCulture, Strings.OutputSecondsPerRequest, view.TrackBarValue / 1000.0);
        }

        public void UpdateState(AppState appState)
        {
            appState.SimulatedGCrawlDelayInMS = view.TrackBarValue;
        }
    }
}
