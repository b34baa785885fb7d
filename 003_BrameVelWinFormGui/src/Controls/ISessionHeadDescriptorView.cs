/*
 * Session header view that shows the start URL and the session name, with a settable controller.
 */
namespace BrameVel.WinFormGui.Controls {
    public interface ISessionHeadDescriptorView {
        SessionHeadDescriptorController Controller { get; set; }
        void SetStartURL(string startURL);
        void SetSessionName(string sessionName);
    }
}
