/*
 * Activation code form contract: one Wizard_ method for each ActivationWizardState step except
 * None, error text setters, the entered code, and wrappers that take success, error and command
 * callbacks.
 */
using System;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public interface IActivationCodeFormView
    {
        void Wizard_AskForActivationCode();
        void Wizard_End();
        void Wizard_Error();
        string ErrorTitleText { set; }
        string ErrorText { set; }
        string ActivationCodeText { get; }

        void ClearActivationCodeError();
        void SetActivationCodeError(string error);

        void EnableDisableGetActivationCodeTabControls(bool enable);
        
        void OnError(Action<Exception> onError, Exception e);
        void OnSucces(Action onSuccess);
        void SafeInvokeCommand(Action action);
    }
}
