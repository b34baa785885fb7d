/*
 * A text span given by an offset and a length, both settable.
 */
namespace BrameVel.WinFormGui.Controls.SearchPanelStuff {
    public interface ITextRange {
        int Offset { get; set; }
        int Length { get; set; }
    }
}
