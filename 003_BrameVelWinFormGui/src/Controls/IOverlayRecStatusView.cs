/*
 * Status overlay view with settable text, a circle flag and a refresh call, and its controller
 * exposed.
 */
using System;

namespace BrameVel.WinFormGui.Controls {
    public interface IOverlayRecStatusView {
        OverlayRecStatusController Controller { get;}
        void SetStatusText(string text);
        void Refresh();
        Boolean ShowCircle { get; set; }
    }
}
