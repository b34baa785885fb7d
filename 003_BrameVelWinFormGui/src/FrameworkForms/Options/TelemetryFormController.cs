using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// Whether the user sends anonymous usage data (AppState.AnonymousTelemetryData).
    /// </summary>
    public class TelemetryFormController
    {
        private readonly ITelemetryFormView view;

        public TelemetryFormController(ITelemetryFormView view)
        {
            this.view = view;
        }

        public bool IsDirty { get; set; }

        public void OnLoad()
        {
            view.CheckbCollectTelemetryDataChecked = TheApp.Instance.AppState.AnonymousTelemetryData;
            // Showing the saved value is no change of the user's.
            IsDirty = false;
        }

        public void UpdateState(AppState appState)
        {
            appState.AnonymousTelemetryData = view.CheckbCollectTelemetryDataChecked;
        }
    }
}
