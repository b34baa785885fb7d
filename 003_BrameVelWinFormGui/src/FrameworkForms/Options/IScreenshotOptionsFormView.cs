/*
 * Screenshot page: a bounded numeric maximum miniature width, and a FennodexColor chosen in a
 * color combo that ColorComboRefresh refreshes.
 */
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IScreenshotOptionsFormView : IOptionsForm
	{
		decimal NudMaxMiniatureWidthMinimum { get; set; }
		decimal NudMaxMiniatureWidthMaximum { set; }
		decimal NudMaxMiniatureWidthValue { get; set; }
		FennodexColor ColorComboSelectedColor { get; set; }

		void ColorComboRefresh();
	}
}
