/*
 * Holds the current TimeDescriptor for a timer overlay view; each SetTime stores the new value and
 * asks the view to invalidate.
 */
using BrameVel.WinFormGui;

namespace BrameVel.WinFormGui.Controls
{
    public class OverlayTimerController
    {
        IOverlayTimerView view;
        TimeDescriptor timeDescriptor;

        public OverlayTimerController(IOverlayTimerView view)
        {
            this.view = view;
            // Registers itself on the view, so the view can read the time back through GetTime.
            this.view.Controller = this;
        }

        public void SetTime(TimeDescriptor timeDescriptor)
        {
            this.timeDescriptor = timeDescriptor;

            view.SafeInvalidate();
        }

        public TimeDescriptor GetTime()
        {
            return this.timeDescriptor;
        }
    }

}
