/*
 * Drives a trial registration wizard through the states AskForEmail, AskForActivationCode, End and
 * Error. GetProfessionalEdition and ActivateProfessionalEdition check the input first, then hand
 * the service call to Run, which works on a pool thread and passes back an action that the view
 * receives on success. Failures go to ShowError, which remembers the page to return to so that
 * TryAgain can restore it. The e-mail address is kept only after the service accepts it, and the
 * show-at-startup checkbox is saved to AppState when the form closes.
 */
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// Trial registration wizard: asks the vendor's service to mail a trial activation code to the
    /// address the user enters, then activates the code like the activation dialog does.
    /// </summary>
    public class ProTrialRegistrationFormController
    {
        private readonly IProTrialRegistrationFormView view;
        /// <summary>
        /// The current wizard page; ShowError copies it into stateBeforeError before switching to
        /// Error.
        /// </summary>
        private RegistrationWizardState state;
        private RegistrationWizardState stateBeforeError;
        /// <summary>
        /// Set only in the success action of GetProfessionalEdition, so the activation page names
        /// the address the service accepted.
        /// </summary>
        private string eMail;

        public ProTrialRegistrationFormController(IProTrialRegistrationFormView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The text of the activation page, with "{0}" where the address goes; read from the view
        /// when the form loads, before a page fills it in.
        /// </summary>
        public string ItShouldBeInYourMailboxMask { get; private set; }

        public void OnFormLoad()
        {
            ItShouldBeInYourMailboxMask = view.ActivateProfessionalEditionText;
            view.ShowAtStartupChecked = TheApp.Instance.AppState.CanAdvertiseProTrial;
        }

        public void OnFormShown()
        {
            TheApp.Instance.RaiseAppEvent(new AppEventArgs { HitType = HitType.ScreenView, ScreenName = view.FormName });
        }

        public void OnFormClosed()
        {
            TheApp.Instance.AppState.CanAdvertiseProTrial = view.ShowAtStartupChecked;
            // Saves the whole AppState, not only this flag.
            TheApp.Instance.AppState.Save();
        }

        public void Start()
        {
            SetState(RegistrationWizardState.AskForEmail);
        }

        public void TryAgain()
        {
            // Goes back to the page that was showing when the last error came.
            SetState(stateBeforeError);
        }

        public void SendMeAnotherActivationCode()
        {
            SetState(RegistrationWizardState.AskForEmail);
        }

        /// <summary>
        /// Asks the service for a trial; it mails the activation code to the address given.
        /// </summary>
        public void GetProfessionalEdition()
        {
            // The trimmed address is the one checked, sent and later shown.
            string address = view.EmailText.Trim();
            if (!ExceptionBoxController.IsValidEmailAddress(address))
            {
                view.SetEMailError(Strings.InvalidEMailAddress);
                return;
            }
            view.ClearEMailError();
            Run(() =>
            {
                // Runs on the pool thread started by Run, so the call can block without freezing
                // the form.
                ProTrialSubscription trial = new AppServiceHelper().GetProTrialSubscription(null, null, address, Edition.ProTrial, CultureInfo.CurrentUICulture.Name, false);
                if (trial == null || trial.Result != ProTrialSubscriptionResult.OK)
                {
                    // No answer maps to ProTrialSubscriptionResult.None; either way ShowError puts
                    // the result into the refusal message.
                    throw new ProTrialException(trial == null ? ProTrialSubscriptionResult.None : trial.Result);
                }
                // Returned rather than run here: the view's OnSucces gets this action, and the
                // address and page change only after the service has accepted.
                return () =>
                {
                    eMail = address;
                    SetState(RegistrationWizardState.AskForActivationCode);
                };
            });
        }

        public void ActivateProfessionalEdition()
        {
            string code = view.ActivationCodeText.Trim();
            // An empty or whitespace-only code is refused before any service call.
            if (code.Length == 0)
            {
                view.SetActivationCodeError(Strings.ActivationCodeEmpty);
                return;
            }
            view.ClearActivationCodeError();
            Run(() =>
            {
                ProPaidSubscription subscription = ActivationCodeFormController.RequestSubscription(code);
                // Tracking follows RequestSubscription; an exception from either call goes to the
                // error page, and UseSubscription then never runs.
                new AppServiceHelper().TrackProTrialActivationCodeUse();
                return () =>
                {
                    ActivationCodeFormController.UseSubscription(subscription);
                    SetState(RegistrationWizardState.End);
                };
            });
        }

        /// <summary>
        /// Runs a service request off the UI thread with the e-mail page locked; what it returns
        /// runs on success, an error shows the error page.
        /// </summary>
        private void Run(Func<Action> request)
        {
            // Controls are locked before the task starts; SetState unlocks them, reached on
            // success through the returned action and on failure through ShowError.
            view.EnableDisableGetActivationCodeTabControls(false);
            Task.Run(() =>
            {
                try
                {
                    view.OnSucces(request());
                }
                catch (Exception ex)
                {
                    // ShowError is handed to the view with the exception rather than called here
                    // on the pool thread.
                    view.OnError(ShowError, ex);
                }
            });
        }

        private void ShowError(Exception ex)
        {
            ProTrialException trialEx = ex as ProTrialException;
            view.ErrorTitleText = Strings.ActivationErrorTitle;
            // A ProTrialException shows its result code in the refusal mask; any other exception
            // gets the activation dialog's error text.
            view.ErrorText = trialEx != null ? string.Format(CultureInfo.CurrentCulture, Strings.ProTrialRefusedMask, trialEx.Result) : ActivationCodeFormController.ErrorText(ex);
            // Saved before SetState overwrites state, so TryAgain can go back to the page that
            // failed.
            stateBeforeError = state;
            SetState(RegistrationWizardState.Error);
        }

        private void SetState(RegistrationWizardState newState)
        {
            state = newState;
            view.EnableDisableGetActivationCodeTabControls(true);
            // A state with no case leaves the pages as they are, but the controls are still
            // unlocked.
            switch (state)
            {
                case RegistrationWizardState.AskForEmail: view.Wizard_AskForEmail(); break;
                case RegistrationWizardState.AskForActivationCode: view.Wizard_AskForActivationCode(eMail); break;
                case RegistrationWizardState.End: view.Wizard_End(); break;
                case RegistrationWizardState.Error: view.Wizard_Error(); break;
            }
        }
    }
}
