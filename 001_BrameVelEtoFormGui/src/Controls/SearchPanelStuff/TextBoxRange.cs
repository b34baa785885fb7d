using BrameVel.WinFormGui.Controls.SearchPanelStuff;

namespace BrameVel.EtoFormGui.Controls.SearchPanelStuff
{
    /// <summary>
    /// A match found in a text box: where it starts and how many characters it takes.
    /// </summary>
    public class TextBoxRange : ITextRange
    {
        public int Offset { get; set; }

        public int Length { get; set; }
    }
}
