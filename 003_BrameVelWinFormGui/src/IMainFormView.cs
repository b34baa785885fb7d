/*
 * Abstracts the main form's expired-trial dialog, which returns a bool.
 */
namespace BrameVel.WinFormGui
{
    public interface IMainFormView
    {
        bool ShowProTrialExpiredForm(string message, string heading);
    }
}
