/*
 * Binds the largest miniature width and the fold colour to AppState, filling the view in the
 * constructor rather than on load, so IsDirty can compare the live controls with the saved state
 * at any time. RestoreDefaults shows the values of a new AppState without saving them; only
 * UpdateState writes.
 */
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The screenshot options: the widest miniature and the colour of the fold line. The page
    /// shows the saved values as soon as it is made.
    /// </summary>
    public class ScreenshotOptionsFormController
    {
        private readonly IScreenshotOptionsFormView view;

        public ScreenshotOptionsFormController(IScreenshotOptionsFormView view)
        {
            this.view = view;
            // The range of 50 to 1920 is set before Show assigns the saved width.
            view.NudMaxMiniatureWidthMinimum = 50;
            view.NudMaxMiniatureWidthMaximum = 1920;
            Show(TheApp.Instance.AppState);
        }

        public bool IsDirty
        {
            get
            {
                AppState appState = TheApp.Instance.AppState;
                return (int)view.NudMaxMiniatureWidthValue != appState.ScreenshotMaxMiniatureWidth
                    || view.ColorComboSelectedColor.ARGB != appState.ScreenshotFoldColor;
            }
        }

        public void RestoreDefaults()
        {
            // Only the view changes, so IsDirty turns true wherever the defaults differ from the
            // saved values.
            Show(new AppState());
        }

        public void UpdateState(AppState appState)
        {
            appState.ScreenshotMaxMiniatureWidth = (int)view.NudMaxMiniatureWidthValue;
            appState.ScreenshotFoldColor = view.ColorComboSelectedColor.ARGB;
        }

        private void Show(AppState appState)
        {
            view.NudMaxMiniatureWidthValue = appState.ScreenshotMaxMiniatureWidth;
            // The colour is kept as an ARGB integer and wrapped for the combo; ColorComboRefresh
            // follows each new selection.
            view.ColorComboSelectedColor = new FennodexColor(appState.ScreenshotFoldColor);
            view.ColorComboRefresh();
        }
    }
}
