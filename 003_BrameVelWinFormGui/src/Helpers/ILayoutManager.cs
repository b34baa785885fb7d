/*
 * Pair of calls that bracket layout changes: SuspendLayout before the changes and ResumeLayout
 * after them.
 */
namespace BrameVel.WinFormGui.Helpers
{
    public interface ILayoutManager
    {
        void SuspendLayout();
        void ResumeLayout();
    }
}
