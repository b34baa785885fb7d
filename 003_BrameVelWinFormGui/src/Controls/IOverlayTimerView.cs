/*
 * Timer overlay view that holds a settable controller and has a SafeInvalidate call.
 */
namespace BrameVel.WinFormGui.Controls {
    public interface IOverlayTimerView {
        OverlayTimerController Controller { get; set;}
        void SafeInvalidate();
    }
}
