/*
 * Steps of the registration wizard. None is 0, the default of an unset field, followed by
 * AskForEmail 1 through Error 4.
 */
namespace BrameVel.WinFormGui.FrameworkForms
{
	public enum RegistrationWizardState
	{
		None,
		AskForEmail,
		AskForActivationCode,
		End,
		Error,
	}
}
