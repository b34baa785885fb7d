using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// What the three threshold pages share: the saved limits are shown the first time a page
    /// loads, edits make it dirty, and the defaults are those of a new AppState.
    /// </summary>
    public abstract class ThresholdsFormController
    {
        /// <summary>
        /// The values shown when the page loaded; null until then.
        /// </summary>
        private decimal[] shown;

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

        public abstract void UpdateState(AppState appState);

        protected abstract void Show(AppState appState);

        protected abstract decimal[] Values();
    }
}
