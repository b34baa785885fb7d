/*
 * Reports which ToolWindow currently fills the bottom place and which fills the right place.
 */
using BrameVel.WinFormGui.Tools;

namespace BrameVel.WinFormGui.Forms
{
    public interface ITabToolsOrchestrator
    {
        ToolWindow CurrentBottomTool { get; }
        ToolWindow CurrentRightTool { get; }
    }
}
