using System;

namespace BrameVel.WinFormGui.AppServiceReference
{
    /// <summary>
    /// A telemetry hit raised through TheApp: a screen or page view, an event or an exception.
    /// </summary>
    public class AppEventArgs : EventArgs
    {
        public HitType HitType { get; set; }
        public string ScreenName { get; set; }
        public string DocumentPath { get; set; }
        public EventCategory Category { get; set; }
        public EventAction Action { get; set; }
        public string EventLabel { get; set; }
        public string ExceptionDescription { get; set; }
        public bool IsExceptionFatal { get; set; }
    }
}
