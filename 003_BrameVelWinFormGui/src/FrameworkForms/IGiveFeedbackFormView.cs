/*
 * Feedback form contract. It reads the e-mail and the description, with an error call for each
 * field, selects e-mail text by start and length, shows four kinds of message box and closes the
 * form.
 */
namespace BrameVel.WinFormGui.FrameworkForms
{
    public interface IGiveFeedbackFormView
    {
        string EMailText { get; }
        bool EmailChecked { get;  }

        void EMailError(string message);
        void EMailSelect(int start, int length);
        string DescriptionText { get; }
        void DescriptionError(string message);

        bool ShowMessageBoxTryCancel(string message, string title);
        void ShowMessageBoxWarning(string message, string title);
        void ShowMessageBoxError(string message, string title);
        void ShowMessageBoxInfo(string message, string title);

        void CloseForm();
    }
}
