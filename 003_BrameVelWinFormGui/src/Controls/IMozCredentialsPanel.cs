/*
 * Credentials panel view with access id and secret key text, an enable switch for the whole panel,
 * and an error slot for each field and for the test button.
 */
namespace BrameVel.WinFormGui.Controls {
    public interface IMozCredentialsPanel {
        void SetAccountTypeText(string txt);
        string AccessIdText { get; set; }
        string SecretKeyText { get; set; }
        void SetEnabled(bool enabled);
        void SetTxtAccessIdAsActiveControl();
        /// <summary>
        /// These two flags let a caller check design-time and disposal state before acting on the
        /// panel.
        /// </summary>
        bool IsDesignMode { get; }
        bool IsDisposed { get; }

        // ERROR_PROVIDER_STUFF
        void SetErrorOnAccessId(string errorMessage);
        void SetErrorOnSecretKey(string errorMessage);
        void SetErrorOnTestButton(string errorMessage);
        void ClearErrorProvider();

        /// <summary>
        /// The test button and its progress bar are switched separately.
        /// </summary>
        void SetTestButtonEnabled(bool enabled);
        void SetTestProgressBarVisibility(bool visible);
        void ShowInfoMessageBox(string title, string message);
        void ShowErrorMessageBox(string title, string message);
    }
}
