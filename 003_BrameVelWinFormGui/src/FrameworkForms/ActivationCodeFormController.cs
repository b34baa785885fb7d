/*
 * Runs the activation wizard. The entered code is trimmed and rejected if empty; otherwise it goes
 * off the UI thread to RequestSubscription, which needs a network and a valid subscription in the
 * answer. On success, view.OnSucces applies UseSubscription and moves to the End step. Any
 * exception goes through view.OnError to ShowError, which takes its message from ErrorText and
 * moves to the Error step. Every step change in SetState re-enables the code controls that were
 * disabled before the request.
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
    /// Activation wizard: sends the code the user enters to the vendor's service and switches the
    /// edition only when the service answers with a valid subscription.
    /// </summary>
    public class ActivationCodeFormController
    {
        private readonly IActivationCodeFormView view;

        public ActivationCodeFormController(IActivationCodeFormView view)
        {
            this.view = view;
        }

        public void OnFormLoad()
        {
            SetState(ActivationWizardState.AskForActivationCode);
        }

        public void TryAgain()
        {
            SetState(ActivationWizardState.AskForActivationCode);
        }

        /// <summary>
        /// An activation code is bought on the purchase page; the command runs once the dialog has
        /// closed.
        /// </summary>
        public void NewMethod()
        {
            view.SafeInvokeCommand(() => TheApp.Instance.Commands.Invoke(CommandType.PurchaseOnFennodexCom));
        }

        public void ActivateProfessionalEdition()
        {
            // Because of the trim, a code of only spaces counts as empty and is reported without
            // any request.
            string code = view.ActivationCodeText.Trim();
            if (code.Length == 0)
            {
                view.SetActivationCodeError(Strings.ActivationCodeEmpty);
                return;
            }
            view.ClearActivationCodeError();
            // The controls stay disabled until SetState runs after the reply or the failure.
            view.EnableDisableGetActivationCodeTabControls(false);
            // The service call runs on a thread-pool task, and its result or error reaches the
            // controller only through the view's OnSucces and OnError callbacks.
            Task.Run(() =>
            {
                try
                {
                    ProPaidSubscription subscription = RequestSubscription(code);
                    view.OnSucces(() =>
                    {
                        UseSubscription(subscription);
                        SetState(ActivationWizardState.End);
                    });
                }
                catch (Exception ex)
                {
                    view.OnError(ShowError, ex);
                }
            });
        }

        private void ShowError(Exception ex)
        {
            view.ErrorTitleText = Strings.ActivationErrorTitle;
            view.ErrorText = ErrorText(ex);
            SetState(ActivationWizardState.Error);
        }

        private void SetState(ActivationWizardState state)
        {
            view.EnableDisableGetActivationCodeTabControls(true);
            switch (state)
            {
                case ActivationWizardState.AskForActivationCode: view.Wizard_AskForActivationCode(); break;
                case ActivationWizardState.End: view.Wizard_End(); break;
                case ActivationWizardState.Error: view.Wizard_Error(); break;
            }
        }

        /// <summary>
        /// Asks the service for the subscription of the activation code; throws when no valid
        /// subscription comes back.
        /// </summary>
        internal static ProPaidSubscription RequestSubscription(string activationCode)
        {
            // The network check comes first, so an offline machine fails with its own exception
            // before any service call, and ErrorText turns that into the no-network message.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                throw new NoNetworkAvailableException();
            }
            // The request carries the code, the hardware signature from HWHelper and the UI
            // culture name, such as "en-US".
            ProPaidSubscription subscription = new AppServiceHelper().GetSubscription(activationCode, HWHelper.GetHWSignature(), CultureInfo.CurrentUICulture.Name);
            // A null answer and an invalid one both end as NoSubscriptionReceivedException.
            if (subscription == null || !subscription.IsValid())
            {
                throw new NoSubscriptionReceivedException();
            }
            return subscription;
        }

        /// <summary>
        /// Keeps the subscription in the application state, where the edition mediator reads it.
        /// </summary>
        internal static void UseSubscription(ProPaidSubscription subscription)
        {
            TheApp app = TheApp.Instance;
            // The order of these steps matters. The subscription is stored and saved first, then
            // the edition mediator singleton is reset so it is rebuilt from the new state, and
            // only then are listeners told the edition changed.
            app.AppState.Subscription = subscription;
            app.AppState.Save();
            IocContainer.ResetEditionMediatorSingleton();
            app.FireOnEditionChangedEvent();
        }

        internal static string ErrorText(Exception ex)
        {
            if (ex is NoNetworkAvailableException)
            {
                return Strings.ActivationErrorNoNetwork;
            }
            if (ex is NoSubscriptionReceivedException)
            {
                return Strings.ActivationErrorNoSubscription;
            }
            // Any other failure, such as a service error, shows its own exception message.
            return ex.Message;
        }
    }
}
