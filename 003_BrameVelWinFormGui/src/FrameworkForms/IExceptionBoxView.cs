/*
 * Error report form contract. It has an e-mail field that can be enabled and checked, a
 * description, set and cancel calls for each field's error, three kinds of message box, and
 * SetDialogResult taking the canSurvive flag.
 */
namespace BrameVel.WinFormGui.FrameworkForms
{
    public interface IExceptionBoxView
    {
        string EMailText { get; set; }
        bool EMailEnabled { set; }

        bool EmailChecked { get; }

        void EMailSelect(int pos, int length);
        void EMailSetError(string errorMsg);
        void EMailCancelError();

        string DescriptionText { get; }
        void DescriptionSetError(string errorMsg);
        void DescriptionCancelError();

        bool ShowMessageBoxRetry(string body, string title);
        void ShowMessageBoxError(string body, string title);
        void ShowMessageBoxInfo(string body, string title);

        void SetDialogResult(bool canSurvive);
    }
}
