/*
 * Defines an OAuth form: its document title, Stop, and CloseForm.
 */
namespace BrameVel.WinFormGui.Forms
{
    public interface IGwtOAuthFormView : IView
    {
        string DocumentTitle { get; }
        void Stop();
        void CloseForm();
    }
}
