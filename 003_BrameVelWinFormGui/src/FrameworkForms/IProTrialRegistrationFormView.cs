/*
 * Lets a presenter drive a registration form as a wizard. The presenter reads and writes the email
 * and activation code texts, sets or clears an error on each field, and moves between steps
 * through one Wizard_ method per RegistrationWizardState step other than None.
 */
using System;

namespace BrameVel.WinFormGui.FrameworkForms
{
	public interface IProTrialRegistrationFormView
	{
		string ExplainRegistrationText { get; set; }
		string ActivateProfessionalEditionText { get; }
		string ErrorTitleText { set; }
		string ErrorText { set; }
		bool ShowAtStartupChecked { get; set; }
		string FormText { set; }
		string FormName { get; }

		string ActivationCodeText { get; set; }
		string EmailText { get; set; }
		void SetEMailError(string error);
		void ClearEMailError();
		void SetActivationCodeError(string error);
		void ClearActivationCodeError();
		void EnableDisableGetActivationCodeTabControls(bool enable);

		void OnError(Action<Exception> onError, Exception e);
		void OnSucces(Action onSuccess);


		void Wizard_AskForEmail();
		/// <summary>
		/// This step takes the email collected in the step before it.
		/// </summary>
		void Wizard_AskForActivationCode(string eMail);
		void Wizard_End();
		void Wizard_Error();
	}
}
