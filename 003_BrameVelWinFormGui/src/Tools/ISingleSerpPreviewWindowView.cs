using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Tools {
    /// <summary>
    /// View contract for the window showing one search-result preview.
    /// </summary>
    public interface ISingleSerpPreviewWindowView {
        bool IsSomethingDisposed();
        ISerpItemView GetSerpItemView();
    }
}
