/*
 * Text search: set the search text and the case flag, then FindNext returns the next range and
 * reports a looped-around flag through its out parameter.
 */
namespace BrameVel.WinFormGui.Controls.SearchPanelStuff {
    public interface ITextSearcher {
        string LookFor { get; set; }
        bool MatchCase { get; set; }
        ITextRange FindNext(bool searchBackward, out bool loopedAround);
        void RemoveSelection();
        void SelectResult(ITextRange range);
    }
}
