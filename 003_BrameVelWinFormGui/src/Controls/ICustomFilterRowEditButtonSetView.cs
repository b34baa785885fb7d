/*
 * Lets a controller enable or disable one expression-row edit button, chosen by enum.
 */
namespace BrameVel.WinFormGui.Controls {
    public interface ICustomFilterRowEditButtonSetView {
        void SetEnabled(CustomFilterRowEditButtonSetController.ExpressionRowEditButton button, bool enabled);
    }
}
