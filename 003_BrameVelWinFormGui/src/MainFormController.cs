/*
 * Runs once the main form has been shown. It drops the splash reference, closes the splash, then
 * checks the subscription saved in the app state. Only a subscription with a non-blank license
 * serial number is examined. If IsValid fails, the view shows an expiry dialog whose text depends
 * on the edition, and a true answer from it triggers the purchase command. The subscription is
 * then removed and saved, the edition mediator is reset, and the edition-changed event is raised.
 */
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui
{
    public class MainFormController
    {
        /// <summary>
        /// Supplied by the constructor; every dialog this controller shows goes through it.
        /// </summary>
        private IMainFormView view;

        public MainFormController(IMainFormView view)
        {
            this.view = view;
        }

        public void MainForm_Shown()
		{
            SingleInstanceController.Instance.MySplash = null;
            SplashController.CloseForm();

            TheApp app = TheApp.Instance;
            Persistence.AppState appState = app.AppState;
            AppServiceReference.ProPaidSubscription pps = appState.Subscription;
            // A null subscription or a blank serial number skips every check and leaves the saved
            // state untouched.
            if ((pps != null) && (!string.IsNullOrWhiteSpace(pps.LicenseSerialNumber)))
            {
                #region Check if the subscription is valid.
                bool isValid = true;
                string proTrialExpiredMessage = null;
                string proTrialExpiredHeading = null;
                // A failed IsValid marks the subscription invalid; for an edition other than
                // ProTrial or Professional both texts stay null and reach the dialog as null.
                if (pps.IsValid() == false)
                {
                    isValid = false;
                    if (pps.Edition == AppServiceReference.Edition.ProTrial)
                    {
                        proTrialExpiredMessage = Strings.ProTrialExpiredForm_ProTrialExpired;
                        proTrialExpiredHeading = Strings.ProTrialExpiredForm_ProTrialExpiredHeading;
                    }
                    else if (pps.Edition == AppServiceReference.Edition.Professional)
                    {
                        proTrialExpiredMessage = Strings.ProTrialExpiredForm_SubscriptionExpired;
                        proTrialExpiredHeading = Strings.ProTrialExpiredForm_SubscriptionExpiredHeading;
                    }
                }
                #endregion

                #region If the subscription is not valid show the ProTrialExpiredForm.
                if (isValid == false)
                {
                    if (view.ShowProTrialExpiredForm(proTrialExpiredMessage, proTrialExpiredHeading) == true)
                    {
                        app.Commands.Invoke(CommandType.PurchaseOnFennodexCom);
                    }

                    // Runs whether or not the dialog returned true, so an expired subscription is
                    // cleared and saved once the dialog closes.
                    appState.Subscription = null;
                    appState.Save();
                    // Changing the edition from ProTrial to Standard...
                    IocContainer.ResetEditionMediatorSingleton();
                    app.FireOnEditionChangedEvent();
                }
                #endregion
            }
		}
    }
}
