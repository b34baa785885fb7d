namespace BrameVel.WinFormGui.Forms
{
    public interface IGwtOAuthFormView
    {
        string DocumentTitle { get; }
        void Stop();
        void CloseForm();
    }
}
