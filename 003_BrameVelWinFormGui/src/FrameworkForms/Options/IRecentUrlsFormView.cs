/*
 * Recent URLs page: a bounded numeric list length, the selected list index, and a write-only
 * enable flag for the delete button.
 */
namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IRecentUrlsFormView : IOptionsForm
	{
		decimal NudListLengthMinimum { get; set; }
		decimal NudListLengthMaximum { set; }
		decimal NudListLengthValue { get; set; }
		int ListBoxRecentUrlsSelectedIndex { get; }
		bool ButtonDeleteUrlEnabled { set; }
	}
}
