// The Eto dialogs on the vendor's service read their texts with ComponentResourceManager(typeof(X)):
// each type below holds the texts of the dialog of its name, in X.restext beside this file.
namespace BrameVel.WinFormGui.FrameworkForms
{
    internal class AboutBox { }
    internal class ActivationCodeForm { }
    internal class CheckForUpdatesForm { }
    internal class GiveFeedbackForm { }
    internal class ProTrialRegistrationForm { }
    internal class RedirectionOnFennodexComNoticeForm { }

    internal class ExceptionBox
    {
        internal static bool IsValidEmailAddress(string eMail)
        {
            return ExceptionBoxController.IsValidEmailAddress(eMail);
        }
    }
}
