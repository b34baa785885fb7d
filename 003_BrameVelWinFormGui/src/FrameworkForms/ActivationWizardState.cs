/*
 * Steps of the activation wizard, with None as the zero default.
 */
namespace BrameVel.WinFormGui.FrameworkForms
{
    public enum ActivationWizardState
    {
        None,
        AskForActivationCode,
        End,
        Error
    }
}
