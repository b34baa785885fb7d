/*
 * Contract for a window that previews one SERP item through its item view.
 */
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Tools {
    public interface ISingleSerpPreviewWindowView : Forms.IView, GuiInterfaces.ICloseView {
        bool IsSomethingDisposed();
        ISerpItemView GetSerpItemView();
    }
}
